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

	public int GetPersistentEventCount() => m_PersistentCalls.Count;

	// Persistent listeners run first, as in Unity.
	protected void InvokePersistent() {
		foreach (PersistentCall call in m_PersistentCalls.ToArray()) call.Invoke();
	}
}

[Serializable]
public class UnityEvent : UnityEventBase {
	List<UnityAction> calls;

	public void AddListener(UnityAction call) => (calls ??= new List<UnityAction>()).Add(call);
	public void RemoveListener(UnityAction call) => calls?.Remove(call);
	public void RemoveAllListeners() => calls?.Clear();

	// Listeners added or removed during the call take effect from the next one.
	public void Invoke() {
		InvokePersistent();
		if (calls == null) return;
		foreach (UnityAction call in calls.ToArray()) call();
	}
}

[Serializable]
public class UnityEvent<T0> : UnityEventBase {
	List<UnityAction<T0>> calls;

	public void AddListener(UnityAction<T0> call) => (calls ??= new List<UnityAction<T0>>()).Add(call);
	public void RemoveListener(UnityAction<T0> call) => calls?.Remove(call);
	public void RemoveAllListeners() => calls?.Clear();

	public void Invoke(T0 arg0) {
		InvokePersistent();
		if (calls == null) return;
		foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
	}
}
