using System;
using UnityEngine;

/// <summary>
/// The state of the race being played: the countdown, the race clock and the set of levels. One
/// lives at a time, made by the game controller; in a room, by the master client for the room.
/// </summary>
public class LevelInfo : Photon.MonoBehaviour {
	public enum GameState {
		COUNTDOWN,
		INGAME,
		END_LEVEL,
		END_GAME
	}

	public const float COUNTDOWN_TIME = 3f;
	/// <summary>
	/// Each multiplayer wait: the lobby's countdown, the rest of the race once someone finished and
	/// the end of a level, whose board scores in its last 8 seconds.
	/// </summary>
	public const float WAIT_TIME = 10f;

	public static LevelInfo Instance;

	public LevelDetails[] levels;
	/// <summary>
	/// Counted from 1, so the last level of a set is levels.Length.
	/// </summary>
	public int currentLevel = 1;
	public GameState gameState;
	private float countDown;
	// Seconds left of a multiplayer wait; nothing runs it in single player.
	private float timeLeft;
	private float timeUsed;

	void Awake () {
		Instance = this;
	}

	public static void ClearInstance () {
		if (Instance != null) {
			Destroy (Instance.gameObject);
		}
		Instance = null;
	}

	public void SetLevels (params LevelDetails[] levels) {
		this.levels = levels;
		Reset ();
	}

	/// <summary>
	/// True from the start on, also once the level has ended: the finished bike stops on its own.
	/// </summary>
	public bool CanRace () {
		return this.gameState != GameState.COUNTDOWN;
	}

	public float GetCountDownTime () {
		return this.countDown;
	}

	/// <summary>
	/// The race clock: 0 until the start, stopped once the level ends.
	/// </summary>
	public float GetTimeUsed () {
		return this.timeUsed;
	}

	public string GetTime () {
		return GameValues.GetTimeText (this.timeUsed);
	}

	public float GetTimeLeft () {
		return this.timeLeft;
	}

	public bool HasSomeoneFinished () {
		return !GameValues.singlePlayer && Array.Exists (FindObjectsOfType<BikeSync> (), b => b.finished);
	}

	public bool IsLastLevelInMulti () {
		return !GameValues.singlePlayer && this.currentLevel >= this.levels.Length;
	}

	/// <summary>
	/// Starts the level again from the countdown.
	/// </summary>
	public void Reset () {
		this.gameState = GameState.COUNTDOWN;
		this.countDown = COUNTDOWN_TIME;
		this.timeLeft = WAIT_TIME;
		this.timeUsed = 0;
	}

	/// <summary>
	/// Runs on scaled time, so a pause or a tutorial hint holds both the countdown and the clock.
	/// In multiplayer its waits run instead: the lobby's, once every player is ready, starts the first
	/// level; the race's, once someone has finished, ends the level (the last one ends the game); the
	/// end of a level's starts the next.
	/// </summary>
	public void MyUpdate () {
		// Another player's copy follows the master client's in OnPhotonSerializeView.
		if (this.photonView != null && !this.photonView.isMine) {
			return;
		}
		if (this.gameState == GameState.COUNTDOWN && GameValues.singlePlayer) {
			this.countDown -= Time.deltaTime;
			if (this.countDown <= 0) {
				this.countDown = 0;
				this.gameState = GameState.INGAME;
			}
		} else if (this.gameState == GameState.INGAME) {
			this.timeUsed += Time.deltaTime;
		}
		if (!GameValues.singlePlayer && (this.gameState == GameState.COUNTDOWN && Array.TrueForAll (FindObjectsOfType<LobbyInfo> (), l => l.isReady) ||
			this.gameState == GameState.INGAME && HasSomeoneFinished () || this.gameState == GameState.END_LEVEL)) {
			this.timeLeft -= Time.deltaTime;
			if (this.timeLeft <= 0) {
				this.timeLeft = WAIT_TIME;
				if (this.gameState == GameState.INGAME) {
					this.gameState = IsLastLevelInMulti () ? GameState.END_GAME : GameState.END_LEVEL;
				} else {
					if (this.gameState == GameState.END_LEVEL) {
						this.currentLevel++;
					}
					GameValues.levelDetails = this.levels [this.currentLevel - 1];
					this.gameState = GameState.INGAME;
					this.timeUsed = 0;
				}
			}
		}
	}

	/// <summary>
	/// The master client's sends the levels (as pack and level indices), the current level, the
	/// game state, the wait and the clock; the others' copies take them, and the level to ride once
	/// it is on.
	/// </summary>
	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info) {
		if (stream.isWriting) {
			stream.SendNext (Array.ConvertAll (this.levels, l => l.GetPack ()));
			stream.SendNext (Array.ConvertAll (this.levels, l => l.GetLevel ()));
			stream.SendNext (this.currentLevel);
			stream.SendNext ((int)this.gameState);
			stream.SendNext (this.timeLeft);
			stream.SendNext (this.timeUsed);
		} else {
			int[] packs = (int[])stream.ReceiveNext ();
			int[] levels = (int[])stream.ReceiveNext ();
			this.levels = new LevelDetails[packs.Length];
			for (int i = 0; i < packs.Length; i++) {
				this.levels [i] = GameLevelData.packs [packs [i]].levels [levels [i]];
			}
			this.currentLevel = (int)stream.ReceiveNext ();
			this.gameState = (GameState)stream.ReceiveNext ();
			this.timeLeft = (float)stream.ReceiveNext ();
			this.timeUsed = (float)stream.ReceiveNext ();
			if (this.gameState == GameState.INGAME) {
				GameValues.levelDetails = this.levels [this.currentLevel - 1];
			}
		}
	}
}
