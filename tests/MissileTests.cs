// Missiles: lock-on and the missile button, flares, enemy rockets with the HUD alert,
// and the rules they rest on (lock time and band, reload, which missiles a flare draws).
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test flies plane 1 in a Classic level past the ready pause and then moves enemies, rockets
/// and flares by hand. Results are read from private fields by reflection, from static lock and
/// flare lists, and from HUD labels.
/// </summary>
public class MissileTests
{
    const string Play = "UI Root/Camera/UI/UIPlayWindow";
    const BindingFlags Own = BindingFlags.NonPublic | BindingFlags.Instance;

    // Plane 1 (Sparrow: LockTime 1.5, 2 missiles reloading in 8 s, 3 flares every 12 s), past the
    // ready pause of the level.
    static void StartFlying(int level)
    {
        // The frame after loading lets the pause window appear, and clicking ReadyGo starts the
        // flight at game time 0 for the timing checks below.
        GameRun.ReadyFor(level);
        GameRun.Load("Classic");
        Engine.Frame();
        GameRun.Click("UI Root/Camera/UI/UIPauseWindow(Clone)/ReadyGo");
    }

    static Transform WW2 { get { return GameObject.Find("MoveParent/WW2").transform; } }
    static GameObject PlayerPlane { get { return GameObject.Find("MoveParent/WW2/Sparrow"); } }
    static FlightOnHit Hit { get { return WW2.GetComponent<FlightOnHit>(); } }
    /// <summary>
    /// Returns every EnemyAi under the enemy object, dead ones included, which is why callers also
    /// check Health.
    /// </summary>
    static EnemyAi[] Enemies() { return GameObject.Find("enemy").GetComponentsInChildren<EnemyAi>(); }
    static float Health(EnemyAi e) { return (float)typeof(EnemyAi).GetField("m_health", Own).GetValue(e); }
    static AttackLockEffect Marker(EnemyAi e) { return (AttackLockEffect)typeof(EnemyAi).GetField("mlockeffect", Own).GetValue(e); }
    static string Sprite(AttackLockEffect m) { return m.GetComponent<UnityEngine.UI.Image>().sprite.name; }
    /// <summary>
    /// True only when the marker has an AudioSource that is playing the named clip.
    /// </summary>
    static bool Sounds(AttackLockEffect m, string clip) { AudioSource s = m.GetComponent<AudioSource>(); return s != null && s.isPlaying && s.clip.name == clip; }
    /// <summary>
    /// Collects every Transform found with exactly this name; the tests use it to count rockets and
    /// flares by the names they are given.
    /// </summary>
    static GameObject[] Named(string name) { return Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ToArray(); }
    static string Label(string path) { return GameRun.Text(Play + "/" + path); }
    /// <summary>
    /// The Label child is reached through transform.Find, and the tests check its activeSelf to see
    /// whether the alert is showing.
    /// </summary>
    static GameObject Alert { get { return GameObject.Find(Play + "/Alert").transform.Find("Label").gameObject; } }
    static UISprite Cooldown(string button) { return GameObject.Find(Play + "/fire/" + button).transform.Find("Cooldown").GetComponent<UISprite>(); }

    /// <summary>
    /// Runs frames until done() holds or limit seconds of game time pass, then asserts, so a
    /// timeout fails with the limit in the message.
    /// </summary>
    static void RunUntil(System.Func<bool> done, float limit)
    {
        float end = Time.time + limit;
        while (!done() && Time.time < end) Engine.Frame();
        Assert.True(done(), "not within " + limit + " s");
    }

    // Frames with the enemy held `ahead` units in front of the player, in the middle of the view.
    static void Hold(EnemyAi e, float ahead, float seconds)
    {
        // Steps 0.02 per frame, so seconds become frames: 3 gives about 150. The enemy is moved
        // back in front of the camera before every frame, so its own flying cannot pull it out of
        // place.
        for (float t = 0; t < seconds; t += 0.02f)
        {
            e.transform.position = WW2.position + Camera.main.transform.forward * ahead;
            Engine.Frame();
        }
    }

    // An enemy rocket as an enemy's salvo makes it, `behind` units behind the player and homing on it.
    static GameObject EnemyRocket(float behind)
    {
        GameObject r = AssetManager.Instantiate("Prefab/Player/BulletRocket");
        // The name is set before Attack, so Named("EnemyRocket") and the game's lookups by that
        // name find it.
        r.name = "EnemyRocket";
        r.transform.position = WW2.position - WW2.forward * behind;
        r.transform.rotation = WW2.rotation;
        r.GetComponent<MoverMissile>().Attack(PlayerPlane, false);
        return r;
    }

    [Fact]
    public void LockOnThenTheMissileButtonAndKeyDShootTheLockedEnemyDown()
    {
        StartFlying(1);
        Engine.Run(3.5f);
        Assert.Equal("2", Label("Missile"));
        GameRun.Press(Play + "/Lock", true);   // turns toward the nearest enemy
        // Fails if no enemy is locked within 10 s of holding Lock.
        RunUntil(() => NewEnemy.mEnemyLock.Count > 0, 10f);
        EnemyAi e = NewEnemy.mEnemyLock[0].GetComponent<EnemyAi>();
        AttackLockEffect mark = Marker(e);
        Assert.True(Sounds(mark, "lockit01"), "lock sound");
        Assert.Equal("lock_close", Sprite(mark));
        Assert.Equal(1f, mark.transform.Find("Ring").GetComponent<UnityEngine.UI.Image>().color.a);
        int shown = int.Parse(mark.transform.Find("Distance").GetComponent<UnityEngine.UI.Text>().text);
        // The distance shown on the marker must lie inside the lock band.
        Assert.InRange(shown, ConstantData.mRocketLockMinDistance, ConstantData.mRocketLockMaxDistance);
        Engine.Frame();
        Assert.True(GameRun.Find(Play + "/Missile").GetComponent<TweenAlpha>().enabled, "missile count blinks");

        // The click fires the first of the two missiles and key D fires the second: the label goes
        // 2, 1, 0.
        GameRun.Click(Play + "/fire/Missile");
        Assert.Equal("1", Label("Missile"));
        Assert.Single(Named("PlayerRocket"));
        GameRun.Key(KeyCode.D);
        Assert.Equal("0", Label("Missile"));
        Assert.True(Cooldown("Missile").gameObject.activeSelf);
        Assert.InRange(Cooldown("Missile").fillAmount, 0.98f, 1f);   // 1 - time since the first launch / 8

        RunUntil(() => e == null || Health(e) <= 0, 10f);   // 2 x Damage 20 x 5 on 200
        // The enemy counter reads 1/3 after the kill.
        Assert.Equal("1/3", Label("Enemy"));
        Assert.Empty(Named("PlayerRocket"));
        GameRun.Press(Play + "/Lock", false);
    }

    [Fact]
    public void FlareButtonAndKeySLaunchFlaresOnTheirCoolDownAndEnemyRocketsTurnToThem()
    {
        StartFlying(1);
        Engine.Run(1f);
        // 800 units straight behind, homing on the plane; one frame later the alert reads WARNING.
        GameObject rocket = EnemyRocket(800);
        Engine.Frame();
        Assert.Equal("WARNING", Alert.GetComponent<UILabel>().text);

        GameRun.Press(Play + "/fire/Thermalmissile", true);
        // A single press launches all 3 flares at once, and each is also listed in the player's
        // flare list.
        Assert.Equal(3, Named("ThermalRocket").Length);   // ThermalMissileNum 3
        Assert.Equal(3, ThermalInducedMissile.mThermalMissileListPlayer.Count);
        Engine.Frame();
        Assert.False(Alert.activeSelf);   // the rocket turned away to a flare
        GameRun.Press(Play + "/fire/Thermalmissile", false);
        // Right after launch the cooldown is nearly full, at 1 minus the elapsed part of the 12 s
        // reload.
        Assert.InRange(Cooldown("Thermalmissile").fillAmount, 0.99f, 1f);
        Engine.Run(3f);
        Assert.True(rocket == null, "blew up on the flare");
        Assert.Empty(Named("ThermalRocket"));   // burnt out
        // The player took no damage, since the rocket went off on a flare.
        Assert.Equal(1000f, Hit.m_Health);

        GameRun.Key(KeyCode.S);   // still cooling down: nothing
        Assert.Empty(Named("ThermalRocket"));
        RunUntil(() => Cooldown("Thermalmissile").fillAmount == 0, 10f);
        // Flares were launched at time 1, so the cooldown empties at 13, with 0.2 s slack.
        Assert.InRange(Time.time, 1f + 12f, 1f + 12.2f);   // ThermalMissileReload 12
        GameRun.Key(KeyCode.S);
        Assert.Equal(3, Named("ThermalRocket").Length);
    }

    [Fact]
    public void EnemiesFireFlaresAndRocketSalvosPerTheWaveDataAndRocketsWarnThenHurt()
    {
        StartFlying(11);   // waves of level 11: MissileNum 1 (salvos of 2), 3 flares at 25 %
        Engine.Run(3.5f);
        // Missiles at a locked enemy: now and then it answers one within 1600 with 3 flares.
        EnemyAi e = null;
        // Each turn picks a live enemy, holds it 1000 ahead for one step and fires with D only
        // when it is locked and no player missile is already in flight. The loop ends when enemy
        // flares appear or at 60 s.
        while (Named("ThermalRocketEnemy").Length == 0 && Time.time < 60f)
        {
            if (e == null || Health(e) <= 0) e = Enemies().First(x => Health(x) > 0);
            Hold(e, 1000, 0.02f);
            if (NewEnemy.mEnemyLock.Contains(e.gameObject) && Named("PlayerRocket").Length == 0) GameRun.Key(KeyCode.D);
        }
        Assert.Equal(3, Named("ThermalRocketEnemy").Length);
        // mEnemyThermissile maps each enemy object to its flares. The total matches the 3 on
        // screen and falls to 0 once they burn out.
        Assert.Equal(3, EnemyAi.mEnemyThermissile.Values.Sum(f => f.Count));
        Engine.Run(3f);
        Assert.Empty(Named("ThermalRocketEnemy"));   // burnt out
        Assert.Equal(0, EnemyAi.mEnemyThermissile.Values.Sum(f => f.Count));

        RunUntil(() => Named("EnemyRocket").Length > 0, 80f);
        Engine.Run(0.1f);
        // One salvo is 2 rockets, counted 0.1 s after the first one appears.
        Assert.Equal(2, Named("EnemyRocket").Length);
        Assert.Equal("WARNING", Alert.GetComponent<UILabel>().text);
        float before = Hit.m_Health;
        RunUntil(() => Alert.GetComponent<UILabel>().text == "DANGER", 20f);
        float nearest = Named("EnemyRocket").Min(r => Vector3.Distance(r.transform.position, PlayerPlane.transform.position));
        // DANGER starts once the nearest rocket is within the danger distance; the lower bound
        // allows up to 20 units of travel inside it by the frame the label changes.
        Assert.InRange(nearest, ConstantData.mEnemyMissileDangerDistance - 20f, ConstantData.mEnemyMissileDangerDistance);
        RunUntil(() => !Alert.activeSelf, 10f);
        Assert.True(Hit.m_Health < before, "rocket hits");
    }

    [Fact]
    public void LockTakesHalfASecondPlusLockTimeAndOnlyWithinTheLockBand()
    {
        StartFlying(1);
        Engine.Run(3.5f);
        EnemyAi e = Enemies()[0];
        AttackLockEffect mark = Marker(e);
        // Beyond the band the marker shows lock_far and inside its minimum it shows lock_close,
        // and neither distance locks.
        Hold(e, ConstantData.mRocketLockMaxDistance + 500, 3f);
        Assert.Equal("lock_far", Sprite(mark));
        Assert.DoesNotContain(e.gameObject, NewEnemy.mEnemyLock);
        Hold(e, ConstantData.mRocketLockMinDistance - 100, 3f);
        Assert.Equal("lock_close", Sprite(mark));
        Assert.DoesNotContain(e.gameObject, NewEnemy.mEnemyLock);

        // For plane 1 this is 0.5 + 1.5 = 2.0 s. Holding 1.94 s gives no lock yet, and 0.1 s more
        // (2.04 s) locks and starts lockit01.
        float wait = 0.5f + UIShopData.GetPlaneById(1).LockTime;
        Hold(e, 1000, wait - 0.06f);
        Assert.DoesNotContain(e.gameObject, NewEnemy.mEnemyLock);
        Assert.False(Sounds(mark, "lockit01"));
        Hold(e, 1000, 0.1f);
        Assert.Contains(e.gameObject, NewEnemy.mEnemyLock);
        Assert.True(Sounds(mark, "lockit01"));
        Hold(e, ConstantData.mRocketLockMaxDistance + 500, 0.1f);   // out of the band: the lock drops
        Assert.DoesNotContain(e.gameObject, NewEnemy.mEnemyLock);
        Assert.False(Sounds(mark, "lockit01"));
    }

    [Fact]
    public void AnEmptySlotReloadsItsReloadTimeAfterItsLaunch()
    {
        StartFlying(1);   // both slots loaded at time 0
        Engine.Run(9f);   // loaded longer than the reload time
        // With no lock, each press fires one slot straight ahead, so both rockets leave at about
        // time 9.
        GameRun.Key(KeyCode.D);
        GameRun.Key(KeyCode.D);
        Assert.Equal(2, Named("PlayerRocket").Length);   // no lock: straight ahead
        Assert.Equal("0", Label("Missile"));
        Assert.InRange(Cooldown("Missile").fillAmount, 0.98f, 1f);   // 1 - time since the first launch / 8
        // At about 7.8 s after launch the slots are still empty. At 8.1 s both are loaded again,
        // and the cooldown sprite is hidden.
        Engine.Run(7.8f);
        Assert.Equal("0", Label("Missile"));
        Engine.Run(0.3f);
        Assert.Equal("2", Label("Missile"));
        Assert.False(Cooldown("Missile").gameObject.activeSelf);
    }

    [Fact]
    public void FlaresDrawOnlyTheMissilesAimedAtTheirSide()
    {
        StartFlying(1);
        Engine.Run(3.5f);
        EnemyAi a = Enemies()[0], b = Enemies()[1];
        // a and b are 600 ahead and 200 apart sideways, and a's flare is put 150 from a toward b's
        // far side.
        a.transform.position = WW2.position + WW2.forward * 600;
        b.transform.position = WW2.position + WW2.forward * 600 + WW2.right * 200;
        // a flare of a's, as a's volley makes one (here 150 off a)
        GameObject flare = AssetManager.Instantiate("Prefab/Player/ThermalRocket");
        flare.name = "ThermalRocketEnemy";
        flare.transform.position = a.transform.position - WW2.right * 150;
        flare.GetComponent<ThermalInducedMissile>().SetEnemy(a.transform.forward, a.m_speed, a.gameObject);
        // Registering the flare under a is what makes missiles aimed at a turn to it, as a's own
        // volley would.
        EnemyAi.mEnemyThermissile[a.gameObject].Add(flare);
        GameObject.Find("Thermalmissile").GetComponent<ThermalMissileControl>().ThermalMissileShoot();   // the player's
        MoverMissile atA = Missile(a.gameObject), atB = Missile(b.gameObject);
        // Three targets: a missile at a, a missile at b, and an enemy rocket 300 behind the
        // player.
        GameObject rocket = EnemyRocket(300);
        float hpA = Health(a), hpB = Health(b);
        Engine.Run(2f);
        // All three are gone after 2 s. a lost no health and b was hit, so only missiles aimed at
        // a went to a's flare.
        Assert.True(atA == null && atB == null && rocket == null);
        Assert.Equal(hpA, Health(a));   // drawn to a's flare
        Assert.True(Health(b) < hpB, "b has no flares: hit");
        Assert.Equal(1000f, Hit.m_Health);   // the rocket went to the player's flare
    }

    // A player missile launched as MissilerControl launches one at a locked enemy.
    static MoverMissile Missile(GameObject target)
    {
        // Named PlayerRocket so that Named and the game's checks by name treat it as the player's
        // missile.
        GameObject m = new GameObject("PlayerRocket");
        m.transform.position = WW2.position + WW2.forward * 10;
        m.transform.rotation = Quaternion.LookRotation(target.transform.position - m.transform.position);
        // The trigger BoxCollider gives the missile a collider, with damage 100 per hit on the
        // target passed to Attack.
        m.AddComponent<BoxCollider>().isTrigger = true;
        MoverMissile mm = m.AddComponent<MoverMissile>();
        mm.SetDamage(100);
        mm.Attack(target, true);
        return mm;
    }
}
