/*
 * Spreads a flat count of cells across pages that are copies of PageObject, laid out as child
 * objects in a row or a column, each page holding a CellTable whose MaxCellCount is the number of
 * cells per page. Reset works out how many pages are needed, adds or destroys trailing pages to
 * match, and then gives each page its share of cells, its index and its empty-slot flag before
 * resetting it. GetCell turns a global cell index into a page and a local index. The order of this
 * transform's children is the page order.
 */
using UnityEngine;

/// <summary>
/// 一个 page对应一个滑动界面, scroll bar
/// </summary>
public class CellPages : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }



    public Arrangement CellArrangement = Arrangement.Horizontal;
    public UnityEngine.GameObject PageObject;
    /// <summary>
    /// Spacing between neighbouring pages in local units. It is applied along x for Horizontal and
    /// along negative y for Vertical.
    /// </summary>
    public int PageWidth;
    /// <summary>
    /// Any value above zero also turns on ShowEmptySlot for every page.
    /// </summary>
    public int MinPageCount;//设置一个最小的page数量

    public int CellCount;//总共有多少个单元

    /// <summary>
    /// Template table found on PageObject. Only its MaxCellCount is read, as the capacity of each
    /// page.
    /// </summary>
    CellTable _pageTable;//单元模板

    public void SetCellCount(int count)
    {
        CellCount = count;
        Reset();
    }

    public UnityEngine.Transform GetCell(int index)
    {
        if (index >= 0 && index < CellCount)
        {
            // With 6 cells per page, index 14 maps to page 2 and local cell 14 - 12 = 2.
            int pageIndex = index / _pageTable.MaxCellCount;
            var page = GetPage(pageIndex);
            if (page)
            {
                return page.GetCell(index - pageIndex * _pageTable.MaxCellCount);
            }
        }
        return null;
    }

    public CellTable GetPage(int index)
    {
        if (index >= 0 && index < transform.childCount)
        {
            // The table may sit anywhere under the page root, so it is searched for rather than
            // taken from the child itself.
            return transform.GetChild(index).GetComponentInChildren<CellTable>();
        }
        return null;
    }

    void Start()
    {
        if (PageObject)
        {
            _pageTable = PageObject.GetComponentInChildren<CellTable>();//找到page的子节点的CellTabel脚本
        }
    }

    void AddPage()
    {
        var page = Instantiate(PageObject) as UnityEngine.GameObject;
        page.transform.parent = transform;
        var pos = page.transform.localPosition;
        if (CellArrangement == Arrangement.Horizontal)
        {
            // childCount already includes the page just parented, so subtracting one gives its
            // slot. The third page sits at 2 * PageWidth.
            pos.x = (transform.childCount - 1) * PageWidth;
            pos.y = 0;
        }
        else
        {
            pos.y = (transform.childCount - 1) * -PageWidth;
            pos.x = 0;
        }
        pos.z = 2;
        page.transform.localPosition = pos;
        page.transform.localScale = Vector3.one;

    }

    void RemovePage()
    {
        UnityEngine.GameObject go = transform.GetChild(transform.childCount - 1).gameObject;
        // DestroyImmediate lowers childCount at once, which the shrinking loop in Reset needs in
        // order to end.
        DestroyImmediate(go);
    }

    public int PageCount 
    {
        get
        {
            return transform.childCount;
        }
    }

    public void Reset()
    {
        if (PageObject == null)
        {
            return;
        }

        if (_pageTable == null)
        {
            // Reset can run before Start, so the template table is looked up here as well.
            _pageTable = PageObject.GetComponentInChildren<CellTable>();
            if (_pageTable == null)
            {
                return;
            }
        }

        // With 14 cells, 6 per page and MinPageCount 0, this gives Max(0, ceil(2.33)) = 3 pages.
        int pages = UnityEngine.Mathf.Max(MinPageCount, UnityEngine.Mathf.CeilToInt((float)(CellCount) / (float)_pageTable.MaxCellCount));//保证有最少的数量
        // At least one page is kept even when there are no cells.
        if (pages <= 1)
        {
            pages = 1;
        }
        while (transform.childCount < pages)
        {
            
            AddPage();
        }
        while (pages < transform.childCount)
        {
            RemovePage();
        }

        for (int i = 0; i < pages; ++i)
        {
            var page = GetPage(i);

            // For 14 cells at 6 per page, pages 0 and 1 get 6, page 2 gets 14 % 6 = 2, and any
            // extra pages from MinPageCount get 0.
            if ((i + 1) * _pageTable.MaxCellCount <= CellCount)//满的cell数量 
            {
                page.CellCount = _pageTable.MaxCellCount;

            }
            else if (i * _pageTable.MaxCellCount < CellCount)//最后一个未满的cell数量
            {
                page.CellCount = CellCount % _pageTable.MaxCellCount;
            }
            else//空page,
            {
                page.CellCount = 0;
            }

            page.Index = i;
            page.ShowEmptySlot = (MinPageCount > 0);
            page.Reset();
        }
    }
}
