/*
 * Keeps static per-run state shared across the game: trick counters, collectable progress, win
 * state and the current LevelDetails, plus time formatting and the daily reset time. LogCheckpoint
 * snapshots the counters and ResetToCheckpoint restores them. ResetToStartOfLevel zeroes the
 * counters and then logs that zero state as the checkpoint.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameValues {

    public static bool canWorldTouch = true;
    public static bool singlePlayer = true;
	public static bool inDailyChallenge = false;
	public static bool ghostFinished = false;

    public static float CurrentAirTime;   
    public static float AirTime = 0;
    public static float WheelieTime = 0;
    public static int BackFlips = 0;
    public static float MaxAirTime = 0;
    public static int FrontFlips = 0;

 
    
    /// <summary>
    /// Entries still here at ResetToCheckpoint are reactivated and marked uncollected.
    /// LogCheckpoint and ResetToStartOfLevel empty the list, so entries added before a checkpoint
    /// stay collected.
    /// </summary>
    public static List<CollectablePlacer> ResetableCollectables = new List<CollectablePlacer>();
    public static int TotalCollectables = 0;
    public static int CollectedColectables = 0;
    public static bool HasWon = false;
    /// <summary>
    /// Written by LogCheckpoint and read back by ResetToCheckpoint; CurrentAirTime and
    /// TotalCollectables are not part of this snapshot.
    /// </summary>
    static float CheckpointAirTime = 0;
    static float CheckpointMaxAirTime = 0;
    static float CheckpointWheelieTime = 0;
    static int CheckpointBackFlips = 0;
    static int CheckpointFrontFlips = 0;
    static int CheckpointCollectedColectables = 0;
    public static int MyPrize = 0;
    public static int MyFinishPosition = 0;
    
	
	public static int[] PLACEMENT_POINTS = new int[] {10,8,6,4};
	public static int[] FAULT_POINTS = new int[] {10,8,6,4,2,0};
	
	public const float MinBoostSound = 30;
    public const float BOOST_POWER = 1.3f;  
    public const float MAX_BOOST = 100;
    public const float BOOST_DURATION = 1.5f;

    public const float WHEELIE_BOOST_PER_SECOND = 0;
    public const float BACK_FLIP_BOOST = 0;
    public const float FRONT_FLIP_BOOST = 0;



    public static bool FirstOpen = false;

    
    public static LevelDetails levelDetails;

    /// <summary>
    /// The daily challenge opens again at the next 08:00 local time: today's before 08:00, else
    /// tomorrow's.
    /// </summary>
    public static System.DateTime NextDailyReset(System.DateTime now)
    {
        // At 07:30 the shift gives 23:30 on the previous day, and that date plus one day plus 8
        // hours is 08:00 today. At 08:00 or later the shifted date is today, which gives 08:00
        // tomorrow.
        return now.AddHours(-8).Date.AddDays(1).AddHours(8);
    }

    public static void ResetToCheckpoint()
    {
        AirTime = CheckpointAirTime;
        MaxAirTime = CheckpointMaxAirTime;
        WheelieTime = CheckpointWheelieTime;
        BackFlips = CheckpointBackFlips;
        FrontFlips = CheckpointFrontFlips;
        CollectedColectables = CheckpointCollectedColectables;

        foreach (CollectablePlacer item in ResetableCollectables)
        {
            item.gameObject.SetActive(true);
            item.collected = false;
        }
        ResetableCollectables.Clear();
    }

    public static void ResetToStartOfLevel()
    {
        AirTime = 0;
        MaxAirTime = 0;
        BackFlips = 0;
        FrontFlips = 0;
        WheelieTime = 0;

        TotalCollectables = MenuManager.Instance.gameController.GetTotalCollectables();
        CollectedColectables = 0;
        ResetableCollectables.Clear();

        // Logging after the zeroing makes the snapshot all zeros, so ResetToCheckpoint returns to
        // the start state until a new checkpoint is logged.
        LogCheckpoint();
        HasWon = false;
    }

    public static void LogCheckpoint()
    {
        CheckpointMaxAirTime = MaxAirTime;
        CheckpointAirTime = AirTime;
        CheckpointWheelieTime = WheelieTime;
        CheckpointBackFlips = BackFlips;
        CheckpointFrontFlips = FrontFlips;
        CheckpointCollectedColectables = CollectedColectables;
        ResetableCollectables.Clear();
    }

    public static string GetTimeText(float time)
    {
        // -1 is what GetBestTimeText reads when no time is saved, so it renders as empty text.
        if (time == -1)
        {
            return string.Empty;
        }

        int minutes = (int)(time / 60);
        int seconds = (int)(time - minutes * 60);
        // The last field holds hundredths. For example, 75.5 gives 1, 15 and 50, shown as
        // 01:15:50.
        int milis = (int)((time - (seconds + (minutes * 60))) * 100);
        return (minutes < 10 ? "0" : string.Empty) + minutes + ":" + (seconds < 10 ? "0" : string.Empty) + seconds + ":" + (milis < 10 ? "0" : string.Empty) + milis;
    }
}
