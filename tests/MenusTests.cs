/*
 * Drives the menu flow through the World, Engine, Input and PluginInterface test helpers, with
 * each test starting from World.Boot, World.Title or World.Reset. Screens are switched by taps,
 * swipes, Escape and direct MenuManager calls, then checked after World.Run gives the transition
 * time to finish. The plugin stub records page views, the banner flag and the scheduled
 * notification for the asserts. The Game collection keeps these tests from running in parallel
 * with the others in that collection.
 */
using System;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class MenusTests {
	/// <summary>
	/// Looks only at activeSelf, not at any transition, so callers run the world for a while before
	/// asking.
	/// </summary>
	static bool Showing (Menu menu) => menu.gameObject.activeSelf;

	static bool Banner => PluginInterface.AdmobInstance.bannerShown;

	// A finger across the screen from one x to another, then the camera move.
	static void Swipe (float from, float to) {
		// Each phase gets its own frame, so the input code sees the touch begin, move and end in
		// turn; y stays at 540.
		foreach ((TouchPhase phase, float x) in new[] { (TouchPhase.Began, from), (TouchPhase.Moved, to), (TouchPhase.Ended, to) }) {
			Input.SetTouches (new Touch { phase = phase, position = new Vector2 (x, 540) });
			Engine.Frame ();
		}
		// Clears the touch so the last Ended touch is not seen again in later frames.
		Input.SetTouches ();
		World.Run (1.5f);
	}

	[Fact]
	public void BootOpenAScreenAndGoBack () {
		MenuManager m = World.Boot ();
		Assert.True (Showing (m.outsideScreen));
		Assert.False (Showing (m.titleScreen));
		// Booting lands on the outside screen and logs its page view before any tap.
		Assert.Contains ("Page view: OutsideScreen", PluginInterface.Asked);
		World.Click ("TapToStart");
		World.Run (1.5f);
		Assert.True (Showing (m.titleScreen));
		Assert.False (Showing (m.outsideScreen));
		Assert.False (m.overlay.backButton.activeSelf);
		Assert.True (m.overlay.shopButton.activeSelf);
		Assert.True (Banner);
		World.Click ("Daily");
		World.Run (1.5f);
		Assert.True (Showing (m.dailyTaskScreen));
		Assert.False (Showing (m.titleScreen));
		Assert.True (m.overlay.backButton.activeSelf);
		// The camera holder must have reached the daily screen's camera position, within 0.1.
		Assert.True (Vector3.Distance (m.dailyTaskScreen.cameraSettings.cameraPosition, m.camera3DHolder.localPosition) < 0.1f);
		// Escape works as the back button here.
		Input.PressKey (KeyCode.Escape);
		World.Run (1.5f);
		Assert.True (Showing (m.titleScreen));
		Assert.False (Showing (m.dailyTaskScreen));
		// FindAll keeps only the page views, so other logged plugin calls do not change this
		// check.
		Assert.Equal (new[] { "Page view: OutsideScreen", "Page view: TitleScreen", "Page view: DailyScreen", "Page view: TitleScreen" },
			PluginInterface.Asked.FindAll (a => a.StartsWith ("Page view")));
	}

	[Fact]
	public void GarageLeavingScreensFadeAndTheBannerFollowsNoAds () {
		MenuManager m = World.Title ();
		m.ShowTempEndLevelScreen ();
		// After 0.1 s the fade is still under way, so the cover is on; a further second lets it
		// finish.
		World.Run (0.1f);
		Assert.True (m.cameraCover.enabled);
		Assert.True (m.IsTransitioning ());
		World.Run (1f);
		Assert.False (m.cameraCover.enabled);
		Assert.Equal (0, m.fadeMaterial.GetFloat ("_Cutoff"));
		Assert.False (m.camera3D.enabled);
		Assert.False (m.garage3D.activeSelf);
		Assert.False (Banner);
		// With NoAds set, the garage comes back with the title but the banner stays hidden.
		SaveData.NoAds = true;
		m.ShowTitleScreen ();
		World.Run (1.5f);
		Assert.True (m.garage3D.activeSelf);
		Assert.False (Banner);
	}

	[Fact]
	public void SwipesMoveToTheNeighbourMenus () {
		MenuManager m = World.Title ();
		// An 800-pixel swipe to the left moves one screen on each time, and on the daily screen a
		// third swipe leaves it where it is.
		Swipe (1400, 600);
		Assert.True (Showing (m.singlePlayerScreen));
		Swipe (1400, 600);
		Assert.True (Showing (m.dailyTaskScreen));
		Swipe (1400, 600);
		Assert.True (Showing (m.dailyTaskScreen));
		Swipe (600, 1400);
		Swipe (600, 1400);
		Assert.True (Showing (m.titleScreen));
		// Too short, or on a screen that does not swipe.
		Swipe (1000, 900);
		Assert.True (Showing (m.titleScreen));
		World.Click ("Settings");
		World.Run (1.5f);
		Swipe (600, 1400);
		Assert.True (Showing (m.settingsScreen));
	}

	[Fact]
	public void PauseSchedulesTheDailyReminderAndResumeCancelsIt () {
		World.Boot ();
		// For the next 08:00: tomorrow's at 10:00, today's at 04:00.
		foreach ((int hour, int days) in new[] { (10, 1), (4, 0) }) {
			// Clock sets the hour, so the two runs check the next 08:00 from either side of it.
			World.Clock (hour);
			Engine.Pause (true);
			// Value throws if no reminder was scheduled, so this also checks that pausing
			// scheduled one.
			var reminder = PluginInterface.NativeInstance.notification.Value;
			Assert.Equal (DateTime.Now.Date.AddDays (days).AddHours (8), reminder.time);
			Assert.Equal ("Daily Challenge available! Play Now!", reminder.message);
			Engine.Pause (false);
			Assert.Null (PluginInterface.NativeInstance.notification);
		}
	}

	[Fact]
	public void MultiplayerUnlockIsToldOnceAtFiveMedals () {
		MenuManager m = World.Title ();
		SaveData.Medals = 4;
		World.Click ("SinglePlayer");
		World.Run (1.5f);
		Assert.Empty (AVMsgBox.Open);
		m.ShowTitleScreen ();
		World.Run (1.5f);
		Assert.False (m.titleScreen.multiplayer.IsInteractable ());
		SaveData.Medals = 5;
		// Going out and back twice at five medals still opens only one message box, which is what
		// shows it is told once.
		for (int i = 0; i < 2; i++) {
			World.Click ("SinglePlayer");
			World.Run (1.5f);
			m.ShowTitleScreen ();
			World.Run (1.5f);
		}
		Assert.Equal ("Multiplayer Unlocked", Assert.Single (AVMsgBox.Open).title);

		// The panel opens, and the garage takes no touches under it until it closes.
		World.Click ("Multiplayer");
		// A tap on the WorldButton in the garage while the panel is open changes nothing, so the
		// title stays up.
		UnityEngine.Object.FindObjectOfType<WorldButton> ().SendMessage ("OnMouseUpAsButton");
		World.Run (1.5f);
		Assert.True (Showing (m.titleScreen));
		World.Click ("Close");
		UnityEngine.Object.FindObjectOfType<WorldButton> ().SendMessage ("OnMouseUpAsButton");
		World.Run (1.5f);
		// After the panel closes, the same tap goes through and opens the daily screen.
		Assert.True (Showing (m.dailyTaskScreen));
	}

	[Fact]
	public void LoaderGoesToTheMenusOnEscape () {
		World.Reset ();
		Scenes.Register ();
		UnityEngine.SceneManagement.SceneManager.LoadScene ("Loader");
		World.Run (0.5f);
		Assert.NotNull (UnityEngine.Object.FindObjectOfType<LoadGame> ());
		// Unity's == also counts a destroyed object as null, which Assert.Null would not.
		Assert.True (MenuManager.Instance == null);
		Input.PressKey (KeyCode.Escape);
		World.Run (0.5f);
		Assert.Null (UnityEngine.Object.FindObjectOfType<LoadGame> ());
		Assert.NotNull (MenuManager.Instance.gameController);
	}
}
