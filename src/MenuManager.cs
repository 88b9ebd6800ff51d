/*
 * Drives the shop and mission flow of a helicopter game. Money, the selected helicopter, purchases
 * and per-stat upgrade levels live in PlayerPrefs under keys such as "upgrade_{helicopter}_{stat}"
 * and "upgrademax_{helicopter}_{stat}". Start seeds those keys on a first run and fills the shop,
 * and shop buttons change the keys and then call UpdateShopWindow to redraw. Closing the shop asks
 * ArmyMissionsGenerator for a convoy, draws one UI sprite per enemy vehicle, and applies the
 * stored levels to the player's ChopperControls, Shooting, Stats and ZeroRotation. Game flow is
 * paused and resumed through Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;
public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Cached copy of the "money" key. Every change is written back at once, and Update copies it
    /// into all moneyText labels each frame.
    /// </summary>
    public int money;    
    public Text[] moneyText;  
    public Image[] HelicopterPictures;
    public GameObject BuyButton;   
    public Text HelicopterCostText;
    public Image[] Bars;
    public Image[] BarsMaxAvailable;    
    public GameObject[] UpgradeButtons;
    public Text[] UpgradeCostTexts;
    public GameObject NextHelicopterButton;
    public GameObject PreviousHelicopterButton;        
    public Button StartMission;
    /// <summary>
    /// True from the moment BTN_CloseShop generates a convoy until BTN_FinishMission. While it is
    /// true, closing the shop only reapplies helicopter stats.
    /// </summary>
    public bool MissionGenerated;   
    /// <summary>
    /// Index into HelicoptersCost, HelicopterPictures, HelicopterModels and the PlayerPrefs key
    /// names. It is persisted as "selectedhelicopter".
    /// </summary>
    public int SelectedHelicopter;
    public GameObject[] HelicopterModels;
    private ChopperControls chopperControls;
    private ZeroRotation zeroRotation;
    private Shooting playersShooting;
    private Stats stats;    
    public Text MaxRocketsText;
    public Text MaxFuelText;
    public Text MaxHPText;
    public Text missionText;
    public GameObject[] EnemySpritePrefabs;
    public GameObject[] EnemyCivilSprites;
    public GameObject[] EnemyTankSprites;
    public GameObject[] EnemyHelicopterSprites;
    public GameObject[] SpriteStartPositions;
    public GameObject RedCrossPrefab;
    /// <summary>
    /// SetEnemySprites sizes this to the total vehicle count, but only fills it when the panel
    /// shows a finished mission.
    /// </summary>
    public GameObject[] RedCrosses;
    public GameObject NextMissionButton;
    public GameObject ToTheBaseButton;
    public GameObject ReturnToTheShopButton;
    public GameObject EnterBaseButton;
    private ArmyMissionsGenerator armyMissionGenerator;
    public int RewardForMission;
    public GameObject RewardPanel;
    public Text RewardForMissionText;
    public GameObject FuelButton;
    public GameObject FuelAndRepairButton;
    public GameObject DeadScreen;
    /// <summary>
    /// Seconds of scaled game time that RewardedSurvive makes Die wait before it offers the repair
    /// button again.
    /// </summary>
    private float RepairTimerCoolDown = 120;
    public GameObject RepairRewardButton;  
    /// <summary>
    /// Starts at 0 and Update counts it down every frame, so it is below zero on any death before
    /// the first RewardedSurvive.
    /// </summary>
    private float RepairTimer;
    public GameObject ReturnToBaseText;
    //if for some reason you won't have new cost and mission, major bug. Just make it bigger
    int [] HelicoptersCost = {0, 200, 400, 500, 650, 1000};
    /// <summary>
    /// Cost to raise a stat from the level used as index to the next level, so level 3 costs 100 to
    /// reach 4. The ten entries cover levels 0 to 9, and UpdateShopWindow shows no price at level
    /// 10.
    /// </summary>
    int [] UpgradeCost = { 0, 50, 75, 100, 150, 200, 250, 300, 400, 500};
    public static MenuManager instance = null;
    /// <summary>
    /// Seconds left before Update calls GBNHZshow.Instance.ShowNow(). A value of 0 means no call is
    /// pending.
    /// </summary>
    public float timeAds = 0;
    /// <summary>
    /// Keeps the first instance as MenuManager.instance and destroys the GameObject of any later
    /// copy. SetPause runs after the check, so the game starts paused in either case.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        SetPause(true);
    }
    public void UpdateShopWindow()
    {
        // Rereads money and the selection from PlayerPrefs, so the window reflects what the button
        // handlers just saved.
        money = PlayerPrefs.GetInt("money");
        SelectedHelicopter = PlayerPrefs.GetInt("selectedhelicopter");
        //set picture
        for (int i = 0; i < HelicopterPictures.Length; i++)
        {
            if (i == SelectedHelicopter)
                HelicopterPictures[i].enabled = true;
            else
                HelicopterPictures[i].enabled = false;
        }
        //buy button or not
        if (PlayerPrefs.HasKey("helicopterbought_" + SelectedHelicopter))
        {
            BuyButton.SetActive(false);
            // The cost label's parent object is toggled here, so it shows or hides together with
            // the price.
            HelicopterCostText.gameObject.transform.parent.gameObject.SetActive(false);
            StartMission.gameObject.SetActive(true);
            SetUpgradeButtons(true);
        }
        else
        {
            BuyButton.SetActive(true);
            HelicopterCostText.gameObject.transform.parent.gameObject.SetActive(true);
            HelicopterCostText.text = HelicoptersCost[SelectedHelicopter].ToString();
            StartMission.gameObject.SetActive(false);  
            SetUpgradeButtons(false);
        }
        // Previous is hidden at index 0 and Next at the last picture, which keeps
        // BTN_ChangeHelicopter steps inside the helicopter arrays.
        if (SelectedHelicopter <= 0)
        {
            PreviousHelicopterButton.SetActive(false);
        }
        else
        {
            PreviousHelicopterButton.SetActive(true);
        }
        if (SelectedHelicopter >= HelicopterPictures.Length-1)
            NextHelicopterButton.SetActive(false);
        else
            NextHelicopterButton.SetActive(true);
        //upgrade bars
        for (int i = 0; i < Bars.Length; i++)
        {
            int Upgrade = PlayerPrefs.GetInt("upgrade_" + SelectedHelicopter + "_" + i);
            // Levels map to a 0–1 fill in tenths, so level 4 fills 0.4 of the bar. The cap bar
            // shows the stored upgrademax value the same way.
            Bars[i].fillAmount = Upgrade / 10f;
            BarsMaxAvailable[i].fillAmount = PlayerPrefs.GetInt("upgrademax_" + SelectedHelicopter + "_" + i) / 10f;
            // Level 10 is past the last UpgradeCost entry, so the price text is blanked rather
            // than read from the table.
            if (Upgrade < 10)
            { UpgradeCostTexts[i].text = UpgradeCost[Upgrade].ToString(); }
            else
            { UpgradeCostTexts[i].text = string.Empty; }
        }
    }

    /// <summary>
    /// Hides every upgrade button, then shows a button only for an owned helicopter whose stat
    /// level is still below its cap. With helicopter 0's seeded values, stat 0 at level 1 of a cap
    /// of 3 stays buyable.
    /// </summary>
    void SetUpgradeButtons(bool owned)
    {
        for (int i = 0; i < UpgradeButtons.Length; i++)
        {
            UpgradeButtons[i].SetActive(false);
            if (owned)
            {
                if (PlayerPrefs.GetInt("upgrade_" + SelectedHelicopter + "_" + i) < PlayerPrefs.GetInt("upgrademax_" + SelectedHelicopter + "_" + i))
                {
                    UpgradeButtons[i].SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// Writes the first-run save: mission 1, helicopter 0 selected and owned, and starting levels
    /// and caps for six helicopters by five stats. Stat indices follow SetHelicopterParameters: 0
    /// is HP, 1 speed, 2 fuel, 3 rotation and 4 damage. Money is not written, so its key reads as 0
    /// until something sets it.
    /// </summary>
    void SetStartParams()
    {
        PlayerPrefs.SetInt("currentmission", 1);
        PlayerPrefs.SetInt("selectedhelicopter", 0);
        PlayerPrefs.SetInt("helicopterbought_0", 1);
        PlayerPrefs.SetInt("upgrade_0_0", 1);
        PlayerPrefs.SetInt("upgrade_0_1", 2);
        PlayerPrefs.SetInt("upgrade_0_2", 1);        
        PlayerPrefs.SetInt("upgrade_0_3", 1);
        PlayerPrefs.SetInt("upgrade_0_4", 1);
        PlayerPrefs.SetInt("upgrade_1_0", 2);
        PlayerPrefs.SetInt("upgrade_1_1", 1);
        PlayerPrefs.SetInt("upgrade_1_2", 2);
        PlayerPrefs.SetInt("upgrade_1_3", 3);
        PlayerPrefs.SetInt("upgrade_1_4", 1);
        PlayerPrefs.SetInt("upgrade_2_0", 2);
        PlayerPrefs.SetInt("upgrade_2_1", 2);
        PlayerPrefs.SetInt("upgrade_2_2", 3);
        PlayerPrefs.SetInt("upgrade_2_3", 4);
        PlayerPrefs.SetInt("upgrade_2_4", 2);
        PlayerPrefs.SetInt("upgrade_3_0", 3);
        PlayerPrefs.SetInt("upgrade_3_1", 3);
        PlayerPrefs.SetInt("upgrade_3_2", 4);
        PlayerPrefs.SetInt("upgrade_3_3", 5);
        PlayerPrefs.SetInt("upgrade_3_4", 2);
        PlayerPrefs.SetInt("upgrade_4_0", 4);
        PlayerPrefs.SetInt("upgrade_4_1", 4);
        PlayerPrefs.SetInt("upgrade_4_2", 5);
        PlayerPrefs.SetInt("upgrade_4_3", 6);
        PlayerPrefs.SetInt("upgrade_4_4", 3);
        PlayerPrefs.SetInt("upgrade_5_0", 5);
        PlayerPrefs.SetInt("upgrade_5_1", 4);
        PlayerPrefs.SetInt("upgrade_5_2", 7);
        PlayerPrefs.SetInt("upgrade_5_3", 5);
        PlayerPrefs.SetInt("upgrade_5_4", 4);


        PlayerPrefs.SetInt("upgrademax_0_0", 3);
        PlayerPrefs.SetInt("upgrademax_0_1", 4);
        PlayerPrefs.SetInt("upgrademax_0_2", 6);        
        PlayerPrefs.SetInt("upgrademax_0_3", 5);
        PlayerPrefs.SetInt("upgrademax_0_4", 6);
        PlayerPrefs.SetInt("upgrademax_1_0", 6);
        PlayerPrefs.SetInt("upgrademax_1_1", 5);
        PlayerPrefs.SetInt("upgrademax_1_2", 6);
        PlayerPrefs.SetInt("upgrademax_1_3", 6);
        PlayerPrefs.SetInt("upgrademax_1_4", 6);
        PlayerPrefs.SetInt("upgrademax_2_0", 7);
        PlayerPrefs.SetInt("upgrademax_2_1", 5);
        PlayerPrefs.SetInt("upgrademax_2_2", 7);
        PlayerPrefs.SetInt("upgrademax_2_3", 8);
        PlayerPrefs.SetInt("upgrademax_2_4", 7);
        PlayerPrefs.SetInt("upgrademax_3_0", 8);
        PlayerPrefs.SetInt("upgrademax_3_1", 7);
        PlayerPrefs.SetInt("upgrademax_3_2", 8);
        PlayerPrefs.SetInt("upgrademax_3_3", 8);
        PlayerPrefs.SetInt("upgrademax_3_4", 8);
        PlayerPrefs.SetInt("upgrademax_4_0", 8);
        PlayerPrefs.SetInt("upgrademax_4_1", 9);
        PlayerPrefs.SetInt("upgrademax_4_2", 10);
        PlayerPrefs.SetInt("upgrademax_4_3", 9);
        PlayerPrefs.SetInt("upgrademax_4_4", 9);
        PlayerPrefs.SetInt("upgrademax_5_0", 10);
        PlayerPrefs.SetInt("upgrademax_5_1", 10);
        PlayerPrefs.SetInt("upgrademax_5_2", 10);
        PlayerPrefs.SetInt("upgrademax_5_3", 10);
        PlayerPrefs.SetInt("upgrademax_5_4", 10);
    }

    /// <summary>
    /// Shows only the selected helicopter's model and turns its stored levels into component
    /// values. Fuel and HP keep their current fraction across the new maximum, so 150 of 300 fuel
    /// becomes 225 of 450 at fuel level 6.
    /// </summary>
    void SetHelicopterParameters()
    {
        
        for (int i = 0; i < HelicopterModels.Length; i++)
        {
            if (i != SelectedHelicopter)
            {
                HelicopterModels[i].SetActive(false);
            }
            else
            {
                HelicopterModels[i].SetActive(true);
            }
        }
        // Clamped to 0..1, so fuel above the old maximum does not carry over as more than a full
        // tank.
        float CurrentPercent = Mathf.Clamp(chopperControls.Fuel / chopperControls.FuelMax,0f,1f);
        chopperControls.FuelMax = (75) * PlayerPrefs.GetInt("upgrade_" + SelectedHelicopter + "_" + "2");
        chopperControls.Fuel = chopperControls.FuelMax * CurrentPercent;
        MaxFuelText.text = "/" + chopperControls.FuelMax;
        // The rotation level feeds both turn multipliers. Level 2 gives 0.8 + 0.2 = 1.0 here and 3
        // + 1 = 4 on ZeroRotation.
        chopperControls.RotateMultiplier = (0.8f + 0.1f * PlayerPrefs.GetInt("upgrade_" + SelectedHelicopter + "_" + "3"));
        chopperControls.SpeedMultiplier = (0.8f + 0.1f * PlayerPrefs.GetInt("upgrade_" + SelectedHelicopter + "_" + "1"));
        zeroRotation.RotateHorMultiplier = (3 + 0.5f * PlayerPrefs.GetInt("upgrade_" + SelectedHelicopter + "_" + "3")); 
        int shootUpgrade = PlayerPrefs.GetInt("upgrade_" + SelectedHelicopter + "_" + "4");
        // Level 2 gives 0.25 + 1.0 = 1.25 damage per rocket. Ammo, cooldown and reload time are
        // the same fixed values for every helicopter.
        playersShooting.Damage = (0.25f + 0.5f * shootUpgrade);
        playersShooting.MaxAmmo = 50;
        playersShooting.CoolDown = 0.1f;
        playersShooting.Recharge = 4 ;
        MaxRocketsText.text = "/" + playersShooting.MaxAmmo;
        // The HP fraction is taken before Max_HP changes. HP level 1 gives a maximum of 200, so a
        // player at half health ends up with 100 of 200.
        float HPpercent = stats.HP / stats.Max_HP;
        stats.Max_HP = (100 + PlayerPrefs.GetInt("upgrade_" + SelectedHelicopter + "_" + "0") * 100);
        stats.HP = (HPpercent * stats.Max_HP);
        MaxHPText.text = "/" + stats.Max_HP;
    }

    /// <summary>
    /// True shows the briefing with the next-mission and back-to-shop buttons. False shows the
    /// completion text with the to-base button. Both cases then rebuild the enemy sprite rows.
    /// </summary>
    void SetMissionPanel(bool BeginMission)
    {
        if (BeginMission)
        {
            missionText.text = "Mission #" + PlayerPrefs.GetInt("currentmission") + ": Destroy enemy convoy";
            NextMissionButton.SetActive(true);
            ReturnToTheShopButton.SetActive(true);
            ToTheBaseButton.SetActive(false);
            
        }
        else
        {
            missionText.text = "Mission complete!";
            NextMissionButton.SetActive(false);
            ReturnToTheShopButton.SetActive(false);
            ToTheBaseButton.SetActive(true);
        }
        SetEnemySprites(BeginMission);
    }

    /// <summary>
    /// Places a copy of RedCrossPrefab at the centre of the given sprite as its child, so
    /// destroying the sprite also removes the cross.
    /// </summary>
    void SpawnRedCross(GameObject Parent,int RedCrossesIndex)
    {
        RedCrosses[RedCrossesIndex] = Instantiate(RedCrossPrefab);
        RedCrosses[RedCrossesIndex].transform.parent = Parent.transform;
        RedCrosses[RedCrossesIndex].GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Rebuilds three rows of UI sprites, one sprite per vehicle in ArmyMissionsGenerator's civil,
    /// tank and chopper arrays, using prefab and row anchor 0, 1 and 2 respectively. On a finished
    /// mission each sprite gets a red cross, and RedCrosses fills in the same civil-tank-chopper
    /// order. It must run after the generator's arrays describe the mission to show.
    /// </summary>
    void SetEnemySprites(bool BeginMission)
    {
        // Old sprites are destroyed first, and their red crosses go with them as children.
        ClearEnemiesSprites();
        int i = 0;
        int RedCrossesIndex = 0;
        RedCrosses  = new GameObject[armyMissionGenerator.VehicleCivil.Length + armyMissionGenerator.VehicleTanks.Length + armyMissionGenerator.VehicleChoppers.Length];
        EnemyCivilSprites = new GameObject[armyMissionGenerator.VehicleCivil.Length];
        for (i = 0; i < armyMissionGenerator.VehicleCivil.Length; i++)
        {           
            EnemyCivilSprites[i] = Instantiate(EnemySpritePrefabs[0]);
            EnemyCivilSprites[i].transform.parent = SpriteStartPositions[0].transform;
            // Sprites sit 100 units apart along the row, so the third one (i = 2) is at x = 200.
            EnemyCivilSprites[i].GetComponent<RectTransform>().anchoredPosition = Vector2.right  * i * 100f;
            if (!BeginMission)
            {
                SpawnRedCross(EnemyCivilSprites[i], RedCrossesIndex);
                RedCrossesIndex++;
            }
        }
        EnemyTankSprites = new GameObject[armyMissionGenerator.VehicleTanks.Length];
        for (i = 0; i < armyMissionGenerator.VehicleTanks.Length; i++)
        {
            
            EnemyTankSprites[i] = Instantiate(EnemySpritePrefabs[1]);
            EnemyTankSprites[i].transform.parent = SpriteStartPositions[1].transform;
            EnemyTankSprites[i].GetComponent<RectTransform>().anchoredPosition = Vector2.right * i * 100f;
            if (!BeginMission)
            {
                SpawnRedCross(EnemyTankSprites[i], RedCrossesIndex);
                RedCrossesIndex++;
            }
        }
        EnemyHelicopterSprites = new GameObject[armyMissionGenerator.VehicleChoppers.Length];
        for (i = 0; i < armyMissionGenerator.VehicleChoppers.Length; i++)
        {
            
            EnemyHelicopterSprites[i] = Instantiate(EnemySpritePrefabs[2]);
            EnemyHelicopterSprites[i].transform.parent = SpriteStartPositions[2].transform;
            EnemyHelicopterSprites[i].GetComponent<RectTransform>().anchoredPosition = Vector2.right * i * 100f;
            if (!BeginMission)
            {
                SpawnRedCross(EnemyHelicopterSprites[i], RedCrossesIndex);
                RedCrossesIndex++;
            }
        }

    }

    void ClearRedCrosses()
    {
        for (int i = 0; i < RedCrosses.Length; i++)
        {
            Destroy(RedCrosses[i]);
        }
    }

    /// <summary>
    /// Destroys every sprite in the three arrays. The arrays keep the destroyed entries until
    /// SetEnemySprites replaces them.
    /// </summary>
    void ClearEnemiesSprites()
    {
        int i = 0;
        for (i = 0; i < EnemyCivilSprites.Length; i++)
        {
            Destroy(EnemyCivilSprites[i]);
        }
        for (i = 0; i < EnemyTankSprites.Length; i++)
        {
            Destroy(EnemyTankSprites[i]);
        }
        for (i = 0; i < EnemyHelicopterSprites.Length; i++)
        {
            Destroy(EnemyHelicopterSprites[i]);
        }
    }
    /// <summary>
    /// Needs GameManager.instance.Player to exist and carry ChopperControls, Shooting and Stats,
    /// and needs one ZeroRotation in the scene. Later methods use these cached references.
    /// </summary>
    void Start()
    {
        //player variables
        chopperControls = GameManager.instance.Player.GetComponent<ChopperControls>();
        playersShooting = GameManager.instance.Player.GetComponent<Shooting>();
        stats = GameManager.instance.Player.GetComponent<Stats>();
        zeroRotation = FindObjectOfType<ZeroRotation>();
        //if this is first game set start params, and set shop principally, else - set fuel level
        if (!PlayerPrefs.HasKey("selectedhelicopter"))
        {
            chopperControls.Fuel = chopperControls.FuelMax;
            SetStartParams();
        }
        else
        {
            chopperControls.Fuel = chopperControls.FuelMax * PlayerPrefs.GetFloat("fuel",1f);
        }
        UpdateShopWindow();        
        // Assigned last. BTN_CloseShop and SetEnemySprites rely on it, so they must not run before
        // Start.
        armyMissionGenerator = ArmyMissionsGenerator.instance;
    }
    void Update()
    {
        // Counts down on unscaled time, so the delay still runs while the game is paused with
        // timeScale 0. BTN_BuyUpgrade sets it to 4.5 seconds after every third purchase.
        if(timeAds > 0)
        {
            timeAds -= Time.unscaledDeltaTime;
            if(timeAds <= 0)
            {
                timeAds = 0;
                GBNHZshow.Instance.ShowNow();
            }
        }
        
        //clear all save data
        if (Input.GetKeyDown(KeyCode.H))
        {
            // With every key gone, the next Start finds no "selectedhelicopter" key and seeds the
            // save again.
            PlayerPrefs.DeleteAll();
        }
        // Uses scaled time, so the repair cooldown does not advance while the game is paused.
        RepairTimer -= Time.deltaTime;

        for (int i = 0; i < moneyText.Length; i++)
        {
            moneyText[i].text = money.ToString();
        }
    }

    /// <summary>
    /// BTN_Heal and BTN_Refuel call this with negative amounts for paid services. The new total is
    /// saved immediately.
    /// </summary>
    public void GiveHimSomeMoney(int amount)
    {
        money += amount;
        PlayerPrefs.SetInt("money", money);
    }
    /// <summary>
    /// Moves the selection by next, saves it and redraws. The bounds come from UpdateShopWindow
    /// hiding the Previous and Next buttons at the ends.
    /// </summary>
    public void BTN_ChangeHelicopter(int next)
    {
        SelectedHelicopter += next;
        PlayerPrefs.SetInt("selectedhelicopter", SelectedHelicopter);
        UpdateShopWindow();
    }

    /// <summary>
    /// Buys one level of stat index for the selected helicopter when money covers UpgradeCost at
    /// the current level. For example, level 3 with 150 money costs 100, leaving 50 money and level
    /// 4. Every third successful purchase, counted in the saved "UpgradeADS" key, starts the 4.5
    /// second timeAds delay. The window redraws even when money is short.
    /// </summary>
    public void BTN_BuyUpgrade(int index)
    {
        string key = "upgrade_" + SelectedHelicopter + "_" + index;
        int Upgrade = PlayerPrefs.GetInt(key);
        if (UpgradeCost[Upgrade] <= money)
        {
            PlayerPrefs.SetInt(key, Upgrade + 1);
            money -= UpgradeCost[Upgrade];
            PlayerPrefs.SetInt("money", money);
            // Reports the stat index and the level before the purchase.
            LANRIDORFlurry.Instance.pSetEventNameKeyVal("Upgrade", "Characteristic " + index, "" + Upgrade); 
            int upadsnum = PlayerPrefs.GetInt("UpgradeADS", 0);
            upadsnum++;
            if(upadsnum % 3 == 0)
            {
                timeAds = 4.5f;
            }
            PlayerPrefs.SetInt("UpgradeADS", upadsnum);
        }
        UpdateShopWindow();

    }

    /// <summary>
    /// Buying sets the "helicopterbought_" key, which UpdateShopWindow then treats as owned. The
    /// first HelicoptersCost entry is 0, and SetStartParams already marks helicopter 0 as owned.
    /// </summary>
    public void BTN_BuyHelicopter()
    {
        if (HelicoptersCost[SelectedHelicopter] <= money)
        {
            PlayerPrefs.SetInt("helicopterbought_" + SelectedHelicopter, 1);
            money -= HelicoptersCost[SelectedHelicopter];
            PlayerPrefs.SetInt("money", money);
            LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", "Helicopter " + SelectedHelicopter);
            GBNHZshow.Instance.ShowNow();
        }
        UpdateShopWindow();
    }

    /// <summary>
    /// While MissionGenerated is false, closing the shop generates a convoy, fills the mission
    /// panel and starts play. Otherwise it only reapplies stats, so upgrades bought in the shop
    /// during a mission take effect.
    /// </summary>
    public void BTN_CloseShop()
    {
        if (!MissionGenerated)
        {
            // The generator must be filled before SetMissionPanel, which sizes the sprite rows
            // from its vehicle arrays.
            armyMissionGenerator.StartNewConvoyMission();
            SetMissionPanel(true);
            MissionGenerated = true;            
            RewardPanel.SetActive(false);
            BTN_StartMission();
        }
        SetHelicopterParameters();        
    }
    /// <summary>
    /// Unpauses, puts GameManager in the Destroy state and zeroes RewardForMission, so the reward
    /// counts only this mission.
    /// </summary>
    public void BTN_StartMission()
    {
        LANRIDORFlurry.Instance.pSetEventStr("Start Level " + PlayerPrefs.GetInt("currentmission").ToString());
        Time.timeScale = 1;
        GameManager.instance.missionState = GameManager.MissionState.Destroy;
        EnterBaseButton.SetActive(false);
        RewardForMission = 0;
        ReturnToBaseText.SetActive(false);
    }
    /// <summary>
    /// Pauses the game, advances the saved mission number, clears the convoy and shows the
    /// completed panel with red crosses. The reward shown is paid through GiveHimSomeMoney. Fuel is
    /// saved as a fraction of FuelMax so that a later Start can restore it.
    /// </summary>
    public void BTN_FinishMission()
    {
        LANRIDORFlurry.Instance.pSetEventStr("Win Level " + PlayerPrefs.GetInt("currentmission").ToString());
        Time.timeScale = 0;
        GameManager.instance.missionState = GameManager.MissionState.Finished;
        PlayerPrefs.SetInt("currentmission", PlayerPrefs.GetInt("currentmission") + 1);
        armyMissionGenerator.ClearAllVehicles();
        SetMissionPanel(false);
        MissionGenerated = false;        
        RewardPanel.SetActive(true);
        RewardForMissionText.text = RewardForMission.ToString();
        GiveHimSomeMoney(RewardForMission);
        GBNHZshow.Instance.ShowNow();
        PlayerPrefs.SetFloat("fuel", chopperControls.Fuel / chopperControls.FuelMax);
    }

    /// <summary>
    /// Costs 30 money for a full heal. Nothing happens when money is below 30.
    /// </summary>
    public void BTN_Heal()
    {
        if (money >= 30)
        {
            stats.HP = stats.Max_HP;
            GiveHimSomeMoney(-30);
        }
    }
    /// <summary>
    /// Same price and rule as BTN_Heal, but it refills fuel instead of HP.
    /// </summary>
    public void BTN_Refuel()
    {
        if (money >= 30)
        {
            chopperControls.Fuel = chopperControls.FuelMax;
            GiveHimSomeMoney(-30);
        }
    }
    /// <summary>
    /// Pauses and shows the dead screen. The repair button appears only once RepairTimer has run
    /// below zero; RewardedSurvive resets it to 120 seconds of play.
    /// </summary>
    public void Die()
    {
        LANRIDORFlurry.Instance.pSetEventStr("Lose Level " + PlayerPrefs.GetInt("currentmission").ToString());
        GBNHZshow.Instance.ShowNow();
        SetPause(true);
        DeadScreen.SetActive(true);
        if (RepairTimer < 0f)
        {
            RepairRewardButton.SetActive(true);
        }
        else
        {
            RepairRewardButton.SetActive(false);
        }
    }
    public void BTN_Restart()
    {
        LANRIDORFlurry.Instance.pSetEventStr("Replay Level " + PlayerPrefs.GetInt("currentmission").ToString());
        // Reloads scene index 1 after reporting the replay.
        Application.LoadLevel(1);
    }
    public void BTN_ReturnToMainMenu()
    {
        // Resets timeScale to 1 before loading scene 0, since the global time scale would
        // otherwise keep that scene paused.
        Time.timeScale = 1;
        Application.LoadLevel(0);
    }
    /// <summary>
    /// Restores full HP and fuel, unpauses, hides the dead screen and restarts the repair cooldown.
    /// </summary>
    public void RewardedSurvive()
    {
        stats.HP = stats.Max_HP;
        chopperControls.Fuel = chopperControls.FuelMax;
        SetPause(false);
        DeadScreen.SetActive(false);
        RepairTimer = RepairTimerCoolDown;
    }

    /// <summary>
    /// Pausing sets Time.timeScale to 0, which also stops every timer here that uses
    /// Time.deltaTime. The timeAds countdown keeps running because it uses unscaled time.
    /// </summary>
    public void SetPause(bool set)
    {
        if (set)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
