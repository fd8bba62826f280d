/*
 * Fills an icon cell with one ladder battle opponent: role icon, name, score, level in the count
 * label, and one background out of _pvpBgList picked by the enemy's stat, with a bonus value read
 * from global config. The enemy's GUID is kept in Guid, which is 0 after a reset with null.
 */
using UnityEngine;
using Assets.Core.Helper;
using System.Collections.Generic;
using System;

public class LadderEnemyCell : IconCell
{
    public UISprite SelectTag;
    public UILabel name;
    public UILabel score;
    public List<GameObject> _pvpBgList = new List<GameObject>();
    public UILabel stat;
    public uint Guid { get; private set; }
    public void Reset(CProto.LadderBattleEnemyData enemy)
    {
        string iconName = enemy == null ? null : DRAVEVANHelper.GetRoleIconName((int)enemy.m_dwBaseID);
        // A null enemy leaves the previous icon in place.
        if (iconName != null)
        {
            IconSprite.spriteName = iconName;
        }
        // All stat backgrounds are hidden first, so only the current enemy's one stays lit.
        ResetBG();
        if (enemy == null)
        {
            Guid = 0;
        }
        else
        {
          
            name.text = DRAVEVANHelper.ConvertToString(enemy.m_szName);
            score.text = System.Convert.ToString(enemy.m_nScore);
            int value = 0;
            if (enemy.m_nStat == 1)
            {
                value = GlobalConf.GetValue(CProto.CONSTANT.LIFEATT_CRIDMG);
            }
            else if (enemy.m_nStat == 2)
            {
                value = GlobalConf.GetValue(CProto.CONSTANT.LIFEATT_COUNT);
            }
            else if(enemy.m_nStat == 3)
            {
                value = GlobalConf.GetValue(CProto.CONSTANT.Guide_EquipRune);
            }
            // m_nStat picks a background by position: stat 1 lights element 0, so the list needs
            // at least m_nStat entries; stats other than 1 to 3 show +0.
            _pvpBgList[enemy.m_nStat - 1].SetActive(true);
            stat.text = "+" + value.ToString();
            Guid = enemy.m_dwGUID;
        }

        HLightSprite.enabled = false;
        CountLabel.text = enemy == null ? string.Empty : enemy.m_dwLevel.ToString();
    }

    void ResetBG()
    {
        foreach(GameObject go in _pvpBgList)
        {
            go.SetActive(false);
        }
    }
}
