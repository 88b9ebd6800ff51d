/*
 * Exercises the helicopter shop through scripted steps passed to Do, reading results from
 * PlayerPrefs, scene objects and the Menu, Controls, PlayerStats, Army and Gun handles, plus the
 * Ads count and the Output log. Most tests start with StartGame, which leaves the main menu and
 * opens the paused shop. HealAndRefuel and Pausing use StartMission instead. Tests chain
 * purchases, selections and reloads and then check both the saved keys and what the shop UI shows.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ShopTests : GameTest
{
    [Fact]
    public void MainMenuStartsTheGamePausedAtTheShopAndItsTestButtonsWork()
    {
        // The first test button sets money to 99999 and the second deletes the key, so the game
        // below starts with no saved money.
        Do("press MainMenuManager.test1");
        Assert.Equal(99999, PlayerPrefs.GetInt("money"));
        Do("press MainMenuManager.test2");
        Assert.False(PlayerPrefs.HasKey("money"));
        Assert.NotNull(Object.FindObjectOfType<MainMenuManager>());

        // Starting the game replaces the main menu with the shop, so the MainMenuManager lookup
        // must come back null.
        StartGame();
        Assert.Null(Object.FindObjectOfType<MainMenuManager>());
        Assert.NotNull(GBNHZshow.Instance);
        Assert.NotNull(LANRIDORFlurry.Instance);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Menu.StartMission.gameObject.activeSelf);
        // The money display reads 0 because test2 removed the saved balance.
        Assert.Equal("0", Menu.moneyText[0].text);
    }

    [Fact]
    public void FirstRunOwnsHelicopterZeroOnMissionOneWithAFullTank()
    {
        StartGame();
        Assert.Equal(1, PlayerPrefs.GetInt("currentmission"));
        Assert.Equal(0, Menu.SelectedHelicopter);
        Assert.True(PlayerPrefs.HasKey("helicopterbought_0"));
        // A first run must write the default upgrade levels and their caps into PlayerPrefs, not
        // only the owned helicopter and the current mission.
        Assert.Equal(2, PlayerPrefs.GetInt("upgrade_0_1"));
        Assert.Equal(6, PlayerPrefs.GetInt("upgrademax_0_2"));
        Assert.Equal(10, PlayerPrefs.GetInt("upgrademax_5_4"));
        Assert.Equal(Controls.FuelMax, Controls.Fuel);
        Assert.False(Menu.BuyButton.activeSelf);
    }

    [Fact]
    public void ChangingHelicopterMovesTheSelectionAndTheShopFollows()
    {
        StartGame();
        Assert.False(Menu.PreviousHelicopterButton.activeSelf);
        // Selecting an unowned helicopter hides Start Mission and every upgrade button, and shows
        // the Buy button with its price.
        Do("press MenuManager.BTN_ChangeHelicopter 1");
        Assert.Equal(1, PlayerPrefs.GetInt("selectedhelicopter"));
        Assert.True(Menu.HelicopterPictures[1].enabled);
        Assert.False(Menu.HelicopterPictures[0].enabled);
        Assert.True(Menu.PreviousHelicopterButton.activeSelf);
        Assert.True(Menu.BuyButton.activeSelf);
        Assert.True(Menu.HelicopterCostText.transform.parent.gameObject.activeSelf);
        Assert.Equal("200", Menu.HelicopterCostText.text);
        Assert.False(Menu.StartMission.gameObject.activeSelf);
        Assert.All(Menu.UpgradeButtons, button => Assert.False(button.activeSelf));
        Assert.Equal(0.2f, Menu.Bars[0].fillAmount, 3);
        Assert.Equal(0.6f, Menu.BarsMaxAvailable[0].fillAmount, 3);

        // Four more presses take the selection from 1 to 5, the last helicopter, so the Next
        // button hides and the price shown becomes 1000.
        Do("press MenuManager.BTN_ChangeHelicopter 1", "press MenuManager.BTN_ChangeHelicopter 1",
            "press MenuManager.BTN_ChangeHelicopter 1", "press MenuManager.BTN_ChangeHelicopter 1");
        Assert.Equal(5, Menu.SelectedHelicopter);
        Assert.False(Menu.NextHelicopterButton.activeSelf);
        Assert.Equal("1000", Menu.HelicopterCostText.text);
    }

    [Fact]
    public void BuyingAHelicopterNeedsItsCostAndShowsAnAd()
    {
        StartGame();
        // With no money the purchase is refused: nothing is saved, Buy stays visible and no ad is
        // counted.
        Do("press MenuManager.BTN_ChangeHelicopter 1", "press MenuManager.BTN_BuyHelicopter");
        Assert.False(PlayerPrefs.HasKey("helicopterbought_1"));
        Assert.True(Menu.BuyButton.activeSelf);
        Assert.Equal(0, Ads);

        // Starting from 250, the 200 purchase leaves 50. That sale also triggers one ad and one
        // analytics line.
        Menu.GiveHimSomeMoney(250);
        Do("press MenuManager.BTN_BuyHelicopter");
        Assert.True(PlayerPrefs.HasKey("helicopterbought_1"));
        Assert.Equal(50, PlayerPrefs.GetInt("money"));
        Assert.False(Menu.BuyButton.activeSelf);
        Assert.True(Menu.StartMission.gameObject.activeSelf);
        Assert.Equal(1, Ads);
        Assert.Contains("[analytics] Buy Item: Helicopter 1", Output);
    }

    [Fact]
    public void BuyingAnUpgradeTakesTheLevelsCostOrIsRefused()
    {
        StartGame();
        Menu.GiveHimSomeMoney(100);
        // 100 minus the first level's 50 leaves 50, and the next level is priced at 75. So the
        // second press is refused and the level stays at 2.
        Do("press MenuManager.BTN_BuyUpgrade 0");
        Assert.Equal(2, PlayerPrefs.GetInt("upgrade_0_0"));
        Assert.Equal(50, Menu.money);
        Assert.Equal("75", Menu.UpgradeCostTexts[0].text);

        Do("press MenuManager.BTN_BuyUpgrade 0");
        Assert.Equal(2, PlayerPrefs.GetInt("upgrade_0_0"));
        Assert.Equal(50, Menu.money);
    }

    [Fact]
    public void TheUpgradeButtonGoesAtTheCapAndEveryThirdPurchaseShowsAnAdLater()
    {
        StartGame();
        Menu.GiveHimSomeMoney(1000);
        // Two purchases lift upgrade 0 from 1 to 3. That is its cap, so only its button hides.
        Do("press MenuManager.BTN_BuyUpgrade 0", "press MenuManager.BTN_BuyUpgrade 0");
        Assert.Equal(3, PlayerPrefs.GetInt("upgrade_0_0"));
        Assert.False(Menu.UpgradeButtons[0].activeSelf);
        Assert.True(Menu.UpgradeButtons[1].activeSelf);

        // This is the third purchase, so an ad is due. It must not appear by 4.4 seconds but must
        // by 4.6, and the shop stays paused afterwards.
        Do("press MenuManager.BTN_BuyUpgrade 1", "wait 4.4");
        Assert.Equal(0, Ads);
        Do("wait 0.2");
        Assert.Equal(1, Ads);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ClosingTheShopStartsOneMissionWithTheUpgradesApplied()
    {
        StartGame();
        // HP is halved before closing so the check below can show it ends as 100 of the upgraded
        // 200.
        PlayerStats.HP = PlayerStats.Max_HP / 2;
        Do("press MenuManager.BTN_CloseShop");
        Assert.Equal("Mission #1: Destroy enemy convoy", Menu.missionText.text);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(GameManager.MissionState.Destroy, Game.missionState);
        Assert.Equal(2, Army.CorovanVehicles.Count);
        Assert.Single(Army.VehicleChoppers);
        Assert.Equal(75, Controls.FuelMax);
        Assert.Equal(75, Controls.Fuel);
        Assert.Equal(200, PlayerStats.Max_HP);
        Assert.Equal(100, PlayerStats.HP);
        Assert.Equal(0.75f, Gun.Damage);
        Assert.Equal(3.5f, Object.FindObjectOfType<ZeroRotation>().RotateHorMultiplier);
        Assert.False(Menu.HelicopterModels[1].activeSelf);

        Transform leader = Army.CorovanVehicles[0];
        // A second close must not spawn another convoy. The same leader stays first and the count
        // stays at 2.
        Do("press MenuManager.BTN_CloseShop");
        Assert.Same(leader, Army.CorovanVehicles[0]);
        Assert.Equal(2, Army.CorovanVehicles.Count);
    }

    [Fact]
    public void HealAndRefuelCostThirtyEach()
    {
        StartMission();
        PlayerStats.HP = 10;
        Controls.Fuel = 10;
        // With no money both buttons do nothing.
        Do("press MenuManager.BTN_Heal", "press MenuManager.BTN_Refuel");
        Assert.Equal(10, PlayerStats.HP);
        // Fuel is compared to one decimal because it can drift slightly while the mission runs.
        Assert.Equal(10, Controls.Fuel, 1);

        // 60 pays exactly for one heal and one refuel at 30 each, leaving a saved balance of 0.
        Menu.GiveHimSomeMoney(60);
        Do("press MenuManager.BTN_Heal", "press MenuManager.BTN_Refuel");
        Assert.Equal(PlayerStats.Max_HP, PlayerStats.HP);
        Assert.Equal(Controls.FuelMax, Controls.Fuel, 1);
        Assert.Equal(0, PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void PausingStopsTimeAndEveryThirdPauseShowsAnAd()
    {
        StartMission();
        Do("press MenuManager.SetPause true");
        Assert.Equal(0, Time.timeScale);
        // Only every third PauseADS call counts an ad, so two calls leave it at 0 and the third
        // makes it 1.
        Do("press GameManager.PauseADS", "press GameManager.PauseADS");
        Assert.Equal(0, Ads);
        Do("press GameManager.PauseADS");
        Assert.Equal(1, Ads);
        Do("press MenuManager.SetPause false");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ProgressSurvivesAReloadAndTheHKeyWipesIt()
    {
        Do("press MainMenuManager.test1");
        StartGame();
        // The purchase cost 200 of the 99999, and the restart must keep both the selection and the
        // ownership.
        Do("press MenuManager.BTN_ChangeHelicopter 1", "press MenuManager.BTN_BuyHelicopter", "press MenuManager.BTN_Restart");
        Assert.Equal(1, Menu.SelectedHelicopter);
        Assert.False(Menu.BuyButton.activeSelf);
        Assert.Equal(99799, Menu.money);

        // The short wait gives the H press time to be handled before the wiped keys are checked.
        Do("key H down", "wait 0.02");
        Assert.False(PlayerPrefs.HasKey("money"));
        Assert.False(PlayerPrefs.HasKey("selectedhelicopter"));
    }
}
