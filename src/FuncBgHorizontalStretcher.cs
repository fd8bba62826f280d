/*
 * On Awake, fits horizontal layout pieces to the rounded full-screen width from the helper. The
 * wrap item size becomes width minus 2 and the drag collider width plus 20. Each listed widget
 * gets the width itself; a width of 1136 gives 1134 and 1156.
 */
using UnityEngine;
using Assets.Core.Helper;

public class FuncBgHorizontalStretcher : MonoBehaviour
{
    public UIWidget[] _widgetsToStretch = new UIWidget[] { };
    public UIWrapContent _contentWraper;

    public BoxCollider _dragCollider;

    void Awake()
    {
        Vector2 fullSize = DRAVEVANHelper.GetFullScreenSize(null, true);
        int screenWidth = Mathf.RoundToInt(fullSize.x);

        _contentWraper.itemSize = screenWidth - 2;

        if(_dragCollider)
        {
            Vector3 size = _dragCollider.size;
            size.x = screenWidth + 20;
            _dragCollider.size = size;
        }

        foreach (UIWidget w in _widgetsToStretch)
        {
            w.width = screenWidth;
        }
    }
}
