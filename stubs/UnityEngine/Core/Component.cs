// Stand-in for the Unity engine: components, behaviours and scripts (MonoBehaviour) with their coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Component : Object {
	internal GameObject m_GameObject;

	public GameObject gameObject => m_GameObject;
	public Transform transform => m_GameObject.transform;
	public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
	public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

	public T GetComponent<T>() => m_GameObject.GetComponent<T>();
	public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
	public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
	public void SendMessage(string methodName, object value = null) => m_GameObject.SendMessage(methodName, value);
}

public class Behaviour : Component {
	internal bool m_Enabled = true;

	public bool enabled {
		get => m_Enabled;
		set {
			if (m_Enabled == value) return;
			m_Enabled = value;
			Engine.Refresh(this);
		}
	}

	public bool isActiveAndEnabled => m_Enabled && m_GameObject.activeInHierarchy;
}

public class MonoBehaviour : Behaviour {
	// Which messages have run: Awake once, OnEnable/OnDisable as a pair, Start once.
	internal bool awoken, onEnabled, started;
	internal readonly List<Coroutine> routines = new List<Coroutine>();

	// Runs at once up to the first yield; an inactive object logs an error and gets null, as in Unity.
	public Coroutine StartCoroutine(IEnumerator routine) {
		if (!m_GameObject.activeInHierarchy) {
			Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
			return null;
		}
		var c = new Coroutine { owner = this };
		c.stack.Push(routine);
		routines.Add(c);
		Engine.coroutines.Add(c);
		Engine.Step(c);
		return c;
	}

	public void StopAllCoroutines() {
		foreach (Coroutine c in routines.ToArray()) c.Stop();
	}
}
