// Battle (scene Classic): start, flight, gun, enemy waves, pause, defeat.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class BattleTests
{
    readonly ITestOutputHelper output;
    public BattleTests(ITestOutputHelper o) { output = o; }

    // A first-run player (plane 1 chosen) starting a level as the level window does, Classic loaded.
    static void StartLevel(int level)
    {
        GameRun.Fresh();
        PlayerPrefs.SetInt("BattleShip", 1);
        PlayerPrefs.SetInt("FirstHelp", 1);
        UILevelData.Init();
        EnemyData.Level = level;
        GameRun.Load("Classic");
        Engine.Frame();
    }

    [Fact]
    public void Smoke()
    {
        StartLevel(1);
        Assert.Equal(0f, Time.timeScale);
        GameRun.Click("UI Root/Camera/UI/UIPauseWindow(Clone)/ReadyGo");
        Engine.Run(6f);
        foreach (var l in Debug.History) output.WriteLine(l);
        output.WriteLine(GameRun.Text("UI Root/Camera/UI/UIPlayWindow/Enemy"));
        output.WriteLine(GameRun.Text("UI Root/Camera/UI/UIPlayWindow/Speed"));
        output.WriteLine(GameRun.Text("UI Root/Camera/UI/UIPlayWindow/Height"));
    }
}
