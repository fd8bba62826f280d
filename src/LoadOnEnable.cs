/*
 * Each time it is enabled, spawns a copy of prefab at this transform's pose, optionally schedules
 * its destruction, and detaches it to the scene root when _inWorld is set.
 */
using UnityEngine;

public class LoadOnEnable : MonoBehaviour
{
    public GameObject prefab;
    public bool _inWorld = true;
    public float _destroyTime;

    void OnEnable() {
        GameObject obj = Instantiate(prefab) as GameObject;
        if (_destroyTime > 0.0001f) {
            Destroy(obj, _destroyTime);
        }
        Transform objT = obj.transform;
        objT.parent = transform;
        objT.localPosition = Vector3.zero;
        objT.localScale = Vector3.one;
        objT.localRotation = Quaternion.identity;
        if (_inWorld) {
            objT.parent = null;
        }
    }
}
