// Stand-in for NGUI: UIRect and UIWidget (size, depth, colour, pivot, anchors).
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }

	public UIRect parent { get { Transform t = transform.parent; return t == null ? null : NGUITools.FindInParents<UIRect>(t.gameObject); } }

	public abstract float alpha { get; set; }

	/// <summary>Corners of the rect in world space: bottom-left, top-left, top-right, bottom-right.</summary>
	public abstract Vector3[] worldCorners { get; }

	public bool isAnchored { get { return leftAnchor.target || rightAnchor.target || bottomAnchor.target || topAnchor.target; } }

	/// <summary>Anchor targets are read on each update, so there is nothing cached to reset.</summary>
	public void ResetAnchors() { }

	public void ResetAndUpdateAnchors() { UpdateAnchors(); }

	void UpdateAnchors() { if (isAnchored) OnAnchor(); }

	protected virtual void OnAnchor() { }

	protected virtual void Update() { UpdateAnchors(); }

	/// <summary>The target's sides (left, bottom, right, top) in the space of this rect's parent.</summary>
	protected Vector4 GetSides(Transform target)
	{
		UIRect rect = target.GetComponent<UIRect>();
		Vector3[] corners = rect != null ? rect.worldCorners : new Vector3[] { target.position, target.position, target.position, target.position };
		Transform p = transform.parent;
		Vector3 bl = p != null ? p.InverseTransformPoint(corners[0]) : corners[0];
		Vector3 tr = p != null ? p.InverseTransformPoint(corners[2]) : corners[2];
		return new Vector4(bl.x, bl.y, tr.x, tr.y);
	}
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
	public float aspectRatio = 1f;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public int width { get { return mWidth; } set { SetDimensions(value, mHeight); } }

	public int height { get { return mHeight; } set { SetDimensions(mWidth, value); } }

	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot == value) return;
			Vector3 before = worldCorners[0];
			mPivot = value;
			Vector3 after = worldCorners[0];
			Vector3 pos = transform.position;
			pos.x += before.x - after.x;
			pos.y += before.y - after.y;
			transform.position = pos;
		}
	}

	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

	/// <summary>
	/// This stub reads only this widget's own alpha and active state, whereas NGUI also counts the
	/// alpha of parent rects and whether the panel's clip region shows the widget.
	/// </summary>
	public bool isVisible { get { return enabled && gameObject.activeInHierarchy && mColor.a > 0.001f; } }

	/// <summary>Left, bottom, right and top edges in local space.</summary>
	public virtual Vector4 drawingDimensions
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight;
			return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
		}
	}

	Vector3[] localCorners
	{
		get
		{
			Vector4 d = drawingDimensions;
			return new Vector3[] { new Vector3(d.x, d.y), new Vector3(d.x, d.w), new Vector3(d.z, d.w), new Vector3(d.z, d.y) };
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			for (int i = 0; i < 4; ++i) c[i] = transform.TransformPoint(c[i]);
			return c;
		}
	}

	public void SetDimensions(int w, int h)
	{
		w = Mathf.Max(w, 2);
		h = Mathf.Max(h, 2);
		if (keepAspectRatio == AspectRatioSource.BasedOnWidth && w != mWidth) h = Mathf.RoundToInt(w / aspectRatio);
		else if (keepAspectRatio == AspectRatioSource.BasedOnHeight && h != mHeight) w = Mathf.RoundToInt(h * aspectRatio);
		mWidth = w;
		mHeight = h;
	}

	/// <summary>Places the widget so that its rect is (x, y, w, h) in its parent's space.</summary>
	public void SetRect(float x, float y, float w, float h)
	{
		Vector2 po = pivotOffset;
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.Floor(x + w * po.x + 0.5f);
		pos.y = Mathf.Floor(y + h * po.y + 0.5f);
		transform.localPosition = pos;
		SetDimensions(Mathf.FloorToInt(w + 0.5f), Mathf.FloorToInt(h + 0.5f));
	}

	protected override void OnAnchor()
	{
		Vector3 pos = transform.localPosition;
		Vector4 d = drawingDimensions;
		float left = pos.x + d.x, bottom = pos.y + d.y, right = pos.x + d.z, top = pos.y + d.w;
		if (leftAnchor.target) { Vector4 s = GetSides(leftAnchor.target); left = Mathf.Lerp(s.x, s.z, leftAnchor.relative) + leftAnchor.absolute; }
		if (rightAnchor.target) { Vector4 s = GetSides(rightAnchor.target); right = Mathf.Lerp(s.x, s.z, rightAnchor.relative) + rightAnchor.absolute; }
		if (bottomAnchor.target) { Vector4 s = GetSides(bottomAnchor.target); bottom = Mathf.Lerp(s.y, s.w, bottomAnchor.relative) + bottomAnchor.absolute; }
		if (topAnchor.target) { Vector4 s = GetSides(topAnchor.target); top = Mathf.Lerp(s.y, s.w, topAnchor.relative) + topAnchor.absolute; }
		SetRect(left, bottom, right - left, top - bottom);
	}

	public Bounds CalculateBounds()
	{
		Vector4 d = drawingDimensions;
		Bounds b = new Bounds(new Vector3(d.x, d.y), Vector3.zero);
		b.Encapsulate(new Vector3(d.z, d.w));
		return b;
	}

	/// <summary>Nothing is drawn, so there is no geometry to rebuild.</summary>
	public void MarkAsChanged() { }

	public virtual void MakePixelPerfect()
	{
		// This stub rounds only the position; NGUI's UIWidget also resets the x and y scale to
		// plus or minus one.
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
	}
}

public class UIWidgetContainer : MonoBehaviour { }
