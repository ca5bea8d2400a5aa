// Stand-in for the Unity engine: rigidbodies keep what is set and added; nothing moves by itself.
namespace UnityEngine;

public enum ForceMode { Force = 0, Impulse = 1 }

public class Rigidbody : Component {
	public Vector3 velocity;
	public float mass = 1;
	public float drag;
	public float angularDrag = 0.05f;
	public bool useGravity = true;
	public bool isKinematic;
	public bool freezeRotation;
	public float maxAngularVelocity = 7;
	public float sleepThreshold = 0.005f;

	Vector3 m_AngularVelocity;
	// Kept within maxAngularVelocity.
	public Vector3 angularVelocity {
		get => m_AngularVelocity;
		set => m_AngularVelocity = value.magnitude > maxAngularVelocity ? value.normalized * maxAngularVelocity : value;
	}

	public Vector3 position { get => transform.position; set => transform.position = value; }
	public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

	// The change of velocity one physics step of this force gives: a Force acts for a fixed step, an
	// Impulse at once; both are divided by the mass. Torque uses the mass for the inertia.
	Vector3 Change(Vector3 v, ForceMode mode) => (mode == ForceMode.Force ? v * Time.fixedDeltaTime : v) / mass;

	public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
		if (!isKinematic) velocity += Change(force, mode);
	}

	public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) {
		if (!isKinematic && !freezeRotation) angularVelocity += Change(torque, mode);
	}

	// The force at the body's origin plus the torque it gives about it.
	public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) {
		AddForce(force, mode);
		AddTorque(Vector3.Cross(position - this.position, force), mode);
	}
}
