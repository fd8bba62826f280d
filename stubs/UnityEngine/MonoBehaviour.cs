// Stand-in for the Unity engine: MonoBehaviour (coroutines, Invoke, messages called by name), ScriptableObject, SendMessageOptions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class MonoBehaviour : Behaviour
    {
        internal Messages messages;
        internal bool awoken, started, enabledState;   // enabledState: OnEnable ran and OnDisable has not

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Messages.Find(GetType(), methodName, 0);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Engine.StartCoroutine(this, Messages.Call(this, m, null) as IEnumerator, methodName);
        }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.routine == routine); }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // No lower bound on repeatRate is checked here; Unity's InvokeRepeating rejects repeat
            // rates of 0.00001 or less.
            Engine.invokes.Add(new Engine.Invocation { owner = this, methodName = methodName, time = Time.time + time, repeatRate = repeatRate });
        }
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == (object)this); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == (object)this && i.methodName == methodName); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class ScriptableObject : Object { }

    // The message methods of a MonoBehaviour type, found by name (private ones too) and cached.
    internal sealed class Messages
    {
        static readonly Dictionary<Type, Messages> byType = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy;
        internal MethodInfo OnApplicationFocus, OnApplicationPause, OnApplicationQuit;

        internal static Messages Of(Type t)
        {
            if (!byType.TryGetValue(t, out var m))
                byType[t] = m = new Messages
                {
                    Awake = Find(t, "Awake", 0), OnEnable = Find(t, "OnEnable", 0), Start = Find(t, "Start", 0),
                    FixedUpdate = Find(t, "FixedUpdate", 0), Update = Find(t, "Update", 0), LateUpdate = Find(t, "LateUpdate", 0),
                    OnDisable = Find(t, "OnDisable", 0), OnDestroy = Find(t, "OnDestroy", 0),
                    OnApplicationFocus = Find(t, "OnApplicationFocus", 1), OnApplicationPause = Find(t, "OnApplicationPause", 1),
                    OnApplicationQuit = Find(t, "OnApplicationQuit", 0),
                };
            return m;
        }

        // The most derived instance method with that name and parameter count, declared outside the engine.
        internal static MethodInfo Find(Type t, string name, int parameterCount)
        {
            var key = (t, name, parameterCount);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var k = t; found == null && k != null && k.Assembly != typeof(MonoBehaviour).Assembly; k = k.BaseType)
                foreach (var m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameterCount) { found = m; break; }
            return methods[key] = found;
        }

        internal static bool CallByName(MonoBehaviour mb, string name, object value)
        {
            var t = mb.GetType();
            var m = value != null ? Find(t, name, 1) ?? Find(t, name, 0) : Find(t, name, 0) ?? Find(t, name, 1);
            if (m == null) return false;
            var ps = m.GetParameters();
            if (ps.Length == 0) Call(mb, m, null);
            else Call(mb, m, new[] { Argument(value, ps[0].ParameterType) });
            return true;
        }

        // A string for a number, bool or enum parameter (an animation event's parameter) is converted to it.
        static object Argument(object value, Type type)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (!(value is string s) || type == typeof(string) || type == typeof(object)) return value;
            if (type.IsEnum) return Enum.Parse(type, s, true);
            return typeof(IConvertible).IsAssignableFrom(type) ? System.Convert.ChangeType(s, type, System.Globalization.CultureInfo.InvariantCulture) : value;
        }

        // Exceptions thrown by game code are logged and the frame goes on, as in Unity.
        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
            catch (ArgumentException e) { Engine.Report(e); }
            return null;
        }
    }
}
