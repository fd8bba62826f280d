/*
 * Displays one corps battle point: its localized name, an HP bar from the enemies' summed HP, the
 * corps score against the total enemy score, an attacking marker and a victory marker.
 * ResetLevelData takes static point data, finds the live point with the same ID in the current
 * corps, and refreshes HP, score and battle history. Assigning LevelData sets the name. Once live
 * data exists, Update recomputes the attack and end states every frame. The subscription made in
 * Awake reruns the dynamic refresh on each battle change until OnDestroy removes it. A click opens
 * a level-info popup fed with this item.
 */
using System;
using System.Collections.Generic;
using Assets.GameLogic.Data;
using CProto;
using UnityEngine;

public class BattleLevelItem : MonoBehaviour
{
    private Action<BattleLevelItem> OnClickEvent;

    public UISprite _itemBackgroundSprite;
    public UISprite _levelSprite;
    public UISprite _NumBackgroundSprite;
    public UISprite _levelRibbonSprite;
    public GameObject _levelVictoryIndicator;
    public UIProgressBar _hpBar;
    public UILabel _levelNameLabel;
    public UILabel _levelScoreLabel;
    public UIWidget _levelAttackingIndicator;

    private Assets.GameLogic.Data.CorpsBattlePointData _levelData;
    private global::CProto.CorpsBattlePointData _battlePointData;
    public List<CorpsBattleHisData> corpsBattleHisList;

    /// <summary>
    /// Assigning this also rewrites the name label, so _levelNameLabel must be set before the first
    /// assignment.
    /// </summary>
    public Assets.GameLogic.Data.CorpsBattlePointData LevelData
    {
        get
        {
            return _levelData;
        }
        set
        {
            _levelData = value;
            ResetBaseData();
        }
    }

    public global::CProto.CorpsBattlePointData BattlePointData
    {
        get
        {
            return _battlePointData;
        }
        set
        {
            _battlePointData = value;
        }
    }

    public void ResetLevelData(Assets.GameLogic.Data.CorpsBattlePointData pointData)
    {
        // A null argument keeps the previous LevelData, so the first call must pass a point, or
        // LevelData.ID below throws.
        if (pointData != null) { LevelData = pointData; }
        // Find yields null when no live point has this ID, and ResetDynamicData then leaves the HP
        // bar and score as they were.
        BattlePointData = GameLayer.CorpsSystem.currentCorps.corpsBattlePointList.Find(point => point.m_nPointId == LevelData.ID);

        ResetDynamicData();
    }

    private void ResetBaseData()
    {
        _levelNameLabel.text = Localization.Get(LevelData.name);
    }


    private void ResetDynamicData()
    {
        if (BattlePointData != null)
        {
            ResetEnemyHp();

            ResetLevelScore();
        }

        // The history list is set to null when the ID has no entry, so readers of
        // corpsBattleHisList must handle null.
        if (GameLayer.CorpsSystem.currentCorps.corpsBattleHisDataDic.ContainsKey(LevelData.ID))
        {
            corpsBattleHisList = GameLayer.CorpsSystem.currentCorps.corpsBattleHisDataDic[LevelData.ID];
        }
        else { corpsBattleHisList = null; }
    }
    private void ResetLevelScore()
    {
        int totalScore = 0;
        foreach (CorpsBattleEnemyData data in BattlePointData.m_szEnemyInfo)
        {
            totalScore = totalScore + data.m_nScore;
        }
        // Example: enemy scores 30 and 20 with a corps score of 10 show "10/50".
        _levelScoreLabel.text = BattlePointData.m_nCorpsScore + "/" + totalScore;
    }
    private void ResetEnemyHp()
    {
        int totalHPMax = 0;
        int totalHp = 0;
        foreach (CorpsBattleEnemyData data in BattlePointData.m_szEnemyInfo)
        {
            // Negative HP counts as zero. Example: enemy HPs 40 and -5 with maxima of 100 each
            // give 40 / 200 = 0.2 on the bar.
            totalHp = totalHp + Mathf.Max(0, data.m_nEnemyHP);
            totalHPMax = totalHPMax + GameLayer.BattleSystem.GetMonsterDataByID(data.m_nEnemyId).hp;
        }
        _hpBar.value = (float)totalHp / (float)totalHPMax;
    }

    public bool isAttacking
    {
        get
        {
            return _isAttacking;
        }
    }

    public bool isEnd
    {
        get
        {
            return _isEnd;
        }
    }
    private bool _isAttacking = false;
    private bool _isEnd = false;
    private void ResetLevelAttackState()
    {
        int state = BattlePointData.m_nPointStat;
        DateTime dateTime = Assets.Core.Helper.DRAVEVANHelper.GetTimeByTimeZone(BattlePointData.m_nNextTIme);
        // Time left until the point's next time, with local time shifted by the server offset so
        // both sides are in server time.
        System.TimeSpan ts = dateTime - DateTime.Now.AddSeconds(GameLayer.RoleSystem.timeSpanServer.TotalSeconds);
        // Attacking means state 1 with the next time still ahead; once it passes, the marker goes
        // off even if the state stays 1.
        _isAttacking = (state == 1 && ts.TotalSeconds > 0);
        // Comparing first writes enabled only when the state actually changes.
        if (_isAttacking != _levelAttackingIndicator.enabled)
        {
            _levelAttackingIndicator.enabled = _isAttacking;
        }

        // End means state 2 with the bar at zero; it reads the bar, so it depends on ResetEnemyHp
        // having run for this point.
        _isEnd = (state == 2 && _hpBar.value <= float.Epsilon);
        if (_levelVictoryIndicator.activeInHierarchy != _isEnd)
        {
            _levelVictoryIndicator.SetActive(_isEnd);
        }
    }

    void Update()
    {
        if (BattlePointData != null)
        {
            ResetLevelAttackState();
        }
    }

    void OnClick()
    {
        UIManager.ShowPopupUI<CorpsBattleLevelInfo>("UIPrefabs/CorpsBattleLevelInfo", box =>
        {
            box.RefreshLevelInfo(this);
        });
    }


    void Awake()
    {
        var i = GameLayer.CorpsSystem;
        i.corpsBattleChangeEvent += ResetDynamicData;
    }

    void OnDestroy()
    {
        var i = GameLayer.CorpsSystem;
        i.corpsBattleChangeEvent -= ResetDynamicData;
    }

}
