/*
 * Shows one reward level of an activity and lets the player claim it. The cell displays its title,
 * progress against the target, an active or grayed state and the reward icons.
 * ResetChildActivityData stores the activity data, the reward level and the ActivityInfo looked up
 * by id, and every property and display step reads these. Claiming sends the cell's sibling index
 * as the reward index. On the server callback, the cell marks the level rewarded locally and
 * redraws.
 */
using CProto;
using UnityEngine;
using Assets.Core.Helper;
using System;
using Assets.GameLogic.Data;
using ActivityData = CProto.ActivityData;

public class ChildActivityCell : MonoBehaviour
{
    public UILabel _titleLabel;

    public UILabel _completeLabel;
    
    public UIGrayer _grayer;
    
    public GameObject finishWidget;
    
    public Transform _rewardTrans;

    public GameObject[] _items;

    public ItemCell[] _itemCells;
    
    public UILabel[] _nums;

    #region Account Data
    private ActivityReward _activityReward;

    private ActivityData _activityData;

    private ActivityInfo _activityInfo;

    private int rewardCnt;
    #endregion

    #region Sub Widgets

    private GameObject _goingWidget
    {
        get
        {
            return this._grayer.gameObject;
        }
    }

    #endregion

    #region Access Filed

    private int _activityId
    {
        get { return (int)_activityData.m_uId; }
    }

    /// <summary>
    /// m_status 1 means the target is reached but not yet claimed; 2 means claimed.
    /// </summary>
    private Boolean _activityFinished
    {
        get
        {
            return _activityReward.m_status == 1;
        }
    }

    private Boolean _activityRewarded
    {
        get
        {
            return _activityReward.m_status == 2;
        }
    }

    private Boolean _moneyTarget
    {
        get
        {
            return _activityInfo.m_uRewardCon == 1;
        }
    }

    /// <summary>
    /// When the activity's reward condition is 1, progress from m_uConParam[0] is held in
    /// hundredths: 300 shows "3" and 250 shows "2.5". Otherwise the raw integer is shown.
    /// </summary>
    private String _missionProcess
    {
        get
        {
            var progress = (int)_activityData.m_uConParam[0];
            if (_moneyTarget)
            {
                if (progress % 100 == 0)
                {
                    return (progress / 100).ToString();
                }
                return (progress / 100.0f).ToString();
            }
            return progress.ToString();
        }
    }

    /// <summary>
    /// Formatted the same way as _missionProcess, so the label reads like "2.5/3".
    /// </summary>
    private String _missionComplete
    {
        get
        {
            var target = (int)_activityReward.m_uTarget;
            if (_moneyTarget)
            {
                if (target % 100 == 0)
                {
                    return (target / 100).ToString();
                }
                return (target / 100.0f).ToString();
            }
            return target.ToString();
        }
    }

    #endregion

    public void ResetChildActivityData(
        ActivityData activityData, ActivityReward activityReward)
    {
        this._activityData = activityData;
        this._activityInfo = GameLayer.ActivitySystem.ActivityInfoDict[this._activityData.m_uId];
        this._activityReward = activityReward;
        this._titleLabel.text = DRAVEVANHelper.ConvertToString(activityReward.m_szTitle);
        this._completeLabel.text = this._missionProcess + "/" + this._missionComplete;
        CheckActivityReward();
        DisplayReward();
    }

    /// <summary>
    /// A claimed level shows only the finish widget and stops. Otherwise the going widget is shown,
    /// in colour when status is 1 and grayed while the goal is unreached.
    /// </summary>
    private void CheckActivityReward()
    {
        bool finished = this._activityRewarded;
        this.finishWidget.SetActive(finished);
        this._goingWidget.SetActive(!finished);
        if (finished)
        {
            return;
        }
        bool acheived = this._activityFinished;
        if (acheived)
        {
            this._grayer.Recover();
        }
        else
        {
            this._grayer.Gray();
        }
    }

    /// <summary>
    /// Counts the entries with a positive item id, shows that many slots, and fills them from the
    /// first entries of m_stItems in order.
    /// </summary>
    private void DisplayReward()
    {
        int validNumber = 0;
        foreach (RewardItem item in this._activityReward.m_stItems)
        {
            if (item.m_nItemId > 0)
            {
                validNumber++;
            }
        }
        this.rewardCnt = validNumber;
        for (int i = 1; i <= this._items.Length; i++)
        {
            this._items[i - 1].SetActive(i <= validNumber);
        }

        for (int i = 0; i < validNumber; i++)
        {
            var rewardItem = this._activityReward.m_stItems[i];
            var itemData = GameLayer.ItemSystem.GetItemData(rewardItem.m_nItemId);

            var cell = this._itemCells[i];
            cell.Reset(itemData);
            cell.showTips = false;
            cell.selectable = false;

            int itemCount = (int)rewardItem.m_nNum;
            string itemCountString = null;
            // Counts above 10000 are shown in whole thousands: 12345 becomes "12k", while exactly
            // 10000 stays "10000".
            if (itemCount > 10000)
            {
                itemCountString = (itemCount / 1000) + "k";
            }
            else
            {
                itemCountString = itemCount.ToString();
            }
            this._nums[i].text = itemCountString;
        }

        DRAVEVANHelper.RecenterWidget(this._rewardTrans);
    }

    [ContextMenu("recenter")]
    private void recenter()
    {
        DRAVEVANHelper.RecenterWidget(this._rewardTrans);
    }

    /// <summary>
    /// Server success callback. The status is set to claimed locally, so the cell redraws without
    /// waiting for refreshed activity data.
    /// </summary>
    private void ActivityRewarded()
    {
        this._activityReward.m_status = 2;
        CheckActivityReward();
        DRAVEVANHelper.RewardFly(base.gameObject, this._activityReward.m_stItems, true);
    }

    /// <summary>
    /// Only a level with status 1 sends a claim request; otherwise a red bubble says the goal is
    /// not reached.
    /// </summary>
    public void OnActivityReward()
    {
        bool acheived = this._activityFinished;
        if (acheived)
        {
            GameLayer.ActivitySystem.ActivityReward(this._activityId, base.transform.GetSiblingIndex(), this.ActivityRewarded);
        }
        else
        {
            UIManager.ShowBubbleWidget(Localization.Get("activity_goal_not_reach"), Color.red, 20, null);
        }
    }
}
