using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection { }

/// <summary>
/// A fresh world for each test: the engine, Photon and the plug-in layer start over, the game's
/// static events lose the listeners of the last world, and its static run values go back to a
/// new game's.
/// </summary>
public static class World {
	static readonly string Zone = Environment.GetEnvironmentVariable ("TZ");

	public static void Reset () {
		Clock (null);
		Engine.Reset ();
		PhotonNetwork.Reset ();
		PluginInterface.Reset ();
		foreach (Type type in typeof(MenuManager).Assembly.GetTypes ()) {
			foreach (FieldInfo field in type.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (typeof(Delegate).IsAssignableFrom (field.FieldType) && !field.IsLiteral && !field.IsInitOnly) {
					field.SetValue (null, null);
				}
			}
		}
		GameValues.canWorldTouch = true;
		GameValues.singlePlayer = true;
		GameValues.inDailyChallenge = false;
		GameValues.ghostFinished = false;
		GameValues.HasWon = false;
		GameValues.FirstOpen = false;
		GameValues.levelDetails = null;
		GameValues.MyPrize = 0;
		GameValues.MyFinishPosition = 0;
		GameValues.ResetableCollectables.Clear ();
	}

	/// <summary>
	/// Starts the game as the start does and runs frames until both scenes are up.
	/// </summary>
	public static MenuManager Boot () {
		Reset ();
		Scenes.Register ();
		SceneManager.LoadScene ("Interface");
		for (int i = 0; i < 10 && (MenuManager.Instance == null || MenuManager.Instance.gameController == null); i++) {
			Engine.Frame ();
		}
		Assert.NotNull (MenuManager.Instance.gameController);
		return MenuManager.Instance;
	}

	/// <summary>
	/// Boots and taps through the outside screen to the title, multiplayer unlocked when asked.
	/// </summary>
	public static MenuManager Title (bool unlockedMulti = false) {
		MenuManager m = Boot ();
		SaveData.UnlockedMulti = unlockedMulti;
		Click ("TapToStart");
		Run (1.5f);
		return m;
	}

	/// <summary>
	/// Runs frames for that many seconds and fails on any exception the game threw meanwhile.
	/// </summary>
	public static void Run (float seconds) {
		Engine.Run (seconds);
		Assert.Empty (Engine.Exceptions);
	}

	/// <summary>
	/// Runs frames until done holds, and fails if it never does or the game threw.
	/// </summary>
	public static void Until (Func<bool> done) {
		for (int i = 0; i < 3000 && !done (); i++) {
			Engine.Frame ();
		}
		Assert.True (done ());
		Assert.Empty (Engine.Exceptions);
	}

	/// <summary>
	/// Sets the phone's time zone so that its clock now reads that hour; none gives the machine's.
	/// </summary>
	public static void Clock (int? hour) {
		int offset = ((hour ?? 0) - DateTime.UtcNow.Hour + 36) % 24 - 12;
		Environment.SetEnvironmentVariable ("TZ", hour == null ? Zone : "Etc/GMT" + (offset > 0 ? "-" : "+") + Math.Abs (offset));
		TimeZoneInfo.ClearCachedData ();
		Assert.True (hour == null || DateTime.Now.Hour == hour);
	}

	/// <summary>
	/// A track made from the placers, the start at 0 and the finish at 50, with what dress adds,
	/// held as that level's track.
	/// </summary>
	public static void MakeTrack (string name, Action<GameObject> dress = null) {
		GameObject track = new GameObject ("Track");
		track.SetActive (false);
		Place<StartPlacer> (track, 0);
		Place<Finish> (track, 50).gameObject.AddComponent<FinishPlacer> ();
		if (dress != null) {
			dress (track);
		}
		Resources.Register ("Levels/" + name, track);
		track.SetActive (true);
	}

	public static T Place<T> (GameObject track, float x) where T : Component {
		GameObject g = new GameObject (typeof(T).Name);
		g.transform.SetParent (track.transform);
		g.transform.position = new Vector3 (x, 0, 0);
		return g.AddComponent<T> ();
	}

	/// <summary>
	/// Boots and starts the level on its track as its card does, the race tutorials already seen.
	/// </summary>
	public static MenuManager Begin (LevelDetails level, bool trophy1 = false, Action<GameObject> dress = null) {
		MenuManager m = Boot ();
		MakeTrack (level.levelPrefabs [0], dress);
		SaveData.ThrottleTutorial = SaveData.RotateTutorial = SaveData.CheckpointTutorial = SaveData.AvoidTutorial = true;
		if (trophy1) {
			level.SetCompletedTrophy1 ();
		}
		GameValues.levelDetails = level;
		m.gameScreen.PreLoadLevel ();
		m.ShowGameScreen ();
		return m;
	}

	/// <summary>
	/// Races that long, with back flips at the end, then crosses the line.
	/// </summary>
	public static CompleteLevelBoard Cross (MenuManager m, float seconds, int flips = 0) {
		Until (() => LevelInfo.Instance.GetTimeUsed () >= seconds);
		BikeRespawner parts = m.gameController.bike.GetComponent<BikeRespawner> ();
		for (int i = 0; i < flips * 2; i++) {
			parts.body.rotation = Quaternion.Euler (0, 0, i % 2 == 0 ? 200 : 300);
			Engine.Frame ();
		}
		parts.frontWheel.position = new Vector3 (50.5f, 0.4f, 0);
		Run (0.1f);
		return UnityEngine.Object.FindObjectOfType<CompleteLevelBoard> ();
	}

	/// <summary>
	/// Holds (down) or lets go of an active control by object name, as a finger on the phone would.
	/// </summary>
	public static void Press (string name, bool down) {
		var control = Array.Find (UnityEngine.Object.FindObjectsOfType<UnityEngine.EventSystems.EventTrigger> (), t => t.name == name);
		Assert.NotNull (control);
		if (down) {
			control.OnPointerDown (new UnityEngine.EventSystems.PointerEventData ());
		} else {
			control.OnPointerUp (new UnityEngine.EventSystems.PointerEventData ());
		}
	}

	/// <summary>
	/// Clicks an active, interactable button by object name, as a finger on the phone would.
	/// </summary>
	public static void Click (string name) {
		foreach (UnityEngine.UI.Button button in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button> ()) {
			if (button.name == name && button.IsActive () && button.IsInteractable ()) {
				button.OnPointerClick (new UnityEngine.EventSystems.PointerEventData ());
				return;
			}
		}
		Assert.Fail ("No clickable button " + name);
	}
}
