// Stand-in for the Unity engine: Resources, from registered objects, data files and blank placeholders for missing art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine;

public static class Resources {
	static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
	static readonly Dictionary<string, Object> made = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

	// Where the data files are: the Resources folder beside the engine's assembly.
	static readonly string Folder = Path.Combine(Path.GetDirectoryName(typeof(Resources).Assembly.Location), "Resources");

	internal static void Reset() {
		registered.Clear();
		made.Clear();
	}

	// Host's: what Load gives for that path. A game object becomes an asset: in no scene, no messages.
	public static void Register(string path, Object asset) {
		if (asset is GameObject go) MakeAsset(go);
		registered[path] = asset;
	}

	static void MakeAsset(GameObject go) {
		go.scene = null;
		go.deferred = false;
		foreach (Transform child in go.transform.children) MakeAsset(child.gameObject);
	}

	public static Object Load(string path) => Load(path, null);

	public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

	// Registered objects first, then a file of that path with any extension as a TextAsset, then
	// a blank placeholder of the type asked for (a game object when none), the same on each load.
	public static Object Load(string path, Type systemTypeInstance) {
		Type type = systemTypeInstance ?? typeof(Object);
		if (registered.TryGetValue(path, out Object asset)) {
			if (type.IsInstanceOfType(asset)) return asset;
			if (asset is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
		}
		if (type.IsAssignableFrom(typeof(TextAsset)) && ReadFile(path) is TextAsset text) return text;
		if (type == typeof(Object)) type = typeof(GameObject);
		if (type.IsAbstract || typeof(Component).IsAssignableFrom(type) || !typeof(Object).IsAssignableFrom(type)) return null;
		if (type != typeof(GameObject) && type.GetConstructor(Type.EmptyTypes) is null) return null;
		string key = type.FullName + ":" + path;
		if (!made.TryGetValue(key, out Object placeholder)) {
			string name = Path.GetFileName(path);
			if (type == typeof(GameObject)) {
				var go = new GameObject(name);
				MakeAsset(go);
				placeholder = go;
			} else {
				placeholder = (Object)Activator.CreateInstance(type);
				placeholder.name = name;
			}
			made[key] = placeholder;
		}
		return placeholder;
	}

	static TextAsset ReadFile(string path) {
		if (made.TryGetValue("file:" + path, out Object known)) return (TextAsset)known;
		string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
		string name = Path.GetFileName(path);
		if (!Directory.Exists(dir)) return null;
		foreach (string file in Directory.GetFiles(dir)) {
			if (!string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase)) continue;
			var text = new TextAsset(File.ReadAllText(file)) { name = name };
			made["file:" + path] = text;
			return text;
		}
		return null;
	}
}

public class TextAsset : Object {
	public TextAsset(string text) {
		this.text = text;
	}

	public string text { get; }
}
