// Stand-in for NGUI: UIGrid and UITable, laying out their children on Reposition.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public delegate void OnReposition();
	public enum Arrangement { Horizontal, Vertical, CellSnap }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public OnReposition onReposition;
	public Comparison<Transform> onCustomSort;

	bool mReposition = false;

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	public List<Transform> GetChildList()
	{
		List<Transform> list = NGUIContainer.Children(transform, hideInactive);
		if (arrangement != Arrangement.CellSnap) NGUIContainer.Sort(list, (int)sorting, onCustomSort);
		return list;
	}

	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index < list.Count ? list[index] : null;
	}

	public int GetIndex(Transform trans) { return GetChildList().IndexOf(trans); }

	protected virtual void Start() { Reposition(); }

	protected virtual void Update() { if (mReposition) Reposition(); }

	public virtual void Reposition()
	{
		mReposition = false;
		List<Transform> list = GetChildList();
		int x = 0, y = 0, maxX = 0, maxY = 0;
		foreach (Transform t in list)
		{
			Vector3 pos = t.localPosition;
			if (arrangement == Arrangement.CellSnap)
			{
				if (cellWidth > 0) pos.x = Mathf.Round(pos.x / cellWidth) * cellWidth;
				if (cellHeight > 0) pos.y = Mathf.Round(pos.y / cellHeight) * cellHeight;
			}
			else pos = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, pos.z) : new Vector3(cellWidth * y, -cellHeight * x, pos.z);
			t.localPosition = pos;
			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		if (pivot != UIWidget.Pivot.TopLeft)
		{
			Vector2 po = NGUIMath.GetPivotOffset(pivot);
			int cols = arrangement == Arrangement.Horizontal ? maxX : maxY, rows = arrangement == Arrangement.Horizontal ? maxY : maxX;
			float fx = Mathf.Lerp(0f, cols * cellWidth, po.x), fy = Mathf.Lerp(-rows * cellHeight, 0f, po.y);
			foreach (Transform t in list) t.localPosition -= new Vector3(fx, fy, 0f);
		}
		if (onReposition != null) onReposition();
	}
}

public class UITable : UIWidgetContainer
{
	public delegate void OnReposition();
	public enum Direction { Down, Up }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public int columns = 0;
	public Direction direction = Direction.Down;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public bool hideInactive = true;
	public Vector2 padding = Vector2.zero;
	public OnReposition onReposition;
	public Comparison<Transform> onCustomSort;

	bool mReposition = false;

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	public List<Transform> GetChildList()
	{
		List<Transform> list = NGUIContainer.Children(transform, hideInactive);
		NGUIContainer.Sort(list, (int)sorting, onCustomSort);
		return list;
	}

	protected virtual void Start() { Reposition(); }

	protected virtual void Update() { if (mReposition) Reposition(); }

	/// <summary>Places the children in rows of `columns` cells (one row when 0), each column as wide as
	/// its widest child and each row as tall as its tallest, with padding around every cell.</summary>
	public virtual void Reposition()
	{
		mReposition = false;
		List<Transform> list = GetChildList();
		int perRow = columns > 0 ? columns : Mathf.Max(1, list.Count);
		int rowCount = (list.Count + perRow - 1) / perRow;
		Bounds[] bounds = new Bounds[list.Count];
		float[] colWidth = new float[perRow];
		float[] rowHeight = new float[rowCount];
		for (int i = 0; i < list.Count; ++i)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(list[i], !hideInactive);
			Vector3 s = list[i].localScale;
			b = new Bounds(Vector3.Scale(b.center, s), Vector3.Scale(b.size, s));
			bounds[i] = b;
			colWidth[i % perRow] = Mathf.Max(colWidth[i % perRow], b.size.x);
			rowHeight[i / perRow] = Mathf.Max(rowHeight[i / perRow], b.size.y);
		}
		float xOffset = 0f, yOffset = 0f;
		for (int i = 0; i < list.Count; ++i)
		{
			Bounds b = bounds[i];
			Vector3 pos = list[i].localPosition;
			pos.x = xOffset + padding.x - b.min.x;
			pos.y = direction == Direction.Down ? -yOffset - padding.y - b.max.y : yOffset + padding.y - b.min.y;
			list[i].localPosition = pos;
			xOffset += colWidth[i % perRow] + padding.x * 2f;
			if ((i + 1) % perRow == 0) { xOffset = 0f; yOffset += rowHeight[i / perRow] + padding.y * 2f; }
		}
		if (pivot != UIWidget.Pivot.TopLeft)
		{
			Vector2 po = NGUIMath.GetPivotOffset(pivot);
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform);
			float fx = Mathf.Lerp(0f, b.size.x, po.x), fy = Mathf.Lerp(-b.size.y, 0f, po.y);
			foreach (Transform t in list) t.localPosition -= new Vector3(fx, fy, 0f);
		}
		if (onReposition != null) onReposition();
	}
}

/// <summary>Child listing and sorting shared by UIGrid and UITable (same Sorting values).</summary>
static class NGUIContainer
{
	public static List<Transform> Children(Transform parent, bool hideInactive)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform t = parent.GetChild(i);
			if (!hideInactive || t.gameObject.activeInHierarchy) list.Add(t);
		}
		return list;
	}

	public static void Sort(List<Transform> list, int sorting, Comparison<Transform> custom)
	{
		// Names are compared ordinally here, so every capital letter sorts before every lowercase
		// one. NGUI's alphabetic sort uses string.Compare, which follows culture rules.
		if (sorting == 1) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == 2) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == 3) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		else if (sorting == 4 && custom != null) list.Sort(custom);
	}
}
