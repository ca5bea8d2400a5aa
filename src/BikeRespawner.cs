using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PlayerSetup;

/// <summary>
/// The bike's bodies, its rider and its cosmetics, and putting it back on its wheels after a
/// crash. The events carry the body's transform, the one the progress bar tracks.
/// </summary>
public class BikeRespawner : MonoBehaviour {
	public static Action<Transform> BikeSpawned;
	public static Action<Transform> BikeDestroyed;
	public static Action<Transform> BikeSetToPlayer;

	public const float RESPAWN_DELAY = 2f;

	public Rigidbody body;
	public Rigidbody frontWheel;
	public Rigidbody rearWheel;
	public Ragdoll ragdoll;
	/// <summary>
	/// The drag each body of the bike and rider started with.
	/// </summary>
	public Dictionary<Rigidbody, float> startDrag = new Dictionary<Rigidbody, float> ();

	private Dictionary<Rigidbody, Vector3> startPosition = new Dictionary<Rigidbody, Vector3> ();
	private Vector3 start;
	private Transform tracked;

	void Awake () {
		this.start = transform.position;
		this.tracked = this.body.transform;
		foreach (Rigidbody r in GetComponentsInChildren<Rigidbody> ()) {
			this.startDrag[r] = r.drag;
			this.startPosition[r] = r.transform.localPosition;
		}
		if (BikeSpawned != null) {
			BikeSpawned (this.tracked);
		}
	}

	void OnDestroy () {
		if (BikeDestroyed != null) {
			BikeDestroyed (this.tracked);
		}
	}

	/// <summary>
	/// The rider comes off; the player's bike respawns after RESPAWN_DELAY (a ghost's recording
	/// respawns it itself).
	/// </summary>
	public void Crash () {
		foreach (Rigidbody r in this.ragdoll.GetComponentsInChildren<Rigidbody> ()) {
			r.isKinematic = false;
		}
		StartCoroutine (RespawnLater ());
	}

	private IEnumerator RespawnLater () {
		yield return new WaitForSeconds (RESPAWN_DELAY);
		GetComponent<Motorcycle_Controller> ().Respawn ();
	}

	/// <summary>
	/// Puts the bike and rider back together at rest. In place keeps where it is (a ghost's
	/// recording has placed it); otherwise it goes to the last checkpoint, or the start when there
	/// is none or toStart.
	/// </summary>
	public void Respawn (bool inPlace, bool toStart) {
		StopAllCoroutines ();
		if (!inPlace) {
			Vector3 at = Checkpoint.lastPoint != null && !toStart ? Checkpoint.lastPoint.position : this.start;
			transform.position = new Vector3 (at.x, at.y, transform.position.z);
		}
		foreach (KeyValuePair<Rigidbody, Vector3> pair in this.startPosition) {
			Rigidbody r = pair.Key;
			if (!inPlace || r.transform.IsChildOf (this.ragdoll.transform)) {
				r.transform.localPosition = pair.Value;
				r.transform.localRotation = Quaternion.identity;
			}
			r.isKinematic = r.transform.IsChildOf (this.ragdoll.transform);
			r.velocity = Vector3.zero;
			r.angularVelocity = Vector3.zero;
		}
	}

	/// <summary>
	/// The rider leans with the lean input (-1 back to 1 forward), eased unless instant.
	/// </summary>
	public void SetLean (float lean, bool instant) {
		Quaternion pose = Quaternion.Euler (0, 0, -lean * 20f);
		this.ragdoll.transform.localRotation = instant ? pose : Quaternion.Lerp (this.ragdoll.transform.localRotation, pose, Time.deltaTime * 10f);
	}

	public void SpawnExhaust (Exhaust exhaust) {
		Instantiate (exhaust.prefab, this.body.transform, false);
	}

	public void SpawnWheel (Wheel wheel) {
		Instantiate (wheel.prefab, this.frontWheel.transform, false);
		Instantiate (wheel.prefab, this.rearWheel.transform, false);
	}

	/// <summary>
	/// Dresses the rider, whose parts then ignore the rider's body collider.
	/// </summary>
	public void SpawnRagdoll (BoxCollider bodyCollider, Outfit outfit, Helmet helmet, Head head, Armour armour) {
		ShopCharacter.Dress (this.ragdoll.transform, head, helmet, outfit, armour);
		foreach (Collider c in this.ragdoll.GetComponentsInChildren<Collider> ()) {
			Physics.IgnoreCollision (c, bodyCollider);
		}
	}

	public void SetAsPlayer () {
		if (BikeSetToPlayer != null) {
			BikeSetToPlayer (this.tracked);
		}
	}
}
