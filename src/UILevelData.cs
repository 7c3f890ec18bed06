/*
 * Caches level rows and daily-refresh rows from the database in static dictionaries keyed by Id,
 * and keeps each level's progress in PlayerPrefs under "Level" plus the id: -1 locked, 0 open with
 * no stars, 1 to 3 stars earned. Init must run before any lookup, because the dictionaries start
 * empty. Stage queries filter the cached levels by LevelId, progress reads add up the stored
 * stars, and UpdateLevel records a result for EnemyData.Level and unlocks the id after it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILevelData
{


    private static Dictionary<int, DB_Level> m_LevelList = new Dictionary<int, DB_Level>();

    private static Dictionary<int, DB_DayRefresh> m_DayRefresh = new Dictionary<int, DB_DayRefresh>();

    public static void Init()
    {
        InitLevel();
        InitDayRefresh();

    }

    private static void InitLevel()
    {
        m_LevelList.Clear();
        List<DB_Level> list = DatabaseManager.Instance.GetLevel();

        foreach (DB_Level item in list)
        {
            // If Ids repeat, the first row read is kept and later ones are dropped.
            if (!m_LevelList.ContainsKey(item.Id))
            {
                m_LevelList.Add(item.Id, item);
            }

        }
    }

    private static void InitDayRefresh()
    {
        m_DayRefresh.Clear();
        List<DB_DayRefresh> list = DatabaseManager.Instance.GetDayRefresh();

        foreach (DB_DayRefresh item in list)
        {
            if (!m_DayRefresh.ContainsKey(item.Id))
            {
                m_DayRefresh.Add(item.Id, item);
            }

        }
    }

    /// <summary>
    /// The stage is matched against LevelId, not Id, and results follow the dictionary's
    /// enumeration order.
    /// </summary>
    public static List<DB_Level> GetLevelByStage(int stage)
    {
        List<DB_Level> m_DB_Level = new List<DB_Level>();
        foreach (DB_Level item in m_LevelList.Values)
        {
            if (stage == item.LevelId)
            {
                m_DB_Level.Add(item);
            }
        }

        return m_DB_Level;
    }


    /// <summary>
    /// This throws KeyNotFoundException for an id that is not cached, as do the other indexer
    /// lookups in this class.
    /// </summary>
    public static DB_Level GetLevelById(int Level)
    {
        return m_LevelList[Level];
    }

    public static int GetStageProcess(int stage)
    {
        int star = 0;
        List<DB_Level> m_DB_Level = GetLevelByStage(stage);
        foreach (DB_Level item in m_DB_Level)
        {
            int levelstar = GetLevelStar(item.Id);
            // Locked levels store -1 and are skipped so they don't reduce the total.
            if (levelstar > 0)
            {
                star = star + levelstar;
            }
        }

        // Gives the percentage of the stage's maximum of three stars per level, truncated: 7 stars
        // over 5 levels gives 7/15*100 = 46.67, returned as 46.
        return (int)((star / (m_DB_Level.Count * 3f)) * 100);
    }

    public static int GetLevelMoney(int Level)
    {
        return m_LevelList[Level].RewardMoney;

    }

    public static int GetLevelReplayMoney(int Level)
    {
        return m_LevelList[Level].ReplayMoney;

    }

    public static void InitLevelStar()
    {
        // Resets ids 1 to 120 to locked whatever the database holds, then opens level 1.
        for (int i = 1; i < 121; i++)
        {
            PlayerPrefs.SetInt("Level" + i.ToString(), -1);
        }

        PlayerPrefs.SetInt("Level1", 0);
    }

    public static int GetMaxFinish()
    {
        int maxfinish = 0;

        // Returns the id before the first level found at 0 (open, no stars) in enumeration order;
        // if level 5 is at 0, the result is 4.
        foreach (DB_Level item in m_LevelList.Values)
        {

            if (PlayerPrefs.GetInt("Level" + item.Id) == 0)
            {
                maxfinish = item.Id - 1;
                return maxfinish;
            }
        }

        // If no level is at 0, everything counts as finished only when the key whose id equals the
        // level count has stars; otherwise the result is 0.
        if (PlayerPrefs.GetInt("Level" + m_LevelList.Count.ToString()) > 0)
        {
            maxfinish = m_LevelList.Count;
        }


        return maxfinish;
    }

    public static void OpenAllLevel()
    {
        // Reloads the cache first so every database level gets a key, then sets each one to 1
        // star.
        Init();
        foreach (DB_Level item in m_LevelList.Values)
        {
            PlayerPrefs.SetInt("Level" + item.Id.ToString(), 1);
        }
    }

    public static float GetLevelAddition(int Level)
    {
        int planindex = 0;
        // In the Wizard scene no lookup happens and 0 is returned; elsewhere the ship index stored
        // under "BattleShip" selects the matching Plane column.
        if (Application.loadedLevelName == "Wizard")
        {
            planindex = 999;
            return 0f;

        }
        else
        {
            planindex = PlayerPrefs.GetInt("BattleShip");
        }

        DB_Level item = m_LevelList[Level];
        switch (planindex)
        {
            case 1:

                return item.Plane1;


            case 2:
                return item.Plane2;


            case 3:
                return item.Plane3;


            case 4:
                return item.Plane4;


            case 5:
                return item.Plane5;


            case 6:
                return item.Plane6;


            case 7:
                return item.Plane7;


            case 8:
                return item.Plane8;


            case 9:
                return item.Plane9;


            case 10:
                return item.Plane10;


            // Any index outside 1 to 10, including the 0 that PlayerPrefs returns for a missing
            // key, gives 1.
            default:
                return 1;
        }


    }

    public static void InitAllLevel()
    {
        // Does the same lock-all-then-open-level-1 reset as InitLevelStar but over the cached ids,
        // and also sets the four upgrade levels to 0.
        Init();
        foreach (DB_Level item in m_LevelList.Values)
        {
            PlayerPrefs.SetInt("Level" + item.Id.ToString(), -1);
        }

        PlayerPrefs.SetInt("Level1", 0);

        PlayerPrefs.SetInt("ArmorLevel", 0);
        PlayerPrefs.SetInt("SpeedLevel", 0);
        PlayerPrefs.SetInt("DamageLevel", 0);
        PlayerPrefs.SetInt("ReloadLevel", 0);
    }

    public static int GetLevelStar(int Level)
    {
        return PlayerPrefs.GetInt("Level" + Level.ToString());
    }

    public static void UpdateLevel(int star)
    {
        // A replay can only raise the stored stars: with 2 stored, a 1-star result leaves 2.
        int oldstar = PlayerPrefs.GetInt("Level" + EnemyData.Level.ToString());
        if (oldstar < star)
        {
            PlayerPrefs.SetInt("Level" + EnemyData.Level.ToString(), star);
        }

        int nextstar = PlayerPrefs.GetInt("Level" + (EnemyData.Level + 1).ToString());

        // The next id is opened only while it is locked, so stars already on it are kept; an id
        // past the last level also gets a 0 key.
        if (nextstar < 0)
        {
            PlayerPrefs.SetInt("Level" + (EnemyData.Level + 1).ToString(), 0);
        }
    }
}
