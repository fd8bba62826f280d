/*
 * Fills a record's player panel with kill score, head icon, level, name and score, then fills one
 * hero group per child of the hero group root.
 */
using Assets.Core.Helper;
using UnityEngine;

public class RealtimePvpRecordPlayerInfo : MonoBehaviour
{
    public UILabel _killScoreLabel;
    public UISprite _iconSprite;
    public UILabel _lvLabel;
    public UILabel _nameLabel;
    public UILabel _scoreLabel;
    public Transform _heroGroupRoot;

    public void SetInfo(CProto.PvpPlayerSimpleInfo playerInfo)
    {
        _killScoreLabel.text = playerInfo.m_uKillScore.ToString();
        _iconSprite.spriteName = DRAVEVANHelper.GetRoleIconName((int)playerInfo.m_uBaseId);
        _lvLabel.text = playerInfo.m_uLevel.ToString();
        _nameLabel.text = DRAVEVANHelper.ConvertToString(playerInfo.m_szName);
        _scoreLabel.text = playerInfo.m_uScore.ToString();

        // Only as many groups as both the children and m_curCast allow are filled. m_curSub is
        // read at the same indices, so it needs at least that many entries.
        int count = Mathf.Min(_heroGroupRoot.childCount, playerInfo.m_curCast.Length);
        for (int i = 0; i < count; i++)
        {
            var heroGroup = _heroGroupRoot.GetChild(i).GetComponent<RealtimePvpHeroGroup>();
            heroGroup.SetHeroGroup(i, playerInfo.m_curCast[i], playerInfo.m_curSub[i]);
        }
    }
}
