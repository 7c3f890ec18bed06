// Level select: UILevelWindow opened from the menu's Play button.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds the window from a fresh boot, so the stars written in OpenLevels are what the
/// window reads when it fills its grid.
/// </summary>
public class LevelTests
{
    const string Menu = "UI Root/Camera/UI/UIMenuWindow(Clone)";
    const string Win = "UI Root/Camera/UI/UILevelWindow(Clone)";
    const string Grid = Win + "/Levels/Panel/Grid";

    // Boot, let the menu start, set the saved progress, then Play and wait for the window.
    static void OpenLevels(params (int id, int star)[] stars)
    {
        GameRun.Boot();
        Engine.Frame();
        // The stars are written after the boot has applied its first-run defaults, so they are not
        // overwritten by them.
        foreach (var s in stars) PlayerPrefs.SetInt("Level" + s.id, s.star);
        GameRun.Click(Menu + "/Left/Play");
        Engine.Run(1.5f);
    }

    /// <summary>
    /// Reads the UISprite's alpha at the path; the tests treat 0 as hidden and 1 as shown.
    /// </summary>
    static float Alpha(string path)
    {
        return GameRun.Find(path).GetComponent<UISprite>().alpha;
    }

    // Runs frames until a scene load; a scene file that does not exist yet still names the load.
    static string LoadedAfterRunning()
    {
        try
        {
            // Stops at the first scene change, with at most 200 frames.
            for (int i = 0; i < 200 && Application.loadedLevelName == "Sence_Menu"; i++) Engine.Frame();
            return Application.loadedLevelName;
        }
        catch (FileNotFoundException e)
        {
            // Takes the scene name from between the first pair of single quotes in the message. A
            // message such as "... 'Classic' ..." gives Classic.
            return e.Message.Split('\'')[1];
        }
    }

    [Fact]
    public void LevelsOfTheStageShowStarsLockBossAndStageProgress()
    {
        // Level 1 has 2 stars, level 2 is open but unplayed, and levels 21 and 22 in stage 2 have
        // 3 stars each.
        OpenLevels((1, 2), (2, 0), (21, 3), (22, 3));
        Assert.True(GameRun.Find(Win + "/Stages/1").GetComponent<UIToggle>().value);
        Assert.Equal("1", GameRun.Text(Grid + "/001/Button/Label"));
        // Two stars: lock hidden, star sprites 1 and 2 shown, 3 hidden.
        Assert.Equal(new float[] { 0, 1, 1, 0 }, new[] { Alpha(Grid + "/001/Button/lock"),
            Alpha(Grid + "/001/Button/1"), Alpha(Grid + "/001/Button/2"), Alpha(Grid + "/001/Button/3") });
        // Unlocked, unplayed: no lock, no stars, clickable.
        Assert.Equal(0f, Alpha(Grid + "/002/Button/lock") + Alpha(Grid + "/002/Button/1"));
        Assert.True(GameRun.Find(Grid + "/002/Button").GetComponent<BoxCollider>().enabled);
        // Locked: lock shown, label hidden, collider off.
        Assert.Equal(1f, Alpha(Grid + "/003/Button/lock"));
        Assert.False(GameRun.Find(Grid + "/003/Button/Label").GetComponent<UILabel>().enabled);
        Assert.False(GameRun.Find(Grid + "/003/Button").GetComponent<BoxCollider>().enabled);
        // Level 10 shows boss1, level 20 shows boss2 and an ordinary level such as 5 shows
        // neither. Stage 1's grid holds only levels 1 to 20.
        Assert.Equal((1f, 0f), (Alpha(Grid + "/010/Button/boss1"), Alpha(Grid + "/010/Button/boss2")));
        Assert.Equal((0f, 1f), (Alpha(Grid + "/020/Button/boss1"), Alpha(Grid + "/020/Button/boss2")));
        Assert.Equal(0f, Alpha(Grid + "/005/Button/boss1") + Alpha(Grid + "/005/Button/boss2"));
        Assert.Null(GameObject.Find(Grid + "/021"));
        // Stage 2: 6 of 60 stars.
        Assert.Equal("10", GameRun.Text(Win + "/Stages/2/Process"));
        Assert.Equal("0", GameRun.Text(Win + "/Stages/3/Process"));
    }

    [Fact]
    public void StageTabShowsThatStagesLevels()
    {
        OpenLevels();
        GameRun.Click(Win + "/Stages/2");
        Engine.Run(0.3f);
        Assert.True(GameRun.Find(Win + "/Stages/2").GetComponent<UIToggle>().value);
        Assert.False(GameRun.Find(Win + "/Stages/1").GetComponent<UIToggle>().value);
        Assert.Null(GameObject.Find(Grid + "/001"));
        Assert.Equal("1", GameRun.Text(Grid + "/021/Button/Label"));
        Assert.Equal("20", GameRun.Text(Grid + "/040/Button/Label"));
        // Grid holds one child besides the 20 level items, hence the minus one. Stage 2's items
        // keep global ids 021 to 040 but are labelled 1 to 20.
        Assert.Equal(20, GameRun.Find(Grid).transform.childCount - 1);
    }

    [Fact]
    public void WindowOpensAtTheStageOfTheChosenLevelScrolledToItsEnd()
    {
        GameRun.Fresh();
        // Level 37 is in stage 2, so the window must open on that tab, with 037 present and the
        // scrollbar at value 1.
        EnemyData.Level = 37;
        GameRun.Load("Sence_Menu");
        Engine.Frame();
        GameRun.Click(Menu + "/Left/Play");
        Engine.Run(1.5f);
        Assert.True(GameRun.Find(Win + "/Stages/2").GetComponent<UIToggle>().value);
        Assert.NotNull(GameObject.Find(Grid + "/037"));
        Assert.Equal(1f, GameRun.Find(Win + "/Levels/Scrollbar").GetComponent<UIScrollBar>().value);
    }

    [Fact]
    public void LockedLevelIgnoresTheClick()
    {
        OpenLevels();
        // With no stars saved, level 2 is locked here, and UICamera.Click reports the click as
        // ignored.
        Assert.False(UICamera.Click(GameRun.Find(Grid + "/002/Button")));
        Engine.Run(2.5f);
        Assert.Equal("Sence_Menu", Application.loadedLevelName);
        Assert.Null(GameObject.Find(Win + "/Loading"));
    }

    [Theory]
    [InlineData("Levels/Panel/Grid/001", 1, "Classic")]
    [InlineData("999", 999, "Wizard")]
    public void StartingALevelShowsTipAndLoadingThenLoadsItsScene(string item, int level, string scene)
    {
        OpenLevels();
        // Grid item 001 starts level 1 in the Classic scene, while the window's 999 button starts
        // level 999 in Wizard.
        GameRun.Click(Win + "/" + item + "/Button");
        Assert.Equal(level, EnemyData.Level);
        Engine.Run(1.02f);
        Assert.StartsWith("Tip:Technology update", GameRun.Text(Win + "/Loading/Tip"));
        // One loading screen shown moves TipIndex to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("TipIndex"));
        Assert.Equal(scene, LoadedAfterRunning());
    }

    [Fact]
    public void BackReturnsToTheMenu()
    {
        OpenLevels();
        GameRun.Click(Win + "/Back");
        Engine.Run(1f);
        Assert.Null(GameObject.Find(Win));
        Assert.NotNull(GameObject.Find(Menu + "/Left/Play"));
    }
}
