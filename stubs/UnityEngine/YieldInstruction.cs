// Stand-in for the Unity engine: YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation, ResourceRequest.
// Other awaitables (WWW, AssetBundleRequest) derive from YieldInstruction or AsyncOperation and override
// `internal virtual bool IsDone`: a coroutine that yields one resumes, a frame later at the soonest, once IsDone is true.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
        internal virtual bool IsDone { get { return true; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();   // nested IEnumerators, innermost on top
        internal object waitingFor;
        internal float wakeTime;
        internal int yieldFrame;
        internal bool finished;
        internal Coroutine() { }
        internal override bool IsDone { get { return finished; } }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal override bool IsDone { get { return done; } }
        public bool isDone { get { return IsDone; } }
        public float progress { get { return IsDone ? 1f : 0.9f; } }
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        internal Object _asset;
        public Object asset { get { return _asset; } }
    }
}
