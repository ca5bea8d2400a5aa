using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu. Its buttons call MenuManager directly; the no-ads button is hidden by
/// MenuManager when purchases are set up and again when no-ads is bought. Multiplayer opens its
/// panel once MenuManager has unlocked it.
/// </summary>
public class TitleScreen : Menu {
	public GameObject noAds;
	public Button multiplayer;
	public LobbyPanel lobbyPanel;

	public override void MyEnable () {
		this.multiplayer.interactable = SaveData.UnlockedMulti;
	}

	/// <summary>
	/// World touches stay off while the panel is open; it turns them back on as it closes.
	/// </summary>
	public void ShowLobbyPanel () {
		this.lobbyPanel.gameObject.SetActive (true);
		GameValues.canWorldTouch = false;
	}
}
