/*
 * Caches the BoxColliders under this object that share its layer and turns them on or off
 * together. Collect fills the cache only while it is empty, so children added later are not picked
 * up. Enable adds the controller when it is missing, collects, and applies the flag.
 */
using UnityEngine;


public class ColliderController : MonoBehaviour {

    UnityEngine.BoxCollider[] _colliders;

    void Start()
    {
        Collect();
    }

    public void Collect()
    {
        if (_colliders == null)
        {
            _colliders = GetComponentsInChildren<UnityEngine.BoxCollider>();

            for (int i = 0; i < _colliders.Length; i++)
            {
                if (_colliders[i].gameObject.layer != gameObject.layer)
                {
                    // Colliders on other layers are set to null rather than removed, and
                    // EnableColliders skips them.
                    _colliders[i] = null;
                }
            }
        }

    }

    public void EnableColliders(bool enable)
    {
        if (_colliders != null)
        {
            for (int i = 0; i < _colliders.Length; ++i)
            {
                if (_colliders[i] != null)
                {
                    (_colliders[i] as Collider).enabled = enable;
                }
            }
        }
    }

    public static void Enable(UnityEngine.GameObject go, bool enable)
    {
        ColliderController controller = go.AddMissingComponent<ColliderController>();
        controller.Collect();
        controller.EnableColliders(enable);
    }
}
