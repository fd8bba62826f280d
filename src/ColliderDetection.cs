/*
 * Records trigger contact: enter goes true on any entry and false on any exit, even with other
 * colliders still inside, and enterObj keeps the last collider reported as staying.
 */
using UnityEngine;

public class ColliderDetection : MonoBehaviour
{
    public bool enter;
    public GameObject enterObj;
    void OnTriggerEnter(Collider other)
    {
        enter = true;
    }

    void OnTriggerExit(Collider other)
    {
        enter = false;
    }

    void OnTriggerStay(Collider other)
    {
        enterObj = other.gameObject;
    }

    public Transform center;
}
