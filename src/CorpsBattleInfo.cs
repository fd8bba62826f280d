/*
 * Drives the corps battle panel, showing the area name, remaining battle time, attack count,
 * score, time since the latest fight and a scrollable list of battle records. RefreshBattleRecord
 * runs on Start and on battle change and battle open events, until OnDestroy unsubscribes. Each
 * frame, Update counts down to the battle end in server time while a battle runs; when none runs,
 * it asks for full corps info while the timer label is visible. Clicking a record plays the panel
 * tween and shows that record at its point on the map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CProto;
using UnityEngine;

public class CorpsBattleInfo : MonoBehaviour
{
    public CellTable cellTable;
    public UILabel CorpsNameLabel;
    public UILabel battleTimeLabel;
    public UILabel attackCntLabel;
    public UILabel attackScoreLabel;
    public UILabel lastBattleChangeTimeLable;
    public GameObject playTwn;

    ICorpsSystem corpsSystem;


    void Start()
    {
        CorpsNameLabel.text = string.Empty;
        battleTimeLabel.text = string.Empty;
        RefreshBattleRecord();
        var corpsSystem0 = GameLayer.CorpsSystem;
        corpsSystem0.corpsBattleChangeEvent += RefreshBattleRecord;
        var corpsSystem1 = GameLayer.CorpsSystem;
        corpsSystem1.corpsBattleOpenEvent += RefreshBattleRecord;

        // Update reads this field, and it is only set here, before the first Update.
        corpsSystem = GameLayer.CorpsSystem;

        if (GameLayer.CorpsSystem.curBattleAreaData != null)
        {
            CorpsNameLabel.text = Localization.Get(GameLayer.CorpsSystem.curBattleAreaData.name);
        }
    }

    void RefreshBattleRecord()
    {
        var corpsSystem = GameLayer.CorpsSystem;
        List<CorpsBattleHisData> hisCorpsList = corpsSystem.currentCorps.corpsBattleHisDataList;
            // Finished fights (state 2) always stay in the list. Others stay only once their
            // point's next time has passed in server time, so a fight whose point time is still
            // ahead is hidden.
            hisCorpsList =  hisCorpsList.FindAll(history => {
            CorpsBattlePointData point = corpsSystem.currentCorps.corpsBattlePointList.Find(point1 => point1.m_nPointId == history.m_nPointId);
            if (history.m_nFightStat != 2)
            {
                return (Assets.Core.Helper.DRAVEVANHelper.GetTimeByTimeZone(point.m_nNextTIme) <= DateTime.Now.AddSeconds(GameLayer.RoleSystem.timeSpanServer.TotalSeconds));
            }
            else
            {
                return true;
            }
        });
        // During a battle, this shows members minus those who still have fights left; otherwise it
        // shows 0.
        attackCntLabel.text = "" + (corpsSystem.corpsBattleStart ? (corpsSystem.currentCorps.memCnt - corpsSystem.currentCorps.memberFightLeft) : 0);
        attackScoreLabel.text = CorpsMapUI.Instance.corpsScoreLabel.text;
        var data = GameLayer.CorpsSystem.currentCorps.corpsBattleHisDataList;
        // The last-change text uses the unfiltered history, and a null or empty list shows the
        // just-now text instead.
        if (data == null || data.Count == 0)
        {
            lastBattleChangeTimeLable.text = Localization.Get("corps_battlejustnow_desc");
        }else
        {
        // The newest fight time drives the elapsed-time text.
        var time = data.Max(l => l.m_nFightTime);
            lastBattleChangeTimeLable.text = Localization.Format("corps_battlerecord_time", CorpsMapUI.GetDurationTime(time));
        }
        int count = (hisCorpsList == null) ? 0 : hisCorpsList.Count;
        cellTable.SetCellCount(count);
        for (int i = 0; i < count; i++)
        {
            CorpsBattleRecordCell cell = cellTable.GetCell(i).GetComponent<CorpsBattleRecordCell>();
            cell.ResetAttackData(hisCorpsList[i]);
            // Adding the drag component lets a drag that starts on a cell scroll the list.
            NGUITools.AddMissingComponent<UIDragScrollView>(cell.gameObject);
            // The handler is reassigned on every refresh, so a reused cell keeps one handler bound
            // to its current record.
            cell.OnClickEvent = (cell0) => {
                Transform historyCorpsTrans = CorpsMapController.Instance.GetHistoryTransform(cell0.hisData.m_nPointId);
                playTwn.SendMessage("OnClick");
                CurBattleRecord.ShowCurBattleRecord(historyCorpsTrans.transform, cell0.hisData);

            };
        }
    }

    void Update()
    {
        if (corpsSystem.corpsBattleStart)
        {
            var endTime = Assets.Core.Helper.DRAVEVANHelper.GetTimeByTimeZone(corpsSystem.battleFightData.m_nEndTIme);
            System.TimeSpan timeSpan = endTime - System.DateTime.Now.AddSeconds(GameLayer.RoleSystem.timeSpanServer.TotalSeconds);
            battleTimeLabel.text = Assets.Core.Helper.DRAVEVANHelper.Time2String((int)timeSpan.TotalSeconds);
        }
        else
        {
            // With no battle running, GetCorpsAllInfo is called on every frame that the timer
            // label is visible.
            if (battleTimeLabel.gameObject.activeInHierarchy)
            {
                GameLayer.CorpsSystem.GetCorpsAllInfo(null);
            }
        }
    }

    void OnDestroy()
    {
        var corpsSystem0 = GameLayer.CorpsSystem;
        corpsSystem0.corpsBattleChangeEvent -= RefreshBattleRecord;
        var corpsSystem1 = GameLayer.CorpsSystem;
        corpsSystem1.corpsBattleOpenEvent -= RefreshBattleRecord;
    }
}
