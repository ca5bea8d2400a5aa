/*
 * Builds the menu scene's objects in code and wires them together. Build fills MenuManager's
 * camera, garage, manager and screen fields, and hooks each button to its handler through
 * LayoutKit's persistent listeners. Page and Settings give each screen its camera place and
 * overlay flags. Swipe links neighbouring screens for side swiping, and Hint and Pan build the
 * repeated tutorial panels and lobby slots. Order matters in places: a screen or popup must exist
 * before another button can target its methods, and the network prefabs are registered before
 * anything else.
 */
using System;
using System.Reflection;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static LayoutKit;

/// <summary>
/// The "Interface" scene, built in code: MenuManager with its screens, overlay, cameras, garage
/// and managers. Title, single player and daily sit side by side in the garage, swiped between;
/// the in-game screens turn the garage camera off.
/// </summary>
public static class InterfaceScene {
	public static void Build(){
		// Registers the LobbyInfo and LevelInfo network prefabs by name before any UI exists, so
		// Photon can instantiate them once a room is joined.
		NetworkLayout.Register ();
		GameObject root = new GameObject ("MenuManager");
		Transform r = root.transform;
		MenuManager m = root.AddComponent<MenuManager> ();
		// Every screen, panel and the overlay is parented under this canvas; the cameras, garage
		// and managers hang off the root instead.
		Transform ui = Child (r, "Canvas", typeof(Canvas)).transform;

		m.camera3DHolder = Child (r, "Camera3DHolder").transform;
		m.camera3D = Add<Camera> (m.camera3DHolder, "Camera3D");
		m.menuCamera = Add<Camera> (r, "MenuCamera");
		m.cameraCover = m.menuCamera.gameObject.AddComponent<SimpleBlit> ();
		m.fadeMaterial = Resources.Load<Material> ("Materials/Transition");
		m.fadeCurve = AnimationCurve.EaseInOut (0, 0, 1, 1);
		m.garage3D = Child (r, "Garage");
		m.touchHandler = Child (r, "TouchHandler", typeof(InputManager));
		Child (r, "NetworkManager", typeof(NetworkManager));
		AudioManager audio = Add<AudioManager> (r, "AudioManager");
		// Fills each public AudioClip field of the manager from Resources by its own field name: a
		// field named jump would load "Audio/jump". Fields of other types are skipped, and a clip
		// that is not found leaves the field null.
		foreach (FieldInfo f in typeof(AudioManager).GetFields ()) {
			if (f.FieldType == typeof(AudioClip)) {
				f.SetValue (audio, Resources.Load<AudioClip> ("Audio/" + f.Name));
			}
		}
		audio.effectsSource = audio.gameObject.AddComponent<AudioSource> ();
		LightingManager lights = Add<LightingManager> (r, "Lighting");
		// The order must match LightingManager.SetZone, which turns on only the light whose index
		// equals the area value.
		lights.zoneLights = Array.ConvertAll (new[] { "MenuLight", "ForestLight", "DesertLight", "WinterLight" }, n => Child (lights.transform, n));

		// Page's last argument defaults to true here, so this screen keeps the garage camera on;
		// it shows no back button, shop or banner.
		Menu outside = m.outsideScreen = Page<Menu> (ui, "OutsideScreen", new Vector3 (0, 3, -25), 0, false, false, false);
		outside.cameraSettings.transitionMidPoint = Point (r, "MidPoint", new Vector3 (0, 4, -12));
		Button (outside.transform, "TapToStart", m.ShowTitleScreen);

		LobbyPanel lobbyPanel = Add<LobbyPanel> (ui, "LobbyPanel");
		Button (lobbyPanel.transform, "QuickPlay", lobbyPanel.QuickPlay);
		Button (lobbyPanel.transform, "PrivateMatch", lobbyPanel.PrivateMatch);
		Button (lobbyPanel.transform, "Close", lobbyPanel.CloseClicked);
		lobbyPanel.gameObject.SetActive (false);

		IAPScreen shop = m.purchaseScreen = Page<IAPScreen> (ui, "PurchaseScreen", Vector3.zero, 0, false, false, false);
		// buy and costLabels are parallel arrays of five, and Cost1..Cost5 and Buy1..Buy5 take
		// their numbers from i + 1. A label array shorter than buy would throw inside the loop.
		UnityAction[] buy = { shop.RequestPurchase1, shop.RequestPurchase2, shop.RequestPurchase3, shop.RequestPurchase4, shop.RequestPurchase5 };
		string[] costLabels = { "5,000 COINS", "15,000 COINS", "75,000 COINS", "250,000 COINS", "NO ADS" };
		shop.costs = new Text[buy.Length];
		for (int i = 0; i < buy.Length; i++) {
			shop.costs [i] = Text (shop.transform, "Cost" + (i + 1), costLabels [i]);
			Button (shop.transform, "Buy" + (i + 1), buy [i]);
		}
		Button (shop.transform, "WatchVideo", shop.WatchVideo);
		Button (shop.transform, "Close", shop.Close);

		NoAdsPopup noAds = Add<NoAdsPopup> (ui, "NoAdsPopup");
		Button (noAds.transform, "Close", noAds.CloseClicked);
		// This Purchase button carries two persistent listeners: the popup's own PurchaseClicked
		// and the shop's fifth request, the one labelled NO ADS. The shop must therefore be built
		// before this line.
		UnityEventTools.AddVoidPersistentListener (Button (noAds.transform, "Purchase", noAds.PurchaseClicked).onClick, shop.RequestPurchase5);
		noAds.gameObject.SetActive (false);

		TitleScreen title = m.titleScreen = Page<TitleScreen> (ui, "TitleScreen", new Vector3 (0, 1.6f, -6), 0, false, true, true);
		Transform t = title.transform;
		Button (t, "SinglePlayer", m.ShowSinglePlayerScreen, false);
		title.lobbyPanel = lobbyPanel;
		title.multiplayer = Button (t, "Multiplayer", title.ShowLobbyPanel);
		Button (t, "Daily", m.ShowDailyTaskScreen);
		Button (t, "Settings", m.ShowSettingsScreen);
		Button (t, "Garage", m.ShowCharacterSetup);
		// Uses the bool overload, so clicking stores SetActive with the argument true and shows
		// the popup hidden above.
		title.noAds = Button (t, "NoAds", noAds.gameObject.SetActive, true).gameObject;

		// PackLayout builds the postcards, and each postcard gets the 3D camera's transform as its
		// cameraParent.
		SinglePlayerScreen single = m.singlePlayerScreen = PackLayout.Build (ui, m.camera3D.transform);
		// The camera places for the three swipe screens differ only in x: 0 for the title, 5 for
		// single player and 10 for daily, so a swipe moves the camera 5 units sideways.
		Settings (single, new Vector3 (5, 1.6f, -6), 0, true, true, true);

		DailyTask daily = Page<DailyTask> (ui, "DailyScreen", new Vector3 (10, 1.6f, -6), 0, true, true, true);
		m.dailyTaskScreen = daily;
		// This board sits inside the garage model, so tapping it in the 3D view opens the same
		// daily screen as the title's Daily button.
		daily.worldTouch = Add<WorldButton> (m.garage3D.transform, "DailyBoard");
		UnityEventTools.AddVoidPersistentListener (daily.worldTouch.onClick, m.ShowDailyTaskScreen);
		daily.playDailyButton = Button (daily.transform, "PlayDaily", daily.StartDaily);
		daily.tryAgainTxt = Text (daily.transform, "TryAgain");
		daily.challengeText = Text (daily.transform, "Challenge", "RIDE AS FAR AS YOU CAN");
		Swipe (title, single);
		// Called after the title-single link, so single player ends up with the title on its left
		// and daily on its right.
		Swipe (single, daily);

		// Settings sits at x = -5, left of the title, but it is not swipe-linked; only its Done
		// button leads back.
		m.settingsScreen = Page<Menu> (ui, "SettingsScreen", new Vector3 (-5, 1.6f, -6), 0, false, false, true);
		Button (m.settingsScreen.transform, "Done", m.ShowTitleScreen);
		m.characterSetup = Page<Menu> (ui, "GarageScreen", new Vector3 (0, 1.2f, -3), 0, false, true, true);
		Button (m.characterSetup.transform, "Done", m.ShowTitleScreen);

		// The connect screen and the lobby share one camera place, turned 180 degrees to face the
		// other way.
		m.lobbyConnectScreen = Page<MultiplayerConnectScreen> (ui, "LobbyConnectScreen", new Vector3 (0, 1.6f, 6), 180, false, false, false);
		Text (m.lobbyConnectScreen.transform, "Status", "CONNECTING");
		// The in-game and end screens pass garage = false, so their camera settings switch the
		// garage camera off.
		GameScreen game = m.gameScreen = Page<GameScreen> (ui, "GameScreen", Vector3.zero, 0, false, false, false, false);
		LobbyScreen lobby = m.lobbyScreen = Page<LobbyScreen> (ui, "LobbyScreen", new Vector3 (0, 1.6f, 6), 180, true, false, false);
		Transform l = lobby.transform;
		lobby.roomNameText = Text (l, "RoomName");
		lobby.timeRemaining = Text (l, "TimeRemaining");
		lobby.gameScreen = game;
		lobby.lobbyPlayer1 = Pan (l, 1);
		lobby.lobbyPlayer2 = Pan (l, 2);
		lobby.lobbyPlayer3 = Pan (l, 3);
		lobby.lobbyPlayer4 = Pan (l, 4);
		Button (l, "Ready", lobby.ReadyBtnClick);

		Transform g = game.transform;
		LevelProgressBar bar = game.levelProgressBar = Add<LevelProgressBar> (g, "ProgressBar");
		bar.bar = Image (bar.transform, "Bar").rectTransform;
		bar.playerHolder = Child (bar.transform, "Players").transform;
		bar.checkpointHolder = Child (bar.transform, "Checkpoints").transform;
		// Pointer and CheckpointMarker live under an inactive holder and serve only as the bar's
		// prefabs.
		Transform templates = Templates (g);
		LevelProgressBarTracker pointer = Add<LevelProgressBarTracker> (templates, "Pointer");
		pointer.playerDefault = Resources.Load<Sprite> ("Sprites/PlayerIcon");
		bar.pointerPrefab = pointer.gameObject;
		bar.checkpointPrefab = Child (templates, "CheckpointMarker", typeof(LevelProgressBarCheckpoint));
		bar.playerSprites = Array.ConvertAll (new[] { "Rider1", "Rider2", "Rider3" }, n => Resources.Load<Sprite> ("Sprites/" + n));
		game.countDownText = Text (g, "CountDown");
		// Only the minimum is set, so the range is -1 to the Slider default maximum of 1, centred
		// on 0 for no lean.
		game.leanSlider = Slider (g, "Lean", -1);
		UnityEventTools.AddVoidPersistentListener (game.leanSlider.onValueChanged, game.LeanChanged);
		// The lean slider receives both value changes and press and release events, the latter
		// through an EventTrigger.
		Hold (game.leanSlider.gameObject, game.LeanPressed, game.LeanReleased);
		Hold (Child (g, "Throttle"), game.ThrottleDown, game.ThrottleUp);
		Hold (Child (g, "Brake"), game.BrakeDown, game.BrakeUp);
		Hold (Child (g, "Left"), game.LeftDown, game.LeftUp);
		Hold (Child (g, "Right"), game.RightDown, game.RightUp);
		game.pauseBtn = Button (g, "Pause", game.PausePressed).gameObject;
		PausePanel pause = Add<PausePanel> (g, "PausePanel");
		Button (pause.transform, "Resume", pause.Resume);
		Button (g, "Bail", game.BailFromBike);
		game.boostBar = Slider (g, "Boost");
		game.boostSource = game.gameObject.AddComponent<AudioSource> ();
		game.dailyProgress = Text (g, "DailyProgress");
		game.timeText = Text (g, "Time");
		game.timeWarningText = Text (g, "TimeWarning");
		game.task2Progress = Text (g, "Task2Progress");
		game.task2Target = Text (g, "Task2Target");
		game.task2Lock = Child (g, "Task2Lock");
		game.multiPositionText = Text (g, "Position");
		// Each of the four hints is built hidden and shares EndTutorial as its OK handler.
		game.tutorials = new GameScreen.TutorialInfo {
			ThrottleTutorial = Hint (g, "ThrottleTutorial", game.EndTutorial),
			RotateTutorial = Hint (g, "RotateTutorial", game.EndTutorial),
			CheckpointTutorial = Hint (g, "CheckpointTutorial", game.EndTutorial),
			AvoidTutorial = Hint (g, "AvoidTutorial", game.EndTutorial)
		};

		EndLevelScreen end = m.endLevelScreen = Page<EndLevelScreen> (ui, "EndLevelScreen", Vector3.zero, 0, false, false, false, false);
		Transform e = end.transform;
		end.gameScreen = game;
		end.tutorials = new EndLevelScreen.TutorialInfo {
			FinishedTutorial = Hint (e, "FinishedTutorial", end.EndTutorial),
			RetryTutorial = Hint (e, "RetryTutorial", end.EndTutorial),
			TutorialFade = Hint (e, "TutorialFade", null)
		};
		end.moneyTxt = Text (e, "Money");
		end.coinTarget = Child (e, "CoinTarget").transform;
		CompleteMultiPanel multi = end.completeMultiPanel = Add<CompleteMultiPanel> (e, "MultiResult");
		multi.positionText = Text (multi.transform, "Place");
		multi.prizeText = Text (multi.transform, "Prize");
		Button (multi.transform, "Ready", end.ReadyBtnClick);
		Button (multi.transform, "Leave", end.BackBtnClick);

		m.tempEndLevelScreen = Page<TempEndLevelScreen> (ui, "TempEndLevelScreen", Vector3.zero, 0, false, false, false, false);
		m.completeScreen = Page<Menu> (ui, "CompleteScreen", Vector3.zero, 0, false, false, false, false);
		m.endDailyScreen = Page<EndDailyScreen> (ui, "EndDailyScreen", Vector3.zero, 0, false, false, false, false);
		// Unlike its siblings, this screen is also deactivated straight after building.
		m.endDailyScreen.gameObject.SetActive (false);

		m.overlay = Add<Overlay> (ui, "Overlay");
		m.overlay.backButton = Button (m.overlay.transform, "Back", m.BackPressed).gameObject;
		m.overlay.shopButton = Button (m.overlay.transform, "Shop", m.ShowIAPScreen).gameObject;
		// The overlay starts hidden, after its two buttons are wired.
		m.overlay.gameObject.SetActive (false);
	}

	// A screen with its camera place in the garage; the shop button comes with coins and medals.
	static T Page<T>(Transform ui, string name, Vector3 position, float yaw, bool back, bool shop, bool banner, bool garage = true) where T : Menu {
		// The screen name passed here becomes the object's name, and Settings copies that name
		// into screenName.
		return Settings (Add<T> (ui, name), position, yaw, back, shop, banner, garage);
	}

	/// <summary>
	/// Camera rotation is always a 10 degree pitch plus the given yaw. Coins and medals show
	/// exactly when the shop button does, and the curve is a 0-to-1 ease over one unit of time.
	/// </summary>
	static T Settings<T>(T menu, Vector3 position, float yaw, bool back, bool shop, bool banner, bool garage = true) where T : Menu {
		menu.cameraSettings = new Menu.CameraSettings {
			cameraPosition = position, cameraRotation = new Vector3 (10, yaw, 0), curve = AnimationCurve.EaseInOut (0, 0, 1, 1),
			showBackBtn = back, showShopBtn = shop, showCoins = shop, showMedals = shop, showAdMobBanner = banner,
			cameraEnabled = garage, screenName = menu.name
		};
		return menu;
	}

	static void Swipe(Menu left, Menu right){
		// Both screens become swipeable, and the link runs in both directions, right from left and
		// left from right.
		left.cameraSettings.canSwipe = right.cameraSettings.canSwipe = true;
		left.cameraSettings.rightMenu = right;
		right.cameraSettings.leftMenu = left;
	}

	// A tutorial panel, hidden until shown, with its text and the button that dismisses it.
	static GameObject Hint(Transform parent, string name, UnityAction ok){
		GameObject h = Child (parent, name);
		if (ok != null) {
			// The hint text is the panel's own name, for example "ThrottleTutorial".
			Text (h.transform, "Hint", name);
			Button (h.transform, "OK", ok);
		}
		h.SetActive (false);
		return h;
	}

	// One player's pan in the lobby: rider, bike, name and the lift that raises it when ready.
	static LobbyCharacter Pan(Transform parent, int i){
		// Slots are named Player1 to Player4, and their name texts Player1Name and onward, from
		// the number passed in.
		LobbyCharacter c = Add<LobbyCharacter> (parent, "Player" + i);
		c.characterHolder = Child (c.transform, "Character").transform;
		c.shopCharacter = Add<ShopCharacter> (c.characterHolder, "Rider");
		c.bikeHolder = Child (c.transform, "Bike").transform;
		c.nameText = Text (c.transform, "Player" + i + "Name");
		c.bikeLift = Add<Animator> (c.transform, "BikeLift");
		return c;
	}
}
