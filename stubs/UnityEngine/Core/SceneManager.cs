// Stand-in for the Unity engine: scenes, built in code by the builders the host registers.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode {
	Single,
	Additive
}

// A loaded scene: what its objects point at.
sealed class SceneData {
}

public static class SceneManager {
	static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
	static readonly List<(string name, LoadSceneMode mode)> pending = new List<(string, LoadSceneMode)>();
	static readonly List<SceneData> loaded = new List<SceneData>();
	internal static readonly SceneData dontDestroy = new SceneData();
	// New objects go to the scene being built, else to the active one.
	internal static SceneData active, building;

	static SceneManager() {
		Reset();
	}

	// Done at the start of the next frame, as a load in Unity completes on a later frame.
	public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) {
		if (!builders.ContainsKey(sceneName)) {
			Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
			return;
		}
		pending.Add((sceneName, mode));
	}

	// Host's: the code that builds a scene's objects.
	public static void RegisterScene(string name, Action build) => builders[name] = build;

	internal static void Reset() {
		builders.Clear();
		pending.Clear();
		loaded.Clear();
		active = new SceneData();
		loaded.Add(active);
		building = null;
	}

	internal static void LoadPending() {
		var loads = pending.ToArray();
		pending.Clear();
		foreach (var (name, mode) in loads) Load(name, mode);
	}

	// Single first destroys the loaded scenes' objects. Objects made by the builder get Awake and
	// OnEnable after it returns, in creation order.
	static void Load(string name, LoadSceneMode mode) {
		if (mode == LoadSceneMode.Single) {
			foreach (GameObject go in Engine.objects.ToArray())
				if (!go.destroyed && go.transform.m_Parent is null && loaded.Contains(go.scene)) Engine.DestroyNow(go);
			loaded.Clear();
		}
		var scene = new SceneData();
		loaded.Add(scene);
		if (mode == LoadSceneMode.Single) active = scene;
		building = scene;
		try {
			builders[name]();
		} catch (Exception ex) {
			Engine.Report(ex);
		}
		building = null;
		var made = Engine.objects.FindAll(go => go.deferred);
		foreach (GameObject go in made) go.deferred = false;
		foreach (GameObject go in made)
			foreach (Component c in go.components.ToArray()) Engine.Refresh(c);
	}
}
