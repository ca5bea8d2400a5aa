// Stand-in for Photon PUN 1: PhotonView, the network identity of a spawned object.
using UnityEngine;

public class PhotonView : MonoBehaviour {
	public int ownerId;
	/// <summary>
	/// The component whose OnPhotonSerializeView sends and receives the object's state.
	/// </summary>
	public Component observed;

	// What this view wrote at the last send tick, and what its owner sent that it reads at the next.
	internal object[] sent;
	internal object[] received;

	/// <summary>
	/// Null for a view no player owns, or when the owner is not in the local player's room.
	/// </summary>
	public PhotonPlayer owner {
		get { return PhotonNetwork.Find (this.ownerId); }
	}

	/// <summary>
	/// The local player's view; a view without an owner here belongs to the master client.
	/// </summary>
	public bool isMine {
		get { return this.ownerId == PhotonNetwork.player.ID || (this.owner == null && PhotonNetwork.isMasterClient); }
	}
}
