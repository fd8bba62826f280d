/*
 * Shows one activity's detail text, active period and a row per reward level in a scrollable cell
 * table. DisplayActivityData stores the ActivityInfo that DisplayChildActivity reads. While the
 * box is open, DisplayChildActivity also reruns on every activity data change, so it needs that
 * data to be set first.
 */
using Assets.Core.Helper;
using CProto;

public class ActivityDetailUI : UIBoxBase
{
    public UILabel _activityDetailLabel;

    public CellTable _cellTable;

    public UILabel _activityActiveTimeLabel;

    private ActivityInfo _activityInfo;


    /// <summary>
    /// Subscribing on open and unsubscribing on close keeps a closed box from refreshing its rows.
    /// </summary>
    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            var instance = GameLayer.ActivitySystem;
            instance.OnActivityDataChangeEvent += DisplayChildActivity;
        }
        else
        {
            var instance = GameLayer.ActivitySystem;
            instance.OnActivityDataChangeEvent -= DisplayChildActivity;
        }
    }

    public void DisplayActivityData(ActivityInfo activityInfo)
    {
        this._activityInfo = activityInfo;
        _activityDetailLabel.text = DRAVEVANHelper.ConvertToString(_activityInfo.m_szDetailInfo);

        _activityActiveTimeLabel.text = Localization.Format("label_activity_active_time",
            DRAVEVANHelper.GetLocalTimeRelativeServer(this._activityInfo.m_uBeginTime),
            DRAVEVANHelper.GetLocalTimeRelativeServer(this._activityInfo.m_uEndTime));

        DisplayChildActivity();
        RepositionTable();
    }

    private void DisplayChildActivity()
    {
        ActivityReward[] activityRewards = this._activityInfo.m_stRewardLevels;
        int activityRewardCnt = activityRewards.Length;

        _cellTable.SetCellCount(activityRewardCnt);
        ActivityData activityData = GameLayer.ActivitySystem.GetActivityData(this._activityInfo.m_uId);
        // Cell i gets reward level i. ChildActivityCell later sends its sibling index as the
        // reward index, so this order must match the table's child order.
        for (int i = 0; i < activityRewardCnt; i++)
        {
            ChildActivityCell cell = _cellTable.GetCell(i).GetComponent<ChildActivityCell>();
            cell.ResetChildActivityData(activityData, activityRewards[i]);
        }
    }

    private void RepositionTable()
    {
        _cellTable.GetComponent<UIScrollView>().ResetPosition();
    }
}
