/*
 * Keeps one current menu and switches between menus. Each Show method goes through ShowMenu, which
 * runs TransitionMenu and then FinishMenuChange as coroutines, optionally fading a cover out and
 * back in around the switch. The switch disables and hides the old menu and enables the new one.
 * It updates the ad banner, analytics page and overlay, then moves or snaps the 3D camera holder
 * to the new menu's pose and toggles the 3D camera and garage. Update passes per-frame work to the
 * current menu only while no fade runs. Startup sets up purchases, plugins and all screens, and
 * loads the game scene additively if no GameController exists.
 */
using Magic;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake; Instance returns null until this object has woken.
	/// </summary>
	private static MenuManager m_Instance;

	[HeaderAttribute("Menus")]
	public Menu outsideScreen;
	public TitleScreen titleScreen;
	public LobbyScreen lobbyScreen;
	public MultiplayerConnectScreen lobbyConnectScreen;
	public Menu characterSetup;
	public SinglePlayerScreen singlePlayerScreen;
	public Menu dailyTaskScreen;
	public Menu settingsScreen;
	public Menu endDailyScreen;
	public IAPScreen purchaseScreen;
	
	[HeaderAttribute("Ingame Menus")]
	public GameScreen gameScreen;
	public EndLevelScreen endLevelScreen;
	public Menu tempEndLevelScreen;
	public Menu completeScreen;

	[HeaderAttribute("Input")]
	public GameObject touchHandler;

	[HeaderAttribute("Camera")]
	public Camera camera3D;
	public Transform camera3DHolder;
	public GameObject garage3D;
	public Camera menuCamera;
	
	[HeaderAttribute("Camera Transition")]
	public SimpleBlit cameraCover;
	public Material fadeMaterial;
	/// <summary>
	/// In seconds: each fade half adds deltaTime / 0.3 to its timer, so at 60 fps a half takes
	/// about 18 frames.
	/// </summary>
	public const float TRANSITION_TIME = 0.3f;
	public AnimationCurve fadeCurve;
	/// <summary>
	/// True from the start of a fade-out until its fade-in ends; while set, Update skips the
	/// current menu's MyUpdate.
	/// </summary>
	private bool transitioning = false;

	[HeaderAttribute("Overlay")]
	public Overlay overlay;
	
	/// <summary>
	/// Start sets this to outsideScreen; FinishMenuChange replaces it on each switch.
	/// </summary>
	private Menu currentMenu;
	
	public static MenuManager Instance{
		get{
			return m_Instance;
		}
	}

	/// <summary>
	/// Pausing schedules the reminder for the next 08:00, when the daily opens again; resuming
	/// cancels all notifications. For example, a pause at 23:50 fires 8 h 10 min later, and a pause
	/// at 00:10 fires 7 h 50 min later.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if(pause){
			Debug.Log("Start Notification in menumanager");
			DateTime d = GameValues.NextDailyReset(System.DateTime.Now);
			PluginInterface.NativeInstance.SetNotification(d, "Trials Bike Go!", "Daily Challenge available! Play Now!");
		}else{
			Debug.Log("Clear Notification in menumanager");
			PluginInterface.NativeInstance.CancelNotifications();
		}
	}
	private GameController mGameController;
	public GameController gameController{
		get{
			// The GameController may come from the additively loaded game scene; while none is
			// found, the field stays null and every access searches again.
			if (mGameController == null){
				mGameController = FindObjectOfType<GameController>();
			}
			return mGameController;
		}
	}
	void Awake () {
		// Set first, so Instance works in any Start that runs after this Awake.
		m_Instance = this;
		GameLevelData.SetLevelIDS ();
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;


		PluginInterface.HouseAdInstance.GetXMLFromServer (true);

		// TransitionMenu reads this flag to tell whether a fade is already under way, so it must
		// start off.
		this.cameraCover.enabled = false;

		ProfanityFilter.LoadFilter ();
		// Hidden at start; ShowIAPScreen shows it, and BackPressed closes it before any menu gets
		// the back press.
		this.purchaseScreen.gameObject.SetActive (false);
	}

	/// <summary>
	/// Coin packs are consumable and add coins on each purchase. The no-ads product is
	/// non-consumable, sets NoAds and hides the banner. The no-ads button is hidden here at
	/// setup and again on purchase.
	/// </summary>
	void SetUpPurchases(){
		this.titleScreen.noAds.SetActive (false);
		List<PluginInterface.AVIAP> prod = new List<PluginInterface.AVIAP> ();
		prod.Add (new PluginInterface.AVIAP{ name = "trialscoin1", androidSKU = "trialscoin1", iOSSKU="trialscoin1", consumable = true, onPurchase = () => {
			SaveData.Money += 5000;
			AudioManager.Instance.PlaySound (AudioManager.Instance.purchase);
		} });
		prod.Add (new PluginInterface.AVIAP{ name = "trialscoin2", androidSKU = "trialscoin2",iOSSKU="trialscoin2", consumable = true, onPurchase = () => {
			SaveData.Money += 15000;
			AudioManager.Instance.PlaySound (AudioManager.Instance.purchase);
		} });
		prod.Add (new PluginInterface.AVIAP{ name = "trialscoin3", androidSKU = "trialscoin3",iOSSKU="trialscoin3", consumable = true, onPurchase = () => {
			SaveData.Money += 75000;
			AudioManager.Instance.PlaySound (AudioManager.Instance.purchase);
		} });
		prod.Add (new PluginInterface.AVIAP{ name = "trialscoin4", androidSKU = "trialscoin4",iOSSKU="trialscoin4", consumable = true, onPurchase = () => {
			SaveData.Money += 250000;
			AudioManager.Instance.PlaySound (AudioManager.Instance.purchase);
		} });
		prod.Add (new PluginInterface.AVIAP{ name = "trialsnoads", androidSKU = "trialsnoads",iOSSKU="trialsnoads", consumable = false, onPurchase = () => {
			SaveData.NoAds = true;
			AudioManager.Instance.PlaySound (AudioManager.Instance.purchase);
			this.titleScreen.noAds.SetActive(false);
			PluginInterface.AdmobInstance.HideBanner ();
		} });
		// Start calls this before the billing instance is created.
		PluginInterface.products = prod;
	}

	public void ShowIAPScreen(){
		this.purchaseScreen.gameObject.SetActive (true);
	}

	void Start () {
		this.overlay.gameObject.SetActive (true);
		SetUpPurchases ();

		PluginInterface.AdmobInstance.Create ();
		PluginInterface.UnityAdsInstance.Create ();
		PluginInterface.GoogleAnalyticsInstance.Create ();
		PluginInterface.BillingInstance.Create ();
		PluginInterface.GameServicesInstance.SignIn ();
		AVAchievementManager achManager = AVAchievementManager.Instance;

		this.outsideScreen.gameObject.SetActive (true);

		// Every screen but outsideScreen is deactivated before the MyStart calls below, so their
		// MyStart runs on inactive objects.
		this.titleScreen.gameObject.SetActive (false);
		this.gameScreen.gameObject.SetActive (false);
		this.completeScreen.gameObject.SetActive (false);
		this.lobbyScreen.gameObject.SetActive (false);
		this.characterSetup.gameObject.SetActive (false);
		this.singlePlayerScreen.gameObject.SetActive (false);
		this.endLevelScreen.gameObject.SetActive (false);
		this.tempEndLevelScreen.gameObject.SetActive (false);
		this.dailyTaskScreen.gameObject.SetActive (false);
		this.settingsScreen.gameObject.SetActive (false);
		this.lobbyConnectScreen.gameObject.SetActive (false);

		this.outsideScreen.MyStart ();
		this.titleScreen.MyStart ();
		this.gameScreen.MyStart ();
		this.completeScreen.MyStart ();
		this.lobbyScreen.MyStart ();
		this.characterSetup.MyStart ();
		this.singlePlayerScreen.MyStart ();
		this.endLevelScreen.MyStart ();
		this.tempEndLevelScreen.MyStart ();
		this.dailyTaskScreen.MyStart ();
		this.settingsScreen.MyStart ();
		this.lobbyConnectScreen.MyStart ();
		this.purchaseScreen.MyStart ();

		// The first menu gets no transition: its page view and overlay are set here, and the
		// camera holder is placed directly at its pose below.
		this.currentMenu = this.outsideScreen;
		PluginInterface.GoogleAnalyticsInstance.LogPageView (this.currentMenu.cameraSettings.screenName);

		this.overlay.MenuChanged (this.currentMenu);

		if (this.gameController == null) {
			// The additive load finishes on a later frame, so the gameController property keeps
			// searching until it is found.
			SceneManager.LoadScene("GameScene",LoadSceneMode.Additive);
		}




		this.camera3DHolder.localPosition = this.currentMenu.cameraSettings.cameraPosition;
		this.camera3DHolder.localRotation = Quaternion.Euler (this.currentMenu.cameraSettings.cameraRotation);
		// The fade cutoff starts at 0, the same value each fade-in ends on.
		fadeMaterial.SetFloat ("_Cutoff", 0);

		InputManager.Instance.TouchSwipe += new TouchSwipeEventHandler(SwipeHappened);
	}

	void SwipeHappened(object sender, Swipe.SwipeDirection s){
		
		// A right swipe opens leftMenu and a left swipe opens rightMenu. The single-player screen
		// goes through ShowSinglePlayerScreen(false), so its postcards are enabled.
		if (this.currentMenu.cameraSettings.canSwipe) {
			if (s == Swipe.SwipeDirection.Right && this.currentMenu.cameraSettings.leftMenu != null) {
				if (this.currentMenu.cameraSettings.leftMenu == this.singlePlayerScreen){
					ShowSinglePlayerScreen(false);
				}else{
					ShowMenu (this.currentMenu.cameraSettings.leftMenu);
				}
			} else if (s == Swipe.SwipeDirection.Left && this.currentMenu.cameraSettings.rightMenu != null) {
				if (this.currentMenu.cameraSettings.rightMenu == this.singlePlayerScreen){
					ShowSinglePlayerScreen(false);
				}else{
					ShowMenu (this.currentMenu.cameraSettings.rightMenu);
				}
			}
		}
	}
	

	// Update is called once per frame
	void Update () {
		// currentMenu is already the new menu during a fade, so the new menu starts getting
		// MyUpdate once the fade-in clears the flag.
		if (!this.transitioning) {
			currentMenu.MyUpdate();
		}
		if (Input.GetKeyDown (KeyCode.Escape)) {
			this.BackPressed ();
		}
	}
	public void BackPressed(){
		// An open purchase screen takes the back press and closes; otherwise the current menu
		// decides what back does.
		if (this.purchaseScreen.gameObject.activeSelf) {
			this.purchaseScreen.gameObject.SetActive (false);
		} else {
			this.currentMenu.BackPressed ();
		}
	}
	
	private void ShowMenu(Menu menu,Action enableAction=null){
		// enableAction runs after the new menu is enabled and the camera is set, before any
		// fade-in.
		this.StartCoroutine (this.TransitionMenu (menu,enableAction));
	}
	public bool IsTransitioning(){
		return this.transitioning;
	}
	IEnumerator TransitionMenu(Menu menu,Action enableAction=null){

		// Fades only when no cover is already up and either the 3D camera's on/off state will
		// change or the target is gameScreen. For example, two menus that both have cameraEnabled
		// true switch without a fade.
		if (!this.cameraCover.enabled && (this.camera3D.enabled != menu.cameraSettings.cameraEnabled || menu == this.gameScreen)) {
			
			this.transitioning = true;
			this.cameraCover.enabled = true;
			float time = 0;
			// The wait comes before each set, so the first cutoff value applies after one frame;
			// the timer runs from 0 past 1 in about TRANSITION_TIME.
			while(time < 1){
				time += Time.deltaTime *(1/MenuManager.TRANSITION_TIME);
				yield return new WaitForEndOfFrame();
				fadeMaterial.SetFloat ("_Cutoff", fadeCurve.Evaluate (time));
			}
			// Set to exactly 1 after the loop, whatever fadeCurve gave for the last timer value.
			fadeMaterial.SetFloat ("_Cutoff", 1);
			// Runs behind the full cover on every faded switch, not only when leaving the lobby.
			this.lobbyScreen.ClearLobby();
		}

		// Both checks sit behind !SaveData.Rated, so once Rated is set, neither runs here again.
		// With 5 medals and UnlockedMulti false, the unlock message shows once, and the flag stops
		// it repeating.
		if (menu == this.singlePlayerScreen && !SaveData.Rated) {
			if (SaveData.Medals >= 5 && !SaveData.UnlockedMulti){
				SaveData.UnlockedMulti = true;
				AVMsgBox.Show ("Multiplayer Unlocked", "You Unlocked Multiplayer!", AVMsgBoxType.OK);
			}

			// Matches when GameValues.levelDetails is the level at index 4 of pack 0. Rated is set
			// before the dialog, so a NO answer does not bring the prompt back.
			if (GameValues.levelDetails == GameLevelData.packs [0].levels [4]) {
				SaveData.Rated = true;
				AVMsgBox.Show ("Are You Enjoying the game?", "Are You Enjoying the game?", AVMsgBoxType.YES_NO, (response) =>{
					if (response == AVMsgBoxResponse.YES){
						AVMsgBox.Show("","Would you like to leave a review?", AVMsgBoxType.YES_NO, (response2) => {
							if (response2 == AVMsgBoxResponse.YES){
								PluginInterface.NativeInstance.OpenStoreToRate();
							}
						});
					}
				});
			}
		}

		// Started as its own coroutine after the fade-out has finished, or at once when no fade
		// was needed.
		StartCoroutine (FinishMenuChange(menu,enableAction));

	}

	IEnumerator FinishMenuChange(Menu menu,Action enableAction=null){
		// The old menu is disabled and hidden before the new one is activated and enabled.
		Menu previousMenu = currentMenu;
		this.currentMenu = menu;
		previousMenu.MyDisable ();
		previousMenu.RemoveFromScreen ();
		this.currentMenu.gameObject.SetActive (true);
		this.currentMenu.MyEnable ();

		// The banner shows only when the menu asks for it and NoAds is false; any menu without the
		// flag hides it.
		if (this.currentMenu.cameraSettings.showAdMobBanner) {
			if (!SaveData.NoAds) {
				PluginInterface.AdmobInstance.ShowBanner ();
			}
		} else {
			PluginInterface.AdmobInstance.HideBanner ();
		}
		PluginInterface.GoogleAnalyticsInstance.LogPageView (this.currentMenu.cameraSettings.screenName);
		this.overlay.MenuChanged (this.currentMenu);
		// camera3D.enabled still holds the previous menu's state here and is updated below, so the
		// holder is animated only when the camera was already on, and snapped otherwise.
		if (this.camera3D.enabled) {
			// Leaving outsideScreen, the holder curves through that screen's transitionMidPoint;
			// other moves go in a straight line.
			if (previousMenu == this.outsideScreen) {
				Vector3 midPoint = this.outsideScreen.cameraSettings.transitionMidPoint.localPosition;
				if (currentMenu.cameraSettings.hasIPadPosition && DeviceIsIPad ()) {
					StartCoroutine (MoveCamera (currentMenu.cameraSettings.iPadCameraPosition, midPoint,
						currentMenu.cameraSettings.cameraRotation));
				} else {
					StartCoroutine (MoveCamera (currentMenu.cameraSettings.cameraPosition, midPoint,
						currentMenu.cameraSettings.cameraRotation));
				}


			} else {
				if (currentMenu.cameraSettings.hasIPadPosition && DeviceIsIPad ()) {
					StartCoroutine (MoveCamera (currentMenu.cameraSettings.iPadCameraPosition,
						currentMenu.cameraSettings.cameraRotation));
				} else {
					StartCoroutine (MoveCamera (currentMenu.cameraSettings.cameraPosition,
						currentMenu.cameraSettings.cameraRotation));
				}
			}
		} else {

			if (currentMenu.cameraSettings.hasIPadPosition && DeviceIsIPad ()) {
				this.camera3DHolder.localPosition = currentMenu.cameraSettings.iPadCameraPosition;
			} else {
				this.camera3DHolder.localPosition = currentMenu.cameraSettings.cameraPosition;
			}
			this.camera3DHolder.localRotation = Quaternion.Euler (currentMenu.cameraSettings.cameraRotation);
		}

		// The garage follows the camera; when it is on, lighting switches to the menu zone and the
		// game controller despawns the level.
		this.camera3D.enabled = this.currentMenu.cameraSettings.cameraEnabled;
		this.garage3D.SetActive (this.camera3D.enabled);
		if (this.camera3D.enabled) {
			LightingManager.Instance.SetZone(LevelDetails.Area.MENU);
			this.gameController.DespawnLevel();
		}
		// ShowGameScreen passes MakeGame here, so the track loads after the new menu is enabled
		// and before the fade-in.
		if (enableAction != null) {
			enableAction ();
		}

		// Only a switch that faded out fades back in: the curve runs backwards, then the cutoff is
		// forced to 0, the cover turned off and transitioning cleared.
		if (transitioning) {
			float time = 0;
			while(time < 1){
				time += Time.deltaTime *(1/MenuManager.TRANSITION_TIME);
				yield return new WaitForEndOfFrame();
				fadeMaterial.SetFloat ("_Cutoff", fadeCurve.Evaluate (1-time));
			}

			fadeMaterial.SetFloat ("_Cutoff", 0);
			this.transitioning = false;
			this.cameraCover.enabled = false;
		}
	
	}
	
	private bool DeviceIsIPad(){
		// True for any aspect at or below 4:3 (about 1.333). 2048x1536 gives 1.333 and counts;
		// 1920x1080 gives 1.778 and does not; any portrait screen counts, since its ratio is below
		// 1.
		float ipadAspect = 1024f / 768f;
		float currentAspect = (float)Screen.width / (float)Screen.height;
		return currentAspect <= ipadAspect;
	}

	public void MoveGarageCameraTo(Vector3 pos, Vector3 rot){
		this.StartCoroutine (this.MoveCamera (pos,rot));
	}
	/// <summary>
	/// Lerping two lerps with one eased value traces a quadratic Bezier. At curve 0.5 the position
	/// is 0.25 start + 0.5 midPoint + 0.25 pos. The timer grows by plain deltaTime, so the move
	/// lasts about 1 second.
	/// </summary>
	IEnumerator MoveCamera(Vector3 pos,Vector3 midPoint, Vector3 rot)
	{
		Vector3 startPos = this.camera3DHolder.localPosition;
		Quaternion startRot = this.camera3DHolder.localRotation;
		Quaternion endRot = Quaternion.Euler (rot);
		float time = 0;
		while(time < 1)
		{
			float curve = currentMenu.cameraSettings.curve.Evaluate (time);
			Vector3 pos1 = Vector3.Lerp (startPos, midPoint,curve);
			Vector3 pos2 = Vector3.Lerp (midPoint, pos,curve);
			camera3DHolder.localPosition = Vector3.Lerp (pos1, pos2, curve);
			camera3DHolder.localRotation = Quaternion.Lerp (startRot, endRot, curve);
			time += Time.deltaTime * 1;
			yield return new WaitForEndOfFrame ();
		}
	}
	/// <summary>
	/// A straight move eased by the current menu's curve; the timer grows at twice deltaTime, so
	/// the move lasts about 0.5 seconds.
	/// </summary>
	IEnumerator MoveCamera(Vector3 pos, Vector3 rot)
	{
		Vector3 startPos = this.camera3DHolder.localPosition;
		Quaternion startRot = this.camera3DHolder.localRotation;
		Quaternion endRot = Quaternion.Euler (rot);
		float time = 0;
		while(time < 1)
		{
			float curve = currentMenu.cameraSettings.curve.Evaluate (time);
			this.camera3DHolder.localPosition = Vector3.Lerp (startPos, pos,curve);
			camera3DHolder.localRotation = Quaternion.Lerp (startRot, endRot, curve);
			time += Time.deltaTime * 2;
			yield return new WaitForEndOfFrame ();
		}
	}

	public void ShowDailyCompleteScreen(){
		this.ShowMenu (this.endDailyScreen);
	}
	public void ShowMultiPlayerStartScreen(string roomName = null){
		// Lowercased when given; null stays null, so the connect screen joins a random room.
		this.lobbyConnectScreen.SetRoomName (roomName != null ? roomName.ToLower () : roomName);
		this.ShowMenu (this.lobbyConnectScreen);
	}
	public void ShowGameScreen(){
		this.ShowMenu (this.gameScreen,() => {
			this.MakeGame();
		});
	}
	/// <summary>
	/// The track is loaded before bikes spawn and the first hazard is looked up.
	/// </summary>
	private void MakeGame(){
		
		this.gameController.LoadTrack ();
		this.gameScreen.SpawnBikes ();
		this.gameScreen.FindFirstHazard ();
	}
	public void ShowCompleteScreen(){
		this.ShowMenu (this.completeScreen);
	}

	public void ShowTitleScreen(){
		this.ShowMenu (this.titleScreen);
	}
	public void ShowPreGameLobby(){
		ShowMenu (this.lobbyScreen);
	}

	public void ShowDailyTaskScreen(){
		this.ShowMenu (this.dailyTaskScreen);
	}

	public void ShowSettingsScreen(){
		this.ShowMenu (this.settingsScreen);
	}

	public void ShowCharacterSetup(){
		this.ShowMenu (this.characterSetup);
	}

	public void ShowSinglePlayerScreen(bool returnToPack = false){
		// true reopens the current pack; false shows the postcards, as swipes do.
		if (returnToPack) {
			this.ShowMenu (this.singlePlayerScreen, () => {
				singlePlayerScreen.ShowCurrentPack ();
			});
		} else {
			this.ShowMenu (this.singlePlayerScreen, () => {
				singlePlayerScreen.EnablePostcards ();
			});
		}
	}
	
	public void ShowEndLevelScreen(){
		this.ShowMenu (this.endLevelScreen);
	}

	public void ShowTempEndLevelScreen(){
		this.ShowMenu (this.tempEndLevelScreen);
	}

	public void ReEnableInput(){
		this.touchHandler.gameObject.SetActive (true);
	}

	public void DisableInput(){
		this.touchHandler.gameObject.SetActive (false);
	}
}
