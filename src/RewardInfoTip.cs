/*
 * Pops up a tip listing the rewards of a battle zone level's point and keeps it attached to that
 * level on screen. ShowRewardInfo rebuilds the grid with hero or item cells, or with placeholder
 * cells when there are no rewards. It sizes the background by row count, shows the tip and
 * attaches a UIFollowTarget to the level's transform. CalculateUILocation then flips the tip below
 * the target when it leaves the screen vertically, and adds a UIConstrain when it overflows
 * horizontally. The tip hides after losing focus for 3 seconds or on any touch move.
 */
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using UnityEngine;

public class RewardInfoTip : UITipBase
{

    public UIGrid _grid;
    public UISprite _bgWidget;
    public UIWidget arror;
    public Transform top;
    public GameObject itemPrefab;
    public GameObject heroPrefab;

    BattleZoneLevel _zoneLevel;
    /// <summary>
    /// Reward data is read through the current zone level, so _zoneLevel must be set before this is
    /// used.
    /// </summary>
    BattleFieldPointData _data { get { return _zoneLevel.pointData; } }

    public void ShowRewardInfo(BattleZoneLevel zoneLevel)
    {
        // A bottom pivot makes height changes grow the background upward from the target.
        _bgWidget.pivot = UIWidget.Pivot.Bottom;
        _grid.transform.ClearAllChildren(false);
        // Detaching leaves the grid empty, so the rebuilt cells' child indices start at zero.
        _grid.transform.DetachChildren();

        _zoneLevel = zoneLevel;
        // The tip hides itself 3 seconds after losing focus.
        hideType = HideType.LoseFocusTimeOut;
        hideTimeOut = 3f;

        int nRewaredCount;
        if (_data.m_nRewardItem.Length == 0)
        {
            //处理奖励为0的情况，显示一个？（问号）。
            nRewaredCount = _zoneLevel.matchData.buffBoxID == 0 ? 3 : 1;
            _grid.transform.ResetListCount(itemPrefab, 0, nRewaredCount);

            for (int i = 0; i < nRewaredCount; i++)
            {
                var cell = _grid.GetChild(i).GetComponent<ItemCell>();
                cell.Reset((ItemObj)null);
                cell.showTips = false;
                cell.selectable = false;
                BlackItemCell(cell);
                cell.transform.localScale = Vector3.one * 0.92f;
            }

        }
        else
        {
            var items = _data.m_nRewardItem;
            nRewaredCount = items.Length;

            // Each pass asks for a list of i+1 cells using the prefab that matches reward i, so
            // the cells are built in reward order.
            for (int i = 0; i < nRewaredCount; i++)
            {
                var rItem = items[i];
                // Rewards whose item type is 105 are shown as hero cells, with the subtype used as
                // the hero id.
                var isHero = rItem.itemData.type == 105;
                var index = i + 1;
                if (isHero)
                {
                    _grid.transform.ResetListCount(heroPrefab, 0, index);
                }
                else
                {
                    _grid.transform.ResetListCount(itemPrefab, 0, index);
                }
            }

            for (int i = 0; i < nRewaredCount; i++)
            {
                var rItem = items[i];
                // This is the same type test as in the first loop, so child i holds the cell
                // component that matches reward i.
                var isHero = rItem.itemData.type == 105;
                var child = _grid.transform.GetChild(i);
                if (isHero)
                {
                    HeroCell cell = child.GetComponent<HeroCell>();

                    int heroId = rItem.itemData.subtype;
                    MercenaryBaseData merData = GameLayer.MercenarySystem.GetBaseData(heroId);
                    cell.Reset(merData);
                    cell.transform.localScale = Vector3.one * 0.77f;
                }
                else
                {
                    ItemCell cell = child.GetComponent<ItemCell>();

                    cell.Reset(rItem);
                    cell.showTips = true;
                    cell.selectable = false;
                    cell.transform.localScale = Vector3.one * 0.92f;
                }
            }
        }

        _grid.Reposition();
        //因子对应的背景高度：1-100;2-175;3-250
        int nHight = nRewaredCount / _grid.maxPerLine;
        if (nRewaredCount % _grid.maxPerLine != 0) { nHight++; }

        // Rows overlap by 25, so each extra row adds 75; 2 rows give 175.
        _bgWidget.height = 100 * nHight - (nHight - 1) * 25;

        Show(true);
        //定位这个格子
        Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
        _pos = cam.WorldToScreenPoint(zoneLevel.transform.position);
        var follow = NGUITools.AddMissingComponent<UIFollowTarget>(gameObject);
        follow.disableIfInvisible = true;
        follow.target = zoneLevel.transform;
        follow.ResetCamera();
        // Calling Update now places the tip at the target before CalculateUILocation measures its
        // bounds.
        follow.Update();
        CalculateUILocation();
        // Placeholder cells are blacked out again after the tip is shown.
        ResetItemCellState();
    }

    void CalculateUILocation()
    {
        // Resets to the default above-target layout so that an earlier flip does not carry over.
        top.localPosition = Vector3.zero;
        arror.transform.localRotation = Quaternion.identity;

        UIRoot root = transform.GetComponentInParent<UIRoot>();

        Vector2 size18 = root.GetFullScreenSize(true);

        Rect pRect = new Rect(0, 0, size18.x, size18.y);
        pRect.center = Vector2.zero;                      //中心在0，0

        // Determine the screen bounds of the target widget
        Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
        Transform camT = cam.transform;

        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(camT, transform, true);

        // ConstrainRect returns the offset needed to pull the bounds inside the screen rect; a
        // nonzero component means overflow on that axis.
        Vector3 constrained = NGUIMath.ConstrainRect(b.min, b.max, pRect.min, pRect.max);

        // On vertical overflow, top moves down by the tip height plus 12 per grid row, and the
        // arrow turns 180 degrees to point up.
        if (constrained.y != 0f)
        {
            int nGridChildCount = _grid.transform.childCount;
            int nPerLine = nGridChildCount / _grid.maxPerLine;
            if (nGridChildCount % _grid.maxPerLine != 0) { nPerLine++; }
            top.localPosition = UnityEngine.Vector3.down * (b.size.y + 12 * nPerLine);
            arror.transform.localRotation = Quaternion.Euler(new UnityEngine.Vector3(0, 0, 180));
        }

        if (constrained.x != 0f)
        {
            NGUITools.AddMissingComponent<UIConstrain>(top.gameObject);
        }

        // With no horizontal overflow, any UIConstrain added earlier is removed.
        if (!(constrained.x != 0f || constrained.x != 0f))
        {
            var constrain = top.GetComponent<UIConstrain>();
            if (constrain) { GameObject.Destroy(constrain); }
        }
    }

    private void ResetItemCellState()
    {
        int nRewaredCount = _grid.transform.childCount;
        // Only the no-reward case has placeholder cells to black out.
        if (_data.m_nRewardItem.Length == 0)
        {
            for (int i = 0, imax = nRewaredCount; i < imax; i++)
            {
                BlackItemCell(_grid.GetChild(i).GetComponent<ItemCell>());
            }
        }
    }

    private void BlackItemCell(ItemCell cell)
    {
        // Every widget in the cell is turned off, then only the quality frame and the placeholder
        // icon are turned back on.
        var widgets = cell.GetComponentsInChildren<UIWidget>();
        foreach (var widget in widgets)
        {
            widget.enabled = false;
        }
        cell.QualitySprite.spriteName = "quality_3";
        cell.QualitySprite.enabled = true;

        cell.IconSprite.enabled = true;
        cell.IconSprite.spriteName = "icon_ask_sheep";
        cell.IconSprite.MakePixelPerfect();
    }

    /// <summary>
    /// Any touch movement hides the tip.
    /// </summary>
    protected override void OnTouchMove(ref InputEx.TouchEx touch)
    {
        Show(false);
    }
}
