// Stand-in for NGUI's EventDelegate (NGUI is not available here): a callback that a scene wires to a
// button, toggle, slider or tween. It either holds a plain Action, or a target MonoBehaviour and the name
// of one of its parameterless methods, found by reflection whatever its access, as the inspector does.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Serializable as NGUI's is: a prefab's copy then calls its own copy of the target.
[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	private Action mAction;

	public EventDelegate() { }

	public EventDelegate(Action call) { mAction = call; }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	/// <summary>Calls the delegate. Returns false when there was nothing to call.</summary>
	public bool Execute()
	{
		if (mAction != null)
		{
			mAction();
			return true;
		}
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		MethodInfo method = FindMethod(target.GetType(), methodName);
		if (method == null)
		{
			Debug.LogError("EventDelegate: " + target.GetType().Name + " has no parameterless method " + methodName);
			return false;
		}
		try
		{
			method.Invoke(target, null);
		}
		catch (TargetInvocationException e)
		{
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		return true;
	}

	private static MethodInfo FindMethod(Type type, string name)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
				null, Type.EmptyTypes, null);
			if (m != null) return m;
		}
		return null;
	}

	private bool Matches(Action call) { return mAction != null && mAction.Equals(call); }

	/// <summary>Runs every delegate of the list in order; the list may change while it runs.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate del = list[i];
			if (del != null) del.Execute();
		}
	}

	/// <summary>Adds the callback once: a callback already in the list is not added again.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Action callback)
	{
		if (list == null) return null;
		foreach (EventDelegate del in list)
			if (del != null && del.Matches(callback)) return del;
		EventDelegate added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list != null && ev != null && !list.Contains(ev)) list.Add(ev);
	}
}
