// Battle (scene Classic): start, flight, gun, enemy waves, pause, defeat, and the rules they rest on.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit facts that drive the Classic scene through GameRun and Engine, then read the scene back by
/// hierarchy path. Each test starts with StartLevel or StartFlying and moves time forward with
/// Engine.Run or Engine.Frame before it asserts. The paths are plain strings, so renaming a scene
/// object or window breaks the lookup rather than the build.
/// </summary>
public class BattleTests
{
    /// <summary>
    /// The HUD path. The pause and fail windows are instantiated prefabs, which is why their paths
    /// end in "(Clone)".
    /// </summary>
    const string Play = "UI Root/Camera/UI/UIPlayWindow";
    const string PauseWin = "UI Root/Camera/UI/UIPauseWindow(Clone)";
    const string FailWin = "UI Root/Camera/UI/UIFailWindow(Clone)";

    // A player past the first run (plane 1 chosen, help seen, menu shown once) starts a level as the
    // level window does; Classic is loaded and its windows have started.
    static void StartLevel(int level, string pref = null, int value = 0)
    {
        // The pref is written after ReadyFor, so it overrides any value ReadyFor stored under the
        // same key.
        GameRun.ReadyFor(level);
        if (pref != null) PlayerPrefs.SetInt(pref, value);
        GameRun.Load("Classic");
        Engine.Frame();
    }

    static void StartFlying(int level)
    {
        StartLevel(level);
        GameRun.Click(PauseWin + "/ReadyGo");
    }

    /// <summary>
    /// These properties search again on every access. Once the plane is destroyed they find
    /// nothing, so the crash tests keep Hit in a local before the plane dies.
    /// </summary>
    static GameObject WW2 { get { return GameObject.Find("MoveParent/WW2"); } }
    static Move Rig { get { return GameObject.Find("MoveParent").GetComponent<Move>(); } }
    static FlightOnHit Hit { get { return GameObject.Find("MoveParent/WW2").GetComponent<FlightOnHit>(); } }
    /// <summary>
    /// Without the includeInactive flag this returns only active enemies. The wave-of-six test
    /// passes true to count the reserve as well.
    /// </summary>
    static EnemyAi[] Enemies() { return GameObject.Find("enemy").GetComponentsInChildren<EnemyAi>(); }
    static string Label(string path) { return GameRun.Text(Play + "/" + path); }

    static float Private(object o, string field)
    {
        // Reads a non-public instance field by name through reflection and converts it to float.
        // If the field is renamed, GetField returns null and the call throws at run time.
        return System.Convert.ToSingle(o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o));
    }

    // An enemy put `ahead` units in front of the player's gun, flying the same way.
    static EnemyAi EnemyAhead(float ahead)
    {
        // Needs the wave to be out already, which happens 3 s into level 1, so callers first run
        // 3.5 s. The enemy is given the gun's rotation so that it stays in the line of fire while
        // it flies.
        EnemyAi e = Enemies()[0];
        Transform gun = GameObject.Find("MoveParent/WW2/weapon_minigun").transform;
        e.transform.position = gun.position + gun.forward * ahead;
        e.transform.rotation = gun.rotation;
        return e;
    }

    [Fact]
    public void StartLevelOneShowsReadyPauseThenHudWithPlaneCrosshairAndArrow()
    {
        StartLevel(1, "SpeedLevel", 2);
        // Before ReadyGo the game is frozen and the HUD is absent. Ready is shown but Continue is
        // not, which tells the start screen apart from a later pause.
        Assert.Equal(0f, Time.timeScale);
        Assert.Null(GameObject.Find(Play));
        GameRun.Find(PauseWin + "/Ready");
        Assert.Null(GameObject.Find(PauseWin + "/Continue"));
        // Level 1 with plane 1 starts at 1000 health with the Sparrow model.
        Assert.Equal(1000f, Hit.m_Health);
        GameRun.Find("MoveParent/WW2/Sparrow");
        Assert.Equal(220f, Rig.m_speed);   // Speed 200, upgrade step 2: x1.1

        GameRun.Click(PauseWin + "/ReadyGo");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find(PauseWin));
        // 3.5 s passes the 3 s point at which the level 1 wave spawns.
        Engine.Run(3.5f);
        Assert.Equal("0/3", Label("Enemy"));
        Assert.Equal("1", Label("Torpedo"));
        Assert.Equal("2", Label("Missile"));
        Assert.Equal("hp_g", GameRun.Find(Play + "/Health/Foreground").GetComponent<UISprite>().spriteName);
        Assert.Equal(1f, GameRun.Find(Play + "/Health").GetComponent<UISlider>().value);
        Assert.Equal("2530", Label("Height"));
        Assert.InRange(int.Parse(Label("Speed")), 199, 219);
        Assert.Equal(3, Enemies().Length);

        // An enemy off screen: the arrow shows toward it.
        GameObject arrow = GameObject.Find("Canvas/DirectionArrow");
        Assert.NotNull(arrow);
        // ShowDirectionArrow.mTargetArrow must be one of the enemies listed as not visible.
        Assert.Contains(ShowDirectionArrow.mTargetArrow, NewEnemy.mEnemyListInvisible);

        // An enemy under the crosshair turns it red.
        GUITexture cross = GameRun.Find("GUI/Crosshair").GetComponent<GUITexture>();
        Camera cam = Camera.main;
        // Takes the viewport point of ConstantData.mBulletPoint and places the enemy 400 units
        // down the camera ray through it, which puts the enemy right under the crosshair; one
        // frame then lets the colour update.
        Vector3 v = cam.WorldToViewportPoint(ConstantData.mBulletPoint);
        v.z = 0;
        Assert.NotEqual(Color.red, cross.color);
        Enemies()[0].transform.position = cam.ViewportPointToRay(v).GetPoint(400);
        Engine.Frame();
        Assert.Equal(Color.red, cross.color);
        // Both crosshairs must turn red: the GUITexture one and the HUD UISprite one.
        Assert.Equal(Color.red, GameRun.Find(Play + "/Crosshair").GetComponent<UISprite>().color);
    }

    [Fact]
    public void TheArrowPointsToTheSideOfTheScreenWhereTheEnemyIs()
    {
        StartFlying(1);
        Engine.Run(3.5f);
        // Found through transform.Find because GameObject.Find skips inactive objects, and the
        // arrow may be hidden at this moment.
        RectTransform arrow = GameRun.Find("Canvas").transform.Find("DirectionArrow").GetComponent<RectTransform>();
        foreach (float side in new[] { -1f, 1f })
        {
            Transform cam = Camera.main.transform;
            // Every enemy is moved 500 ahead and 2000 to the given side, so none of them stays on
            // screen. The arrow's x sign must then match the side: -1 for left, 1 for right.
            foreach (EnemyAi e in Enemies()) e.transform.position = cam.position + cam.forward * 500 + cam.right * side * 2000;
            Engine.Run(0.1f);
            Assert.True(arrow.gameObject.activeSelf);
            Assert.Equal(side, Mathf.Sign(arrow.localPosition.x));
        }
    }

    [Fact]
    public void ThePlaneGoneTheCrosshairHidesAndAimsNoMore()
    {
        StartFlying(1);
        Engine.Run(1f);
        // Taken before the plane is destroyed, because the crosshair holder is found through its
        // RealAttackPoint component.
        GameObject cross = Object.FindObjectOfType<RealAttackPoint>().gameObject;
        Object.Destroy(GameRun.Find("MoveParent/WW2/Sparrow"));
        // One frame lets the Destroy take effect. The BulletPont snapshot is then taken, and after
        // one more frame the test checks that nothing new has been spawned.
        Engine.Frame();
        GameObject[] before = Object.FindObjectsOfType<BulletPont>().Select(b => b.gameObject).ToArray();
        Engine.Frame();
        Assert.False(cross.activeSelf);
        Assert.All(Object.FindObjectsOfType<BulletPont>(), b => Assert.Contains(b.gameObject, before));   // none from the gone plane
    }

    [Fact]
    public void TouchAndTiltSteerSpeedButtonsHeightWarningAndBorderAutoFly()
    {
        StartLevel(1);
        // Touch has to be chosen on the ready screen, before ReadyGo.
        GameRun.Click(PauseWin + "/Touch");   // the control mode is chosen on the ready screen
        GameRun.Click(PauseWin + "/ReadyGo");
        Engine.Run(1.1f);
        Transform rig = GameObject.Find("MoveParent").transform;
        // The first touch frame at x 300 sets where the drag starts. Holding at 200 for 1 s drags
        // left, and a yaw between 270 and 350 means a left turn of 10 to 90 degrees.
        Input.SetTouch(new Vector2(300, 300));
        Engine.Frame();
        Input.SetTouch(new Vector2(200, 300));
        Engine.Run(1f);
        Input.ClearTouch();
        float yaw = rig.eulerAngles.y;
        Assert.InRange(yaw, 270f, 350f);   // dragged left: turns left

        // Every test waits 1.1 s after Pause before it uses the pause window's buttons.
        GameRun.Click(Play + "/Pause");
        Engine.Run(1.1f);
        GameRun.Click(PauseWin + "/Tilt");
        GameRun.Click(PauseWin + "/Continue/Resume");   // calibrates the tilt to the device as held
        Engine.Run(1.1f);
        Input.acceleration = new Vector3(0.3f, 0, 0);
        Engine.Run(1f);
        Input.acceleration = Vector3.zero;
        // DeltaAngle takes care of the wrap at 360, because the yaw starts near 270 to 350.
        Assert.True(Mathf.DeltaAngle(yaw, rig.eulerAngles.y) > 10f, "tilted right: turns right");

        // No SpeedLevel pref is set here, so Speed is 200: the boost cap is 300 and half of it is
        // 150.
        GameRun.Click(Play + "/SpeedUp");
        Engine.Run(6f);
        Assert.Equal("300", Label("Speed"));   // boost caps at 1.5 x Speed
        GameRun.Find("MoveParent/SpeedTrail/Trail(Clone)");
        GameRun.Click(Play + "/SlowDown");
        Engine.Run(8f);
        Assert.InRange(int.Parse(Label("Speed")), 149, 150);   // brake floors at half the cap
        // A second SlowDown click releases the brake, so the button works as a toggle.
        GameRun.Click(Play + "/SlowDown");
        Engine.Run(6f);
        Assert.Equal("200", Label("Speed"));   // released: back to Speed

        // Nose down toward the sea: the height warning blinks within 500 of it.
        TweenAlpha warn = GameRun.Find(Play + "/HeightWarn").GetComponent<TweenAlpha>();
        Input.acceleration = new Vector3(0, 0, -0.5f);
        Engine.Run(1f);
        Input.acceleration = Vector3.zero;
        // The warning is not on yet right after the dive input. The loop then waits for it, with a
        // 60 s limit so that a failing test cannot hang.
        Assert.False(warn.enabled);
        while (!warn.enabled && Time.time < 60f) Engine.Frame();
        Assert.True(warn.enabled);
        Assert.True(WW2.transform.position.y < 200f, "on the way down, within 500 of the island or the sea");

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
        // Press holds the gun button down until it is pressed with false. After 0.3 s a muzzle
        // object and some gun heat are expected.
        GameRun.Press(Play + "/fire/Gun", true);
        Engine.Run(0.3f);
        Assert.NotNull(GameObject.Find("Playermuzzle"));
        Assert.True(GameRun.Find(Play + "/GunHeat").GetComponent<UISlider>().value > 0);
        Engine.Run(2f);
        GameRun.Press(Play + "/fire/Gun", false);
        // Either a destroyed enemy or one with health at or below zero counts as shot down.
        Assert.True(e == null || Private(e, "m_health") <= 0, "enemy shot down");
        // NewEnemy.m_Count is the kill count. The HUD shows kills over the level's total, here
        // "1/3".
        Assert.Equal(1, NewEnemy.m_Count);
        Assert.Equal("1/3", Label("Enemy"));

        // Key A fires too.
        Engine.Run(1f);
        // One second after the button is released the muzzle object must be gone, so that key A is
        // shown to make a new one.
        Assert.Null(GameObject.Find("Playermuzzle"));
        Input.SetKey(KeyCode.A, true);
        Engine.Run(0.2f);
        Assert.NotNull(GameObject.Find("Playermuzzle"));
        Input.SetKey(KeyCode.A, false);
    }

    [Fact]
    public void F11PlaneShowsInMenuAndShopAfterRestartAndFliesALevel()
    {
        GameRun.Boot();
        Engine.Frame();
        // F11 on the booted game, then a restart: the Phantom must still be there in the menu's
        // plane slot 1 and in the shop, whose grid lists 11 planes.
        GameRun.Key(KeyCode.F11);
        GameRun.Restart();
        GameRun.Load("Sence_Menu");
        Engine.Frame();
        GameRun.Find("FivePlane(Clone)/1/target/Phantom");
        GameRun.Click("UI Root/Camera/UI/UIMenuWindow(Clone)/Left/Shop");
        Engine.Run(1f);
        Assert.Equal("Phantom", GameRun.Text("UI Root/Camera/UI/UIShopWindow(Clone)/Info/Name"));
        Assert.Equal(11, GameRun.Find("UI Root/Camera/UI/UIShopWindow(Clone)/Bottom/List/Grid").transform.childCount);

        // Sets the prefs directly instead of calling StartLevel, which would choose plane 1 again
        // and drop the Phantom.
        PlayerPrefs.SetInt("FirstHelp", 1);
        EnemyData.Level = 1;
        GameRun.Load("Classic");
        Engine.Frame();
        GameRun.Click(PauseWin + "/ReadyGo");
        GameRun.Find("MoveParent/WW2/Phantom/M6(Clone)");
        Engine.Run(3.5f);
        EnemyAi e = EnemyAhead(150);
        GameRun.Press(Play + "/fire/Gun", true);
        Engine.Run(2.3f);
        GameRun.Press(Play + "/fire/Gun", false);
        Assert.True(e == null || Private(e, "m_health") <= 0, "enemy shot down");
        while (Hit.m_Health == 5000f && Time.time < 40f) Engine.Frame();
        Assert.True(Hit.m_Health < 5000f, "enemy guns hit the player");
    }

    [Fact]
    public void HeldGunOverheatsStopsAndResumesBelowSixtyPercent()
    {
        StartFlying(1);
        UISlider heat = GameRun.Find(Play + "/GunHeat").GetComponent<UISlider>();
        GameRun.Press(Play + "/fire/Gun", true);
        while (heat.value < 1f && Time.time < 10f) Engine.Frame();
        Assert.InRange(Time.time, 5.5f, 7f);   // 60 shots of 0.1 s fill MaxBullet 20 x 3
        Engine.Run(0.3f);
        Assert.InRange(heat.value, 0.6f, 0.9f);   // stopped though held: cools one unit a step
        float least = 1f;
        for (int i = 0; i < 75; i++) { Engine.Frame(); least = Mathf.Min(least, heat.value); }
        Assert.InRange(least, 0.55f, 0.61f);
        Assert.True(heat.value > least + 0.1f, "at 60 % and still held: fires and heats again");
        GameRun.Press(Play + "/fire/Gun", false);
        Engine.Run(2f);
        // Two seconds after the release the gun must have cooled all the way to 0.
        Assert.Equal(0f, heat.value);
    }

    [Fact]
    public void LevelWaveSpawnsChasesAndShootsThePlayer()
    {
        StartFlying(1);
        Engine.Run(2.9f);
        // At 2.9 s there are no enemies yet and at 3.1 s there are three, so the wave arrives at 3
        // s.
        Assert.Empty(Enemies());
        Engine.Run(0.2f);
        Assert.Equal(3, Enemies().Length);   // level 1: one wave of 3 after 3 s
        bool chased = false;
        // Waits until the player first loses health, noting along the way whether any enemy
        // reached the TracePlayer state.
        while (Hit.m_Health == 1000f && Time.time < 40f)
        {
            Engine.Frame();
            chased |= Enemies().Any(e => e.mCurrentPlaneState == EnemyAi.PlaneState.TracePlayer);
        }
        Assert.True(chased);
        Assert.True(Hit.m_Health < 1000f, "enemy guns hit the player");
        // One frame after the hit, so that the health slider has caught up.
        Engine.Frame();
        Assert.True(GameRun.Find(Play + "/Health").GetComponent<UISlider>().value < 1f);

        // A rocket salvo homes in: WARNING, DANGER when close, then the hits.
        UILabel alert = GameObject.Find(Play + "/Alert").transform.Find("Label").GetComponent<UILabel>();
        while (!alert.gameObject.activeSelf && Time.time < 70f) Engine.Frame();
        Assert.Equal("WARNING", alert.text);
        float before = Hit.m_Health;
        while (alert.text != "DANGER" && Time.time < 70f) Engine.Frame();
        while (alert.gameObject.activeSelf && Time.time < 70f) Engine.Frame();
        Assert.True(Hit.m_Health <= before - 27f, "rocket hits: 5 x the gun's damage, 2 more a hit");
    }

    [Fact]
    public void AWaveOfSixKeepsFiveActiveAndReleasesOnePerKill()
    {
        // Level 79 sends a wave of six. Inactive enemies are counted too, so the test sees six in
        // all with five of them active.
        StartFlying(79);
        Engine.Run(3.1f);
        EnemyAi[] all = GameObject.Find("enemy").GetComponentsInChildren<EnemyAi>(true);
        Assert.Equal(6, all.Length);
        Assert.Equal(5, all.Count(e => e.gameObject.activeSelf));
        // DeathEx kills one enemy. A frame later the sixth one becomes active while the dying one
        // is still active, so all six are active. The HUD counts the kill against the level's 30
        // enemies.
        all.First(e => e.gameObject.activeSelf).DeathEx();
        Engine.Frame();
        Assert.Equal(6, all.Count(e => e.gameObject.activeSelf));   // the falling one counts no more
        Assert.Equal("1/30", Label("Enemy"));
    }

    [Fact]
    public void EachProjectileKindDealsItsDamage()
    {
        StartFlying(1);
        Engine.Run(3.5f);
        EnemyAi e = EnemyAhead(100);
        GameRun.Click(Play + "/fire/Missile");   // a player rocket (Damage 20 x 5) straight ahead
        Engine.Run(0.3f);
        // After the missile the enemy still has its full 100.
        Assert.Equal(100f, Private(e, "m_health"));   // Sparrow 1000 x wave 0.2 x level 1.0
        // Spawned on the enemy under the name the gun test looks for, Playermuzzle. One frame
        // takes the enemy from 100 to 80.
        GameObject shot = AssetManager.Instantiate("AirStrike/Prefabs/Weapons/bullet_normal", e.transform.position);
        shot.name = "Playermuzzle";
        Engine.Frame();
        Assert.Equal(80f, Private(e, "m_health"));

        float hp = Hit.m_Health;
        // Each pair is a prefab path and the name its instance is given before its frame.
        string[][] kinds = { new[] { "Prefab/Player/BulletRocket", "EnemyRocket" },
            new[] { "AirStrike/Prefabs/Weapons/bullet_normal_enemy", "bullet_normal_enemy" },
            new[] { "Prefab/Player/ShipShellBullet", "enemypaodan" } };
        float[] lost = { 14f, 14f, 14.7f };   // Damage 12.7: fractions dropped but for shells; 2 more a hit
        for (int k = 0; k < kinds.Length; k++)
        {
            GameObject p = AssetManager.Instantiate(kinds[k][0], WW2.transform.position);
            p.name = kinds[k][1];
            // All three projectiles get the same Damage of 12.7, so their losses can be compared.
            // For example, the rocket takes 14 (12 + 2) and the shell takes 14.7 (12.7 + 2).
            p.GetComponent<Damage>().Damage = 12.7f;
            Engine.Frame();
            // Compared to 3 decimal places, and hp carries over so each kind is measured on its
            // own.
            Assert.Equal(hp - lost[k], Hit.m_Health, 3);
            Assert.True(p == null, kinds[k][1] + " is used up");
            hp = Hit.m_Health;
        }
    }

    [Fact]
    public void ABombOnSceneryWithNoParentBlowsUpOnceAndGoes()
    {
        StartFlying(1);
        Engine.Run(1f);
        // The rock is a 100-unit box tagged Scene, 500 below and 300 ahead of the plane, with no
        // parent. The bomb is spawned inside it.
        Vector3 at = WW2.transform.position + new Vector3(0, -500, 300);
        GameObject rock = new GameObject("Rock");
        rock.tag = "Scene";
        rock.transform.position = at;
        rock.AddComponent<BoxCollider>().size = new Vector3(100, 100, 100);
        GameObject bomb = AssetManager.Instantiate("Prefab/Player/Bomb", at);
        Engine.Run(0.5f);
        // Exactly one explosion must appear, and 3 s later the bomb must be destroyed.
        Assert.Single(Object.FindObjectsOfType<Transform>().Where(t => t.name == "BombBoom(Clone)"));
        Engine.Run(3f);
        Assert.True(bomb == null, "the bomb is gone");
    }

    [Fact]
    public void PauseWindowSavesTogglesResumesAndQuitsToTheShop()
    {
        StartFlying(1);
        Engine.Run(3.5f);   // the wave is out: an enemy starting while the HUD is hidden cannot find it
        GameRun.Click(Play + "/Pause");
        Engine.Run(1.1f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Null(GameObject.Find(Play));
        // While paused, the HUD and KGFMapSystem are both gone, and Ready is missing, unlike at
        // the start.
        Assert.Null(GameObject.Find("KGFMapSystem"));
        Assert.Null(GameObject.Find(PauseWin + "/Ready"));
        GameRun.Click(PauseWin + "/Touch");
        // Touch and Tilt switch each other off: each one writes the Touch pref and updates
        // Rig.m_Touch and the Touch toggle.
        Assert.Equal(1, PlayerPrefs.GetInt("Touch"));
        Assert.True(Rig.m_Touch);
        GameRun.Click(PauseWin + "/Tilt");
        Assert.Equal(0, PlayerPrefs.GetInt("Touch"));
        Assert.False(GameRun.Find(PauseWin + "/Touch").GetComponent<UIToggle>().value);
        GameRun.Click(PauseWin + "/Invert");
        Assert.Equal(1, PlayerPrefs.GetInt("ChangeRotate"));

        // Resume restores the time scale, the HUD and the map, and closes the window.
        GameRun.Click(PauseWin + "/Continue/Resume");
        Assert.Equal(1f, Time.timeScale);
        GameRun.Find(Play);
        GameRun.Find("KGFMapSystem");
        Assert.Null(GameObject.Find(PauseWin));

        GameRun.Click(Play + "/Pause");
        Engine.Run(1.1f);
        GameRun.Click(PauseWin + "/Continue/Quit");
        // Quit reaches Sence_Menu after 2.1 s, and the shop window is open 1.5 s later.
        Engine.Run(2.1f);
        Assert.Equal("Sence_Menu", Application.loadedLevelName);
        Engine.Run(1.5f);
        GameRun.Find("UI Root/Camera/UI/UIShopWindow(Clone)");
    }

    [Fact]
    public void PauseClickedTwiceOpensASecondWindowWhoseResumeFliesOn()
    {
        StartFlying(1);
        Engine.Run(3.5f);
        // Two Pause clicks in the same frame open two pause windows. Each Resume closes one of
        // them, and only after both is play back on.
        GameRun.Click(Play + "/Pause");
        GameRun.Click(Play + "/Pause");
        Engine.Run(1.2f);
        GameRun.Click(PauseWin + "/Continue/Resume");
        Engine.Run(0.5f);
        GameRun.Click(PauseWin + "/Continue/Resume");   // the second pause's window
        Engine.Run(0.5f);
        Assert.Equal(1f, Time.timeScale);
        GameRun.Find(Play);
        Vector3 at = WW2.transform.position;
        Engine.Run(0.5f);
        // Covering more than 40 units in 0.5 s means the plane is moving at over 80 units per
        // second.
        Assert.True(Vector3.Distance(at, WW2.transform.position) > 40f, "flying again");
    }

    [Fact]
    public void ARollBeforeAPauseOrAnAutoFlyAsItBeginsEndsAndThePlaneSteersAfterResume()
    {
        StartFlying(1);
        Engine.Run(3.5f);
        // The pause comes in the middle of the roll. Three seconds after resuming is past both the
        // 1 s roll and the 2 s bar, so the bank angle must stay within 1 degree over one frame.
        GameRun.Key(KeyCode.LeftArrow);   // an evasive roll: 1 s of rolling, evasion barred for 2 s
        GameRun.Click(Play + "/Pause");
        Engine.Run(1.1f);
        GameRun.Click(PauseWin + "/Continue/Resume");
        Engine.Run(3f);
        float z = WW2.transform.localEulerAngles.z;
        Engine.Frame();
        Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(z, WW2.transform.localEulerAngles.z)), 0f, 1f);   // no longer rolling
        Assert.False(Rig.IsPlaneEffect(), "evasion free again");

        GameRun.Click(Play + "/Pause");
        // Called in the same frame as Pause. After resuming, 7 s is enough for the auto-fly to
        // end, and the tilt must steer the plane again.
        Rig.ChangeToAutoFly();   // the border reached as the pause begins
        Engine.Run(1.1f);
        GameRun.Click(PauseWin + "/Continue/Resume");
        Engine.Run(7f);
        Assert.Null(GameObject.Find(Play + "/AutoFly"));
        Transform rig = Rig.transform;
        float yaw = rig.eulerAngles.y;
        Input.acceleration = new Vector3(0.3f, 0, 0);
        Engine.Run(1f);
        Input.acceleration = Vector3.zero;
        Assert.True(Mathf.DeltaAngle(yaw, rig.eulerAngles.y) > 10f, "tilted right: turns right");
    }

    [Fact]
    public void CrashingOpensTheFailWindowWithRewardThenRetryAndMenu()
    {
        StartFlying(1);
        // Money is set to 100 before the crash, so the reward can be read back as 150 = 100 + 50.
        PlayerPrefs.SetInt("MyMoney", 100);
        // Kept in a local because the plane object is destroyed when it crashes.
        FlightOnHit hit = Hit;
        Engine.Run(1.1f);   // the camera settles, then the stick is live
        Input.acceleration = new Vector3(0, 0, -0.5f);   // nose down into the sea
        Engine.Run(1f);
        Input.acceleration = Vector3.zero;
        while (!hit.m_dead && Time.time < 60f) Engine.Frame();
        Assert.True(hit.m_dead);
        Assert.Null(GameObject.Find("MoveParent/WW2"));
        Engine.Run(1.1f);
        Assert.Equal("50", GameRun.Text(FailWin + "/Money"));
        Assert.Equal("0", GameRun.Text(FailWin + "/Kill"));
        // With no ship destroyed, the fail window leaves ShipNum out.
        Assert.Null(GameObject.Find(FailWin + "/ShipNum"));
        Assert.Equal(150, PlayerPrefs.GetInt("MyMoney"));

        // Retry reloads Classic on its frozen ready screen, the same way a fresh start does.
        GameRun.Click(FailWin + "/Retry");
        Engine.Frame();
        Assert.Equal("Classic", Application.loadedLevelName);
        Assert.Equal(0f, Time.timeScale);
        GameRun.Find(PauseWin + "/ReadyGo");
    }

    [Fact]
    public void ShotDownAfterAKillTheFailWindowCountsItAndMenuLeaves()
    {
        StartFlying(1);
        Engine.Run(3.5f);
        Enemies()[0].DeathEx();   // one enemy down
        FlightOnHit hit = Hit;
        // With health set to 3, a single enemy bullet in one frame is enough to kill the player.
        hit.m_Health = 3;
        GameObject p = AssetManager.Instantiate("AirStrike/Prefabs/Weapons/bullet_normal_enemy", WW2.transform.position);
        p.name = "bullet_normal_enemy";
        Engine.Frame();
        Assert.True(hit.m_dead);
        Engine.Run(1.1f);
        Assert.Equal("1", GameRun.Text(FailWin + "/Kill"));
        GameRun.Click(FailWin + "/Menu");
        // Menu loads Sence_Menu at once, with no Engine.Run in between, unlike Quit in the pause
        // window, which needs time.
        Assert.Equal("Sence_Menu", Application.loadedLevelName);
    }
}
