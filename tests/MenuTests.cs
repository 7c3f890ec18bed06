// Boot and main menu: Sence_Menu's MainLogic, the menu window, its buttons and debug keys.
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test boots the menu scene from fresh data. Restart then starts the game again on the same
/// data folder, so saved prefs and the database survive while statics and the engine are reset.
/// </summary>
public class MenuTests
{
    const string Menu = "UI Root/Camera/UI/UIMenuWindow(Clone)";
    const string Quit = Menu + "/Quit";

    // The player's start, plus the frame in which the menu window (made in MainLogic.Start) starts.
    static void BootMenu()
    {
        GameRun.Boot();
        Engine.Frame();
    }

    /// <summary>
    /// Unlike Boot, this keeps GAME_DATA_DIR and only resets the engine and statics, and it runs
    /// the same extra frame for the menu window.
    /// </summary>
    static void Restart()
    {
        GameRun.Restart();
        GameRun.Load("Sence_Menu");
        Engine.Frame();
    }

    static AudioSource Music()
    {
        return GameRun.Find("MoveParent/FlightCamera").GetComponent<AudioSource>();
    }

    /// <summary>
    /// First-run values: FirstOpen, Sound and Music 1, quality 5, sensitivity 0.4, ship 1, money 0,
    /// level 1 open at 0, and levels such as 2 and 80 locked at -1.
    /// </summary>
    static void AssertDefaults()
    {
        Assert.Equal(1, PlayerPrefs.GetInt("FirstOpen"));
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.Equal(5, PlayerPrefs.GetInt("QualityLevel"));
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("Sensitivity"));
        Assert.Equal(1, PlayerPrefs.GetInt("BattleShip"));
        Assert.Equal(0, UIShopData.Money);
        Assert.Equal(0, PlayerPrefs.GetInt("Level1"));
        Assert.Equal(-1, PlayerPrefs.GetInt("Level2"));
        Assert.Equal(-1, PlayerPrefs.GetInt("Level80"));
    }

    [Fact]
    public void FirstBootSetsDefaultsAndOpensMenuWithPlaneAndMusic()
    {
        BootMenu();
        AssertDefaults();
        Assert.NotNull(GameObject.Find(Menu + "/Left/Play"));
        // The selected plane (1) is shown in the first slot, with the menu's fly-and-turn script.
        GameObject plane = GameRun.Find("FivePlane(Clone)/1");
        Assert.NotNull(plane.GetComponent<PlaneFlyAndRotate>());
        Assert.NotNull(GameObject.Find("FivePlane(Clone)/1/target/Sparrow"));
        AudioSource music = Music();
        Assert.Equal("menu", music.clip.name);
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal(0.6f, music.volume);
        // MainLogic's own AudioSource holds the fly clip, which is the sound muted by Sound 0 in
        // the next test.
        Assert.Equal("fly", GameRun.Find("MainLogic").GetComponent<AudioSource>().clip.name);
        Assert.Contains("Umeng.GA.StartLevel(Start)", Debug.History);
    }

    [Fact]
    public void SecondBootKeepsSavedPrefs()
    {
        BootMenu();
        // F3 selects ship 3 (F1 + id - 1); after the restart the first slot shows Kestrel and the
        // 500 money is kept.
        GameRun.Key(KeyCode.F3);
        UIShopData.Money = 500;
        PlayerPrefs.SetInt("Music", 0);
        PlayerPrefs.SetInt("Sound", 0);
        Restart();
        Assert.Equal(3, PlayerPrefs.GetInt("BattleShip"));
        Assert.Equal(500, UIShopData.Money);
        Assert.NotNull(GameObject.Find("FivePlane(Clone)/1/target/Kestrel"));
        // Music and Sound prefs 0: the menu music and the engine sound play muted.
        Assert.True(Music().isPlaying);
        Assert.Equal(0f, Music().volume);
        Assert.Equal(0f, GameRun.Find("MainLogic").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void ClearedFirstOpenRunsTheDefaultsAgain()
    {
        BootMenu();
        GameRun.Key(KeyCode.F5);
        UIShopData.Money = 500;
        // FirstOpen 0 makes the next start apply the defaults again, which undoes ship 3 and the
        // 500 money.
        PlayerPrefs.SetInt("FirstOpen", 0);
        Restart();
        AssertDefaults();
    }

    [Fact]
    public void DebugKeysResetSelectShipAndUnlockLevels()
    {
        BootMenu();
        for (int id = 1; id <= 11; id++)
        {
            // KeyCode F1 to F11 are consecutive values, so F1 + id - 1 selects ship id 1 to 11.
            // Each key also logs a line containing the id.
            GameRun.Key(KeyCode.F1 + id - 1);
            Assert.Equal(id, PlayerPrefs.GetInt("BattleShip"));
            Assert.Contains("使用ID" + id + "舰艇", Debug.History);
        }
        // F12 sets every level, 999 included, to 1. Home then restores all the defaults checked by
        // AssertDefaults and logs its own line.
        GameRun.Key(KeyCode.F12);
        Assert.Contains("所有关卡开启！", Debug.History);
        Assert.Equal(1, PlayerPrefs.GetInt("Level1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level80"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level999"));
        PlayerPrefs.SetInt("Sound", 0);
        UIShopData.Money = 500;
        GameRun.Key(KeyCode.Home);
        Assert.Contains("初始化成功！", Debug.History);
        AssertDefaults();
    }

    [Fact]
    public void QuitButtonPlaysTweensAndQuits()
    {
        BootMenu();
        GameRun.Click(Quit);
        // The click sets isQuitting right away, while the Left and Right panels have moved off to
        // negative and positive x.
        Assert.True(Application.isQuitting);
        Assert.True(GameRun.Find(Menu + "/Left").transform.localPosition.x < 0);
        Assert.True(GameRun.Find(Menu + "/Right").transform.localPosition.x > 0);
    }

    [Fact]
    public void EscapeHandsExitToTheSdk()
    {
        BootMenu();
        // Escape only logs the SDK exit call; the application does not quit.
        GameRun.Key(KeyCode.Escape);
        Assert.Contains("AndroidJavaClass com.gamemenu.engine.SDK.onExit()", Debug.History);
        Assert.False(Application.isQuitting);
    }

    [Fact]
    public void CheckSameDayIsTrueOnlyWhenTodayWasSaved()
    {
        BootMenu();
        MainLogic logic = GameRun.Find("MainLogic").GetComponent<MainLogic>();
        MethodInfo check = typeof(MainLogic).GetMethod("CheckSameDay", BindingFlags.Instance | BindingFlags.NonPublic);
        // The first call returns false and saves today's day in AdDay, and the second returns
        // true. Moving AdYear back a year makes it false again.
        Assert.False((bool)check.Invoke(logic, null));
        Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt("AdDay"));
        Assert.True((bool)check.Invoke(logic, null));
        PlayerPrefs.SetInt("AdYear", DateTime.Now.Year - 1);
        Assert.False((bool)check.Invoke(logic, null));
    }

    [Fact]
    public void UpdateLabelRunsEveryStatementOnceWhenTheLastEndsTheText()
    {
        BootMenu();
        MainLogic logic = GameRun.Find("MainLogic").GetComponent<MainLogic>();
        // The label's object name, Update1, is also the PlayerPrefs key that is set to 1 once its
        // statements have run.
        logic.m_sqllabel = new GameObject("Update1").AddComponent<UILabel>();
        // Each statement ends with a semicolon, and the last one ends the text; both prices must
        // change.
        logic.m_sqllabel.text = "UPDATE Plane SET Price = 1 WHERE PlaneId = 2;\nUPDATE Plane SET Price = 2 WHERE PlaneId = 3;";
        typeof(MainLogic).GetMethod("CheckUpdate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(logic, null);
        Assert.Equal(1, PlayerPrefs.GetInt("Update1"));
        var planes = DatabaseManager.Instance.GetAllPlane();
        Assert.Equal(1, planes.Find(p => p.PlaneId == 2).Price);
        Assert.Equal(2, planes.Find(p => p.PlaneId == 3).Price);
    }
}
