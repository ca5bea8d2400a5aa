/*
 * Shows one row of the multiplayer results board. SetInfo fills the row live from a bike.
 * SetEndLevelInfo scores the level into the bike's shared lobbyInfo points, and MyUpdate then
 * counts the shown points up while canChange is set. Start in CompleteLevelMulti hands every row
 * the same list of rank y values, which MoveIntoPosition uses to slide the row to a rank with an
 * optional pop in scale. lastBikeSync remembers which bike the row shows, so the board can find
 * rows by bike.
 */
using Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerResult : MonoBehaviour
{
    /// <summary>
    /// Seconds a slide to a new rank takes.
    /// </summary>
    public const float MOVEMENT_TIME = 0.7f;

    public AnimationCurve moveCurve;

    public Text position;
    public Text playerName;
    public Text playerTime;
    public Text playerFaults;
    public Text playerPoints;
    public Text prizeMoney;
    private BikeSync mLastBikeSync;

    public BikeSync lastBikeSync
    {
        get
        {
            return mLastBikeSync;
        }
    }

    private RectTransform mRectTransform;

    public RectTransform rectTransform
    {
        get
        {
            return mRectTransform;
        }
    }

    /// <summary>
    /// Shared rank-to-y table from CompleteLevelMulti. Index 0 is the top rank.
    /// </summary>
    private List<float> yPositions;

    public void Clear()
    {
        playerName.text = string.Empty;
        playerTime.text = string.Empty;
        playerFaults.text = string.Empty;
        playerPoints.text = string.Empty;
    }

    public void SetPositions(List<float> yPos)
    {
        yPositions = yPos;
    }


    // Use this for initialization
    void Awake()
    {
        mRectTransform = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Shows a 1-based rank, so index 0 shows "1". Ties show "-".
    /// </summary>
    public void UpdatePosition(int i, bool tie = false)
    {
        if (tie)
            position.text = "-";
        else
            position.text = string.Empty + (i + 1);
    }

    public void ClearForReward()
    {
        playerTime.gameObject.SetActive(false);
        playerFaults.gameObject.SetActive(false);
        playerPoints.gameObject.SetActive(false);
    }

    public void SetReward(BikeSync bikeSync, int reward, int position)
    {
        prizeMoney.text = reward.ToString("N0");
        prizeMoney.gameObject.SetActive(true);

        if (bikeSync.photonView != null && bikeSync.photonView.isMine)
        {
            // Only the local player's prize is stored and credited. Other rows just display
            // theirs.
            GameValues.MyPrize = reward;
            GameValues.MyFinishPosition = position;
            SaveData.Money += reward;
        } 
    }


    public void MoveIntoPosition(int position, bool scale = false)
    {
        // An out-of-range rank is ignored without moving.
        if (position < 0 || position >= yPositions.Count)
        {
            return;
        }

        StartCoroutine(MoveToPosition(position, scale));
    }

    private IEnumerator MoveToPosition(int position, bool scale)
    {
        if (scale)
        {
            AudioManager.Instance.PlaySound(AudioManager.Instance.scoreboardPositionMoveStart);
        }

        float time = 0;

        float startY = rectTransform.anchoredPosition.y;
        float targetY = yPositions[position];

        while (time < 1)
        {
            // Normalised progress from 0 to 1 over MOVEMENT_TIME. It can pass 1 on the last frame,
            // but Mathf.Lerp clamps it, so the row ends exactly on the target y.
            time += Time.deltaTime / MOVEMENT_TIME;
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, Mathf.Lerp(startY, targetY, time));

            if (scale)
            {
                // Scale is 1 plus the curve value at the current progress.
                float scaleAmount = 1 + moveCurve.Evaluate(time);
                rectTransform.localScale = new Vector3(scaleAmount, scaleAmount, 1);
            }
            yield return new WaitForEndOfFrame();
        }
        if (scale)
        {
            AudioManager.Instance.PlaySound(AudioManager.Instance.scoreboardPositionMoveEnd);
        }
    }

    public void SetInfo(BikeSync bikeSync, LevelInfo.GameState gameState)
    {
        mLastBikeSync = bikeSync;
        // Uses the network owner's name when there is one, otherwise the GameObject's name.
        if (bikeSync.photonView == null || bikeSync.photonView.owner == null)
        {
            playerName.text = bikeSync.gameObject.name;
        }
        else
        {
            playerName.text = bikeSync.photonView.owner.name;
        }

        float time = bikeSync.bike.finishTime;

        // No finish yet. While racing it shows the level's elapsed time; in any other state it
        // shows DNF.
        if (time < 0)
        {
            if (gameState == LevelInfo.GameState.INGAME)
            {
                time = LevelInfo.Instance.GetTimeUsed();

                int minutes = (int)(time / 60);

                int seconds = (int)(time - (minutes * 60));

                // For example, 75.5 s gives "01:15:50".
                int hundredths = (int)((time - ((seconds + (minutes * 60)))) * 100);

                playerTime.text = (minutes < 10 ? "0" : string.Empty) + minutes + ":"
                                + (seconds < 10 ? "0" : string.Empty) + seconds + ":"
                                + (hundredths < 10 ? "0" : string.Empty) + hundredths;
            }
            else
            {
                playerTime.text = "DNF";
            }
        }
        else
        {
            int minutes = (int)(time / 60);

            int seconds = (int)(time - (minutes * 60));

            int hundredths = (int)((time - ((seconds + (minutes * 60)))) * 100);

            playerTime.text = (minutes < 10 ? "0" : string.Empty) + minutes + ":"
                            + (seconds < 10 ? "0" : string.Empty) + seconds + ":"
                            + (hundredths < 10 ? "0" : string.Empty) + hundredths;
        }

        playerFaults.text = bikeSync.bike.faults.ToString("N0");
        // Starts the count-up from the points already shown, so MyUpdate only animates later
        // gains.
        currentPointDisplay = bikeSync.lobbyInfo.points;
        playerPoints.text = bikeSync.lobbyInfo.points.ToString("N0");
    }
    public bool canChange;

    float currentPointDisplay;

    public void MyUpdate()
    {
        // Counts up at 20 points per second, so going from 30 to 50 takes one second. As soon as
        // the target is reached, or there is nothing to count, canChange drops to false and stays
        // off until set again.
        if (canChange && lastBikeSync != null && currentPointDisplay < lastBikeSync.lobbyInfo.points)
        {
            currentPointDisplay += Time.deltaTime * 20;

            if (currentPointDisplay > lastBikeSync.lobbyInfo.points)
                currentPointDisplay = lastBikeSync.lobbyInfo.points;
            playerPoints.text = ((int)currentPointDisplay).ToString("N0");
        }
        else
        {
            canChange = false;
        }
    }

    /// <summary>
    /// Scores one bike for this level. Finishers gain the placement points for their index in
    /// finish order and lose faults, capped at those points. The result is written straight into
    /// the bike's lobbyInfo, which the board reads when ordering by points.
    /// </summary>
    public IEnumerator SetEndLevelInfo(BikeSync bikeSync, int position)
    {
        mLastBikeSync = bikeSync;

        LobbyInfo lobbyInfo = bikeSync.lobbyInfo;

        if (bikeSync.photonView == null || bikeSync.photonView.owner == null)
        {
            playerName.text = bikeSync.gameObject.name;
        }
        else
        {
            playerName.text = bikeSync.photonView.owner.name;
        }

        float time = bikeSync.bike.finishTime;

        {
            // Non-finishers show "+0" and later "-0", so their total is unchanged.
            int points, timePoints;
            if (time < 0)
            {
                playerTime.text = "+0";
                timePoints = 0;
                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                // position is the bike's index in finish order and is used directly as the index
                // into the placement table.
                points = GameValues.PLACEMENT_POINTS[position];
                timePoints = points;
                playerTime.text = "+" + points;
                lobbyInfo.points += points;

                PopText(playerTime);
                yield return new WaitForSeconds(0.2f);
            }

            // Fault deduction is capped at the points just gained, so a level never lowers the
            // total. For example, 10 placement points with 14 faults gives -10, a net of 0.
            if (time < 0)
                points = 0;
            else if (bikeSync.bike.faults > timePoints)
                points = timePoints;
            else
                points = bikeSync.bike.faults;

            playerFaults.text = "-" + points;
            lobbyInfo.points -= points;
        }

        PopText(playerFaults);
        yield return new WaitForSeconds(0.3f);
    }

    private void PopText(Text text)
    {
        AudioManager.Instance.PlaySound(AudioManager.Instance.scoreboardPointsAdd);
        StartCoroutine(CorrectScale(text));
    }

    /// <summary>
    /// Snaps the text to 1.3 scale, then from the next frame uses 1 + 0.1 × t. t drops from 1 to 0
    /// at 5 per second, so the text settles to normal size in about 0.2 seconds.
    /// </summary>
    IEnumerator CorrectScale(Text text)
    {
        text.transform.localScale = new Vector3(1.3f, 1.3f, 1);

        float time = 1;
        while (time > 0)
        {
            time -= Time.deltaTime * 5;
            if (time < 0)
                time = 0;

            text.transform.localScale = new Vector3(1 + (time * 0.1f), 1+ (time * 0.1f), 1);
            yield return new WaitForEndOfFrame();
        }
    }
}
