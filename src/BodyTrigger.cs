using UnityEngine;

/// <summary>
/// The rider's body: touching the ground crashes the bike.
/// </summary>
public class BodyTrigger : MonoBehaviour {
	void OnTriggerEnter (Collider c) {
		if (c.CompareTag ("Ground")) {
			GetComponentInParent<Motorcycle_Controller> ().crash = true;
		}
	}
}
