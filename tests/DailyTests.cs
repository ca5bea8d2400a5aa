using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[Collection("Game")]
public class DailyTests {
	// The daily screen, reached from the title by its button, with the daily track made and the
	// race tutorials seen.
	static MenuManager Open () {
		MenuManager m = World.Title ();
		World.MakeTrack (GameLevelData.dailyLevel.levelPrefabs [0]);
		SaveData.ThrottleTutorial = SaveData.RotateTutorial = SaveData.CheckpointTutorial = SaveData.AvoidTutorial = true;
		World.Click ("Daily");
		World.Run (1.5f);
		return m;
	}

	// Plays the daily: out to x, back to half of it, then a bail ends the one try.
	static CompleteLevelDaily Ride (MenuManager m, float x) {
		World.Click ("PlayDaily");
		World.Until (() => LevelInfo.Instance != null && LevelInfo.Instance.CanRace ());
		GameScreen g = m.gameScreen;
		Assert.Equal (new[] { true, false, false }, new[] { g.dailyProgress.gameObject.activeSelf, g.levelProgressBar.gameObject.activeSelf, g.pauseBtn.activeSelf });
		Transform wheel = m.gameController.bikeSync.frontWheel;
		foreach (float at in new[] { x, x / 2 }) {
			wheel.position = new Vector3 (at, 0.4f, 0);
			World.Run (0.1f);
			Assert.Equal (x + "M", g.dailyProgress.text);
		}
		World.Click ("Bail");
		World.Run (0.1f);
		Assert.True (m.endDailyScreen.gameObject.activeSelf);
		return UnityEngine.Object.FindObjectOfType<CompleteLevelBoard> ().dailyFinished;
	}

	// The time left to the next 08:00 as the screens write it.
	static string Left (string separator) {
		TimeSpan left = DateTime.Now.AddHours (-8).Date.AddDays (1).AddHours (8) - DateTime.Now;
		return "TRY AGAIN IN " + separator + ((int)left.TotalHours).ToString ("00") + ":" + left.Minutes.ToString ("00");
	}

	[Fact]
	public void PlayTheDaily () {
		MenuManager m = Open ();
		DailyTask screen = (DailyTask)m.dailyTaskScreen;
		Assert.Equal ("RIDE AS FAR AS YOU CAN", screen.challengeText.text);
		Assert.True (screen.challengeText.gameObject.activeSelf && screen.playDailyButton.enabled);
		Assert.False (screen.tryAgainTxt.gameObject.activeSelf);

		DateTime start = DateTime.Now;
		CompleteLevelDaily d = Ride (m, 30);
		Assert.Equal (new[] { "0m", "0m" }, new[] { d.distanceTxt.text, d.bestTxt.text });
		// The count runs at 100 m a second after two; the coins come once it ends.
		World.Run (2.35f);
		Assert.Equal (new[] { "30m", "30m" }, new[] { d.distanceTxt.text, d.bestTxt.text });
		Assert.Equal (new[] { 600f, 600f }, new[] { d.currentMarker.anchoredPosition.x, d.bestMarker.anchoredPosition.x });
		Assert.Equal (30, SaveData.BestDaily);
		Assert.Equal (0, SaveData.Money);
		World.Run (1f);
		Assert.Equal (new object[] { 30, "30", true }, new object[] { SaveData.Money, d.rewardTxt.text, d.continueBtn.activeSelf });
		Assert.InRange (SaveData.LastDaily, start, DateTime.Now);
		Assert.Equal (Left (""), d.tryAgainTxt.text);

		// Back to the title, and the daily screen is locked until tomorrow.
		World.Click ("Continue");
		World.Run (1.5f);
		Assert.True (m.titleScreen.gameObject.activeSelf);
		World.Click ("Daily");
		World.Run (1.5f);
		Assert.Equal (Left (Environment.NewLine), screen.tryAgainTxt.text);
		Assert.False (screen.challengeText.gameObject.activeSelf || screen.playDailyButton.enabled);
		screen.playDailyButton.OnPointerClick (new PointerEventData ());
		World.Run (1.5f);
		Assert.False (m.gameScreen.gameObject.activeSelf);
		Assert.Equal (30, SaveData.Money);
	}

	[Fact]
	public void LockedUntilTheNextEightAndTheBestKept () {
		MenuManager m = Open ();
		DailyTask screen = (DailyTask)m.dailyTaskScreen;
		// A play after the last 08:00 locks: at 10:00 that is today's, at 04:00 yesterday's.
		foreach ((int hour, int days, int minutes, bool locked) in new[] { (10, 0, 1, true), (10, 0, -1, false), (4, -1, 1, true), (4, -1, -1, false) }) {
			World.Clock (hour);
			SaveData.LastDaily = DateTime.Now.Date.AddHours (8).AddDays (days).AddMinutes (minutes);
			World.Run (0.1f);
			Assert.Equal (new[] { locked, !locked, !locked }, new[] { screen.tryAgainTxt.gameObject.activeSelf, screen.challengeText.gameObject.activeSelf, screen.playDailyButton.enabled });
		}

		// Never played: open. A shorter ride than the best, bailed under the first hint, pays its
		// metres and keeps the best, and at 04:00 the next try is at 08:00 today.
		SaveData.LastDaily = DateTime.MinValue;
		SaveData.ThrottleTutorial = false;
		SaveData.BestDaily = 45;
		CompleteLevelDaily d = Ride (m, 30);
		World.Run (3.5f);
		Assert.Equal (new object[] { 45f, "45m", 900f, 30, Left ("") }, new object[] { SaveData.BestDaily, d.bestTxt.text, d.bestMarker.anchoredPosition.x, SaveData.Money, d.tryAgainTxt.gameObject.activeSelf ? d.tryAgainTxt.text : null });
		Assert.StartsWith ("TRY AGAIN IN 0", d.tryAgainTxt.text);
	}
}
