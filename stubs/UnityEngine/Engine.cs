// Stand-in for the Unity engine: the frame loop that the host drives, object lifetime, coroutines, Invoke, scenes, and Time.
//
// Host API (static class UnityEngine.Engine):
//   string persistentDataPath { get; set; }        folder for PlayerPrefs and the game's files (default: a temp folder)
//   void RegisterScene(string name, Action build)  what Application.LoadLevel*(name) creates: `build` makes the scene's
//                                                   objects (new GameObject, AddComponent, set fields); they join the scene
//                                                   and get Awake/OnEnable only after it returns; unset serialized
//                                                   reference fields then get placeholders (see Resources.cs)
//   void Step(float deltaTime)                      one frame: pending scene loads, Start, FixedUpdate (fixed 0.02 s steps),
//                                                   Update, Invoke, coroutines, LateUpdate, WaitForEndOfFrame, Destroy
//   void ApplicationFocus(bool) / ApplicationPause(bool)   send OnApplicationFocus / OnApplicationPause
//   void Quit()                                     sends OnApplicationQuit, saves PlayerPrefs; Application.Quit() ends in it
//   bool hasQuit { get; }                           the host stops stepping once it is set
//   Action<Exception> onException                   also told of every exception the game's messages throw (they are logged)
//   void Reset()                                    destroys every object in the scene, clears time and schedules (not scenes)
//   void AdvanceRealtime(float seconds)             moves Time.realtimeSinceStartup ahead, as time passing with no frames
// Start:  Engine.RegisterScene("BootScene", () => new GameObject("Boot").AddComponent<BootScript>());
//         Application.LoadLevel("BootScene");  while (!Engine.hasQuit) { Engine.Step(1f / 30); Thread.Sleep(33); }
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Invocation { internal MonoBehaviour owner; internal string methodName; internal float time, repeatRate; }
        sealed class SceneLoad { internal string name; internal bool additive; internal AsyncOperation op; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<SceneLoad> loads = new List<SceneLoad>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static List<GameObject> built;     // set while a scene is being built
        internal static string loadedLevelName = "";
        internal static bool quitRequested;
        static float fixedTime;
        static string dataPath = Path.Combine(Path.GetTempPath(), "unity-standin");

        public static Action<Exception> onException;
        public static bool hasQuit { get; private set; }

        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void AdvanceRealtime(float seconds) { Time.realtimeAhead += seconds; }

        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            // deltaTime is the host's step times timeScale with no upper bound, where Unity caps
            // it at Time.maximumDeltaTime.
            Time._deltaTime = deltaTime * Time.timeScale;
            Time.time += Time._deltaTime;
            RunLoads();
            RunStarts();
            // At most five fixed steps (0.1 s) run in one frame and any longer lag is dropped,
            // while Unity's cap is Time.maximumDeltaTime, a third of a second by default; with
            // Step(0.5) at timeScale 1, fixedTime becomes 0.1 and FixedUpdate runs at most five
            // times.
            fixedTime = Math.Min(fixedTime + Time._deltaTime, 5 * Time.fixedDeltaTime);
            for (Time.inFixedStep = true; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
                Broadcast(m => m.FixedUpdate, null, true);
            Time.inFixedStep = false;
            Broadcast(m => m.Update, null, true);
            ClipPlay.SendEvents();
            RunInvokes();
            RunCoroutines(false);
            Broadcast(m => m.LateUpdate, null, true);
            RunCoroutines(true);
            RunDestroys();
            if (quitRequested) Quit();
        }

        public static void ApplicationFocus(bool focus) { Broadcast(m => m.OnApplicationFocus, new object[] { focus }, false); }
        public static void ApplicationPause(bool pause) { Broadcast(m => m.OnApplicationPause, new object[] { pause }, false); }

        public static void Quit()
        {
            if (hasQuit) return;
            hasQuit = true;
            // Quit only sends OnApplicationQuit and saves PlayerPrefs; objects stay alive and get
            // no OnDisable or OnDestroy, which Unity sends as it tears the scene down on quitting.
            Broadcast(m => m.OnApplicationQuit, null, false);
            PlayerPrefs.Write();
        }

        public static void Reset()
        {
            foreach (var go in objects.ToArray())
                if (go && go.transform._parent == null && go.inScene) Object.DestroyImmediate(go);
            coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); loads.Clear();
            Time.time = Time._deltaTime = Time.unscaledDeltaTime = fixedTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            loadedLevelName = "";
            quitRequested = hasQuit = false;
        }

        internal static void Report(Exception e)
        {
            Debug.LogException(e);
            onException?.Invoke(e);
        }

        // Sends a message to the enabled behaviours of active objects; the Update family only to started ones.
        static void Broadcast(Func<Messages, System.Reflection.MethodInfo> pick, object[] args, bool startedOnly)
        {
            foreach (var mb in behaviours.ToArray())
            {
                var m = pick(mb.messages);
                if (m != null && mb.enabledState && (mb.started || !startedOnly))
                    Messages.Call(mb, m, args);
            }
        }

        static void RunStarts()
        {
            for (bool any = true; any; )
            {
                any = false;
                foreach (var mb in behaviours.ToArray())
                {
                    if (mb.started || !mb.enabledState) continue;
                    mb.started = any = true;
                    if (Messages.Call(mb, mb.messages.Start, null) is IEnumerator e) mb.StartCoroutine(e);
                }
            }
        }

        // Lifetime: Awake once and OnEnable when an object becomes active in the scene, OnDisable when it stops being so.
        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (!was && now) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.destroyed) Enable(mb);
                else if (c is Behaviour b && !(c is MonoBehaviour) && b._enabled) b.Enabled();
            }
            foreach (var t in go.transform.children.ToArray())
                if (go.activeInHierarchy && t._gameObject._activeSelf) Activate(t._gameObject);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Call(mb, mb.messages.Awake, null);
            }
            if (mb._enabled && !mb.enabledState && !mb.destroyed && mb._gameObject.activeInHierarchy)
            {
                mb.enabledState = true;
                Messages.Call(mb, mb.messages.OnEnable, null);
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                StopCoroutines(mb, co => true);
                Disable(mb);
            }
            foreach (var t in go.transform.children.ToArray())
                if (t._gameObject._activeSelf) Deactivate(t._gameObject);
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledState) return;
            mb.enabledState = false;
            Messages.Call(mb, mb.messages.OnDisable, null);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.awoken || mb.destroyed || !mb._gameObject.activeInHierarchy) return;
            if (mb._enabled) Enable(mb);
            else Disable(mb);
        }

        // OnDisable, then OnDestroy on every component of the hierarchy, then all of it counts as destroyed.
        internal static void DestroyGameObject(GameObject go)
        {
            if (go.activeInHierarchy) Deactivate(go);
            var all = go.GetComponentsInChildren<Transform>(true);
            foreach (var t in all)
                foreach (var c in t._gameObject.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) Forget(mb);
            go.transform.Link(null);
            foreach (var t in all)
            {
                foreach (var c in t._gameObject.components) c.destroyed = true;
                t._gameObject.destroyed = true;
                objects.Remove(t._gameObject);
            }
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Disable(mb);
                Forget(mb);
            }
            c.destroyed = true;
            c._gameObject.components.Remove(c);
        }

        static void Forget(MonoBehaviour mb)
        {
            StopCoroutines(mb, co => true);
            invokes.RemoveAll(i => i.owner == (object)mb);
            behaviours.Remove(mb);
            if (mb.awoken) Messages.Call(mb, mb.messages.OnDestroy, null);
        }

        static void RunDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var due = destroyQueue.FindAll(d => d.Value <= Time.time);
                if (due.Count == 0) return;
                destroyQueue.RemoveAll(d => d.Value <= Time.time);
                foreach (var d in due) Object.DestroyImmediate(d.Key);
            }
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.time > Time.time || !invokes.Contains(inv)) continue;
                if (inv.repeatRate > 0f) inv.time += inv.repeatRate;
                else invokes.Remove(inv);
                var m = Messages.Find(inv.owner.GetType(), inv.methodName, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.methodName + " couldn't be called.");
                else if (inv.owner) Messages.Call(inv.owner, m, null);
            }
        }

        // Coroutines run to their first yield at once; then each pass resumes those whose yield is over.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner._gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (var co in coroutines)
                if (co.owner == (object)owner && which(co)) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.finished = true;
            co.stack.Clear();
        }

        static void Advance(Coroutine co)
        {
            while (!co.finished)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); Finish(co); return; }
                if (co.finished) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) Finish(co);
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingFor = y;
                co.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.wakeTime = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            var y = co.waitingFor;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || co.yieldFrame == Time.frameCount) return false;
            if (y is WaitForSeconds) return Time.time >= co.wakeTime;
            return !(y is YieldInstruction yi) || yi.IsDone;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
                if (!co.finished && Ready(co, endOfFrame)) Advance(co);
            coroutines.RemoveAll(co => co.finished);
        }

        // Scenes: Application.LoadLevel* queue a load; it happens at the start of the next Step.
        internal static AsyncOperation QueueLoad(string name, bool additive)
        {
            var load = new SceneLoad { name = name, additive = additive, op = new AsyncOperation() };
            loads.Add(load);
            return load.op;
        }

        static void RunLoads()
        {
            while (loads.Count > 0 && loads[0].op.allowSceneActivation)
            {
                var load = loads[0];
                loads.RemoveAt(0);
                if (!scenes.TryGetValue(load.name, out var build))
                {
                    Debug.LogError("Level '" + load.name + "' couldn't be loaded because it has not been registered.");
                    continue;
                }
                // Unity wakes the new scene's roots before it destroys the earlier ones.
                var earlier = load.additive ? null : objects.FindAll(go => go && go.transform._parent == null && go.inScene && !go.dontDestroyOnLoad);
                if (!load.additive) loadedLevelName = load.name;
                Build(build);
                if (earlier != null)
                    foreach (var go in earlier)
                        if (go && go.transform._parent == null && !go.dontDestroyOnLoad) Object.DestroyImmediate(go);
                load.op.done = true;
            }
        }

        static void Build(Action build)
        {
            var list = built = new List<GameObject>();
            try { build(); }
            catch (Exception e) { Report(e); }
            finally { built = null; }
            var roots = list.FindAll(go => go && go.transform._parent == null);
            foreach (var go in roots) Resources.FillPlaceholders(go);
            foreach (var go in roots) go.inScene = true;
            foreach (var go in roots) if (go && go.activeInHierarchy) Activate(go);
        }
    }

    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static float _deltaTime;
        internal static bool inFixedStep;
        /// <summary>
        /// A constant here that the game cannot set; Unity's Time.fixedDeltaTime is settable, with
        /// the same 0.02 default.
        /// </summary>
        internal const float fixedDeltaTime = 0.02f;

        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : _deltaTime; } }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// During FixedUpdate this stays the frame's time here, while Unity returns Time.fixedTime
        /// there.
        /// </summary>
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        internal static float realtimeAhead;
        /// <summary>
        /// Counts from the Time class's static initialization plus whatever AdvanceRealtime added,
        /// not from application start as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds + realtimeAhead; } }
    }
}
