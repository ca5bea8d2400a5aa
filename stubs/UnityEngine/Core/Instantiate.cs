// Stand-in for the Unity engine: Instantiate, cloning a game object tree through Unity's serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

static class Cloner {
	static readonly Assembly engine = typeof(Object).Assembly;

	// The root of a cloned tree gets the original's world pose (or the one given), then the parent.
	internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation) {
		if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
		if (original is not GameObject && original is not Component) return original.CloneAsset();
		GameObject source = original is Component c ? c.gameObject : (GameObject)original;
		var map = new Dictionary<Object, Object>();
		GameObject root = CloneTree(source, null, map);
		root.name = source.name + "(Clone)";
		foreach (var pair in map)
			if (pair.Key is Component from && from is not Transform) {
				CopyFields(from, pair.Value, from.GetType(), map, 0);
				if (from is Behaviour b) ((Behaviour)pair.Value).m_Enabled = b.m_Enabled;
			}
		Transform t = root.transform;
		t.m_LocalPosition = position ?? source.transform.position;
		t.m_LocalRotation = rotation ?? source.transform.rotation;
		if (parent is not null) t.Link(parent, worldPositionStays);
		Engine.RefreshTree(root);
		return map[original];
	}

	// New objects and components, no messages yet; each transform keeps its local values.
	static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
		Transform st = source.transform;
		var go = new GameObject(source.name, st is RectTransform) { layer = source.layer, tag = source.tag, m_Active = source.m_Active };
		Transform t = go.transform;
		map[source] = go;
		map[st] = t;
		t.m_LocalPosition = st.m_LocalPosition;
		t.m_LocalRotation = st.m_LocalRotation;
		t.m_LocalScale = st.m_LocalScale;
		if (st is RectTransform sr && t is RectTransform r) r.sizeDelta = sr.sizeDelta;
		if (parent is not null) {
			t.m_Parent = parent;
			parent.children.Add(t);
			go.scene = parent.gameObject.scene;
		}
		foreach (Component c in source.components) {
			if (c is Transform) continue;
			var copy = (Component)Activator.CreateInstance(c.GetType(), true);
			go.Attach(copy);
			map[c] = copy;
		}
		foreach (Transform child in st.children) CloneTree(child.gameObject, t, map);
		return go;
	}

	// Unity's serialized fields: public or [SerializeField]; not static, readonly or [NonSerialized].
	static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth) {
		for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType))
					f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, depth));
	}

	static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

	// Kinds Unity serializes: primitives, enums, strings, engine structs, object references, one
	// level of arrays and lists of these, and [Serializable] classes and structs of the game.
	static bool Serializable(Type t) {
		if (t.IsArray || IsList(t)) {
			Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
			return (!t.IsArray || t.GetArrayRank() == 1) && !e.IsArray && !IsList(e) && Serializable(e);
		}
		if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
		if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || (t.Namespace ?? "").StartsWith("System")) return false;
		return t.IsValueType && t.Assembly == engine || t.IsDefined(typeof(SerializableAttribute), false);
	}

	// Objects of the cloned tree are swapped for their clones; other references stay.
	static object Copy(object value, Type type, Dictionary<Object, Object> map, int depth) {
		if (value is null) return null;
		if (value is Object o) return map.TryGetValue(o, out Object clone) ? clone : o;
		if (type.IsArray) {
			var a = (Array)value;
			Type e = type.GetElementType();
			Array copy = Array.CreateInstance(e, a.Length);
			for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), e, map, depth), i);
			return copy;
		}
		if (IsList(type)) {
			Type e = type.GetGenericArguments()[0];
			var list = (IList)Activator.CreateInstance(type);
			foreach (object item in (IList)value) list.Add(Copy(item, e, map, depth));
			return list;
		}
		if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType && type.Assembly == engine) return value;
		// Unity stops at ten levels of nested classes.
		if (depth >= 10) return null;
		object fresh = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) is not null
			? Activator.CreateInstance(type, true)
			: RuntimeHelpers.GetUninitializedObject(type);
		CopyFields(value, fresh, type, map, depth + 1);
		return fresh;
	}
}
