// Stand-in for the HUDText add-on: HUDText and UIFollowTarget, with the project's additions
// (UIFollowTarget.offset, boundOffset, ResetCamera(), a public Update(); HUDText.Add(object)).
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	class Entry
	{
		public float age;
		public float stay;
		public UILabel label;
	}

	/// <summary>Seconds an entry rises and fades after its stay.</summary>
	const float FadeTime = 3f;

	public int fontSize = 20;

	List<Entry> mList = new List<Entry>();

	public void Add(object obj) { Add(obj, Color.white, 0f); }

	/// <summary>Shows the text (or number) of obj in a new label above the earlier ones.</summary>
	public void Add(object obj, Color c, float stayDuration)
	{
		if (!enabled || obj == null) return;
		UILabel label = NGUITools.AddChild(gameObject).AddComponent<UILabel>();
		label.name = "HUDText";
		label.fontSize = fontSize;
		label.overflowMethod = UILabel.Overflow.ResizeFreely;
		label.text = obj is float f ? Mathf.RoundToInt(f).ToString() : obj.ToString();
		label.color = c;
		mList.Add(new Entry { stay = stayDuration, label = label });
	}

	protected void OnDisable()
	{
		foreach (Entry e in mList) if (e.label != null) Destroy(e.label.gameObject);
		mList.Clear();
	}

	/// <summary>Entries rise and fade after their stay and are dropped at the end.</summary>
	protected void Update()
	{
		for (int i = mList.Count - 1; i >= 0; --i)
		{
			Entry e = mList[i];
			e.age += Time.unscaledDeltaTime;
			float t = Mathf.Clamp01((e.age - e.stay) / FadeTime);
			if (e.label == null || t >= 1f)
			{
				if (e.label != null) Destroy(e.label.gameObject);
				mList.RemoveAt(i);
				continue;
			}
			e.label.alpha = 1f - t;
			e.label.transform.localPosition = new Vector3(0f, 40f * t + (mList.Count - 1 - i) * fontSize, 0f);
		}
	}
}

public class UIFollowTarget : MonoBehaviour
{
	[HideInInspector] public Transform target;
	[HideInInspector] public Camera gameCamera;
	[HideInInspector] public Camera uiCamera;
	public bool disableIfInvisible = true;
	/// <summary>Added to the UI position, in UI units.</summary>
	public Vector3 offset = Vector3.zero;
	/// <summary>Widens (or, below 0, narrows) the viewport area in which the target counts as visible.</summary>
	public float boundOffset = 0f;

	bool mIsVisible = true;

	public void ResetCamera()
	{
		if (target != null) gameCamera = NGUITools.FindCameraForLayer(target.gameObject.layer);
		uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
	}

	/// <summary>Places this object over the target as its camera sees it, and shows its children
	/// only while the target is visible.</summary>
	public void Update()
	{
		if (target == null) return;
		if (gameCamera == null || uiCamera == null) ResetCamera();
		if (gameCamera == null || uiCamera == null) return;
		Vector3 pos = gameCamera.WorldToViewportPoint(target.position);
		bool isVisible = (gameCamera.orthographic || pos.z > 0f) && (!disableIfInvisible ||
			(pos.x > -boundOffset && pos.x < 1f + boundOffset && pos.y > -boundOffset && pos.y < 1f + boundOffset));
		if (mIsVisible != isVisible)
		{
			mIsVisible = isVisible;
			foreach (Transform child in transform) child.gameObject.SetActive(isVisible);
		}
		if (!isVisible) return;
		transform.position = uiCamera.ViewportToWorldPoint(pos);
		Vector3 local = transform.localPosition + offset;
		transform.localPosition = new Vector3(Mathf.Floor(local.x), Mathf.Floor(local.y), 0f);
	}
}
