/*
 * Fills one member row from a CorpsMembersData record and forwards the row's NGUI click to
 * OnClickEvent. On the local player's own row, found by GUID match, the level, invasion score and
 * name come from the live role and camp systems instead of the record.
 */
using System;
using UnityEngine;
using Assets.Core.Helper;
using CProto;
using Assets.GameLogic.Data;

public class CorpsMemberCell : MonoBehaviour
{
    //func
    public Action<CorpsMemberCell> OnClickEvent;

    //ui
    public UILabel _levelLabel;
    public UILabel _ticketDonateLabel;
    public UILabel _roleNameLabel;
    public UILabel _scoreLabel;

    public CorpsMembersData _data;

    public UISprite postSprite;

    /// <summary>
    /// True when this row's record is the local player's own.
    /// </summary>
    bool self { get { return _data.m_dwGUID == GameLayer.RoleSystem.guid; } }

    int invasionScore { get { if (self) return GameLayer.CampSystem.invasionScore; else return _data.m_nLadderScore; } }

    int level { get { if (self) return GameLayer.RoleSystem.leaderShip; else return _data.m_nRoleLV; } }

    string roleName
    {
        get
        {
            if (self)
                return GameLayer.RoleSystem.roleName;
            else
                return DRAVEVANHelper.ConvertToString(_data.m_szRoleName);
        }
    }

    /// <summary>
    /// The ticket donation always comes from the record, even on the player's own row.
    /// </summary>
    public void SetMemberData(CorpsMembersData data)
    {
        _data = data;

        _levelLabel.text = level.ToString();
        _ticketDonateLabel.text = data.m_nTickerNums.ToString();

        //队長 POSTCAPTAIN = 4,
        //監督 POSTDEPUTY = 3,
        //隊員 POSTMEMBER = 2,     
        if (data.m_nRolePos == 4)   //4
        {
            postSprite.spriteName = "post_captain";
        }
        else if (data.m_nRolePos == 3) //3
        {
            postSprite.spriteName = "post_deputy";
        }
        else if (data.m_nRolePos == 2) //2
        {
            postSprite.spriteName = "post_member"; ;
        }
        else
        {   
            postSprite.spriteName = "post_member";
        }
        postSprite.MakePixelPerfect();

        _roleNameLabel.text = roleName.ToString();
        // An empty converted name is replaced with a fixed placeholder so the label is never
        // blank.
        if (_roleNameLabel.text.Equals(string.Empty))
            _roleNameLabel.text = "Jack";
        _scoreLabel.text = invasionScore.ToString();

    }

    /// <summary>
    /// NGUI calls this on click; the null check covers a row with no subscriber.
    /// </summary>
    void OnClick()
    {
        if (OnClickEvent != null)
        {
            OnClickEvent(this);
        }
    }
}
