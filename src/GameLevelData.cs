/*
 * Holds the static catalogue of level packs and one daily level, assigns each pack level its pack
 * and level index, and answers unlock and progress questions from the trophies saved under those
 * indices. SetLevelIDS has to run before these queries, because LevelDetails builds its save keys
 * and array lookups from the indices it sets. UnlockedLevel and GetPlayerProgressThroughPack both
 * treat finishing a level (trophy 1) as what opens the next one. Pack.GetMedalsEarned totals all
 * three trophies over a pack's levels.
 */
using UnityEngine;

/// <summary>
/// All members are static, so the catalogue is built once and shared by every caller.
/// </summary>
public class GameLevelData
{
    /// <summary>
    /// The daily level is not part of packs, so SetLevelIDS never gives it an ID. Its pack and
    /// level stay -1 and its id stays null. It sets no bonusObjective or goal, which leaves the
    /// enum default FRONT_FLIP and 0, and it leaves ghostHardPrefabs null.
    /// </summary>
    public static LevelDetails dailyLevel = new LevelDetails()
    {
        area = LevelDetails.Area.DESERT,
        name = "DailyChallenge",
        levelPrefabs = new string[] { "DailyLevel 1" },
        ghostPrefabs = new string[] { },
        imagePath = "1-1",
    };
    /// <summary>
    /// Walks every pack and level in array order and stamps each LevelDetails with its two indices.
    /// For example, the third level of the second pack gets pack 1, level 2 and id p1l2. Saved
    /// trophies and best times are keyed by that id, so inserting, removing or reordering entries
    /// in packs moves saved progress onto different levels.
    /// </summary>
    public static void SetLevelIDS()
    {
        for (int p = 0; p < packs.Length; p++)
        {
            for (int l = 0; l < packs[p].levels.Length; l++)
            {
                // SetID also builds the string id from "p", the pack, "l" and the level; that id
                // is appended to every PlayerPrefs key the level reads or writes.
                packs[p].levels[l].SetID(p, l);
            }
        }
    }

    /// <summary>
    /// A level after the first is open once the level before it in the same pack has trophy 1. For
    /// example, UnlockedLevel(1, 4) reads packs[1].levels[3]. LevelDetails.UnlockedLevel consults
    /// SaveData for the first level of later packs before it calls this.
    /// </summary>
    public static bool UnlockedLevel(int pack, int level)
    {
        // Level 0 has no predecessor, so it returns before the levels[level - 1] lookup, which
        // would otherwise read index -1.
        if (level == 0) return true;

        return packs[pack].levels[level - 1].CompletedTrophy1();
    }


    /// <summary>
    /// Returns the index of the first level in the pack without trophy 1. For example, it returns 2
    /// when levels 0 and 1 are finished and level 2 is not.
    /// </summary>
    public static int GetPlayerProgressThroughPack(int pack)
    {
        Pack p = packs[pack];
        for (int l = 0; l < p.levels.Length; l++)
        {
            // Scanning in array order means a gap is found even if a later level was finished out
            // of order.
            if(!p.levels[l].CompletedTrophy1())
            {
                return l;
            }
        }

        // When every level in the pack has trophy 1 the loop finds none and the result is 0, the
        // same value returned when the first level is unfinished.
        return 0;
    }

    /// <summary>
    /// Pack order matters. The array index becomes the pack number in each level's id, and it is
    /// also the index GetLevelSprite uses into LevelImages.packs, so that scene array must list
    /// packs, and the sprites within each pack, in the same order as here. Level order inside a
    /// pack sets the unlock chain, since each level opens when the one before it is finished.
    /// </summary>
    public static Pack[] packs = new Pack[]
    {

#region Pack0
   new Pack()
   {
       // This is the first pack, index 0. Its first level is opened directly by the pack 0, level
       // 0 check in LevelDetails.UnlockedLevel, whatever medalsNeeded holds. Later levels open one
       // by one through GameLevelData.UnlockedLevel. Its 15 levels give at most 45 trophies
       // through GetMedalsEarned.
       name = "Pack 1",
       medalsNeeded = 0,
       levels = new LevelDetails[]
       {
        #region Level1
            new LevelDetails() 
            {
                // Each entry fills fields read by LevelDetails: the area, the display name, prefab
                // name lists for the level and its ghost, and the bonus objective that defines
                // trophy 2. Here BACK_FLIP with goal 2 makes HasCompletedTrophy2 true once
                // GameValues.BackFlips reaches 2, and GetTrophy2Text reads "Complete 2 back
                // flips". The prefab and ghost entries are plain names, and nothing in this
                // catalogue checks that they exist. GetLevelSprite chooses the sprite by pack and
                // level index, not by imagePath.
                area = LevelDetails.Area.FOREST,
                name = "1. The Adventure Begins",
                levelPrefabs = new string[] { "Sam Forest Level16" },
                ghostPrefabs = new string[] { "Level 1-1" },
                imagePath = "1-1",
                bonusObjective = LevelDetails.BonusObjective.BACK_FLIP,
                bonusObjectiveGoal = 2,
            }, 
       #endregion
       #region Level2
            new LevelDetails() 
            {
                area = LevelDetails.Area.FOREST,
                name = "2. A Bridge Too Far",
                levelPrefabs = new string[] { "Sam Forest Level11"},
                ghostPrefabs = new string[] { "Level 1-2" }, 
                imagePath = "1-2",
                bonusObjective = LevelDetails.BonusObjective.AIR_TIME,
                bonusObjectiveGoal = 1.8f,
            },
        #endregion
       #region Level3
            new LevelDetails() 
            {
                area = LevelDetails.Area.FOREST,
                name = "3. Cabin in the Woods",
                levelPrefabs = new string[] { "Sam Forest Level25" },
                ghostPrefabs = new string[] { "Level 1-3" }, 
                imagePath = "1-3",
                bonusObjective = LevelDetails.BonusObjective.BACK_FLIP,
                bonusObjectiveGoal = 6
            }, 
        #endregion
        #region Level4
            new LevelDetails() 
            {
                area = LevelDetails.Area.FOREST,
                name = "4. Forest Fiasco",
                levelPrefabs = new string[] { "Lee Forest Level1" },
                ghostPrefabs = new string[] { "Level 1-4" }, 
                imagePath = "1-4",
                bonusObjective = LevelDetails.BonusObjective.AIR_TIME,
                bonusObjectiveGoal = 3
            }, 
        #endregion
        #region Level5
            new LevelDetails() 
            {
                area = LevelDetails.Area.FOREST,
                name = "5. Into the Woods",
                levelPrefabs = new string[] { "Lee Forest Level2" },
                ghostPrefabs = new string[] { "Level 1-5" },
                imagePath = "1-5",
                bonusObjective = LevelDetails.BonusObjective.BACK_FLIP,
                bonusObjectiveGoal = 7,
            },
        #endregion
        #region Level6
            new LevelDetails() 
            {
                area = LevelDetails.Area.FOREST,
                name = "6. Hill Climb Hustle",
                levelPrefabs = new string[] { "Lee Forest Level4" },
                ghostPrefabs = new string[] { "Level 1-6" }, 
                imagePath = "1-6",
                bonusObjective = LevelDetails.BonusObjective.FRONT_FLIP,
                bonusObjectiveGoal = 7,
            },
        #endregion
        #region Level7
            new LevelDetails() 
            {
                area = LevelDetails.Area.FOREST,
                name = "7. Pool of Enlightenment",
                levelPrefabs = new string[] { "Sam Forest Level13" },
                ghostPrefabs = new string[] { "Level 1-7" }, 
                imagePath = "1-7",
                bonusObjective = LevelDetails.BonusObjective.AIR_TIME,
                bonusObjectiveGoal = 3,
            },
        #endregion
        #region Level8
            new LevelDetails() 
            {
                area = LevelDetails.Area.FOREST,
                name = "8. Pinewoood Derby",
                levelPrefabs = new string[] { "Sam Forest Level12" },
                ghostPrefabs = new string[] { "Level 1-8" }, 
                imagePath = "1-8",
                bonusObjective = LevelDetails.BonusObjective.COLLECT,
                bonusObjectiveGoal = 2,
            },
        #endregion
        #region Level9
            new LevelDetails() 
            {
                area = LevelDetails.Area.FOREST,
                name = "9. Fun Box Folly",
                levelPrefabs = new string[] { "Sam Forest Level15" },
                ghostPrefabs = new string[] { "Level 1-9" }, 
                imagePath = "1-9",
                bonusObjective = LevelDetails.BonusObjective.FRONT_FLIP,
                bonusObjectiveGoal = 6,
            },
        #endregion
        #region Level10
            new LevelDetails() 
            {
                area = LevelDetails.Area.FOREST,
                name = "10. MotoX Madness",
                levelPrefabs = new string[] { "Lee Forest Level3" },
                ghostPrefabs = new string[] { "Level 1-10" }, 
                imagePath = "1-10",
                bonusObjective = LevelDetails.BonusObjective.FRONT_FLIP,
                bonusObjectiveGoal = 7,
            },
        #endregion
        #region Level11
            new LevelDetails() 
            {
                area = LevelDetails.Area.FOREST,
                name = "11. Supercross Slalom",
                levelPrefabs = new string[] { "Lee Forest Level5" },
                ghostPrefabs = new string[] { "Level 1-11" }, 
                imagePath = "1-11",
                bonusObjective = LevelDetails.BonusObjective.FRONT_FLIP,
                bonusObjectiveGoal = 4,
            },
        #endregion
        #region Level12
            new LevelDetails() 
            {
                area = LevelDetails.Area.FOREST,
                name = "12. Platform Panic",
                levelPrefabs = new string[] { "Lee Forest Level6" },
                ghostPrefabs = new string[] { "Level 1-12" }, 
                imagePath = "1-12",
                bonusObjective = LevelDetails.BonusObjective.AIR_TIME,
                bonusObjectiveGoal = 2.7f,
            },
		#endregion
        #region Level13
            new LevelDetails() 
            {
                area = LevelDetails.Area.FOREST,
                name = "13. Bridge Over the River...",
                levelPrefabs = new string[] { "Sam Forest Level17" },
                ghostPrefabs = new string[] { "Level 1-13" }, 
                imagePath = "1-13",
                bonusObjective = LevelDetails.BonusObjective.FRONT_FLIP,
                bonusObjectiveGoal = 5,
            },
        #endregion
        #region Level14
            new LevelDetails() 
            {
                area = LevelDetails.Area.FOREST,
                name = "14. Might Aswell Jump",
                levelPrefabs = new string[] { "Sam Forest Level22" },
                ghostPrefabs = new string[] { "Level 1-14" }, 
                imagePath = "1-14",
                bonusObjective = LevelDetails.BonusObjective.FRONT_FLIP,
                bonusObjectiveGoal = 5,
            },
        #endregion
        #region Level15
            new LevelDetails() 
            {
                area = LevelDetails.Area.FOREST,
                name = "15. Spinal Trap",
                levelPrefabs = new string[] { "Sam Forest Level29" },
                ghostPrefabs = new string[] { "Level 1-15"}, 
                imagePath = "1-15",
                bonusObjective = LevelDetails.BonusObjective.BACK_FLIP,
                bonusObjectiveGoal = 8,
            },
        #endregion
       }
   },
#endregion

#region Pack 1
    new Pack()
    {
       name = "Pack 2",
       medalsNeeded = 20,
       levels = new LevelDetails[]
       {
        #region Level1
            new LevelDetails() 
            {
                // This is the second pack, index 1, entry 0. Entries are indexed by their
                // position, not by the numbers in their asset names: this first level uses the 2-2
                // ghost and image names, and the fourth level below uses 2-1. For COLLECT
                // objectives the goal is only what GetTrophy2Target shows. HasCompletedTrophy2
                // instead compares GameValues.CollectedColectables with
                // GameValues.TotalCollectables, and the trophy text is "Collect all items".
                area = LevelDetails.Area.DESERT,
                name = "1. Train Track Trouble",
                levelPrefabs = new string[] { "Sam Desert 1" },
                ghostPrefabs = new string[] { "Level 2-2" },
                imagePath = "2-2",
                bonusObjective = LevelDetails.BonusObjective.COLLECT,
                bonusObjectiveGoal = 3,
            },
        #endregion
        #region Level2
            new LevelDetails() 
            {
                area = LevelDetails.Area.DESERT,
                name = "2. Reach For The Sky",
                levelPrefabs = new string[] { "Lee Desert 11" },
                ghostPrefabs = new string[] { "Level 2-3" },
                imagePath = "2-3",
                bonusObjective = LevelDetails.BonusObjective.BACK_FLIP,
                bonusObjectiveGoal = 6,
            },
        #endregion
        #region Level3
            new LevelDetails() 
            {
                area = LevelDetails.Area.DESERT,
                name = "3. This Town Ain't Big Enough...",
                levelPrefabs = new string[] { "Lee Desert 5" },
                ghostPrefabs = new string[] { "Level 2-4" },
                imagePath = "2-4",
                bonusObjective = LevelDetails.BonusObjective.BACK_FLIP,
                bonusObjectiveGoal = 6,
            },
        #endregion
        #region Level4
            new LevelDetails() 
            {
                area = LevelDetails.Area.DESERT,
                name = "4. It's High Noon Somewhere",
                levelPrefabs = new string[] { "Sam Desert 2" },
                ghostPrefabs = new string[] { "Level 2-1" },
                imagePath = "2-1",
                bonusObjective = LevelDetails.BonusObjective.BACK_FLIP,
                bonusObjectiveGoal = 7,
            },
		#endregion
        #region Level5
            new LevelDetails() 
            {
                area = LevelDetails.Area.DESERT,
                name = "5. Lynchwood Lake Leap",
                levelPrefabs = new string[] { "Lee Desert 1" },
                ghostPrefabs = new string[] { "Level 2-5" },
                imagePath = "2-5",
                bonusObjective = LevelDetails.BonusObjective.COLLECT,
                bonusObjectiveGoal = 3,
            },
        #endregion
        #region Level6
            new LevelDetails() 
            {
                area = LevelDetails.Area.DESERT,
                name = "6. Snake River Jump",
                levelPrefabs = new string[] { "Lee Desert 7" },
                ghostPrefabs = new string[] { "Level 2-6" },
                imagePath = "2-6",
                bonusObjective = LevelDetails.BonusObjective.AIR_TIME,
                bonusObjectiveGoal = 2.7f,
            },
        #endregion
        #region Level7
            new LevelDetails() 
            {
                area = LevelDetails.Area.DESERT,
                name = "7. 3:16 To Bruma",
                levelPrefabs = new string[] { "Lee Desert 8" },
                ghostPrefabs = new string[] { "Level 2-7" },
                imagePath = "2-7",
                bonusObjective = LevelDetails.BonusObjective.BACK_FLIP,
                bonusObjectiveGoal = 6,
            },
        #endregion
        #region Level8
            new LevelDetails() 
            {
                area = LevelDetails.Area.DESERT,
                name = "8. MotoX Unchained",
                levelPrefabs = new string[] { "Lee Desert 9" },
                ghostPrefabs = new string[] { "Level 2-8" },
                imagePath = "2-8",
                bonusObjective = LevelDetails.BonusObjective.BACK_FLIP,
                bonusObjectiveGoal = 5,
            },
        #endregion
        #region Level9
            new LevelDetails() 
            {
                area = LevelDetails.Area.DESERT,
                name = "9. Battlecreek Trail",
                levelPrefabs = new string[] { "Lee Desert 3" },
                ghostPrefabs = new string[] { "Level 2-9" },
                imagePath = "2-9",
                bonusObjective = LevelDetails.BonusObjective.BACK_FLIP,
                bonusObjectiveGoal = 10,
            },
        #endregion
        #region Level10
            new LevelDetails() 
            {
                area = LevelDetails.Area.DESERT,
                name = "10. Calamity Canyon",
                levelPrefabs = new string[] { "Lee Desert 4" },
                ghostPrefabs = new string[] { "Level 2-10" },
                imagePath = "2-10",
                bonusObjective = LevelDetails.BonusObjective.COLLECT,
                bonusObjectiveGoal = 4,
            },
        #endregion
        #region Level11
            new LevelDetails() 
            {
                area = LevelDetails.Area.DESERT,
                name = "11. Slanty Shanty Scramble",
                levelPrefabs = new string[] { "Lee Desert 12" },
                ghostPrefabs = new string[] { "Level 2-11" },
                imagePath = "2-11",
                bonusObjective = LevelDetails.BonusObjective.COLLECT,
                bonusObjectiveGoal = 3,
            },
        #endregion
        #region Level12
            new LevelDetails() 
            {
                area = LevelDetails.Area.DESERT,
                name = "12. Wild West Test",
                levelPrefabs = new string[] { "Lee Desert 2" },
                ghostPrefabs = new string[] { "Level 2-12" },
                imagePath = "2-12",
                bonusObjective = LevelDetails.BonusObjective.FRONT_FLIP,
                bonusObjectiveGoal = 8,
            },
		#endregion
        #region Level13
            new LevelDetails() 
            {
                area = LevelDetails.Area.DESERT,
                name = "13. Narrow Springs Challenge",
                levelPrefabs = new string[] { "Lee Desert 10" },
                ghostPrefabs = new string[] { "Level 2-13" },
                imagePath = "2-13",
                bonusObjective = LevelDetails.BonusObjective.COLLECT,
                bonusObjectiveGoal = 3,
            },
        #endregion
        #region Level14
            new LevelDetails() 
            {
                area = LevelDetails.Area.DESERT,
                name = "14. Rooftop Rumble",
                levelPrefabs = new string[] { "Lee Desert 6" },
                ghostPrefabs = new string[] { "Level 2-14" },
                imagePath = "2-14",
                bonusObjective = LevelDetails.BonusObjective.FRONT_FLIP,
                bonusObjectiveGoal = 3,
            },
        #endregion
        #region Level15
            new LevelDetails() 
            {
                area = LevelDetails.Area.DESERT,
                name = "15. Totem Pole Turmoil",
                levelPrefabs = new string[] { "Lee Desert 13" },
                ghostPrefabs = new string[] { "Level 2-15"}, 
                imagePath = "2-15",
                bonusObjective = LevelDetails.BonusObjective.BACK_FLIP,
                bonusObjectiveGoal = 5,
            },
        #endregion
       }
    },
#endregion
#region Pack2
    new Pack()
    {
       name = "Pack 3",
       medalsNeeded = 45,
       levels = new LevelDetails[]
       {
        #region Level1
            new LevelDetails() 
            {
                // This is the third pack, index 2. Its area is set explicitly to WINTER while its
                // prefab names match forest-named ones; LevelDetails reports only the area field
                // and does not derive it from the prefab. AIR_TIME goals are seconds held as
                // floats, such as 2.4 in the third level below. GetTrophy2Text then shows "Get
                // 2.4s of air in a jump", and HasCompletedTrophy2 passes once
                // GameValues.MaxAirTime is at least 2.4.
                area = LevelDetails.Area.WINTER,
                name = "1. The Broken Archway",
                levelPrefabs = new string[] { "Sam Forest Level23" },
                ghostPrefabs = new string[] { "Level 3-1" }, 
                imagePath = "3-1",
                bonusObjective = LevelDetails.BonusObjective.COLLECT,
                bonusObjectiveGoal = 3,
            }, 
       #endregion
       #region Level2
            new LevelDetails() 
            {
                area = LevelDetails.Area.WINTER,
                name = "2. Spruce Route Ramble",
                levelPrefabs = new string[] { "Sam Forest Level21"},
                ghostPrefabs = new string[] { "Level 3-2" }, 
                imagePath = "3-2",
                bonusObjective = LevelDetails.BonusObjective.BACK_FLIP,
                bonusObjectiveGoal = 6,
            },
        #endregion
       #region Level3
            new LevelDetails() 
            {
                area = LevelDetails.Area.WINTER,
                name = "3. Pool Hop Pandemonium",
                levelPrefabs = new string[] { "Sam Forest Level27" },
                ghostPrefabs = new string[] {"Level 3-3" }, 
                imagePath = "3-3",
                bonusObjective = LevelDetails.BonusObjective.AIR_TIME,
                bonusObjectiveGoal = 2.4f,
            }, 
        #endregion
        #region Level4
            new LevelDetails() 
            {
                area = LevelDetails.Area.WINTER,
                name = "4. Woodland Chase",
                levelPrefabs = new string[] { "Lee Forest Level7" },
                ghostPrefabs = new string[] { "Level 3-4" }, 
                imagePath = "3-4",
                bonusObjective = LevelDetails.BonusObjective.AIR_TIME,
                bonusObjectiveGoal = 2.8f,
            }, 
        #endregion
        #region Level5
            new LevelDetails() 
            {
                area = LevelDetails.Area.WINTER,
                name = "5. Seedling Scurry",
                levelPrefabs = new string[] { "Sam Forest Level19" },
                ghostPrefabs = new string[] { "Level 3-5" },
                imagePath = "3-5",
                bonusObjective = LevelDetails.BonusObjective.BACK_FLIP,
                bonusObjectiveGoal = 13,
            },
        #endregion
        #region Level6
            new LevelDetails() 
            {
                area = LevelDetails.Area.WINTER,
                name = "6. Death Valley Driver",
                levelPrefabs = new string[] { "Sam Forest Level14" },
                ghostPrefabs = new string[] { "Level 3-6" }, 
                imagePath = "3-6",
                bonusObjective = LevelDetails.BonusObjective.COLLECT,
                bonusObjectiveGoal = 4,
            },
        #endregion
        #region Level7
            new LevelDetails() 
            {
                area = LevelDetails.Area.WINTER,
                name = "7. Cliffside Steppes",
                levelPrefabs = new string[] { "Sam Forest Level24" },
                ghostPrefabs = new string[] { "Level 3-7" }, 
                imagePath = "3-7",
                bonusObjective = LevelDetails.BonusObjective.COLLECT,
                bonusObjectiveGoal = 3,
            },
        #endregion
        #region Level8
            new LevelDetails() 
            {
                area = LevelDetails.Area.WINTER,
                name = "8. Up 'N' Over",
                levelPrefabs = new string[] { "Sam Forest Level18" },
                ghostPrefabs = new string[] { "Level 3-8" }, 
                imagePath = "3-8",
                bonusObjective = LevelDetails.BonusObjective.AIR_TIME,
                bonusObjectiveGoal = 2.8f,
            },
        #endregion
        #region Level9
            new LevelDetails() 
            {
                area = LevelDetails.Area.WINTER,
                name = "9. Waterfall Rush",
                levelPrefabs = new string[] { "Sam Forest Level30" },
                ghostPrefabs = new string[] { "Level 3-9" }, 
                imagePath = "3-9",
                bonusObjective = LevelDetails.BonusObjective.BACK_FLIP,
                bonusObjectiveGoal = 7,
            },
        #endregion
        #region Level10
            new LevelDetails() 
            {
                area = LevelDetails.Area.WINTER,
                name = "10. Darkwood Lagoon Dash",
                levelPrefabs = new string[] { "Sam Forest Level20" },
                ghostPrefabs = new string[] { "Level 3-10" }, 
                imagePath = "3-10",
                bonusObjective = LevelDetails.BonusObjective.FRONT_FLIP,
                bonusObjectiveGoal = 8,
            },
        #endregion
        #region Level11
            new LevelDetails() 
            {
                area = LevelDetails.Area.WINTER,
                name = "11. Log Climb Contest",
                levelPrefabs = new string[] { "Lee Forest Level8" },
                ghostPrefabs = new string[] { "Level 3-11" }, 
                imagePath = "3-11",
                bonusObjective = LevelDetails.BonusObjective.FRONT_FLIP,
                bonusObjectiveGoal = 5,
            },
        #endregion
        #region Level12
            new LevelDetails() 
            {
                area = LevelDetails.Area.WINTER,
                name = "12. Timberland Traversal",
                levelPrefabs = new string[] { "Sam Forest Level28" },
                ghostPrefabs = new string[] { "Level 3-12" }, 
                imagePath = "3-12",
                bonusObjective = LevelDetails.BonusObjective.COLLECT,
                bonusObjectiveGoal = 3,
            },
		#endregion
        #region Level13
            new LevelDetails() 
            {
                area = LevelDetails.Area.WINTER,
                name = "13. Temple Basin Battle",
                levelPrefabs = new string[] { "Lee Forest Level10" },
                ghostPrefabs = new string[] { "Level 3-13" }, 
                imagePath = "3-13",
                bonusObjective = LevelDetails.BonusObjective.COLLECT,
                bonusObjectiveGoal = 3,
            },
        #endregion
        #region Level14
            new LevelDetails() 
            {
                area = LevelDetails.Area.WINTER,
                name = "14. Ruin Ride Ruckus",
                levelPrefabs = new string[] { "Lee Forest Level9" },
                ghostPrefabs = new string[] { "Level 3-14" }, 
                imagePath = "3-14",
                bonusObjective = LevelDetails.BonusObjective.BACK_FLIP,
                bonusObjectiveGoal = 4,
            },
        #endregion
        #region Level15
            new LevelDetails() 
            {
                area = LevelDetails.Area.WINTER,
                name = "15. A Thorn in My Side",
                levelPrefabs = new string[] { "Sam Forest Level26" },
                ghostPrefabs = new string[] { "Level 3-15"},
                imagePath = "3-15",
                bonusObjective = LevelDetails.BonusObjective.BACK_FLIP,
                bonusObjectiveGoal = 3,
            },
        #endregion
       }
    },
#endregion


#region ProTrackPack
    new Pack()
    {
       name = "Pack 4",
       medalsNeeded = 7,
       levels = new LevelDetails[]
       {
        #region Level1
            new LevelDetails() 
            {
                // This is the fourth pack, index 3, with a single level and empty ghost lists.
                // Because it is the only entry, IsLastLevelInPack returns true for it, since
                // Length 1 equals level 0 plus 1. It shares its name and prefab with the level in
                // the next pack, but their ids differ (p3l0 and p4l0), so their saved trophies and
                // best times are kept apart.
                area = LevelDetails.Area.DESERT,
                name = "Level1",
                levelPrefabs = new string[] { "Desert Level1" },
                ghostPrefabs = new string[] { },
                ghostHardPrefabs = new string[] { },
                imagePath = "level1",
                bonusObjective = LevelDetails.BonusObjective.AIR_TIME,
                bonusObjectiveGoal = 3,
            },
        #endregion
		
       }
    },
#endregion


#region HardPack
    new Pack()
    {
       name = "Pack 5",
       medalsNeeded = 8,
       levels = new LevelDetails[]
       {
        #region Level1
            new LevelDetails() 
            {
                // This is the fifth pack, index 4, again with one level. Unlike the fourth pack,
                // its ghost and ghostHardPrefabs lists each name the level's own prefab. With one
                // level, GetMedalsEarned for this pack ranges from 0 to 3.
                area = LevelDetails.Area.DESERT,
                name = "Level1",
                levelPrefabs = new string[] { "Desert Level1" },
                ghostPrefabs = new string[] { "Desert Level1" },
                ghostHardPrefabs = new string[] { "Desert Level1" },
                imagePath = "level1",
                bonusObjective = LevelDetails.BonusObjective.AIR_TIME,
                bonusObjectiveGoal = 3,
            },
        #endregion
		
       }
    },
#endregion
    };

    /// <summary>
    /// A named group of levels with a medal threshold; levels holds the LevelDetails in play order,
    /// and that order is the unlock order.
    /// </summary>
    public class Pack
    {
        public string name;
        public int medalsNeeded;
        public LevelDetails[] levels;

        /// <summary>
        /// Adds each level's GetTrophyCount, which is 0 to 3, so a pack of 15 levels can reach 45.
        /// A level's trophies are read under its own id only after SetLevelIDS has run.
        /// </summary>
        internal int GetMedalsEarned()
        {
            int medalCount = 0;
            for (int i = 0; i < levels.Length; i++)
            {
                medalCount += levels[i].GetTrophyCount();
            }

            return medalCount;
        }
    }
}
