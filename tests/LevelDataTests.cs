// Level progress rules: UILevelData over the real database and PlayerPrefs, and
// EnemyData.Level's default.
using UnityEngine;
using Xunit;

public class LevelDataTests
{
    /// <summary>
    /// Fresh data, then InitAllLevel writes the saved star values the tests read: 0 for level 1
    /// (open) and -1 for locked levels.
    /// </summary>
    static void FreshLevels()
    {
        GameRun.Fresh();
        UILevelData.InitAllLevel();
    }

    /// <summary>
    /// UpdateLevel takes its level from EnemyData.Level, so that value must be set before the call.
    /// </summary>
    static void Finish(int level, int star)
    {
        EnemyData.Level = level;
        UILevelData.UpdateLevel(star);
    }

    [Fact]
    public void UpdateLevelKeepsBestStarsAndUnlocksNext()
    {
        FreshLevels();
        Assert.Equal(0, UILevelData.GetLevelStar(1));
        Assert.Equal(-1, UILevelData.GetLevelStar(2));
        // Finishing level 1 moves level 2 from -1 to 0; a lower later score leaves the best of 2
        // in place, and 3 replaces it.
        Finish(1, 2);
        Assert.Equal(2, UILevelData.GetLevelStar(1));
        Assert.Equal(0, UILevelData.GetLevelStar(2));
        Finish(1, 1);
        Assert.Equal(2, UILevelData.GetLevelStar(1));
        Finish(1, 3);
        Assert.Equal(3, UILevelData.GetLevelStar(1));
        // A next level that already has stars keeps them.
        Finish(2, 3);
        // Level 2 already holds 3 stars, so finishing level 1 again must not reset it to 0.
        Finish(1, 1);
        Assert.Equal(3, UILevelData.GetLevelStar(2));
    }

    [Fact]
    public void MaxFinishIsTheLevelBeforeTheFirstUnplayedAndEnemyDataLevelTakesTheNext()
    {
        FreshLevels();
        Assert.Equal(0, UILevelData.GetMaxFinish());
        for (int i = 1; i <= 4; i++) Finish(i, 1);
        Assert.Equal(4, UILevelData.GetMaxFinish());
        // Assigning 0 makes the getter pick the level after the highest finished one: 4 + 1 = 5.
        EnemyData.Level = 0;
        Assert.Equal(5, EnemyData.Level);
        // Once chosen, the level stays until set again.
        Finish(5, 1);
        Assert.Equal(5, EnemyData.Level);
    }

    [Fact]
    public void StageProcessIsThePercentOfStarsOfTheStage()
    {
        FreshLevels();
        Assert.Equal(0, UILevelData.GetStageProcess(2));
        // 10 of stage 2's 20 levels with 3 stars: 30 of 60 stars; locked levels (-1) count nothing.
        for (int id = 21; id <= 30; id++) PlayerPrefs.SetInt("Level" + id, 3);
        // 30 of 60 stars is 50 percent. Adding a 0 and a 1 gives 31 of 60, which is 51.67, and the
        // expected 51 shows the percent is truncated.
        Assert.Equal(50, UILevelData.GetStageProcess(2));
        PlayerPrefs.SetInt("Level31", 0);
        PlayerPrefs.SetInt("Level32", 1);
        Assert.Equal(51, UILevelData.GetStageProcess(2));
        Assert.Equal(0, UILevelData.GetStageProcess(3));
    }

    [Fact]
    public void LevelAdditionIsTheChosenPlanesColumnAndZeroInWizard()
    {
        FreshLevels();
        PlayerPrefs.SetInt("BattleShip", 3);
        // With BattleShip 3 the value is level 20's Plane3 column, 1.15. Ship 999 gives 1.
        Assert.Equal(UILevelData.GetLevelById(20).Plane3, UILevelData.GetLevelAddition(20));
        Assert.Equal(1.15f, UILevelData.GetLevelAddition(20));
        PlayerPrefs.SetInt("BattleShip", 999);
        Assert.Equal(1f, UILevelData.GetLevelAddition(20));
        // The property is set by reflection, so the Wizard scene counts as loaded without loading
        // it.
        typeof(Application).GetProperty("loadedLevelName").SetValue(null, "Wizard");
        Assert.Equal(0f, UILevelData.GetLevelAddition(20));
    }
}
