/*
 * Animates the daily-challenge result. SetDetails hides the continue button, shows the saved best
 * and starts SetDistance. After a 2 s pause, SetDistance counts the distance up at 100 m per
 * second, moves a marker along a 1000-unit bar and drags the best marker along once it is passed.
 * It then stores any new best and starts SetReward, which counts coins up at 50 per second, adds
 * them to SaveData.Money, records the time and reveals the continue button. Update separately
 * shows a countdown to the next daily reset.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CompleteLevelDaily : MonoBehaviour
{
  public Text tryAgainTxt;

  public Text rewardTxt;

  public Text distanceTxt;

  public Text bestTxt;

  public RectTransform currentMarker;

  public RectTransform bestMarker;

  public GameObject continueBtn;

  public void SetDetails(float distance, float levelLength)
  {
    continueBtn.SetActive(false);
    bestTxt.text = (int)SaveData.BestDaily + "m";
    distanceTxt.text = "0m";
    rewardTxt.text = string.Empty;
    StartCoroutine(SetDistance(distance, levelLength));
  }

  private IEnumerator SetDistance(float distance, float levelLength)
  {
    var bestDaily = SaveData.BestDaily;
    // Marker x is distance as a fraction of levelLength, scaled to 1000; a best of 250 on a 500
    // level puts the marker at 500.
    bestMarker.anchoredPosition = new Vector2(bestDaily / levelLength * 1000f, bestMarker.anchoredPosition.y);

    yield return new WaitForSeconds(2f);
    float current = 0;
    while (current < distance)
    {
      current += Time.deltaTime * 100f;
      if (current > distance)
      {
        current = distance;
      }

      distanceTxt.text = (int)current + "m";
      currentMarker.anchoredPosition = new Vector2(current / levelLength * 1000f, currentMarker.anchoredPosition.y);
      if (current > bestDaily)
      {
        bestMarker.anchoredPosition = new Vector2(current / levelLength * 1000f, bestMarker.anchoredPosition.y);
        bestTxt.text = (int)current + "m";
      }

      yield return new WaitForEndOfFrame();
    }

    if (current > bestDaily)
    {
      SaveData.BestDaily = current;
    }

    // The coin reward is the distance truncated to whole metres, so 123.7 m pays 123.
    int reward = (int)distance;
    StartCoroutine(SetReward(reward));
  }

  private IEnumerator SetReward(int reward)
  {
    Debug.Log("SetReward " + reward);
    float current = 0;
    while (current < reward)
    {
      current += Time.deltaTime * 50f;
      if (current > reward)
      {
        current = reward;
      }

      // Appending string.Empty turns the truncated count into text.
      rewardTxt.text = (int)current + string.Empty;
      yield return new WaitForEndOfFrame();
    }

    SaveData.Money += reward;
    SaveData.LastDaily = DateTime.Now;
    continueBtn.SetActive(true);
  }

  private void Update()
  {
    var now = DateTime.Now;
    // The timer shows while the last daily is under 24 h before the next reset.
    var next = GameValues.NextDailyReset(now);

    if ((next - SaveData.LastDaily).TotalSeconds < 24 * 60 * 60)
    {
      double time = (next - now).TotalSeconds;
      // Splits seconds into hours and leftover minutes: 5430 s gives min 90 and hr 1, so min
      // becomes 30 and the text reads 01:30.
      int min = (int)time / 60;
      int hr = (int)time / 3600;
      min -= hr * 60;
      tryAgainTxt.gameObject.SetActive(true);
      tryAgainTxt.text = "TRY AGAIN IN " + (hr < 10 ? "0" : string.Empty) + hr + ":" + (min < 10 ? "0" : string.Empty) + min;
    }
    else
    {
      tryAgainTxt.gameObject.SetActive(false);
    }
  }
}
