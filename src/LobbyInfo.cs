using UnityEngine;

/// <summary>
/// One player's entry in a multiplayer room, spawned through Photon for each player: name, ready
/// and loaded flags, the cosmetics ids and the points over the set of levels.
/// </summary>
public class LobbyInfo : Photon.MonoBehaviour {
	public string userName;
	public bool isReady;
	/// <summary>
	/// Set once the fields below are filled, so the lobby can show the player's bike.
	/// </summary>
	public bool isLoaded;
	public string frame;
	public string wheel;
	public string head;
	public string helmet;
	public string outfit;
	public string armour;
	public int points;

	/// <summary>
	/// The player's own entry sends its fields; the copies on the others' games take them.
	/// </summary>
	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info) {
		if (stream.isWriting) {
			stream.SendNext (this.userName);
			stream.SendNext (this.isReady);
			stream.SendNext (this.isLoaded);
			stream.SendNext (this.frame);
			stream.SendNext (this.wheel);
			stream.SendNext (this.head);
			stream.SendNext (this.helmet);
			stream.SendNext (this.outfit);
			stream.SendNext (this.armour);
			stream.SendNext (this.points);
		} else {
			this.userName = (string)stream.ReceiveNext ();
			this.isReady = (bool)stream.ReceiveNext ();
			this.isLoaded = (bool)stream.ReceiveNext ();
			this.frame = (string)stream.ReceiveNext ();
			this.wheel = (string)stream.ReceiveNext ();
			this.head = (string)stream.ReceiveNext ();
			this.helmet = (string)stream.ReceiveNext ();
			this.outfit = (string)stream.ReceiveNext ();
			this.armour = (string)stream.ReceiveNext ();
			this.points = (int)stream.ReceiveNext ();
		}
	}
}
