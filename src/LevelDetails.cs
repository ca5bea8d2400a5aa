/*
 * Describes one level and reads and writes its saved progress in PlayerPrefs, under keys suffixed
 * with an id such as p1l2 that SetID sets. Trophy 1 is finishing, trophy 2 is the bonus objective
 * checked against the live counters in GameValues, and trophy 3 is beating the rival. Each Set
 * method raises SaveData.Medals only the first time that trophy is stored. The class also caches
 * the level's sprite from LevelImages and keeps the best time, where lower is better.
 */
using UnityEngine;

[System.Serializable]
public class LevelDetails
{
    public enum Area
    {
        MENU,
        FOREST,
        DESERT,
        WINTER
    }

    public enum BonusObjective
    {
        FRONT_FLIP,
        BACK_FLIP,
        AIR_TIME,
        COLLECT
    }

    private string id;

    public Area area;
    public string name;
    public string[] levelPrefabs;
    public string[] ghostPrefabs;
    public string[] ghostHardPrefabs;
    private Sprite mImageSprite;
    public string imagePath;


    public BonusObjective bonusObjective;

    public float bonusObjectiveGoal;
    //Trophy 1 for finishing
    
    public int GetLevel()
    {
        return level;
    }

    /// <summary>
    /// These stay -1 until SetID runs; GetPack, IsLastLevelInPack, GetLevelSprite and UnlockedLevel
    /// all use them as indices.
    /// </summary>
    private int pack = -1;
    private int level = -1;
    public LevelDetails()
    {
        
    }
    
    public void SetID(int pack, int level)
    {
        this.pack = pack;
        this.level = level;
        id = "p" + pack + "l" + level;
    }


    internal int GetTrophyCount()
    {
        int medalCount = 0;
        if (CompletedTrophy1())
        {
            medalCount++;
        }

        if (CompletedTrophy2())
        {
            medalCount++;
        }

        if (CompletedTrophy3())
        {
            medalCount++;
        }

        return medalCount;
    }

    public int GetPack()
    {
        return pack;
    }

    public bool IsLastLevelInPack()
    {
        return GameLevelData.packs[pack].levels.Length == level + 1;
    }

    public BonusObjective GetTrophy2Type()
    {
        return bonusObjective;
    }

    public bool CompletedTrophy1()
    {
        return PlayerPrefs.GetInt("CompletedTrophy1" + id, 0) == 1;
    }
    public bool CompletedTrophy2()
    {
        return PlayerPrefs.GetInt("CompletedTrophy2" + id, 0) == 1;
    }
    public bool CompletedTrophy3()
    {
        return PlayerPrefs.GetInt("CompletedTrophy3" + id, 0) == 1;
    }
    public void SetCompletedTrophy1()
    {
        // The saved flag is checked before writing, so calling this again for a finished level
        // leaves SaveData.Medals unchanged.
        if (!CompletedTrophy1())
        {
            SaveData.Medals += 1;
        }

        PlayerPrefs.SetInt("CompletedTrophy1" + id, 1);
    }
    public void SetCompletedTrophy2()
    {
        if (!CompletedTrophy2())
        {
            SaveData.Medals++;
        }
        PlayerPrefs.SetInt("CompletedTrophy2" + id, 1);
    }
    public void SetCompletedTrophy3()
    {
        if (!CompletedTrophy3())
        {
            SaveData.Medals++;
        }
        PlayerPrefs.SetInt("CompletedTrophy3" + id, 1);
    }

    public string GetTrophy1Text()
    {
        return "Finish";
    }

    public string GetTrophy2Text()
    {
        switch (bonusObjective)
        {
            case BonusObjective.AIR_TIME:
                return "Get " + bonusObjectiveGoal + "s of air in a jump";
            case BonusObjective.BACK_FLIP:
                return "Complete " + bonusObjectiveGoal + " back flips";
            case BonusObjective.FRONT_FLIP:
                return "Complete " + bonusObjectiveGoal + " front flips";
            case BonusObjective.COLLECT:
                return "Collect all items";
        }

        return string.Empty;
    }
    public string GetTrophy2Target()
    {
        return string.Empty + bonusObjectiveGoal;
    }
    public string GetTrophy2Progress()
    {
        switch (bonusObjective)
        {
            case BonusObjective.AIR_TIME:
                // Once the best jump exceeds the goal, the goal itself is shown. Otherwise the
                // current jump time is shown with one decimal, so 1.46 becomes 1.5.
                return GameValues.MaxAirTime > bonusObjectiveGoal ? bonusObjectiveGoal + string.Empty : GameValues.CurrentAirTime.ToString("0.0");
            case BonusObjective.BACK_FLIP:
                return GameValues.BackFlips > bonusObjectiveGoal ? bonusObjectiveGoal + string.Empty : GameValues.BackFlips + string.Empty;
            case BonusObjective.FRONT_FLIP:
                return GameValues.FrontFlips > bonusObjectiveGoal ? bonusObjectiveGoal + string.Empty : GameValues.FrontFlips + string.Empty;
            case BonusObjective.COLLECT:
                return GameValues.CollectedColectables + string.Empty;
        }

        return string.Empty;
    }

    public bool HasCompletedTrophy2()
    {
        switch (bonusObjective)
        {
            case BonusObjective.AIR_TIME:
                return GameValues.MaxAirTime >= bonusObjectiveGoal;                
            case BonusObjective.BACK_FLIP:
                return GameValues.BackFlips >= bonusObjectiveGoal;                
            case BonusObjective.FRONT_FLIP:
                return GameValues.FrontFlips >= bonusObjectiveGoal;
            case BonusObjective.COLLECT:
                // This passes as soon as the collected count reaches the level total, and with a
                // total of 0 it is already met.
                return GameValues.CollectedColectables >= GameValues.TotalCollectables;
        }

        return false;
    }

    public string GetTrophy3Text()
    {
        return "Beat Rival";
    }

    public Sprite GetLevelSprite()
    {
        // The sprite is fetched once, by pack and level index, and kept for later calls.
        if (mImageSprite == null)
        {
            mImageSprite = LevelImages.Instance.packs[pack].sprites[level];
        }
        return mImageSprite;
    }

    public bool UnlockedLevel()
    {
        // The first level of the first pack is always open. The first level of any other pack
        // depends on SaveData.UnlockedPack, and every later level depends on finishing the one
        // before it.
        if (pack == 0 && level == 0) return true;

        if (level == 0) return SaveData.UnlockedPack(pack);

        return GameLevelData.UnlockedLevel(pack, level);
    }
    
    public bool SetBestTime(float time)
    {
        float currentBest = PlayerPrefs.GetFloat("BestTime" + id, -1);
        // -1 marks that no time is saved, so the first finish is always stored. After that only a
        // strictly lower time replaces it, such as 38.2 over 40.
        if (currentBest == -1 || time < currentBest)
        {
            PlayerPrefs.SetFloat("BestTime" + id, time);
            return true;
        }

        return false;
    }

    public string GetBestTimeText()
    {
        float bestTime = PlayerPrefs.GetFloat("BestTime" + id, -1);
        return GameValues.GetTimeText(bestTime);
    }

    internal bool CompletedAllTrophies()
    {
        return this.CompletedTrophy1() && this.CompletedTrophy2() && this.CompletedTrophy3();
    }
}
