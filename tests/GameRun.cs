// Shared set-up for the tests: a fresh GAME_DATA_DIR, an empty engine, the game's statics as at
// process start, and the player's ways of touching the game (load a scene, click, run frames).
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameRun
{
    public static string Fresh()
    {
        string dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Restart();
        return dir;
    }

    /// <summary>As a new start of the game on the same data: empty engine, statics as at process start.</summary>
    public static void Restart()
    {
        Engine.Reset();
        Engine.ThrowExceptions = true;
        Debug.History.Clear();
        Time.timeScale = 1;
        MainLogic.m_first = true;
        MainLogic.m_firstopen = true;
        SetStatic(typeof(MainLogic), "m_start", false);
        SetStatic(typeof(MainLogic), "m_start1", false);
        SetStatic(typeof(AudioManager), "m_AudioManager", null);
        SetStatic(typeof(UIShopData), "m_PlaneList", new System.Collections.Generic.Dictionary<int, DB_Plane>());
        EnemyData.Level = 0;
    }

    public static void SetStatic(Type type, string name, object value)
    {
        type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }

    /// <summary>Fresh data, then the player's start: Sence_Menu loaded and one frame run.</summary>
    public static void Boot()
    {
        Fresh();
        Load("Sence_Menu");
    }

    /// <summary>
    /// Fresh data for a player past the first run (plane 1 chosen, help seen, menu shown once)
    /// who starts `level` as the level window does; the battle scene is loaded next.
    /// </summary>
    public static void ReadyFor(int level)
    {
        Fresh();
        PlayerPrefs.SetInt("BattleShip", 1);
        PlayerPrefs.SetInt("FirstHelp", 1);
        MainLogic.m_first = false;
        UILevelData.Init();
        EnemyData.Level = level;
    }

    public static void Load(string scene)
    {
        Application.LoadLevel(scene);
        Engine.Frame();
    }

    public static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, "no active object at " + path);
        return go;
    }

    public static void Click(string path)
    {
        Assert.True(UICamera.Click(Find(path)), "click ignored: " + path);
        Engine.Frame();
    }

    public static void Press(string path, bool down)
    {
        Assert.True(UICamera.Press(Find(path), down), "press ignored: " + path);
        Engine.Frame();
    }

    public static void Key(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Frame();
        Input.SetKey(key, false);
        Engine.Frame();
    }

    public static string Text(string path)
    {
        return Find(path).GetComponent<UILabel>().text;
    }
}
