using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[Collection("Game")]
public class MultiplayerTests {
	static bool Showing (MenuManager m, Menu menu) => menu.gameObject.activeSelf && !m.IsTransitioning ();

	// Quick play from the title, the user name given if asked, on to the lobby with the set's
	// tracks made.
	static void Lobby (MenuManager m) {
		World.Click ("Multiplayer");
		World.Click ("QuickPlay");
		if (AVTextInputBox.Open.Count > 0) {
			Assert.Equal ("Set Username", AVTextInputBox.Open [0].title);
			AVTextInputBox.Answer (AVTextInputBoxResponse.OK, "Rider");
		}
		World.Until (() => Showing (m, m.lobbyScreen) && LevelInfo.Instance != null);
		foreach (LevelDetails level in LevelInfo.Instance.levels) {
			World.MakeTrack (level.levelPrefabs [0]);
		}
	}

	// Another player joins and sends its LobbyInfo: this player's cosmetics in the other outfit.
	static LobbyInfo Join (string name) {
		PhotonPlayer p = PhotonNetwork.AddRemotePlayer (name);
		LobbyInfo info = PhotonNetwork.InstantiateFor (p, "LobbyInfo", Vector3.zero, Quaternion.identity).GetComponent<LobbyInfo> ();
		foreach (FieldInfo f in typeof(LobbyInfo).GetFields ()) {
			f.SetValue (info, f.GetValue (NetworkManager.Instance.lobbyInfo));
		}
		info.userName = name;
		info.outfit = "Outfit2";
		return info;
	}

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
			b.frontWheel.position = new Vector3 (new[] { 20, 30, 0.5f } [i], 0.4f, i + 1);
			return b;
		}).ToArray ();
	}

	// What another player's game sends as its bike crosses the line a moment later.
	static void Finish (BikeSync b, int faults) {
		World.Run (0.2f);
		b.bike.finishTime = LevelInfo.Instance.GetTimeUsed ();
		b.bike.faults = faults;
		b.finished = true;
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
		foreach (LobbyInfo o in others) {
			o.isReady = true;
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
		Assert.True (Showing (m, m.tempEndLevelScreen));
		Assert.Equal ("Level 1 / 3", board.multiFinished.title.text);
		Assert.Equal (new[] { "Ann", "Rider", "Bob", "Cid" }, Rows (board, r => r.playerName));
		World.Until (() => Showing (m, m.endLevelScreen));
		World.Run (1f);
		Assert.Equal ("DNF", Rows (board, r => r.playerTime) [3]);
		// Places score 10/8/6/4 less the faults, at most the place's points; the rows take the
		// standings, a tie shown as "-".
		World.Until (() => LevelInfo.Instance.GetTimeLeft () < 0.5f);
		Assert.Equal (new[] { "1", "2", "-", "-" }, Rows (board, r => r.position));
		Assert.Equal (new[] { "1", "Rider", "+8", "-0", "8" }, Row (board.multiFinished.resultSlots [0]));
		Assert.Equal (new[] { "-", "Ann", "+10", "-10", "0" }, Row (board.multiFinished.resultSlots [3]));

		// Level 2: this player does not finish and sees the board when the time is up.
		bikes = Level (m, others);
		Finish (bikes [0], 5);
		World.Until (() => Showing (m, m.endLevelScreen));
		Assert.True (Object.FindObjectOfType<CompleteLevelBoard> ().multiFinished.gameObject.activeSelf);

		// Level 3, the last: this player, Ann and Bob finish in that order; then the game ends.
		bikes = Level (m, others);
		board = World.Cross (m, 1f);
		Finish (bikes [0], 0);
		Finish (bikes [1], 0);
		World.Until (() => board.multiFinished.continueBtn.activeSelf);
		Assert.Equal (LevelInfo.GameState.END_GAME, LevelInfo.Instance.gameState);
		Assert.Equal (new[] { 18, 13, 6, 0 }, others.Prepend (NetworkManager.Instance.lobbyInfo).Select (o => o.points));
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

		// Quick play joins a public room another player opened; ready alone, the race starts.
		PhotonNetwork.AddRemotePlayer ("Zoe", "PUBLICzoe");
		Lobby (m);
		Assert.Equal (new object[] { "PUBLICzoe", 2 }, new object[] { PhotonNetwork.room.name, PhotonNetwork.room.playerCount });
		World.Click ("Ready");
		World.Until (() => Showing (m, m.gameScreen));
		World.Run (0.3f);
		Assert.Equal ("1/1", m.gameScreen.multiPositionText.text);
		Engine.Pause (true);
		World.Until (() => Showing (m, m.titleScreen));
		Assert.Equal ("Room left", AVMsgBox.Open.Single ().title);
		Assert.Null (PhotonNetwork.room);
	}
}
