using UnityEngine;

/// <summary>
/// Joins Photon's callbacks to the menus: it connects, finds or opens a room, spawns the local
/// player's LobbyInfo there, and returns to the title screen when the room is left.
/// </summary>
public class NetworkManager : Photon.PunBehaviour {

	private static NetworkManager m_Instance;
	public const int MAX_PLAYERS = 4;
	public const int LEVELS_PER_GAME = 3;

	public static System.Action OnConnectToPhoton;
	public static System.Action OnErrorGettingRoom;

	/// <summary>
	/// The local player's, spawned on joining a room.
	/// </summary>
	public LobbyInfo lobbyInfo;

	public static NetworkManager Instance{
		get{
			return m_Instance;
		}
	}

	void Awake () {
		m_Instance = this;
	}

	/// <summary>
	/// A connection kept from an earlier match goes straight on to OnConnectToPhoton.
	/// </summary>
	public void ConnectToPhoton(){
		PhotonNetwork.player.name = SaveData.UserName;
		if (PhotonNetwork.connected) {
			OnConnectedToMaster ();
		} else {
			PhotonNetwork.ConnectUsingSettings ("1.0");
		}
	}

	public override void OnConnectedToMaster(){
		if (OnConnectToPhoton != null) {
			OnConnectToPhoton ();
		}
	}

	/// <summary>
	/// A private match: joins the room of that name, or opens it when there is none yet. Private
	/// rooms are hidden from random joins.
	/// </summary>
	public bool JoinRoom(string roomName){
		return PhotonNetwork.JoinOrCreateRoom (roomName, new RoomOptions { MaxPlayers = MAX_PLAYERS, IsVisible = false }, null);
	}

	/// <summary>
	/// Quick play found no room with space, so it opens a new public one for others to join.
	/// </summary>
	public override void OnPhotonRandomJoinFailed(object[] codeAndMsg){
		PhotonNetwork.CreateRoom ("PUBLIC" + System.Guid.NewGuid ().ToString ("N"), new RoomOptions { MaxPlayers = MAX_PLAYERS }, null);
	}

	public override void OnPhotonJoinRoomFailed(object[] codeAndMsg){
		if (OnErrorGettingRoom != null) {
			OnErrorGettingRoom ();
		}
	}

	public override void OnPhotonCreateRoomFailed(object[] codeAndMsg){
		if (OnErrorGettingRoom != null) {
			OnErrorGettingRoom ();
		}
	}

	public override void OnJoinedRoom(){
		this.lobbyInfo = PhotonNetwork.Instantiate ("LobbyInfo", Vector3.zero, Quaternion.identity, 0).GetComponent<LobbyInfo> ();
		this.lobbyInfo.userName = SaveData.UserName;
		this.lobbyInfo.frame = ShopData.Instance.GetCurrentFrame ().id;
		this.lobbyInfo.wheel = ShopData.Instance.GetCurrentWheel ().id;
		this.lobbyInfo.head = ShopData.Instance.GetCurrentHead ().id;
		this.lobbyInfo.helmet = ShopData.Instance.GetCurrentHelmet ().id;
		this.lobbyInfo.outfit = ShopData.Instance.GetCurrentOutfit ().id;
		this.lobbyInfo.armour = ShopData.Instance.GetCurrentArmour ().id;
		this.lobbyInfo.isLoaded = true;
		MenuManager.Instance.ShowPreGameLobby ();
	}

	/// <summary>
	/// Leaving a room already removes its objects, so only the reference goes.
	/// </summary>
	public void ClearLobbyInfo(){
		this.lobbyInfo = null;
	}

	/// <summary>
	/// The title screen follows in OnLeftRoom.
	/// </summary>
	public void LeaveRoom(){
		PhotonNetwork.LeaveRoom ();
	}

	public override void OnLeftRoom(){
		ClearLobbyInfo ();
		// Goes at the end of the frame, with the room's objects, so a bike that still rides this
		// frame finds it; destroyed, it reads as null.
		if (LevelInfo.Instance != null) {
			Destroy (LevelInfo.Instance.gameObject);
		}
		MenuManager.Instance.ShowTitleScreen ();
	}

	/// <summary>
	/// Called every frame by the lobby, game and end screens, in single player too. In a room
	/// without a LevelInfo the master client makes one for the room, with a new set of levels
	/// picked at random; the others get its copy.
	/// </summary>
	public void MyUpdate(){
		if (PhotonNetwork.room != null && LevelInfo.Instance == null && PhotonNetwork.isMasterClient) {
			LevelDetails[] levels = new LevelDetails[LEVELS_PER_GAME];
			for (int i = 0; i < levels.Length; i++) {
				GameLevelData.Pack pack = GameLevelData.packs [Random.Range (0, GameLevelData.packs.Length)];
				levels [i] = pack.levels [Random.Range (0, pack.levels.Length)];
			}
			PhotonNetwork.InstantiateSceneObject ("LevelInfo", Vector3.zero, Quaternion.identity, 0, null).GetComponent<LevelInfo> ().SetLevels (levels);
		}
	}
}
