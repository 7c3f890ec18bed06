// Shop data rules: UIShopData over the real database, coins and levels in PlayerPrefs.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from a fresh save and an initialised UIShopData and sets Money directly. Levels
/// and ownership are read back through UIShopData or PlayerPrefs.
/// </summary>
public class ShopDataTests
{
    static void Fresh()
    {
        GameRun.Fresh();
        UIShopData.Init();
    }

    [Fact]
    public void BuyingIsRefusedWithoutCoinsAndPaidWithThem()
    {
        Fresh();
        // Plane 2 costs 2000: 1999 is refused with nothing changed, while 2500 leaves 500 and
        // saves 1 under the key "2".
        UIShopData.Money = 1999;
        Assert.False(UIShopData.BuyShip(2));
        Assert.Equal(1999, UIShopData.Money);
        Assert.Equal(0, PlayerPrefs.GetInt("2"));
        UIShopData.Money = 2500;
        Assert.True(UIShopData.BuyShip(2));
        Assert.Equal(500, UIShopData.Money);
        Assert.Equal(1, PlayerPrefs.GetInt("2"));
    }

    [Fact]
    public void UpgradeCostsTheNextStepsPriceAndRaisesTheLevel()
    {
        Fresh();
        // Item 1 (ArmorLevel) at level 0 costs 200 for the next step and has a value factor of 1.
        Assert.Equal(200, UIShopData.GetPlaneItemPrice(1));
        Assert.Equal(1f, UIShopData.GetPlaneItemValueF(1));  // level 0 has no row
        UIShopData.Money = 199;
        Assert.False(UIShopData.PlaneItemLevelUp(1, 1));
        Assert.Equal((199, 0), (UIShopData.Money, UIShopData.GetPlaneItemLevel(1)));
        UIShopData.Money = 1000;
        // Paying 200 from 1000 leaves 800 and saves level 1. The next step then costs 400 and
        // gives 1.05.
        Assert.True(UIShopData.PlaneItemLevelUp(1, 1));
        Assert.Equal((800, 1), (UIShopData.Money, PlayerPrefs.GetInt("ArmorLevel")));
        Assert.Equal(400, UIShopData.GetPlaneItemPrice(1));
        Assert.Equal(1.05f, UIShopData.GetPlaneItemValueF(1));
    }

    [Fact]
    public void OpenLevelIsTheNextStepsAndHundredFromTwentyWherePriceIsZero()
    {
        Fresh();
        Assert.Equal(0, UIShopData.GetPlaneItemLevelOpen(3));
        PlayerPrefs.SetInt("DamageLevel", 1);
        // Item 3 at DamageLevel 1 needs level 4 open for the next step, and at 19 it needs 76 and
        // costs 5000. At 20 there is no next step, so the open level is 100 and the price 0.
        Assert.Equal(4, UIShopData.GetPlaneItemLevelOpen(3));
        PlayerPrefs.SetInt("DamageLevel", 19);
        Assert.Equal((76, 5000), (UIShopData.GetPlaneItemLevelOpen(3), UIShopData.GetPlaneItemPrice(3)));
        PlayerPrefs.SetInt("DamageLevel", 20);
        Assert.Equal((100, 0), (UIShopData.GetPlaneItemLevelOpen(3), UIShopData.GetPlaneItemPrice(3)));
    }

    [Fact]
    public void ShipUpgradesShareThePlanesLevelKeysAndPriceTheCurrentStep()
    {
        Fresh();
        UIShopData.Money = 1000;
        PlayerPrefs.SetInt("SpeedLevel", 1);
        // At SpeedLevel 1 the ship step costs 150, and buying it takes 1000 to 850. It also raises
        // the shared SpeedLevel to 2.
        Assert.Equal(150, UIShopData.GetShipItemPrice(2));  // plane: 300, the next step's
        Assert.True(UIShopData.ShipItemLevelUp(1, 2));
        Assert.Equal((850, 2), (UIShopData.Money, UIShopData.GetPlaneItemLevel(2)));
        Assert.Equal(1.1f, UIShopData.GetShipItemValueF(2));
        UIShopData.Money = 0;
        Assert.False(UIShopData.ShipItemLevelUp(1, 2));
    }
}
