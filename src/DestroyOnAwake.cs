/*
 * Removes its whole GameObject immediately, as soon as this component awakes.
 */
using UnityEngine;

public class DestroyOnAwake : MonoBehaviour
{
    void Awake() {
        DestroyImmediate(gameObject);
    }
}
