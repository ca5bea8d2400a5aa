// Stand-in for Photon PUN 1: Room, RoomOptions and TypedLobby, as kept by the in-process room
// server.
using System.Collections.Generic;

public class Room {
	public readonly string name;
	// 0 means no limit, as in PUN.
	internal readonly int maxPlayers;
	internal readonly bool visible;
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer> ();
	// Remote players' instantiations, spawned again for a player who joins.
	internal readonly List<PhotonNetwork.Instantiation> cached = new List<PhotonNetwork.Instantiation> ();

	public int playerCount {
		get { return this.players.Count; }
	}

	internal Room (string name, int maxPlayers, bool visible) {
		this.name = name;
		this.maxPlayers = maxPlayers;
		this.visible = visible;
	}

	internal bool HasSpace () {
		return this.maxPlayers == 0 || this.players.Count < this.maxPlayers;
	}
}

public class RoomOptions {
	public byte MaxPlayers;
	/// <summary>
	/// A room that is not visible is joined only by its name, never by a random join.
	/// </summary>
	public bool IsVisible = true;
}

public class TypedLobby {
}
