// Stand-in for NGUI: NGUITools, NGUIMath and BetterList.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject("New Game Object");
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T AddMissingComponent<T>(this GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		return comp;
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
	}

	/// <summary>The first UI camera, then the main camera, that draws the layer.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (UICamera uc in UICamera.list)
		{
			Camera cam = uc != null ? uc.cachedCamera : null;
			if (cam != null && (cam.cullingMask & mask) != 0) return cam;
		}
		// Unlike NGUI, which goes on to try every other active camera, this stub gives null when
		// neither a UI camera nor the main camera draws the layer.
		Camera main = Camera.main;
		return main != null && (main.cullingMask & mask) != 0 ? main : null;
	}

	public static bool IsChild(Transform parent, Transform child)
	{
		if (parent == null || child == null) return false;
		for (; child != null; child = child.parent) if (child == parent) return true;
		return false;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static void DestroyImmediate(Object obj) { if (obj != null) Object.DestroyImmediate(obj); }

	public static void AddWidgetCollider(GameObject go) { AddWidgetCollider(go, false); }

	public static void AddWidgetCollider(GameObject go, bool considerInactive)
	{
		if (go == null) return;
		UpdateWidgetCollider(go.AddMissingComponent<BoxCollider>(), considerInactive);
	}

	public static void UpdateWidgetCollider(GameObject go)
	{
		if (go == null) return;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box != null) UpdateWidgetCollider(box, false);
	}

	/// <summary>Fits the box to the widget on its object, or else to the widgets below it.</summary>
	public static void UpdateWidgetCollider(BoxCollider box, bool considerInactive)
	{
		if (box == null) return;
		UIWidget w = box.GetComponent<UIWidget>();
		Bounds b = w != null ? w.CalculateBounds() : NGUIMath.CalculateRelativeWidgetBounds(box.transform, considerInactive);
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
	}
}

public static class NGUIMath
{
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}

	/// <summary>Fraction of the way to the target that a spring of this strength covers in deltaTime.</summary>
	public static float SpringLerp(float strength, float deltaTime)
	{
		// NGUI rounds deltaTime to whole milliseconds and lerps once per millisecond; this closed
		// form matches it for whole milliseconds but keeps fractions, e.g. strength 8, deltaTime
		// 0.0165: here 1 − 0.992^16.5 ≈ 0.124, in NGUI (16 steps) 1 − 0.992^16 ≈ 0.121.
		float ms = Mathf.Min(deltaTime, 1f) * 1000f;
		return 1f - Mathf.Pow(1f - Mathf.Min(0.001f * strength, 1f), ms);
	}

	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		return CalculateBounds(trans, false, null);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans, false); }

	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive) { return CalculateRelativeWidgetBounds(trans, trans, considerInactive); }

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content) { return CalculateRelativeWidgetBounds(relativeTo, content, false); }

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
	{
		return CalculateBounds(content, considerInactive, relativeTo);
	}

	/// <summary>Bounds of the widgets in content, in world space or in relativeTo's space.</summary>
	static Bounds CalculateBounds(Transform content, bool considerInactive, Transform relativeTo)
	{
		if (content == null) return new Bounds(Vector3.zero, Vector3.zero);
		bool found = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>(considerInactive))
		{
			if (!considerInactive && (!w.enabled || !w.gameObject.activeInHierarchy)) continue;
			foreach (Vector3 corner in w.worldCorners)
			{
				Vector3 v = relativeTo != null ? relativeTo.InverseTransformPoint(corner) : corner;
				if (found) b.Encapsulate(v);
				else { b = new Bounds(v, Vector3.zero); found = true; }
			}
		}
		return b;
	}

	public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		Vector2 offset = Vector2.zero;
		float contentX = maxRect.x - minRect.x, contentY = maxRect.y - minRect.y;
		float areaX = maxArea.x - minArea.x, areaY = maxArea.y - minArea.y;
		if (contentX > areaX) { float diff = contentX - areaX; minArea.x -= diff; maxArea.x += diff; }
		if (contentY > areaY) { float diff = contentY - areaY; minArea.y -= diff; maxArea.y += diff; }
		if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
		if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
		if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
		if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;
		return offset;
	}

	/// <summary>Places trans over where target is seen by its camera.</summary>
	public static void OverlayPosition(this Transform trans, Transform target)
	{
		Camera myCam = NGUITools.FindCameraForLayer(trans.gameObject.layer);
		Camera worldCam = NGUITools.FindCameraForLayer(target.gameObject.layer);
		if (myCam == null || worldCam == null) return;
		Vector3 pos = myCam.ViewportToWorldPoint(worldCam.WorldToViewportPoint(target.position));
		trans.localPosition = trans.parent != null ? trans.parent.InverseTransformPoint(pos) : pos;
	}
}

public class BetterList<T> : IEnumerable<T>
{
	/// <summary>
	/// Unlike NGUI's BetterList, whose buffer starts null, this one starts as an empty array and
	/// grows to 8 items, then doubles; only buffer[0..size) holds items.
	/// </summary>
	public T[] buffer = new T[0];
	public int size = 0;

	/// <summary>
	/// Read-only here, while NGUI's BetterList indexer can also set an item.
	/// </summary>
	public T this[int i] { get { return buffer[i]; } }

	public void Add(T item)
	{
		if (size == buffer.Length) System.Array.Resize(ref buffer, System.Math.Max(8, size * 2));
		buffer[size++] = item;
	}

	public IEnumerator<T> GetEnumerator() { for (int i = 0; i < size; ++i) yield return buffer[i]; }

	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
