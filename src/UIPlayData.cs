/*
 * Returns the scene path of the level record whose id is the current EnemyData.Level.
 */
using UnityEngine;
using SimpleSQL;

public class UIPlayData
{
    public static string GetLevelScenePath()
    {
        DB_Level ld = UILevelData.GetLevelById(EnemyData.Level);
        return ld.ScenePath;
    }
}
