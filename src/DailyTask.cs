/*
 * Gates the daily challenge menu. Each frame, MyUpdate checks whether the last daily run falls
 * within the 24 hours before the next reset. If it does, it shows a countdown and disables the
 * play button; otherwise it enables the button. StartDaily sets the shared GameValues flags and
 * the daily level, then preloads and shows the game screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyTask : Menu
{
	public WorldButton worldTouch;
	public Button playDailyButton;
	public Text tryAgainTxt;
	public Text challengeText;

	public override void MyUpdate()
	{
		DateTime now = DateTime.Now;
		DateTime nextReset = GameValues.NextDailyReset(now);
		
		// True when the last daily was played less than 24 hours (86400 s) before the next reset,
		// meaning the current period is already used.
		if ((nextReset - SaveData.LastDaily).TotalSeconds < 60 * 60 * 24)
		{
			double timeleft = (nextReset - now).TotalSeconds;
			// Example: 5430 s left gives minutesleft 90 and hoursleft 1, then minutesleft becomes
			// 30, and the text reads "01:30".
			int minutesleft = (int)timeleft / 60;
			int hoursleft = (int)timeleft / (60 * 60);
			minutesleft -= hoursleft * 60;
			tryAgainTxt.gameObject.SetActive(true);
			tryAgainTxt.text = "TRY AGAIN IN " + Environment.NewLine + (hoursleft < 10 ? "0" : string.Empty) + hoursleft + ":" + (minutesleft < 10 ? "0" : string.Empty) + minutesleft;
			playDailyButton.enabled = false;
			challengeText.gameObject.SetActive(false);
			tryAgainTxt.gameObject.SetActive(true);
		}
		else
		{
			playDailyButton.enabled = true;
			challengeText.gameObject.SetActive(true);
			tryAgainTxt.gameObject.SetActive(false);
		}
	}

	public override void MyStart()
	{
		playDailyButton.enabled = false;
	}

	public override void MyEnable()
	{
		worldTouch.gameObject.SetActive(false);
		playDailyButton.enabled = true;
	}

	public override void MyDisable()
	{
		worldTouch.gameObject.SetActive(true);
		playDailyButton.enabled = false;
	}

	public override void BackPressed()
	{
		MenuManager.Instance.ShowTitleScreen();
	}

	public void StartDaily()
	{
		GameValues.singlePlayer = true;
		GameValues.inDailyChallenge = true;
		GameValues.levelDetails = GameLevelData.dailyLevel;
		MenuManager.Instance.gameScreen.PreLoadLevel();
		MenuManager.Instance.ShowGameScreen();
	}
}
