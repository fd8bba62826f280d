// Stand-in for NGUI: EventDelegate (a callback; one on a component is kept as target and method
// name, so that it is copied and retargeted with its object like a delegate set in a prefab).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	public bool oneShot;

	[NonSerialized] Callback mCachedCallback;

	public EventDelegate() { }

	public EventDelegate(Callback call)
	{
		mCachedCallback = call;
		if (call != null && call.Target is MonoBehaviour mb) { target = mb; methodName = call.Method.Name; }
	}

	bool Matches(Callback call)
	{
		return mCachedCallback == call || (call != null && target != null && call.Target == (object)target && call.Method.Name == methodName);
	}

	public bool Execute()
	{
		if (mCachedCallback == null && target != null && !string.IsNullOrEmpty(methodName))
		{
			// A prefab description names only the target's object: the target, else the first of its behaviours that has the method.
			foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>().Prepend(target))
			{
				for (Type t = mb.GetType(); t != null && mCachedCallback == null; t = t.BaseType)
				{
					MethodInfo mi = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
					if (mi != null) { target = mb; mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), target, mi); }
				}
				if (mCachedCallback != null) break;
			}
		}
		if (mCachedCallback == null) return false;
		mCachedCallback();
		return true;
	}

	/// <summary>Calls each delegate in turn and drops the one-shot ones.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del == null) { ++i; continue; }
			del.Execute();
			if (i >= list.Count) break;
			if (list[i] != del) continue;
			if (del.oneShot) { list.RemoveAt(i); continue; }
			++i;
		}
	}

	public static void Set(List<EventDelegate> list, Callback callback) { Set(list, new EventDelegate(callback)); }

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	public static void Add(List<EventDelegate> list, Callback callback) { Add(list, callback, false); }

	public static void Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return;
		foreach (EventDelegate d in list) if (d != null && d.Matches(callback)) return;
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
	}
}
