// Battle (scene Classic): start, flight, gun, enemy waves, pause, defeat, and the rules they rest on.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BattleTests
{
    const string Play = "UI Root/Camera/UI/UIPlayWindow";
    const string PauseWin = "UI Root/Camera/UI/UIPauseWindow(Clone)";
    const string FailWin = "UI Root/Camera/UI/UIFailWindow(Clone)";

    // A player past the first run (plane 1 chosen, help seen, menu shown once) starts a level as the
    // level window does; Classic is loaded and its windows have started.
    static void StartLevel(int level)
    {
        GameRun.Fresh();
        PlayerPrefs.SetInt("BattleShip", 1);
        PlayerPrefs.SetInt("FirstHelp", 1);
        MainLogic.m_first = false;
        UILevelData.Init();
        EnemyData.Level = level;
        GameRun.Load("Classic");
        Engine.Frame();
    }

    static void StartFlying(int level)
    {
        StartLevel(level);
        GameRun.Click(PauseWin + "/ReadyGo");
    }

    static GameObject WW2 { get { return GameObject.Find("MoveParent/WW2"); } }
    static Move Rig { get { return GameObject.Find("MoveParent").GetComponent<Move>(); } }
    static FlightOnHit Hit { get { return GameObject.Find("MoveParent/WW2").GetComponent<FlightOnHit>(); } }
    static EnemyAi[] Enemies() { return GameObject.Find("enemy").GetComponentsInChildren<EnemyAi>(); }
    static string Label(string path) { return GameRun.Text(Play + "/" + path); }

    static void Press(string path, bool down)
    {
        Assert.True(UICamera.Press(GameRun.Find(path), down), "press ignored: " + path);
        Engine.Frame();
    }

    static float Private(object o, string field)
    {
        return System.Convert.ToSingle(o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o));
    }

    // An enemy put `ahead` units in front of the player's gun, flying the same way.
    static EnemyAi EnemyAhead(float ahead)
    {
        EnemyAi e = Enemies()[0];
        Transform gun = GameObject.Find("MoveParent/WW2/weapon_minigun").transform;
        e.transform.position = gun.position + gun.forward * ahead;
        e.transform.rotation = gun.rotation;
        return e;
    }

    [Fact]
    public void StartLevelOneShowsReadyPauseThenHudWithPlaneCrosshairAndArrow()
    {
        StartLevel(1);
        PlayerPrefs.SetInt("SpeedLevel", 2);
        GameRun.Load("Classic");
        Engine.Frame();
        Assert.Equal(0f, Time.timeScale);
        Assert.Null(GameObject.Find(Play));
        GameRun.Find(PauseWin + "/Ready");
        Assert.Null(GameObject.Find(PauseWin + "/Continue"));
        Assert.Equal(1000f, Hit.m_Health);
        GameRun.Find("MoveParent/WW2/Sparrow");
        Assert.Equal(220f, Rig.m_speed);   // Speed 200, upgrade step 2: x1.1

        GameRun.Click(PauseWin + "/ReadyGo");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find(PauseWin));
        Engine.Run(3.5f);
        Assert.Equal("0/3", Label("Enemy"));
        Assert.Equal("1", Label("Torpedo"));
        Assert.Equal("2", Label("Missile"));
        Assert.Equal("hp_g", GameRun.Find(Play + "/Health/Foreground").GetComponent<UISprite>().spriteName);
        Assert.Equal(1f, GameRun.Find(Play + "/Health").GetComponent<UISlider>().value);
        Assert.Equal("2530", Label("Height"));
        Assert.InRange(int.Parse(Label("Speed")), 200, 219);
        Assert.Equal(3, Enemies().Length);

        // An enemy off screen: the arrow shows toward it.
        GameObject arrow = GameObject.Find("Canvas/DirectionArrow");
        Assert.NotNull(arrow);
        Assert.Contains(ShowDirectionArrow.mTargetArrow, NewEnemy.mEnemyListInvisible);

        // An enemy under the crosshair turns it red.
        GUITexture cross = GameRun.Find("GUI/Crosshair").GetComponent<GUITexture>();
        Camera cam = Camera.main;
        Vector3 v = cam.WorldToViewportPoint(ConstantData.mBulletPoint);
        v.z = 0;
        Enemies()[0].transform.position = cam.ViewportPointToRay(v).GetPoint(400);
        Engine.Frame();
        Assert.Equal(Color.red, cross.color);
        Assert.Equal(Color.red, GameRun.Find(Play + "/Crosshair").GetComponent<UISprite>().color);
    }

    [Fact]
    public void TiltAndTouchSteerSpeedButtonsHeightWarningAndBorderAutoFly()
    {
        StartFlying(1);
        Transform rig = GameObject.Find("MoveParent").transform;
        Input.acceleration = new Vector3(0.3f, 0, 0);
        Engine.Run(2f);
        float yaw = rig.eulerAngles.y;
        Assert.InRange(yaw, 10f, 90f);   // tilted right: turns right

        Input.acceleration = Vector3.zero;
        Rig.ChangeTouch();
        Input.SetTouch(new Vector2(300, 300));
        Engine.Frame();
        Input.SetTouch(new Vector2(200, 300));
        Engine.Run(1f);
        Input.ClearTouch();
        Assert.True(rig.eulerAngles.y < yaw - 10f, "touch left turns left");

        GameRun.Click(Play + "/SpeedUp");
        Engine.Run(6f);
        Assert.Equal("300", Label("Speed"));   // boost caps at 1.5 x Speed
        GameRun.Click(Play + "/SlowDown");
        Engine.Run(6f);
        Assert.Equal("150", Label("Speed"));   // brake floors at half the cap
        GameRun.Click(Play + "/SlowDown");
        Engine.Run(6f);
        Assert.Equal("200", Label("Speed"));   // released: back to Speed

        // Nose down toward the sea: the height warning blinks within 500 of it.
        TweenAlpha warn = GameRun.Find(Play + "/HeightWarn").GetComponent<TweenAlpha>();
        Rig.ChangeTouch();
        Input.acceleration = new Vector3(0, 0, -0.5f);
        Engine.Run(1.2f);
        Input.acceleration = Vector3.zero;
        Assert.False(warn.enabled);
        Engine.Run(20f);
        Assert.True(warn.enabled);

        // The border sends the plane into auto-fly.
        rig.position = new Vector3(4900, 500, 0);
        rig.rotation = Quaternion.Euler(0, 90, 0);
        Engine.Run(1f);
        GameRun.Find(Play + "/AutoFly");
    }

    [Fact]
    public void GunButtonFiresKillsAnEnemyAndTheHudCountsIt()
    {
        StartFlying(1);
        Engine.Run(3.5f);
        EnemyAi e = EnemyAhead(150);
        Press(Play + "/fire/Gun", true);
        Engine.Run(0.3f);
        Assert.NotNull(GameObject.Find("Playermuzzle"));
        Assert.True(GameRun.Find(Play + "/GunHeat").GetComponent<UISlider>().value > 0);
        Engine.Run(2f);
        Press(Play + "/fire/Gun", false);
        Assert.True(e == null || Private(e, "m_health") <= 0, "enemy shot down");
        Assert.Equal(1, NewEnemy.m_Count);
        Assert.Equal("1/3", Label("Enemy"));

        // Key A fires too.
        Engine.Run(1f);
        Assert.Null(GameObject.Find("Playermuzzle"));
        Input.SetKey(KeyCode.A, true);
        Engine.Run(0.2f);
        Assert.NotNull(GameObject.Find("Playermuzzle"));
        Input.SetKey(KeyCode.A, false);
    }

    [Fact]
    public void HeldGunOverheatsStopsAndResumesBelowSixtyPercent()
    {
        StartFlying(1);
        UISlider heat = GameRun.Find(Play + "/GunHeat").GetComponent<UISlider>();
        Press(Play + "/fire/Gun", true);
        Engine.Run(6.1f);   // 60 shots of 0.1 s fill MaxBullet 20 x 3
        Assert.Equal(1f, heat.value);
        Engine.Run(0.2f);
        Assert.Null(GameObject.Find("Playermuzzle"));   // stopped; cooling 1 a step
        Assert.InRange(heat.value, 0.5f, 0.9f);
        Engine.Run(0.5f);
        Assert.NotNull(GameObject.Find("Playermuzzle"));   // below 60 % and still held: fires again
        Press(Play + "/fire/Gun", false);
        Engine.Run(2f);
        Assert.Equal(0f, heat.value);
    }
}
public class BattleDebug
{
    readonly Xunit.Abstractions.ITestOutputHelper o;
    public BattleDebug(Xunit.Abstractions.ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Dbg()
    {
        GameRun.Fresh();
        PlayerPrefs.SetInt("BattleShip", 1);
        PlayerPrefs.SetInt("FirstHelp", 1);
        MainLogic.m_first = false;
        UILevelData.Init();
        EnemyData.Level = 1;
        GameRun.Load("Classic");
        Engine.Frame();
        GameRun.Click("UI Root/Camera/UI/UIPauseWindow(Clone)/ReadyGo");
        Transform rig = GameObject.Find("MoveParent").transform;
        Move m = rig.GetComponent<Move>();
        Engine.Run(2f);
        m.ChangeTouch();
        Input.SetTouch(new Vector2(300, 300));
        for (int i = 0; i < 10; i++) { Engine.Frame(); Input.SetTouch(new Vector2(200, 300)); o.WriteLine(rig.eulerAngles + " yaw=" + m.yaw + " touch=" + m.m_Touch); }
        Engine.Run(3.5f);
        foreach (var e in NewEnemy.m_EnemyList) o.WriteLine(e.name + " " + e.transform.position + " vis=" + NewEnemy.mEnemyListVisible.Contains(e) + " inv=" + NewEnemy.mEnemyListInvisible.Contains(e) + " vp=" + Camera.main.WorldToViewportPoint(e.transform.position));
        Input.ClearTouch(); PlayerPrefs.SetInt("SpeedLevel", 2); GameRun.Load("Classic"); Engine.Frame(); GameRun.Click("UI Root/Camera/UI/UIPauseWindow(Clone)/ReadyGo"); Engine.Run(3.5f);
        o.WriteLine("day " + NewEnemy.m_daycount + " kids " + GameObject.Find("enemy").transform.childCount + " ts " + Time.timeScale + " t " + Time.time + " level " + EnemyData.Level);
        foreach (var e in NewEnemy.m_EnemyList) o.WriteLine(e.name + " " + e.transform.position + " vis=" + NewEnemy.mEnemyListVisible.Contains(e) + " inv=" + NewEnemy.mEnemyListInvisible.Contains(e) + " vp=" + Camera.main.WorldToViewportPoint(e.transform.position));
        o.WriteLine("target " + ShowDirectionArrow.mTargetArrow + " cam " + Camera.main.name + " " + Camera.main.transform.eulerAngles + " " + Camera.main.transform.position + " arrow " + GameObject.Find("Canvas/DirectionArrow"));
    }
}
