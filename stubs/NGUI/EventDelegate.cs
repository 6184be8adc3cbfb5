// Stand-in for NGUI's EventDelegate (a callback or a method called by name on a target) and
// RealTime (time that ignores Time.timeScale).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable] // so that an instantiated copy targets its own components
public class EventDelegate
{
	public delegate void Callback();
	public MonoBehaviour target;
	public string methodName;
	Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public void Execute()
	{
		if (mCallback != null) { mCallback(); return; }
		// Any visibility, declared on the target's type or a base type; no arguments.
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (System.Type t = target.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(methodName, flags, null, System.Type.EmptyTypes, null);
			if (m == null) continue;
			IEnumerator routine = m.Invoke(target, null) as IEnumerator;
			if (routine != null) target.StartCoroutine(routine);
			return;
		}
	}

	public static void Execute(List<EventDelegate> list)
	{
		for (int i = 0; i < list.Count; i++) list[i].Execute();
	}

	public static void Set(List<EventDelegate> list, Callback call) { list.Clear(); list.Add(new EventDelegate(call)); }
	public static void Add(List<EventDelegate> list, Callback call) { list.Add(new EventDelegate(call)); }
}

public static class RealTime
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
