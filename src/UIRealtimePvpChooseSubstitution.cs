/*
 * Lists the player's alternates as hero cells and marks those whose actor in the alternate team is
 * dead. Clicking a cell passes its BaseId to the callback; true closes the box, and false shows a
 * warning bubble.
 */
using UnityEngine;
using Assets.Core.Helper;
using System;

public class UIRealtimePvpChooseSubstitution : UIBoxBase
{
	public UITable _table;
	public GameObject _prefab;

	private Func<int, bool> _onSubstituionChoosen;

	public void Show(Battle.Data.BattleContext battleContext, Func<int, bool> onSubstituionChoosen)
	{
		_onSubstituionChoosen = onSubstituionChoosen;
		var team = battleContext.battleController.playerAlternateTeam;
		var alternates = battleContext.playerAlternates;
		var tableTransform = _table.transform;
		DRAVEVANHelper.ResetListCount(tableTransform, _prefab, 10, alternates.Count, DRAVEVANHelper.ListDirection.RIGHT);
		for (int i = 0; i < alternates.Count; ++i) {
			var card = tableTransform.GetChild(i).GetComponent<SubstitutionHeroCell>();
			
			// An alternate with no matching actor is treated as alive.
			var player = team.Find(a => a.actorID == alternates[i].BaseId); 
			var dead = player != null && player.IsDead;
			card.SetHero(alternates[i], dead, OnHeroCellClick);
			card.transform.localScale = Vector3.one * 0.9f;
		}
		_table.Reposition();
	}
	
	private void OnHeroCellClick(IconCell cell) {
		var hero = cell as HeroCell;
		if (_onSubstituionChoosen == null) {
			return;
		}
		
		if (_onSubstituionChoosen(hero.Data.BaseId)) {
			OnClose();
		} else {
			UIManager.ShowBubbleWidget(Localization.Get("warning_realtimepvp_substitution_hero_dead"), Color.red);
		}
	}

	private void OnClick()
	{
		OnClose();
	}
}
