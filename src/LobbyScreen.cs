/*
 * Runs the multiplayer pre-game lobby each frame. It shows the room title and countdown and ticks
 * the level and network managers. It fills four character slots: the first with the local player's
 * info, the rest with other players' LobbyInfo objects. It hands off to the game screen once the
 * level state turns INGAME, and it empties every slot when disabled or when leaving the room.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class LobbyScreen : Menu {
	public Text roomNameText;
	public Text timeRemaining;
	public GameScreen gameScreen;
	private bool preloaded;
	public LobbyCharacter lobbyPlayer1;
	public LobbyCharacter lobbyPlayer2;
	public LobbyCharacter lobbyPlayer3;
	public LobbyCharacter lobbyPlayer4;
	public override void MyEnable(){
		// Reset on every enable, so the level is preloaded once per lobby visit.
		this.preloaded = false;
		GameValues.singlePlayer = false;
	}

	public void ClearLobby(){
		this.lobbyPlayer1.SetPlayer (null);
		this.lobbyPlayer2.SetPlayer (null);
		this.lobbyPlayer3.SetPlayer (null);
		this.lobbyPlayer4.SetPlayer (null);
	}
	public override void MyDisable(){
		Debug.Log ("DISABLE LOBBY");
		ClearLobby ();
	}
	public override void MyUpdate ()
	{
		string roomName = PhotonNetwork.room.name;
		// Rooms whose name starts with "PUBLIC" show as "QUICK PLAY"; any other room shows its own
		// name.
		if (roomName.StartsWith ("PUBLIC")) {
			this.roomNameText.text = "QUICK PLAY";
		} else {
			this.roomNameText.text = roomName;
		}

		if (LevelInfo.Instance != null) {
			
			if (!preloaded){
				this.gameScreen.PreLoadLevel();
				this.preloaded = true;
			}


			if (LevelInfo.Instance != null) {
					LevelInfo.Instance.MyUpdate();
			}
			// The cast truncates, so 4.9 seconds left shows as 4.
			this.timeRemaining.text = "game starts in "+ (int)LevelInfo.Instance.GetTimeLeft() + " seconds";
			if (LevelInfo.Instance.gameState == LevelInfo.GameState.INGAME) {
				// Unless a fade is already running, switching to the game screen always fades,
				// which sets MenuManager's transitioning flag before this call returns, so this
				// update stops running.
				MenuManager.Instance.ShowGameScreen();
			}
		}
		NetworkManager.Instance.MyUpdate ();

		this.lobbyPlayer1.SetPlayer (NetworkManager.Instance.lobbyInfo);


		LobbyInfo[] lobbyInfos = FindObjectsOfType<LobbyInfo> ();
		List<LobbyInfo> otherPlayers = new List<LobbyInfo> ();
		// Only objects not owned locally count; the first three found fill slots 2 to 4, and any
		// more are not shown.
		for (int i = 0; i < lobbyInfos.Length; i++) {
			if (!lobbyInfos [i].photonView.isMine) {
				otherPlayers.Add (lobbyInfos [i]);
			}
		}
		if (otherPlayers.Count > 0) {
			this.lobbyPlayer2.SetPlayer (otherPlayers [0]);
		} else {
			this.lobbyPlayer2.SetNoPlayer ();
		}
		if (otherPlayers.Count > 1) {
			this.lobbyPlayer3.SetPlayer (otherPlayers [1]);
		} else {
			this.lobbyPlayer3.SetNoPlayer ();
		}
		if (otherPlayers.Count > 2) {
			this.lobbyPlayer4.SetPlayer (otherPlayers [2]);
		} else {
			this.lobbyPlayer4.SetNoPlayer ();
		}
		
	}
	public void ReadyBtnClick(){
		NetworkManager.Instance.lobbyInfo.isReady = true;
	}
	public override void BackPressed(){
		NetworkManager.Instance.LeaveRoom ();
		this.lobbyPlayer1.SetPlayer (null);
		this.lobbyPlayer2.SetPlayer (null);
		this.lobbyPlayer3.SetPlayer (null);
		this.lobbyPlayer4.SetPlayer (null);
	}
}
