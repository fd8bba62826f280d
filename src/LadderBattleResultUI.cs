/*
 * Ladder result box that builds a BattleResultPresentation from the prefab on first use, reuses it
 * for later results, and returns to CampScene focused on the ladder.
 */
using Assets.GameLogic.Data;
using UnityEngine;

public class LadderBattleResultUI : UIBoxBase
{
	public BattleResultPresentation _presentationPrefab;

	public UILabel scoreLabel;

	public GameObject widget;

	private BattleResultPresentation _presentation;

	public GameObject[] lostWidgets;

	public void ShowLost(int score)
	{
		foreach (var item in lostWidgets)
		{
			item.SetActive(false);
		}

		// The presentation is created once, as a child of this box, by whichever Show method runs
		// first.
		if (!_presentation)
		{
			GameObject obj = NGUITools.AddChild(this.gameObject, this._presentationPrefab.gameObject);
			_presentation = obj.GetComponent<BattleResultPresentation>();
		}

		_presentation.SetWidgets(widget.transform, widget.transform);
		_presentation.ShowLost(true);
	}

	public void ShowWin(int score)
	{
		if (!_presentation)
		{
			GameObject obj = NGUITools.AddChild(this.gameObject, this._presentationPrefab.gameObject);
			_presentation = obj.GetComponent<BattleResultPresentation>();
		}

		_presentation.SetWidgets(widget.transform, widget.transform);
		_presentation.ShowWin(false, 0, false);
		// A score of 15 shows as "+15".
		scoreLabel.text = "+" + score;
	}

	public void OnBack()
	{
		// The focus is set before LoadLevel so it is already in place when CampScene loads.
		GameLayer.CampSystem.focus = CampFocusType.Ladder;
		Application.LoadLevel("CampScene");
	}
}
