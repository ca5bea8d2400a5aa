/*
 * Runs the end-of-level menu. On enable it hides the multiplayer result panel and preloads the
 * next level. For single-player, non-daily levels it logs completion and may queue a one-time
 * tutorial overlay after a one-second delay. Each frame it refreshes the money text and drives the
 * network manager and game controller. In multiplayer, once the level state reaches INGAME, it
 * despawns the bike and returns to the game screen. MyEnable only queues a tutorial whose SaveData
 * flag is unset, and showing it sets that flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndLevelScreen : Menu
{
	public GameScreen gameScreen;

    [System.Serializable]
    public class TutorialInfo
    {
        public GameObject FinishedTutorial;
        public GameObject RetryTutorial;
        public GameObject TutorialFade;
    }

    public TutorialInfo tutorials;
	
    public Text moneyTxt;
	public Transform coinTarget;
	public CompleteMultiPanel completeMultiPanel;

    internal Vector3 GetCoinTarget()
    {
        return coinTarget.position;
    }

    public override void MyEnable()
    {
        // The panel stays hidden until ShowMultiComplete fills it with a position and reward.
        completeMultiPanel.gameObject.SetActive(false);
        gameScreen.PreLoadLevel();

		if (!GameValues.inDailyChallenge && GameValues.singlePlayer)
		{
			PluginInterface.GoogleAnalyticsInstance.LogEvent("Level", GameValues.levelDetails.GetPack() + "-" + GameValues.levelDetails.GetLevel(), "Completed", 0);
			// The finish tutorial comes first; the retry tutorial is only considered on a later
			// completion, once FinishedTutorial is set.
			if (!SaveData.FinishedTutorial)
			{
				// Clearing FirstOpen limits this first-open analytics event to one completion per
				// run.
				if(GameValues.FirstOpen && !SaveData.TitleTutorial)
				{
					PluginInterface.GoogleAnalyticsInstance.LogEvent("First Open", "Completed Tutorial", MenuManager.Instance.gameController.bike.faults + string.Empty, 0);
					GameValues.FirstOpen = false;
				}
				StartCoroutine(ShowFinishTutorial());
			}
			else if (!SaveData.RetryTutorial)
			{
				StartCoroutine(ShowRetryTutorial());
			}
		}
    }

    private IEnumerator ShowFinishTutorial()
    {
        yield return new WaitForSeconds(1);
        tutorials.FinishedTutorial.SetActive(true);
        tutorials.TutorialFade.SetActive(true);
        SaveData.FinishedTutorial = true;
    }

    public void StartRetryTutorial()
    {
        tutorials.RetryTutorial.SetActive(true);
        tutorials.TutorialFade.SetActive(true);
        SaveData.RetryTutorial = true;
    }

    private IEnumerator ShowRetryTutorial()
    {
        yield return new WaitForSeconds(1);
        tutorials.RetryTutorial.SetActive(true);
        tutorials.TutorialFade.SetActive(true);
        SaveData.RetryTutorial = true;
    }

    public void EndTutorial()
    {
        // Sets the time scale back to 1 and hides every overlay, so one handler serves both
        // tutorials.
        Time.timeScale = 1.0f;
        tutorials.FinishedTutorial.SetActive(false);
        tutorials.RetryTutorial.SetActive(false);
        tutorials.TutorialFade.SetActive(false);
    }

    public override void MyUpdate()
	{
		moneyTxt.text = SaveData.Money.ToString("N0");

		NetworkManager.Instance.MyUpdate();
		MenuManager.Instance.gameController.MyUpdate();
		// The null check covers frames where no LevelInfo instance exists, such as single-player
		// or between rooms.
		if (LevelInfo.Instance != null && !GameValues.singlePlayer && LevelInfo.Instance.gameState == global::LevelInfo.GameState.INGAME)
		{
			MenuManager.Instance.gameController.DespawnBike();
			MenuManager.Instance.ShowGameScreen();
		}
	}

	public void ReadyBtnClick()
	{
		NetworkManager.Instance.lobbyInfo.isReady = true;
	}

	public void BackBtnClick()
	{
		NetworkManager.Instance.LeaveRoom();
    }

    public void ShowMultiComplete(int position, int reward)
	{
		completeMultiPanel.gameObject.SetActive(true);
		completeMultiPanel.SetValues(position, reward);
	}
}
