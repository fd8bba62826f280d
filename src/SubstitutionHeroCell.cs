/*
 * Fills one hero cell and shows the status sprite when the hero is dead; the click handler is
 * removed before it is added, so repeat calls never stack it.
 */
using UnityEngine;
using System;

public class SubstitutionHeroCell : MonoBehaviour
{
	public HeroCell _heroCell;
	public UISprite _statusSprite;

	public void SetHero(MercenaryData merData, bool dead, Action<IconCell> onHeroClick)
	{
		_heroCell.Reset (merData);
		_statusSprite.enabled = dead;
		_heroCell.onCellClickEvent -= onHeroClick;
		_heroCell.onCellClickEvent += onHeroClick;
	}
}
