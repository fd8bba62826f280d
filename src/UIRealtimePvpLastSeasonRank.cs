/*
 * When opened, shows the last season's ranking from the realtime PvP system. It sizes the grid to
 * the list, fills each row with its entry and one-based rank, then lays out the grid and resets
 * the scroll position.
 */
using UnityEngine;
using System.Collections.Generic;
using CProto;
using Assets.Core.Helper;
public class UIRealtimePvpLastSeasonRank : UIBoxBase {

    public UIScrollView _scrollview;
    public UIGrid _uigrid;
    public GameObject _rankCellItem;
    private List<PvPLastSortRoleData> rankList;

    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            DisplayLastSeasonRank();
        }
    }

    private void DisplayLastSeasonRank()
    {
        rankList = GameLayer.RealtimePVPSystem.lastSeasonRankList;
        var cnt = rankList.Count;
        
        _uigrid.transform.ResetListCount(_rankCellItem,0, cnt, DRAVEVANHelper.ListDirection.DOWN, true);
        int rank = 0;
        foreach (var rankInfo in rankList)
        {
            // GetChild uses the old counter and ++rank passes the new one, so child 0 gets rank 1
            // and child 1 gets rank 2.
            var cell = _uigrid.GetChild(rank).GetComponent<RealtimePvpRankCellBehaviour>();
            cell.ResetPvpRankData(rankInfo, ++rank);
        }
        _uigrid.Reposition();
        _scrollview.ResetPosition();
    }

}
