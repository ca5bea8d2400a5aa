// Stand-in for the Unity engine: UnityEvent with persistent (inspector) and run-time listeners.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events;

public delegate void UnityAction();
public delegate void UnityAction<T0>(T0 arg0);

// A listener set in the inspector: a method of an object, kept through Instantiate (the target
// points at the clone), called with no argument or with its stored bool.
[Serializable]
class PersistentCall {
	[SerializeField] internal Object target;
	[SerializeField] internal string methodName;
	[SerializeField] internal bool hasBool, boolArgument;

	internal void Invoke() {
		if (target == null) return;
		MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public, hasBool ? new[] { typeof(bool) } : Type.EmptyTypes);
		m.Invoke(target, hasBool ? new object[] { boolArgument } : null);
	}
}

[Serializable]
public abstract class UnityEventBase {
	[SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

	internal void AddPersistent(Delegate call, bool hasBool, bool argument) =>
		m_PersistentCalls.Add(new PersistentCall { target = (Object)call.Target, methodName = call.Method.Name, hasBool = hasBool, boolArgument = argument });

	// Persistent listeners run first, as in Unity.
	protected void InvokePersistent() {
		foreach (PersistentCall call in m_PersistentCalls.ToArray()) call.Invoke();
	}
}

[Serializable]
public class UnityEvent : UnityEventBase {
	List<UnityAction> calls;

	public void AddListener(UnityAction call) => (calls ??= new List<UnityAction>()).Add(call);

	// Listeners added or removed during the call take effect from the next one.
	public void Invoke() {
		InvokePersistent();
		if (calls == null) return;
		foreach (UnityAction call in calls.ToArray()) call();
	}
}

// Only persistent listeners: nothing adds others.
[Serializable]
public class UnityEvent<T0> : UnityEventBase {
	public void Invoke(T0 arg0) => InvokePersistent();
}
