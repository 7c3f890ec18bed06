// Tutorial flight: scene Wizard from the level window's tutorial button, its prompts in
// order (each stops time until its own button), the end window, and the step order rules.
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class WizardTests
{
    const string UI = "UI Root/Camera/UI";
    const string Play = UI + "/UIPlayWindow";
    const string Tip = "Canvas/WizardTip";
    static readonly Color Lit = new Color(0.011764706f, 1, 1, 1);

    // A returning player (help seen) starts level 999 as the level window does; past the ready pause.
    static void StartTutorial()
    {
        GameRun.ReadyFor(999);
        GameRun.Load("Wizard");
        Engine.Frame();
        GameRun.Click(UI + "/UIPauseWindow(Clone)/ReadyGo");
    }

    static void RunUntil(Func<bool> done, float frames)
    {
        for (int i = 0; i < frames && !done(); i++) Engine.Frame();
        Assert.True(done(), "not within " + frames + " frames");
    }

    static float EnemyHealth()
    {
        EnemyAi e = GameObject.Find("enemy").GetComponentInChildren<EnemyAi>();
        return (float)typeof(EnemyAi).GetField("m_health", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(e);
    }

    static Color SpriteColor(string button)
    {
        Color c = GameRun.Find(Play + "/" + button).GetComponent<UISprite>().color;
        return new Color(c.r, c.g, c.b, 1);   // the speed buttons' blink tweens the alpha
    }
    static string TipText() { return GameObject.Find(Tip) ? GameRun.Find(Tip).GetComponent<UnityEngine.UI.Text>().text : null; }

    // The player's answer to each prompt, in the order they come in this flight.
    static readonly (string text, string lit, Action answer)[] Lessons =
    {
        ("speed up the aircraft", "SpeedUp", () => GameRun.Click(Play + "/SpeedUp")),
        ("cancel the aircraft accelerates", "SpeedUp", () => GameRun.Click(Play + "/SpeedUp")),
        ("decelerate aircraft", "SlowDown", () => GameRun.Click(Play + "/SlowDown")),
        ("Cancel decelerate aircraft", "SlowDown", () => GameRun.Click(Play + "/SlowDown")),
        ("attack the enemy has been locked", "fire/Missile", () => GameRun.Click(Play + "/fire/Missile")),
        ("hot lead down enemy missiles", "fire/Thermalmissile", () =>
        {
            UICamera.Press(GameRun.Find(Play + "/fire/Thermalmissile"), true);
            Engine.Frame();
            UICamera.Press(GameRun.Find(Play + "/fire/Thermalmissile"), false);
        }),
        ("Click on any region to continue", null, () => GameRun.Click(UI + "/Continue")),
        ("Touch the plane sliding", null, DragPlane),
    };

    // Touch the plane where the camera shows it and slide the finger left.
    static void DragPlane()
    {
        Vector3 p = Camera.main.WorldToScreenPoint(GameObject.Find("MoveParent/WW2").transform.position);
        Input.SetTouch(new Vector2(p.x, p.y));
        Engine.Frame();
        Input.SetTouch(new Vector2(p.x - 200, p.y));
        Engine.Run(0.3f);
        Input.ClearTouch();
    }

    static void WaitPrompt(string text)
    {
        RunUntil(() => Time.timeScale == 0, 5000);
        Assert.Contains(text, TipText());
    }

    // Answers whatever prompt is up, as a player reading it would.
    static void Answer()
    {
        foreach (var l in Lessons) if (TipText().Contains(l.text)) { l.answer(); return; }
        Assert.Fail("no answer to " + TipText());
    }

    static void FlyUntil(Func<bool> done, float frames)
    {
        RunUntil(() => { if (Time.timeScale == 0) Answer(); return done(); }, frames);
    }

    [Fact]
    public void TutorialButtonFliesPlane999AgainstOneTutorialEnemy()
    {
        GameRun.Boot();
        Engine.Frame();
        GameRun.Click(UI + "/UIMenuWindow(Clone)/Left/Play");
        Engine.Run(1.5f);
        GameRun.Click(UI + "/UILevelWindow(Clone)/999/Button");
        RunUntil(() => Application.loadedLevelName == "Wizard", 200);
        Engine.Run(0.1f);
        GameRun.Click(UI + "/UIHelpWindow(Clone)/Panel/Close");   // first game: the help comes first
        GameRun.Click(UI + "/UIPauseWindow(Clone)/ReadyGo");
        GameRun.Find("MoveParent/WW2/Vanguard");
        Assert.Equal(3000f, GameRun.Find("MoveParent/WW2").GetComponent<FlightOnHit>().m_Health);
        Assert.Null(GameObject.Find(Tip));
        Assert.Null(GameObject.Find(UI + "/Continue"));

        Engine.Run(3f);   // the Day 999 wave comes at 2 s
        Assert.Single(GameObject.Find("enemy").GetComponentsInChildren<EnemyAi>());
        GameRun.Find("enemy/1/Sparrow");
        Assert.Equal(99999f, EnemyHealth());
    }

    [Fact]
    public void EachPromptStopsTimeWithItsHighlightUntilItsButton()
    {
        StartTutorial();
        float resumed = Time.time;
        for (int i = 0; i < Lessons.Length; i++)
        {
            var l = Lessons[i];
            WaitPrompt(l.text);
            float gap = Time.time - resumed;
            if (i < 4) Assert.InRange(gap, (i == 0 ? 5f : 2f) - 0.05f, (i == 0 ? 5f : 2f) + 0.05f);   // 5 s after go, then 2 s
            else if (i < 7) Assert.True(gap > 2f, "combat prompts come 2 s after the last one");
            if (l.lit != null) Assert.Equal(Lit, SpriteColor(l.lit));
            Assert.Equal(l.text.Contains("any region"), GameObject.Find(UI + "/Continue") != null);
            Engine.Run(1f);   // time stays stopped
            Assert.Equal(0f, Time.timeScale);

            resumed = Time.time;
            l.answer();
            Assert.Equal(1f, Time.timeScale);
            if (l.lit != null) Assert.Equal(Color.white, SpriteColor(l.lit));
            if (i < Lessons.Length - 1) Assert.Null(GameObject.Find(Tip));
        }
        Assert.Null(GameObject.Find(UI + "/Continue"));
        Assert.StartsWith("You have completed all the novice teaching", TipText());
        Assert.Equal(1f, EnemyHealth());   // now it can be shot down
        Engine.Run(2.1f);
        Assert.Null(GameObject.Find(Tip));
    }

    [Fact]
    public void TheTutorialEndsWithTheWinWindowOrTheFailWindow()
    {
        StartTutorial();
        FlyUntil(() => TipText() != null && TipText().StartsWith("You have completed"), 5000);
        RunUntil(() => NewEnemy.mEnemyLock.Count > 0, 10000);
        GameRun.Click(Play + "/fire/Missile");
        RunUntil(() => GameObject.Find(UI + "/UIWinWindow(Clone)"), 1000);
        Engine.Frame();
        Assert.Equal("500", GameRun.Text(UI + "/UIWinWindow(Clone)/Money"));   // level 999's first reward
        Assert.Equal("1", GameRun.Text(UI + "/UIWinWindow(Clone)/Kill"));
        Assert.InRange(PlayerPrefs.GetInt("Level999"), 1, 3);
        Assert.Equal(500, PlayerPrefs.GetInt("MyMoney"));

        StartTutorial();
        Engine.Run(1.1f);
        Input.acceleration = new Vector3(0, 0, -0.5f);   // nose down into the sea, answering prompts on the way
        Engine.Run(1f);
        Input.acceleration = Vector3.zero;
        FlyUntil(() => GameObject.Find(UI + "/UIFailWindow(Clone)"), 5000);
        Engine.Frame();
        Assert.Equal("50", GameRun.Text(UI + "/UIFailWindow(Clone)/Money"));
    }

    [Fact]
    public void WrongButtonsExtraTapsAndEarlyLocksDoNotSkipOrAdvanceAStep()
    {
        StartTutorial();
        WaitPrompt("speed up the aircraft");
        GameRun.Click(Play + "/SlowDown");
        GameRun.Click(Play + "/fire/Missile");
        UICamera.Press(GameRun.Find(Play + "/fire/Thermalmissile"), true);
        Engine.Frame();
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("speed up the aircraft", TipText());
        Assert.Equal(Color.white, SpriteColor("fire/Thermalmissile"));
        GameRun.Click(Play + "/SpeedUp");

        // Before the next prompt: the same button again, and the enemy locked in front of the plane.
        GameRun.Click(Play + "/SpeedUp");
        Transform ww2 = GameObject.Find("MoveParent/WW2").transform;
        Transform enemy = GameObject.Find("enemy").transform.GetChild(0);
        RunUntil(() =>
        {
            enemy.position = ww2.position + Camera.main.transform.forward * 800;
            return Time.timeScale == 0;
        }, 200);
        Assert.NotEmpty(NewEnemy.mEnemyLock);
        Assert.Contains("cancel the aircraft accelerates", TipText());   // not the lock prompt, not skipped
        for (int i = 1; i < 4; i++) { RunUntil(() => Time.timeScale == 0, 200); Answer(); }
        WaitPrompt("attack the enemy has been locked");   // the combat prompts once the speed lessons end
    }
}
