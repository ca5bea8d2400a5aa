// Stand-in for the Unity engine: physics with no simulation; rays hit nothing, collisions come from the host.
namespace UnityEngine;

public static class Physics {
	// Nothing collides by itself, so there is nothing to ignore.
	public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true) { }

	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5) {
		hitInfo = default;
		return false;
	}
}

public struct RaycastHit {
	public Vector3 point;
	public Collider collider;
}

// What the host gives OnCollisionEnter: the other collider.
public class Collision {
	public Collision(Collider other) {
		collider = other;
	}

	public Collider collider { get; }
	public Rigidbody rigidbody => collider.attachedRigidbody;
	// The rigidbody's object when there is one, as Unity's.
	public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
}
