/*
 * On enable, connects to Photon and joins a named or random room, asking for a username first if
 * none is saved. ConnectToRoom hangs on NetworkManager's connect and room-error events, and a
 * failed join retries once a second. The screen gives up with an error and returns to the title
 * after 10 retries or 15 seconds.
 */
using UnityEngine;
using System.Collections;

public class MultiplayerConnectScreen : Menu {
	private int attempts = 0;
	private string roomName;
	private float time;
	public void SetRoomName(string roomName){
		this.roomName = roomName;
	}
	public override void MyEnable()
	{
		this.attempts = 0;
		this.time = 0;
		this.Connect ();
	}
	public void Connect(){
		if (!SaveData.SetUserName) {
			// Cancelling the prompt returns to the title without connecting.
			AVTextInputBox.Show ("Set Username", "Player", AVTextInputBoxType.OK, ((response, text) => {
				if (response == AVTextInputBoxResponse.OK) {
					SaveData.SetUserName = true;
					SaveData.UserName = text;
					PhotonNetwork.player.name = SaveData.UserName;
					StartMulti();
				} else {
					MenuManager.Instance.ShowTitleScreen ();
				}
			}));
		} else {
			StartMulti();
		}
	}
	public override void MyUpdate ()
	{
		// The timeout only counts once a username exists, so time in the name prompt is free.
		if (SaveData.SetUserName) {
			this.time += Time.deltaTime;
			if (this.time > 15) {
				AVMsgBox.Show ("Error", "Error connecting");
				MenuManager.Instance.ShowTitleScreen ();
			}
		}
	}
	void StartMulti(){
		NetworkManager.OnConnectToPhoton += ConnectToRoom;
		NetworkManager.OnErrorGettingRoom += ConnectToRoom;
		NetworkManager.Instance.ConnectToPhoton ();
	}
	public override void MyDisable()
	{
		NetworkManager.OnConnectToPhoton -= ConnectToRoom;
		NetworkManager.OnErrorGettingRoom -= ConnectToRoom;
	}

	private void ConnectToRoom(){
		// Only the connect hook is removed here; the error hook stays, so each room error calls
		// this again until MyDisable removes it.
		NetworkManager.OnConnectToPhoton -= ConnectToRoom;
		GameValues.singlePlayer = false;
		if (PhotonNetwork.connected && PhotonNetwork.room == null) {
			NetworkManager.Instance.ClearLobbyInfo ();
			if (PhotonNetwork.room != null) {
				PhotonNetwork.LeaveRoom ();
			}
			// A null name, as from ShowMultiPlayerStartScreen with no argument, joins a random
			// room.
			if (roomName == null) {
				if (!PhotonNetwork.JoinRandomRoom ()) {
					StartCoroutine (AttemptReconnect ());
				}
			} else {
				if (!NetworkManager.Instance.JoinRoom (roomName)) {
					StartCoroutine (AttemptReconnect ());
				}
			}
		}
	}

	IEnumerator AttemptReconnect(){
		attempts ++;
		// attempts resets in MyEnable; the 11th failure shows the error, so at most 10 one-second
		// retries run.
		if (attempts > 10){
			AVMsgBox.Show ("Error", "Error connecting");
			MenuManager.Instance.ShowTitleScreen ();
		} else {
			yield return new WaitForSeconds(1);

			ConnectToRoom ();
		}
	}
}
