/*
 * Fills one leaderboard row, either from current-season data with level and guild name or from
 * last-season data without them. Both overloads store the rank, show a top-three badge for ranks
 * up to 3, and set the name, head icon and score. The last-season overload hides the level widget
 * and guild label. The private properties read only the current-season record, so they are valid
 * only after that overload has run.
 */
using Assets.Core.Helper;
using CProto;
using UnityEngine;

public class RealtimePvpRankCellBehaviour : MonoBehaviour 
{
    public UILabel _roleRankLabel;
    public UILabel _roleLevelLabel;
    public UILabel _roleNameLabel;
    public UILabel _roleGuildNameLabel;
    public UILabel _rolePvpScoreLabel;
    public UIWidget _top3Widget;
    public UISprite _roleHeadIconSprite;
    public GameObject _roleLevelWidget;

    private int _roleRank;
    private PvPSortRoleData _pvPSortRoleData;
    private PvPLastSortRoleData _pvpLastSortRolaData;

    /// <summary>
    /// The base id and score are stored unsigned and cast to int for the icon lookup and label.
    /// </summary>
    private int _roleBaseId
    {
        get
        {
            return (int)_pvPSortRoleData.m_uBaseId;
        }
    }
    private int _roleLevel
    {
        get
        {
            return _pvPSortRoleData.m_nLV;
        }
    }
    private int _roleRealtimePvpScore
    {
        get
        {
            return (int)_pvPSortRoleData.m_uScore;
        }
    }
    private bool _showTop3Widget
    {
        get
        {
            // The badge shows for ranks 1 to 3.
            return _roleRank <= 3;
        }
    }
    private string _roleName
    {
        get
        {
            return DRAVEVANHelper.ConvertToString(_pvPSortRoleData.m_szName);
        }
    }
    private string _roleGuildName
    {
        get
        {
            return DRAVEVANHelper.ConvertToString(_pvPSortRoleData.m_szCorpsName);
        }
    }

    public void ResetPvpRankData(PvPSortRoleData pvPSortRoleData, int rank)
    {
        _pvPSortRoleData = pvPSortRoleData;
        _roleRank = rank;
        _roleLevelWidget.SetActive(true);
        _top3Widget.enabled = _showTop3Widget;
        if (_top3Widget.enabled)
        {
            // The badge sprite name embeds the rank; for example, rank 2 uses "widget_pvp_rank_2".
            _top3Widget.GetComponent<UISprite>().spriteName = "widget_pvp_rank_" + _roleRank;
        }
        _roleRankLabel.text = _roleRank.ToString();
        _roleNameLabel.text = _roleName;
        _roleHeadIconSprite.spriteName = DRAVEVANHelper.GetRoleIconName(_roleBaseId);
        _roleLevelLabel.text = _roleLevel.ToString();
        _rolePvpScoreLabel.text = _roleRealtimePvpScore.ToString();
        _roleGuildNameLabel.text = _roleGuildName;
        _roleGuildNameLabel.enabled = true;
    }
    public void ResetPvpRankData(PvPLastSortRoleData pvpLastSortRolaData, int rank)
    {
        _pvpLastSortRolaData = pvpLastSortRolaData;
        _roleRank = rank;
        // Last-season rows hide the level and guild, and the current-season overload turns them
        // back on, so a reused row shows the right fields for either kind.
        _roleLevelWidget.SetActive(false);
        _top3Widget.enabled = _showTop3Widget;
        if (_top3Widget.enabled)
        {
            _top3Widget.GetComponent<UISprite>().spriteName = "widget_pvp_rank_" + _roleRank;
        }
        _roleRankLabel.text = _roleRank.ToString();
        _roleNameLabel.text = DRAVEVANHelper.ConvertToString(_pvpLastSortRolaData.m_szName);
        _roleHeadIconSprite.spriteName = DRAVEVANHelper.GetRoleIconName((int)_pvpLastSortRolaData.m_uBaseId);
        _rolePvpScoreLabel.text = _pvpLastSortRolaData.m_uScore.ToString();
        _roleGuildNameLabel.enabled = false;
    }
}
