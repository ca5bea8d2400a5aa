/*
 * Plays single-player races on the first level of the first pack, built through World.Begin with a
 * callback that places gems, a checkpoint and spikes on the track. Bike parts are reached through
 * the bike's BikeRespawner, and flips are made by setting the body's rotation for one frame at a
 * time. The tests check the countdown, the held controls, flip counting, the checkpoint rollback
 * after a crash or bail, the ghost replay, the launch boost window and the pause clock. GameValues
 * holds the counters and results that the asserts read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class RaceTests {
	/// <summary>
	/// Every test races this level, and Race ends by checking the best time saved on it.
	/// </summary>
	static LevelDetails level => GameLevelData.packs [0].levels [0];

	// The first level's track: start at 0, a gem at 10, a checkpoint at 20, a gem at 25, spikes at
	// 30, the finish at 50; the level started as its card starts it.
	static MenuManager Begin (bool trophy1 = false) {
		return World.Begin (level, trophy1, track => {
			// The spikes placer below gets the category Traps and the type Spikes, which match the
			// path registered here.
			Resources.Register ("Hazards/Traps/Spikes", new GameObject ("Spikes", typeof(Hazard)));
			foreach (float x in new[] { 10f, 25f }) {
				CollectablePlacer gem = World.Place<CollectablePlacer> (track, x);
				gem.objectCategory = "Gems";
				gem.objectType = "Gem";
			}
			// The checkpoint also gets a CheckPointPlacer.
			World.Place<Checkpoint> (track, 20).gameObject.AddComponent<CheckPointPlacer> ();
			HazardPlacer spikes = World.Place<HazardPlacer> (track, 30);
			spikes.objectCategory = "Traps";
			spikes.objectType = "Spikes";
		});
	}

	static BikeRespawner Parts (MenuManager m) {
		return m.gameController.bike.GetComponent<BikeRespawner> ();
	}

	/// <summary>
	/// The hips collider stands in for the rider entering the checkpoint and gem triggers.
	/// </summary>
	static Collider Hips (MenuManager m) {
		return Parts (m).ragdoll.hips.GetComponent<Collider> ();
	}

	/// <summary>
	/// One frame at each angle about z. Flips are counted from the run of rotations, including
	/// where the previous call left the body. In FlipsCountFromTheBodysRotation the first (300,
	/// 300) counts nothing from the start, but the last one counts a back flip because the body was
	/// left at 250.
	/// </summary>
	static void Flip (MenuManager m, float arm, float end) {
		foreach (float z in new[] { arm, end }) {
			Parts (m).body.rotation = Quaternion.Euler (0, 0, z);
			Engine.Frame ();
		}
	}

	[Fact]
	public void Race () {
		MenuManager m = Begin ();
		var shown = new List<string> ();
		var beeps = new List<string> ();
		// Records each new countdown text and sound clip, skipping a value equal to the last one
		// kept, until half a second of race time has passed.
		World.Until (() => {
			string text = m.gameScreen.countDownText.text, beep = AudioManager.Instance.effectsSource.clip?.name;
			if (text != "" && (shown.Count == 0 || shown [shown.Count - 1] != text)) shown.Add (text);
			if (beep != null && (beeps.Count == 0 || beeps [beeps.Count - 1] != beep)) beeps.Add (beep);
			return LevelInfo.Instance.GetTimeUsed () > 0.5f;
		});
		Assert.Equal (new[] { "3", "2", "1", "Go" }, shown);
		Assert.Equal (new[] { "countdown3", "countdown2", "countdown1", "countdownGo" }, beeps);
		Assert.Equal (2, UnityEngine.Object.FindObjectsOfType<BikeSync> ().Length);
		Assert.Equal ("00:00:50", m.gameScreen.timeText.text);

		// The held controls: the throttle drives the rear wheel until let go, the brake locks the
		// spinning wheels, Left and Right lean all the way and a held Lean keeps its value.
		Rigidbody rear = Parts (m).rearWheel;
		World.Press ("Throttle", true);
		World.Run (0.5f);
		World.Press ("Throttle", false);
		Engine.Frame ();
		// Read one frame after release; 0.2 s later the rear wheel must spin at exactly the same
		// rate, below -20 about z.
		float spin = rear.angularVelocity.z;
		World.Run (0.2f);
		Assert.True (spin < -20 && rear.angularVelocity.z == spin);
		World.Press ("Brake", true);
		World.Run (0.1f);
		// The brake holds the wheel with an angular drag of 5e+07.
		Assert.Equal (5e+07f, rear.angularDrag);
		World.Press ("Brake", false);
		foreach ((string name, float lean) in new[] { ("Left", -1f), ("Right", 1f) }) {
			World.Press (name, true);
			World.Run (0.3f);
			Assert.Equal (lean, m.gameScreen.GetLeanValue ());
			World.Press (name, false);
		}
		// The slider is set before Lean is pressed; the lean value follows it while held and falls
		// back to 0 within three decimals after release.
		m.gameScreen.leanSlider.value = 0.8f;
		World.Press ("Lean", true);
		World.Run (0.5f);
		Assert.Equal (new[] { 0.8f, 0.8f }, new[] { m.gameScreen.leanSlider.value, m.gameScreen.GetLeanValue () });
		World.Press ("Lean", false);
		World.Run (0.2f);
		Assert.Equal (0, m.gameScreen.GetLeanValue (), 3);

		// A back flip, the checkpoint, another flip, then the spikes: one fault and the counters
		// back to the checkpoint's.
		Motorcycle_Controller bike = m.gameController.bike;
		Flip (m, 200, 300);
		Checkpoint checkpoint = UnityEngine.Object.FindObjectOfType<Checkpoint> ();
		// Reaching the checkpoint makes it the last point, and the counters are rolled back to
		// this point on a crash.
		checkpoint.SendMessage ("OnTriggerEnter", Hips (m));
		Assert.Equal (checkpoint.transform, Checkpoint.lastPoint);
		Flip (m, 200, 300);
		Assert.Equal (2, GameValues.BackFlips);
		// The body is moved onto the spikes at x 30 before the hazard gets the collision.
		Parts (m).body.position = new Vector3 (30, 1, 0);
		UnityEngine.Object.FindObjectOfType<Hazard> ().SendMessage ("OnCollisionEnter", new Collision (Parts (m).body.GetComponent<Collider> ()));
		World.Run (0.1f);
		Assert.True (bike.crashed);
		Assert.Equal (1, bike.faults);
		// The crash takes the back flips from 2 back to 1, the count when the checkpoint was
		// reached.
		Assert.Equal (1, GameValues.BackFlips);

		// Respawned at the checkpoint, then over the finish line.
		World.Run (2f);
		Assert.False (bike.crashed);
		// After two seconds the body is up again at the checkpoint's x of 20.
		Assert.Equal (20, Parts (m).body.position.x, 3);
		// Putting the front wheel past 50 crosses the finish within this frame, so the finish time
		// equals the time used now.
		Parts (m).frontWheel.position = new Vector3 (50.5f, 0.4f, 0);
		Engine.Frame ();
		float time = LevelInfo.Instance.GetTimeUsed ();
		Assert.Equal (time, bike.finishTime);
		Assert.True (GameValues.HasWon);
		World.Run (1f);
		// The clock stopped at the finish, and the best time was saved from that same value.
		Assert.Equal (time, LevelInfo.Instance.GetTimeUsed ());
		Assert.True (m.endLevelScreen.gameObject.activeSelf);
		Assert.Equal (GameValues.GetTimeText (time), level.GetBestTimeText ());
	}

	// Throttle pressed that many seconds before the start: a charge between 10 and 90 (held about
	// 0.05 to 0.45 s) gives a full boost on the first racing frame.
	static float Launch (float before) {
		MenuManager m = Begin ();
		float boost = 0;
		// The handler keeps the largest boost value raised during this race.
		Motorcycle_Controller.BoostValueChanged += v => boost = Mathf.Max (boost, v);
		// Waits until no more than the given seconds of countdown are left before holding the
		// throttle; 4 s then runs through the start.
		World.Until (() => LevelInfo.Instance.gameState == LevelInfo.GameState.COUNTDOWN && LevelInfo.Instance.GetCountDownTime () <= before);
		World.Press ("Throttle", true);
		World.Run (4f);
		return boost;
	}

	[Fact]
	public void TheGhostRespawnsWhereItsRecordingSays () {
		// Ten frames a second: the bodies at x 1, a crash, then up again at x 7 as the recording ends.
		string frames = string.Join (",", new[] { (1000, false), (1000, false), (1000, true), (7000, false) }.Select (f => {
			string at = "{\"x\":" + f.Item1 + ",\"y\":1000}";
			return "{\"l\":0,\"b\":false,\"c\":" + (f.Item2 ? "true" : "false") + ",\"body\":" + at + ",\"front\":" + at + ",\"rear\":" + at + "}";
		}));
		// The ghost asset is registered under the name of the level's first ghost prefab.
		MenuManager m = World.Begin (level, false, track => Resources.Register ("Ghosts/" + level.ghostPrefabs [0], new TextAsset ("{\"ghost\":{\"frameRate\":10,\"f\":[" + frames + "]}}")));
		World.Until (() => LevelInfo.Instance.CanRace ());
		// Only the enabled GhostPlayer is the one replaying the recording.
		BikeRespawner ghost = UnityEngine.Object.FindObjectsOfType<GhostPlayer> ().Single (g => g.enabled).bikeRespawner;
		World.Until (() => GameValues.ghostFinished);
		Assert.Equal (new[] { 7f, 7f, 7f }, new[] { ghost.body, ghost.frontWheel, ghost.rearWheel }.Select (r => (float)Math.Round (r.position.x, 3)));
	}

	[Fact]
	public void LaunchWindow () {
		// 0.25 s of charge falls in the window; a full second is too long and 0.03 s too short, so
		// both give no boost.
		Assert.Equal (1f, Launch (0.25f));
		Assert.Equal (0f, Launch (1f));
		Assert.Equal (0f, Launch (0.03f));
	}

	[Fact]
	public void FlipsCountFromTheBodysRotation () {
		MenuManager m = Begin ();
		World.Until (() => LevelInfo.Instance.GetTimeUsed () > 0.1f);
		Flip (m, 300, 300);
		Assert.Equal (0, GameValues.BackFlips);
		Flip (m, 200, 300);
		Flip (m, 200, 80);
		Flip (m, 200, 250);
		Assert.Equal (new[] { 1, 1 }, new[] { GameValues.BackFlips, GameValues.FrontFlips });
		Flip (m, 300, 300);
		Assert.Equal (2, GameValues.BackFlips);
	}

	[Fact]
	public void CheckpointRollsBackCountersAndCollectables () {
		MenuManager m = Begin (true);
		World.Until (() => LevelInfo.Instance.GetTimeUsed () > 0.1f);
		// Begin with true still gives the two gems placed on the track.
		Assert.Equal (2, GameValues.TotalCollectables);
		CollectablePlacer[] gems = UnityEngine.Object.FindObjectsOfType<CollectablePlacer> ();
		gems [0].OnTriggerEnter (Hips (m));
		Flip (m, 200, 300);
		UnityEngine.Object.FindObjectOfType<Checkpoint> ().SendMessage ("OnTriggerEnter", Hips (m));
		gems [1].OnTriggerEnter (Hips (m));
		Flip (m, 200, 80);
		// One gem, the back flip and the checkpoint come first; the second gem and the front flip
		// come after it.
		Assert.Equal (new[] { 2, 1, 1 }, new[] { GameValues.CollectedColectables, GameValues.BackFlips, GameValues.FrontFlips });
		m.gameScreen.BailFromBike ();
		World.Run (0.1f);
		// Bailing rolls back only what came after the checkpoint: the second gem and the front
		// flip.
		Assert.Equal (new[] { 1, 1, 0 }, new[] { GameValues.CollectedColectables, GameValues.BackFlips, GameValues.FrontFlips });
		Assert.False (gems [0].gameObject.activeSelf);
		// The gem taken after the checkpoint is shown again and can be collected once more.
		Assert.True (gems [1].gameObject.activeSelf && !gems [1].collected);
	}

	// The clock held while paused, by the Pause button or by the app leaving and coming back, until
	// Resume.
	[Fact]
	public void CountdownAndClockHeldByPauseUntilResume () {
		MenuManager m = Begin ();
		World.Until (() => LevelInfo.Instance.GetCountDownTime () < 2.5f);
		// At under 2.5 s of countdown the race has not started, and the clock is still at zero.
		Assert.False (LevelInfo.Instance.CanRace ());
		Assert.Equal (0, LevelInfo.Instance.GetTimeUsed ());
		World.Until (() => LevelInfo.Instance.GetTimeUsed () >= 1f);
		// The second way pauses and unpauses the app with no Resume in between, and the clock must
		// still be held.
		foreach (Action pause in new Action[] { () => World.Click ("Pause"), () => { Engine.Pause (true); Engine.Pause (false); } }) {
			pause ();
			float time = LevelInfo.Instance.GetTimeUsed ();
			World.Run (1f);
			Assert.Equal (time, LevelInfo.Instance.GetTimeUsed ());
			World.Click ("Resume");
			World.Run (0.5f);
			// After Resume the clock runs again, so it has advanced by 0.5 s, checked to two
			// decimals.
			Assert.Equal (time + 0.5f, LevelInfo.Instance.GetTimeUsed (), 2);
		}
	}
}
