/*
 * The skill panel lists the mercenary's skills as upgrade cells and shows the coin balance, the
 * skill point count against its maximum, and a countdown to the next point. Refresh(merData,
 * controller) reads the point interval and maximum from camp building parameters and must run
 * before Update can show correct values. Update runs every frame but rewrites labels only when the
 * point count or the remaining time changes.
 */
using System;
using System.Linq;
using Assets.Core.Helper;
using Assets.GameLogic;
using UnityEngine;

public class MercenaryFuncSkill : MercenaryFuncBase, IMercenaryDataRefresher, IRoleInfoRefresher
{
    public UILabel _skillPointLabel;
    public GameObject _timeRoot;
    public UILabel _timeLabel;
    public GameObject _timeAddBtn;

    public UILabel _coinLabel;

    public UITable _skillTable;
    public GameObject _skillItemPrefab;

    int _add_sp_interval, _max_sp;

    /// <summary>
    /// Starting values that make the first Update write the point and timer labels.
    /// </summary>
    int _lastSkillPoint = -1;
    ulong _lastTimeRemaining = ulong.MaxValue;

    MercenaryData _merData;

    void IRoleInfoRefresher.Refresh()
    {
        this._coinLabel.text = GameLayer.RoleSystem.coin.ToString();
    }

    void IMercenaryDataRefresher.Refresh()
    {
        ResetSkillTable();

        // Calls Update directly so the labels change at once rather than on the next frame.
        Update();
    }

    void Awake()
    {
        // After each reposition, the scroll view bounds are recomputed and the list is pulled back
        // inside them.
        _skillTable.onReposition += delegate()
        {
            UIScrollView scrollView = this._skillTable.GetComponent<UIScrollView>();
            scrollView.InvalidateBounds();
            scrollView.RestrictWithinBounds(false);
        };
    }

    public override void Refresh(MercenaryData merData, IUIMercenaryController uiController)
    {
        _add_sp_interval = GameLayer.CampSystem.GetBuildingParam(1, 1);

        _max_sp = GameLayer.CampSystem.GetBuildingParam(1, 0);

        _coinLabel.text = GameLayer.RoleSystem.coin.ToString();

        this._merData = merData;
        ResetSkillTable();
       
        Update();
    }

    void ResetSkillTable()
    {
        var skills = this._merData.SkillList;

        // Makes the table hold one child per skill; each child is then bound to the mercenary and
        // its skill index.
        DRAVEVANHelper.ResetListCount(_skillTable.transform, _skillItemPrefab, 20, skills.Count, DRAVEVANHelper.ListDirection.DOWN, true);
        _skillTable.sorting = UITable.Sorting.Vertical;

        var skillTrans = _skillTable.GetChildList();

        for (int i = 0; i < skills.Count; i++)
        {
            SkillUpgradeCell skillCell = skillTrans[i].GetComponent<SkillUpgradeCell>();
            skillCell.Reset(this._merData, i);
        }

        _skillTable.Reposition();
    }

    void Update()
    {
        IRoleSystem roleSystem = GameLayer.RoleSystem;
        int skillPoint = roleSystem.skillPoint;
        if (_lastSkillPoint != skillPoint)
        {
            _lastSkillPoint = skillPoint;
            _skillPointLabel.text = _lastSkillPoint + "/" + _max_sp;
        }

        // Time left until the next point, read as seconds by FromSeconds below. Example: last
        // added at 1000, interval 300 and server time 1150 give 150, shown as 02:30. Once server
        // time passes the deadline, the unsigned result wraps around.
        ulong timeRemaining = roleSystem.lastAddSPTime + (ulong)_add_sp_interval - roleSystem.serverTime;
        if (_lastTimeRemaining != timeRemaining)
        {
            _lastTimeRemaining = timeRemaining;

            bool showTimeAsShowable = false;
            try
            {
                // Casting the wrapped value to long makes it negative, so the timer hides once the
                // deadline has passed; it also hides at the maximum point count.
                showTimeAsShowable = (long)_lastTimeRemaining > 0 && skillPoint < this._max_sp;
            }
            catch (Exception)
            { }

            if (_timeRoot.activeSelf != showTimeAsShowable)
            {
                _timeRoot.SetActive(showTimeAsShowable);
            }

            if (showTimeAsShowable)
            {
                try
                {
                    TimeSpan timeSpan = TimeSpan.FromSeconds(_lastTimeRemaining);
                    _timeLabel.text = timeSpan.Minutes.ToString("00") + ":" + timeSpan.Seconds.ToString("00");
                }
                catch (Exception)
                {
                }
            }
        }

        // The buy button appears only when no skill points remain.
        if (_timeAddBtn.activeSelf != (skillPoint == 0))
        {
            _timeAddBtn.SetActive( skillPoint == 0 );
        }
    }

    public void OnAddSP()
    {
        UIManager.ShowBoughtMentionUI(delegate(BoughtMentionUI box) 
        {
            box.ShowBoughtUI(ConsumeType.SKILLPOINT, null);
        });
    }

    public void OnAddCoin()
    {
        RMBShopController.chargeType = RMBShopController.RechargeType.Coin;
        UIManager.ShowRechargeShopBox();
    }

    public void ShowGuide()
    {
        if (GameLayer.GuideSystem.IsCurrentGuideStep(25, 3)) // 技能部分
        {
            if (GameLayer.GuideSystem.ConditionSatisfied(25, this._merData))
            {
                // Picks the first skill cell whose skill meets the guide condition and points the
                // guide at its upgrade button.
                SkillUpgradeCell skillCell = _skillTable.transform.Cast<Transform>().Select(t => t.GetComponent<SkillUpgradeCell>()).FirstOrDefault(cell => GameLayer.GuideSystem.CheckSkillCondition(cell.simpleSkillData, this._merData));
                if (skillCell)
                    GameLayer.GuideSystem.ShowGuide(25, 3, skillCell.UpgradeBtn);
            }
        }
    }
}
