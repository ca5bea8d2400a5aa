/*
 * Shows the single-player level-complete screen. SetDetails records the run time, sets up trophy
 * icons and then branches: a level finished for the first time goes through FirstComplete, a
 * replay through UnlockTrophies. Both update the saved trophy flags and achievements, and both
 * start ShowMonies. ShowMonies credits money at once, then adds reward rows one by one through
 * AddReward. The position field counts rows across all these calls, and FlashTime keeps
 * alternating the time label for as long as the screen is up.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CompleteLevelSingle : MonoBehaviour
{
    public Text levelName;
    public Text levelTime;
    public Image trophy1;
    public Image trophy2;
    public Image trophy3;
    public Text trophyText1;
    public Text trophyText2;
    public Text trophyText3;
    public GameObject rewardPrefab;
    public GameObject doubleRewardPrefab;
    public RectTransform rewardHolder;
    public ScrollRect scrollRect;

    [Header("default sprites")]
    public Sprite trophy1Sprite;
    public Sprite trophy2AirSprite;
    public Sprite trophy2BackFlipSprite;
    public Sprite trophy2FrontFlipSprite;
    public Sprite trophy2CollectSprite;
    public Sprite trophy3Sprite;

    public GameObject[] buttons;

    /// <summary>
    /// Coin values per reward line. Medals and tricks are multiplied by their counts.
    /// </summary>
    public const int FIRSTCOMPLETE = 50;
    public const int PERFECTRUN = 50;
    public const int MEDALVALUE = 10;
    public const int TRICKVALUE = 5;

    /// <summary>
    /// Index of the next reward row. AddReward and the double-reward row both read it and advance
    /// it.
    /// </summary>
    int position;

    public void SetDetails(LevelDetails levelDetails, Motorcycle_Controller bike, bool forceUpdate = false)
    {
        // Stores the run time as best if better. The returned flag decides whether FlashTime
        // colours the current time green or red.
        bool newRecord = levelDetails.SetBestTime(MenuManager.Instance.gameController.bike.finishTime);

        trophyText1.text = levelDetails.GetTrophy1Text();
        trophyText2.text = levelDetails.GetTrophy2Text();
        trophyText3.text = levelDetails.GetTrophy3Text();

        levelName.text = levelDetails.name;
        levelTime.text = GameValues.GetTimeText(MenuManager.Instance.gameController.bike.finishTime);

        // Tint for trophies not yet earned on this screen: white at 30% alpha.
        Color locked = new Color(1, 1, 1, 0.3f);

        trophy1.sprite = trophy1Sprite;

        // Picks the trophy 2 icon by bonus objective type. Any other type leaves the sprite
        // already on the image.
        switch (levelDetails.GetTrophy2Type())
        {
            case LevelDetails.BonusObjective.AIR_TIME:
                trophy2.sprite = trophy2AirSprite;
                break;
            case LevelDetails.BonusObjective.BACK_FLIP:
                trophy2.sprite = trophy2BackFlipSprite;
                break;
            case LevelDetails.BonusObjective.COLLECT:
                trophy2.sprite = trophy2CollectSprite;
                break;
            case LevelDetails.BonusObjective.FRONT_FLIP:
                trophy2.sprite = trophy2FrontFlipSprite;
                break;
        }


        trophy3.sprite = trophy3Sprite;

        trophy1.color = locked;

        // A replay keeps trophies 2 and 3 visible but dim. A first finish hides them fully so
        // FirstComplete can fade them in.
        if (levelDetails.CompletedTrophy1())
        {
            //already completed, 
            trophy2.color = locked;
            trophy3.color = locked;

            StartCoroutine(UnlockTrophies(levelDetails, bike));
        }
        else
        {
            locked.a = 0;
            trophy2.color = locked;
            trophy3.color = locked;
            StartCoroutine(FirstComplete(levelDetails, bike));
        }

        // Runs for as long as this object runs coroutines. levelTime.text holds the formatted
        // current time set above.
        StartCoroutine(FlashTime(levelDetails.GetBestTimeText(),levelTime.text, newRecord));
    }


    /// <summary>
    /// Switches every 2 seconds between the current run time and the personal best. The current
    /// time is green for a new record and red otherwise; the best shows white with a "PR: " prefix.
    /// </summary>
    IEnumerator FlashTime(string best, string current, bool newRecord)
    {
        bool onBest = false;

        while (true)
        {
            if (onBest)
            {
                levelTime.text = "PR: " + best;
                levelTime.color = Color.white;
            }
            else
            {
                levelTime.text = current;
                if (newRecord)
                    levelTime.color = Color.green;
                else
                    levelTime.color = Color.red;
            }

            yield return new WaitForSeconds(2f);
            onBest = !onBest;
        }
    }

    IEnumerator ShowMonies(LevelDetails levelDetails, Motorcycle_Controller bike, int medals)
    {
        // Read before the first yield. StartCoroutine runs this method straight away up to
        // WaitForSeconds, so it sees the trophy state from before FirstComplete marks trophy 1 as
        // done.
        bool firstFinish = !levelDetails.CompletedTrophy1();

        yield return new WaitForSeconds(0.7f);

        bool noFaults = bike.faults == 0;

        int tricks = GameValues.FrontFlips + GameValues.BackFlips;

        float time = MenuManager.Instance.gameController.bike.finishTime;

        // Base reward shrinks slowly with time. For example, 100 seconds gives 100 - 2 = 98 and 10
        // seconds gives 99. Times under one second give more than 100.
        int timeReward = (int)(100 - Mathf.Log10(time));

        int totalReward = timeReward;

        // Money is saved immediately. The waits below only pace how the rows appear.
        SaveData.Money += timeReward;

        if (firstFinish)
        {
            SaveData.Money += FIRSTCOMPLETE;
            totalReward += FIRSTCOMPLETE;
        }
        if (medals > 0)
        {
            SaveData.Money += medals * MEDALVALUE;
            totalReward += medals * MEDALVALUE;
        }

        if (noFaults)
        {
            SaveData.Money += PERFECTRUN;
            totalReward += PERFECTRUN;
        }

        if (tricks > 0)
        {
            SaveData.Money += tricks * TRICKVALUE;
            totalReward += tricks * TRICKVALUE;
        }

        // Same 3-second delay the trophy coroutines use before revealing trophy 1.
        yield return new WaitForSeconds(3f);


        if (firstFinish)
        {
            AddReward("1st Time Finish", FIRSTCOMPLETE);
            yield return new WaitForSeconds(0.3f);
        }

        AddReward("Time", timeReward);
        yield return new WaitForSeconds(0.3f);

        if (medals > 0)
        {
            AddReward("Medals x" + medals, medals * MEDALVALUE);
            yield return new WaitForSeconds(0.3f);
        }

        if (noFaults)
        {
            AddReward("No Faults", PERFECTRUN);
            yield return new WaitForSeconds(0.3f);
        }

        if (tricks > 0)
        {
            AddReward("Tricks", tricks * TRICKVALUE);
            yield return new WaitForSeconds(0.3f);
        }

        // Total row, followed by a second row with the same total that can be pressed to double it
        // through a rewarded video.
        AddReward("Total", totalReward);

        GameObject go = Instantiate(doubleRewardPrefab);
        AudioManager.Instance.PlaySound(AudioManager.Instance.reward);
        go.transform.SetParent(rewardHolder, false);
        LevelReward lr = go.GetComponent<LevelReward>();
        lr.SetAsButton(totalReward);
        lr.SetPosition(position);
        position++;
        // Grows the scroll content to the bottom edge of the last row. A vertical normalized
        // position of 0 then scrolls to the bottom.
        rewardHolder.sizeDelta = new Vector2(rewardHolder.sizeDelta.x, lr.GetBase());
        scrollRect.verticalNormalizedPosition = 0;


        // The screen buttons appear only after every reward row is shown.
        foreach (var button in buttons)
        {
            button.SetActive(true);
        }
    }

    /// <summary>
    /// Adds one reward row below the previous ones, plays the reward sound and keeps the view
    /// scrolled to the newest row.
    /// </summary>
    private void AddReward(string title, int amount)
    {
        GameObject go = Instantiate(rewardPrefab);
        AudioManager.Instance.PlaySound(AudioManager.Instance.reward);
        go.transform.SetParent(rewardHolder, false);
        LevelReward lr = go.GetComponent<LevelReward>();
        lr.SetPosition(position);
        lr.SetReward(title, amount);
        position++;
        rewardHolder.sizeDelta = new Vector2(rewardHolder.sizeDelta.x, lr.GetBase());
        scrollRect.verticalNormalizedPosition = 0;
    }

    /// <summary>
    /// First-finish path. Only trophy 1 can be earned, so ShowMonies gets exactly one medal.
    /// </summary>
    private IEnumerator FirstComplete(LevelDetails levelDetails, Motorcycle_Controller bike)
    {
        bool completed1 = true;
        bool completed2 = false;
        bool completed3 = false;
        StartCoroutine(ShowMonies(levelDetails, bike, (completed1 ? 1 : 0) + (completed2 ? 1 : 0) + (completed3 ? 1 : 0)));


        //update level info
        levelDetails.SetCompletedTrophy1();
        CheckAchievements(levelDetails);

        // locked holds the alpha 0 colour set in SetDetails, so the trophy 2 and 3 texts start
        // hidden as well.
        Color locked = trophy2.color;

        trophy2.color = locked;
        trophy3.color = locked;

        trophyText2.color = locked;
        trophyText3.color = locked;
        //reveal diamond
        yield return new WaitForSeconds(3f);

        if (completed1)
        {
            trophy1.sprite = trophy1Sprite;
            Color unlocked = new Color(1, 1, 1, 1);
            trophy1.color = unlocked;

            AudioManager.Instance.PlaySound(AudioManager.Instance.trophy1);
        }
        else
        {
            AudioManager.Instance.PlaySound(AudioManager.Instance.trophyNegative);
        }

        //time taken to transition
        yield return new WaitForSeconds(0.3f);

        // Alpha equals elapsed seconds capped at 0.3, so trophy 2 fades over about 0.3 seconds to
        // the same 30% dim used for unearned trophies. Its text jumps straight to full alpha.
        float time = 0;
        while (time < 0.3f)
        {
            time += Time.deltaTime;

            if (time > 0.3f)
                time = 0.3f;

            locked.a = time;
            trophy2.color = locked;
            locked.a = 1;
            trophyText2.color = locked;
            yield return new WaitForEndOfFrame();
        }

        //time taken to transition
        yield return new WaitForSeconds(0.3f);

        // Same fade for trophy 3.
        time = 0;
        while (time < 0.3f)
        {
            time += Time.deltaTime;

            if (time > 0.3f)
                time = 0.3f;

            locked.a = time;
            trophy3.color = locked;
            locked.a = 1;
            trophyText3.color = locked;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Replay path. Medals are trophy 1 plus trophy 2 when its objective is met, plus trophy 3 when
    /// GameValues.HasWon is set. The count is 1 to 3.
    /// </summary>
    private IEnumerator UnlockTrophies(LevelDetails levelDetails, Motorcycle_Controller bike)
    {
        bool completed1 = true;
        bool completed2 = levelDetails.HasCompletedTrophy2();
        bool completed3 = GameValues.HasWon;
        Color unlocked = new Color(1, 1, 1, 1);

        StartCoroutine(ShowMonies(levelDetails, bike, (completed1 ? 1 : 0) + (completed2 ? 1 : 0) + (completed3 ? 1 : 0)));


        //update level info
        levelDetails.SetCompletedTrophy1();

        // Flags are saved before CheckAchievements so the all-trophies checks see this run's
        // results.
        if (completed2)
        {
            levelDetails.SetCompletedTrophy2();
        }
        if (completed3)
        {
            levelDetails.SetCompletedTrophy3();
        }

        CheckAchievements(levelDetails);
        //reveal diamond
        yield return new WaitForSeconds(3f);

        // Reveals earned trophies 3, 3.3 and 3.6 seconds in. Unearned ones stay at the dim tint.
        if (completed1)
        {
            trophy1.color = unlocked;
            AudioManager.Instance.PlaySound(AudioManager.Instance.trophy1);
        }


        //time taken to transition
        yield return new WaitForSeconds(0.3f);
        if (completed2)
        {
            trophy2.color = unlocked;
            AudioManager.Instance.PlaySound(AudioManager.Instance.trophy2);
        }


        //time taken to transition
        yield return new WaitForSeconds(0.3f);
        if (completed3)
        {
            trophy3.color = unlocked;
            AudioManager.Instance.PlaySound(AudioManager.Instance.trophy3);
        }
    }


    /// <summary>
    /// Adds progress for each achievement whose condition holds now. This runs on every completion,
    /// so a condition that stays true adds progress again on later runs.
    /// </summary>
    private void CheckAchievements(LevelDetails levelDetails)
    {
        if (levelDetails.CompletedAllTrophies())
        {
            AVAchievementManager.Instance.AddProgressToAchievements(AVAchievementID.AchievementType.ClaimAllMedalsForLevel, 1.0f);
        }

        // Pack and level indices start at zero, so this is the first level of the first pack.
        if (levelDetails.GetPack() == 0 && levelDetails.GetLevel() == 0)
        {
            AVAchievementManager.Instance.AddProgressToAchievements(AVAchievementID.AchievementType.CompleteLevel1, 1.0f);
        }

        // Pack-completion achievements exist only for packs 0, 1 and 2. Other packs add nothing
        // here.
        if (levelDetails.IsLastLevelInPack())
        {
            if (levelDetails.GetPack() == 0)
            {
                AVAchievementManager.Instance.AddProgressToAchievements(AVAchievementID.AchievementType.CompletePack1, 1.0f);

            }

            if (levelDetails.GetPack() == 1)
            {
                AVAchievementManager.Instance.AddProgressToAchievements(AVAchievementID.AchievementType.CompletePack2, 1.0f);
            }

            if (levelDetails.GetPack() == 2)
            {
                AVAchievementManager.Instance.AddProgressToAchievements(AVAchievementID.AchievementType.CompletePack3, 1.0f);
            }

        }

        bool completedPack = true;

        // Scans every level in this level's pack. One level missing any trophy clears
        // completedPack.
        for (int i = 0; i < GameLevelData.packs[levelDetails.GetPack()].levels.Length; i++)
        {
            if (!GameLevelData.packs[levelDetails.GetPack()].levels[i].CompletedAllTrophies())
                completedPack = false;
        }

        if (completedPack)
        {
            if (levelDetails.GetPack() == 0)
                AVAchievementManager.Instance.AddProgressToAchievements(AVAchievementID.AchievementType.ClaimAllMedalsForPack1, 1.0f);

            if (levelDetails.GetPack() == 1)
                AVAchievementManager.Instance.AddProgressToAchievements(AVAchievementID.AchievementType.ClaimAllMedalsForPack2, 1.0f);

            if (levelDetails.GetPack() == 2)
                AVAchievementManager.Instance.AddProgressToAchievements(AVAchievementID.AchievementType.ClaimAllMedalsForPack3, 1.0f);
        }
    }
}
