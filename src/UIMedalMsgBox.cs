/*
 * Shows a mercenary's medal item: its cell, its name, the owned count over the amount needed, the
 * drop-source levels and a localized description. The default label shows only when the drop list
 * ends up hidden, so it is read after listItemDrop.Reset.
 */
using System;
using System.Text;
using Assets.Core.Helper;
using Assets.GameLogic;
using Assets.GameLogic.Data;
using UnityEngine;

public class UIMedalMsgBox : UIBoxBase
{
	public UILabel titleLabel;

	public UILabel numLabel;

	public UIScrollText scrollDescription;
	public ItemCell itemCell;
    public GameObject itemRoot;
    public UILabel _defaultLabel;
    public LevelListItemDrop listItemDrop;
    void Awake()
    {
        itemCell = NGUITools.AddChild(itemRoot, itemCell.gameObject).GetComponent<ItemCell>();
    }
    public void Show(int merBaseID, int quality)
	{
        IMercenarySystem merSys = GameLayer.MercenarySystem;
		MercenaryBaseData mercenaryBaseData = merSys.GetBaseData(merBaseID);

		int medalAmount = 0;

		// Quality 0 uses the base medalQuantity; any other quality reads medalAmount from the
		// quality data. For example, 12 owned with 20 needed shows 12/20.
		if (quality == 0)
		{
			medalAmount = mercenaryBaseData.medalQuantity;
		}
		else
		{
			MercenaryQualityData mercenaryQualityData = merSys.GetQualityData(merBaseID, quality);
			medalAmount = mercenaryQualityData.medalAmount;
		}
		ItemData itemData = GameLayer.ItemSystem.GetItemData(mercenaryBaseData.medal);
        itemCell.Reset(itemData);
		titleLabel.text = Localization.Get(itemData.name);
		
		int num = GameLayer.ItemSystem.GetItemObjNum(mercenaryBaseData.medal);
		numLabel.text = num + "/" + medalAmount;
        listItemDrop.Reset(itemData);
        StringBuilder buf = new StringBuilder();
        // The description uses the mercenary found again from the medal's item ID, not the one
        // from merBaseID.
        MercenaryBaseData mBaseData = GameLayer.MercenarySystem.GetBaseDataByMedal(itemData.ID);
        string name = (Localization.Get(mBaseData.name)).Replace("#", " ");
        buf.Append(
                Localization.Format("dialog_medal_desc", mBaseData.medalQuantity, name, name));
        scrollDescription.text = Localization.Format("dialog_introduce_desc", "\n" + buf.ToString());
        _defaultLabel.enabled = !listItemDrop.gameObject.activeInHierarchy;
	}
}
