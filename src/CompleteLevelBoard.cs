/*
 * Drives a world-space board shown at the end of a level. Until a finish it shows a running timer.
 * SetFinished then swaps in one result panel (daily, single-player or multiplayer), chosen from
 * the GameValues flags. The camera reads GetTargetTransform and GetCanvasTransform, which switch
 * to the podium targets once ContinueMultiClick sets lookToPodium and asks the game controller to
 * refresh the camera. The owner calls MyUpdate each frame: it updates the multiplayer panel, and
 * five seconds into the podium view it opens the multiplayer completion screen once. The click
 * handlers clear or reset LevelInfo, despawn bikes and route to the next menu.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class CompleteLevelBoard : MonoBehaviour
{
  /// <summary>
  /// Found in Awake; SetCamera dereferences it, so SetCamera has to run after Awake.
  /// </summary>
  private Canvas canvas;

  public Transform cameraTarget;

  public Transform lookTarget;

  public Transform cameraPodiumTarget;

  public Transform lookPodiumTarget;

  public GameObject noneFinished;

  public CompleteLevelSingle singleFinished;

  public CompleteLevelMulti multiFinished;

  public CompleteLevelDaily dailyFinished;

  public Text timeText;

  private bool isFinished;

  private bool lookToPodium;

  public Podium podium;

  private float podiumTime;

  private bool shownPodiumComplete;

  private void Awake()
  {
    canvas = GetComponentInChildren<Canvas>();
    // Only the waiting panel starts visible; MyUpdate keeps writing the running time while
    // noneFinished stays active.
    noneFinished.SetActive(true);
    singleFinished.gameObject.SetActive(false);
    multiFinished.gameObject.SetActive(false);
    dailyFinished.gameObject.SetActive(false);

    // The podium stays active only when LevelInfo reports the last level of a multiplayer set.
    if (!LevelInfo.Instance.IsLastLevelInMulti())
    {
      podium.gameObject.SetActive(false);
    }
  }

  public void SetCamera(Camera gameCamera)
  {
    canvas.worldCamera = gameCamera;
  }

  public Transform GetTargetTransform()
  {
    if (lookToPodium)
    {
      return cameraPodiumTarget;
    }

    return cameraTarget;
  }

  public Transform GetCanvasTransform()
  {
    if (lookToPodium)
    {
      return lookPodiumTarget;
    }

    return lookTarget;
  }

  public void SetMultiPodium()
  {
    podium.SetInfo(multiFinished.GetFinishOrder());
  }

  public void ContinueMultiClick()
  {
    lookToPodium = true;
    MenuManager.Instance.gameController.UpdateCamera();
  }

  public void ContinueClick()
  {
    if (!SaveData.NoAds)
    {
      PluginInterface.AdmobInstance.ShowIntersitial();
    }
    LevelInfo.ClearInstance();
    MenuManager.Instance.gameController.DespawnBike();
    MenuManager.Instance.gameController.DespawnAIBike();
    MenuManager.Instance.ShowSinglePlayerScreen(true);
  }

  public void EndDailyClicked()
  {
    LevelInfo.ClearInstance();
    MenuManager.Instance.gameController.DespawnBike();
    MenuManager.Instance.gameController.DespawnAIBike();
    MenuManager.Instance.ShowTitleScreen();
  }

  public void FinishClick()
  {
    LevelInfo.ClearInstance();
    MenuManager.Instance.gameController.DespawnBike();
    // The podium ends a multiplayer game: leaving the room brings the title screen.
    NetworkManager.Instance.LeaveRoom();
  }

  public void RetryClick()
  {
    // An interstitial is shown on retry only when the bike's finishTime exceeds 30 and ads have
    // not been removed.
    if (MenuManager.Instance.gameController.bike.finishTime > 30f && !SaveData.NoAds)
    {
      PluginInterface.AdmobInstance.ShowIntersitial();
    }

    // Unlike ContinueClick, LevelInfo is reset rather than cleared and the player bike is kept;
    // only the AI bike is despawned before the game screen returns.
    LevelInfo.Instance.Reset();
    MenuManager.Instance.gameController.DespawnAIBike();
    MenuManager.Instance.ShowGameScreen();
  }

  public void SetFinished(Motorcycle_Controller bike, float distance = 0, float levelLength = 0)
  {
    // The guard turns later calls into no-ops, so the first finish alone picks the panel and its
    // details.
    if (!isFinished)
    {
      isFinished = true;
      noneFinished.SetActive(false);
      // The daily test must precede the plain single-player branch, because both have singlePlayer
      // true.
      if (GameValues.singlePlayer && GameValues.inDailyChallenge)
      {
        dailyFinished.gameObject.SetActive(true);
        dailyFinished.SetDetails(distance, levelLength);
      }
      else if (GameValues.singlePlayer)
      {
        singleFinished.gameObject.SetActive(true);
        singleFinished.SetDetails(GameValues.levelDetails, bike, false);
      }
      else
      {
        multiFinished.gameObject.SetActive(true);
      }
    }
  }

  public void MyUpdate()
  {
    if (noneFinished.activeSelf)
    {
      timeText.text = LevelInfo.Instance.GetTime();
    }

    if (isFinished && multiFinished.gameObject.activeSelf)
    {
      multiFinished.MyUpdate();
    }

    if (lookToPodium)
    {
      if (!shownPodiumComplete)
      {
        podiumTime += Time.deltaTime;
        // podiumTime counts scaled time only while the podium view is on; at 60 fps it passes 5
        // after roughly 300 frames, and shownPodiumComplete then stops the counting.
        if (podiumTime > 5)
        {
          var prize = GameValues.MyPrize;
          var place = GameValues.MyFinishPosition;
          MenuManager.Instance.endLevelScreen.ShowMultiComplete(place, prize);
          shownPodiumComplete = true;
        }
      }
    }
  }
}
