/*
 * Shows the levels of one boss tower. ShowBossTower stores the tower ID, and ResetLevelList looks
 * up that tower's level IDs in MainlandController's table, sizes the scroll view's children to
 * that count, and fills each child in order.
 */
using UnityEngine;

public class BossTowerUI : UIBoxBase
{
    public UILabel _bossTowerTitle;
    public UIScrollView _scrollview;
    public GameObject _towerLevelItem;

    int _towerID;

    public void ShowBossTower(int towerId)
    {
        _towerID = towerId;
        ResetLevelList();
    }

    private void ResetLevelList()
    {
        var levelIDs = MainlandController.Ins.BossTowerDict[_towerID];
        int count = levelIDs.Count;
        Assets.Core.Helper.DRAVEVANHelper.ResetListCount(
            _scrollview.transform, _towerLevelItem, 136f, count, Assets.Core.Helper.DRAVEVANHelper.ListDirection.DOWN, true);

        int idx = 0;
        foreach (var id in levelIDs)
        {
            var level = _scrollview.transform.GetChild(idx++).GetComponent<BossTowerLevel>();
            level.ResetLevelInfo(id);
        }

        _scrollview.ResetPosition();
    }
}
