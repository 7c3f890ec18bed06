/*
 * Caches the day-refresh rows loaded from the database in a static dictionary keyed by Id, and
 * returns the rows whose Day equals the current Level. InitDayRefrensh has to run first, or
 * GetDayRefresh finds nothing. Level and EnemyCount are static, so all callers share them.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyData
{
    private static Dictionary<int, DB_DayRefresh> m_DayRefresh = new Dictionary<int, DB_DayRefresh>();

    private static int m_Level = 0;
    private static int m_EnemyCount = 0;

    public static int Level
    {
        get 
        {
            // Zero means unset, so the first read (or any read after Level is set to 0) works it
            // out from the highest finished level. A max of 4 gives Level 5.
            if (m_Level==0)
            {
                UILevelData.Init();
                m_Level = UILevelData.GetMaxFinish() + 1;
            }
            return m_Level;
        }
        set
        {
            m_Level = value;
        }
    }

    public static int EnemyCount
    {
        get { return m_EnemyCount; }
        set { m_EnemyCount = value; }
    }

    public static void InitDayRefrensh()
    {
        // Rows load only while the cache is empty, and when two rows share an Id the first one is
        // kept.
        if (m_DayRefresh.Count == 0)
        {
            List<DB_DayRefresh> list = DatabaseManager.Instance.GetDayRefresh();
            foreach ( DB_DayRefresh data in list)
            {
                if (!m_DayRefresh.ContainsKey(data.Id))
                {
                    m_DayRefresh.Add(data.Id, data);
                }
            }
        }
    }

    public static Dictionary<int, DB_DayRefresh> GetAllDay()
    {
        return m_DayRefresh;
    }

    /// <summary>
    /// 获取该关卡中怪物数据
    /// </summary>
    public static List<DB_DayRefresh> GetDayRefresh()
    {
        List<DB_DayRefresh> day = new List<DB_DayRefresh>();
        foreach (DB_DayRefresh data in m_DayRefresh.Values)
        {
            if (data.Day == Level)
            {
                day.Add(data);
            }
        }

        return day;
    }
}
