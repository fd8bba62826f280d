using UnityEngine;

/// <summary>
/// Attaching this script to a screen-space widget will keep it at the position of the specified
/// transform. Think of it as a way to attach screen-space widgets to game objects.
/// </summary>
[ExecuteInEditMode]
public class OverlayPosition : MonoBehaviour
{
    public Transform _target;

    public bool _resetZ = false;

    public bool _updateOnStart = true;
    
    private Transform _tran;

    /// <summary>
    /// Places the widget on its first frame instead of waiting for the first Update.
    /// </summary>
    private void Start()
    {
        if (_updateOnStart) 
            Update();
    }

    /// <summary>
    /// Calculate the offset on-screen.
    /// </summary>
    private void Update()
    {
        if (_target)
        {
            // Caches the transform on first use so later frames skip the lookup.
            if (!_tran) 
                _tran = transform;
            
            NGUIMath.OverlayPosition(_tran, _target);
            
            // Zeroing local z keeps the widget on its parent's plane after repositioning.
            if (_resetZ)
            {
                Vector3 pos = _tran.localPosition;
                pos.z = 0f;
                _tran.localPosition = pos;
            }
        }
    }
}
