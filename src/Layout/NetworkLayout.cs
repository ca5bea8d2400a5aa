using UnityEngine;

/// <summary>
/// The prefabs that PhotonNetwork.Instantiate loads by name, built in code.
/// </summary>
public static class NetworkLayout {
	public static void Register(){
		Resources.Register ("LobbyInfo", new GameObject ("LobbyInfo", typeof(PhotonView), typeof(LobbyInfo)));
	}
}
