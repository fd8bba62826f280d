/*
 * Popup action menu for one corps member row. Show stores the row, anchors the tip at the row's
 * ticket label in screen space, opens it, and builds the buttons from the viewer's post and the
 * target's post. Each button action asks for yes/no confirmation, sends UpdateCorpsPos with a
 * fixed pair of constants, and on success closes the tip through RefreshMember, sometimes after a
 * success box.
 */
using UnityEngine;
using CProto;

public class CorpsMemTip : UITipBase {
    public GameObject _kickOut;
    public GameObject _appointCaptain;
    public GameObject _appointHandCaptain;
    public GameObject _btnRoot;

    public UILabel _recommandLabel;

    private CorpsMemberCell _data;

    private string _kickOutText;

    void Awake()
    {
        // The tip hides 0.5 seconds after losing focus.
        hideType = HideType.LoseFocusTimeOut;
        hideTimeOut = 0.5f;
    }

    public void Show(CorpsMemberCell data)
    {
        _data = data;

        var camera = NGUITools.FindCameraForLayer(gameObject.layer);
        // _pos belongs to UITipBase and has to be set before Show(true) places the tip.
        _pos = camera.WorldToScreenPoint(_data._ticketDonateLabel.transform.position);

        Show(true);

        InitMenu();
        

     
        
    }

    
    /// <summary>
    /// Only a viewer with post 4 sees appoint buttons. A target with post above 1 gets both appoint
    /// buttons, the original kick text, and a recommendation line chosen by whether the target's
    /// post is 3. A target with post 1 or lower is treated as an applicant, so the buttons become
    /// agree and reject.
    /// </summary>
    void InitMenu()
    {
        int selfPost = GameLayer.CorpsSystem.corpsPost;
        int dataPost = _data._data.m_nRolePos;
        //军团长
        if (selfPost == 4)
        {
            UILabel kickLabel = _kickOut.GetComponentInChildren<UILabel>();
            // The kick label's original text is cached on first use because the applicant branch
            // overwrites it; later menus for members restore it from this cache.
            if (_kickOutText == null)
            {
                _kickOutText = kickLabel.text;
            }
            //任命
            if (_data._data.m_nRolePos > 1)
            {
                _appointCaptain.SetActive(true);
                _appointHandCaptain.SetActive(true);
                kickLabel.text = _kickOutText;
                if (dataPost == 3)
                {
                    _recommandLabel.text = Localization.Get("corps_recommandnomal_desc");
                }
                else
                {
                    _recommandLabel.text = Localization.Get("corps_recommanddeputy_desc");
                }

            }
            else//审批
            {
                _appointCaptain.SetActive(false);
                _appointHandCaptain.SetActive(true);
                _appointHandCaptain.GetComponentInChildren<UILabel>().text = Localization.Get("corps_joinagree_desc");
                _kickOut.GetComponentInChildren<UILabel>().text = Localization.Get("corps_joinreject_desc");
            }

            
        }
        else
        {
            // Other viewers see only the kick button, with whatever label text it last had.
            _appointCaptain.SetActive(false);
            _appointHandCaptain.SetActive(false);
        }


        Bounds b= NGUIMath.CalculateRelativeWidgetBounds(_btnRoot.transform);

        
    }

   string _roleName{ get { return _data._roleNameLabel.text; }}

    /// <summary>
    /// The confirmation text uses the row's label name, and success shows a confirmation box before
    /// the tip closes.
    /// </summary>
    public void RecommandCaptain()
    {
        MemberChangeConfirm(
            Localization.Format("warning_guild_promote_captain", _roleName)
            ,
            () =>
            {
                GameLayer.CorpsSystem.UpdateCorpsPos((int)_data._data.m_dwGUID,
                CONSTANT.PLAYERATT_TOKENCOIN,
                CONSTANT.PLAYERATT_COIN,
                () =>
                {
                    UIManager.ShowConfirmBox(Localization.Get("corps_appoint_success"), UIConfirmBox.ButtonType.YES, resultID =>
                    {
                        RefreshMember();
                    }, UIConfirmBox.ResultID.All, false);
                }
           );
            }
            );
    }

    public void RecommandDeputy()
    {
        // A target with post 3 gets the demote confirmation and the OBJMERCENARY constant; any
        // other post gets the deputy promotion and OBJMONSTER. The tip closes right after either
        // succeeds.
        if (_data._data.m_nRolePos == 3)
        {
            MemberChangeConfirm(
            Localization.Format("warning_guild_degrade_member",_roleName)
            ,
            () =>
            {
                GameLayer.CorpsSystem.UpdateCorpsPos((int)_data._data.m_dwGUID,
                    CONSTANT.PLAYERATT_TOKENCOIN, 
                    CONSTANT.OBJMERCENARY, ()=>
                    {
                        RefreshMember();
                    });
            }
                );
        }
        else
        {
            MemberChangeConfirm(
                Localization.Format("warning_guild_promote_deputy", _roleName),
                () =>
                {

                    GameLayer.CorpsSystem.UpdateCorpsPos((int)_data._data.m_dwGUID,
                    CONSTANT.PLAYERATT_TOKENCOIN, 
                    CONSTANT.OBJMONSTER, 
                    ()=>{
                            RefreshMember();
                    });
                }
                );
        }

    }

    public void KickOut()
    {
        MemberChangeConfirm(
            Localization.Format("warning_guild_kick_out",_roleName),
            () =>
            {
                // An applicant with post 1 is rejected with no success box, while removing a
                // member shows the kick-out success box first.
                if (_data._data.m_nRolePos == 1)
                {
                    GameLayer.CorpsSystem.UpdateCorpsPos((int)_data._data.m_dwGUID,
                           CONSTANT.PLAYERATT_TOKENCOIN,
                            CONSTANT.OBJNONE, 
                            () =>
                            {
                                RefreshMember();
                            }
                            ); //none 驳回或删除任何队员


                }
                else
                {
                    GameLayer.CorpsSystem.UpdateCorpsPos((int)_data._data.m_dwGUID, CONSTANT.PLAYERATT_TOKENCOIN, CONSTANT.OBJNONE, () =>
                    {
                        UIManager.ShowConfirmBox(Localization.Get("corps_kickout_success"), UIConfirmBox.ButtonType.YES, resultID =>
                        {
                            RefreshMember();
                        }, UIConfirmBox.ResultID.All, false);
                    }); //none 驳回或删除任何队员
                }

            });

    }

    /// <summary>
    /// The action runs only when the player answers YES; any other result does nothing.
    /// </summary>
    void MemberChangeConfirm(string msg, System.Action action)
    {

        UIManager.ShowConfirmBox(msg, UIConfirmBox.ButtonType.YESNO, resultID =>
          {
              if (resultID == UIConfirmBox.ResultID.YES)
              {
                  action();
              }
          });
    }
    /// <summary>
    /// 刷新成员信息
    /// </summary>
    void RefreshMember()
    {
        
        // Refreshing here means closing the tip.
        Show(false);
    }
}
