/*
 * Fills the level-up popup. SetLevelInfo writes the previous and new levels into the leadership
 * and _mer labels, shows the action point limits from both levels' data, and lists the function
 * previews available at the new level. The current action point value is written 0.1 seconds later
 * by SetCurActionPoint. Instance points to the popup only while it is enabled.
 */
using UnityEngine;
using Assets.Core;
using System.Collections.Generic;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
/// <summary>
/// 玩家升级弹出框
/// </summary>
public class RoleLevelUPUI : UIBoxBase
{
	public UISprite _headIconSprite;
	public UILabel _leadershipPreviousLabel;
	public UILabel _leadershipAfterLabel;
	public UILabel _apPreviousLabel;
	public UILabel _apAfterLabel;
	public UILabel _apLimitPreviousLabel;
	public UILabel _apLimitAfterLabel;
	public UILabel _merPreviousLabel;
	public UILabel _merAfterLabel;
	public Transform _funcPreviewTrans;//新功能预览List
	public Transform _bottomTrans;//新功能预览底框
    public Transform _rootTrans;
	public static RoleLevelUPUI Instance;

	void OnEnable()
	{
		Instance = this;
	}

	void OnDisable()
	{
		Instance = null;
	}

	/// <summary>
	/// 设置一下等级边框的信息
	/// </summary>
	/// <param name="previousLevel"></param>
	/// <param name="curLevel"></param>
	/// <param name="ap"></param>
	public void SetLevelInfo(int previousLevel, int curLevel, int ap)
	{
		var roleSys = GameLayer.RoleSystem;
		_headIconSprite.spriteName = DRAVEVANHelper.GetRoleIconName(roleSys.baseID);
		_leadershipPreviousLabel.text = previousLevel.ToString();
		_leadershipAfterLabel.text = curLevel.ToString();
		_apPreviousLabel.text = ap.ToString();
		_merPreviousLabel.text = previousLevel.ToString();
		_merAfterLabel.text = curLevel.ToString();

		var previousData = roleSys.GetPlayerLvExpData(previousLevel);
		var currentData = roleSys.GetPlayerLvExpData(curLevel);
		_apLimitPreviousLabel.text = previousData.actionpointMax.ToString();
		// When the new level has no data, the previous level's maximum is shown on both sides.
		_apLimitAfterLabel.text = (currentData != null ? currentData : previousData).actionpointMax.ToString();

		// Invoke finds the method by its string name, so renaming SetCurActionPoint breaks this
		// call without a compile error.
		Invoke("SetCurActionPoint", 0.1f); //等回包之后才会改变

		List<FuncPreviewData> notes = GameLayer.GamePreviewSystem.GetCurAvailablePrompt(curLevel);
		int count = notes.Count;
		_funcPreviewTrans.gameObject.SetActive(count > 0);
		if (count > 0)
		{
			// The first child serves as the row template, with rows spaced 89 units apart.
			DRAVEVANHelper.ResetListCount(_funcPreviewTrans, _funcPreviewTrans.GetChild(0).gameObject, 89f, count, DRAVEVANHelper.ListDirection.DOWN, true);
		}
		for (int i = 0; i < count; i++)
		{
			_funcPreviewTrans.GetChild(i).GetComponent<FuncPreviewCell>().ResetFuncPreview(notes[i], curLevel);
		}
		// For example, with 3 previews the bottom frame sits at -267 and the root at -176 + 135 =
		// -41. The root rises about half a row height per preview.
		_bottomTrans.localPosition = Vector3.down * 89f * count;
		_rootTrans.transform.localPosition = Vector3.down * 176f + Vector3.up * 45f * count;
	}

	void SetCurActionPoint()
	{
		_apAfterLabel.text = GameLayer.RoleSystem.actionPoint.ToString();
	}

	[ContextMenu("ShowBounds")]
	void CalculateBounds()
	{
	}
}
