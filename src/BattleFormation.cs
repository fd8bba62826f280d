/*
 * Holds the actors selected for a battle. When localSave is set, it also stores them as
 * comma-separated actor ids in per-role local config under key. SetOnstageList replaces the
 * contents and then saves. LoadOnstageList rebuilds the list by looking up each saved id as a
 * mercenary. ClearOnstageList empties the list and saves an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class BattleFormation
{
	protected readonly string key = string.Empty;
	protected readonly bool localSave;

	public BattleFormation(bool localSave = false, string key = "")
	{
		this.localSave = localSave;
		this.key = key;
	}

	private List<BattleSelectionData> _onstageList = new List<BattleSelectionData>();

	public List<BattleSelectionData> onstageList
	{
		get
		{
			return this._onstageList;
		}
	}

	public virtual void ClearOnstageList()
	{
		this._onstageList.Clear();
		this.SetOnstageList(this._onstageList);
	}

	public virtual void SetOnstageList(IEnumerable<BattleSelectionData> onstageList)
	{
		// When the internal list itself is passed in, as ClearOnstageList does, this skips Clear,
		// which would otherwise empty the source before AddRange copied from it.
		if (this._onstageList != onstageList)
		{
			this._onstageList.Clear();
			this._onstageList.AddRange(onstageList);
		}

		if (localSave)
			SaveMerPrefList(this._onstageList, key);
	}

	public virtual void LoadOnstageList()
	{
		if (localSave)
			LoadMerPrefList(this.onstageList, key);
	}

	protected void LoadMerPrefList(List<BattleSelectionData> list, string key)
	{
		var merList = LoadMerIdList(key);
		var merSys = GameLayer.MercenarySystem;

		// Ids that GetMercenary returns null for are dropped, and the rest keep the saved order.
		var merDatalist = from id in merList
			select merSys.GetMercenary(id)
			into merData
			where merData != null
			select merData;

		SetMercenarySelectionList(list, merDatalist);
	}

	protected List<int> LoadMerIdList(string key)
	{
		var merIdList = new List<int>();

		var strMerListConfig = LocalConfig.GetStringForRole(key, string.Empty);
		if (!string.IsNullOrEmpty(strMerListConfig))
		{
			var merSys = GameLayer.MercenarySystem;
			var strMerIds = strMerListConfig.Split(',');
			foreach (var strId in strMerIds)
			{
				int id = 0;
				// Entries that don't parse are skipped, so the string "3,x,7" gives the ids [3,
				// 7].
				if (Int32.TryParse(strId, out id))
				{
					merIdList.Add(id);
				}
			}
		}

		return merIdList;
	}

	protected void SaveMerPrefList(List<BattleSelectionData> list, string key)
	{
		var strVal = string.Empty;
		// Joins the actor ids with commas, so ids 3 and 7 give "3,7", and an empty list stores an
		// empty string.
		list.ForEach(data => strVal += (strVal.Length > 0 ? "," : string.Empty) + data.actorID);
		LocalConfig.SetStringForRole(key, strVal);
	}

	/// <summary>
	/// A null list does nothing, and a null dataList leaves the list cleared.
	/// </summary>
	public static void SetMercenarySelectionList(List<BattleSelectionData> list, IEnumerable<MercenaryData> dataList)
	{
		if (list != null)
		{
			list.Clear();
			if (dataList != null)
			{
				foreach (var mer in dataList)
					list.Add(new BattleSelectionData() {actorID = mer.BaseId, isMercenary = true, data = mer});
			}
		}
	}
}
