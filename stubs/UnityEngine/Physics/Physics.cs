// Stand-in for the Unity engine: physics with no simulation; rays hit nothing, collisions come from the host.
using System.Collections.Generic;

namespace UnityEngine;

public static class Physics {
	public static Vector3 gravity = new Vector3(0, -9.81f, 0);

	public static readonly List<(Collider a, Collider b)> Ignored = new List<(Collider, Collider)>();   // host's

	// Host's: no ignored pairs, Unity's gravity.
	public static void Clear() {
		Ignored.Clear();
		gravity = new Vector3(0, -9.81f, 0);
	}

	public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true) {
		Ignored.RemoveAll(p => p.a == collider1 && p.b == collider2 || p.a == collider2 && p.b == collider1);
		if (ignore) Ignored.Add((collider1, collider2));
	}

	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5) {
		hitInfo = default;
		return false;
	}
}

public struct RaycastHit {
	public Vector3 point, normal;
	public float distance;
	public Collider collider;
}

// What the host gives OnCollisionEnter: the other collider and the speed between the two.
public class Collision {
	public Collision(Collider other, Vector3 relativeVelocity = default) {
		collider = other;
		this.relativeVelocity = relativeVelocity;
	}

	public Collider collider { get; }
	public Vector3 relativeVelocity { get; }
	public Rigidbody rigidbody => collider.attachedRigidbody;
	// The rigidbody's object when there is one, as Unity's.
	public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
	public Transform transform => gameObject.transform;
}

public struct LayerMask {
	// Unity's built-in layers; the project names no others.
	static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

	public int value;

	public static implicit operator int(LayerMask mask) => mask.value;
	public static implicit operator LayerMask(int value) => new LayerMask { value = value };

	public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(names, layerName);

	public static int GetMask(params string[] layerNames) {
		int mask = 0;
		foreach (string n in layerNames) {
			int layer = NameToLayer(n);
			if (layer >= 0) mask |= 1 << layer;
		}
		return mask;
	}
}
