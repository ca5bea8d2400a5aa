/*
 * Drives the multiplayer results board. Each frame MyUpdate reads the shared LevelInfo state and
 * does one of two things: it refreshes the rows live in finish order, or it starts coroutines that
 * score each row, count the points up, slide the rows into points order and hand off to the
 * podium. At game end it also pays prize money down the standings. The setEndLevel flag stops an
 * end sequence from being started again on later frames. After reordering, the resultSlots list
 * doubles as the on-screen top-to-bottom order.
 */
using Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CompleteLevelMulti : MonoBehaviour
{
    /// <summary>
    /// Board rows. After each reorder in UpdateEndGame this list is re-sorted by y, so index i
    /// names the row drawn at rank i.
    /// </summary>
    public List<PlayerResult> resultSlots;
    public GameObject pos1;
    public GameObject pos2;
    public GameObject pos3;
    public GameObject pos4;
    public Text timeRemaining;
    public GameObject continueBtn;
    /// <summary>
    /// Latched true when an end sequence starts. Later MyUpdate frames then skip UpdateInGame and
    /// do not start the coroutines a second time.
    /// </summary>
    bool setEndLevel;

    public GameObject[] titlesToDisableOnComplete;
    public GameObject[] titlesToEnableOnComplete;

    public Text title;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        //setup positions

        List<float> yPositions = new List<float>();
        // Records each row's starting y. The shared list maps a board rank to a y coordinate,
        // which PlayerResult.MoveIntoPosition uses as slide targets.
        for (int i = 0; i < resultSlots.Count; i++)
        {
            yPositions.Add(resultSlots[i].rectTransform.anchoredPosition.y);
        }

        for (int i = 0; i < resultSlots.Count; i++)
        {
            resultSlots[i].SetPositions(yPositions);
        }
    }

    public List<PlayerResult> GetFinishOrder()
    {
        return resultSlots;
    }

    /// <summary>
    /// Called from outside once per frame rather than by Unity. It also drives each row's point
    /// count-up through PlayerResult.MyUpdate.
    /// </summary>
    public void MyUpdate()
    {
        title.text = "Level " + LevelInfo.Instance.currentLevel + " / " + LevelInfo.Instance.levels.Length;
        if (LevelInfo.Instance.gameState == LevelInfo.GameState.END_GAME)
        {
            timeRemaining.gameObject.SetActive(false);
        }
        else
        {
            continueBtn.SetActive(false);
            timeRemaining.gameObject.SetActive(true);
        }

        // The countdown shows in every state except INGAME and is truncated to whole seconds, so
        // 7.9 seconds left shows as 7.
        if (LevelInfo.Instance.gameState != LevelInfo.GameState.INGAME)
            timeRemaining.text = "game starts in " + ((int)LevelInfo.Instance.GetTimeLeft()) + " seconds";
        else
            timeRemaining.text = string.Empty;

        if (LevelInfo.Instance.gameState == LevelInfo.GameState.INGAME)
        {
            if (!setEndLevel)
            {
                UpdateInGame();
            }
        }
        else if (LevelInfo.Instance.gameState == LevelInfo.GameState.END_LEVEL)
        {
            // During END_LEVEL the board keeps showing live finish order while more than 8 seconds
            // remain. After that it switches once to the scoring animation.
            if (LevelInfo.Instance.GetTimeLeft() > 8)
            {
                UpdateInGame();
            }
            else if (!setEndLevel)
            {
                setEndLevel = true;
                StartCoroutine(UpdateEndGame());
            }
        }
        else if (LevelInfo.Instance.gameState == LevelInfo.GameState.END_GAME && !setEndLevel)
        {
            setEndLevel = true;
            UpdateInGame();
            continueBtn.SetActive(false);


            StartCoroutine(ShowEndGameValues());
        }

        for (int i = 0; i < resultSlots.Count; i++)
        {
            resultSlots[i].MyUpdate();
        }
    }


    /// <summary>
    /// Waits 2 seconds, then starts the level scoring without waiting for it. After another 3.5
    /// seconds it swaps titles, hides the score columns and pays prizes. The 3.5-second wait runs
    /// alongside UpdateEndGame, not after it.
    /// </summary>
    IEnumerator ShowEndGameValues()
    {
        yield return new WaitForSeconds(2);

        StartCoroutine(UpdateEndGame());

        yield return new WaitForSeconds(3.5f);

        for (int i = 0; i < titlesToDisableOnComplete.Length; i++)
            titlesToDisableOnComplete[i].SetActive(false);
        
        for (int i = 0; i < titlesToEnableOnComplete.Length; i++)
            titlesToEnableOnComplete[i].SetActive(true);

        for (int i = 0; i < resultSlots.Count; i++)
        {
            resultSlots[i].ClearForReward();
        }

        // Prizes go from the bottom of the points standings upward, 100 more per rank. With four
        // bikes, ranks 4 to 1 get 200, 300, 400 and 500.
        int reward = 200;

        List<BikeSync> lobbiers = GetOrderedPointsPlayers();
        for (int i = lobbiers.Count - 1; i >= 0; i--)
        {
            // The rows still stand in race order here, so the prize goes on the bike's own row.
            resultSlots.Find(r => r.lastBikeSync == lobbiers[i]).SetReward(lobbiers[i], reward, i);
            reward += 100;

            yield return new WaitForSeconds(0.2f);
        }

        // Counts one finished multiplayer game in saved data.
        SaveData.MultiFinishes++;

        continueBtn.SetActive(true);
    }


    /// <summary>
    /// Finish order. Finished bikes (positive finishTime) come first, by ascending time. Unfinished
    /// bikes (negative finishTime) come after them, with the front wheel furthest right first; for
    /// example, an unfinished bike at x 50 goes ahead of one at x 30.
    /// </summary>
    private List<BikeSync> GetOrderedPlayers()
    {
        BikeSync[] bikeSyncs = FindObjectsOfType<BikeSync>();
        List<BikeSync> players = new List<BikeSync>();
        for (int i = 0; i < bikeSyncs.Length; i++)
        {
            players.Add(bikeSyncs[i]);
        }

        players.Sort(delegate (BikeSync c1, BikeSync c2)
        {
            if (c1.bike.finishTime < 0 && c2.bike.finishTime > 0)
            {
                return 1;
            }
            else if (c2.bike.finishTime < 0 && c1.bike.finishTime > 0)
            {
                return -1;
            }
            else if (c1.bike.finishTime < 0 && c2.bike.finishTime < 0)
            {
                return -c1.frontWheel.position.x.CompareTo(c2.frontWheel.position.x);
            }
            return c1.bike.finishTime.CompareTo(c2.bike.finishTime);
        });

        return players;
    }

    /// <summary>
    /// Standings order: points descending, with equal points broken by the smaller finishTime and
    /// unfinished bikes (negative finishTime) after finished ones.
    /// </summary>
    private List<BikeSync> GetOrderedPointsPlayers()
    {
        BikeSync[] bikeSyncs = FindObjectsOfType<BikeSync>();
        List<BikeSync> players = new List<BikeSync>();
        for (int i = 0; i < bikeSyncs.Length; i++)
        {
            players.Add(bikeSyncs[i]);
        }

        players.Sort(delegate (BikeSync c1, BikeSync c2)
        {
            // Negated so that higher points sort first.
            int pointComp = -c1.lobbyInfo.points.CompareTo(c2.lobbyInfo.points);

            // Example: two bikes on 10 points, one finished in 40 seconds and one with finishTime
            // -1. The finished bike goes ahead.
            if (pointComp == 0 && (c1.bike.finishTime < 0) != (c2.bike.finishTime < 0))
                return c1.bike.finishTime < 0 ? 1 : -1;
            if (pointComp == 0)
                return c1.bike.finishTime.CompareTo(c2.bike.finishTime);
            return pointComp;
        });

        return players;
    }

    /// <summary>
    /// Scores rows from the bottom up in finish order, waiting on each row in turn. It then enables
    /// the point count-up, waits 2 seconds, and moves rows into points order one rank at a time
    /// before showing the podium.
    /// </summary>
    private IEnumerator UpdateEndGame()
    {
        var lobbiers = GetOrderedPlayers();
        // Starts from the last bike but never past the last row, so bikes beyond the row count are
        // not scored here.
        int i = lobbiers.Count - 1;
        if (i >= resultSlots.Count)
            i = resultSlots.Count - 1;
        while (i >= 0)
        {
            yield return StartCoroutine(resultSlots[i].SetEndLevelInfo(lobbiers[i], i));
            i--;
        }
        // canChange lets each row's MyUpdate count its displayed points up to the new total.
        for (i = 0; i < resultSlots.Count; i++)
        {
            resultSlots[i].canChange = true;
        }

        yield return new WaitForSeconds(2);

        // These points already include this level, because SetEndLevelInfo added them to each
        // bike's lobbyInfo.
        List<BikeSync> newLobbyOrder = GetOrderedPointsPlayers();

        // The local player counts as the winner when their bike leads the points order.
        if (newLobbyOrder[0].photonView.isMine)
        {
            AVAchievementManager.Instance.AddProgressToAchievements(AVAchievementID.AchievementType.WinMultiPlayerRace, 1.0f);
        }
        AVAchievementManager.Instance.AddProgressToAchievements(AVAchievementID.AchievementType.PlayMultiplayer, 1.0f);


        int position = 0;
        while (position < newLobbyOrder.Count)
        {
            BikeSync currentBike = newLobbyOrder[position];

            PlayerResult currentResultSlot = null;
            int oldPosition = 0;
			// Only rows below the current rank are searched. A bike whose row is already at this
			// rank is not found and nothing moves.
			for (i = position + 1; i < resultSlots.Count; i++)
            {
                if (resultSlots[i].lastBikeSync == currentBike)
                {
                    currentResultSlot = resultSlots[i];
                    oldPosition = i;
                }
            }

            if (currentResultSlot != null)
            {
                currentResultSlot.MoveIntoPosition(position, true);
                currentResultSlot.transform.SetAsLastSibling();

                // Rows between the target rank and the old row each slide down one. Example: the
                // bike in row 3 moves to rank 1, so row 3 slides to y[1] while rows 1 and 2 move
                // to y[2] and y[3].
                for (i = position; i < oldPosition; i++)
                {
                    resultSlots[i].MoveIntoPosition(i + 1, false);
                }

                // 0.8 seconds is longer than PlayerResult.MOVEMENT_TIME of 0.7, so the slides
                // finish before the sort reads their y values.
                yield return new WaitForSeconds(0.8f);

                // Sorting by descending y makes list index match the top-to-bottom order again
                // after the slide.
                resultSlots.Sort(delegate (PlayerResult c1, PlayerResult c2)
                {
                    return -c1.rectTransform.anchoredPosition.y.CompareTo(c2.rectTransform.anchoredPosition.y);
                });
            }

            // Renumbers every row. A row with the same points as the row above shows "-" instead
            // of a number.
            for (i = 0; i < resultSlots.Count; i++)
            {
                bool tie = false;
                if (i > 0 && resultSlots[i].lastBikeSync != null && resultSlots[i].lastBikeSync.lobbyInfo.points == resultSlots[i - 1].lastBikeSync.lobbyInfo.points)
                {
                    tie = true;
                }
                resultSlots[i].UpdatePosition(i, tie);
            }

            position++;
        }

        // Hands off to the parent board once every rank has been placed.
        CompleteLevelBoard clb = GetComponentInParent<CompleteLevelBoard>();
        clb.SetMultiPodium();
    }

    /// <summary>
    /// Live refresh. Rows are renumbered, cleared and refilled from the current finish order.
    /// </summary>
    private void UpdateInGame()
    {
        for (int i = 0; i < resultSlots.Count; i++)
        {
            resultSlots[i].UpdatePosition(i);
        }

        //active all pos
        List<BikeSync> orderedBikeSyncs = GetOrderedPlayers();

        // pos1 stays as it is. pos2 to pos4 show only when there are enough bikes to fill them.
        pos2.SetActive(orderedBikeSyncs.Count > 1);
        pos3.SetActive(orderedBikeSyncs.Count > 2);
        pos4.SetActive(orderedBikeSyncs.Count > 3);

        for (int i = 0; i < resultSlots.Count; i++)
        {
            resultSlots[i].Clear();
        }

        // Fills rows up to the smaller of the bike count and the row count. Extra rows stay
        // cleared.
        for (int i = 0; i < orderedBikeSyncs.Count && i < resultSlots.Count; i++)
        {
            resultSlots[i].SetInfo(orderedBikeSyncs[i], LevelInfo.Instance.gameState);
        }
    }
}
