/*
 * Lists a battlefield point's reward items in a grid, using hero cells for items of type 105 and
 * item cells otherwise, and sizes the background to the row count. Claiming asks the battlefield
 * system for the reward; if the reply has entries, the box closes and each entry is shown in turn
 * through one ShowMercenary3D instance, each display starting the next from its finish callback.
 * The instance is created on first need and destroyed with this box.
 */
using CProto;
using System.Collections.Generic;
using DRAVEVANHelper = Assets.Core.Helper.DRAVEVANHelper;
using ListDirection = Assets.Core.Helper.DRAVEVANHelper.ListDirection;
using UnityEngine;

public class GainRewardUI : UIBoxBase
{
    private const int height = 123;

    public UIGrid grid;
    BattleFieldPointData _data;
    public UIWidget bgWidget;

    public GameObject itemPrefab;
    public GameObject heroPrefab;

    public ShowMercenary3D showMercenary;
    private ShowMercenary3D showMercenaryInstance;

    public void ShowRewardData(BattleFieldPointData data)
    {
        DRAVEVANHelper.ClearAllChildren(grid.transform);
        // DetachChildren unparents anything still attached, so the child indices used below start
        // from 0.
        grid.transform.DetachChildren();
        _data = data;
        List<ItemObj> items = new List<ItemObj>();
        items.AddRange(_data.m_nRewardItem);
        int count = items.Count;
        // 使用新资源动态调整挂件数量
        for (int i = 0; i < count; i++)
        {
            var item = items[i];
            bool isHero = item.itemData.type == 105;
            // Each pass asks for i + 1 children with the prefab for item i, building the list one
            // cell at a time in item order.
            var index = i + 1;
            if (isHero)
            {
                DRAVEVANHelper.ResetListCount(grid.transform, heroPrefab, 0, index, ListDirection.DOWN, true);
            }
            else
            {
                DRAVEVANHelper.ResetListCount(grid.transform, itemPrefab, 0, index, ListDirection.DOWN, true);
            }
        }

        //计算赋值
        for (int i = 0; i < count; i++)
        {
            var item = items[i];
            bool isHero = item.itemData.type == 105;
            // Child i must match item i's kind, since hero and item cells need different
            // components.
            var cell = grid.transform.GetChild(i);
            if (isHero)
            {
                HeroCell heroCell = cell.GetComponent<HeroCell>();
                var mercenaryId = item.itemData.subtype;
                var mercenary = GameLayer.MercenarySystem.GetBaseData(mercenaryId);
                heroCell.Reset(mercenary);
                heroCell.transform.localScale = Vector3.one * 0.77f;
            }
            else
            {
                ItemCell itemCell = cell.GetComponent<ItemCell>();
                itemCell.Reset(item);
                itemCell.showTips = true;
                itemCell.selectable = false;
            }
        }
        // Rows are count divided by maxPerLine rounded up, e.g. 7 items at 4 per line give 2 rows.
        int line = count / grid.maxPerLine;
        if (count % grid.maxPerLine != 0)
        {
            line += 1;
        }
        // Each row adds 123 minus a 25 overlap: 2 rows give 123 * 2 - 25 = 221; with no items line
        // is 0 and the height is 25.
        bgWidget.height = height * line - (line - 1) * 25;
        grid.Reposition();
    }

    public void OnGainReward()
    {
        GameLayer.BattleFieldSystem.GainReward(_data.data.m_nIdx, (CProto.TrBarRewardItem[] result) =>
        {
            int count = result.Length;
            if (count > 0)
            {
                if (showMercenaryInstance == null)
                {
                    // Created once and kept across claims; OnDestroy removes it.
                    showMercenaryInstance = Instantiate(showMercenary) as ShowMercenary3D;
                }
                // Kept so the context menu entry can replay the last result.
                _result = result;
                OnClose();
                ShowGainMercenary(0, result);
            }
            else
            {
                OnClose();
            }
        });
    }

    private CProto.TrBarRewardItem[] _result;

    [ContextMenu("show reward")]
    void ShowRewad()
    {
        ShowGainMercenary(0, _result);
    }


    private void ShowGainMercenary(int idx, CProto.TrBarRewardItem[] rewardItems)
    {
        // Ends the chain after the last entry; an empty array shows nothing.
        if (idx >= rewardItems.Length)
        {
            return;
        }
        var itemObj = new ItemObj { itemID = rewardItems[idx].m_nItemId, itemNum = rewardItems[idx].m_nNum };
        itemObj.Reset();
        // An item id of 0 means the entry carries no item, so hasEquip is false.
        var hasEquip = !(rewardItems[idx].m_nItemId == 0);
        showMercenaryInstance.ShowMercenary(rewardItems[idx].m_nMerId, 0.3f, () =>
        {
            ShowGainMercenary(idx + 1, rewardItems);
        }, hasEquip, itemObj);
    }

    private void OnDestroy()
    {
        if (showMercenaryInstance != null)
        {
            Destroy(showMercenaryInstance.gameObject);
        }
    }
}
