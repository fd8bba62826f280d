/*
 * Base HUD for a map level point. Reset stores the target and runs the subclass OnReset hook. It
 * then sizes box colliders on the collider rect and on the HUD itself to the widget bounds. Clicks
 * are routed to the target's OnClick via SendMessage, and a follow component keeps the HUD over
 * the point. Subclasses override only OnReset.
 */
using UnityEngine;

public class LevelPointHUD : MonoBehaviour
{
    public Transform _root;
    public Transform _colliderRect;

    public LevelPoint target
    {
        get;
        private set;
    }

    public void Reset(LevelPoint levelPoint)
    {
        target = levelPoint;
        OnReset();

        // Without a separate collider rect, the root's bounds are used.
        if(!_colliderRect) _colliderRect = _root;
        // 修复碰撞盒错误
        bool active = _root.gameObject.activeSelf;
        if (!active) _root.gameObject.SetActive(true);
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(_colliderRect);
        if (!active) _root.gameObject.SetActive(false);
        BoxCollider c = NGUITools.AddMissingComponent<BoxCollider>(_colliderRect.gameObject);
        c.center = bounds.center;
        // Zero depth keeps the collider flat in the UI plane.
        c.size = new Vector3(bounds.size.x, bounds.size.y, 0);
        UIEventListener listener = NGUITools.AddMissingComponent<UIEventListener>(_colliderRect.gameObject);
        listener.onClick = (GameObject go) => { OnClick(); };
        // hud's collider
        c = NGUITools.AddMissingComponent<BoxCollider>(gameObject);
        c.center = bounds.center;
        c.size = new Vector3(bounds.size.x, bounds.size.y, 0);
        // 添加跟随组件
        UIFollowTarget followTarget = NGUITools.AddMissingComponent<UIFollowTarget>(gameObject);
        // The follow target is set only once. A later Reset with another level point keeps
        // following the first transform.
        if (!followTarget.target)
        {
            followTarget.target = target.transform;
            followTarget.ResetCamera();
            followTarget.Update();
        }
    }

    protected virtual void OnReset()
    {
        
    }

    void OnClick()
    {
        if (target)
            target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }
}
