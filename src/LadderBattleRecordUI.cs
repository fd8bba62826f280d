/*
 * Fills a cell table with one row per ladder fight record each time the box opens. Refresh walks
 * the sorted record dictionary in key order and sizes the table to match. For each record it
 * rebuilds the row's child label object from the active or inactive prefab, depending on whether
 * the local role started the fight. The row also receives the record itself for its replay button,
 * a victory or failed sprite, and a score-change string.
 */
using Assets.Core.Helper;
using CProto;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LadderBattleRecordUI : UIBoxBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no instance is alive.
    /// </summary>
    public static LadderBattleRecordUI Instance;
    
    public CellTable cellTable;
    
    public GameObject activeRecord;
    
    public GameObject inactiveRecord;
    
    private void Awake()
    {
        LadderBattleRecordUI.Instance = this;
    }
    
    private void OnDestroy()
    {
        LadderBattleRecordUI.Instance = null;
    }
    
    private void Refresh()
    {
        SortedDictionary<int, LadderFightRecordData> battleRecord = GameLayer.LadderBattleSystem.ladderBattle.battleRecord;
        int count = battleRecord.Count;
        this.cellTable.SetCellCount(count);
        int num = 0;
        string text = string.Empty;
        foreach (KeyValuePair<int, LadderFightRecordData> current in battleRecord)
        {
            LadderFightRecordData value = current.Value;
            FightRecordCell component = this.cellTable.GetCell(num).GetComponent<FightRecordCell>();
            string text2;
            string text3 = "[DEFF00]";
            string text4 = "[FFFFFF]";
            // True when the local role was the attacker; the row then shows the defender's icon
            // and name, otherwise the attacker's.
            bool flag = value.m_nFightGuid == GameLayer.RoleSystem.guid;
            string roleIconName;
            GameObject labelPrefab;
            if (flag)
            {
                roleIconName = DRAVEVANHelper.GetRoleIconName(value.m_nDefendBaseID);
                labelPrefab = this.activeRecord;
                text = Localization.Format("arena_result_active_desc", new object[]
                {
                    text3 + DRAVEVANHelper.ConvertToString(value.m_szDefendName)
                });
            }
            else
            {
                roleIconName = DRAVEVANHelper.GetRoleIconName(value.m_nFightBaseID);
                labelPrefab = this.inactiveRecord;
                text = text4 + Localization.Format("arena_result_inactive_desc", new object[]
                {
                    text3 + DRAVEVANHelper.ConvertToString(value.m_szFightName)
                });
            }
            component.recordData = value;
            // The child object left by an earlier Refresh is destroyed first, so reused cells hold
            // only one label object.
            if (component.go != null)
            {
                UnityEngine.Object.DestroyImmediate(component.go);
            }
            GameObject gameObject = NGUITools.AddChild(component.gameObject, labelPrefab);
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.name = "go";
            component.go = gameObject;
            // Result 1 picks the victory sprite and a signed absolute score: with a score of -12
            // the row shows +12 if the local role attacked and -12 otherwise. Any other result
            // shows 0 with the failed sprite.
            int num2 = Mathf.Abs(value.m_nScore);
            if (value.m_nResult == 1)
            {
                if (flag)
                {
                    text2 = "+" + num2;
                }
                else
                {
                    text2 = "-" + num2;
                }
                component.fightResultSprite.spriteName = "icon_pvp_victory";
            }
            else
            {
                text2 = string.Empty + 0;
                component.fightResultSprite.spriteName = "icon_pvp_failed";
            }
            gameObject.GetComponentInChildren<UILabel>().text = text;
            gameObject.GetComponentInChildren<UISprite>().spriteName = roleIconName;
            System.DateTime dateTime = new System.DateTime(1970, 1, 1, 8, 0, 0);
            System.DateTime dateTime2 = dateTime.AddSeconds(value.m_nTime);
            num++;
            component.recordGain.text = text2;
        }
    }
    
    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            this.Refresh();
        }
    }
}
