// Stand-in for NGUI: UIScrollView, UIDragScrollView, SpringPanel, UICenterOnChild and UIWrapContent.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum DragEffect { None, Momentum, MomentumAndSpring }

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;

	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public OnDragNotification onStoppedMoving;

	UIPanel mPanel;
	bool mIgnoreCallbacks;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = gameObject.AddMissingComponent<UIPanel>();
			return mPanel;
		}
	}

	public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); } }
	public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); } }

	/// <summary>Bounds of the content in the scroll view's space.</summary>
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	/// <summary>Bounds are measured on each read, so there is nothing to drop.</summary>
	public void InvalidateBounds() { }

	protected void Start()
	{
		if (horizontalScrollBar != null) EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
		if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
		UpdateScrollbars(true);
	}

	void OnScrollBar()
	{
		if (mIgnoreCallbacks) return;
		mIgnoreCallbacks = true;
		float x = horizontalScrollBar != null ? horizontalScrollBar.value : 0f;
		float y = verticalScrollBar != null ? verticalScrollBar.value : 0f;
		SetDragAmount(x, y, false);
		mIgnoreCallbacks = false;
	}

	public void ResetPosition()
	{
		if (!gameObject.activeInHierarchy) return;
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
	}

	/// <summary>Scrolls so that the clip region lies at x (left to right) and y (top to bottom) of the content.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		Vector4 clip = panel.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		float left = b.min.x + hx, right = b.max.x - hx, bottom = b.min.y + hy, top = b.max.y - hy;
		if (panel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= panel.clipSoftness.x; right += panel.clipSoftness.x;
			bottom -= panel.clipSoftness.y; top += panel.clipSoftness.y;
		}
		float ox = Mathf.Lerp(left, right, x), oy = Mathf.Lerp(top, bottom, y);
		Vector3 delta = new Vector3(canMoveHorizontally ? clip.x - ox : 0f, canMoveVertically ? clip.y - oy : 0f, 0f);
		MoveRelative(delta);
		if (updateScrollbars) UpdateScrollbars(false);
	}

	/// <summary>Moves the content; the clip region stays where it is on screen.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector2 co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
		UpdateScrollbars(false);
	}

	public void UpdateScrollbars(bool recalculateBounds)
	{
		if (mIgnoreCallbacks || (horizontalScrollBar == null && verticalScrollBar == null)) return;
		Bounds b = bounds;
		Vector4 clip = panel.finalClipRegion;
		float left = b.min.x + clip.z * 0.5f, right = b.max.x - clip.z * 0.5f;
		float bottom = b.min.y + clip.w * 0.5f, top = b.max.y - clip.w * 0.5f;
		mIgnoreCallbacks = true;
		if (horizontalScrollBar != null && right > left) horizontalScrollBar.value = (clip.x - left) / (right - left);
		if (verticalScrollBar != null && top > bottom) verticalScrollBar.value = (top - clip.y) / (top - bottom);
		mIgnoreCallbacks = false;
	}

	public bool RestrictWithinBounds(bool instant)
	{
		Bounds b = bounds;
		Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
		if (!canMoveHorizontally) constraint.x = 0f;
		if (!canMoveVertically) constraint.y = 0f;
		if (constraint.sqrMagnitude <= 0.1f) return false;
		if (!instant && dragEffect == DragEffect.MomentumAndSpring)
		{
			Vector3 pos = transform.localPosition + constraint;
			SpringPanel.Begin(gameObject, new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z), 8f);
		}
		else MoveRelative(constraint);
		return true;
	}

	public void DragStart() { if (onDragStarted != null) onDragStarted(); }

	/// <summary>
	/// In this stub a drag moves the content by the whole delta on each axis that can move, and
	/// nothing keeps moving after release. NGUI instead scales Custom movement by customMovement
	/// and lets momentum carry the content on unless dragEffect is None.
	/// </summary>
	public void Drag(Vector2 delta)
	{
		MoveRelative(new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f));
	}

	public void DragEnd()
	{
		if (onDragFinished != null) onDragFinished();
		if (!(restrictWithinPanel && RestrictWithinBounds(false)) && onStoppedMoving != null) onStoppedMoving();
	}
}

public class UIDragScrollView : MonoBehaviour
{
	[SerializeField, HideInInspector] UIScrollView mScroll;

	/// <summary>The scroll view this drags: the one above it unless set.</summary>
	public UIScrollView scrollView
	{
		get { if (mScroll == null) mScroll = NGUITools.FindInParents<UIScrollView>(gameObject); return mScroll; }
		set { mScroll = value; }
	}

	/// <summary>
	/// This stub passes on only drag start, drag and drag end, whereas NGUI's UIDragScrollView also
	/// forwards presses and scroll-wheel input to the scroll view.
	/// </summary>
	protected void OnDragStart() { if (scrollView != null) scrollView.DragStart(); }
	protected void OnDrag(Vector2 delta) { if (scrollView != null) scrollView.Drag(delta); }
	protected void OnDragEnd() { if (scrollView != null) scrollView.DragEnd(); }
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	/// <summary>Springs the panel on go to a local position, moving its clip region along.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.AddMissingComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	protected void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, NGUIMath.SpringLerp(strength, Time.unscaledDeltaTime));
		bool done = (target - after).sqrMagnitude < 0.01f;
		if (done) after = target;
		UIScrollView sv = GetComponent<UIScrollView>();
		if (sv != null) sv.MoveRelative(after - before);
		else transform.localPosition = after;
		if (!done) return;
		enabled = false;
		if (onFinished != null) onFinished();
		if (sv != null && sv.onStoppedMoving != null) sv.onStoppedMoving();
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;

	GameObject mCenteredObject;
	UIScrollView mScrollView;

	public GameObject centeredObject { get { return mCenteredObject; } }

	protected void Start() { Recenter(); }

	/// <summary>Centres the active child nearest to the middle of the scroll view's panel.</summary>
	public void Recenter()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv == null) return;
		if (mScrollView != sv)
		{
			mScrollView = sv;
			sv.onDragFinished += () => { if (enabled) Recenter(); };
		}
		Vector3[] corners = sv.panel.worldCorners;
		Vector3 center = (corners[0] + corners[2]) * 0.5f;
		Transform closest = null;
		float min = float.MaxValue;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (t.position - center).sqrMagnitude;
			if (d < min) { min = d; closest = t; }
		}
		if (closest != null) CenterOn(closest);
	}

	public void CenterOn(Transform target)
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv == null || target == null) return;
		Transform pt = sv.transform;
		Vector3[] corners = sv.panel.worldCorners;
		Vector3 offset = pt.InverseTransformPoint(target.position) - pt.InverseTransformPoint((corners[0] + corners[2]) * 0.5f);
		if (!sv.canMoveHorizontally) offset.x = 0f;
		if (!sv.canMoveVertically) offset.y = 0f;
		offset.z = 0f;
		mCenteredObject = target.gameObject;
		SpringPanel.Begin(sv.gameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
	}
}

public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;
	public OnInitializeItem onInitializeItem;

	/// <summary>Lines the children up in the scroll direction, itemSize apart, and initializes each.</summary>
	public void SortBasedOnScrollMovement()
	{
		// The children are laid out once per call. This stub never moves items from one end of the
		// list to the other as the panel scrolls, which NGUI's UIWrapContent does, so here
		// onInitializeItem runs only from this method.
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv == null) return;
		bool horizontal = sv.movement == UIScrollView.Movement.Horizontal;
		List<Transform> children = new List<Transform>();
		foreach (Transform t in transform) if (t.gameObject.activeInHierarchy) children.Add(t);
		if (horizontal) children.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else children.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		for (int i = 0; i < children.Count; ++i)
		{
			Transform t = children[i];
			t.localPosition = horizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			if (onInitializeItem != null)
				onInitializeItem(t.gameObject, i, horizontal ? Mathf.RoundToInt(t.localPosition.x / itemSize) : Mathf.RoundToInt(t.localPosition.y / itemSize));
		}
	}
}
