// Victory: the win window's stars, rewards and unlocking, its buttons, and the way back to the menu.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test wins level one through WinLevelOne on fresh data, then checks the win window it leaves
/// open, or what its buttons and calls do next.
/// </summary>
public class WinTests
{
    const string Play = "UI Root/Camera/UI/UIPlayWindow";
    /// <summary>
    /// Found by the name Unity gives an instantiated copy, with "(Clone)" appended, under the UI
    /// node.
    /// </summary>
    const string WinWin = "UI Root/Camera/UI/UIWinWindow(Clone)";
    const string FailWin = "UI Root/Camera/UI/UIFailWindow(Clone)";

    // Level 1 started as the level window starts it, past the ready pause, with `health` of the
    // plane's armour left; then every enemy of its single wave goes down as a shot-down plane does.
    static void WinLevelOne(float health, int oldStar = 0)
    {
        GameRun.ReadyFor(1);
        PlayerPrefs.SetInt("Level1", oldStar);
        // Level2 starts at -1, so a later reading of 0 shows the win changed it.
        PlayerPrefs.SetInt("Level2", -1);
        GameRun.Load("Classic");
        Engine.Frame();
        GameRun.Click("UI Root/Camera/UI/UIPauseWindow(Clone)/ReadyGo");
        Engine.Run(3.5f);
        FlightOnHit hit = GameObject.Find("MoveParent/WW2").GetComponent<FlightOnHit>();
        // Health is a fraction of the plane's full armour: the replay cases below pass 0.5,
        // expecting 2 stars, and 0.2, expecting 1.
        hit.m_Health = hit.mTotalHealth * health;
        // One active enemy goes down per pass, with half a second run after it; the 60-second
        // bound on game time stops the loop if three kills never come.
        while (NewEnemy.m_Count < 3 && Time.time < 60f)
        {
            EnemyAi e = GameObject.Find("enemy").GetComponentsInChildren<EnemyAi>().FirstOrDefault(a => a.gameObject.activeSelf);
            if (e != null) e.DeathEx();
            Engine.Run(0.5f);
        }
        Engine.Frame();
    }

    static int StarsShown()
    {
        // GameObject.Find only returns active objects, so the count is the stars the window has
        // switched on.
        return new[] { "Star1", "Star2", "Star3" }.Count(s => GameObject.Find(WinWin + "/" + s) != null);
    }

    [Fact]
    public void WinningLevelOnePaysItsRewardRecordsStarsAndOpensLevelTwo()
    {
        WinLevelOne(1f);
        Assert.Equal("500", GameRun.Text(WinWin + "/Money"));
        Assert.Equal("3", GameRun.Text(WinWin + "/Kill"));
        // Fresh data starts the purse empty, so the balance equals this one reward.
        Assert.Equal(500, UIShopData.Money);
        Assert.Equal(3, StarsShown());
        Assert.Equal(3, UILevelData.GetLevelStar(1));
        Assert.Equal(0, UILevelData.GetLevelStar(2));
    }

    [Theory]
    [InlineData(0.5f, 2)]
    [InlineData(0.2f, 1)]
    public void AReplayPaysTheReplayRewardAndKeepsTheBestStars(float health, int stars)
    {
        // Level1 already holds 3 stars, so this win counts as a replay.
        WinLevelOne(health, 3);
        Assert.Equal("100", GameRun.Text(WinWin + "/Money"));
        Assert.Equal(100, UIShopData.Money);
        // The stars shown follow this flight's health, while the stored record stays at the older
        // 3.
        Assert.Equal(stars, StarsShown());
        Assert.Equal(3, UILevelData.GetLevelStar(1));
    }

    [Fact]
    public void AFailWindowDoesNotOpenOverTheWinWindow()
    {
        WinLevelOne(1f);
        UIFail.Instance.Show();
        Assert.Null(GameObject.Find(FailWin));
        Assert.Equal(500, UIShopData.Money);
    }

    [Fact]
    public void HideClosesTheWindowWithoutTheAndroidBridgeOffAndroid()
    {
        WinLevelOne(1f);
        GameRun.SetStatic(typeof(MainLogic), "m_start", true);  // the menu it returns to asks for the interstitial
        // Cleared so the check below sees only the lines that Hide and the next frame write.
        Debug.History.Clear();
        UIWin.Instance.Hide();
        Engine.Frame();
        Assert.Null(GameObject.Find(WinWin));
        Assert.DoesNotContain(Debug.History, l => l.Contains("AndroidJavaClass"));
    }

    [Fact]
    public void ReplayReloadsTheBattle()
    {
        WinLevelOne(1f);
        GameRun.Click(WinWin + "/Retry");
        Assert.Equal("Classic", Application.loadedLevelName);
        Assert.Null(GameObject.Find(WinWin));
    }

    [Fact]
    public void MenuButtonReturnsToTheShopWithTheDailyAdOnceAndNoJavaInterstitialOffAndroid()
    {
        WinLevelOne(1f);
        GameRun.SetStatic(typeof(MainLogic), "m_start", true);
        Debug.History.Clear();
        GameRun.Click(WinWin + "/Menu");
        Engine.Run(0.5f);
        Assert.Equal("Sence_Menu", Application.loadedLevelName);
        GameRun.Find("UI Root/Camera/UI/UIShopWindow(Clone)");
        Assert.DoesNotContain(Debug.History, l => l.Contains("onShowInteristitial"));  // the stand-in is not Android
        Assert.Single(Debug.History, l => l.Contains("showInterstitial"));
        Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt("AdDay"));

        // Later the same day, in a new process: the interstitial again, the daily ad not.
        GameRun.SetStatic(typeof(MainLogic), "m_start1", false);
        Debug.History.Clear();
        // m_start stays true from above while m_start1 is reset, as at a new process start.
        GameRun.Load("Sence_Menu");
        Engine.Run(0.5f);
        Assert.DoesNotContain(Debug.History, l => l.Contains("onShowInteristitial"));
        Assert.DoesNotContain(Debug.History, l => l.Contains("showInterstitial"));
    }
}
