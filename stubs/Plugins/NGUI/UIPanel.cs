// Stand-in for NGUI: UIPanel, UIDrawCall.Clipping and UIRoot.
using System.Collections.Generic;
using UnityEngine;

public static class UIDrawCall
{
	public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
}

public class UIPanel : UIRect
{
	public delegate void OnClippingMoved(UIPanel panel);

	public OnClippingMoved onClipMove;

	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
	public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

	bool clips { get { return mClipping != UIDrawCall.Clipping.None; } }

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset == value) return;
			mClipOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	/// <summary>Centre and size of the visible area in the panel's space: the clip region, or the screen.</summary>
	public Vector4 finalClipRegion
	{
		get
		{
			if (clips) return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
			Vector2 size = GetViewSize();
			return new Vector4(0f, 0f, size.x, size.y);
		}
	}

	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }

	public Vector2 GetViewSize()
	{
		if (clips) return new Vector2(mClipRange.z, mClipRange.w);
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		float h = root != null ? root.activeHeight : Screen.height;
		return new Vector2(h * Screen.width / Screen.height, h);
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - 0.5f * cr.z, y0 = cr.y - 0.5f * cr.w, x1 = x0 + cr.z, y1 = y0 + cr.w;
			Transform t = transform;
			return new Vector3[] { t.TransformPoint(new Vector3(x0, y0)), t.TransformPoint(new Vector3(x0, y1)), t.TransformPoint(new Vector3(x1, y1)), t.TransformPoint(new Vector3(x1, y0)) };
		}
	}

	/// <summary>Sets the clip region's centre and size.</summary>
	public void SetRect(float x, float y, float width, float height)
	{
		mClipRange = new Vector4(Mathf.Floor(x + 0.5f), Mathf.Floor(y + 0.5f), Mathf.Max(2, Mathf.FloorToInt(width + 0.5f)), Mathf.Max(2, Mathf.FloorToInt(height + 0.5f)));
	}

	/// <summary>Nothing is drawn, so there is no geometry to rebuild.</summary>
	public void SetDirty() { }

	public bool IsVisible(Vector3 worldPos)
	{
		if (mAlpha < 0.001f) return false;
		if (!clips || mClipping == UIDrawCall.Clipping.ConstrainButDontClip) return true;
		Vector3 pos = transform.InverseTransformPoint(worldPos);
		Vector4 cr = finalClipRegion;
		return Mathf.Abs(pos.x - cr.x) <= 0.5f * cr.z && Mathf.Abs(pos.y - cr.y) <= 0.5f * cr.w;
	}

	public bool IsVisible(UIWidget w)
	{
		if (mAlpha < 0.001f || !w.isVisible) return false;
		if (!clips || mClipping == UIDrawCall.Clipping.ConstrainButDontClip) return true;
		Vector4 cr = finalClipRegion;
		float minX = float.MaxValue, maxX = float.MinValue, minY = float.MaxValue, maxY = float.MinValue;
		foreach (Vector3 c in w.worldCorners)
		{
			Vector3 p = transform.InverseTransformPoint(c);
			minX = Mathf.Min(minX, p.x); maxX = Mathf.Max(maxX, p.x); minY = Mathf.Min(minY, p.y); maxY = Mathf.Max(maxY, p.y);
		}
		return maxX >= cr.x - 0.5f * cr.z && minX <= cr.x + 0.5f * cr.z && maxY >= cr.y - 0.5f * cr.w && minY <= cr.y + 0.5f * cr.w;
	}

	/// <summary>How far content spanning min..max must move to lie within the visible area.</summary>
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		Vector2 minArea = new Vector2(cr.x - 0.5f * cr.z, cr.y - 0.5f * cr.w);
		Vector2 maxArea = new Vector2(cr.x + 0.5f * cr.z, cr.y + 0.5f * cr.w);
		if (mClipping == UIDrawCall.Clipping.SoftClip) { minArea += mClipSoftness; maxArea -= mClipSoftness; }
		return NGUIMath.ConstrainRect(min, max, minArea, maxArea);
	}
}

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	public int manualWidth = 1280;
	public int manualHeight = 720;
	public bool fitWidth = false;

	/// <summary>Height of the screen in UI units: the manual height, taller when the screen is
	/// narrower than the manual size and the width must fit.</summary>
	public int activeHeight
	{
		get
		{
			// Only fitWidth is honoured here. NGUI's UIRoot also has a scaling style and a
			// fitHeight setting that change the active height.
			if (fitWidth && Screen.width * manualHeight < manualWidth * Screen.height)
				return Mathf.RoundToInt((float)manualWidth * Screen.height / Screen.width);
			return manualHeight;
		}
	}

	protected void OnEnable() { list.Add(this); }
	protected void OnDisable() { list.Remove(this); }
	protected void Start() { Update(); }

	/// <summary>Scales the root so that a camera of orthographic size 1 sees activeHeight units.</summary>
	protected void Update()
	{
		float size = 2f / activeHeight;
		transform.localScale = new Vector3(size, size, size);
	}
}
