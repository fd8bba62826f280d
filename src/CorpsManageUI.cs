/*
 * Runs the guild management window: a static instance, the join-condition text table, and a stack
 * of sub-panels with back navigation. push hides the current top and records the new panel only
 * while the player has a guild, and pop and OnClose walk back. OnUIToggle resets the stack and
 * keeps the kick-out handler subscribed only while the window is shown. Button handlers send join,
 * leave and position requests through GameLayer.CorpsSystem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CProto;
using Assets.Core.Helper;
using Assets.GameLogic.Data;

public class CorpsManageUI : CorpsBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; CorpsCell and the static push and pop reach the
    /// window through it.
    /// </summary>
    public static CorpsManageUI Instance;
    public CorpsBaseUI baseUI;
    public GameObject corpsManage;
    public CorpsMemberUI memberUI;
    public SearchCropsUI searchCorpsUI;

    public UIBoxBase rankUI;
    public UITable rankTable;
    public GameObject rankPrefab;
    public GameObject divisionPrefab;

    /// <summary>
    /// 当前界面
    /// </summary>
    public Stack<GameObject> stack = new Stack<GameObject>();
    /// <summary>
    /// Shared with CorpsCell; Awake clears it before adding, so a second window does not throw on
    /// duplicate keys.
    /// </summary>
    public static IDictionary<CONSTANT, string> _corpsTypeDic = new Dictionary<CONSTANT, string>();
    public static CorpsData corpsData;

    /// <summary>
    /// Set when the player confirms leaving, so OnKickOut shows the quit message instead of the
    /// kicked-out one.
    /// </summary>
    bool _autoQuit = false;

    void Awake()
    {
        Instance = this;

        _corpsTypeDic.Clear();
        _corpsTypeDic.Add(CONSTANT.OBJNONE, Localization.Get("corps_joincon_free_desc"));
        _corpsTypeDic.Add(CONSTANT.Version, Localization.Get("corps_joincon_score_desc"));
        _corpsTypeDic.Add(CONSTANT.OBJMERCENARY, Localization.Get("corps_joincon_ask_desc"));
        _corpsTypeDic.Add(CONSTANT.OBJMONSTER, Localization.Get("corps_joincon_forbidden_desc"));
    }

    protected override void OnUIToggle(bool show)
    {
        base.OnUIToggle(show);
        if (show)
        {
            // Hides every panel still recorded from the last opening, so the window reopens on
            // corpsManage.
            ClearStack();
            if (corpsData != null)
            {
                baseUI.RefreshBaseInfo();
            }
            memberUI.gameObject.SetActive(false);
            push(corpsManage);
            // Subscribed on show and removed on hide, so only an open window reacts.
            GameLayer.CorpsSystem.corpsKickOutEvent += OnKickOut;
        }
        else
        {
            GameLayer.CorpsSystem.corpsKickOutEvent -= OnKickOut;
        }
    }


    void ClearStack()
    {
        while (stack.Count > 0)
        {
            stack.Pop().SetActive(false);
        }
    }

    public void Refresh()
    {
        corpsData = GameLayer.CorpsSystem.currentCorps;
        baseUI.RefreshBaseInfo();
    }

    public void ShowApplyCorps(CorpsData data)
    {
        corpsData = data;
        baseUI.RefreshBaseInfo();
        // Without a guild, push never recorded corpsManage and so cannot hide it; it is hidden
        // here before the member view is pushed.
        if (corpsManage.activeInHierarchy)
        {
            corpsManage.SetActive(false);
        }
        OnCorpsManage();
    }

    #region 军团管理
    public void OnCorpsManage()
    {
        push(memberUI.gameObject);
        memberUI.Refresh();
    }

    #endregion

    #region 军团搜索
    public void OnCorpsSearch()
    {
        // Searches with an empty name and SEARCHTYPE.All; the panel is pushed and filled only in
        // the reply callback.
        GameLayer.CorpsSystem.SearchCorps("", () =>
        {
            push(searchCorpsUI.gameObject);
            searchCorpsUI.RefreshCorpsList();
        },SEARCHTYPE.All);
    }
    #endregion

    #region 军团排行榜
    public void OnCorpsRank()
    {
        GameLayer.CorpsSystem.GetCorpsRankList(()=>
        {
            push(rankUI.gameObject);
            RefreshRankList();
        });
    }

    private void RefreshRankList()
    {
        int maxShowNum = GlobalConf.GetValue(CONSTANT.GLOBAL_CONFIG_CORPS_RANK_SHOWNUM);

        List<CorpsSortlistData> _corpsList = GameLayer.CorpsSystem.corpsRankList;
        // Matched by name; -1 when absent, which matches no row index below.
        int myRanking = _corpsList.FindIndex(data => DRAVEVANHelper.ConvertToString(data.m_bsCorpsBaseInfo.m_szCorpsName).Equals(GameLayer.RoleSystem.corpsName));
        int len = Mathf.Min(_corpsList.Count, maxShowNum);
        // True only when the own guild sits past the limit; with a limit of 10, 15 guilds and the
        // own guild at index 12, len is 10 and this is true.
        bool isMyCorpsShowed = myRanking > (maxShowNum - 1) && len >= maxShowNum;

        // 创建Cell
        DRAVEVANHelper.ResetListCount(rankTable.transform, rankPrefab, 20, len, DRAVEVANHelper.ListDirection.DOWN);
        if (isMyCorpsShowed)
        {
            DRAVEVANHelper.ResetListCount(rankTable.transform, divisionPrefab, 20, len + 1, DRAVEVANHelper.ListDirection.DOWN);
            if (_corpsList.Count > maxShowNum)
            {
                DRAVEVANHelper.ResetListCount(rankTable.transform, rankPrefab, 20, _corpsList.Count + 1, DRAVEVANHelper.ListDirection.DOWN);
            }
        }
        
        // 传值至Cell
        rankTable.sorting = UITable.Sorting.Vertical;
        List<Transform> childrenList = rankTable.GetChildList();
        // Every row gets a UIDragScrollView so dragging on a row scrolls the list.
        foreach (Transform childTra in childrenList)
        {
            NGUITools.AddMissingComponent<UIDragScrollView>(childTra.gameObject);
        }
        for (int i = 0; i < len; i++)
        {
            CorpsRankCell rankCell = childrenList[i].GetComponent<CorpsRankCell>();
            rankCell.ResetRankCell(_corpsList[i], i == myRanking);
            rankCell.OnClickEvent = OnRankCellClick;

        }
        // Runs only when the own guild ranks past the limit; the rows past the limit follow the
        // divider.
        for (int i = len; isMyCorpsShowed && i < _corpsList.Count; i++)
        {
            // Offset by one to skip the divider; in the example above, entries 10 to 14 fill
            // children 11 to 15 and child 10 is left for the divider.
            CorpsRankCell rankCell = childrenList[i + 1].GetComponent<CorpsRankCell>();
            rankCell.ResetRankCell(_corpsList[i],i == myRanking);
            rankCell.OnClickEvent = OnRankCellClick;
        }
            
        rankTable.Reposition();
    }

    private void OnRankCellClick(CorpsRankCell rankCell)
    {
        GameLayer.CorpsSystem.SearchCorps(DRAVEVANHelper.ConvertToString(rankCell.rankData.m_bsCorpsBaseInfo.m_szCorpsName), () =>
        {
            // Uses the first result, so the name search must return at least one guild.
            CorpsSearchData corpsSearchData = GameLayer.CorpsSystem.corpsSearchList[0];
            CorpsData thisCorpsData = new CorpsData(corpsSearchData.m_bsCorpsBaseInfo, corpsSearchData.m_cmMembers, corpsSearchData.m_bsAssetsInfo);
            thisCorpsData.mapAreaData = corpsSearchData.m_szAreaHis;
            ShowApplyCorps(thisCorpsData);
        }, SEARCHTYPE.SearchName);
    }

    #endregion

    #region 军团据点战
    public void OnCorpsBattle()
    {
        System.Action onJoined = () =>
        {
            SceneLoading.inst.LoadScene("CorpsBattleScene");
        };

        onJoined();
    }
    #endregion

    public static void push(GameObject go)
    {
        if (Instance.stack.Count > 0)
        {
            Instance.stack.Peek().SetActive(false);        
        }
        // Without a guild the stack stays empty, so OnClose closes the window instead of going
        // back; the previous top is still hidden either way.
        if (GameLayer.CorpsSystem.obtainCorps)
        {
            Instance.stack.Push(go);
        }
        go.SetActive(true);
    }

    public static void pop()
    {
        // Needs at least two entries; OnClose calls it only when the stack holds more than one.
        Instance.stack.Pop().SetActive(false);
        Instance.stack.Peek().SetActive(true);
    }

    public override void OnClose()
    {
        // 如果有上一级界面，回到上一级界面
        if (stack.Count > 1)
        {
            // 当前军团数据如果不是已经加入的军团的数据则刷新
            if (corpsData != GameLayer.CorpsSystem.currentCorps && GameLayer.CorpsSystem.currentCorps != null)
            {
                // Resetting corpsData to the player's own guild first makes the revealed panel
                // show that guild instead of the one last browsed.
                Refresh();
                pop();
            }
            else pop();
        }
        else
        {
            // 否则关闭界面
            base.OnClose();
        }
    }

    #region   按钮操作事件

    public void OnJoinCorps()
    {
        bool flag = DRAVEVANHelper.ConvertToString(corpsData.corpsBaseData.m_szCorpsName).Equals(GameLayer.RoleSystem.corpsName);
        // 不允许同时加入多个军团
        if (GameLayer.CorpsSystem.obtainCorps)
        {
            UIManager.ShowConfirmBox(Localization.Get("corps_hasCorps_desc"), UIConfirmBox.ButtonType.YES);
        }
        else if (GameLayer.CorpsSystem.belongCorps)
        {
            // When belongCorps is set, the position update goes first and the join request is sent
            // only in its callback.
            GameLayer.CorpsSystem.UpdateCorpsPos((int)GameLayer.RoleSystem.guid, CONSTANT.OBJMERCENARY, CONSTANT.OBJMERCENARY, ()=>
            {
                GameLayer.CorpsSystem.JoinCorps(DRAVEVANHelper.ConvertToString(corpsData.corpsBaseData.m_szCorpsName), null, (CONSTANT)(corpsData.corpsBaseData.m_nJoinCond));
            });
        }
        else
        {
            GameLayer.CorpsSystem.JoinCorps(DRAVEVANHelper.ConvertToString(corpsData.corpsBaseData.m_szCorpsName), null, (CONSTANT)(corpsData.corpsBaseData.m_nJoinCond));
        }
    }

    public void OnCancelJoinCorps()
    {
        // The member view's OnJoinCorps runs only after the position update completes.
        GameLayer.CorpsSystem.UpdateCorpsPos((int)GameLayer.RoleSystem.guid, CONSTANT.OBJMERCENARY, CONSTANT.OBJMERCENARY, () =>
        {
            memberUI.OnJoinCorps();
        });
    }

    public void OnQuitCorps()
    {
        bool flag = DRAVEVANHelper.ConvertToString(corpsData.corpsBaseData.m_szCorpsName).Equals(GameLayer.RoleSystem.corpsName);
        // Leaving is offered only when the shown guild is the player's own, by name, and the
        // player has a guild; otherwise nothing happens.
        if (flag && GameLayer.CorpsSystem.obtainCorps)
        {
            // 军团长不能退出
            if (GameLayer.CorpsSystem.corpsPost == 4)
            {
                UIManager.ShowConfirmBox(Localization.Get("corps_captainQuit_desc"), UIConfirmBox.ButtonType.YES);
            }
            else
            {
                UIManager.ShowConfirmBox(Localization.Format("corps_quitCorps_desc", GameLayer.RoleSystem.corpsName), UIConfirmBox.ButtonType.YESNO, result =>
                {
                    if (result == UIConfirmBox.ResultID.YES)
                    {
                        _autoQuit = true;
                        // No callback is passed; the _autoQuit set above is what OnKickOut reads
                        // to choose its message.
                        GameLayer.CorpsSystem.UpdateCorpsPos((int)GameLayer.RoleSystem.guid, CONSTANT.OBJMERCENARY, CONSTANT.OBJNONE);
                    }
                }, UIConfirmBox.ResultID.All, false, Localization.Get("corps_quit_desc"));
            }
        }
    }

    public void OnEditCorps()
    {
        UIManager.TogglePopupUI<CreateCorpsUI>("UIPrefabs/EditCorpsUI", box => 
        {
            box.InitUI();
        });
    }
    #endregion

    void CorpsStateChange()
    {
        if (GameLayer.CorpsSystem.obtainCorps)
        {
            UIManager.ShowConfirmBox(Localization.Get("corps_joinsuccess_desc"), UIConfirmBox.ButtonType.YES, reslut =>
            {
                UIManager.ClearStack();
                // base.OnClose skips this class's back navigation, so the whole window closes
                // before ShowCorpsScreen.
                base.OnClose();
                ShowCorpsScreen();
            });
        }
    }

    void OnKickOut()
    {
        string msgkey = _autoQuit ? "corps_quitsuccess_desc" : "corps_bekickout_desc";
        UIManager.ShowConfirmBox(Localization.Get(msgkey), UIConfirmBox.ButtonType.YES, re=>
            {
                UIManager.ClearStack();
                // Same closing sequence as CorpsStateChange.
                base.OnClose();
                ShowCorpsScreen();
            });
    }

    void OnDestroy()
    {
        // With Instance cleared, CorpsCell falls back to SearchCropsUI's table.
        _corpsTypeDic.Clear();
        Instance = null;
    }
}
