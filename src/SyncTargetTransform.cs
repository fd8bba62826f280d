/*
 * Copies a target's world position and chosen Euler-angle axes onto this object in LateUpdate,
 * after the frame's Update calls have moved the target. Start applies the copy once right away,
 * and Sync lets other code force a copy outside the frame loop.
 */
using UnityEngine;

public class SyncTargetTransform : MonoBehaviour 
{
    public Transform _target;
    Transform _cachedTran;
    
    public bool _syncPosition = true;
    public bool _syncRotationX = true;
    public bool _syncRotationY = true;
    public bool _syncRotationZ = true;
    
	// Use this for initialization
	void Start () 
    {
        _cachedTran = transform;
        
		LateUpdate();
	}
	
	// Update is called once per frame
	void LateUpdate () 
    {
        if (_target)
        {
            if (_syncPosition)
            {
                _cachedTran.position = _target.position;
            }
            
            if (_syncRotationX || _syncRotationY || _syncRotationZ)
            {
                // Axes that are not synced keep this object's own angle; nothing happens while
                // _target is missing.
                Vector3 rotation = _cachedTran.eulerAngles;
                Vector3 targetRotation = _target.eulerAngles;
                if (_syncRotationX)
                {
                    rotation.x = targetRotation.x;
                }
                if (_syncRotationY)
                {
                    rotation.y = targetRotation.y;
                }
                if (_syncRotationZ)
                {
                    rotation.z = targetRotation.z;
                }
                _cachedTran.eulerAngles = rotation;
            }
        }
	}
    
    /// <summary>
    /// Relies on _cachedTran, which Start sets, so calling it before Start with a target assigned
    /// throws.
    /// </summary>
    public void Sync()
    {
        LateUpdate();
    }
}
