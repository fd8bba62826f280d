/*
 * Measures how much wider this object's widget is than the referenced widget in Awake, then
 * restores that gap in Start.
 */
using UnityEngine;

public class AlignWidget : MonoBehaviour {
    public UIWidget widget;

    UIWidget m_widget;
    int _offset;
    void Awake()
    {
        m_widget = GetComponent<UIWidget>();
        _offset = m_widget.width - widget.width;
        
    }

    void Start()
    {
        m_widget.width = widget.width + _offset;
    }
}
