/*
 * Shows VIP privilege cards in a horizontally paged scroll panel, one card per VIP row after the
 * first. Opening the box rebuilds and fills the cards and repositions the grid, then one frame
 * later centers on the player's current VIP level. Update enables the arrows from the panel
 * offset. The tab handlers spring the panel one page width and then recenter on the nearest card.
 */
using UnityEngine;
using System.Linq;

public class VipPrivilegeDisplay : UIBoxBase
{
    public UIPanel _mPanel;
    public UIDisableButton _leftButton;
    public UIDisableButton _rightButton;

    UICenterOnChild _centerOnChild;
    UIGrid _grid;
    UIScrollView _scrollview;
    private void Awake()
    {
        _centerOnChild = _mPanel.GetComponent<UICenterOnChild>();
        _grid = _mPanel.GetComponent<UIGrid>();
        _scrollview = _mPanel.GetComponent<UIScrollView>();
    }

    protected override void OnUIToggle(bool open)
    {
        if (open)
        {
            ShowPrivilegeDisplay();
        }
    }

    private void Update()
    {
        float curX = _mPanel.transform.localPosition.x;
        float panelWidth = _mPanel.finalClipRegion.z;
        // Pages run leftward from 0. With a width of 640 and 5 children, mostLeftX is -2560, so
        // the left arrow is active below 0 and the right arrow above -2560.
        float mostLeftX = -panelWidth * (_mPanel.transform.childCount - 1);
        _leftButton.Enable(curX < 0f);
        _rightButton.Enable(curX > mostLeftX);
    }


    private void ShowPrivilegeDisplay()
    {
        var roleSystem = GameLayer.RoleSystem;
        // One card fewer than the row count, matching the loop below that skips the first row.
        int vipLayers = roleSystem.vipWealData.GetDataCount() - 1;
        // The first child is the template the list is grown from.
        GameObject template = _mPanel.transform.GetChild(0).gameObject;
        var privData = roleSystem.vipWealData;
        Assets.Core.Helper.DRAVEVANHelper.ResetListCount(
            _mPanel.transform, template, 0f, vipLayers, Assets.Core.Helper.DRAVEVANHelper.ListDirection.DOWN, true);
        int idx = 0;
		bool isFirst = false;
        foreach (var data in privData.Data.Values)
        {
			// Skipping the first entry keeps idx in step with the vipLayers cards created above.
			if (!isFirst)
			{
				isFirst = true;
				continue;
			}
            var privItem = _mPanel.transform.GetChild(idx++).GetComponent<PrivilegeItem>();
            privItem.ResetPrivilege(data);
        }
        //强制刷新 表重新排布
        _grid.repositionNow = true;
        _grid.Reposition();
        //强制刷新下Post-pivot
        _scrollview.ResetPosition();

        // Centering waits one frame, after the grid and scroll view have been reset.
        BootScript.Instance.DelayActionForFrames(delegate
            {
                MoveToCurrentPrivilege();
            },1);
    }

    /// <summary>
    /// 滚动到当前vip特权
    /// </summary>
    private void MoveToCurrentPrivilege()
    {
        int currentLv = GameLayer.RoleSystem.vipLevel;
        // VIP level 0 leaves the panel at its reset position.
        if (currentLv == 0)
            return;
        PrivilegeItem[] items = _mPanel.GetComponentsInChildren<PrivilegeItem>();
        PrivilegeItem targetItem = items.First(data => data.vipLvData.vipLV == currentLv);
        if (targetItem == null)
            return;
        _centerOnChild.CenterOn(targetItem.transform);
    }

    public void OnLeftTab()
    {
        float panelWidth = _mPanel.finalClipRegion.z;
        Vector3 offset = _mPanel.transform.localPosition + Vector3.right * panelWidth;
        // Clamping at 0 makes the first page the left limit.
        offset.x = Mathf.Min(0f, offset.x);
        // The spring moves the panel to the offset at strength 12, and Recenter then snaps to the
        // nearest card.
        var us = SpringPanel.Begin(_mPanel.gameObject, offset, 12.0f);
        us.onFinished = () =>
        {
            _centerOnChild.Recenter();
        };
    }

    public void OnRightTab()
    {
        float panelWidth = _mPanel.finalClipRegion.z;
        Vector3 offset = _mPanel.transform.localPosition + Vector3.left * panelWidth;
        float mostLeftX = -panelWidth * (_mPanel.transform.childCount - 1);
        // Clamping at mostLeftX stops the panel at the last page.
        offset.x = Mathf.Max(mostLeftX, offset.x);
        var us = SpringPanel.Begin(_mPanel.gameObject, offset, 12.0f);
        us.onFinished = () =>
        {
            _centerOnChild.Recenter();
        };
    }
}
