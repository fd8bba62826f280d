/*
 * Keeps a number of ItemPrefab clones as children laid out on a grid: Reset adds or removes
 * children at the end until the child count equals ItemCount, and AddItem places each new clone by
 * its index.
 */
using UnityEngine;
using Assets.GameLogic.Data;

public class UIItemGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }
    public GameObject ItemPrefab;
    public int MaxColumns;
    public int MaxRows;
    public int ItemSizeX;
    public int ItemSizeY;
    public int ItemCount;
    public Arrangement ItemArrangement;

    public void SetCount(int count)
    {
        ItemCount = count;
        Reset();
    }

    public int MaxCount
    {
        get
        {
            return MaxColumns * MaxRows;
        }
    }

    public GameObject GetItem(int index)
    {
        if (index >= 0 && index < transform.GetChildCount())
            return transform.GetChild(index).gameObject;
        return null;
    }

    public void Reset()
    {
        // Growing places each clone by the child count before it is added; shrinking uses
        // DestroyImmediate so childCount drops at once and the loop ends.
        while (transform.childCount < ItemCount)
        {
            AddItem();
        }
        while (ItemCount < transform.childCount)
        {
            RemoveItem();
        }
    }

    void RemoveItem()
    {
        GameObject go = transform.GetChild(transform.childCount - 1).gameObject;
        DestroyImmediate(go);
    }

    void AddItem()
    {
        int x, y;
        
        // Horizontal fills rows of MaxColumns, others fill columns of MaxRows, and the divisor in
        // use must be nonzero. Example: horizontal with MaxColumns 4, the seventh clone
        // (childCount 6) gets y 1 and x 2, placed at (2 * ItemSizeX, -ItemSizeY).
        switch (ItemArrangement)
        {
            case Arrangement.Horizontal:
                {
                    y = transform.childCount / MaxColumns;
                    x = transform.childCount - y * MaxColumns;
                    break;
                }
            default:
                {
                    x = transform.childCount / MaxRows;
                    y = transform.childCount - x * MaxRows;
                    break;
                }
        }
        
        GameObject go = NGUITools.AddChild(this.gameObject, ItemPrefab);
        Vector3 pos = go.transform.localPosition;
        pos.x = x * ItemSizeX;
        pos.y = -1 * y * ItemSizeY;
        pos.z = 0;
        go.transform.localPosition = pos;
        go.transform.localScale = Vector3.one;
    }
}
