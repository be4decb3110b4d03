using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class BuildingTests : GameTest
{
    [Fact]
    public void ABoughtBuildingFollowsTheCursorAndIsPlacedOnAFreeCell()
    {
        Do("press Shop OpenShop");
        Assert.Equal(0, Time.timeScale);
        Do("press Shop BuyBank", "press Shop CloseShop");
        Assert.Equal((50, 100, true), (Player.moneyNow, Buildings.moneyInZalog, Buildings.isBuildingMode));

        Do("move 7 7");
        Assert.Equal((Color.green, new Vector3(7, 7, 0)), (Buildings.currentPreview.color, Buildings.currentPreview.transform.position));
        Do("move -14 7");
        Assert.Equal(Color.red, Buildings.currentPreview.color);

        Do("click 7 0", "wait 0.1");
        Assert.NotNull(Building(1, 0));
        Assert.True(Cell(1, 0).occupied);
        Assert.Single(Buildings.allBuildings);
        Assert.Equal((50, 0, false), (Player.moneyNow, Buildings.moneyInZalog, Buildings.isBuildingMode));
    }

    [Fact]
    public void PlacementIsRefusedOnTakenOrUnbuildableCellsAndWithoutMoneyAndARightClickRefunds()
    {
        Place("WallR", 1, 0);
        Do("press Shop BuyWallF", "click 7 0", "click -14 7");
        Assert.Single(Buildings.allBuildings);
        Assert.True(Buildings.isBuildingMode);
        Do("rclick 0 0");
        Assert.Equal((135, 0, false), (Player.moneyNow, Buildings.moneyInZalog, Buildings.isBuildingMode));

        Player.moneyNow = 10;
        Do("press Shop BuyForge", "move 0 0");
        Assert.Equal((true, Color.red), (Buildings.haventMoney, Buildings.currentPreview.color));
        Do("click 0 0", "wait 0.1");
        Assert.Null(Building(0, 0));
        Assert.Equal(10, Player.moneyNow);
    }

    [Fact]
    public void HousesAddTrustByTheirKindAndOtherBuildingsAddNone()
    {
        Player.moneyNow = 1000;
        Place("House1", 1, 0);
        Place("House3", 2, 0);
        Place("House4", 1, 1);
        Place("Sawmill", 2, 1);
        Assert.Equal(10 + 12.5f + 15, Player.trustNow);
    }

    [Fact]
    public void CellsSnapToTheGridAndOnlyTheHoveredCellIsHighlighted()
    {
        Do("move 7 7");
        GameObject stray = Object.Instantiate(Shown("Cell (0, 0)"), new Vector3(31, 2.4f, 0), Quaternion.identity);
        Do("move 14 7", "wait 0.1");
        Assert.Equal(new Vector3(28, 0, 0), stray.transform.position);
        Assert.Equal(new[] { "Cell (2, 1)" }, All<CellScript>().Where(c => !c.basicColor).Select(c => c.name));
        Assert.Equal(new Color(1, 1, 1, 0.5f), Cell(2, 1).visualRenderer.color);
        Assert.Equal(new Color(1, 1, 1, 0.2f), Cell(1, 1).visualRenderer.color);
    }

    [Fact]
    public void ClickingABuildingProducesItsResourceAndTakesItsInput()
    {
        Player.moneyNow = 1000;
        Place("Bank", 1, 0);
        Place("Sawmill", 2, 0);
        Place("Forge", 1, 1);
        Place("Quarry", 2, 1);
        Place("House1", 1, -1);
        int money = Player.moneyNow;
        Do("click 7 0");
        Assert.Equal(money + 1, Player.moneyNow);

        (Player.treeNow, Player.ironNow, Player.stoneNow) = (3, 2, 1);
        Do("click 14 0", "click 7 7", "click 14 7", "click 7 -7");
        Assert.Equal((1, 0, 1, 0, 0), (Player.treeNow, Player.ironNow, Player.stoneNow, Player.woodNow, Player.procIronNow));
        Do("wait 1");
        Assert.Equal((1, 1, 0, money + 1), (Player.woodNow, Player.procIronNow, Player.procStoneNow, Player.moneyNow));

        Do("click 14 0", "wait 1.1");
        Assert.Equal((1, 1), (Player.treeNow, Player.woodNow));
    }

    [Fact]
    public void TheUpgradePanelUpgradesAHouseAndDeletesIt()
    {
        Player.moneyNow = 200;
        Building house = Place("House1", 1, 0);
        Do("rclick 7 0");
        Assert.True(house.canvasForUpgrade.gameObject.activeSelf);
        Do("rclick 7 0");
        Assert.False(house.canvasForUpgrade.gameObject.activeSelf);

        Do("rclick 7 0", "press Upgrade BuyLevel");
        Assert.Equal((2, 20, 2, 120, 16f), (house.level, house.hpNow, house.profit, Player.moneyNow, Player.trustNow));
        Assert.Equal(55, house.timeToHealing);
        Assert.Null(Shown("PriceLevel2"));
        Assert.NotNull(Shown("PriceLevel3"));

        Do("press Delete Delete", "wait 0.1");
        Assert.True(house == null);
        Assert.Empty(Buildings.allBuildings);
        Assert.Equal(5f, Player.trustNow);
        Assert.False(Cell(1, 0).occupied);
        Assert.True(Cell(1, 0).visualRenderer.enabled);
    }

    [Fact]
    public void AnUpgradeNeedsEveryPriceAndStopsAtTheLastLevel()
    {
        Building bank = Place("Bank", 1, 0).Set("priceForlevelWood2", 5);
        Do("rclick 7 0", "press Upgrade BuyLevel");
        Assert.Equal((1, 50), (bank.level, Player.moneyNow));
        Player.woodNow = 5;
        Do("press Upgrade BuyLevel");
        Assert.Equal((2, 20, 0), (bank.level, Player.moneyNow, Player.woodNow));
        Do("press Upgrade BuyLevel");
        Assert.Equal(2, bank.level);
        Player.moneyNow = 65;
        Do("press Upgrade BuyLevel");
        Assert.Equal((3, 25, 3, 2, 15), (bank.level, bank.hpNow, bank.profit, bank.increaseHealing, Player.moneyNow));
        Assert.NotNull(Shown("MaxLevel"));

        Building wall = Place("WallR", 2, 0);
        Player.moneyNow = 30;
        Do("rclick 7 0", "rclick 14 0", "press Upgrade BuyLevel", "press Upgrade BuyLevel");
        Assert.Equal((2, 0), (wall.level, Player.moneyNow));
        Assert.NotNull(Shown("MaxLevel"));
    }

    [Fact]
    public void TheUpgradePanelClosesByItselfTimeToCloseAfterItWasLastOpened()
    {
        Building bank = Place("Bank", 1, 0);
        Do("rclick 7 0", "wait 15", "rclick 7 0", "rclick 7 0", "wait 10");
        Assert.True(bank.canvasForUpgrade.gameObject.activeSelf);
        Do("wait 11");
        Assert.False(bank.canvasForUpgrade.gameObject.activeSelf);
        Do("rclick 7 0");
        Assert.True(bank.canvasForUpgrade.gameObject.activeSelf);
    }

    [Fact]
    public void ABuildingThatDiesOrIsDeletedTakesOnlyItsOwnEntryFromTheList()
    {
        Player.moneyNow = 1000;
        Building a = Place("WallR", 1, 0), b = Place("WallR", 2, 0), c = Place("WallR", 1, 1), d = Place("WallR", 2, 1);
        a.hpNow = 0;
        Do("wait 0.1");
        b.hpNow = 0;
        Do("wait 0.1", "rclick 7 7", "press Delete Delete", "wait 0.1");
        Assert.Equal(new[] { d }, Buildings.allBuildings.Select(entry => entry.building));
    }

    [Fact]
    public void ADamagedBuildingHealsEveryTimeToHealingAndIsGoneAtZero()
    {
        Building bank = Place("Bank", 1, 0);
        bank.hpNow = 12;
        Do("wait 0.1");
        Assert.Equal("13", bank.Get<TextMeshProUGUI>("textForHp").text);
        Do("wait 59");
        Assert.Equal(13, bank.hpNow);
        Do("wait 1.1");
        Assert.Equal(14, bank.hpNow);

        bank.hpNow = 0;
        Do("wait 0.1");
        Assert.True(bank == null);
        Assert.Empty(Buildings.allBuildings);
    }
}
