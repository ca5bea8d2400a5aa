// Stand-in for the Unity engine: game objects, their components, activation and messages.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public sealed class GameObject : Object {
	internal readonly List<Component> components = new List<Component>();
	internal Transform m_Transform;
	internal bool m_Active = true;
	// Null for an asset (a prefab or a placeholder); deferred while its scene's builder runs.
	internal SceneData scene;
	internal bool deferred;

	public GameObject() : this("New Game Object") { }

	public GameObject(string name) : this(name, false) { }

	// A RectTransform in the list replaces the Transform.
	public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0) {
		foreach (Type t in components) AddComponent(t);
	}

	internal GameObject(string name, bool rect) {
		this.name = name;
		m_Transform = rect ? new RectTransform() : new Transform();
		Attach(m_Transform);
		Engine.objects.Add(this);
		scene = SceneManager.building ?? SceneManager.active;
		deferred = SceneManager.building is not null;
	}

	public Transform transform => m_Transform;
	public GameObject gameObject => this;
	/// <summary>
	/// Any int is kept as the layer here; Unity takes only layers 0 to 31 and logs an error for
	/// others.
	/// </summary>
	public int layer { get; set; }
	public bool isStatic { get; set; }
	/// <summary>
	/// Any string is accepted as a tag here; Unity throws when the tag is not defined in its tag
	/// list.
	/// </summary>
	public string tag { get; set; } = "Untagged";
	public bool CompareTag(string tag) => this.tag == tag;

	public bool activeSelf => m_Active;
	public bool activeInHierarchy => m_Active && (m_Transform.m_Parent is null || m_Transform.m_Parent.gameObject.activeInHierarchy);

	public void SetActive(bool value) {
		if (m_Active == value) return;
		m_Active = value;
		Engine.RefreshTree(this);
	}

	internal void Attach(Component c) {
		c.m_GameObject = this;
		components.Add(c);
		if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
	}

	internal void SetScene(SceneData s) {
		scene = s;
		foreach (Transform child in m_Transform.children) child.gameObject.SetScene(s);
	}

	// Turns the Transform into a RectTransform that keeps its values, parent and children.
	internal RectTransform MakeRect() {
		if (m_Transform is RectTransform r) return r;
		Transform old = m_Transform;
		r = new RectTransform { m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale, m_Parent = old.m_Parent };
		r.m_GameObject = this;
		r.children.AddRange(old.children);
		foreach (Transform child in r.children) child.m_Parent = r;
		if (old.m_Parent is not null) old.m_Parent.children[old.m_Parent.children.IndexOf(old)] = r;
		components[0] = m_Transform = r;
		old.destroyed = true;
		return r;
	}

	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

	public Component AddComponent(Type componentType) {
		foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
			if (req.m_Type0 == typeof(RectTransform)) MakeRect();
			else if (req.m_Type0 is not null && GetComponent(req.m_Type0) is null) AddComponent(req.m_Type0);
		}
		if (componentType == typeof(RectTransform)) return MakeRect();
		// Asking for a Transform gives back the one the object already has; Unity refuses to add a
		// second Transform and returns null.
		if (typeof(Transform).IsAssignableFrom(componentType)) return m_Transform;
		Component c = (Component)Activator.CreateInstance(componentType, true);
		Attach(c);
		Engine.Refresh(c);
		return c;
	}

	public T GetComponent<T>() {
		foreach (Component c in components)
			if (c is T t) return t;
		return default;
	}

	public Component GetComponent(Type type) {
		foreach (Component c in components)
			if (type.IsInstanceOfType(c)) return c;
		return null;
	}

	public T[] GetComponents<T>() {
		var found = new List<T>();
		foreach (Component c in components)
			if (c is T t) found.Add(t);
		return found.ToArray();
	}

	// Depth first from this object; inactive objects are skipped unless asked for.
	public T GetComponentInChildren<T>(bool includeInactive = false) {
		var found = new List<T>();
		Collect(found, includeInactive, true);
		return found.Count > 0 ? found[0] : default;
	}

	public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
		var found = new List<T>();
		Collect(found, includeInactive, false);
		return found.ToArray();
	}

	void Collect<T>(List<T> found, bool includeInactive, bool first) {
		if (!includeInactive && !activeInHierarchy) return;
		foreach (Component c in components) {
			if (c is T t) {
				found.Add(t);
				if (first) return;
			}
		}
		foreach (Transform child in m_Transform.children) {
			child.gameObject.Collect(found, includeInactive, first);
			if (first && found.Count > 0) return;
		}
	}

	// This object or the nearest parent, active ones only, as in Unity.
	public T GetComponentInParent<T>() {
		for (Transform t = m_Transform; t is not null; t = t.m_Parent) {
			if (!t.gameObject.activeInHierarchy) continue;
			T c = t.gameObject.GetComponent<T>();
			if (c is not null) return c;
		}
		return default;
	}

	// Calls the named method, private too, on every script of this object; the host delivers
	// trigger and collision messages this way.
	public void SendMessage(string methodName, object value = null) {
		foreach (Component c in components.ToArray())
			if (c is MonoBehaviour mb && !mb.destroyed) Engine.Invoke(mb, methodName, value);
	}
}
