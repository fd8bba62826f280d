/*
 * Fills the HP and rage bars and the forbidden marker for a hero or monster cell. The enemy
 * overload takes HP and anger straight from CorpsBattleEnemyData. The cell overloads look up the
 * unit's id in a list of changed mercenary states, which defaults to the battle field system's
 * list. A unit whose entry has no HP or the dead flag is dead: its bars are emptied, its click
 * handler removed and its other widgets greyed.
 */
using UnityEngine;
using System.Collections.Generic;
using CProto;
using Assets.GameLogic.Data;
using System;

public class HeroAttributeBar : MonoBehaviour 
{
	public UIProgressBar _hpBar;
	public UIProgressBar _rageBar;
	public UISprite _forbiddenSprite;
	public static Color greyColor = new Color(0.2f, 0.2f, 0.2f, 0.8f);

	List<AttrChangeMerData> datas;
	MercenaryData data;
	MonsterData monData;
    public void SetAttributeData(MonsterData monsterData, CorpsBattleEnemyData enemyData)
    {
        _hpBar.value = 1;
        // For example, 300 of 1200 HP gives 0.25; a negative HP is clamped to 0.
        _hpBar.value = Mathf.Max(0, (float)enemyData.m_nEnemyHP / (float)monsterData.hp);
        // Rage is out of 10, so 7 anger fills 0.7; an empty HP bar forces rage to 0.
        _rageBar.value = _hpBar.value == 0? 0 : enemyData.m_nEnemyAnger / 10f;
		_forbiddenSprite.enabled = false;
    }

	public void SetAttributeData(HeroCell cell, List<AttrChangeMerData> merDatas)
	{
		data = cell.Data;
		monData = cell.MonData;
		datas = merDatas;
		int baseId;
        int hp;
		// Mercenary data wins; otherwise the cell must carry MonData, which supplies the id and
		// max HP.
		if (data != null)
		{
			baseId = data.BaseId;
			hp = data.HP;
		}
		else
		{
			baseId = monData.ID;
			hp = monData.hp;
		}
		bool isDead = IsDead();
		int index = -1;
		if (datas != null)
		{
			for (int i = 0; i < datas.Count; i++)
			{
				if (baseId == datas[i].m_nMerId)
                {
                    index = i;
                    break;
                } 
			}
		}
		if (isDead)
		{
			_hpBar.value = 0;
			_rageBar.value = 0;
			cell.onCellClickEvent = null;
			// Only widgets outside this bar are recoloured, so the bars keep their own colour.
			Array.ForEach(cell.GetComponentsInChildren<UIWidget>(),widget => {
			    if (!NGUITools.IsChild(transform, widget.transform))
			    {
			        widget.color = greyColor;
			    }
			});
		}
		else
		{
			if (index > -1)
			{
				// HP is capped at max: 1500 of 1200 shows full, 600 of 1200 shows 0.5.
				_hpBar.value = System.Math.Min(datas[index].m_nMerHp, hp) / (float)hp;
				_rageBar.value = datas[index].m_nMerAnger / 10f;
			}
			else
			{
				// A unit with no entry shows full HP and empty rage.
				_hpBar.value = 1;
				_rageBar.value = 0;
			}
			Array.ForEach(cell.GetComponentsInChildren<UIWidget>(),widget => {
			    if (!NGUITools.IsChild(transform, widget.transform))
			    {
			        widget.color = Color.white;
			    }
			});
		}
		_forbiddenSprite.enabled = IsDead();
	}

	public void SetAttributeData(HeroCell cell)
	{
		SetAttributeData(cell, GameLayer.BattleFieldSystem.battleFieldData.stateChanggeMerData);
	}

	bool IsDead()
	{
		// A null list means no unit is dead; otherwise a dead entry counts only when its id
		// matches this cell.
		if (datas == null)
		{
			return false;
		}
		var baseId = data != null ? data.BaseId : monData.ID;
		for (int i = 0; i < datas.Count; i++)
		{
			if (datas[i].m_nMerHp <= 0 || datas[i].m_nMerStat == (int)BATTLEMERFLAG.BATTLEMERFLAG_DEAD)
			{
				if (baseId == datas[i].m_nMerId)
				{
					return true;
				}
			}
		}
		return false;
	}
}
