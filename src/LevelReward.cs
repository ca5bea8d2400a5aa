/*
 * Controls one row in the single-player reward list. SetPosition and GetBase stack rows downward
 * and give the list height. SetReward fills a plain row and spawns a coin effect. A row set up
 * with SetAsButton listens to the ad plugin's video event: DoubleClick sets video type 2, and when
 * a video finishes with that type, the row's reward is paid again and the button is disabled. The
 * listener is removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelReward : MonoBehaviour
{
    public Text title;
    public Text rewardAmount;
    public GameObject coinPrefab;
    public Transform spawnPos;

    private bool isButton;
    private int reward;

    public void SetReward(string reward, int amount)
    {
        title.text = reward;
        // "N0" adds group separators with no decimals.
        rewardAmount.text = amount.ToString("N0");
        GameObject go = Instantiate(coinPrefab);
        go.transform.position = spawnPos.position;
    }

    public void SetPosition(int position)
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        // Rows stack downward with 5 units of gap. For example, with a height of 40, row 3 sits at
        // y = -3 × 45 = -135.
        rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, -position * (rectTransform.sizeDelta.y + 5));
    }

    internal float GetBase()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        // Distance from the top to this row's bottom edge. For row 3 above that is 135 + 40 = 175,
        // which the caller uses as the holder height.
        return Mathf.Abs(rectTransform.anchoredPosition.y) + rectTransform.sizeDelta.y;
    }

    public void SetAsButton(int reward)
    {
        isButton = true;
        this.reward = reward;
        PluginInterface.UnityAdsInstance.OnVideoWatched += VideoWatched;
    }

    public void VideoWatched(string videoID)
    {
        // Only pays when the finished video was started as type 2, which DoubleClick sets.
        if (PluginInterface.UnityAdsInstance.whichVideoType == 2)
        {
            SaveData.Money += reward;
            GetComponent<Button>().interactable = false;
        }
    }

    void OnDestroy()
    {
        // Only button rows subscribed, so only they unsubscribe.
        if (isButton)
        {
            PluginInterface.UnityAdsInstance.OnVideoWatched -= VideoWatched;
        }
    }

    public void DoubleClick()
    {
        PluginInterface.UnityAdsInstance.whichVideoType = 2;
        PluginInterface.UnityAdsInstance.ShowRewardedVideo();
    }
}
