/*
 * Single scene-wide game state that tracks the mission phase, refreshes the auto-aim crosshair and
 * relays the on-screen shoot button to the player's Shooting component. When the convoy is gone
 * and every escort helicopter has no HP left, the mission moves to ReturnToBase. Entering the base
 * freezes time, and leaving it starts a new convoy mission.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
    public static GameManager instance = null;
    public enum MissionState
    {
        Destroy = 0,
        ReturnToBase = 10,
        Finished = 20
    }
    public MissionState missionState;

    void Awake()
    {
        if (instance == null)
        {
            // A second copy destroys its whole GameObject, keeping the first one as instance.
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    ArmyMissionsGenerator armyMissionGenerator;

	// Use this for initialization
	void Start () {
        armyMissionGenerator = ArmyMissionsGenerator.instance;
        shooting = Player.GetComponent<Shooting>();
        cam = Camera.main;
	}
	
	public void CheckMissionStatus()
    {
        // If VehicleChoppers is empty, the flag stays true and the mission advances as soon as the
        // convoy list is empty.
        if ((missionState == MissionState.Destroy) && (armyMissionGenerator.CorovanVehicles.Count == 0))
        {
            everyBodyDied = true;
            for (int i = 0; i < armyMissionGenerator.VehicleChoppers.Length; i++)
            {
                if (armyMissionGenerator.VehicleChoppers[i].GetComponent<Stats>().HP > 0)
                {
                    everyBodyDied = false;
                }
            }

            if (everyBodyDied)
            {
                missionState = MissionState.ReturnToBase;
                MenuManager.instance.ReturnToBaseText.SetActive(true);
            }
        }
    }

    public GameObject Player;
    bool everyBodyDied;
    private Shooting shooting;
    private bool ShootPressed;

    [Header("AutoAim")]
    public RectTransform AutoAimCrossHair;
    float AutoAimTimer;
    public Transform AutoAimTarget;
    Camera cam;

    void Update()
    {
        AutoAimTimer += Time.deltaTime;
        // Target searches run about ten times a second rather than every frame; the crosshair
        // still follows the cached target every frame.
        if (AutoAimTimer > 0.1f)
        {
            shooting.FindTargetForAutoAim();
            AutoAimTarget = shooting.AutoAimTarget;
            AutoAimTimer = 0;
        }

        if (AutoAimTarget != null)
        {
            AutoAimCrossHair.position = cam.WorldToScreenPoint(AutoAimTarget.position);
        }
        else
        {
            // Without a target, the crosshair goes back to its anchor point.
            AutoAimCrossHair.anchoredPosition = Vector2.zero;
        }

        if (ShootPressed)
        {
            // The button stays held between the press and release calls, so firing repeats every
            // frame.
            shooting.BTN_Shoot();
        }
    }

    public void BTN_ShootPressed()
    {
        ShootPressed = true;
    }
    public void BTN_ShootReleased()
    {
        ShootPressed = false;
    }


    public void BTN_EnterBase()
    {
        missionState = MissionState.Finished;
        // Time scale 0 also stops ChopperControls from ending the game on empty fuel.
        Time.timeScale = 0;
    }

    public void BTN_ExitBase()
    {
        armyMissionGenerator.StartNewConvoyMission();
        Time.timeScale = 1;
    }

    public void PauseADS()
    {
        int shw = PlayerPrefs.GetInt("PauseADS", 0);
        shw++;
        // The counter is kept in PlayerPrefs, so every third call over all sessions triggers
        // ShowNow: calls 3, 6, 9 and so on.
        if (shw % 3 == 0)
        {
            GBNHZshow.Instance.ShowNow();
        }
        PlayerPrefs.SetInt("PauseADS", shw);
    }
}
