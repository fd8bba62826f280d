/*
 * Base cell for clickable icons. NGUI's OnClick message selects the cell when it is selectable.
 * When it is clickable, the click also calls onCellClickEvent and sends OnCellClicked to
 * EventReceiver. A single static SelectedCell is shared by every instance, so selecting one cell
 * deselects the one before it. Long-press listeners are combined into one multicast delegate: the
 * first listener adds a UILongPressEventTrigger and hooks OnLongPress, and removing the last one
 * unhooks it. Show turns all child widgets and the collider on or off.
 */
using UnityEngine;
using System;

public class IconCell : UIWidgetContainer {


    public UISprite BGSprite;
    public UISprite HLightSprite;
    public UISprite QualitySprite;
    public UISprite IconSprite;
    public UILabel CountLabel;
    public UI2DSprite MonsterIconSprite;
    public GameObject EventReceiver;

    public Action<IconCell> onCellClickEvent;
    Action<IconCell> _onLongPressEvent;
    bool _longPressed;
    bool _longPressEventHandle;

    bool _clickable = true;

    public int Index { get; set; }

    /// <summary>
    /// Visibility is read from IconSprite alone, so a cell without one always counts as hidden.
    /// </summary>
    public virtual bool shown
    {
        get
        {
            if (IconSprite == null)
                return false;
            return IconSprite.enabled;
        }
    }

    /// <summary>
    /// Static, so at most one cell across all instances holds the selection.
    /// </summary>
    public static IconCell SelectedCell { get; private set; }

    public virtual IconCell selectedCell
    {
        get
        {
            return IconCell.SelectedCell;
        }
        set
        {
            SelectedCell = value;
        }
    }

    //可以被选择
    public virtual bool selectable
    {
        get;
        set;
    }

    public virtual bool clickable
    {
        get
        {
            return _clickable;
        }
        set
        {

            _clickable = value;
        }
    }

    /// <summary>
    /// Assigning replaces every listener added before.
    /// </summary>
    public Action<IconCell> onLongPressEvent
    {
        // Removing the stored combined delegate clears every listener and unhooks the trigger.
        // Adding the new value then hooks it again.
        set
        {
            if (_onLongPressEvent != null)
            {
                RemoveLongPressEventListener(_onLongPressEvent);
            }
            if (value != null)
            {
                AddLongPressEventListener(value);
            }
        }
    }

    public void AddLongPressEventListener(Action<IconCell> callBack)
    {
        _onLongPressEvent += callBack;


        // The flag makes sure OnLongPress is hooked onto the trigger only once, however many
        // listeners are added.
        if (!_longPressEventHandle)
        {
            _longPressEventHandle = true;
            UILongPressEventTrigger trigger = this.gameObject.AddMissingComponent<UILongPressEventTrigger>();
            trigger.onLongPressEvent += OnLongPress;
        }
            
    }

    public void RemoveLongPressEventListener(Action<IconCell> callBack)
    {
        _onLongPressEvent -= callBack;
        if (_onLongPressEvent == null)
        {
            UILongPressEventTrigger trigger = this.GetComponent<UILongPressEventTrigger>();
            if (trigger)
            {
                trigger.onLongPressEvent -= OnLongPress;
            }
            _longPressEventHandle = false;
        }
    }

    protected virtual void OnLongPress()
    {
        if (_onLongPressEvent != null)
        {
            if (selectable)
            {
                Select(true);
            }
            _onLongPressEvent(this);
           
            _longPressed = true;
        }
    }

    public virtual void Select(bool selected)
    {


        if (selected)
        {
            // The previous holder is deselected first so that its highlight goes off.
            if (selectedCell != this && selectedCell)
            {
                selectedCell.Select(false);
            }

            selectedCell = this;
        }
        else
        {
            // Deselecting a cell that is not the current holder leaves the shared selection
            // unchanged.
            if (selectedCell == this)
            {
                selectedCell = null;
            }
        }

        if (HLightSprite)
        {
            HLightSprite.enabled = selected;
        }

    }

    protected virtual void OnCellClick()
    {
        if (onCellClickEvent != null)
        {
            onCellClickEvent(this);
        }
        if (EventReceiver)
        {

            EventReceiver.SendMessage("OnCellClicked", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnClick()
    {
        if (selectable)
        {
            Select(true);
        }

        if (clickable)
        {
            OnCellClick();
        }
    }

    public virtual void Show(bool show)
    {
        if (shown == show)
        {
            // When visibility is already correct, only the collider is brought in line.
            if (collider)
            {
                collider.enabled = show;
            }
            return;
        }

        // This covers every widget under the cell, the background included.
        Array.ForEach(GetComponentsInChildren<UIWidget>(), (widget) => { widget.enabled = show; });

        if (BGSprite != null)
        {
            // The background is switched back on even when hiding, so hidden cells still show an
            // empty frame.
            BGSprite.enabled = true;
            if (BGSprite.transform.childCount != 0)
            {
                BGSprite.transform.GetChild(0).GetComponent<UISprite>().enabled = true;
            }
        }

        if (collider)
        {
            collider.enabled = show;
        }

        if (show && HLightSprite)
        {
            // A reshown cell is highlighted only if it is still the shared selection.
            HLightSprite.enabled = selectedCell == this;
        }

        if ((selectable) && (!show))
        {
            Select(false);
        }
    }
}
