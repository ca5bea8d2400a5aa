// Stand-in for the Unity engine: colliders as plain state; nothing collides by itself.
namespace UnityEngine;

public class PhysicMaterial : Object { }

public class Collider : Component {
	public bool enabled = true;
	public bool isTrigger;
	public PhysicMaterial material;

	// The rigidbody on this object or the nearest parent.
	public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
}

public class BoxCollider : Collider {
	public Vector3 center;
	public Vector3 size = Vector3.one;
}

public class SphereCollider : Collider {
	public float radius = 0.5f;
}

public class MeshCollider : Collider {
	public Mesh sharedMesh;
}
