/*
 * Drives a horizontally scrolling carousel of PvP activity cards inside an NGUI panel. Opening the
 * box calls Refresh, which reuses or creates cellCount cards under the grid, gives each a
 * power-of-two activity bit and lets each card fill its own labels. A short Invoke then springs
 * the panel toward whichever activity the player can join right now. Each frame, every card reads
 * cellWidth and centerCellOffset from this class to scale itself, and calls back ResetLockMention
 * while it is centered. LeftMove and RightMove shift the panel by one cellWidth, SpringViewPanel
 * clamps the target between 0 and -cellWidth, and clicks go through OnActivityClick to
 * OnActivityStart.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PVPPlayUI : UIBoxBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it refers to the most recently awakened instance
    /// while one exists.
    /// </summary>
    public static PVPPlayUI Instance = null;
    public UICenterOnChild centerOnChild;
    public PvpActivityData pvpActivityData;
    public UIGrid grid;
    public GameObject lockMention;
    public GameObject activityInfoUI;
    public UILabel activityDescLabel;
    public UILabel activityRewardDescLabel;
    public int cellCount = 2;
    List<PvpActivityData> _pvpDatas = new List<PvpActivityData>();
    /// <summary>
    /// Building id passed to GetBuildingLevelDatasOrderedByLeadership when looking up the level
    /// that unlocks a card.
    /// </summary>
    int _buildingID = 7;
    BgScrollViewManager _bgScrollViewManager;
    public float cellWidth;
    /// <summary>
    /// Local x of the centered card relative to this transform; written by Refresh and read in
    /// every PvpActivityData.Update as the point a card's distance is measured from.
    /// </summary>
    public float centerCellOffset;
    public UIScrollView _scrollView;
    public UILabel _lockMentionLbl;

    void Awake()
    {
        Instance = this;
        lockMention.SetActive(false);
        activityInfoUI.SetActive(false);
        // Cached here because PvpActivityData copies it in SetActivityData, which Refresh calls
        // later.
        cellWidth = grid.cellWidth;
        _bgScrollViewManager = transform.GetComponentInChildren<BgScrollViewManager>();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            Refresh();
            // MoveActivity runs after a 0.01 s delay rather than inline, so it comes after Refresh
            // has repositioned and recentered the grid.
            Invoke("MoveActivity", 0.01f);
        }
    }

    public void ResetLockMention(PvpActivityData pvpData)
    {
        // The lock hint shows only for a card that is not open; for an open card the label text is
        // left as it was.
        lockMention.SetActive(!pvpData.isOpen);
        if (lockMention.activeInHierarchy)
        {
            // Takes the first level, in leadership order, whose funcParam[0] shares a bit with the
            // card's activity index. For example, index 4 matches a funcParam[0] of 6 but not 8.
            // If no level matches, the label keeps its previous text.
            List<Assets.GameLogic.Data.CampBuildingLevelData> cameBuildingList = GameLayer.CampSystem.GetBuildingLevelDatasOrderedByLeadership(_buildingID);
            Assets.GameLogic.Data.CampBuildingLevelData result = cameBuildingList.Find((d) =>
            {
                return (0 != (pvpData._activityIndex & d.funcParam[0]));
            });
            if (result != null)
            {
                _lockMentionLbl.text = Localization.Format("pvp_unlock_level_desc", result.leadership);
                return;
            }
        }
    }

    public void ShowLadderBattleUI()
    {
        // The true argument includes inactive children, so the ladder UI is found even while
        // hidden; at least one LadderBattleUI must exist under this object.
        GetComponentsInChildren<LadderBattleUI>(true)[0].Show();
    }

    void MoveActivity()
    {
        // Arena takes priority. When the arena is open, the player has not joined (stat NONE), and
        // any one of coin, token coin or the count of a fixed item reaches its GlobalConf
        // threshold, the panel springs to x = 0, which shows the first card.
        if (GameLayer.ArenaSystem.arenaOpen && (GameLayer.ArenaSystem.arenaStat == (uint)CProto.ARENA_STAT.ARENA_STAT_NONE))
        {
            int need = GlobalConf.GetValue(CProto.CONSTANT.Version);
            int needMerc = GlobalConf.GetValue(CProto.CONSTANT.OBJMERCENARY);
            int needMon = GlobalConf.GetValue(CProto.CONSTANT.OBJMONSTER);
            if (GameLayer.RoleSystem.coin >= need
                || GameLayer.RoleSystem.tokenCoin >= needMerc
                || GameLayer.ItemSystem.GetItemObjNum(1070001) >= needMon)
            {
                SpringViewPanel(Vector3.zero);
                return;
            }
        }
        // Otherwise, an open battlefield whose zone has not started springs the panel to
        // -cellWidth, the second card. If neither case holds, the panel stays where it is.
        if (GameLayer.BattleFieldSystem.isOpen && !GameLayer.BattleFieldSystem.battleFieldData.battleZoneStart)
        {
            SpringViewPanel(Vector3.left * cellWidth);
            return;
        }
    }
    void Refresh()
    {
        // Cards are reused by child index; a card is instantiated from the pvpActivityData
        // template only when the grid has fewer than i + 1 children. Extra children past cellCount
        // are not touched.
        _pvpDatas.Clear();
        for (int i = 0; i < cellCount; i++)
        {
            PvpActivityData pActivityData;
            if (grid.transform.childCount < i + 1)
            {
                GameObject go = NGUITools.AddChild(grid.gameObject, pvpActivityData.gameObject);
                pActivityData = go.GetComponent<PvpActivityData>();
            }
            else
            {
                pActivityData = grid.GetChild(i).GetComponent<PvpActivityData>();
            }
            // Card i gets bit 2^(i+1), so card 0 gets 2 and card 1 gets 4. SetActivityData only
            // fills cards whose bit equals a PACTIVE case it handles.
            pActivityData._activityIndex = (int)Math.Pow(Convert.ToDouble(2), Convert.ToDouble(i + 1));
            SetActivityData(pActivityData);
            _pvpDatas.Add(pActivityData);
            // Assigning onClick replaces any earlier handler, so calling Refresh again does not
            // stack listeners.
            UIEventListener.Get(pActivityData.gameObject).onClick = delegate(GameObject obj)
            {
                OnActivityClick(obj);
            };
        }
        grid.Reposition();

        // Recenter picks the card nearest the panel center. Its collider is enabled and its x
        // relative to this transform is stored for the cards' scaling.
        centerOnChild.Recenter();
        centerOnChild.centeredObject.GetComponent<BoxCollider>().enabled = true;
        centerCellOffset = this.transform.InverseTransformPoint(centerOnChild.centeredObject.transform.position).x;

    }
    void SpringViewPanel(Vector3 pos)
    {
        // The spring is wrapped in the scroll view's drag-started and drag-finished callbacks, and
        // the finished callback runs when the spring ends.
        _scrollView.onDragStarted();
        // Clamps x to the range [-cellWidth, 0]. With cellWidth 300, a target x of 300 becomes 0
        // and -600 becomes -300. The whole vector is replaced, so y and z also become 0.
        if (pos.x > 0)
        {
            pos = Vector3.zero;
        }
        
        if (pos.x < -cellWidth)
        {
            pos = cellWidth * Vector3.left;
        }
        // Springs the scroll view toward pos with strength 8.
        SpringPanel panel = SpringPanel.Begin(_scrollView.gameObject, pos, 8f);
        panel.onFinished = () =>
        {
            _scrollView.onDragFinished();
        };
    }

    void SetActivityData(PvpActivityData data)
    {
        switch (data._activityIndex)
        {
            case (int)CProto.PACTIVE.PACTIVE_ARENA:
                data.SetActivityData(Localization.Get("arena_play_name_desc"), Localization.Get("arena_play_info_desc"));
                break;
            case (int)CProto.PACTIVE.PACTIVE_BATTLEZONE:
                data.SetActivityData(Localization.Get("battlefield_play_name_desc"), Localization.Get("battlefield_play_info_desc"));
                break;
        }
    }

    /// <summary>
    /// CheckBound(true) reports whether the arena card is centered, and CheckBound(false) whether
    /// the battlefield card is; the move methods use this to stop at either end.
    /// </summary>
    bool CheckBound(bool right)
    {
        if (right)
        {
            if (centerOnChild.centeredObject.GetComponent<PvpActivityData>()._activityIndex == (int)CProto.PACTIVE.PACTIVE_ARENA)
            {
                return true;
            }
            return false;

        }
        else
        {
            if (centerOnChild.centeredObject.GetComponent<PvpActivityData>()._activityIndex == (int)CProto.PACTIVE.PACTIVE_BATTLEZONE)
            {
                return true;
            }
            return false;
        }
    }

    public void LeftMove()
    {
        if (CheckBound(true))
        {
            return;
        }
        // Moving the panel right by one cell brings the card on the left into view; blocked when
        // the arena card is centered.
        SpringViewPanel(_scrollView.transform.localPosition + cellWidth * Vector3.right);
    }

    public void RightMove()
    {
        if (CheckBound(false))
        {
            return;
        }
        // Moving the panel left by one cell brings the card on the right into view; blocked when
        // the battlefield card is centered.
        SpringViewPanel(_scrollView.transform.localPosition + -cellWidth * Vector3.right);
    }

    /// <summary>
    /// Handles two kinds of sender: a card itself, or another button that has no PvpActivityData,
    /// in which case the centered card is used unless its collider is disabled. Only an open
    /// activity is started.
    /// </summary>
    public void OnActivityClick(GameObject btn)
    {
        int _activityIndex;
        PvpActivityData activityData = btn.GetComponent<PvpActivityData>();
        if (activityData == null)
        {
            if (!centerOnChild.centeredObject.GetComponent<BoxCollider>().enabled)
            {
                return;
            }
            activityData = centerOnChild.centeredObject.GetComponent<PvpActivityData>();
        }
        else
        {
            // A card click counts only when the panel x, truncated to int, is a whole multiple of
            // cellWidth. With cellWidth 300, x = -300 passes, while x = -150 (mid-scroll) leaves a
            // remainder of -150 and the click is ignored.
            if ((int)_scrollView.transform.localPosition.x % (int)cellWidth != 0)
            {
                return;
            }
            _activityIndex = activityData._activityIndex;
        }

        if (activityData == null)
        {
            return;
        }

        if (activityData.isOpen)
        {
            OnActivityStart((CProto.PACTIVE)activityData._activityIndex);
        }
    }

    public void ShowArenaJoin()
    {
        UIManager.TogglePopupUI("UIPrefabs/ArenaJoinUI");
    }

    public void ShowBattlezoneBattleUI()
    {
        UIManager.TogglePopupUI("UIPrefabs/BattlefieldBattleUI");
    }

    public void CloseActivityInfo()
    {
        activityInfoUI.SetActive(false);
    }

    /// <summary>
    /// Recenters first, so the text describes the card nearest the center at this moment. The
    /// description is a shared prefix followed by the activity's own info string.
    /// </summary>
    public void ShowActivityInfo()
    {
        activityInfoUI.SetActive(true);
        centerOnChild.Recenter();
        PvpActivityData pvpData = centerOnChild.centeredObject.GetComponent<PvpActivityData>();

        activityRewardDescLabel.text = Localization.Get("pvp_reward_desc");

        switch (pvpData._activityIndex)
        {
            case (int)CProto.PACTIVE.PACTIVE_ARENA:
                activityDescLabel.text = Localization.Get("pvp_activity_desc") + Localization.Get("arena_play_info_desc");
                break;
            case (int)CProto.PACTIVE.PACTIVE_BATTLEZONE:
                activityDescLabel.text = Localization.Get("pvp_activity_desc") + Localization.Get("battlefield_play_info_desc");
                break;
        }
    }

    /// <summary>
    /// Arena opens its UI directly. The battlefield shows the battle popup before its zone starts
    /// and loads BattleFieldScene once the zone has started.
    /// </summary>
    void OnActivityStart(CProto.PACTIVE _activityIndex)
    {
        switch (_activityIndex)
        {
            case CProto.PACTIVE.PACTIVE_ARENA:
                GameLayer.ArenaSystem.ShowArenaUi();
                break;
            case CProto.PACTIVE.PACTIVE_BATTLEZONE:
                if (!GameLayer.BattleFieldSystem.battleFieldData.battleZoneStart) 
                {
                    this.ShowBattlezoneBattleUI();
				}else{					
                	SceneLoading.inst.LoadScene("BattleFieldScene");
				}
                break;
        }
    }
}
