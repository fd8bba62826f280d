/*
 * Tab-style toggle with grouping, a selected look and a vertical offset. Enabled instances
 * register in a static list, so Set can turn off other tabs of the same non-zero group when one
 * turns on. Before Start in play mode, Set only records startsActive; Start captures the normal
 * sprite names and then applies it. Turning on fires onChangeEvent, and also onClickChangeEvent
 * when a click caused it, with current pointing at this tab during the callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class TabButton : MonoBehaviour
{
    public static TabButton current;
    
    public EventDelegate.Callback onChangeEvent;
    [HideInInspector]
    public List<EventDelegate> onClickChangeEvent;
    public int id = 0;
    public UISprite bgSprite;
    public UISprite fgSprite;
    public UIWidget label;

    /// <summary>
    /// Whether the initial state is false or true.
    /// </summary>

    public bool startsActive = false;

    [HideInInspector]
    public int group = 0;

    public float offsetY = 8f;
    public Vector3 bgScale = Vector3.one;
    public Vector3 fgScale = Vector3.one;

    [HideInInspector]
    public string selectedBGSprite;
    [HideInInspector]
    public string selectedFGSprite;

    private Vector3 bgStartScale = Vector3.one;
    private Vector3 fgStartScale = Vector3.one;


    private bool _started = false;
    private bool _active = false;
    private string _normalBGSprite;
    private string _normalFGSprite;

    public static List<TabButton> list = new List<TabButton>();

    /// <summary>
    /// Returns the state of the active checkbox.
    /// </summary>

    public bool value { get { return _started ? _active : startsActive; } set { if (value || !_started) Set(value); } }

    /// <summary>
    /// Awake applies the same sprite fallbacks as Start before reading the start scales.
    /// </summary>
    private void Awake()
    {
        if (!bgSprite) bgSprite = GetComponent<UISprite>();
        if (!fgSprite) fgSprite = Assets.Core.Helper.DRAVEVANHelper.GetComponentInChildren<UISprite>(this.gameObject);
        // Start scales are captured here so that deactivating can restore them.
        bgStartScale = bgSprite.transform.localScale;
        fgStartScale = fgSprite.transform.localScale;
    }

    void Start()
    {
        if (!bgSprite) bgSprite = GetComponent<UISprite>();
        if (!fgSprite) fgSprite = Assets.Core.Helper.DRAVEVANHelper.GetComponentInChildren<UISprite>(this.gameObject);

        if (Application.isPlaying)
        {
            _normalBGSprite = bgSprite.spriteName;
            _normalFGSprite = fgSprite.spriteName;
            _started = true;
            Set(startsActive);
        }
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    /// <summary>
    /// Raised only for the duration of OnClick, so Set can tell clicks from code calls.
    /// </summary>
    bool _clicked = false;
    void OnClick()
    {
        _clicked = true;
        value = !value;
        _clicked = false;
    }


    public void Set(bool state)
    {
        if (!_started)
        {
            startsActive = state;
        }
        else if (_active != state)
        {
            _active = state;

            // Here value returns _active, which was just set to state.
            if (value)
            {
                // Make sure that only one toggle is active within the group
                if (group != 0)
                {
                    list.ForEach(delegate(TabButton tab)
                    {
                        if (tab != this && tab.group == group)
                        {
                            tab.Set(false);
                        }
                    });
                }

                current = this;

                if (onChangeEvent != null) onChangeEvent();

                if (_clicked)
                    EventDelegate.Execute(onClickChangeEvent);

                current = null;

                bgSprite.spriteName = selectedBGSprite;
                fgSprite.spriteName = selectedFGSprite;
            }
            else
            {
                bgSprite.spriteName = _normalBGSprite;
                fgSprite.spriteName = _normalFGSprite;
            }

            bgSprite.MakePixelPerfect();
            fgSprite.MakePixelPerfect();

            if (state)
            {
                bgSprite.transform.localScale = bgScale;
                fgSprite.transform.localScale = fgScale;
            }
            else
            {
                bgSprite.transform.localScale = bgStartScale;
                fgSprite.transform.localScale = fgStartScale;
            }
        }

        // Runs on every call, even when the state did not change: with offsetY 8 an active tab
        // sits at y 8 and an inactive one at 0, while offsetY 0 leaves y as it is.
        Vector3 tmpPos = transform.localPosition;
        if (offsetY != 0f)
        {
            tmpPos.y = _active ? offsetY : 0f;
        }
        transform.localPosition = tmpPos;

        // The label is enabled only while the requested state is on.
        if (label != null && label.enabled != state)
        {
            label.enabled = state;
        }
    }
}
