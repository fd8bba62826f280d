// Stand-in for NGUI: buttons, event listeners, toggles, input, progress bars and UICamera.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
	[SerializeField, HideInInspector] GameObject mTweenTarget;

	/// <summary>The object whose sprite shows the state: this one unless set.</summary>
	public GameObject tweenTarget
	{
		get { if (mTweenTarget == null) mTweenTarget = gameObject; return mTweenTarget; }
		set { mTweenTarget = value; }
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] string mNormalSprite;

	/// <summary>Enabled, with its collider (if it has one) on.</summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
		}
	}

	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sp = tweenTarget.GetComponent<UISprite>();
			if (sp != null) sp.spriteName = value;
		}
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	/// <summary>
	/// Only click and drag callbacks exist here. NGUI's UIEventListener also offers press, hover,
	/// select, scroll, drop and key delegates, among others.
	/// </summary>
	public VoidDelegate onClick;
	public VoidDelegate onDragStart;
	public VectorDelegate onDrag;
	public VoidDelegate onDragEnd;

	protected void OnClick() { if (onClick != null) onClick(gameObject); }
	protected void OnDragStart() { if (onDragStart != null) onDragStart(gameObject); }
	protected void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
	protected void OnDragEnd() { if (onDragEnd != null) onDragEnd(gameObject); }

	public static UIEventListener Get(GameObject go) { return go.AddMissingComponent<UIEventListener>(); }
}

public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	protected void OnClick()
	{
		if (current != null) return;
		current = this;
		EventDelegate.Execute(onClick);
		current = null;
	}
}

public class UIToggle : UIWidgetContainer
{
	public static List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;

	public int group = 0;
	public bool optionCanBeNone = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] bool startsActive = false;

	bool mIsActive = true;
	bool mStarted = false;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone) Set(value);
		}
	}

	protected void OnEnable() { list.Add(this); }
	protected void OnDisable() { list.Remove(this); }

	protected void Start()
	{
		mStarted = true;
		mIsActive = !startsActive;
		Set(startsActive);
	}

	protected void OnClick() { if (enabled) value = !value; }

	/// <summary>Sets the state; switching on turns off the others of the group; calls onChange.</summary>
	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (state && group != 0)
			foreach (UIToggle t in list.ToArray())
				if (t != this && t.group == group) t.Set(false);
		mIsActive = state;
		UIToggle before = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = before;
	}
}

public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
	public List<GameObject> deactivate = new List<GameObject>();

	protected void Awake()
	{
		UIToggle toggle = GetComponent<UIToggle>();
		if (toggle != null) EventDelegate.Add(toggle.onChange, Toggle);
	}

	public void Toggle()
	{
		bool val = UIToggle.current.value;
		foreach (GameObject go in activate) if (go != null) go.SetActive(val);
		foreach (GameObject go in deactivate) if (go != null) go.SetActive(!val);
	}
}

public class UIInput : MonoBehaviour
{
	public static UIInput current;
	public static UIInput selection;

	public UILabel label;
	public int characterLimit = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	[SerializeField] protected string mValue = "";
	[SerializeField] protected string mDefaultText = "";
	protected int mSelectionStart = 0;
	protected int mSelectionEnd = 0;

	public string defaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value; UpdateLabel(); }
	}

	/// <summary>The text, cut to characterLimit; a change is shown on the label and calls onChange.</summary>
	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
			if (mValue == value) return;
			mValue = value;
			mSelectionStart = mSelectionEnd = Mathf.Min(mSelectionEnd, value.Length);
			UpdateLabel();
			UIInput before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value) selection = this;
			else if (selection == this) selection = null;
		}
	}

	public int selectionStart { get { return mSelectionStart; } set { mSelectionStart = Mathf.Clamp(value, 0, mValue.Length); } }
	public int selectionEnd { get { return mSelectionEnd; } set { mSelectionEnd = Mathf.Clamp(value, 0, mValue.Length); } }

	/// <summary>
	/// This stub reads no keyboard input, so the value changes only when set from code. NGUI's
	/// UIInput takes typed text while it is selected.
	/// </summary>
	protected void Start() { UpdateLabel(); }

	/// <summary>The Enter key: calls onSubmit while the input is enabled and active.</summary>
	public void Submit()
	{
		if (!enabled || !gameObject.activeInHierarchy || current != null) return;
		current = this;
		EventDelegate.Execute(onSubmit);
		current = null;
	}

	public void UpdateLabel()
	{
		if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}
}

public class UIProgressBar : UIWidgetContainer
{
	public static UIProgressBar current;

	public int numberOfSteps = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField, HideInInspector] protected UIWidget mFG;
	[SerializeField] protected float mValue = 1f;

	/// <summary>A bar set up by no prefab gets a filled sprite child.</summary>
	public UIWidget foregroundWidget
	{
		get
		{
			// When no widget is set, this stub creates, caches and returns a filled sprite child.
			// NGUI's getter only returns the stored widget, which can be null.
			if (mFG == null)
			{
				UISprite sp = NGUITools.AddChild(gameObject).AddComponent<UISprite>();
				sp.name = "Foreground";
				sp.type = UIBasicSprite.Type.Filled;
				mFG = sp;
				ForceUpdate();
			}
			return mFG;
		}
		set { mFG = value; }
	}

	/// <summary>0..1, in numberOfSteps steps when there are more than one; a change calls onChange.</summary>
	public float value
	{
		get { return numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue; }
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			if (before == this.value) return;
			ForceUpdate();
			if (current == null && gameObject.activeInHierarchy)
			{
				current = this;
				EventDelegate.Execute(onChange);
				current = null;
			}
		}
	}

	protected void Start() { ForceUpdate(); }

	public void ForceUpdate()
	{
		UIBasicSprite sp = mFG as UIBasicSprite;
		// Only a filled sprite foreground is updated here. NGUI's ForceUpdate also resizes other
		// kinds of foreground widget and moves the thumb.
		if (sp != null && sp.type == UIBasicSprite.Type.Filled) sp.fillAmount = value;
	}
}

/// <summary>
/// Nothing here reacts to input. NGUI's UISlider changes its value when its background or thumb is
/// pressed or dragged.
/// </summary>
public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider { }

public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Touch, Controller }
	public enum ClickNotification { None, Always, BasedOnDelta }

	public class MouseOrTouch
	{
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public static List<UICamera> list = new List<UICamera>();
	public static ControlScheme currentScheme = ControlScheme.Touch;
	public static Vector3 lastWorldPosition = Vector3.zero;
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static VoidDelegate onClick;
	public static BoolDelegate onPress;

	static GameObject mHover;

	public static GameObject hoveredObject { get { return mHover; } set { mHover = value; } }

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	protected void OnEnable() { list.Add(this); }
	protected void OnDisable() { list.Remove(this); }

	/// <summary>Nothing is hit: the stand-in has no colliders to cast against.</summary>
	public static bool Raycast(Vector3 inPos)
	{
		// Always clears the hovered object and reports no hit, whatever the position. NGUI's
		// UICamera.Raycast instead casts from its cameras against colliders and sets the hovered
		// object to what it hits.
		mHover = null;
		return false;
	}
}
