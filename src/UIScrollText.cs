/*
 * Setting text replaces the label's text, then resets the scroll view so that the new text shows
 * from its start.
 */
using UnityEngine;

/// <summary>
/// 滚动视图里的文字，换文字时回到开头
/// </summary>
public class UIScrollText : MonoBehaviour
{
    public UILabel label;
    public UIScrollView scrollView;

    public string text
    {
        set
        {
            label.text = value;
            scrollView.ResetPosition();
        }
    }
}
