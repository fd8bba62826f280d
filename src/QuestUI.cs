/*
 * Shows the player's quests, grouped by a type number, or the list of activities, each in its own
 * cell table, with tabs to switch between them and badges counting finished entries. Opening
 * subscribes to quest and activity change events and calls the parameterless Refresh. That Refresh
 * may pick a starting tab from the finished counts before calling Refresh(int), which routes to
 * OnQuestTab or OnActivityTab and updates the title. The _ignoreMonthCard and _triggerFirstItem
 * flags carry state across these calls: the first makes the next refresh keep the current tab, and
 * the second makes one redraw click the table's first cell. A static Instance lets cells move the
 * highlight through FollowTransform.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.GameLogic.Data;
using CProto;

public class QuestUI : UIBoxBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; FollowTransform reaches the panel through it, so it
    /// can only be used while the panel exists.
    /// </summary>
    public static QuestUI Instance;

    public GameObject highLightWidget;
    public UIFollowTarget followTarget;
    public CellTable questTable;
    public CellTable activityTable;
    public Transform tabsRoot;
    public GameObject mainOverWidget;
    public GameObject dailyOverWidget;
    public GameObject activityOverWidget;
    public UILabel tabTitle;

    public QuestArchieveTips questArchieveUI;
	
	public GameObject _quitBtn;
	public GameObject _commonQuestBtn;
	public UIScrollView _tableScrollView;

    #region attribute
	private Transform highLightTrans;
    private int _itemtype;
    /// <summary>
    /// Holds the current tab's type; OnQuestTab and OnActivityTab compare against it before
    /// writing, to detect a tab switch.
    /// </summary>
    public int ItemType
    {
        get
        {
            return _itemtype;
        }
        set
        {
            if (_itemtype != value)
            {
                _itemtype = value;
            }
        }
    }

    private Dictionary<int, RoleQuest> _questDict;
    private IDictionary<uint, ActivityInfo> activityInfoDict;

    #endregion

    void Awake()
    {
        Instance = this;
        foreach (Transform tab in this.tabsRoot)
        {
            // Each tab's change event redraws with the id of TabButton.current, read at the moment
            // the event fires.
            tab.GetComponent<TabButton>().onChangeEvent = delegate
            {
                Refresh(TabButton.current.id);
            };
        }
    }

    void OnDestroy()
    {
        Instance = null;
    }

    // 当前某一类的任务状态发生了改变，刷新。
    private void RefreshCurrentType()
    {
        // Redraws the tab already selected. It is the handler for quest changes and role sync, and
        // for activity changes while the activity tab is shown.
        Refresh(ItemType);
    }

    protected override void OnRoleInfoSynced()
    {
        base.OnRoleInfoSynced();

        RefreshCurrentType();
    }

    /// <summary>
    /// Unless _ignoreMonthCard is set, picks a starting tab first. Daily is chosen when
    /// questOverNum and FinishActivityCount are both zero, or when dailies are finished. Otherwise
    /// main wins over activities. Example: with questOverNum nonzero, DailyQuestOver 0 and
    /// CommonQuestOver 2, type 0 is chosen. If no branch matches, ItemType keeps its last value.
    /// </summary>
    private void Refresh()
    {
        if (!_ignoreMonthCard)
        {
            bool isCheckQuest = (GameLayer.QuestSystem.questOverNum == 0 && GameLayer.ActivitySystem.FinishActivityCount == 0)
                || GameLayer.QuestSystem.DailyQuestOver > 0;
            if (isCheckQuest)
            {
                ItemType = 1;
            }
            else if (GameLayer.QuestSystem.CommonQuestOver > 0 || GameLayer.QuestSystem.DailyQuestOver > 0 || GameLayer.ActivitySystem.FinishActivityCount > 0)
            {
                if (GameLayer.QuestSystem.CommonQuestOver > 0)
                {
                    ItemType = 0;
                }
                else if (GameLayer.QuestSystem.DailyQuestOver > 0)
                {
                    ItemType = 1;
                }
                else
                {
                    ItemType = 2;
                }
            }
        }
        // Each tab button's value is true only for the tab whose id equals ItemType.
        foreach (Transform tab in tabsRoot)
        {
            tab.GetComponent<TabButton>().value = tab.GetComponent<TabButton>().id == ItemType;
        }
        Refresh(ItemType);
    }

    void ShowTabTitle()
    {
        if (ItemType == 0)
        {
            this.tabTitle.text = Localization.Get("quest_title_main");
        }
        else if (ItemType == 1)
        {
            this.tabTitle.text = Localization.Get("quest_title_daily");
        }
        else
        {
            this.tabTitle.text = Localization.Get("quest_title_activity");
        }
    }
    /// <summary>
    /// Deactivates every existing quest cell, skipping missing ones, before the new tab's data is
    /// laid out.
    /// </summary>
    void TabChangeAction()
    {
        for (int i=0; i < questTable.CellCount; i++)
        {
            Transform trans = questTable.GetCell(i);
            if (trans)
                trans.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// With zero entries, hides the table and the highlight and returns false so the caller stops
    /// before touching any cell. Otherwise it shows the table and sizes it.
    /// </summary>
    private bool InitCellTable(CellTable table, int cellCount)
    {
        if (cellCount == 0)
        {
            table.gameObject.SetActive(false);
            this.highLightWidget.SetActive(false);
            return false;
        }
        table.gameObject.SetActive(true);
        table.SetCellCount(cellCount);
        return true;
    }

    void OnQuestTab(int itemType)
    {
        // 是否切换了tab.
        bool tabChanged = (ItemType != itemType);

        // tabChanged has to be computed before this assignment, or it would always be false.
        this.ItemType = itemType;
        this._questDict = GameLayer.QuestSystem.GetQuestByAttr(itemType);

        List<int> newbieList = new List<int>();
        List<int> doneList = new List<int>();
        int pirateQuest = 0;
        // Ordering: an unfinished pirate special quest comes first, then accepted quests, each
        // inserted at the front, then other unfinished ones, then finished ones. Example: accepted
        // A, other C, accepted B give B, A, C, and with an unfinished pirate P the order is P, B,
        // A, C. Only the last unfinished pirate quest seen is kept; earlier ones are skipped.
        foreach (var item in this._questDict.Values)
        {
            if (item.questData.type == (int)QuestType.QUEST_TYPE_SPECIAL)
            {
                if (item.questData.target == (int)SpecialQuestType.SPECIAL_QT_PIRATE)
                {
                    if (item.questStat != (int)QuestStat.QUEST_FINISH)
                    {
                        pirateQuest = item.questID;
                        continue;
                    }
                }
            }

            if (item.questStat == (int)QuestStat.QUEST_ACCEPTTED)
            {
                newbieList.Insert(0, item.questID);
            }
            else if (item.questStat == (int)QuestStat.QUEST_FINISH)
            {
                doneList.Add(item.questID);
            }
            else
            {
                newbieList.Add(item.questID);
            }
        }
        if (pirateQuest != 0)
        {
            newbieList.Insert(0,pirateQuest);
        }
        if (tabChanged)
            TabChangeAction();

        // Stops here when the category has no quests; InitCellTable has then hidden the table and
        // the highlight.
        if (!InitCellTable(this.questTable, this._questDict.Count))
            return;

        // i advances only for quests found in the dictionary, so the finished quests follow
        // straight after the unfinished ones in the same table.
        int i = 0;
        foreach (int questId in newbieList)
        {
            QuestCell cell = this.questTable.GetCell(i).GetComponent<QuestCell>();
            RoleQuest quest = null;
            bool has = this._questDict.TryGetValue(questId, out quest);
            if (!has)
                continue;
            // False here and true in the loop below tell each cell whether it came from the
            // finished list.
            cell.ResetQuestData(quest, false);
            i++;
        }

        foreach (int questId in doneList)
        {
            QuestCell cell = this.questTable.GetCell(i).GetComponent<QuestCell>();
            RoleQuest quest = null;
            bool has = this._questDict.TryGetValue(questId, out quest);
            if (!has)
                continue;
            cell.ResetQuestData(quest, true);
            i++;
        }

        // 如果换了页签，下面才会触发。
        if (tabChanged || _triggerFirstItem)
        {
            // Runs only on a tab switch or when the opening flag is set. Clearing the flag stops
            // later change-driven refreshes from clicking the first cell again.
            this.questTable.GetCell(0).GetComponent<QuestCell>().TriggerClick();
            _triggerFirstItem = false;
        }

        // The scroll view is reset on every quest redraw, while the activity tab resets it only
        // when it clicks its first cell.
        questTable.GetComponentInParent<UIScrollView>().ResetPosition();
    }

    #region method TriggerOpenActivity

    public void TriggerOpenActivity(int activityId)
    {
        // Waits one frame through BootScript, then switches to the activity tab, redraws it and
        // opens the detail of the cell whose id matches.
        BootScript.Instance.DelayActionForFrames (new Action(() => {
            ItemType = (int)RandActAttr.ACTIVITY;
            Refresh(ItemType);
            MainActivityCell cell = LookUpMainActivityCellById(activityId);
            cell.OnActivityDetail();
        }), 1);
    }

    /// <summary>
    /// Linear search of the activity table's child cells by ActivityID; returns the first match, or
    /// null when none matches.
    /// </summary>
    private MainActivityCell LookUpMainActivityCellById(int activityId)
    {
        MainActivityCell cell = null;

        MainActivityCell[] mainActivityCellQueue = activityTable.GetComponentsInChildren<MainActivityCell>();
        foreach (MainActivityCell c in mainActivityCellQueue)
        {
            if (c.ActivityID == activityId)
            {
                cell = c;
                break;
            }
        }
        return cell;
    }

    #endregion

    /// <summary>
    /// Fills one cell per entry of the activity system's dictionary, in its enumeration order. On a
    /// tab switch or a pending first-item flag, it sends OnClick to the first cell and resets the
    /// scroll.
    /// </summary>
    void OnActivityTab(int itemType)
    {
        // 是否切换了tab.
        bool tabChanged = (ItemType != itemType);
        ItemType = itemType;

        if (tabChanged)
            TabChangeAction();

        this.activityInfoDict = GameLayer.ActivitySystem.ActivityInfoDict;
        int cellCount = activityInfoDict.Count;
        if (!InitCellTable(this.activityTable, cellCount))
            return;
        int i = 0;
        foreach (KeyValuePair<uint, ActivityInfo> kvPair in activityInfoDict)
        {
            ActivityInfo info = kvPair.Value;

            MainActivityCell cellMainActivivty = this.activityTable.GetCell(i).GetComponent<MainActivityCell>();
            cellMainActivivty.ResetActivityData(info);
            i++;
        }

        // 如果换了页签，下面才会触发。
        if(tabChanged || _triggerFirstItem)
        {
            this.activityTable.GetCell(0).gameObject.SendMessage("OnClick");
            _triggerFirstItem = false;
            activityTable.GetComponentInParent<UIScrollView>().ResetPosition();
        }
    }

    /// <summary>
    /// 日月王问题 打开面板直接跳到实时活动tab
    /// </summary>
    private bool _ignoreMonthCard = false;

    /// <summary>
    /// Any type other than the ACTIVITY value counts as a quest category. _ignoreMonthCard is set
    /// while activities show, so the next parameterless Refresh, such as on reopening, stays on the
    /// activity tab instead of choosing from finished counts.
    /// </summary>
    void Refresh(int itemType)
    {
        bool isQuest = (itemType != (int)RandActAttr.ACTIVITY);
        _ignoreMonthCard = !isQuest;
        questTable.gameObject.SetActive(isQuest);
        activityTable.gameObject.SetActive(!isQuest);
        if (isQuest)
        {
            OnQuestTab(itemType);
        }
        else
        {
            OnActivityTab((int)RandActAttr.ACTIVITY);
        }

        ShowTabTitle();
    }

    #region method FollowTransfrom

    /// <summary>
    /// Points the follow target at the given transform and calls its Update at once, so the
    /// highlight is placed in this frame. Requires Instance to be set.
    /// </summary>
    public static void FollowTransform(Transform mtrans)
    {
        Instance.followTarget.target = mtrans;

        Instance.highLightWidget.SetActive(true);
        Instance.followTarget.ResetCamera();

        Instance.followTarget.Update();
    }

    #endregion

    /// <summary>
    /// Every frame, each badge is shown only while its count is positive, and the count is written
    /// into the badge's first child label.
    /// </summary>
    void Update()
    {
        // 任务
        bool mainQuestOver = GameLayer.QuestSystem.CommonQuestOver > 0 ? true : false;
        bool dailyQuestOver = GameLayer.QuestSystem.DailyQuestOver > 0 ? true : false;
        //活动
        bool activityOver = GameLayer.ActivitySystem.FinishActivityCount > 0 ? true : false;

        this.mainOverWidget.gameObject.SetActive(mainQuestOver);
        this.dailyOverWidget.gameObject.SetActive(dailyQuestOver);
        this.activityOverWidget.gameObject.SetActive(activityOver);

        if (mainQuestOver)
        {
            this.mainOverWidget.GetComponentInChildren<UILabel>().text = GameLayer.QuestSystem.CommonQuestOver.ToString();
        }
        if (dailyQuestOver)
        {
            this.dailyOverWidget.GetComponentInChildren<UILabel>().text = GameLayer.QuestSystem.DailyQuestOver.ToString();
        }
        if (activityOver)
        {
            this.activityOverWidget.GetComponentInChildren<UILabel>().text = GameLayer.ActivitySystem.FinishActivityCount.ToString();
        }
    }

    /// <summary>
    /// Set on opening and cleared once the first cell has been clicked, so one redraw after opening
    /// selects the first entry even without a tab switch.
    /// </summary>
    bool _triggerFirstItem = false;
    protected override void OnUIToggle(bool open)
    {
        if(open)
        {
            //delay to OnRoleInfoSync
            if(!this._ignoreMonthCard)
                _triggerFirstItem = true;

            // Quest changes and quest-over changes both redraw the current tab; ActivityChange
            // redraws only when the activity tab is showing.
            GameLayer.QuestSystem.QuestChangedEvent += this.RefreshCurrentType;
            GameLayer.QuestSystem.QuestOverChangedEvent += this.RefreshCurrentType;
            GameLayer.ActivitySystem.OnActivityChangeEvent += ActivityChange;
            // Called after the flag and subscriptions are set, so the first draw already sees the
            // first-item flag.
            this.Refresh();
            this.highLightWidget.gameObject.SetActive(true);
        }
        else
        {
            // Closing clears the flag and removes the same three handlers that opening added.
            _triggerFirstItem = false;
            GameLayer.QuestSystem.QuestChangedEvent -= this.RefreshCurrentType;
            GameLayer.QuestSystem.QuestOverChangedEvent -= this.RefreshCurrentType;
            GameLayer.ActivitySystem.OnActivityChangeEvent -= ActivityChange;
            highLightWidget.gameObject.SetActive(false);
        }
    }
    void ActivityChange()
    {
        if(this.ItemType == (int)RandActAttr.ACTIVITY)
        {
            RefreshCurrentType();
        }
    }

    protected override void OnAnimationFinished(bool open)
    {
        if (open)
        {
            // At guide step (20, 1), builds an action that finds the guide's quest cell (the first
            // cell when the guide data's questId is 0), scrolls to it and shows step (20, 2) on
            // its reward button, then (21, 0) on the quit button. Off tab 0, step (20, 1) is first
            // shown on _commonQuestBtn with that action as its follow-up; on tab 0 the flag is
            // updated and the action runs at once.
            if (GameLayer.GuideSystem.IsCurrentGuideStep(20, 1))
            {
                Action showNewTalk = new Action(() =>
                {
                    GuideBaseData data = GameLayer.GuideSystem.GetGuideBaseData(20);
                    QuestCell cell = null;
                    for (int i = 0; i < this.questTable.CellCount; i++)
                    {
                        QuestCell c = this.questTable.GetCell(i).GetComponent<QuestCell>();
                        if (data.questId == 0 || c.quest_id == data.questId)
                        {
                            cell = c;
                            break;
                        }
                    }
                    if (cell != null)
                    {
                        Assets.Core.Helper.DRAVEVANHelper.FocusOnTargetInScrollView(_tableScrollView, cell.transform);
                        GameLayer.GuideSystem.ShowGuide(20, 2, cell.rewardButton.gameObject, () =>
                                                                {
                                                                    GameLayer.GuideSystem.ShowGuide(21, 0, _quitBtn, null);
                                                                });
                    }
                });
                if (_itemtype != 0)
                {
                    GameLayer.GuideSystem.ShowGuide(20, 1, _commonQuestBtn, showNewTalk);
                }
                else
                {
                    GameLayer.GuideSystem.UpdateGuideFlag(20);
                    showNewTalk();
                }
            }
        }
        else
        {
            // After closing, shows guide (22, 0) on the map's hero hall button, but only when the
            // map UI exists.
            if (MapUI.Instance)
            {
                GameLayer.GuideSystem.ShowGuide(22, 0, MapUI.Instance._heroHallBtnGo);
            }
        }
    }

    /// <summary>
    /// Closes and then clears _ignoreMonthCard, so the next opening picks its tab from the finished
    /// counts again.
    /// </summary>
    public void QuestHandClose()
    {
        OnClose();
        _ignoreMonthCard = false;
    }
}
