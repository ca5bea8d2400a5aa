// Stand-in for the Unity engine: the host's frame driver and the player loop that sends scripts their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine {
	// Host's: every exception a message or coroutine threw, as Unity's console shows them.
	public static readonly List<Exception> Exceptions = new List<Exception>();

	internal static readonly List<GameObject> objects = new List<GameObject>();
	internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
	internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
	static readonly List<(Object obj, double time)> destroys = new List<(Object, double)>();
	static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
	const int Outside = 0, AfterUpdate = 1, EndOfFrame = 2;
	static int phase;
	static double fixedTime;

	// Host's: a fresh world. Objects of the last one count as destroyed.
	public static void Reset() {
		foreach (GameObject go in objects) {
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
		}
		foreach (Coroutine c in coroutines) c.done = true;
		objects.Clear();
		behaviours.Clear();
		coroutines.Clear();
		destroys.Clear();
		Exceptions.Clear();
		phase = 0;
		fixedTime = 0;
		Object.lastId = 0;
		Time.Reset();
		Input.Reset();
		Application.Reset();
		PlayerPrefs.DeleteAll();
		Resources.Reset();
		SceneManager.Reset();
		Gizmos.Clear();
		Graphics.Clear();
	}

	// Host's: one frame of Unity's player loop. Start runs before a script's first FixedUpdate and
	// again before Update for scripts enabled during the fixed steps.
	public static void Frame(float deltaTime = 1f / 60f) {
		phase = Outside;
		// What the host destroyed between frames (a click stands for the last frame's Update) goes first.
		DestroyDue();
		SceneManager.LoadPending();
		Input.NextFrame();
		Time.Advance(deltaTime);
		StartNew();
		if (Application.isPlaying) {
			fixedTime += Time.delta;
			while (fixedTime >= Time.fixedDelta - 1e-6) {
				fixedTime -= Time.fixedDelta;
				Time.inFixedStep = true;
				Each("FixedUpdate");
				Time.inFixedStep = false;
			}
		}
		StartNew();
		Each("Update");
		Pump(AfterUpdate);
		Each("LateUpdate");
		Pump(EndOfFrame);
		DestroyDue();
		phase = Outside;
	}

	// Host's: frames until that much unscaled time has passed.
	public static void Run(float seconds, float deltaTime = 1f / 60f) {
		for (double t = 0; t < seconds - 1e-6; t += deltaTime) Frame(deltaTime);
	}

	// Host's: the app goes to the background (true) or comes back (false).
	public static void Pause(bool paused) {
		foreach (string message in paused ? new[] { "OnApplicationFocus", "OnApplicationPause" } : new[] { "OnApplicationPause", "OnApplicationFocus" })
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Running(mb)) Call(mb, message, message == "OnApplicationPause" ? paused : !paused);
	}

	// Host's: the editor's gizmo pass, on every script of an active object, enabled or not.
	public static void DrawGizmos() {
		foreach (MonoBehaviour mb in behaviours.ToArray()) {
			if (mb.destroyed || mb.gameObject.scene is null || !mb.gameObject.activeInHierarchy) continue;
			Gizmos.matrix = Matrix4x4.identity;
			Gizmos.color = Color.white;
			Invoke(mb, "OnDrawGizmos", null);
		}
	}

	static bool Running(MonoBehaviour mb) => !mb.destroyed && mb.onEnabled && mb.gameObject.scene is not null;

	static void StartNew() {
		foreach (MonoBehaviour mb in behaviours.ToArray()) {
			// In edit mode a script without [ExecuteInEditMode] keeps its Start for play mode.
			if (mb.started || !Running(mb) || !Application.isPlaying && !mb.GetType().IsDefined(typeof(ExecuteInEditMode), false)) continue;
			mb.started = true;
			Call(mb, "Start");
		}
	}

	static void Each(string message) {
		foreach (MonoBehaviour mb in behaviours.ToArray())
			if (mb.started && Running(mb)) Call(mb, message);
	}

	// Printed once per kind and place, as the console collapses repeats; every one is kept.
	internal static void Report(Exception ex) {
		Exceptions.Add(ex);
		if (Exceptions.FindIndex(e => e.GetType() == ex.GetType() && e.StackTrace == ex.StackTrace) == Exceptions.Count - 1) Debug.LogException(ex);
	}

	// A lifecycle message; in edit mode only [ExecuteInEditMode] classes get them, never FixedUpdate.
	static void Call(MonoBehaviour mb, string message, object arg = null) {
		if (!Application.isPlaying && (message == "FixedUpdate" || !mb.GetType().IsDefined(typeof(ExecuteInEditMode), false))) return;
		Invoke(mb, message, arg);
	}

	// Finds the method by name on the class or its bases, any access; an IEnumerator it returns runs as a coroutine.
	internal static void Invoke(MonoBehaviour mb, string name, object arg) {
		Type type = mb.GetType();
		if (!methods.TryGetValue((type, name), out MethodInfo m)) {
			for (Type t = type; m is null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == name && candidate.GetParameters().Length <= 1) {
						m = candidate;
						break;
					}
			methods[(type, name)] = m;
		}
		if (m is null) return;
		try {
			object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
			if (result is IEnumerator routine) mb.StartCoroutine(routine);
		} catch (TargetInvocationException ex) {
			Report(ex.InnerException);
		} catch (ArgumentException ex) {
			Report(ex);
		}
	}

	// Brings one script's messages in line with its object: Awake once when first active, then
	// OnEnable/OnDisable as active and enabled change. Deactivation stops its coroutines.
	internal static void Refresh(Component c) {
		if (c is not MonoBehaviour mb || mb.destroyed) return;
		GameObject go = mb.gameObject;
		if (go.scene is null || go.deferred) return;
		if (!go.activeInHierarchy) {
			Disable(mb);
			mb.StopAllCoroutines();
			return;
		}
		if (!mb.awoken) {
			mb.awoken = true;
			Call(mb, "Awake");
			if (mb.destroyed || !go.activeInHierarchy) return;
		}
		if (mb.m_Enabled == mb.onEnabled) return;
		mb.onEnabled = mb.m_Enabled;
		Call(mb, mb.onEnabled ? "OnEnable" : "OnDisable");
	}

	static void Disable(MonoBehaviour mb) {
		if (!mb.onEnabled) return;
		mb.onEnabled = false;
		Call(mb, "OnDisable");
	}

	// Each script of the subtree, parents first; for each, Awake then OnEnable.
	internal static void RefreshTree(GameObject go) {
		var tree = new List<GameObject>();
		Tree(go, tree);
		foreach (GameObject g in tree)
			foreach (Component c in g.components.ToArray()) Refresh(c);
	}

	static void Tree(GameObject go, List<GameObject> list) {
		list.Add(go);
		foreach (Transform child in go.transform.children) Tree(child.gameObject, list);
	}

	internal static void QueueDestroy(Object obj, float t) {
		if (obj is not null) destroys.Add((obj, Time.now + t));
	}

	static void DestroyDue() {
		var list = destroys.ToArray();
		destroys.Clear();
		foreach (var d in list) {
			if (d.time <= Time.now + 1e-9) DestroyNow(d.obj);
			else destroys.Add(d);
		}
	}

	// A game object goes with its children: OnDisable for the enabled scripts, then OnDestroy for the awoken ones.
	internal static void DestroyNow(Object obj) {
		if (obj is null || obj.destroyed) return;
		if (obj is GameObject go) {
			var tree = new List<GameObject>();
			Tree(go, tree);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed) Disable(mb);
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
			go.transform.m_Parent?.children.Remove(go.transform);
			go.transform.m_Parent = null;
			foreach (GameObject g in tree) {
				g.destroyed = true;
				objects.Remove(g);
				foreach (Component c in g.components) Kill(c);
			}
		} else if (obj is Transform) {
			Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
		} else if (obj is Component c) {
			if (c is MonoBehaviour mb) {
				Disable(mb);
				if (mb.awoken) Call(mb, "OnDestroy");
			}
			c.gameObject.components.Remove(c);
			Kill(c);
		} else {
			obj.destroyed = true;
		}
	}

	static void Kill(Component c) {
		c.destroyed = true;
		if (c is not MonoBehaviour mb) return;
		mb.StopAllCoroutines();
		behaviours.Remove(mb);
	}

	// Runs a coroutine until its next yield and notes what it waits for.
	internal static void Step(Coroutine c) {
		while (!c.done) {
			if (c.stack.Count == 0) {
				c.Stop();
				return;
			}
			IEnumerator e = c.stack.Peek();
			bool more;
			try {
				more = e.MoveNext();
			} catch (Exception ex) {
				Report(ex);
				c.Stop();
				return;
			}
			if (c.done) return;
			if (!more) {
				c.stack.Pop();
				continue;
			}
			object y = e.Current;
			if (y is IEnumerator nested) {
				c.stack.Push(nested);
				continue;
			}
			c.wait = y;
			c.frame = Time.frames;
			c.phase = phase;
			if (y is WaitForSeconds w) c.until = Time.now + w.seconds;
			return;
		}
	}

	// Resumes the coroutines whose wait ends at this point of the frame. null and WaitForSeconds
	// resume after Update of a later frame; WaitForEndOfFrame at the end of this one.
	static void Pump(int p) {
		phase = p;
		coroutines.RemoveAll(c => c.done);
		foreach (Coroutine c in coroutines.ToArray()) {
			if (c.done) continue;
			bool later = Time.frames > c.frame;
			bool resume = c.wait switch {
				WaitForEndOfFrame => p == EndOfFrame && (later || c.phase != EndOfFrame),
				Coroutine other => other.done,
				WaitForSeconds => p == AfterUpdate && later && Time.now >= c.until,
				_ => p == AfterUpdate && later
			};
			if (resume) Step(c);
		}
	}
}
