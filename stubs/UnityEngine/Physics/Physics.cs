// Stand-in for the Unity engine: physics with no simulation; a ray is a query against the colliders there are, collisions come from the host.
namespace UnityEngine;

public static class Physics {
	// Nothing collides by itself, so there is nothing to ignore.
	public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true) { }

	// The nearest collider within maxDistance among the enabled ones of active objects on the mask's layers.
	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5) {
		hitInfo = default;
		direction = direction.normalized;
		foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
			if (!c.enabled || (layerMask & 1 << c.gameObject.layer) == 0) continue;
			float t = Enter(c, origin, direction);
			if (t < 0 || t > maxDistance) continue;
			maxDistance = t;
			hitInfo = new RaycastHit { point = origin + direction * t, collider = c };
		}
		return hitInfo.collider is not null;
	}

	// How far along the ray it enters the collider, or -1. A ray that starts inside a box or a
	// sphere hits nothing, and a mesh is hit from the front of its triangles only, as in Unity.
	static float Enter(Collider c, Vector3 origin, Vector3 direction) {
		Transform tr = c.transform;
		switch (c) {
			case BoxCollider box: {
				// In the box's own space, where the ray keeps its distances along it.
				Matrix4x4 m = tr.worldToLocalMatrix;
				Vector3 o = m.MultiplyPoint3x4(origin), d = m.MultiplyPoint3x4(origin + direction) - o;
				Vector3 min = box.center - box.size / 2, max = box.center + box.size / 2;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				Slab(o.x, d.x, min.x, max.x, ref enter, ref exit);
				Slab(o.y, d.y, min.y, max.y, ref enter, ref exit);
				Slab(o.z, d.z, min.z, max.z, ref enter, ref exit);
				return enter >= 0 && enter <= exit ? enter : -1;
			}
			case SphereCollider sphere: {
				Vector3 s = tr.lossyScale, oc = origin - tr.position;
				float r = sphere.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				float b = Vector3.Dot(oc, direction), cc = oc.sqrMagnitude - r * r, disc = b * b - cc;
				return cc > 0 && disc >= 0 && b < 0 ? -b - Mathf.Sqrt(disc) : -1;
			}
			case MeshCollider mesh when mesh.sharedMesh != null: {
				Matrix4x4 m = tr.localToWorldMatrix;
				Vector3[] v = mesh.sharedMesh.vertices;
				int[] tri = mesh.sharedMesh.triangles;
				float nearest = -1;
				for (int i = 0; i < tri.Length; i += 3) {
					float t = Triangle(origin, direction, m.MultiplyPoint3x4(v[tri[i]]), m.MultiplyPoint3x4(v[tri[i + 1]]), m.MultiplyPoint3x4(v[tri[i + 2]]));
					if (t >= 0 && (nearest < 0 || t < nearest)) nearest = t;
				}
				return nearest;
			}
		}
		return -1;
	}

	// Narrows the ray's span inside the box to one axis's pair of faces.
	static void Slab(float o, float d, float min, float max, ref float enter, ref float exit) {
		float t1 = (min - o) / d, t2 = (max - o) / d;
		enter = Mathf.Max(enter, Mathf.Min(t1, t2));
		exit = Mathf.Min(exit, Mathf.Max(t1, t2));
	}

	// Moller-Trumbore; the front is the side the triangle's corners run clockwise seen from.
	static float Triangle(Vector3 o, Vector3 d, Vector3 a, Vector3 b, Vector3 c) {
		Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(d, e2);
		float det = Vector3.Dot(e1, p);
		if (det < 1e-8f) return -1;
		Vector3 s = o - a, q = Vector3.Cross(s, e1);
		float u = Vector3.Dot(s, p) / det, v = Vector3.Dot(d, q) / det;
		return u < 0 || v < 0 || u + v > 1 ? -1 : Vector3.Dot(e2, q) / det;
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
