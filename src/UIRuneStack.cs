/*
 * Shows a vertical chain of rune item cells, with an arrow between each pair of neighbours, kept
 * in step with a stack of rune data. Push places each new cell one offset lower, reusing a hidden
 * cached cell or instantiating runePrefab, and adds an arrow under the previous cell. Pop hides
 * the top cell and destroys its arrow. Clear hides cells for reuse, while Release destroys the
 * cached cells.
 */
using Assets.GameLogic.Data;
using System;
using System.Collections.Generic;
using UnityEngine;


public class UIRuneStack : MonoBehaviour
{
    public GameObject runePrefab;
    public Action<IconCell> cellCallBack;
    

    public GameObject arrorSprite;
    public int offset = 90;

    /// <summary>
    /// The stacks grow together: n cells, n data items and n-1 arrows.
    /// </summary>
    Stack<ItemCell> _cellStack = new Stack<ItemCell>();
    Stack<ItemRuneData> _dataStack = new Stack<ItemRuneData>();
    List<GameObject> _cachedList = new List<GameObject>();

    Stack<GameObject> _arrorSprites = new Stack<GameObject>();

    public int Count { get { return _dataStack.Count; } }

    public void Clear()
    {
        // Cell objects stay in _cachedList and are only hidden so Push can reuse them; arrows are
        // not cached, so their objects are destroyed here before the stack is cleared.
        _dataStack.Clear();
        _cellStack.Clear();
        foreach (GameObject arrow in _arrorSprites)
            GameObject.Destroy(arrow);
        _arrorSprites.Clear();
        _cachedList.ForEach(go =>
        {
            if (go.activeSelf)
            {
                go.SetActive(false);
            }
        });
    }

    public bool Contains(ItemRuneData item)
    {
        return _dataStack.Contains(item);
    }

    public ItemRuneData Peek()
    {
        if (_cellStack.Count < 1 || _dataStack.Count < 1)
            throw new InvalidOperationException();

        return _dataStack.Peek();
    }
    public ItemRuneData Pop()
    {
        if (_cellStack.Count < 1 || _dataStack.Count < 1)
            throw new InvalidOperationException();

        _cellStack.Pop().gameObject.SetActive(false);
        // The first pushed cell has no arrow, so popping the last cell finds the arrow stack
        // empty.
        if (_arrorSprites.Count > 0)
        {
            GameObject arrow = _arrorSprites.Pop();
            GameObject.Destroy(arrow);
        }

        return _dataStack.Pop();
    }
    public void PopTo(ItemRuneData item)
    {
        if (item == null)
            throw new ArgumentNullException();

        // If item never reaches the top, every entry is popped.
        while (Count > 0 && Peek() != item)
        {
            Pop();
        }
    }
    public void Push(ItemRuneData item)
    {
        if (item == null)
            throw new ArgumentNullException();
        // IDs below 1 are rejected.
        if (item.ID < 1)
            throw new ArgumentException();

        GameObject go = GetCachedGameObject();
        if (!go)
        {
            go = NGUITools.AddChild(this.gameObject, runePrefab);
            _cachedList.Add(go);
        }
        else
        {
            go.SetActive(true);
        }
        // With an offset of 90, the third cell, which has two cells above it, goes to y = -180.
        go.transform.localPosition = new Vector3(0, -_cellStack.Count * offset);

        ItemCell c = go.GetComponent<ItemCell>();
        c.Reset(GameLayer.ItemSystem.GetItemData(item.ID));
        c.selectable = false;
        c.onCellClickEvent = cellCallBack;
        if (_cellStack.Count > 0)
        {
            GameObject arrow = NGUITools.AddChild(this.gameObject, arrorSprite);
            // The arrow sits below the previous cell, moved down by half the cell height plus half
            // the arrow height minus 3. A cell height of 80 and an arrow height of 20 give 47.
            arrow.transform.localPosition = _cellStack.Peek().transform.localPosition + new Vector3(0, -(NGUIMath.CalculateRelativeWidgetBounds(_cellStack.Peek().transform).size.y/2 + arrow.GetComponent<UIWidget>().height/2 - 3));
            arrow.SetActive(true);
            _arrorSprites.Push(arrow);
        }
        _cellStack.Push(c);
        _dataStack.Push(item);
    }

    public void Release()
    {
        // The stacks are not cleared here, so the next Push instantiates fresh cells.
        _cachedList.ForEach(go => GameObject.Destroy(go));
        _cachedList.Clear();
    }

    GameObject GetCachedGameObject()
    {
        foreach (GameObject go in _cachedList)
        {
            // A cell inactive in the hierarchy counts as free; cells hidden by Pop or Clear are
            // reused this way.
            if (!go.activeInHierarchy)
                return go;
        }
        return null;
    }
}
