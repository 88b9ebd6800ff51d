/*
 * Plays whole missions through typed commands and checks flight, fuel, weapons, convoy behaviour,
 * mission flow and death handling by reading the game's managers and saved prefs. Each test starts
 * from GameTest at scene 0 with prefs wiped, so money and mission number begin at their defaults.
 * StartMission presses through the main menu and closes the shop, and TakeOff holds the vertical
 * axis for two seconds. Waits advance game time, so each assert sees the state left by the waits
 * and presses before it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MissionTests : GameTest
{
    [Fact]
    public void TheSliderPastItsDeadZoneFliesForwardAndTiltsAndTheAxesClimbAndTurn()
    {
        StartMission();
        TakeOff();
        Vector3 start = Player.transform.position;
        Assert.True(start.y > 5);
        // The height meter reads (int)(y * 3 - 3): at y = 6.2 it shows 15.
        Assert.Equal(((int)(start.y * 3 - 3)).ToString(), GameObject.Find("HeightMeter").GetComponent<UnityEngine.UI.Text>().text);

        Do("slider 4", "wait 3");
        // A slider value of 4 is still inside the dead zone, so after three seconds the forward
        // position is unchanged to two decimals.
        Assert.Equal(start.z, Player.transform.position.z, 2);

        Do("slider 25", "wait 2");
        Assert.True(Player.transform.position.z > start.z + 5);
        // In eulerAngles a nose-down pitch is a small positive x, so 1 to 20 means the body leans
        // forward as it flies.
        Assert.InRange(Player.transform.eulerAngles.x, 1, 20);
        Assert.True(int.Parse(Controls.SpeedText.text) > 0);

        Do("axis Horizontal 1", "wait 1");
        // One second of full right input yaws the QuaternionsParent to 35 degrees, checked to
        // whole degrees.
        Assert.Equal(35, Controls.QuaternionsParent.eulerAngles.y, 0);
    }

    [Fact]
    public void FuelDrainsOnlyInFlightWarnsWhenLowAndAnEmptyTankKills()
    {
        StartMission();
        Do("wait 1");
        // On the ground no fuel burns: it stays at 75 after a second, while two seconds of
        // climbing burn less than one unit.
        Assert.Equal(75, Controls.Fuel);
        TakeOff();
        Assert.InRange(Controls.Fuel, 74, 74.99f);
        Assert.False(Controls.LowOnFuelWarning.activeSelf);

        Controls.Fuel = 14;
        Do("wait 0.1");
        // At 14 the low fuel warning is on within 0.1 s.
        Assert.True(Controls.LowOnFuelWarning.activeSelf);

        Do("press MenuManager.SetPause true");
        Controls.Fuel = -1;
        Do("wait 1");
        // While paused, an empty tank does not kill; the death screen comes only once the pause is
        // lifted, and death sets the time scale to 0.
        Assert.False(Menu.DeadScreen.activeSelf);
        Do("press MenuManager.SetPause false");
        Assert.True(Menu.DeadScreen.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void HoldingFireShootsFromAlternatingLaunchersUntilTheReload()
    {
        StartMission();
        Do("key X down", "wait 0.02", "key X up");
        // A 0.02 s tap of X fires one rocket from launcher 1, on the left (negative x); the button
        // shot uses launcher 2, on the right.
        Assert.Equal(1, Gun.CurrentSource);
        Assert.True(GameObject.Find("Rocket(Clone)").transform.position.x < 0);
        Do("wait 1");
        Assert.Null(GameObject.Find("Rocket(Clone)"));
        Do("press GameManager.BTN_ShootPressed");
        Assert.Equal(2, Gun.CurrentSource);
        Assert.True(GameObject.Find("Rocket(Clone)").transform.position.x > 0);
        Do("wait 0.06");
        // 0.06 s after the button press the launcher is still 2, so the next shot comes later than
        // that.
        Assert.Equal(2, Gun.CurrentSource);

        WaitFor(() => !Gun.Charged, 10);
        // During the reload CurrentSource reads 50; still 50 after 3.5 s and back to 1 or 2 after
        // 4.2 s, so the reload ends between those times.
        Assert.Equal(50, Gun.CurrentSource);
        Do("wait 3.5");
        Assert.Equal(50, Gun.CurrentSource);
        Do("wait 0.7");
        Assert.InRange(Gun.CurrentSource, 1, 2);
    }

    [Fact]
    public void RocketsTakeTheirDamageAndKillTheConvoyAndItsEscort()
    {
        StartMission();
        TakeOff();
        Do("slider 25", "wait 3", "slider 0", "key X down");
        Stats[] convoy = Army.CorovanVehicles.Select(v => v.GetComponent<Stats>()).ToArray();
        WaitFor(() => convoy.Any(s => s.HP < s.Max_HP), 5);
        Stats hit = convoy.First(s => s.HP < s.Max_HP);
        // Each hit removes a whole multiple of Gun.Damage: a loss of 30 with Damage 10 gives 3,
        // whose fraction is 0 to three places.
        Assert.Equal(0, (hit.Max_HP - hit.HP) / Gun.Damage % 1, 3);

        // Killed vehicles leave CorovanVehicles, so a count of 1 means all others are dead; the
        // reward then equals the dead vehicle's Reward.
        WaitFor(() => Army.CorovanVehicles.Count == 1, 10);
        Stats dead = convoy.First(s => s.HP <= 0);
        Assert.Equal(dead.Reward, Menu.RewardForMission);
        Do("wait 0.02");
        // Compared with == and not Assert.Null: the variable still holds the reference, and only
        // the engine's overloaded equality reports the destroyed component as null, one frame
        // after death.
        Assert.True(dead == null);
        Assert.Equal(1, Army.CorovanVehicles[0].GetComponent<NavMeshAgent>().avoidancePriority);
        Assert.Equal(GameManager.MissionState.Destroy, Game.missionState);

        WaitFor(() => Army.VehicleChoppers[0].GetComponent<Stats>().HP <= 0, 15);
        // A dead escort is deactivated but stays in VehicleChoppers, unlike convoy vehicles.
        Assert.False(Army.VehicleChoppers[0].activeSelf);
        Assert.Single(Army.VehicleChoppers);
    }

    [Fact]
    public void AutoAimTargetsAVehicleAheadAndMovesTheCrosshair()
    {
        StartMission();
        TakeOff();
        Do("slider 25", "wait 3", "slider 0", "wait 2");
        Assert.Contains(Game.AutoAimTarget, Army.CorovanVehicles);
        Do("wait 0.02");
        Vector3 onScreen = Camera.main.WorldToScreenPoint(Game.AutoAimTarget.position);
        // One frame later the crosshair sits at the target's screen x, to whole pixels; after five
        // seconds of turning nothing is targeted and the crosshair returns to zero.
        Assert.Equal(onScreen.x, Game.AutoAimCrossHair.position.x, 0);

        Do("axis Horizontal 1", "wait 5");
        Assert.Null(Game.AutoAimTarget);
        Assert.Equal(Vector2.zero, (Vector2)Game.AutoAimCrossHair.anchoredPosition);
    }

    [Fact]
    public void ALinearConvoysLeaderWalksTheLoopAndTheOthersFollowIt()
    {
        StartMission();
        Assert.Equal(ArmyMissionsGenerator.ArmyMissionType.LinearConvoy, Army.CurrentMissionType);
        ConvoyBot leader = Army.CorovanVehicles[0].GetComponent<ConvoyBot>();
        Do("wait 1");
        // The default mission is a linear convoy: the leader heads for chain point 1, and the next
        // vehicle's destination is exactly the leader's position.
        Assert.Same(Army.ConvoyPointsChain[1], leader.CurrentTarget);
        Assert.Equal(leader.transform.position, Army.CorovanVehicles[1].GetComponent<NavMeshAgent>().destination);

        // The leader reaches point 3 and then wraps to point 0, so the chain is walked as a loop.
        WaitFor(() => leader.CurrentTarget == Army.ConvoyPointsChain[3], 80);
        WaitFor(() => leader.CurrentTarget == Army.ConvoyPointsChain[0], 40);
    }

    [Fact]
    public void InAParallelConvoyEachVehicleWalksTheChainAtItsOffset()
    {
        StartGame();
        // Set after the main menu but before the shop closes, the mission number still selects the
        // parallel convoy, so it is read when the mission starts.
        PlayerPrefs.SetInt("currentmission", 2);
        Do("press MenuManager.BTN_CloseShop", "wait 1");
        Assert.Equal(ArmyMissionsGenerator.ArmyMissionType.ParallelConvoy, Army.CurrentMissionType);
        Assert.Equal(3, Army.CorovanVehicles.Count);
        foreach (ConvoyBot bot in Army.CorovanVehicles.Select(v => v.GetComponent<ConvoyBot>()))
        {
            Assert.Same(Army.ConvoyPointsChain[1], bot.CurrentTarget);
            // Each vehicle aims at chain point 1 plus its own offset, and the three offsets
            // differ.
            Assert.Equal(bot.CurrentTarget.position + bot.DestinationOffset, bot.GetComponent<NavMeshAgent>().destination);
        }
        Assert.Equal(3, Army.CorovanVehicles.Select(v => v.GetComponent<ConvoyBot>().DestinationOffset).Distinct().Count());
    }

    [Fact]
    public void AClearedMissionEndsAtTheHelipadWithItsRewardAndTheNextMission()
    {
        StartMission();
        // ToList copies the list because each kill removes the vehicle from CorovanVehicles;
        // walking the live list while it shrinks would throw.
        foreach (Transform vehicle in Army.CorovanVehicles.ToList()) vehicle.GetComponent<Stats>().ChangeHP(-100);
        Assert.Equal(GameManager.MissionState.Destroy, Game.missionState);
        Army.VehicleChoppers[0].GetComponent<Stats>().ChangeHP(-100);
        Assert.Equal(GameManager.MissionState.ReturnToBase, Game.missionState);
        Assert.True(Menu.ReturnToBaseText.activeSelf);

        TakeOff();
        Assert.False(Controls.OnTheHelipad);
        Assert.False(Menu.EnterBaseButton.activeSelf);
        // Flown in low from behind, the helipad stops the slider's thrust.
        Do("slider -11", "wait 2", "slider 0", "wait 4", "axis Vertical -1", "wait 1.5", "axis Vertical 0", "slider 8", "wait 6", "slider 0");
        Assert.True(Controls.OnTheHelipad);
        Assert.True(Menu.EnterBaseButton.activeSelf);

        Do("press GameManager.BTN_EnterBase");
        Assert.Equal(0, Time.timeScale);
        Do("press MenuManager.BTN_FinishMission");
        // Prefs started empty, so money 90 is exactly this mission's reward; the mission number
        // advances to 2 and one ad is shown.
        Assert.Equal(90, PlayerPrefs.GetInt("money"));
        Assert.Equal(2, PlayerPrefs.GetInt("currentmission"));
        Assert.Equal("90", Menu.RewardForMissionText.text);
        Assert.Equal(1, Ads);
        for (int kind = 0; kind < 3; kind++)
            Assert.Equal("RedCross(Clone)", Menu.SpriteStartPositions[kind].transform.GetChild(0).GetChild(0).name);

        Do("press GameManager.BTN_ExitBase");
        Assert.Equal(1, Time.timeScale);
        // Leaving the base resumes time and spawns the next mission's three convoy vehicles.
        Assert.Equal(3, Army.CorovanVehicles.Count);
    }

    [Fact]
    public void DeathOffersARevivalOnceInTwoMinutesAndRestartOrMenuFollow()
    {
        StartMission();
        Do("wait 0.1");
        PlayerStats.ChangeHP(-1000);
        Assert.True(Menu.DeadScreen.activeSelf);
        Assert.True(Menu.RepairRewardButton.activeSelf);
        Assert.Equal(0, Time.timeScale);

        Do("press MenuManager.RewardedSurvive");
        // The rewarded revival restores full HP, hides the death screen and resumes time; a second
        // death right after offers no revival.
        Assert.Equal(PlayerStats.Max_HP, PlayerStats.HP);
        Assert.False(Menu.DeadScreen.activeSelf);
        Assert.Equal(1, Time.timeScale);
        PlayerStats.ChangeHP(-1000);
        Assert.False(Menu.RepairRewardButton.activeSelf);

        MenuManager oldMenu = Menu;
        GameManager oldGame = Game;
        Do("press MenuManager.BTN_Restart");
        // Restart destroys the old managers, which then equal null by the engine's equality, and
        // the new scene's managers become the instances.
        Assert.True(oldMenu == null && oldGame == null);
        Assert.Same(Menu, Object.FindObjectOfType<MenuManager>());
        Assert.Same(Game, Object.FindObjectOfType<GameManager>());

        Do("press MenuManager.BTN_ReturnToMainMenu");
        Assert.NotNull(Object.FindObjectOfType<MainMenuManager>());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheModelTiltsTowardTheLimitThatTheSliderPointsAt()
    {
        StartMission();
        TakeOff();
        Transform model = Menu.HelicopterModels[0].transform;
        Do("slider 25", "wait 1");
        Assert.InRange(model.eulerAngles.x, 1, 90);
        Do("slider -11", "wait 3");
        // Backward slider pitches the nose up; eulerAngles wrap negative angles, so -10 reads 350,
        // hence 270 to 359.
        Assert.InRange(model.eulerAngles.x, 270, 359);
    }
}
