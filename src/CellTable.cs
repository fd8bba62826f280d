/*
 * Lays out copies of CellObject as children in a grid of MaxColumns by MaxRows with a spacing of
 * CellSizeX by CellSizeY. Cells are filled row by row for Horizontal and column by column for
 * Vertical. Reset and SetCellCountCoroutine grow or trim the children to CellCount, or to full
 * capacity when ShowEmptySlot is set, and then reset each cell. Resetting shows an IconCell only
 * when its index is below CellCount and gives it a global index based on the page Index. RePosit
 * moves the table back to the local position saved by Init, shifts it to match a pivot, and then
 * refits its BoxCollider to the bounds of its widgets.
 */
using UnityEngine;
using System.Collections;
using System;

public class CellTable : UIWidgetContainer {

    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Povit
    {
        Center,
        TopLeft,
        BottomRight,
    }

    public Arrangement CellArrangement = Arrangement.Horizontal;

    /// <summary>
    /// The product of these two is the page capacity. AddCell divides by MaxColumns for Horizontal
    /// and by MaxRows for Vertical, so the one that is used must be above zero.
    /// </summary>
    public int MaxColumns;
    public int MaxRows;

    public int CellSizeX;
    public int CellSizeY;
    
    public int CellCount;
    /// <summary>
    /// Page position, set by CellPages. It offsets each IconCell.Index so that indexes run on
    /// across pages.
    /// </summary>
    public int Index { get; set; }
    public UnityEngine.GameObject CellObject;
    public bool ShowEmptySlot;//true 显示空格
    
    /// <summary>
    /// For example, 3 columns by 2 rows gives 6 cells.
    /// </summary>
    public int MaxCellCount { get { return MaxColumns * MaxRows; } }
    public UnityEngine.Transform GetCell(int index)
    {
        if (index >= 0 && index < cachedTran.childCount)
        {
            return cachedTran.GetChild(index);
        }
        return null;
    }

    UnityEngine.Transform _cachedTran;
    UnityEngine.Transform cachedTran
    {
        get
        {
            if (!_cachedTran)
            {
                _cachedTran = transform;
            }
            return _cachedTran;
        }
    }
    [ContextMenu("reset table")]
    public void Reset()
    {
        // With empty slots on, the table always holds a full page of cells. ResetCell then hides
        // those at or past CellCount.
        int count = ShowEmptySlot ? MaxCellCount : CellCount;
        CreateCells(count);//增加一个cellObject, 作为cell

        for (int i = 0; i < count; ++i)
        {
            ResetCell(i, null);//重置cell的信息
        }
    }

    void CreateCells(int count)
    {
        bool changed = false;
        while (count < cachedTran.childCount)
        {
            changed = true;
            RemoveCell();
        }
        while (cachedTran.childCount < count)
        {
            changed = true;
            AddCell();
        }

        // Collect on an existing controller only gathers colliders while its cache is empty.
        if (changed)
        {
            ColliderController controller = NGUITools.FindInParents<ColliderController>(gameObject);
            if (controller)
            {
                controller.Collect();
            }
        }
    }

    void RemoveCell()
    {
        UnityEngine.GameObject go = transform.GetChild(cachedTran.childCount - 1).gameObject;
        // DestroyImmediate makes childCount fall at once, so the loop in CreateCells ends.
        DestroyImmediate(go);
    }

    void AddCell()
    {
        int xIndex;
        int yIndex;
        if (CellArrangement == Arrangement.Horizontal)
        {
            // The new cell's slot is the current child count. For Horizontal with 3 columns and 4
            // existing cells, yIndex is 1 and xIndex is 1, so it is placed at (CellSizeX,
            // -CellSizeY).
            yIndex = cachedTran.childCount / MaxColumns;
            xIndex = cachedTran.childCount - yIndex * MaxColumns;
        }
        else//Vertical
        {
            // For Vertical with 2 rows and 4 existing cells, xIndex is 2 and yIndex is 0, which
            // starts a new column.
            xIndex = cachedTran.childCount / MaxRows;
            yIndex = cachedTran.childCount - xIndex * MaxRows;
        }

        var cellgo = Instantiate(CellObject) as UnityEngine.GameObject;
        // The template may be kept inactive, so each copy is activated.
        if (!cellgo.activeSelf)
        {
            cellgo.SetActive(true);
        }

        // Setting the parent keeps the world transform, so the local position and scale are
        // written afterward.
        cellgo.transform.parent = cachedTran;
        var pos = cellgo.transform.localPosition;
        pos.x = xIndex * CellSizeX;
        pos.y = -1 * yIndex * CellSizeY;
        pos.z = 0;
        cellgo.transform.localPosition = pos;
        cellgo.transform.localScale = CellObject.transform.localScale;

    }

    //设定cell数量等于showCellNum时, 定位到合适的位置
    public void RePosit(int showCellNum,Povit povit=Povit.TopLeft)
    {

        if (cachedTran == null)
        {
            Awake();
        }
        // Restoring the saved position first keeps repeated calls from adding up their offsets.
        cachedTran.localPosition = _originalPosition;
        if (povit == Povit.TopLeft)
        {
            //nothing to do
        }
        else if (povit == Povit.Center)
        {
            if (showCellNum > 0 && showCellNum <= CellCount)
            {
                // More than MaxColumns cells means more than one row. The horizontal shift then
                // uses the full first row, and the vertical shift uses the last shown cell.
                if (showCellNum > MaxColumns)
                {
                    cachedTran.position+=(GetCell(0).position-GetCell(MaxColumns-1).position)/2;
                    cachedTran.position += new Vector3(0,(GetCell(0).transform.position.y-GetCell(showCellNum-1).position.y)/2,0);
                }
                else
                {
                    // Moving by half the span from the first to the last shown cell centres them.
                    // With cells at x 0 and 200, the table moves by -100.
                    cachedTran.position += (GetCell(0).position - GetCell(showCellNum-1).position) / 2;
                }
            }

        }
        else if (povit == Povit.BottomRight)
        {
            if (showCellNum <= 0 || showCellNum > cachedTran.childCount)
            {
                //nothing to do
            }
            else if (showCellNum > MaxColumns)
            {
                // BottomRight moves by the whole span rather than half of it.
                cachedTran.position += (GetCell(0).position - GetCell(MaxColumns - 1).position);
                cachedTran.position += new Vector3(0, (GetCell(0).position.y - GetCell(showCellNum - 1).position.y), 0);
            }
            else
            {
                cachedTran.position += (GetCell(0).position - GetCell(showCellNum - 1).position);
            }
        }
        ResetBoxCollider();
      
    }

    /// <summary>
    /// data change need to reset boxcollider
    /// </summary>
    public void ResetBoxCollider()
    {
        BoxCollider collider = GetComponent<BoxCollider>();
        if (collider != null)
        {
            
            // Bounds are measured relative to this transform, so the collider matches the cells
            // that are present.
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
            collider.center = bounds.center;
            collider.size = bounds.size;
        }
    }

    public void SetCellCount(int count)
    {
        // Init saves the original position that RePosit later restores.
        if (!_inited)
        {
            Init();
        }
        CellCount = count;
        Reset();
    }
    /// <summary>
    /// Does the same job as SetCellCount but spreads creation over frames, adding up to step cells
    /// per frame. The table is trimmed first and the remaining cells are reset at once. Each new
    /// cell gets onCellReset as soon as it is added. This path does not notify a
    /// ColliderController.
    /// </summary>
    public IEnumerator SetCellCountCoroutine(int count, Action<UnityEngine.Transform,int> onCellReset, int step = 1)
    {
        if (!_inited)
        {
            Init();
        }

        CellCount = count;
        if (ShowEmptySlot)
        {
            count = MaxCellCount;
        }

        while (count < cachedTran.childCount)
        {
            RemoveCell();
        }
        for (int i = 0; i < cachedTran.childCount; ++i)
        {
            ResetCell(i, onCellReset);
        }
        while (cachedTran.childCount < count)
        {
            for (int addedCount = 0; addedCount < step && cachedTran.childCount < count; addedCount++)
            {
                AddCell();
                ResetCell(cachedTran.childCount - 1, onCellReset);
            }
            // Waits one frame before adding the next batch.
            yield return 0;
        }
    }

    void ResetCell(int index, Action<UnityEngine.Transform, int> onCellReset)
    {
        var cell = cachedTran.GetChild(index);//获取CellObject
        var iconCell = cell.GetComponent<IconCell>();
        if (iconCell)
        {
            // Cells past CellCount stay present but hidden, which is how empty slots appear.
            iconCell.Show(index < CellCount);
            // Page 2 with 6 cells per page and local cell 3 gives Index 15.
            iconCell.Index = Index * MaxCellCount + index;
        }
        if (onCellReset != null)
        {
            onCellReset(cell, index);
        }
    }

    //Destroy, not destroy immediate
    public void RemoveCells()
    {
        // Destroy is deferred, so DetachChildren is what makes childCount drop to zero at once.
        foreach (var cell in cachedTran)
        {
            UnityEngine.Transform t = cell as UnityEngine.Transform;
            UnityEngine.Object.Destroy(t.gameObject);
        }
        cachedTran.DetachChildren();
        CellCount = 0;

    }

    bool _inited;

    Vector3 _originalPosition;
    void Init()
    {
        _cachedTran = transform;
        // The position is saved only once, because _inited guards every call.
        _originalPosition = cachedTran.localPosition;
        _inited = true;
    }

    void Awake()
    {
        if (!_inited)
        {
            Init();
        }
    }
}
