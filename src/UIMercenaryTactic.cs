/*
 * Shows, posts and likes written tactics for one mercenary in a scrollable table, switching
 * between a recent list and a recommended list. Loading the first page clears the rows and asks
 * MercenarySystem for data. The reply goes through DelayResponseAction and then fills one prefab
 * row per entry from heroGuideDataList. A "request more" row is kept as the table's last child
 * while more pages may exist. RequestMoreTactic asks for page + 1, and OnNextPageDataReady decides
 * from the list count whether to advance `page` or hide that row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CProto;
using Assets.Core.Helper;

/// <summary>
/// 攻略
/// </summary>
public class UIMercenaryTactic : UIBoxBase {

    public UIToggle _recentToggle;
    public UIToggle _recommandToggle;

    public UITable _table;
    public UIScrollView _scrollview;

    public UIInputText _tacticInput;

    public UILabel _titleLabel;

    public GameObject _tacticPrefab;
    public UIWidget _noneTacticWidget;

    public Transform _requestMoreTrans;

    /// <summary>
    /// Static, so it is shared by every instance of this box; it is set to the current time after
    /// each successful send.
    /// </summary>
    static DateTime _intervalTimer = new DateTime(1970, 1, 1);

    static int _intervalSeconds
    {
        get
        {
            // Read from global config on every access; it only fills the "sending too fast"
            // warning.
            return GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_MERCENARY_TACTIC_SEND_TIME);
        }
    }

    UIToggle _toggled;
    ToggleType _toggleType;

    int _merceanryId;

    private List<HeroGuideData> _guideDataList;

    /// <summary>
    /// The first page is expected to hold firstPageCount entries and each later page pageCount
    /// entries; `page` counts the extra pages already merged in.
    /// </summary>
    int firstPageCount = 10;
    int page;
    int pageCount;

    /// <summary>
    /// Set when a request starts, so DelayResponseAction can measure how long the reply took.
    /// </summary>
    float _requestStartTimer;
    UIDataLoading _dataLoading;

    bool _recommand
    {
        get
        {
            return _toggleType == ToggleType.RECOMMAND;
        }
    }

    /// <summary>
    /// Opening highlights the current toggle and restarts at page 0; closing hides the request-more
    /// row, clears the input and destroys all rows.
    /// </summary>
    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            MakeToggleLight(true);
            ResetPage();
        }
        else
        {
            MoveClickRequestMore(false);
            _tacticInput.value = string.Empty;
            CleanTacticData();
        }
    }

    void Awake()
    {
        _tacticInput.characterLimit = 294;
        // The recent toggle is the one highlighted at start; pageCount is fixed here at 20.
        _toggled = _recentToggle;
        pageCount = 20;
        _titleLabel.text = Localization.Get("label_mercenary_tactic_title");
    }

    public void ShowtMercenaryTactic(int mercenaryId)
    {
        _tacticInput.defaultText = Localization.Format("label_tactic_input_default", 300);
        _merceanryId = mercenaryId;
        RequestFirstPageTacticData();
    }

    /// <summary>
    /// The table may still be hidden by RequestMoreTactic, so it is reactivated before the first
    /// page is reloaded.
    /// </summary>
    protected override void OnRoleInfoSynced()
    {
        EnableAllTacticData(true);
        ShowtMercenaryTactic(_merceanryId);
    }

    void RequestFirstPageTacticData()
    {
        // Rows are destroyed before the loading box appears; `page` is sent unchanged, which is 0
        // after ResetPage.
        CleanTacticData();
        UIManager.ShowFrontMsgBox<UIDataLoading>("UIPrefabs/FrontUI/DataLoading", ui =>
        {
            _dataLoading = ui;
            ui.ResetLocalPosition(Vector3.up * 25f);
        });
        _requestStartTimer = Time.realtimeSinceStartup;
        GameLayer.MercenarySystem.RequestMercenaryTactic(_merceanryId, (int)_toggleType, page, () =>
        {
            DelayResponseAction(OnTacticDataReady);
        });
    }

    void OnTacticDataReady()
    {
        // _dataLoading is set by the ShowFrontMsgBox callback, which is expected to have run
        // before this reply.
        _dataLoading.OnClose();

        _guideDataList = GameLayer.MercenarySystem.heroGuideDataList;
        int count = _guideDataList.Count;
        // An empty list shows the placeholder and returns with the request-more row still hidden
        // by CleanTacticData.
        _noneTacticWidget.enabled = count == 0;
        if (count == 0)
        {
            return;
        }

        ShowtMercenaryTactic(true);

        // A short first page, e.g. 7 entries against 10, means nothing more to load, so the row
        // just moved in is hidden again.
        if (count < firstPageCount)
        {
            MoveClickRequestMore(false);
        }
    }

    void CleanTacticData()
    {
        // The request-more row is moved out of the table first so that clearing the children does
        // not destroy it.
        MoveClickRequestMore(false);
        DRAVEVANHelper.ClearAllChildren(_table.transform, false);
    }

    /// <summary>
    /// Row i is bound to list entry i through GetChild. The request-more row is taken out first so
    /// only prefab rows are indexed, and it is added back at the end. With reposition set, the
    /// scroll view also jumps back to the top; without it, the current scroll position is kept
    /// after a page append.
    /// </summary>
    void ShowtMercenaryTactic(bool reposition = true, bool resetListCount = true)
    {
        MoveClickRequestMore(false);

        if (resetListCount)
        {
            ResetListCount();
        }

        int count = _guideDataList.Count;
        int i = 0;

        Transform table_trans = _table.transform;
        bool recommand = _recommand;
        foreach (var data in _guideDataList)
        {
            TacticBehaviour tb = table_trans.GetChild(i).GetComponent<TacticBehaviour>();
            tb.ResetTacticData(data, recommand);
            tb.OnTacticLike = OnTacticLike;
            i++;
        }

        MoveClickRequestMore(true);

        if (!reposition)
        {
            BootScript.Instance.DelayActionForFrames(() =>
            {
                _table.Reposition();
            }, 1);
        }
        else
        {
            BootScript.Instance.DelayActionForFrames(() =>
            {
                _table.Reposition();
                _scrollview.ResetPosition();
            }, 1);
        }
    }

    [ContextMenu("reposition")]
    void Reposition()
    {
        _table.Reposition();
    }

    void ResetListCount()
    {
        // Adds or removes _tacticPrefab children so the table holds exactly one row per entry.
        DRAVEVANHelper.ResetListCount(_table.transform, _tacticPrefab, 0f, _guideDataList.Count,
        DRAVEVANHelper.ListDirection.DOWN, true);
    }

    void OnTacticLike(TacticBehaviour tb)
    {
        // On success the row refreshes its own like count; on failure a warning bubble appears.
        GameLayer.MercenarySystem.LikeMercenaryTactic(_merceanryId, tb.guideID, suc =>
        {
            if (suc)
            {
                tb.RefreshLikeNum();
            }
            else
            {
                UIManager.ShowBubbleWidget(Localization.Get("warning_tactic_like_failed"),
                Color.white, 20);
            }
        });
    }

    void MoveClickRequestMore(bool moveIn)
    {
        if (moveIn)
        {
            // Parenting under the table makes it the last child, so Reposition lays it out after
            // the rows. Moving it to the table's parent takes it out of the layout.
            _requestMoreTrans.parent = _table.transform;
            _requestMoreTrans.gameObject.SetActive(true);
        }
        else
        {
            _requestMoreTrans.parent = _table.transform.parent;
            _requestMoreTrans.gameObject.SetActive(false);
        }
    }

#region 按钮点击相关

    public override void OnClose()
    {
        GameLayer.MercenarySystem.MercenaryTacticRelease();
        base.OnClose();
    }

    public void OnToggleClick(UIToggle toggle)
    {
        // Clicking the active toggle does nothing. Otherwise the old highlight is removed, the
        // page is reset and the new list is loaded.
        if (toggle == _toggled)
        {
            return;
        }
        MakeToggleLight(false);
        ResetPage();
        _toggled = toggle;
        MakeToggleLight(true);
        _toggleType = _toggled == _recentToggle ? ToggleType.RECENT : ToggleType.RECOMMAND;
        ShowtMercenaryTactic(_merceanryId);
    }

    bool CheckSendInterval()
    {
        return true;
    }

    void MakeToggleLight(bool light)
    {
        _toggled.GetComponentInChildren<UILabel>().color = light ? Color.yellow : Color.white;
    }

    public void OnSendComment()
    {
        string tactic = _tacticInput.value;
        if (string.IsNullOrEmpty(tactic))
        {
            UIManager.ShowBubbleWidget(Localization.Get("warning_tactic_send_no_empty"),
            Color.white, 20);
            return;
        }
        if (!CheckSendInterval())
        {
            UIManager.ShowBubbleWidget(Localization.Format("warning_tactic_send_too_fast", _intervalSeconds),
             Color.white, 20);
            return;
        }
        GameLayer.MercenarySystem.AddMercenaryTactic(_merceanryId, tactic, OnSendTacticSuccess);
    }

    void OnSendTacticSuccess(bool suc)
    {
        if (suc)
        {
            // After a successful send the time is recorded, the input is cleared and the first
            // page is reloaded so the new entry can appear.
            _intervalTimer = DateTime.Now;
            _tacticInput.value = string.Empty;
            ResetPage();
            RequestFirstPageTacticData();
        }
        else
        {
            UIManager.ShowBubbleWidget(Localization.Get("warning_tactic_add_failed"),
            Color.white, 20);
        }
    }

    void ResetPage()
    {
        page = 0;
    }

    public void RequestMoreTactic()
    {
        UIManager.ShowFrontMsgBox<UIDataLoading>("UIPrefabs/FrontUI/DataLoading", ui =>
        {
            _dataLoading = ui;
            ui.ResetLocalPosition(Vector3.up * 25f);
        });
        _requestStartTimer = Time.realtimeSinceStartup;
        // The table stays hidden while loading. page + 1 is requested, but `page` only advances
        // once OnNextPageDataReady sees a full page.
        EnableAllTacticData(false);
        GameLayer.MercenarySystem.RequestMercenaryTactic(_merceanryId, (int)_toggleType, page + 1, () =>
        {
            DelayResponseAction(OnNextPageDataReady);
        });
    }

    void EnableAllTacticData(bool enable)
    {
        if (_table.gameObject.activeInHierarchy != enable)
        {
            _table.gameObject.SetActive(enable);
        }
    }

    void DelayResponseAction(Action action)
    {
        // Pads every reply to at least one second after the request: 0.3 s elapsed waits 0.7 s
        // more, while 1.2 s runs the action at once.
        float reduceTime = 1f - (Time.realtimeSinceStartup - _requestStartTimer);
        if (reduceTime > 0)
        {
            BootScript.Instance.DelaySystemTimeAction(action, reduceTime);
        }
        else
        {
            action();
        }
    }

    void OnNextPageDataReady()
    {
        EnableAllTacticData(true);
        _dataLoading.OnClose();
        // Example with page 0: a count of 30 gives 30-10-0 > 0 and 20 < 20 false, so the rows are
        // redrawn and page becomes 1. A count of 25 redraws and hides the row, since 15 < 20. A
        // count of 10 gives 0 <= 0, which skips the redraw and hides the row.
        int overallCount = _guideDataList.Count;
        bool moreThanFirstPage = overallCount - firstPageCount - pageCount * page <= 0;
        bool lessThanFirstPlusPageCount = overallCount - firstPageCount < pageCount * (page + 1);
        if (!moreThanFirstPage)
        {
            ShowtMercenaryTactic(false);
            // Marks the panel dirty one frame later, next to the delayed Reposition, so the
            // appended rows render.
            BootScript.Instance.DelayActionForFrames(() =>
            {
                _scrollview.panel.SetDirty();
            }, 1);
        }
        if (moreThanFirstPage || lessThanFirstPlusPageCount)
        {
            MoveClickRequestMore(false);
        }
        //满一页并且还有数据
        else
        {
            page++;
        }
    }

    #endregion

}
