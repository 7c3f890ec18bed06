// Hangar shop: UIShopWindow opened from the menu's shop button.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test boots to the menu, opens the shop and clicks its widgets by path. It checks labels,
/// sprites, saved PlayerPrefs values and the plane models under PlaneList.
/// </summary>
public class ShopTests
{
    const string Menu = "UI Root/Camera/UI/UIMenuWindow(Clone)";
    const string W = "UI Root/Camera/UI/UIShopWindow(Clone)";
    const string Grid = W + "/Bottom/List/Grid";

    // Boot, let the menu start, save progress up to `finished` levels, then open the shop.
    static void OpenShop(int finished = 0)
    {
        GameRun.Boot();
        Engine.Frame();
        // Each finished level is saved as 3 and the next as 0. OpenShop(8) reaches the
        // Stage:1-Mission:8 that plane 2 waits for.
        for (int i = 1; i <= finished; i++) PlayerPrefs.SetInt("Level" + i, 3);
        if (finished > 0) PlayerPrefs.SetInt("Level" + (finished + 1), 0);
        GameRun.Click(Menu + "/Left/Shop");
        Engine.Run(1f);
    }

    // Clicks a plane item and waits until the swap is over and clicks count again.
    static void Pick(string id)
    {
        GameRun.Click(Grid + "/" + id);
        // 1.1 s is past the span in which grid clicks are dropped; a click 0.5 s in is ignored.
        Engine.Run(1.1f);
    }

    static bool Active(string path) { return GameObject.Find(path) != null; }

    static UISprite Bg(int row) { return GameRun.Find(W + "/Upgrade/" + row + "/Bg").GetComponent<UISprite>(); }

    [Fact]
    public void OpenListsPlanesInIdOrderAndShowsTheBattleShip()
    {
        OpenShop();
        Transform grid = GameRun.Find(Grid).transform;
        Assert.Equal(11, grid.childCount);  // the hidden template and planes 1-10
        // Children 1 to 10 are named by zero-padded id, so plane 1 is "001".
        for (int id = 1; id <= 10; id++) Assert.Equal(id.ToString("000"), grid.GetChild(id).name);
        Assert.Equal("Swift", GameRun.Text(Grid + "/002/Name"));
        Assert.Equal("2000", GameRun.Text(Grid + "/002/money"));
        Assert.Equal("Stage:1-Mission:8", GameRun.Text(Grid + "/002/unlock"));
        Assert.Equal("Stage:4-Mission:12", GameRun.Text(Grid + "/010/unlock"));
        // At a fresh start plane 2's lock sprite is opaque, while plane 1's is hidden and plane 1
        // has no unlock text.
        Assert.Equal(1f, GameRun.Find(Grid + "/002/lock").GetComponent<UISprite>().alpha);
        Assert.Equal("", GameRun.Text(Grid + "/001/unlock"));
        Assert.Equal(0f, GameRun.Find(Grid + "/001/lock").GetComponent<UISprite>().alpha);
        Assert.NotNull(GameRun.Find(Grid + "/001/Texture").GetComponent<UITexture>().mainTexture);
        Assert.True(GameRun.Find(Grid + "/001").GetComponent<UIToggle>().value);
        Assert.False(GameRun.Find(Grid + "/002").GetComponent<UIToggle>().value);
        // Plane 1: stats, levels, prices; owned and unlocked, so battle shown, buy hidden.
        Assert.Equal("Sparrow", GameRun.Text(W + "/Info/Name"));
        Assert.Equal("×60", GameRun.Text(W + "/Info/Bullet"));
        // Rows 1-4 are the ArmorLevel, SpeedLevel, DamageLevel and ReloadLevel items used further
        // down, shown at level 0.
        Assert.Equal(new[] { "1000", "200", "20", "6.0s" }, new[] { GameRun.Text(W + "/Upgrade/1/Value"),
            GameRun.Text(W + "/Upgrade/2/Value"), GameRun.Text(W + "/Upgrade/3/Value"), GameRun.Text(W + "/Upgrade/4/Value") });
        Assert.Equal("LV0", GameRun.Text(W + "/Upgrade/3/Level"));
        Assert.Equal("150", GameRun.Text(W + "/Upgrade/2/Price"));
        Assert.False(Active(W + "/Upgrade/1/Bg"));
        Assert.Equal(0.5f, GameRun.Find(W + "/Upgrade/4/Slider").GetComponent<UISlider>().value);
        // A fresh save starts with 0 coins.
        Assert.Equal("0", GameRun.Text(W + "/Top/Money"));
        Assert.True(Active(W + "/Bottom/Battle"));
        Assert.False(Active(W + "/Bottom/Buy"));
        Assert.Equal("select", GameRun.Find("MoveParent/FlightCamera").GetComponent<AudioSource>().clip.name);
        Assert.Null(GameObject.Find(Menu));
        // The scroll arrows move the list by one step each way.
        float x = GameRun.Find(W + "/Bottom/List").transform.localPosition.x;
        GameRun.Click(W + "/ArrowRight");
        // ArrowRight shifts the list 170 to the left, and ArrowLeft undoes it.
        Assert.Equal(x - 170f, GameRun.Find(W + "/Bottom/List").transform.localPosition.x, 3);
        GameRun.Click(W + "/ArrowLeft");
        Assert.Equal(x, GameRun.Find(W + "/Bottom/List").transform.localPosition.x, 3);
    }

    [Fact]
    public void OpenSelectsTheSavedBattleShip()
    {
        GameRun.Boot();
        Engine.Frame();
        // After F3 the shop must open with plane 3 selected and its Kestrel model under
        // PlaneList/3.
        GameRun.Key(KeyCode.F3);
        GameRun.Click(Menu + "/Left/Shop");
        Engine.Run(1f);
        Assert.True(GameRun.Find(Grid + "/003").GetComponent<UIToggle>().value);
        Assert.Equal("Kestrel", GameRun.Text(W + "/Info/Name"));
        Assert.NotNull(GameObject.Find("PlaneList/3/target/Kestrel"));
    }

    [Fact]
    public void PickingSwapsTheModelAfterTheShakeAndIgnoresClicksMeanwhile()
    {
        OpenShop();
        // The plane on display is taken to be the one whose local y is below 100.
        Transform shown = null;
        foreach (Transform t in GameRun.Find("PlaneList").transform)
            if (t.localPosition.y < 100f) shown = t;
        Transform camera = Camera.main.transform;
        Vector3 before = camera.position;
        GameRun.Click(Grid + "/002");
        Engine.Run(0.5f);
        // Half a second in, the info still names the old plane, and the click on 003 that follows
        // is dropped.
        Assert.Equal("Sparrow", GameRun.Text(W + "/Info/Name"));
        GameRun.Click(Grid + "/003");  // during the swap: ignored
        Engine.Run(0.4f);
        // 0.9 s in, the info names plane 2 with its armor of 1400, so the click on 003 had no
        // effect.
        Assert.Equal("Swift", GameRun.Text(W + "/Info/Name"));
        Assert.Equal("1400", GameRun.Text(W + "/Upgrade/1/Value"));
        // The old plane flies off along -x; the new one slides in to the centre.
        Assert.NotNull(shown.GetComponent<MoveForward>());
        Assert.True(shown.localPosition.x < -100f);
        Engine.Run(0.7f);
        // By 1.6 s the new model sits at PlaneList/2's origin.
        Assert.Equal(0f, GameRun.Find("PlaneList/2").transform.localPosition.magnitude, 3);
        // Shake over: pitch back to 49; the camera orbits PlaneList at the same distance.
        Assert.Equal(49f, camera.localEulerAngles.x, 1);
        Assert.NotEqual(before, camera.position);
        Vector3 centre = GameRun.Find("PlaneList").transform.position;
        // The camera has moved but kept its distance from PlaneList, so it orbits rather than
        // zooms.
        Assert.Equal(Vector3.Distance(before, centre), Vector3.Distance(camera.position, centre), 1);
        Pick("003");
        Assert.Equal("Kestrel", GameRun.Text(W + "/Info/Name"));
    }

    [Fact]
    public void WithNoBattlePlaneSavedEveryPickStillSwapsTheModel()
    {
        GameRun.Boot();
        Engine.Frame();
        // With BattleShip 0, no plane is named, yet each pick must still swap the model.
        PlayerPrefs.SetInt("BattleShip", 0);
        Engine.ThrowExceptions = false;  // as in Unity: opening logs plane 0's missing row, no model is shown
        GameRun.Click(Menu + "/Left/Shop");
        Engine.Run(1f);
        Pick("002");
        Assert.Equal("Swift", GameRun.Text(W + "/Info/Name"));
        Pick("003");
        Assert.Equal("Kestrel", GameRun.Text(W + "/Info/Name"));
    }

    [Fact]
    public void LockedPlaneHidesBuyAndBattleAndGreysTheUpgrades()
    {
        OpenShop();
        Pick("002");
        // At a fresh start plane 2 is locked: neither Buy nor Battle shows, and every upgrade row
        // has the update background.
        Assert.False(Active(W + "/Bottom/Buy"));
        Assert.False(Active(W + "/Bottom/Battle"));
        for (int row = 1; row <= 4; row++) Assert.Equal("update", Bg(row).spriteName);
    }

    [Fact]
    public void BuyIsRefusedWithoutCoinsAndPaidWithThem()
    {
        // Eight finished levels unlock plane 2, so Battle shows. Buy with 0 coins is refused and
        // stays visible.
        OpenShop(8);
        Pick("002");
        Assert.True(Active(W + "/Bottom/Battle"));
        GameRun.Click(W + "/Bottom/Buy");
        Assert.True(Active(W + "/Bottom/Buy"));
        Assert.Equal(0, PlayerPrefs.GetInt("2"));
        // Space gives 10000 coins, as the money label shows, and buying plane 2 then costs 2000.
        GameRun.Key(KeyCode.Space);
        Assert.Equal("10000", GameRun.Text(W + "/Top/Money"));
        GameRun.Click(W + "/Bottom/Buy");
        Assert.Equal(1, PlayerPrefs.GetInt("2"));
        Assert.Equal(8000, UIShopData.Money);
        Assert.Equal("8000", GameRun.Text(W + "/Top/Money"));
        Assert.False(Active(W + "/Bottom/Buy"));
    }

    [Fact]
    public void UnboughtPlaneGreysTheUpgradesAndTheirButtonsTakeNoClick()
    {
        OpenShop(8);
        UIShopData.Money = 10000;
        Pick("002");
        for (int row = 1; row <= 4; row++)
        {
            Assert.Equal("update", Bg(row).spriteName);
            // An unbought plane's upgrade buttons ignore clicks even with 10000 coins.
            Assert.False(UICamera.Click(GameRun.Find(W + "/Upgrade/" + row + "/bt")));
        }
        Assert.Equal(0, PlayerPrefs.GetInt("ArmorLevel"));
    }

    [Fact]
    public void UpgradeIsRefusedWithoutCoinsThenPaidUntilTheNextStepIsLocked()
    {
        OpenShop();
        // With 0 coins the first click changes nothing.
        GameRun.Click(W + "/Upgrade/1/bt");
        Assert.Equal("LV0", GameRun.Text(W + "/Upgrade/1/Level"));
        GameRun.Key(KeyCode.Space);
        string[] keys = { "ArmorLevel", "SpeedLevel", "DamageLevel", "ReloadLevel" };
        for (int row = 1; row <= 4; row++)
        {
            GameRun.Click(W + "/Upgrade/" + row + "/bt");
            Assert.Equal(1, PlayerPrefs.GetInt(keys[row - 1]));
            Assert.Equal("LV1", GameRun.Text(W + "/Upgrade/" + row + "/Level"));
            Assert.NotNull(GameObject.Find(W + "/Upgrade/" + row + "/Hint(Clone)"));
        }
        // Level 1 on the four rows costs 200, 150, 250 and 200, 800 in all.
        Assert.Equal(10000 - 200 - 150 - 250 - 200, UIShopData.Money);
        Assert.Equal((10000 - 800).ToString(), GameRun.Text(W + "/Top/Money"));
        // Armor shows its base 1000 and the 49 gained apart, and reload shows 6.0s with 0.1s taken
        // off.
        Assert.Equal("1000 + 49", GameRun.Text(W + "/Upgrade/1/Value"));
        Assert.Equal("6.0s - 0.1s", GameRun.Text(W + "/Upgrade/4/Value"));
        Assert.Equal("400", GameRun.Text(W + "/Upgrade/1/Price"));
        // Step 2 opens at level 4: greyed, and the button takes no click.
        Assert.Equal("update", Bg(1).spriteName);
        Assert.False(UICamera.Click(GameRun.Find(W + "/Upgrade/1/bt")));
        // The hint each upgrade spawned is gone after 1.1 s.
        Engine.Run(1.1f);
        Assert.Null(GameObject.Find(W + "/Upgrade/1/Hint(Clone)"));
    }

    [Fact]
    public void LastStepShowsMaxAndDisablesTheButton()
    {
        GameRun.Boot();
        PlayerPrefs.SetInt("ArmorLevel", 19);
        UIShopData.Money = 5000;
        // 79 finished levels open the step that needs level 76. ArmorLevel 19 to 20 then costs
        // 4000 of the 5000.
        for (int i = 1; i <= 79; i++) PlayerPrefs.SetInt("Level" + i, 1);
        PlayerPrefs.SetInt("Level80", 0);
        Engine.Frame();
        GameRun.Click(Menu + "/Left/Shop");
        Engine.Run(1f);
        GameRun.Click(W + "/Upgrade/1/bt");
        Assert.Equal("LV20", GameRun.Text(W + "/Upgrade/1/Level"));
        Assert.Equal("MAX", GameRun.Text(W + "/Upgrade/1/Price"));
        // Level 20 opens at "level 100", so the locked background covers the MAX one.
        Assert.True(Active(W + "/Upgrade/1/Bg"));
        Assert.False(GameRun.Find(W + "/Upgrade/1/bt").GetComponent<Collider>().enabled);
        Assert.Equal(1000, UIShopData.Money);
    }

    [Fact]
    public void ChoosingForBattleSavesThePlaneAndOpensLevelSelect()
    {
        OpenShop(8);
        PlayerPrefs.SetInt("2", 1);
        Pick("002");
        GameRun.Click(W + "/Bottom/Battle");
        // Battle saves plane 2 under BattleShip and hides itself at once.
        Assert.Equal(2, PlayerPrefs.GetInt("BattleShip"));
        Assert.False(Active(W + "/Bottom/Battle"));
        Engine.Run(1.1f);
        // MainCameraMove glides the orbiting camera back toward CameraP2 (yaw 0).
        float yaw = Camera.main.transform.eulerAngles.y;
        Assert.True(yaw < 5f || yaw > 355f, "yaw " + yaw);
        Engine.Run(0.2f);
        // By 1.3 s the shop is closed and the level window is open.
        Assert.Null(GameObject.Find(W));
        Assert.NotNull(GameObject.Find("UI Root/Camera/UI/UILevelWindow(Clone)"));
    }

    [Fact]
    public void BackReturnsToTheMenuAndClearsThePlanes()
    {
        OpenShop();
        GameRun.Click(W + "/Back");
        Engine.Run(1.3f);
        Assert.Null(GameObject.Find(W));
        Assert.NotNull(GameObject.Find(Menu));
        // Back empties PlaneList within 1.3 s as the menu returns.
        Assert.Equal(0, GameRun.Find("PlaneList").transform.childCount);
    }
}
