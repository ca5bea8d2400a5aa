using UnityEngine;

/// <summary>
/// The prefabs that PhotonNetwork.Instantiate and InstantiateSceneObject load by name, built in
/// code: each a view observing the object's script.
/// </summary>
public static class NetworkLayout {
	public static void Register(){
		Prefab<LobbyInfo> ();
		Prefab<LevelInfo> ();
	}

	static void Prefab<T> () where T : Component {
		GameObject g = new GameObject (typeof(T).Name, typeof(PhotonView), typeof(T));
		g.GetComponent<PhotonView> ().observed = g.GetComponent<T> ();
		Resources.Register (typeof(T).Name, g);
	}
}
