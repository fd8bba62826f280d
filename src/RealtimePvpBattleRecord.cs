/*
 * Renders one realtime PvP battle record: the signed score change, a win or loss marker, and the
 * two player panels, ordered so the local role is on the player side. The stored record is used
 * later by the share and watch buttons, so SetRecord must run before either is clicked.
 */
using Assets.Core.Helper;
using CProto;
using UnityEngine;

public class RealtimePvpBattleRecord : MonoBehaviour
{
    public RealtimePvpRecordPlayerInfo _playerInfo;
    public RealtimePvpRecordPlayerInfo _enemyInfo;
    public GameObject _victory;
    public GameObject _failure;
    public UILabel _scoreChangeLabel;
    private PvpFightSimpleRecord _record;

    public void SetRecord(PvpFightSimpleRecord record)
    {
        _record    = record;
        // Positive changes get a leading plus: 15 shows "+15", -8 shows "-8" and 0 shows "0".
        _scoreChangeLabel.text = (record.m_nScoreChg > 0 ? "+" : string.Empty) + record.m_nScoreChg;
        var roleGuid  = GameLayer.RoleSystem.guid;
        var isVictory = record.m_uWiner == roleGuid;
        _victory.SetActive(isVictory);
        _failure.SetActive(!isVictory);
        PvpPlayerSimpleInfo playerInfo = null;
        PvpPlayerSimpleInfo enemyInfo  = null;
        // If the local guid matches neither participant, both panels keep their previous contents.
        if (roleGuid == record.m_stPlayer1.m_uGuid)
        {
            playerInfo = record.m_stPlayer1;
            enemyInfo  = record.m_stPlayer2;
        }
        else if (roleGuid == record.m_stPlayer2.m_uGuid)
        {
            playerInfo = record.m_stPlayer2;
            enemyInfo  = record.m_stPlayer1;
        }
        if (playerInfo != null && enemyInfo != null)
        {
            _playerInfo.SetInfo(playerInfo);
            _enemyInfo.SetInfo(enemyInfo);
        }

        // Every child with a BoxCollider gets a UIDragScrollView, so a drag that starts on a
        // button still scrolls the enclosing list.
        var boxCollider = GetComponentsInChildren<BoxCollider>();
        for (var i = 0; i < boxCollider.Length; i++)
        {
            NGUITools.AddMissingComponent<UIDragScrollView>(boxCollider[i].gameObject);
        }
    }

    public void OnShareClick()
    {
        // Sharing requires corps membership; the success box is shown only from the chat send
        // callback.
        if (GameLayer.CorpsSystem.obtainCorps)
        {
            var shareMsg = BattleSystemHelper.GenerateReplayMsgToShare(BattleType.RealtimePVP,
                                                                       GameLayer.RoleSystem.roleName,
                                                                       GameLayer.RoleSystem.guid, _record.m_uId);
            GameLayer.ChatSystem.SendChatMsg(shareMsg, delegate()
            {
                UIManager.ShowConfirmBox(Localization.Get("share_warning_success"));
            });
        }
        else
        {
            UIManager.ShowConfirmBox(Localization.Get("warning_not_in_corps"));
        }
    }

    public void OnWatchClick()
    {
        // Whether a CampController instance exists decides which scene and focus the replay
        // returns to.
        if (CampController.Instance)
        {
            GameLayer.BattleSystem.campFocus = CampFocusType.RealtimePvp;
            GameLayer.BattleSystem.BackScene = "CampScene";
        }
        else
        {
            GameLayer.BattleSystem.mapFocus = MapFocusType.RealtimePvp;
            GameLayer.BattleSystem.BackScene = "MapScene";
        }
        GameLayer.BattleSystem.CouldBeShare = true;
        GameLayer.RealtimePVPSystem.ReplayBattleWithRecordId(_record.m_uId);
    }
}
