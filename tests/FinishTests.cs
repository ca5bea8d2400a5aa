/*
 * Drives a level to its end board and checks what a finish pays and saves: the reward rows as they
 * appear, medals, money, best times, the doubled-reward video, and where Continue and Retry lead.
 * Begin starts the first level of the first pack, World.Cross brings the bike over the finish and
 * returns the end board, and Rows then steps frames until the board's first button shows, so
 * checks on the rows' final state come after it. TimeReward recomputes the time reward from the
 * bike's own finish time, so money checks do not depend on exact frame timing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class FinishTests {
	/// <summary>
	/// A property, so each read goes back to the first level of the first pack.
	/// </summary>
	static LevelDetails level => GameLevelData.packs [0].levels [0];

	static MenuManager Begin (bool trophy1 = false) => World.Begin (level, trophy1);

	// Until the Continue and Retry buttons show: the titles of the rows that came in each frame.
	static List<string> Rows (CompleteLevelSingle s) {
		// n lives outside the frame loop, so each row child is read once, in the frame it first
		// appears; the 900-frame bound ends the loop even if the buttons never show.
		var rows = new List<string> ();
		for (int i = 0, n = 0; i < 900 && !s.buttons [0].activeSelf; i++) {
			Engine.Frame ();
			var titles = new List<string> ();
			// Children from n up are the rows added since the previous frame.
			for (; n < s.rewardHolder.childCount; n++) {
				titles.Add (s.rewardHolder.GetChild (n).GetComponent<LevelReward> ().title.text);
			}
			// Frames that added nothing leave no entry, and rows added in the same frame share one
			// entry: "Total + Watch a video to double" is two children that came in together.
			if (titles.Count > 0) {
				rows.Add (string.Join (" + ", titles));
			}
		}
		// Errors from any of the stepped frames are checked only once the loop ends.
		Assert.Empty (Engine.Exceptions);
		return rows;
	}

	/// <summary>
	/// The cast truncates: a finish time of 1 s gives 100 - 0 = 100, and 31 s gives 100 - 1.49 =
	/// 98.51, so 98.
	/// </summary>
	static int TimeReward (MenuManager m) => (int)(100 - Mathf.Log10 (m.gameController.bike.finishTime));

	[Fact]
	public void FinishALevel () {
		MenuManager m = Begin ();
		CompleteLevelBoard board = World.Cross (m, 1f);
		CompleteLevelSingle s = board.singleFinished;
		// The expected text comes from the same finish time the game stored, so it matches
		// whatever time the ride actually took.
		string time = GameValues.GetTimeText (m.gameController.bike.finishTime);
		Assert.True (s.gameObject.activeSelf && !board.noneFinished.activeSelf);
		Assert.True (m.endLevelScreen.gameObject.activeSelf);
		Assert.Equal (new[] { level.name, time, time }, new[] { s.levelName.text, s.levelTime.text, level.GetBestTimeText () });
		// Green for this first finish, whose time is also the best; the repeat test gets red for a
		// time slower than its best.
		Assert.Equal (Color.green, s.levelTime.color);
		Assert.True (level.CompletedTrophy1 ());
		Assert.Equal (1, SaveData.Medals);
		Assert.Equal (1f, AVAchievementManager.Instance.progress [AVAchievementID.AchievementType.CompleteLevel1]);
		// After one second the whole total is already in Money, while the rows below are still
		// coming in one by one.
		World.Run (1f);
		int total = TimeReward (m) + 50 + 10 + 50;
		Assert.Equal (total, SaveData.Money);
		Assert.True (m.endLevelScreen.tutorials.FinishedTutorial.activeSelf);
		// The first trophy still shows dim at 0.3 here and is lit to 1 only once the rows have
		// run.
		Assert.Equal (0.3f, s.trophy1.color.a, 3);

		Assert.Equal (new[] { "1st Time Finish", "Time", "Medals x1", "No Faults", "Total + Watch a video to double" }, Rows (s));
		Assert.Equal (1f, s.trophy1.color.a);
		// Child 4 is the Total row; child 5, the double button, came in with it in the same frame.
		Assert.Equal (total.ToString (), s.rewardHolder.GetChild (4).GetComponent<LevelReward> ().rewardAmount.text);
		// Rows sit 45 apart going down, so the sixth child, at index 5, is at 5 × -45 = -225.
		Assert.Equal (-5 * 45, s.rewardHolder.GetChild (5).GetComponent<RectTransform> ().anchoredPosition.y);

		// The doubled reward asks for a video and pays once it was watched, once.
		World.Click ("DoubleReward(Clone)");
		Assert.Contains ("Rewarded video requested: type 2", PluginInterface.Asked);
		Assert.Equal (total, SaveData.Money);
		// Two watched callbacks still pay only once: the money is twice the total, not three
		// times.
		PluginInterface.UnityAdsInstance.VideoWatched ();
		PluginInterface.UnityAdsInstance.VideoWatched ();
		Assert.Equal (total * 2, SaveData.Money);
		Assert.False (s.rewardHolder.GetChild (5).GetComponent<UnityEngine.UI.Button> ().interactable);

		// Continue: an interstitial, then the pack comes back shown on the level just opened.
		World.Click ("Continue");
		World.Run (3f);
		Assert.Contains ("Interstitial requested", PluginInterface.Asked);
		UnlockedPostcard card = m.singlePlayerScreen.postcards [0].unlockedPostcard;
		Assert.True (m.singlePlayerScreen.gameObject.activeSelf);
		Assert.Equal (GameLevelData.packs [0].levels [1].name, card.levelDisplay.levelName.text);
		// The level after the one just finished is no longer shown locked.
		Assert.False (Array.Find (card.scrollHolder.GetComponentsInChildren<LevelButton> (), b => b.levelDetails == GameLevelData.packs [0].levels [1]).ShowingLocked ());
	}

	[Fact]
	public void RepeatFinishesPayTheirTrophiesOnce () {
		MenuManager m = Begin (true);
		// A best of 0.5 s is set before the 1 s ride, so the finish is slower: the best text stays
		// 00:00:50 and the time shows red.
		level.SetBestTime (0.5f);
		CompleteLevelSingle s = World.Cross (m, 1f, 2).singleFinished;
		Assert.Equal (new object[] { "00:00:50", Color.red }, new object[] { level.GetBestTimeText (), s.levelTime.color });
		World.Run (2f);
		// Two seconds on, the time line shows the kept personal best instead, in white.
		Assert.Equal (new object[] { "PR: 00:00:50", Color.white }, new object[] { s.levelTime.text, s.levelTime.color });
		Rows (s);
		// Two back flips meet the bonus objective and the ghost is still riding: all three.
		Assert.Equal (new[] { true, true }, new[] { level.CompletedTrophy2 (), level.CompletedTrophy3 () });
		Assert.Equal (new[] { 1f, 1f, 1f }, new[] { s.trophy1.color.a, s.trophy2.color.a, s.trophy3.color.a });
		Assert.Equal (3, SaveData.Medals);
		// One time reward plus 30, 50 and 10, unlike the first test's 50, 10 and 50.
		int money = TimeReward (m) + 30 + 50 + 10;
		Assert.Equal (money, SaveData.Money);
		Assert.Equal (1f, AVAchievementManager.Instance.progress [AVAchievementID.AchievementType.ClaimAllMedalsForLevel]);
		Assert.Equal (1f, AVAchievementManager.Instance.progress [AVAchievementID.AchievementType.CompleteLevel1]);

		// Again, with no flips and the ghost's ride over first: one medal's pay, none saved twice.
		World.Click ("Retry");
		World.Run (1f);
		// Set after the retry and before the crossing, so the ghost has already finished when the
		// bike does.
		GameValues.ghostFinished = true;
		s = World.Cross (m, 1f).singleFinished;
		Rows (s);
		// This ride lights neither bonus trophy, yet the medal count stays at 3: earlier medals
		// are neither lost nor counted again.
		Assert.Equal (new[] { 0.3f, 0.3f }, new[] { s.trophy2.color.a, s.trophy3.color.a });
		Assert.Equal (3, SaveData.Medals);
		// TimeReward now reads the second ride's finish time, added to the first ride's money.
		Assert.Equal (money + TimeReward (m) + 10 + 50, SaveData.Money);
	}

	[Fact]
	public void AJumpOverAGapWinsTheAirTimeTrophy () {
		// The second level's bonus: 1.8 s of air in one jump. Ground from -5 to 10, then a flat ramp
		// from 20 to 60.
		LevelDetails jump = GameLevelData.packs [0].levels [1];
		// The ground box is centred at x 2.5 and 15 wide, so it spans -5 to 10 with its top at y
		// 0; the ramp runs from 20 to 60, leaving a gap from 10 to 20.
		MenuManager m = World.Begin (jump, true, track => {
			BoxCollider ground = World.Place<BoxCollider> (track, 2.5f);
			ground.size = new Vector3 (15, 1, 4);
			ground.center = new Vector3 (0, -0.5f, 0);
			ground.tag = "Ground";
			World.Place<RampPlacer> (track, 20).curve = new AnimationCurve (new Keyframe (0, 0), new Keyframe (40, 0));
		});
		// Waits until the race clock passes 0.1 s, so the bike is riding before it is moved.
		World.Until (() => LevelInfo.Instance.GetTimeUsed () > 0.1f);
		Assert.Equal (0, GameValues.CurrentAirTime);

		// Over the gap for 2 s, kept as the longest jump on landing.
		Transform bike = m.gameController.bike.transform;
		// x 15 is over the gap; two seconds there leave MaxAirTime at 0, as a jump is recorded
		// only when it ends.
		bike.position = new Vector3 (15, 0, 0);
		World.Run (2f);
		Assert.Equal (0, GameValues.MaxAirTime);
		// x 25 is on the ramp: one frame lands the bike, keeping about 2 s (to three decimals),
		// more than the 1.8 s objective, and clearing the current air time.
		bike.position = new Vector3 (25, 0, 0);
		Engine.Frame ();
		Assert.Equal (2f, GameValues.MaxAirTime, 3);
		Assert.Equal (0, GameValues.CurrentAirTime);
		CompleteLevelSingle s = World.Cross (m, 1f).singleFinished;
		Rows (s);
		Assert.True (jump.CompletedTrophy2 ());
		Assert.Equal (1f, s.trophy2.color.a);
	}

	[Fact]
	public void RetryRestartsTheLevelWithAnInterstitialAfterLongRuns () {
		MenuManager m = Begin ();
		// Counts every interstitial request made so far, so the expected counts add up over the
		// cases.
		Func<int> ads = () => PluginInterface.Asked.FindAll (a => a == "Interstitial requested").Count;
		// A 1 s ride asks for no interstitial; a 31 s ride asks for one; a 31 s ride with NoAds
		// set asks for none more, so the count stays at 1.
		foreach ((float seconds, bool noAds, int shown) in new[] { (1f, false, 0), (31f, false, 1), (31f, true, 1) }) {
			SaveData.NoAds = noAds;
			Rows (World.Cross (m, seconds).singleFinished);
			World.Click ("Retry");
			World.Run (1f);
			Assert.Equal (shown, ads ());
			Assert.True (m.gameScreen.gameObject.activeSelf);
			// Each retry puts the same level back in its countdown, whatever the ads did.
			Assert.Equal (LevelInfo.GameState.COUNTDOWN, LevelInfo.Instance.gameState);
			Assert.Same (level, GameValues.levelDetails);
		}
	}
}
