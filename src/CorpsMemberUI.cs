/*
 * Shows the corps held in CorpsManageUI.corpsData as either a member list or a history summary,
 * and sets which action buttons appear. Refresh chooses the own-corps or other-corps button layout
 * by comparing that data with GameLayer.CorpsSystem.currentCorps, then shows the member view.
 * While the object is enabled, Refresh is subscribed to the corps belong and member change events.
 * OnHistoryOrMember flips views by checking which root is active, and each view sets the tab
 * button's sprite to the other view's icon. ResetBottomPosition reads activeInHierarchy, so it
 * must run after button visibility is set.
 */
using UnityEngine;
using CProto;
using System.Collections.Generic;
using Assets.Core.Helper;
using Assets.GameLogic.Data;


public class CorpsMemberUI : MonoBehaviour 
{
	public CellTable _cellTable;
	public CorpsMemTip memTip;
    public GameObject history;
    public GameObject memRoot;


    public UILabel corpsOperLabel;

    public UILabel infoLabel;

    public GameObject editBtn;

    public UIDisableButton applyBtn;

    public GameObject cancelJoinBtn;

    public GameObject quitBtn;

    public UIButton tabHistotyButton;

    /// <summary>
    /// Set by OnJoinCorps when belongCorps is set and the viewed corps's name equals the role's
    /// corps name. In that case cancel replaces apply. OnOwnCorps clears it.
    /// </summary>
    public bool isApplying;

    public Transform _bottomCenter;


    public UILabel hisTotalPushLabel;
    public UILabel hisSuccessRateLabel;    
    public UILabel hisOpenMapLabel;
    public UILabel his30TotalPushLabel;
    public UILabel his30SuccessRateLabel;
    public UILabel his30OpenMapLabel;

	
	/// <summary>
	/// Member view. The tab button gets the history icon because pressing it next switches to
	/// history, and MakePixelPerfect resizes the sprite to the newly assigned image.
	/// </summary>
	public void RefreshCorpsMemberInfo()
	{        
        history.SetActive(false);
        memRoot.SetActive(true);

        RefreshMemberInfo();

        UISprite sprite = tabHistotyButton.tweenTarget.GetComponent<UISprite>();
        sprite.spriteName = "icon_history";
        tabHistotyButton.normalSprite = "icon_history";
        sprite.MakePixelPerfect();
	}

    public void RefreshMemberInfo()
    {
        List<CorpsMembersData> realMemberList = CorpsManageUI.corpsData.corpsRealMemberList;
        int memCnt = realMemberList.Count;
        // The table is sized to the member count first, so each cell index matches the same index
        // in corpsRealMemberList.
        _cellTable.SetCellCount(memCnt);
        for (int i = 0; i < memCnt; i++)
        {
            CorpsMemberCell memCell = _cellTable.GetCell(i).GetComponent<CorpsMemberCell>();
            memCell.SetMemberData(realMemberList[i]);

            // AddMissingComponent only adds the drag component when it is absent, so repeated
            // refreshes reuse cells without stacking components.
            NGUITools.AddMissingComponent<UIDragScrollView>(memCell.gameObject);
            // Plain assignment replaces any handler left from an earlier refresh, so a reused cell
            // fires only one handler.
            memCell.OnClickEvent = delegate(CorpsMemberCell mem)
            {
                int post = GameLayer.CorpsSystem.corpsPost;
                // The tip opens only for the player's own corps, with a post of 3 or 4 that is
                // strictly above the clicked member's m_nRolePos. For example, post 4 on a member
                // at 3 opens it, but post 3 on a member at 3 does not.
                if (CorpsManageUI.corpsData == GameLayer.CorpsSystem.currentCorps && post > 2 && post <= 4 && post > mem._data.m_nRolePos)
                {
                    memTip.Show(mem);
                }
            
            };
                
        }
    }
    /// <summary>
    /// Fills six history labels from mapAreaData. When it is null, every label gets the "none"
    /// text. Otherwise the overall and recent figures are shown, and area names are looked up by
    /// id, with the "none" text used when the lookup returns null.
    /// </summary>
    private void HistoryUI()
    {
        CorpsBattleMapData data = CorpsManageUI.corpsData.mapAreaData;
        if (data == null)
        {
            string invalidStr = Localization.Get("corps_maphisnone_desc");
            hisTotalPushLabel.text = invalidStr;
            hisSuccessRateLabel.text = invalidStr;    
            hisOpenMapLabel.text = invalidStr;
            his30TotalPushLabel.text = invalidStr;
            his30SuccessRateLabel.text = invalidStr;
            his30OpenMapLabel.text = invalidStr;
            return;
        }
        hisTotalPushLabel.text = data.m_nAreaChaNums.ToString();
        // The rate is shown with a percent sign appended, so 75 displays as "75%".
        hisSuccessRateLabel.text = data.m_nAreaChaRate + "%";


        CorpsBattleAreaData  openData = GameLayer.CorpsSystem.GetBattleAreaDataById(data.m_nAreaMostOpen);
        if (openData != null)
        {
            hisOpenMapLabel.text = Localization.Get(openData.name);
        }
        else
        {
            hisOpenMapLabel.text = Localization.Get("corps_maphisnone_desc");
        }



        his30TotalPushLabel.text = data.m_nLastAreasNum.ToString();
        his30SuccessRateLabel.text = data.m_nLastAreasRate + "%";


        openData = GameLayer.CorpsSystem.GetBattleAreaDataById(data.m_nAreaLastOpen);
        if (openData != null)
        {
            his30OpenMapLabel.text = Localization.Get(openData.name);

        }
        else
        {
            his30OpenMapLabel.text = Localization.Get("corps_maphisnone_desc");

        }
    }
	/// <summary>
	/// History view. The tab icon switches to the member icon, and the labels are filled before the
	/// sprite is resized.
	/// </summary>
	public void RefreshCorpsHistoryInfo()
	{
        memRoot.SetActive(false);
        history.SetActive(true);

        UISprite sprite = tabHistotyButton.tweenTarget.GetComponent<UISprite>();
        sprite.spriteName = "btn_member";
        tabHistotyButton.normalSprite = "btn_member";
        HistoryUI();
        sprite.MakePixelPerfect();
	}

    /// <summary>
    /// The button layout is set before the member view is rebuilt, so every refresh returns the
    /// panel to the member list.
    /// </summary>
    public void Refresh()
    {
        if (CorpsManageUI.corpsData == GameLayer.CorpsSystem.currentCorps)
        {
            OnOwnCorps();
        }
        else
        {
            OnJoinCorps();
        }

        infoLabel.text = Localization.Get("corps_historyview_desc"); 
        RefreshCorpsMemberInfo();
    }

    /// <summary>
    /// Paired with the removals in OnDisable, so change events only refresh the panel while it is
    /// enabled.
    /// </summary>
    void OnEnable()
    {
        GameLayer.CorpsSystem.corpsBelongChangeEvent += Refresh;
        GameLayer.CorpsSystem.corpsMemberChangeEvent += Refresh;

    }
    void OnDisable()
    {
        GameLayer.CorpsSystem.corpsBelongChangeEvent -= Refresh;
        GameLayer.CorpsSystem.corpsMemberChangeEvent -= Refresh;

    }

    void RefreshInfo()
    {
        RefreshCorpsHistoryInfo();
        RefreshCorpsMemberInfo();
    }

    void ResetBottomPosition()
    {
        // When none of apply, cancel or quit is visible, the bottom group shifts right by 88
        // units. Otherwise it sits at its local origin.
        if (!applyBtn.gameObject.activeInHierarchy && !cancelJoinBtn.activeInHierarchy && !quitBtn.activeInHierarchy)
        {
            _bottomCenter.transform.localPosition = Vector3.right * 88;
        }
        else
        {
            _bottomCenter.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// 加入其他军团状态下
    /// </summary>
    public void OnJoinCorps()
    {
        editBtn.SetActive(false);
        quitBtn.SetActive(false);


        // An apply is treated as pending when the player belongs to a corps whose name equals this
        // corps's name.
        isApplying = GameLayer.CorpsSystem.belongCorps && DRAVEVANHelper.ConvertToString(CorpsManageUI.corpsData.corpsBaseData.m_szCorpsName).Equals(GameLayer.RoleSystem.corpsName);
        cancelJoinBtn.gameObject.SetActive(isApplying);
        applyBtn.gameObject.SetActive(!isApplying);

        // With a pending application, only the cancel button is offered.
        if (isApplying)
        {
            return;
        }

        // obtainCorps hides the apply button here. CheckJoinAvailable also returns false in that
        // case, so the button would be disabled anyway.
        if (GameLayer.CorpsSystem.obtainCorps)
        {
            applyBtn.gameObject.SetActive(false);
            
        }

        bool available = CheckJoinAvailable();
        applyBtn.Enable(available);

        ResetBottomPosition();
    }

    /// <summary>
    /// The checks run in order: the player already has a corps, the member count is 50 or more,
    /// join condition 3, then the score test for join condition 1. Any other condition allows
    /// joining.
    /// </summary>
    private bool CheckJoinAvailable()
    {
        if (GameLayer.CorpsSystem.obtainCorps)
        {
            return false;
        }
        int memMax = 50;
        bool quitCondAvailable = CorpsManageUI.corpsData.memCnt >= memMax;
        if (quitCondAvailable)
        {
            return false;
        }


        int joinCond = CorpsManageUI.corpsData.corpsBaseData.m_nJoinCond;
        if (joinCond == 3) //不接受申请
        {
            return false;
        }


        if (joinCond == 1) //需要pvp积分
        {

            List<CorpsJoinCondData> reqData = GameLayer.CorpsSystem.GetCorpsJoinCons();
            // The threshold is the first join-condition entry's limitNum at index m_nJoinLimit.
            // For example, with m_nJoinLimit 2 the ladder score must be at least limitNum[2].
            return GameLayer.LadderBattleSystem.ladderBattle.score >= reqData[0].limitNum[CorpsManageUI.corpsData.corpsBaseData.m_nJoinLimit];
            
        }
        return true;
        
    }

    /// <summary>
    /// Whichever root is currently active decides the switch: the member view goes to history, and
    /// the history view goes back to members.
    /// </summary>
    public void OnHistoryOrMember()
    {

        if (memRoot.activeInHierarchy)
        {
            infoLabel.text = Localization.Get("corps_memberview_desc");
            RefreshCorpsHistoryInfo();
        }
        else
        {
            infoLabel.text = Localization.Get("corps_historyview_desc");
            RefreshCorpsMemberInfo();
        }
        
    }

    /// <summary>
    /// 已有军团状态下
    /// </summary>
    public void OnOwnCorps()
    {
        applyBtn.gameObject.SetActive(false);
        cancelJoinBtn.gameObject.SetActive(false);
        quitBtn.gameObject.SetActive(true);
        isApplying = false;
        // Only post 4 gets the edit button. Quit is always shown for the player's own corps.
        editBtn.SetActive(GameLayer.CorpsSystem.corpsPost == 4);
        ResetBottomPosition();

    }


   
}
