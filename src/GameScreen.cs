/*
 * Runs the in-race HUD and the touch input. Button handlers set throttle, brake and a lean target
 * that MyUpdate eases toward, and the getters expose these values to readers. MyStart subscribes
 * to static bike and checkpoint events; MyEnable resets level values and picks which task,
 * position or daily widgets show. Each MyUpdate call ticks the network manager and the game
 * controller, runs tutorials that freeze time, refreshes the trophy or position text, drives the
 * countdown and its beeps, and moves to an end screen when the race ends. In a daily challenge,
 * distance is measured along x from the start placer to the bike's front wheel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Photon;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class GameScreen : Menu
{
  public LevelProgressBar levelProgressBar;

  public Text countDownText;

  public Slider leanSlider;

  public GameObject pauseBtn;

  public Slider boostBar;

  public AudioSource boostSource;

  public Text dailyProgress;

  public Text timeText;

  public Text timeWarningText;

  public Text task2Progress;

  public Text task2Target;

  public GameObject task2Lock;

  public Text multiPositionText;

  /// <summary>
  /// Starts at 1 so the first frame of a rising bar retunes the boost pitch at once; it is set back
  /// to 1 whenever the bar is not rising.
  /// </summary>
  private float boostTime = 1f;

  /// <summary>
  /// No countdown value equals -1, so the first value seen always passes the change test.
  /// </summary>
  private int previouscountdownValue = -1;

  private float mLeanValue;

  private float mLeanTargetValue;

  private bool mThrottlePressed;

  private bool mBrakePressed;

  public TutorialInfo tutorials;

  private bool checkpointPassed;

  private Checkpoint checkpoint;

  private float tutorialTime;

  private float boostTarget;

  public static System.Action OnPause;

  private bool playedGo;

  /// <summary>
  /// Calls left before UpdateTop next refreshes its text.
  /// </summary>
  private int timeToUpdate;

  public float GetLeanValue()
  {
    return mLeanValue;
  }

  public bool IsThrottlePressed()
  {
    return mThrottlePressed;
  }

  public bool IsBrakePressed()
  {
    return mBrakePressed;
  }

  public override void MyStart()
  {
    levelProgressBar.MyAwake();

    Motorcycle_Controller.BoostValueChanged += BoostChanged;
    Motorcycle_Controller.TrickPerformed += DisplayTrick;
    Checkpoint.DisplayTimeDifference += DisplayTimeDifference;
    Checkpoint.FirstCheckPointPassed += FirstCheckPointPassed;
  }

  /// <summary>
  /// Any focus change, gained or lost, pauses a single-player game, since hasFocus is not checked.
  /// </summary>
  private void OnApplicationFocus(bool hasFocus)
  {
    if (GameValues.singlePlayer)
    {
      Debug.Log("PAuse time");
      PausePressed();
    }
  }

  public override void MyEnable()
  {
    GameValues.ResetToStartOfLevel();

    // Task 2 widgets appear only on a normal single-player level after trophy 1; multiplayer shows
    // the race position instead, and otherwise the lock covers task 2.
    if (GameValues.singlePlayer && !GameValues.inDailyChallenge && GameValues.levelDetails.CompletedTrophy1())
    {
      task2Progress.gameObject.SetActive(true);
      task2Target.gameObject.SetActive(true);
      task2Lock.SetActive(false);
      multiPositionText.gameObject.SetActive(false);
      task2Target.text = GameValues.levelDetails.GetTrophy2Target();
    }
    else if (!GameValues.singlePlayer)
    {
      multiPositionText.gameObject.SetActive(true);
      task2Lock.SetActive(false);
      task2Progress.gameObject.SetActive(false);
      task2Target.gameObject.SetActive(false);
    }
    else
    {
      multiPositionText.gameObject.SetActive(false);
      task2Lock.SetActive(true);
      task2Progress.gameObject.SetActive(false);
      task2Target.gameObject.SetActive(false);
    }

    if (GameValues.inDailyChallenge && GameValues.singlePlayer)
    {
      // A daily run tracks its best distance instead of showing the progress bar, and it has no
      // pause button.
      bestDistance = 0;
      levelProgressBar.gameObject.SetActive(false);
      dailyProgress.gameObject.SetActive(true);
      // FindMarkers reads the start and finish placers at the end of this frame; if a placer is
      // absent, the earlier startX or endX stays.
      StartCoroutine(FindMarkers());
      pauseBtn.SetActive(false);
    }
    else
    {
      levelProgressBar.gameObject.SetActive(true);
      dailyProgress.gameObject.SetActive(false);
      pauseBtn.SetActive(true);
    }

    // Looked up on the first enable and kept; the spotlight and its camera serve every tutorial
    // overlay.
    if (tutorials.TutorialFade == null)
    {
      tutorials.TutorialFade = FindObjectOfType<SpotLightControl>();
      tutorials.gameCamera = tutorials.TutorialFade.GetComponent<Camera>();
    }

    tutorials.TutorialFade.enabled = false;

    UpdateTop();
  }

  IEnumerator FindMarkers()
  {
    yield return new WaitForEndOfFrame();

    var sp = FindObjectOfType<StartPlacer>();
    if (sp != null)
    {
      startX = sp.transform.position.x;
    }

    var fp = FindObjectOfType<FinishPlacer>();
    if (fp != null)
    {
      endX = fp.transform.position.x;
    }
  }

  private void DisplayTrick(Motorcycle_Controller.BikeTrick trick)
  {
  }

  public void FirstCheckPointPassed(Checkpoint c)
  {
    checkpoint = c;
    checkpointPassed = true;
  }

  private void TutorialUpdate()
  {
    // At most one tutorial starts per call, tried in the order throttle, rotate, checkpoint,
    // avoid. Each one sets its saved flag so it shows once, and each freezes play with timeScale
    // 0.
    if (GameValues.singlePlayer && !tutorials.TutorialFade.enabled)
    {
      if (!SaveData.ThrottleTutorial && LevelInfo.Instance.CanRace())
      {
        tutorials.ThrottleTutorial.SetActive(true);
        tutorials.TutorialFade.enabled = true;
        tutorials.TutorialFade.radius = 0;
        Time.timeScale = 0;
        SaveData.ThrottleTutorial = true;
        tutorialTime = 0;
      }
      else if (!SaveData.RotateTutorial && checkpointPassed)
      {
        tutorials.RotateTutorial.SetActive(true);
        tutorials.TutorialFade.enabled = true;
        SaveData.RotateTutorial = true;
        tutorials.TutorialFade.radius = 0;
        Time.timeScale = 0;
        // Clearing the flag makes the checkpoint tutorial wait for a later checkpoint rather than
        // follow straight after the rotate one.
        checkpointPassed = false;
        tutorialTime = 0;
      }
      else if (checkpointPassed && !SaveData.CheckpointTutorial)
      {
        tutorials.CheckpointTutorial.SetActive(true);
        tutorials.TutorialFade.enabled = true;
        SaveData.CheckpointTutorial = true;
        tutorials.TutorialFade.radius = 0.15f;
        // The offset moves the spot 0.3 left and 1 up from the checkpoint; the viewport y is
        // flipped for spotCenter.
        var pos = tutorials.gameCamera.WorldToViewportPoint(Checkpoint.lastPoint.position - new Vector3(0.3f, -1, 0));
        tutorials.TutorialFade.spotCenter = new Vector2(pos.x, 1 - pos.y);
        Time.timeScale = 0;
        tutorialTime = 0;
      }
      else if (firstHazard != null && !SaveData.AvoidTutorial)
      {
        // The avoid tutorial fires once the front wheel's x passes the leftmost hazard found by
        // FindFirstHazard.
        if (MenuManager.Instance.gameController.bikeSync.frontWheel.transform.position.x > firstHazard.transform.position.x)
        {
          tutorials.AvoidTutorial.SetActive(true);
          tutorials.TutorialFade.enabled = true;
          tutorials.TutorialFade.radius = 0.2f;
          var pos = tutorials.gameCamera.WorldToViewportPoint(firstHazard.transform.position + new Vector3(1, 1, 0));
          tutorials.TutorialFade.spotCenter = new Vector2(pos.x, 1 - pos.y);
          SaveData.AvoidTutorial = true;
          Time.timeScale = 0;
          tutorialTime = 0;
        }
      }
    }
    else if (tutorials.TutorialFade.enabled)
    {
      // Unscaled time still advances while timeScale is 0, which lets EndTutorial measure how long
      // the overlay has been up.
      tutorialTime += Time.unscaledDeltaTime;
    }
  }

  public void EndTutorial()
  {
    // Taps in the first 0.5 s of an overlay are ignored, so a tutorial cannot be dismissed by the
    // tap that was already in progress.
    if (tutorialTime > 0.5)
    {
      Time.timeScale = 1;
      tutorials.AvoidTutorial.SetActive(false);
      tutorials.CheckpointTutorial.SetActive(false);
      tutorials.RotateTutorial.SetActive(false);
      tutorials.ThrottleTutorial.SetActive(false);
      tutorials.TutorialFade.enabled = false;
      if (checkpoint != null)
      {
        checkpoint.EndTutorial();
        checkpoint = null;
      }

      // The hazard is dropped only after the avoid tutorial has been shown, which stops the
      // position check.
      if (firstHazard != null && SaveData.AvoidTutorial)
      {
        firstHazard = null;
      }
    }
  }

  private void DisplayTimeDifference(float time)
  {
    Debug.Log(("Difference = " + time));
  }

  private void BoostChanged(float value)
  {
    boostTarget = value;
  }

  public void SpawnBikes()
  {
    MenuManager.Instance.gameController.SpawnBike();
    // The AI opponent is spawned only in single player; the input state below is cleared so no
    // press carries over from the last run.
    if (GameValues.singlePlayer)
    {
      MenuManager.Instance.gameController.SpawnAIBike();
    }

    mLeanValue = 0;
    mLeanTargetValue = 0;
    mThrottlePressed = false;
    mBrakePressed = false;
    playedGo = false;
  }

  public void BailFromBike()
  {
    if (LevelInfo.Instance.CanRace())
    {
      MenuManager.Instance.gameController.bike.crash = true;
    }
  }

  public void PreLoadLevel()
  {
    // LevelInfo is created only when single player has none yet; the analytics label is the pack
    // and level joined with a dash.
    if (GameValues.singlePlayer && LevelInfo.Instance == null)
    {
      MenuManager.Instance.gameController.CreateLevelInfo();
      LevelInfo.Instance.SetLevels(GameValues.levelDetails);
      PluginInterface.GoogleAnalyticsInstance.LogEvent(
        "Level",
        GameValues.levelDetails.GetPack() +
        "-" + GameValues.levelDetails.GetLevel(), "Started", 0L);
    }
  }

  private void OnApplicationPause(bool pauseStatus)
  {
    Debug.Log("pause leave room");
    // Going to the background in multiplayer leaves the room and tells the player.
    if (pauseStatus && !GameValues.singlePlayer)
    {
      NetworkManager.Instance.LeaveRoom();
      AVMsgBox.Show("Room left", "Kicked from room due to interuption");
    }
  }

  public void PausePressed()
  {
    if (!MenuManager.Instance.IsTransitioning())
    {
      if (OnPause != null)
      {
        OnPause();
      }

      // Only single player freezes time; in multiplayer the OnPause listeners still run but the
      // race keeps going.
      if (GameValues.singlePlayer)
      {
        Time.timeScale = 0;
      }
    }
  }

  public float GetBikeProgress()
  {
    return MenuManager.Instance.gameController.bikeSync.frontWheel.transform.position.x - startX;
  }

  public float GetLevelDistance()
  {
    Debug.Log("EndX = " + endX);
    return endX - startX;
  }

  private void UpdateDailyProgress()
  {
    float d = GetBikeProgress();
    // Only new maximums are shown, so backing up never lowers the daily distance.
    if (d > bestDistance)
    {
      bestDistance = d;
      dailyProgress.text = (int)bestDistance + "M";
    }
  }

  public float GetDailyDistance()
  {
    return bestDistance;
  }

  private void UpdateTop()
  {
    // Refreshes when the counter reaches zero, or on every call while time is frozen. After a
    // refresh the counter is 10, so during play it refreshes every eleventh call.
    if (timeToUpdate == 0 || Time.timeScale == 0)
    {
      if (GameValues.singlePlayer)
      {
        task2Progress.text = GameValues.levelDetails.GetTrophy2Progress() + string.Empty;
      }
      else
      {
        var players = FindObjectsOfType<BikeSync>();
        // Sorts by front-wheel x, furthest first, and the local bike's index gives its place: with
        // three bikes and ours second, the text reads 2/3. With no local bike, place stays 0 and
        // shows 1.
        Array.Sort(players, delegate(BikeSync user1, BikeSync user2)
        {
          return -user1.frontWheel.position.x.CompareTo(user2.frontWheel.position.x);
        });

        int place = 0;
        for (int i = 0; i < players.Length; i++)
        {
          if (players[i].photonView.isMine)
          {
            place = i;
          }
        }

        multiPositionText.text = (place + 1) + "/" + players.Length;
      }

      timeToUpdate = 10;
    }
    else
    {
      timeToUpdate--;
    }
  }

  private bool leanPressed;

  public override void MyUpdate()
  {
    NetworkManager.Instance.MyUpdate();
    MenuManager.Instance.gameController.MyUpdate();
    TutorialUpdate();
    UpdateTop();

    if (GameValues.singlePlayer && GameValues.inDailyChallenge)
    {
      UpdateDailyProgress();
    }

    // Handle lean.
    if (mLeanTargetValue < mLeanValue)
    {
      // Lean moves 8 units per second toward the target and stops at it; at 60 fps, going from 0
      // to 1 takes about 8 frames.
      mLeanValue -= Time.deltaTime * 8f;
      if (mLeanValue < mLeanTargetValue)
      {
        mLeanValue = mLeanTargetValue;
      }
    }
    else if (mLeanTargetValue > mLeanValue)
    {
      mLeanValue += Time.deltaTime * 8f;
      if (mLeanValue > mLeanTargetValue)
      {
        mLeanValue = mLeanTargetValue;
      }
    }

    // The countdown text hides once the race has run for more than 1 s, so Go stays up for the
    // first second.
    if (LevelInfo.Instance.CanRace() && LevelInfo.Instance.GetTimeUsed() > 1f)
    {
      countDownText.gameObject.SetActive(false);
    }
    else
    {
      countDownText.gameObject.SetActive(true);

      if (LevelInfo.Instance.CanRace())
      {
        countDownText.text = "Go";
        if (!playedGo)
        {
          // During the countdown the level values are reset every frame; they are reset once more
          // at Go, when the sound plays.
          GameValues.ResetToStartOfLevel();
          AudioManager.Instance.PlaySound(AudioManager.Instance.countdownGo);
          playedGo = true;
        }
      }
      else
      {
        GameValues.ResetToStartOfLevel();
        // The shown number rounds the remaining time up: 2.4 s shows 3.
        countDownText.text = ((int)LevelInfo.Instance.GetCountDownTime() + 1).ToString();
        TestToPlayCountdownSound();
      }
    }

    if (!leanPressed)
    {
      // While the slider is not held, its value halves each frame, from 1 to 0.5 to 0.25, drifting
      // back to the centre.
      leanSlider.value = leanSlider.value * 0.5f;
    }

    // A local multiplayer finish is checked first; in every branch time is unfrozen before the
    // screen change.
    if (!GameValues.singlePlayer && MenuManager.Instance.gameController.bikeSync.bike.IsFinished())
    {
      Time.timeScale = 1;
      MenuManager.Instance.ShowTempEndLevelScreen();
    }
    else if (LevelInfo.Instance.gameState == LevelInfo.GameState.END_LEVEL)
    {
      Time.timeScale = 1;
      MenuManager.Instance.ShowEndLevelScreen();
    }
    else if (LevelInfo.Instance.gameState == LevelInfo.GameState.END_GAME)
    {
      Time.timeScale = 1;
      MenuManager.Instance.ShowEndLevelScreen();
    }

    // The bar rises at one full bar per second toward the target, and the pitch is set to 1 plus
    // the fill every 0.2 s; when the target is at or below the bar, the bar jumps straight to it.
    if (boostTarget > boostBar.normalizedValue)
    {
      boostBar.normalizedValue += Time.deltaTime;
      boostTime += Time.deltaTime;
      if (boostTime > 0.2f)
      {
        boostTime = 0;
        boostSource.pitch = 1f + boostBar.normalizedValue;
      }
    }
    else
    {
      boostBar.normalizedValue = boostTarget;
      boostTime = 1;
    }

    UpdateTimes();
  }

  private void UpdateTimes()
  {
    // In multiplayer, a seconds-left warning appears once anyone has finished.
    if (!GameValues.singlePlayer && LevelInfo.Instance.HasSomeoneFinished())
    {
      timeWarningText.gameObject.SetActive(true);
      timeWarningText.text = (int)(LevelInfo.Instance.GetTimeLeft()) + "s left";
    }
    else
    {
      timeWarningText.gameObject.SetActive(false);
    }

    timeText.text = LevelInfo.Instance.GetTime();
  }

  private void TestToPlayCountdownSound()
  {
    // play beep sounds for countdown
    int countDown = (int)LevelInfo.Instance.GetCountDownTime() + 1;
    // A beep plays only when the shown number changes, and only for the values 1 to 5.
    if (countDown != previouscountdownValue)
    {
      previouscountdownValue = countDown;
      if (countDown == 1)
      {
        AudioManager.Instance.PlaySound(AudioManager.Instance.countdown1);
      }
      else if (countDown == 2)
      {
        AudioManager.Instance.PlaySound(AudioManager.Instance.countdown2);
      }
      else if (countDown == 3)
      {
        AudioManager.Instance.PlaySound(AudioManager.Instance.countdown3);
      }
      else if (countDown == 4)
      {
        AudioManager.Instance.PlaySound(AudioManager.Instance.countdown4);
      }
      else if (countDown == 5)
      {
        AudioManager.Instance.PlaySound(AudioManager.Instance.countdown5);
      }
    }
  }

  public void LeanChanged()
  {
    // The slider writes lean directly, and as the easing's target, so a held slider keeps it.
    mLeanValue = leanSlider.value;
    mLeanTargetValue = mLeanValue;
  }

  public void LeanPressed()
  {
    leanPressed = true;
  }

  public void LeanReleased()
  {
    leanPressed = false;
  }

  public void ThrottleDown()
  {
    mThrottlePressed = true;
  }

  public void ThrottleUp()
  {
    mThrottlePressed = false;
  }

  public void BrakeDown()
  {
    mBrakePressed = true;
  }

  public void BrakeUp()
  {
    mBrakePressed = false;
  }

  public void LeftDown()
  {
    // Pressing sets only the target, so the lean eases in; releasing in LeftUp and RightUp snaps
    // both values to 0 at once.
    mLeanTargetValue = -1f;
  }

  public void LeftUp()
  {
    mLeanValue = 0f;
    mLeanTargetValue = 0f;
  }

  public void RightDown()
  {
    mLeanTargetValue = 1f;
  }

  public void RightUp()
  {
    mLeanValue = 0f;
    mLeanTargetValue = 0f;
  }

  [Serializable]
  public class TutorialInfo
  {
    public GameObject ThrottleTutorial;

    public GameObject CheckpointTutorial;

    public GameObject RotateTutorial;

    public GameObject AvoidTutorial;

    public SpotLightControl TutorialFade;

    public Camera gameCamera;

    public Material hazardMaterial;
  }

  public void FindFirstHazard()
  {
    // Only when the avoid tutorial is unseen is the hazard with the smallest x kept; with no
    // hazards, firstHazard stays null and that tutorial never fires.
    if (!SaveData.AvoidTutorial)
    {
      Debug.Log("Loading haxards");
      HazardPlacer[] hazards = FindObjectsOfType<HazardPlacer>();
      if (hazards.Length > 0)
      {
        Debug.Log("found haxards");
        firstHazard = hazards[0];
        for (int i = 1; i < hazards.Length; i++)
        {
          if (hazards[i].transform.position.x < firstHazard.transform.position.x)
          {
            firstHazard = hazards[i];
          }
        }

        Debug.Log("haxard = " + firstHazard, firstHazard.gameObject);
      }
    }
  }

  /// <summary>
  /// Stays 0 if no start placer is found.
  /// </summary>
  private float startX = 0;
  private float endX;

  private float bestDistance;

  private HazardPlacer firstHazard;
}
