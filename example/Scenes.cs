using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds scenes 0 and 1 as the engine would load them from their scene files, with every
/// inspector field filled. Art is left blank.
/// </summary>
public static class Scenes
{
    static Transform canvas;

    public static void Register()
    {
        Application.RegisterLevel(0, BuildMainMenu);
        Application.RegisterLevel(1, BuildGame);
    }

    static void BuildMainMenu()
    {
        new GameObject("Init", typeof(Init)).GetComponent<Init>().prefs = new[]
        {
            Engine.MakePrefab(new GameObject("GBNHZshow", typeof(GBNHZshow))),
            Engine.MakePrefab(new GameObject("LANRIDORFlurry", typeof(LANRIDORFlurry)))
        };
        new GameObject("MainMenuManager", typeof(MainMenuManager));
    }

    static GameObject Thing(string name, Vector3 localPosition, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent);
        go.transform.localPosition = localPosition;
        return go;
    }

    static GameObject Ui(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
        go.transform.SetParent(parent ?? canvas);
        return go;
    }

    static T Ui<T>(string name, Transform parent = null) where T : Component => Ui(name, parent, typeof(T)).GetComponent<T>();

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static GameObject Vehicle(string name, float hp, int reward, bool onGround)
    {
        var go = new GameObject(name, typeof(Stats)) { layer = 9 };
        var stats = go.GetComponent<Stats>();
        stats.HP = stats.Max_HP = hp;
        stats.Reward = reward;
        if (onGround)
        {
            Box(go, new Vector3(3, 2, 6));
            var agent = go.AddComponent<NavMeshAgent>();
            agent.speed = 4;
            agent.stoppingDistance = 8;
            go.AddComponent<ConvoyBot>();
        }
        else
        {
            Box(go, new Vector3(4, 3, 8));
            go.AddComponent<ArmyBot>().Helicopter = go.transform;
        }
        return Engine.MakePrefab(go);
    }

    static void BuildGame()
    {
        canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        // Thick, as terrain is solid below its surface.
        Box(Thing("Ground", new Vector3(0, -50, 0)), new Vector3(4000, 100, 4000));

        // The player on the helipad, facing the convoy's route.
        var player = Thing("Player", new Vector3(0, 1, 0), null, typeof(Rigidbody), typeof(Stats), typeof(ChopperControls), typeof(Shooting));
        player.layer = 8;
        player.GetComponent<Rigidbody>().drag = 1;
        Box(player, new Vector3(2, 2, 4));
        Thing("Main Camera", new Vector3(0, 3, -12), player.transform, typeof(Camera)).transform.localRotation = Quaternion.Euler(8, 0, 0);
        Box(Thing("Helipad", new Vector3(0, 1, 0), null, typeof(Helipad)), new Vector3(12, 6, 12), true);

        var controls = player.GetComponent<ChopperControls>();
        controls.slider = Ui<Slider>("ThrustSlider");
        controls.slider.minValue = -11;
        controls.slider.maxValue = 25;
        controls.QuaternionsParent = Thing("QuaternionsParent", Vector3.zero, player.transform, typeof(ZeroRotation)).transform;
        controls.ForwardLimit = Thing("ForwardLimit", Vector3.zero, controls.QuaternionsParent);
        controls.ForwardLimit.transform.localRotation = Quaternion.Euler(20, 0, 0);
        controls.BackLimit = Thing("BackLimit", Vector3.zero, controls.QuaternionsParent);
        controls.BackLimit.transform.localRotation = Quaternion.Euler(-15, 0, 0);
        controls.LowOnFuelWarning = Hidden(Ui("LowOnFuelWarning"));
        controls.SpeedText = Ui<Text>("SpeedText");

        var rocket = new GameObject("Rocket", typeof(Missile));
        var missile = rocket.GetComponent<Missile>();
        missile.cololider = Box(rocket, new Vector3(0.5f, 0.5f, 2), true);
        missile.cololider.enabled = false;
        missile.Explosion = Hidden(Thing("Explosion", Vector3.zero, rocket.transform));
        var shooting = player.GetComponent<Shooting>();
        shooting.RocketPrefab = Engine.MakePrefab(rocket);
        shooting.RocketSources = new[] { Thing("RocketSourceLeft", new Vector3(-1.5f, -0.5f, 1), player.transform), Thing("RocketSourceRight", new Vector3(1.5f, -0.5f, 1), player.transform) };
        shooting.aimingPoint = Thing("aimingPoint", new Vector3(0, -2, 20), player.transform);
        shooting.NotPlayer = ~(1 << 8);
        shooting.Enemy = 1 << 9;

        var models = new GameObject[6];
        for (int i = 0; i < models.Length; i++)
        {
            // Beside the limits, whose local rotations HelicopterAutoRotation reads as its own.
            models[i] = Thing("Helicopter" + i, Vector3.zero, controls.QuaternionsParent, typeof(Rigidbody), typeof(HelicopterAutoRotation));
            Thing("Rotor", new Vector3(0, 1, 0), models[i].transform, typeof(ChopperRotorAutoRotation));
        }

        var game = Thing("GameManager", Vector3.zero, null, typeof(GameManager)).GetComponent<GameManager>();
        game.Player = player;
        game.AutoAimCrossHair = Ui<RectTransform>("AutoAimCrossHair");
        Ui("ShootButton", null, typeof(Button));
        Ui("PauseButton", null, typeof(Button));
        var height = Ui("HeightMeter", null, typeof(Text), typeof(HeightMeter)).GetComponent<HeightMeter>();
        height.Y_Multiplier = 3;
        height.Y_Offset = -3;

        var menu = Thing("MenuManager", Vector3.zero, null, typeof(MenuManager)).GetComponent<MenuManager>();
        menu.moneyText = new[] { Ui<Text>("moneyText") };
        menu.HelicopterPictures = Enumerable.Range(0, 6).Select(i => Ui<Image>("HelicopterPicture" + i)).ToArray();
        menu.BuyButton = Ui("BuyButton", null, typeof(Button));
        menu.HelicopterCostText = Ui<Text>("HelicopterCostText", Ui("HelicopterCostPanel").transform);
        menu.Bars = Enumerable.Range(0, 5).Select(i => Ui<Image>("Bar" + i)).ToArray();
        menu.BarsMaxAvailable = Enumerable.Range(0, 5).Select(i => Ui<Image>("BarMaxAvailable" + i)).ToArray();
        menu.UpgradeButtons = Enumerable.Range(0, 5).Select(i => Ui("UpgradeButton" + i, null, typeof(Button))).ToArray();
        menu.UpgradeCostTexts = Enumerable.Range(0, 5).Select(i => Ui<Text>("UpgradeCostText" + i)).ToArray();
        menu.NextHelicopterButton = Ui("NextHelicopterButton", null, typeof(Button));
        menu.PreviousHelicopterButton = Ui("PreviousHelicopterButton", null, typeof(Button));
        menu.StartMission = Ui<Button>("StartMission");
        menu.HelicopterModels = models;
        menu.MaxRocketsText = Ui<Text>("MaxRocketsText");
        menu.MaxFuelText = Ui<Text>("MaxFuelText");
        menu.MaxHPText = Ui<Text>("MaxHPText");
        menu.missionText = Ui<Text>("missionText");
        menu.EnemySpritePrefabs = new[] { "CivilSprite", "TankSprite", "HelicopterSprite" }
            .Select(n => Engine.MakePrefab(new GameObject(n, typeof(RectTransform), typeof(Image)))).ToArray();
        menu.SpriteStartPositions = Enumerable.Range(0, 3).Select(i => Ui("SpriteStartPosition" + i)).ToArray();
        menu.RedCrossPrefab = Engine.MakePrefab(new GameObject("RedCross", typeof(RectTransform), typeof(Image)));
        menu.NextMissionButton = Hidden(Ui("NextMissionButton", null, typeof(Button)));
        menu.ToTheBaseButton = Hidden(Ui("ToTheBaseButton", null, typeof(Button)));
        menu.ReturnToTheShopButton = Hidden(Ui("ReturnToTheShopButton", null, typeof(Button)));
        menu.EnterBaseButton = Hidden(Ui("EnterBaseButton", null, typeof(Button)));
        menu.RewardPanel = Hidden(Ui("RewardPanel"));
        menu.RewardForMissionText = Ui<Text>("RewardForMissionText", menu.RewardPanel.transform);
        menu.FuelButton = Ui("FuelButton", null, typeof(Button));
        menu.FuelAndRepairButton = Ui("FuelAndRepairButton", null, typeof(Button));
        menu.DeadScreen = Hidden(Ui("DeadScreen"));
        menu.RepairRewardButton = Ui("RepairRewardButton", menu.DeadScreen.transform, typeof(Button));
        menu.ReturnToBaseText = Ui("ReturnToBaseText", null, typeof(Text));
        menu.ReturnToBaseText.GetComponent<Text>().text = "Return to base";
        Hidden(menu.ReturnToBaseText);

        // The convoy's route: a loop in front of the base, driving toward it first.
        var army = Thing("ArmyMissionsGenerator", Vector3.zero, null, typeof(ArmyMissionsGenerator)).GetComponent<ArmyMissionsGenerator>();
        Vector3[] route = { new Vector3(0, 1, 220), new Vector3(0, 1, 90), new Vector3(30, 1, 90), new Vector3(30, 1, 220) };
        army.ConvoyPointsChain = route.Select((p, i) => Thing("ConvoyPoint" + i, p).transform).ToArray();
        army.ChainLength = route.Length;
        army.CivilPrefab = Vehicle("CivilVehicle", 4, 20, true);
        army.TankPrefab = Vehicle("Tank", 8, 40, true);
        army.ChopperPrefab = Vehicle("EscortChopper", 4, 30, false);
    }
}
