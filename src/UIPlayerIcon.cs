/*
 * Builds the current actor's skill buttons as children of this object, one per skill, each sized
 * by the control widget's CellWidth. The first call that finds CellWidth to be at least 97
 * detaches the left and right anchors, shifts right by any extra width, and sets anchorSkill so
 * this happens only once. The skill buttons are found later by their pos index.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Core.Helper;
using Battle.Data;

/// <summary>
/// UI player icon: battle UI play icon
/// </summary>
public class UIPlayerIcon : MonoBehaviour {

	public UIBattleControllWidget uiBattleController;

	// -- Icon -- //
	public GameObject SkillPrefab;

	// -- Controlled character reference. -- //
	public ActorController _actorController;

	private bool anchorSkill = false;

	[ContextMenu("Show Skill")]
	void ShowSkillButton()
	{
		ResetSkillButtons(_actorController);
	}

	public void ResetSkillButtons(ActorController actorController)
	{
		List<SimpleSkillData> skillList = actorController.SkillList;
		_actorController = actorController;
		int size = skillList.Count;
		
		int cellWidth = uiBattleController.CellWidth;
		int offsetX = cellWidth -97;

		// A CellWidth below 97 leaves the anchors attached and anchorSkill false, so later calls
		// check again.
		if(offsetX > 0 && !anchorSkill)
		{
			anchorSkill = true;
			UIWidget widget = GetComponent<UIWidget>();
			widget.ResetAndUpdateAnchors();
			widget.leftAnchor.target = null;
			widget.rightAnchor.target = null;

			Vector3 pos = transform.localPosition;
			pos.x += offsetX;
			transform.localPosition = pos;
		}
		else if(offsetX == 0 && !anchorSkill)
		{
			anchorSkill = true;
			UIWidget widget = GetComponent<UIWidget>();
			widget.ResetAndUpdateAnchors();
			widget.leftAnchor.target = null;
			widget.rightAnchor.target = null;
		}

		DRAVEVANHelper.ResetListCount(transform, SkillPrefab, cellWidth, size, DRAVEVANHelper.ListDirection.RIGHT, false);

		// Init skill datas.
		for (int i = 0; i < size; ++i) {
			// Expects at least size children, each with a UISkillButton.
			UISkillButton icon = transform.GetChild(i).GetComponent<UISkillButton>();
			icon.pos = i;
			icon.playerIcon = this;
			icon.uiBattleController = uiBattleController;
			icon.Reset(skillList[i]);
		}
	}

	public void NormalizeSkillButtons() {
		foreach (Transform tr in transform)
			tr.localScale = Vector3.one; 
	}

	public UISkillButton GetSkillButton(int idx) {
		// Returns the first child whose pos matches, or null.
		foreach (Transform tr in transform) {
			UISkillButton skillBtn = tr.GetComponent<UISkillButton>();
			if (skillBtn.pos == idx) {
				return skillBtn;
			}
		}
		return null;
	}
}
