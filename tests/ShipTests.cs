// Enemy ships: ships shelling the player, the torpedo/bomb, gun hits on ships, sinking and the win.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts level 1 in a chosen scenery, then moves the player's rig, spawns prefabs under
/// chosen names or calls game methods directly. It checks ship health, effects and windows as game
/// time passes.
/// </summary>
public class ShipTests
{
    const string Play = "UI Root/Camera/UI/UIPlayWindow";
    const string Destroyer = "Scene/ship/Destroyer";

    // Level 1 as the level window starts it, the scenery drawn being `scenery`; past the ready pause.
    static void StartIn(string scenery)
    {
        GameRun.ReadyFor(1);
        Application.LoadLevel("Classic");
        GameObject scene = Resources.Load("Prefab/Scene/" + scenery) as GameObject;
        // Both entries are the same prefab, so whichever entry is used for the level, the scenery
        // is `scenery`.
        GameRun.Find(Play).GetComponent<UIPlayWindow>().m_SceneList = new System.Collections.Generic.List<GameObject> { scene, scene };
        Engine.Frame();
        Engine.Frame();
        GameRun.Click("UI Root/Camera/UI/UIPauseWindow(Clone)/ReadyGo");
        Engine.Run(1.1f);   // the camera settles
    }

    static GameObject WW2 { get { return GameObject.Find("MoveParent/WW2"); } }
    static FlightOnHit Hit { get { return WW2.GetComponent<FlightOnHit>(); } }

    // Puts the rig so the plane is at `at`, heading +z, level.
    static void PlaneAt(Vector3 at)
    {
        Transform rig = GameObject.Find("MoveParent").transform;
        // The rotation is reset before the offset is measured because turning the rig moves WW2
        // with it. The offset then lands WW2 exactly on `at`.
        rig.rotation = Quaternion.identity;
        rig.position += at - WW2.transform.position;
    }

    static float Health(GameObject ship)
    {
        // m_health is private, so it is read by reflection from the ship's enemy component.
        return (float)typeof(enemy).GetField("m_health", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ship.GetComponent<enemy>());
    }

    static GameObject Shot(string prefab, string name, Vector3 at)
    {
        GameObject p = AssetManager.Instantiate(prefab, at);
        // The rename matters because ship damage is chosen by the projectile's name, not its
        // prefab. The same bullet prefab does damage as Playermuzzle or bullet_rocket but none as
        // PlayerRocket.
        p.name = name;
        return p;
    }

    [Fact]
    public void ShipsShellThePlayerWithinRangeAndHitsLowerItsHealth()
    {
        StartIn("Scene4");
        GameObject ship = GameRun.Find(Destroyer);
        Engine.Run(0.5f);
        Assert.Null(GameObject.Find("enemypaodan"));   // 2530 up and 1575 short: out of its 2000 range
        Assert.False(ship.transform.Find("Destroyer/L1/Fire").gameObject.activeSelf);

        // 300 up and 300 short puts the plane inside the 2000 range, so the gun's Fire effect
        // turns on.
        PlaneAt(ship.transform.position + new Vector3(0, 300, -300));
        Engine.Run(0.12f);   // one shot each 0.1 s
        GameRun.Find("enemypaodan");
        Assert.True(ship.transform.Find("Destroyer/L1/Fire").gameObject.activeSelf);
        while (!Debug.History.Contains("BeAttack") && Time.time < 8f) Engine.Frame();
        // The loop before this steps frame by frame, capped at 8 s of game time, until a BeAttack
        // line is logged.
        Assert.Contains("BeAttack", Debug.History);
        // Each BeAttack costs 6 health, so three hits leave 1000 - 18 = 982.
        Assert.Equal(1000f - 6f * Debug.History.Count(l => l == "BeAttack"), Hit.m_Health);   // Damage 40/10 x 1.0, 2 more a hit
    }

    [Fact]
    public void AnOrdinaryShipInViewShowsItsMarkerButNoBossBar()
    {
        StartIn("Scene4");
        GameObject ship = GameRun.Find(Destroyer);
        PlaneAt(ship.transform.position + new Vector3(0, 300, -1200));
        Engine.Run(0.2f);
        // Markers are children of Other. The check asks only for some active child with a
        // GUITexture, not one tied to this ship.
        Transform other = GameRun.Find("Other").transform;
        Assert.Contains(other.Cast<Transform>(), t => t.GetComponent<GUITexture>() && t.gameObject.activeSelf);   // its marker
        Assert.Null(other.Find("BossBlood"));   // IsBoss is not set on any ship of the scenery
    }

    [Fact]
    public void APlaneTheShipLaunchesStartsAtTheShip()
    {
        StartIn("Scene3");
        GameObject ship = GameRun.Find("Scene/ship/Carrier");
        // The launch is called directly rather than waited for. The plane must appear under Other
        // at the carrier's exact position.
        ship.GetComponent<enemy>().RefreshPlayerPlane();
        GameObject plane = GameRun.Find("Other/enemyplayerPlane");
        Assert.Equal(ship.transform.position, plane.transform.position);
    }

    static GameObject Child(GameObject ship, string prefix)
    {
        // Matches by name prefix, so any suffix on the child's name still counts. Returns null
        // when no child matches.
        foreach (Transform t in ship.transform) if (t.name.StartsWith(prefix)) return t.gameObject;
        return null;
    }

    [Fact]
    public void AimAndDropBombsThenATorpedoTheCountRefillsAndTheShipSmokesBurnsAndSinks()
    {
        StartIn("Scene4");
        GameObject ship = GameRun.Find(Destroyer);
        Vector3 at = ship.transform.position;
        // Scene4 holds two ships, the Destroyer and the Battleship.
        Assert.Equal(2, NewEnemy.m_shipList.Count);
        Assert.Equal(800f, Health(ship));   // Destroyer Armor 800 x level 1.0
        UISprite cool = GameRun.Find(Play).GetComponent<UIPlayWindow>().m_spfireTorpedo;

        // Two bomb runs of 350 each take the destroyer from 800 to 450 (below 480, 60 %) and then
        // to 100 (below 240, 30 %). So fire shows only after the second run.
        for (int drop = 1; drop <= 2; drop++)
        {
            // From 300 up and 110 short, the aim ring must land within 60 units of the ship along
            // z.
            PlaneAt(at + new Vector3(0, 300, -110));
            GameRun.Click(Play + "/fire/Torpedo");   // aim view: the ring marks where the bomb lands
            Engine.Frame();
            Transform ring = GameObject.Find("MoveParent/Quan").transform;
            Assert.True(ring.renderer.enabled);
            Assert.InRange(ring.position.z - at.z, -60f, 60f);
            // Pressing Drop spends the single bomb at once, so the count reads 0 while the button
            // is still held.
            GameRun.Press(Play + "/PlanFinish/Drop", true);
            Assert.Equal("0", GameRun.Text(Play + "/Torpedo"));
            GameRun.Find("bullet_rocket").GetComponent<zhadan>();
            GameRun.Press(Play + "/PlanFinish/Drop", false);
            Assert.Null(GameObject.Find(Play + "/PlanFinish"));
            GameRun.Click(Play + "/fire/Torpedo");
            // After the drop, the cooldown sprite is almost full and the overlay stops Drop from
            // taking a press.
            Assert.True(cool.fillAmount > 0.9f);
            Assert.False(UICamera.Press(GameRun.Find(Play + "/PlanFinish/Drop"), true), "reloading: the overlay covers it");
            GameRun.Click(Play + "/fire/Torpedo");
            float t0 = Time.time;
            while (Health(ship) == (drop == 1 ? 800f : 450f) && Time.time < t0 + 3f) Engine.Frame();
            // The wait before this allows 3 s for health to leave this run's starting value.
            Assert.Equal(drop == 1 ? 450f : 100f, Health(ship));   // 350 a bomb
            Assert.NotNull(GameObject.Find("ByPlaneAttackBig(Clone)"));
            // Below 60 % it smokes, below 30 % it burns as well.
            Assert.NotNull(Child(ship, "PreShipSmoke"));
            Assert.Equal(drop == 2, Child(ship, "PreShipFire") != null);
            while (GameRun.Text(Play + "/Torpedo") == "0" && Time.time < t0 + 10f) Engine.Frame();
            // t0 is taken just after the last Torpedo click, and the loop waits for the count to
            // leave "0". The 5.9-6.2 s window allows for frame steps.
            Assert.InRange(Time.time - t0, 5.9f, 6.2f);   // Sparrow Reload 6 s
            Assert.Equal(0f, cool.fillAmount, 2);
        }

        // Low over the sea it runs a torpedo on the surface instead.
        PlaneAt(at + new Vector3(0, 55, -300));
        GameRun.Click(Play + "/fire/Torpedo");
        GameRun.Press(Play + "/PlanFinish/Drop", true);
        GameRun.Press(Play + "/PlanFinish/Drop", false);
        GameRun.Find("playerpaodan").GetComponent<paodan>();
        while (Health(ship) > 0 && Time.time < 30f) Engine.Frame();
        // One torpedo hit of 350 takes health from 100 to -250, so health is not held at 0.
        Assert.Equal(-250f, Health(ship));
        // One more frame lets the sinking take effect: the flag is removed, the ship leaves
        // m_shipList and a ShipBoom child appears.
        Engine.Frame();
        Assert.Null(ship.transform.Find("Flag"));
        Assert.Single(NewEnemy.m_shipList);
        Assert.NotNull(Child(ship, "ShipBoom"));
        Engine.Run(1f);
        Assert.True(ship.transform.position.y < at.y - 5f, "sinking");
        // Sinking a ship does not kill the player.
        Assert.False(Hit.m_dead);
        Engine.Run(15f);
        // Unity's overloaded equality makes a destroyed object compare equal to null. So this
        // checks the ship was destroyed within 16 s of sinking.
        Assert.True(ship == null, "gone 15 s after sinking");
        Assert.Null(GameObject.Find(Destroyer));
        GameRun.Find("Scene/ship/Battleship");
    }

    [Fact]
    public void GunHitsOnAShipDamageIt()
    {
        StartIn("Scene4");
        GameObject ship = GameRun.Find(Destroyer);
        PlaneAt(ship.transform.position + new Vector3(0, 10, -300));
        GameRun.Press(Play + "/fire/Gun", true);
        Engine.Run(1f);
        GameRun.Press(Play + "/fire/Gun", false);
        float lost = 800f - Health(ship);
        Assert.InRange(lost, 100f, 300f);
        Assert.Equal(0f, lost % 20f);   // Playermuzzle: its Damage 20 a hit
        Assert.NotNull(GameObject.Find("ByPlaneAttackBig(Clone)"));
    }

    [Fact]
    public void ShipDamageByProjectileNameAndSmokeAndFireThresholds()
    {
        StartIn("Scene4");
        GameObject ship = GameRun.Find(Destroyer);
        // Every shot spawns at this one point, 10 units above the ship's origin.
        Vector3 at = ship.transform.position + new Vector3(0, 10, 0);
        float hp = 800f;
        // name, prefab, damage set on it, damage taken
        object[][] kinds = {
            new object[] { "playerplanepaodan", "Prefab/Player/Torpedo", 0f, 5f },   // fixed 5
            new object[] { "Playermuzzle", "AirStrike/Prefabs/Weapons/bullet_normal", 20f, 20f },
            new object[] { "bullet_rocket", "AirStrike/Prefabs/Weapons/bullet_normal", 50f, 50f },   // a rocket: its Damage
            new object[] { "bullet_rocket", "Prefab/Player/Bomb", 30f, 30f },   // a bomb: zhadan's own damage
            new object[] { "playerpaodan", "Prefab/Player/Torpedo", 100f, 100f },   // paodan's damage
            new object[] { "PlayerRocket", "AirStrike/Prefabs/Weapons/bullet_normal", 50f, 0f } };   // not a ship's concern
        foreach (object[] k in kinds)
        {
            GameObject p = Shot((string)k[1], (string)k[0], at);
            float dmg = (float)k[2];
            // Each projectile type keeps its damage in a different place: paodan through SetDamge,
            // zhadan in mDamge, and the rest in the Damage component.
            if (p.GetComponent<paodan>()) p.GetComponent<paodan>().SetDamge((int)dmg);
            else if (p.GetComponent<zhadan>()) p.GetComponent<zhadan>().mDamge = dmg;
            else p.GetComponent<Damage>().Damage = dmg;
            Engine.Frame();
            // Running total: 800 - 5 - 20 - 50 - 30 - 100 - 0 = 595.
            hp -= (float)k[3];
            Assert.Equal(hp, Health(ship));
            // A projectile is destroyed exactly when it did damage, so the PlayerRocket-named
            // bullet stays.
            Assert.Equal((float)k[3] > 0, p == null);
        }
        Assert.Equal("Hull", GameObject.Find("MoveParent").GetComponent<Move>().m_TorpedoTarget.name);   // the bomb's hit
        Assert.Null(Child(ship, "PreShipSmoke"));   // 595: above 60 %

        // Below 60 % of 800 it smokes, below 30 % it burns too: 479 smokes, 241 still only smokes, 6 burns.
        foreach (int[] h in new[] { new[] { 116, 1, 0 }, new[] { 238, 1, 0 }, new[] { 235, 1, 1 }, new[] { 1, 1, 1 } })
        {
            Shot("Prefab/Player/Torpedo", "playerpaodan", at).GetComponent<paodan>().SetDamge(h[0]);
            Engine.Frame();
            Assert.Equal(h[1] == 1, Child(ship, "PreShipSmoke") != null);
            Assert.Equal(h[2] == 1, Child(ship, "PreShipFire") != null);
        }
        // 595 - 116 - 238 - 235 - 1 leaves 5, and the next 5-point torpedo brings health to 0.
        Assert.Equal(5f, Health(ship));
        Assert.False(ship.GetComponent<enemy>().GetDeath());
        Shot("Prefab/Player/Torpedo", "playerpaodan", at).GetComponent<paodan>().SetDamge(5);
        Engine.Frame();
        Assert.True(ship.GetComponent<enemy>().GetDeath());   // below 1: sinks
    }

    static void SinkShip(string name)
    {
        // 99999 damage under the name playerpaodan sinks either ship in one hit.
        Shot("Prefab/Player/Torpedo", "playerpaodan", GameRun.Find("Scene/ship/" + name).transform.position + new Vector3(0, 10, 0))
            .GetComponent<paodan>().SetDamge(99999);
        Engine.Frame();
    }

    [Theory]
    [InlineData("Scene1")]
    [InlineData("Scene4")]
    public void TheWinNeedsThePlanesDownAndEveryShipSunk(string scenery)
    {
        StartIn(scenery);
        Engine.Run(2f);
        // The level 1 wave has three planes, and DeathEx kills each one directly.
        EnemyAi[] planes = GameObject.Find("enemy").GetComponentsInChildren<EnemyAi>();
        Assert.Equal(3, planes.Length);
        foreach (EnemyAi e in planes) e.DeathEx();
        Engine.Frame();
        const string Win = "UI Root/Camera/UI/UIWinWindow(Clone)";
        // Scene1 has no ships, so downing the planes alone brings up the win window, with no ship
        // count.
        if (scenery == "Scene1")
        {
            Assert.Empty(NewEnemy.m_shipList);   // no ships: the planes alone win
            GameRun.Find(Win + "/Kill");
            Assert.Null(GameObject.Find(Win + "/ShipNum"));
            return;
        }
        // In Scene4 the win waits until the ship list is empty, checked after each of the two
        // sinkings.
        Assert.Null(GameObject.Find(Win));
        SinkShip("Destroyer");
        Assert.Single(NewEnemy.m_shipList);
        Assert.Null(GameObject.Find(Win));
        SinkShip("Battleship");
        Assert.Empty(NewEnemy.m_shipList);
        Engine.Frame();
        // The win window counts both ships, and the play window shows all three planes down.
        Assert.Equal("2", GameRun.Text(Win + "/ShipNum"));
        Assert.Equal("3/3", GameRun.Text(Play + "/Enemy"));
    }

    // Enemy planes: the level 1 wave of 3, a salvo being 2 rockets (MissileNum 1).
    static EnemyAi[] Planes()
    {
        StartIn("Scene1");
        Engine.Run(2f);
        return GameObject.Find("enemy").GetComponentsInChildren<EnemyAi>();
    }

    [Fact]
    public void WithNoCanvasTheFirstPlaneMakesOneAndEveryLockMarkerIsOnIt()
    {
        StartIn("Scene1");
        // Canvas is destroyed before the wave spawns, so one new Canvas must be made and hold all
        // three lock markers.
        Object.Destroy(GameRun.Find("Canvas"));
        Engine.Run(2f);
        Assert.Equal(3, GameObject.Find("enemy").GetComponentsInChildren<EnemyAi>().Length);
        Assert.Equal(3, GameRun.Find("Canvas").transform.Cast<Transform>().Count(t => t.name == "Image(Clone)"));
    }

    [Fact]
    public void ARocketSalvoWithPodsGoneFiresFromThoseLeftOrEnds()
    {
        EnemyAi[] planes = Planes();
        // Plane 0 loses both pods, plane 1 keeps only P1 and plane 2 keeps both.
        Object.Destroy(planes[0].transform.Find("Sparrow/P1").gameObject);   // no pod left
        Object.Destroy(planes[0].transform.Find("Sparrow/P2").gameObject);
        Object.Destroy(planes[1].transform.Find("Sparrow/P2").gameObject);   // one pod left
        Engine.Frame();
        // SingleMissileShoot is called every physics step so a whole salvo fits in the 0.2 s run.
        foreach (EnemyAi e in planes) e.InvokeRepeating("SingleMissileShoot", Time.fixedDeltaTime, Time.fixedDeltaTime);
        Engine.Run(0.2f);
        FieldInfo shot = typeof(EnemyAi).GetField("mCurrentPaoShootNum", BindingFlags.NonPublic | BindingFlags.Instance);
        // The no-pod plane ends at 0 shots, and one pod is enough to fire both rockets. Every
        // plane then stops its repeating call.
        Assert.Equal(new object[] { 0, 2, 2 }, planes.Select(e => shot.GetValue(e)).ToArray());
        Assert.DoesNotContain(planes, e => e.IsInvoking("SingleMissileShoot"));
    }
}
