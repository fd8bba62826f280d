// Stand-in for the Unity engine: NavMeshAgent (Unity 4 namespace); it never walks.
namespace UnityEngine
{
    public sealed class NavMeshAgent : Behaviour
    {
        public Vector3 velocity => Vector3.zero;
        public float remainingDistance => 0f;
        public bool SetDestination(Vector3 target) => true;
        public void Stop() { }
    }
}
