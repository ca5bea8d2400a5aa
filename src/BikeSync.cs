using System;
using UnityEngine;
using PlayerSetup;

/// <summary>
/// A bike as the race sees it: its controller, its front wheel (the race position), the bodies a
/// network copy follows, its name label and, in multiplayer, its player's LobbyInfo.
/// </summary>
public class BikeSync : Photon.MonoBehaviour {
	public Motorcycle_Controller bike;
	public Transform frontWheel;
	public Rigidbody[] bodiesToSync;
	public PlayerNameReveal playerNameReveal;
	public LobbyInfo lobbyInfo;
	public bool finished;

	/// <summary>
	/// A bike spawned for a room has an owner, whose LobbyInfo it takes. Another player's bike
	/// follows its owner's game, so the local controller and physics leave it alone.
	/// </summary>
	void Awake () {
		if (this.photonView.owner != null) {
			this.lobbyInfo = Array.Find (FindObjectsOfType<LobbyInfo> (), l => l.photonView.ownerId == this.photonView.ownerId);
			if (!this.photonView.isMine) {
				this.bike.enabled = false;
				foreach (Rigidbody r in this.bodiesToSync) {
					r.isKinematic = true;
				}
			}
		}
	}

	/// <summary>
	/// The owner's game sends where the bodies are and how the run ended; a copy puts its kinematic
	/// bodies there and takes the finish time, the faults and whether it finished.
	/// </summary>
	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info) {
		if (stream.isWriting) {
			foreach (Rigidbody r in this.bodiesToSync) {
				stream.SendNext (r.position);
				stream.SendNext (r.rotation);
			}
			stream.SendNext (this.bike.finishTime);
			stream.SendNext (this.bike.faults);
			stream.SendNext (this.finished);
		} else {
			foreach (Rigidbody r in this.bodiesToSync) {
				r.position = (Vector3)stream.ReceiveNext ();
				r.rotation = (Quaternion)stream.ReceiveNext ();
			}
			this.bike.finishTime = (float)stream.ReceiveNext ();
			this.bike.faults = (int)stream.ReceiveNext ();
			this.finished = (bool)stream.ReceiveNext ();
		}
	}

	/// <summary>
	/// Paints the frame and the wheels.
	/// </summary>
	public void SetMaterials (Frame frame, Wheel wheel) {
		BikeRespawner parts = this.bike.bikeRespawner;
		parts.body.GetComponent<Renderer> ().material = frame.shader;
		parts.frontWheel.GetComponent<Renderer> ().material = wheel.shader;
		parts.rearWheel.GetComponent<Renderer> ().material = wheel.shader;
	}
}
