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
}
