/*
 * Maps the slider's 0..1 value onto whole steps. The buttons move one step through SetValue, and
 * slider changes reach onValueChange through the handler added in Awake.
 */
using System;
using UnityEngine;

/// <summary>
/// 带 -/+ 按钮的滑动条，数值为 0..steps 的整数
/// </summary>
public class UISliderWithButton : MonoBehaviour
{
    public UISlider slider;
    public Action onValueChange;

    private int _steps;

    public int steps
    {
        get { return _steps; }
        set
        {
            _steps = value;
            // numberOfSteps counts positions including both ends, so steps 4 gives the five
            // positions 0, 0.25, 0.5, 0.75 and 1.
            slider.numberOfSteps = value + 1;
        }
    }

    public int value
    {
        // A slider value of 0.75 with steps 4 gives 3.
        get { return Mathf.RoundToInt(slider.value * _steps); }
    }

    void Awake()
    {
        EventDelegate.Add(slider.onChange, OnSliderChange);
    }

    void OnSliderChange()
    {
        if (onValueChange != null)
        {
            onValueChange();
        }
    }

    // -按钮
    public void OnSub()
    {
        SetValue(value - 1);
    }

    // +按钮
    public void OnAdd()
    {
        SetValue(value + 1);
    }

    void SetValue(int v)
    {
        if (_steps > 0)
        {
            // The check avoids a division by zero. With steps 4, a request for 5 clamps to 4 and
            // sets the slider to 1.
            slider.value = (float)Mathf.Clamp(v, 0, _steps) / _steps;
        }
    }
}
