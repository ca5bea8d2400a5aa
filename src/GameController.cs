using UnityEngine;

/// <summary>
/// Runs the race in the game scene: loads the level's track, spawns the player's bike and the
/// ghost rival, ends the run at the finish (or, in the daily challenge, at the first crash too)
/// and turns the camera to the end board.
/// </summary>
public class GameController : MonoBehaviour {
	public Camera gameCamera;
	public CameraFollow follow;
	public GameObject bikePrefab;
	public Motorcycle_Controller bike;
	public BikeSync bikeSync;

	private Motorcycle_Controller aiBike;
	private GameObject track;
	private Finish finish;
	private CompleteLevelBoard board;

	/// <summary>
	/// Replaces any loaded track with the level's, and lights its area.
	/// </summary>
	public void LoadTrack () {
		DespawnLevel ();
		LevelDetails level = GameValues.levelDetails;
		Checkpoint.lastPoint = null;
		this.track = (GameObject)Instantiate (Resources.Load ("Levels/" + level.levelPrefabs[0]));
		this.finish = this.track.GetComponentInChildren<Finish> ();
		LightingManager.Instance.SetZone (level.area);
	}

	public void SpawnBike () {
		DespawnBike ();
		this.bike = Spawn (0);
		this.bikeSync = this.bike.GetComponent<BikeSync> ();
		this.bike.EnableForControl ();
		this.follow.lookAt = null;
		this.follow.target = this.bike.bikeRespawner.body.transform;
		this.follow.SnapToPosition ();
	}

	/// <summary>
	/// The ghost rides its recording in the lane behind the player, for a level that names one.
	/// </summary>
	public void SpawnAIBike () {
		DespawnAIBike ();
		GameValues.ghostFinished = false;
		if (GameValues.levelDetails.ghostPrefabs.Length > 0) {
			this.aiBike = Spawn (1);
			this.aiBike.EnableForAI ();
		}
	}

	// A bike at the track's start, in its lane; in multiplayer spawned for the room, as this player's.
	private Motorcycle_Controller Spawn (float lane) {
		StartPlacer start = this.track.GetComponentInChildren<StartPlacer> ();
		Vector3 at = start != null ? start.transform.position : Vector3.zero;
		at.z = lane;
		GameObject b = GameValues.singlePlayer ? Instantiate (this.bikePrefab, at, Quaternion.identity) : PhotonNetwork.Instantiate ("Bike", at, Quaternion.identity, 0);
		Motorcycle_Controller m = b.GetComponent<Motorcycle_Controller> ();
		m.follow = this.follow;
		return m;
	}

	/// <summary>
	/// A bike spawned for a room goes for the others too.
	/// </summary>
	public void DespawnBike () {
		if (this.bike != null) {
			if (this.bikeSync.photonView.owner != null) {
				PhotonNetwork.Destroy (this.bike.gameObject);
			} else {
				Destroy (this.bike.gameObject);
			}
		}
	}

	public void DespawnAIBike () {
		if (this.aiBike != null) {
			Destroy (this.aiBike.gameObject);
		}
	}

	/// <summary>
	/// Gives the placers' pooled items back to their pools and removes the track, if one is
	/// loaded.
	/// </summary>
	public void DespawnLevel () {
		if (this.track != null) {
			foreach (ItemPlacer placer in this.track.GetComponentsInChildren<ItemPlacer> (true)) {
				placer.SendMessage ("CleanUp");
			}
			Destroy (this.track);
		}
		this.board = null;
	}

	public void CreateLevelInfo () {
		new GameObject ("LevelInfo").AddComponent<LevelInfo> ();
	}

	/// <summary>
	/// Collectables are out only in single player once the level's first trophy is won.
	/// </summary>
	public int GetTotalCollectables () {
		if (this.track == null || !GameValues.singlePlayer || !GameValues.levelDetails.CompletedTrophy1 ()) {
			return 0;
		}
		return this.track.GetComponentsInChildren<CollectablePlacer> (true).Length;
	}

	public void SetCompleteBoard (CompleteLevelBoard board) {
		this.board = board;
	}

	public void UpdateCamera () {
		this.follow.target = this.board.GetTargetTransform ();
		this.follow.lookAt = this.board.GetCanvasTransform ();
	}

	public void MyUpdate () {
		if (LevelInfo.Instance == null) {
			return;
		}
		LevelInfo.Instance.MyUpdate ();
		if (this.board != null) {
			this.board.MyUpdate ();
		}
		// The run ends when the front wheel passes the finish; a daily run has one try, so its
		// first crash ends it too.
		if (this.bike != null && !this.bike.IsFinished () && LevelInfo.Instance.CanRace () &&
			(this.finish != null && this.bikeSync.frontWheel.position.x > this.finish.transform.position.x || GameValues.singlePlayer && GameValues.inDailyChallenge && this.bike.crashed)) {
			EndRun ();
		}
		// Once a multiplayer level is over the board shows, also to a player who had not finished.
		if (!GameValues.singlePlayer && this.board != null && LevelInfo.Instance.gameState != LevelInfo.GameState.INGAME) {
			this.board.SetFinished (this.bike);
			UpdateCamera ();
		}
	}

	private void EndRun () {
		this.bike.SetFinished ();
		this.bikeSync.finished = true;
		// The third trophy: the player finished before the ghost.
		GameValues.HasWon = !GameValues.ghostFinished;
		UpdateCamera ();
		if (GameValues.singlePlayer && GameValues.inDailyChallenge) {
			GameScreen gameScreen = MenuManager.Instance.gameScreen;
			// Time runs again: a bail while a hint shows would leave it at 0 under the results.
			Time.timeScale = 1;
			MenuManager.Instance.ShowDailyCompleteScreen ();
			this.board.SetFinished (this.bike, gameScreen.GetDailyDistance (), gameScreen.GetLevelDistance ());
		} else {
			this.board.SetFinished (this.bike);
			if (GameValues.singlePlayer) {
				LevelInfo.Instance.gameState = LevelInfo.GameState.END_LEVEL;
			}
		}
	}
}
