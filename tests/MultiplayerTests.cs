using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[Collection("Game")]
public class MultiplayerTests {
	static bool Showing (MenuManager m, Menu menu) => menu.gameObject.activeSelf && !m.IsTransitioning ();

	// Quick play from the title, the user name given if asked, on to the lobby, with every level's
	// track made.
	static void Lobby (MenuManager m) {
		World.Click ("Multiplayer");
		World.Click ("QuickPlay");
		if (AVTextInputBox.Open.Count > 0) {
			Assert.Equal ("Set Username", AVTextInputBox.Open [0].title);
			AVTextInputBox.Answer (AVTextInputBoxResponse.OK, "Rider");
		}
		World.Until (() => Showing (m, m.lobbyScreen));
		foreach (LevelDetails level in GameLevelData.packs.SelectMany (p => p.levels)) {
			World.MakeTrack (level.levelPrefabs [0]);
		}
	}

	// Another player joins and sends its LobbyInfo, not ready yet.
	static LobbyInfo Join (string name) {
		PhotonPlayer p = PhotonNetwork.AddRemotePlayer (name);
		LobbyInfo info = PhotonNetwork.InstantiateFor (p, "LobbyInfo", Vector3.zero, Quaternion.identity).GetComponent<LobbyInfo> ();
		Send (info, false);
		return info;
	}

	// What another player's game sends for its LobbyInfo: its name, the ready flag, loaded, this
	// player's cosmetics in the other outfit and no points.
	static void Send (LobbyInfo info, bool ready) {
		PhotonNetwork.SendFor (info.photonView, info.photonView.owner.name, ready, true, "Frame1", "Wheel1", "Head1", "Helmet1", "Outfit2", "Armour1", 0);
	}

	// What another player's game sends for its bike: the bodies at x in its lane, the finish time
	// (-1 while riding), the faults and whether it finished.
	static void Send (BikeSync b, float x, float time = -1, int faults = 0) {
		object[] body = { new Vector3 (x, 0.4f, b.transform.position.z), Quaternion.identity };
		PhotonNetwork.SendFor (b.photonView, body.Concat (body).Concat (body).Concat (new object[] { time, faults, time >= 0 }).ToArray ());
	}

	// The i-th value this player's game sent for that object's view.
	static object Sent (Component c, int i) => PhotonNetwork.Sent (c.GetComponent<PhotonView> ()) [i];

	// A level's start: the others' games swap their bikes for new ones, in the lanes behind, and
	// ride them out: Ann to 20, Bob to 30, Cid to 0.5.
	static BikeSync[] Level (MenuManager m, LobbyInfo[] others) {
		World.Until (() => LevelInfo.Instance.gameState == LevelInfo.GameState.INGAME);
		foreach (BikeSync b in Object.FindObjectsOfType<BikeSync> ().Where (b => !b.photonView.isMine)) {
			Object.Destroy (b.gameObject);
		}
		World.Until (() => Showing (m, m.gameScreen));
		return others.Select ((o, i) => {
			BikeSync b = PhotonNetwork.InstantiateFor (o.photonView.owner, "Bike", new Vector3 (0, 0, i + 1), Quaternion.identity).GetComponent<BikeSync> ();
			Send (b, new[] { 20, 30, 0.5f } [i]);
			return b;
		}).ToArray ();
	}

	// What another player's game sends as its bike crosses the line a moment later.
	static void Finish (BikeSync b, int faults) {
		World.Run (0.2f);
		Send (b, 50.5f, LevelInfo.Instance.GetTimeUsed (), faults);
		World.Run (0.2f);
	}

	static string[] Rows (CompleteLevelBoard board, Func<PlayerResult, Text> text) {
		return board.multiFinished.resultSlots.Select (r => text (r).text).ToArray ();
	}

	static string[] Row (PlayerResult r) => new[] { r.position.text, r.playerName.text, r.playerTime.text, r.playerFaults.text, r.playerPoints.text };

	[Fact]
	public void QuickPlayRound () {
		MenuManager m = World.Title (true);
		Lobby (m);
		Assert.StartsWith ("PUBLIC", PhotonNetwork.room.name);
		LobbyScreen lobby = m.lobbyScreen;
		LobbyInfo[] others = { Join ("Ann"), Join ("Bob"), Join ("Cid") };
		LobbyCharacter[] pans = { lobby.lobbyPlayer1, lobby.lobbyPlayer2, lobby.lobbyPlayer3, lobby.lobbyPlayer4 };
		World.Click ("Ready");
		World.Run (1f);
		Assert.Equal ("QUICK PLAY", lobby.roomNameText.text);
		Assert.Equal (new[] { "Rider", "Ann", "Bob", "Cid" }, pans.Select (p => p.nameText.text));
		Assert.Equal (new[] { Color.green, Color.red, Color.red, Color.red }, pans.Select (p => p.nameText.color));
		Assert.Equal ("game starts in 10 seconds", lobby.timeRemaining.text);
		// This player sent its ready flag, the second value, and later its front wheel at the line.
		Assert.Equal (true, Sent (NetworkManager.Instance.lobbyInfo, 1));
		foreach (LobbyInfo o in others) {
			Send (o, true);
		}
		World.Run (1.5f);
		Assert.Equal ("game starts in 8 seconds", lobby.timeRemaining.text);

		// Level 1: Ann finishes first with 12 faults, this player second, Bob and Cid ride on.
		BikeSync[] bikes = Level (m, others);
		Assert.Same (LevelInfo.Instance.levels [0], GameValues.levelDetails);
		Assert.Equal (others, bikes.Select (b => b.lobbyInfo));
		Assert.Same (NetworkManager.Instance.lobbyInfo, m.gameController.bikeSync.lobbyInfo);
		Assert.Equal (new[] { true, false, false, false }, bikes.Select (b => b.bike.enabled).Prepend (m.gameController.bike.enabled));
		World.Run (0.3f);
		Assert.Equal ("3/4", m.gameScreen.multiPositionText.text);
		Finish (bikes [0], 12);
		World.Run (1f);
		Assert.Equal ("8s left", m.gameScreen.timeWarningText.text);
		CompleteLevelBoard board = World.Cross (m, 2f);
		Assert.Equal (50.5f, ((Vector3)Sent (m.gameController.bike, 2)).x);
		Assert.True (Showing (m, m.tempEndLevelScreen));
		Assert.Equal ("Level 1 / 3", board.multiFinished.title.text);
		Assert.Equal (new[] { "Ann", "Rider", "Bob", "Cid" }, Rows (board, r => r.playerName));
		World.Until (() => Showing (m, m.endLevelScreen));
		World.Run (1f);
		Assert.Equal ("DNF", Rows (board, r => r.playerTime) [3]);
		// Places score 10/8/6/4 less the faults, at most the place's points; the rows take the
		// standings, a finisher before those on equal points who did not, a tie shown as "-".
		World.Until (() => LevelInfo.Instance.GetTimeLeft () < 0.5f);
		Assert.Equal (new[] { "1", "2", "-", "-" }, Rows (board, r => r.position));
		Assert.Equal (new[] { "1", "Rider", "+8", "-0", "8" }, Row (board.multiFinished.resultSlots [0]));
		Assert.Equal (new[] { "2", "Ann", "+10", "-10", "0" }, Row (board.multiFinished.resultSlots [1]));

		// Level 2: this player does not finish and sees the board when the time is up.
		bikes = Level (m, others);
		Finish (bikes [0], 5);
		World.Until (() => Showing (m, m.endLevelScreen));
		Assert.True (Object.FindObjectOfType<CompleteLevelBoard> ().multiFinished.gameObject.activeSelf);

		// Level 3, the last: Ann, this player and Bob finish in that order; then the game ends, and
		// the prizes go by points, this player first.
		bikes = Level (m, others);
		Finish (bikes [0], 0);
		board = World.Cross (m, 1f);
		Finish (bikes [1], 0);
		World.Until (() => board.multiFinished.continueBtn.activeSelf);
		Assert.Equal (LevelInfo.GameState.END_GAME, LevelInfo.Instance.gameState);
		Assert.Equal (new[] { 16, 15, 6, 0 }, others.Prepend (NetworkManager.Instance.lobbyInfo).Select (o => o.points));
		World.Run (2f);
		Assert.Equal (new[] { "Rider", "Ann", "Bob", "Cid" }, Rows (board, r => r.playerName));
		Assert.Equal (new[] { "500", "400", "300", "200" }, Rows (board, r => r.prizeMoney));
		Assert.Equal (new[] { 500, 500, 0 }, new[] { SaveData.Money, GameValues.MyPrize, GameValues.MyFinishPosition });
		World.Click ("Continue");
		World.Run (5.5f);
		Assert.Equal (new[] { "Outfit1", "Outfit2", "Outfit2" }, board.podium.finishers.Select (f => f.character.activeSelf ? f.player.sharedMaterial.name : null));
		CompleteMultiPanel panel = m.endLevelScreen.completeMultiPanel;
		Assert.Equal (new object[] { true, "1st", "500" }, new object[] { panel.gameObject.activeSelf, panel.positionText.text, panel.prizeText.text });

		World.Click ("Leave");
		World.Until (() => Showing (m, m.titleScreen));
		Assert.Null (PhotonNetwork.room);
		Assert.True (LevelInfo.Instance == null);
	}

	[Fact]
	public void ConnectingGivesUpAfterTenFailedJoinsOrFifteenSeconds () {
		MenuManager m = World.Title (true);
		// Connected, but no room can be asked for: a try a second, and the eleventh gives up.
		World.Click ("Multiplayer");
		World.Click ("QuickPlay");
		World.Run (2f);
		AVTextInputBox.Answer (AVTextInputBoxResponse.OK, "Rider");
		PhotonNetwork.Reachable = false;
		World.Run (9.5f);
		Assert.Empty (AVMsgBox.Open);
		World.Run (1f);
		Assert.True (PhotonNetwork.connected);
		Assert.Equal ("Error connecting", AVMsgBox.Open.Single ().message);
		Assert.True (Showing (m, m.titleScreen));

		// A private room, lowercased, that is full: asked again and again until 15 seconds are up.
		AVMsgBox.Answer (AVMsgBoxResponse.OK);
		PhotonNetwork.Reachable = true;
		PhotonNetwork.AddRemotePlayer ("Zed", "full", 1);
		World.Click ("Multiplayer");
		World.Click ("PrivateMatch");
		Assert.Matches ("^Room[0-9]{1,3}$", AVTextInputBox.Open.Single ().defaultText);
		AVTextInputBox.Answer (AVTextInputBoxResponse.OK, "FULL");
		World.Run (14.5f);
		Assert.Empty (AVMsgBox.Open);
		Assert.True (Showing (m, m.lobbyConnectScreen));
		World.Run (1f);
		Assert.Equal ("Error connecting", AVMsgBox.Open.Single ().message);
		Assert.True (Showing (m, m.titleScreen));
		Assert.Null (PhotonNetwork.room);
	}

	[Fact]
	public void BackInTheLobbyOrPausingTheRaceLeavesTheRoom () {
		MenuManager m = World.Title (true);
		Lobby (m);
		World.Click ("Back");
		World.Until (() => Showing (m, m.titleScreen));
		Assert.Null (PhotonNetwork.room);

		// Quick play joins a public room another player opened, whose game made the room's levels
		// (packs and levels) and sends them with its wait. That player leaves: this one is the
		// master client now and runs them; ready alone, the race starts on the first.
		PhotonPlayer zoe = PhotonNetwork.AddRemotePlayer ("Zoe", "PUBLICzoe");
		PhotonNetwork.InstantiateFor (zoe, "LevelInfo", Vector3.zero, Quaternion.identity, true);
		Lobby (m);
		Assert.Equal (new object[] { "PUBLICzoe", 2 }, new object[] { PhotonNetwork.room.name, PhotonNetwork.room.playerCount });
		PhotonNetwork.SendFor (LevelInfo.Instance.photonView, new[] { 1, 0, 2 }, new[] { 3, 1, 0 }, 1, (int)LevelInfo.GameState.COUNTDOWN, 7.5f, 0f);
		World.Run (0.1f);
		Assert.Equal ("game starts in 7 seconds", m.lobbyScreen.timeRemaining.text);
		PhotonNetwork.RemoveRemotePlayer (zoe);
		World.Click ("Ready");
		World.Until (() => Showing (m, m.gameScreen));
		Assert.Same (GameLevelData.packs [1].levels [3], GameValues.levelDetails);
		World.Run (0.3f);
		Assert.Equal ("1/1", m.gameScreen.multiPositionText.text);
		Engine.Pause (true);
		World.Until (() => Showing (m, m.titleScreen));
		Assert.Equal ("Room left", AVMsgBox.Open.Single ().title);
		Assert.Null (PhotonNetwork.room);
	}

	[Fact]
	public void APlayerLeavingMidLevelTakesTheirBikeAndTheRaceGoesOn () {
		MenuManager m = World.Title (true);
		Lobby (m);
		LobbyInfo[] others = { Join ("Ann"), Join ("Bob") };
		World.Click ("Ready");
		foreach (LobbyInfo o in others) {
			Send (o, true);
		}
		BikeSync[] bikes = Level (m, others);
		World.Run (0.3f);
		Assert.Equal ("3/3", m.gameScreen.multiPositionText.text);
		PhotonNetwork.RemoveRemotePlayer (others [0].photonView.owner);
		World.Run (0.3f);
		Assert.True (others [0] == null && bikes [0] == null);
		Assert.Equal ("2/2", m.gameScreen.multiPositionText.text);
		Finish (bikes [1], 0);
		CompleteLevelBoard board = World.Cross (m, 2f);
		World.Until (() => Showing (m, m.endLevelScreen));
		Assert.Equal (new[] { "Bob", "Rider", "", "" }, Rows (board, r => r.playerName));
	}

	[Fact]
	public void AMultiplayerBailAfterADailyIsAFault () {
		MenuManager m = World.Title (true);
		// What a daily run leaves behind.
		GameValues.inDailyChallenge = true;
		Lobby (m);
		World.Click ("Ready");
		World.Until (() => Showing (m, m.gameScreen) && LevelInfo.Instance.GetTimeUsed () > 0.5f);
		World.Click ("Bail");
		World.Run (0.5f);
		Assert.Equal (1, m.gameController.bike.faults);
		Assert.False (m.gameController.bike.IsFinished ());
		Assert.True (Showing (m, m.gameScreen));
	}
}
