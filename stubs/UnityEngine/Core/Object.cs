// Stand-in for the Unity engine: Object, the base of everything the engine holds, with Unity's fake null.
using System;

namespace UnityEngine;

public class Object {
	internal static int lastId;
	int id = ++lastId;
	string m_Name = "";
	internal bool destroyed;

	public string name {
		get => this is Component c ? c.gameObject.name : m_Name;
		set {
			if (this is Component c) c.gameObject.name = value;
			else m_Name = value;
		}
	}

	// What Instantiate does to an asset (a mesh): a field by field copy. The arrays it shares are
	// replaced on change, never changed in place.
	internal Object CloneAsset() {
		Object copy = (Object)MemberwiseClone();
		copy.id = ++lastId;
		copy.m_Name = m_Name + "(Clone)";
		return copy;
	}

	// A destroyed object equals null, as in Unity.
	static bool IsNull(Object o) => o is null || o.destroyed;
	public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
	public static bool operator !=(Object a, Object b) => !(a == b);
	public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
	public override int GetHashCode() => id;
	public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

	public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, null, null);
	public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
	public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Instantiate(original, parent, worldPositionStays, null, null);
	public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, null, true, position, rotation);

	// At the end of the frame (or t seconds of scaled time later).
	public static void Destroy(Object obj, float t = 0f) => Engine.QueueDestroy(obj, t);
	public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

	public static void DontDestroyOnLoad(Object target) {
		GameObject go = target is Component c ? c.gameObject : target as GameObject;
		if (go is null || go.scene is null) return;
		if (go.transform.m_Parent is not null) {
			Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
			return;
		}
		go.SetScene(SceneManagement.SceneManager.dontDestroy);
	}

	// Components (and GameObjects) of objects active in the loaded scenes, in creation order.
	public static Object[] FindObjectsOfType(Type type) {
		var found = new System.Collections.Generic.List<Object>();
		foreach (GameObject go in Engine.objects) {
			if (go.scene is null || !go.activeInHierarchy) continue;
			if (type.IsInstanceOfType(go)) found.Add(go);
			foreach (Component c in go.components)
				if (type.IsInstanceOfType(c)) found.Add(c);
		}
		return found.ToArray();
	}

	public static T[] FindObjectsOfType<T>() where T : Object {
		Object[] found = FindObjectsOfType(typeof(T));
		T[] typed = new T[found.Length];
		Array.Copy(found, typed, found.Length);
		return typed;
	}

	public static T FindObjectOfType<T>() where T : Object {
		Object[] found = FindObjectsOfType(typeof(T));
		return found.Length > 0 ? (T)found[0] : null;
	}
}
