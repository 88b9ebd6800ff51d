/*
 * Fires rockets from a cycle of launch points toward an aiming point. An auto-aim snaps to the
 * enemy vehicle closest in angle to the aim, but only when a ray confirms a clear line to it.
 * Update runs two timers that gate shots: a short cooldown after each rocket and a longer recharge
 * after MaxAmmo rockets. MenuManager sets Damage, MaxAmmo, CoolDown and Recharge from the
 * helicopter's upgrades, and each Missile receives the current Damage at launch.
 */
using UnityEngine;

public class Shooting : MonoBehaviour
{
    public GameObject RocketPrefab;
    private GameObject Rocket;
    public GameObject[] RocketSources;
    private GameObject Source;
    public int CurrentSource = 0;
    public GameObject aimingPoint;
    public float Damage = 10;
    public int MaxAmmo = 12;
    public float CoolDown = 0.2f;
    private float CoolDownTimer;
    public float Recharge = 0.4f;
    public float RechargeTimer = 0;
    public bool ReadyToShoot = true;
    public bool Charged = true;
    public AudioClip RocketLaunched;
    private AudioSource audioSource;
    private Transform cam;

    public Transform AutoAimTarget;

    public LayerMask NotPlayer;
    public LayerMask Enemy;

    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        cam = Camera.main.transform;
    }
    /// <summary>
    /// Scores each convoy vehicle, and each chopper with HP above 0, by the Quaternion.Dot between
    /// AimForward and the rotation looking at it, keeping the best. It returns the rotation toward
    /// that target and keeps AutoAimTarget set only when the score is above 0.991 and a 210 unit
    /// ray's first NotPlayer hit is on layer 9. Every other path clears AutoAimTarget and returns
    /// AimForward unchanged.
    /// </summary>
    private Quaternion CheckAutoAim(Quaternion AimForward)
    {
        //default
        AutoAimTarget = null;
        // Lower than any possible dot of two unit rotations, so the first candidate always becomes
        // the best.
        float BestAimMatch = -10;
        float temp;
        //if find a target - change rotation
        for (int i = 0; i < ArmyMissionsGenerator.instance.CorovanVehicles.Count; i++)
        {
            temp = Quaternion.Dot(AimForward, Quaternion.LookRotation(ArmyMissionsGenerator.instance.CorovanVehicles[i].position - transform.position));
            if (temp > BestAimMatch)
            {
                AutoAimTarget = ArmyMissionsGenerator.instance.CorovanVehicles[i];
                BestAimMatch = temp;
            }
        }
        for (int i = 0; i < ArmyMissionsGenerator.instance.VehicleChoppers.Length; i++)
        {
            if (ArmyMissionsGenerator.instance.VehicleChoppers[i].GetComponent<Stats>().HP > 0)
            {
                temp = Quaternion.Dot(AimForward, Quaternion.LookRotation(ArmyMissionsGenerator.instance.VehicleChoppers[i].GetComponent<ArmyBot>().Helicopter.position - transform.position));
                if (temp > BestAimMatch)
                {
                    AutoAimTarget = ArmyMissionsGenerator.instance.VehicleChoppers[i].GetComponent<ArmyBot>().Helicopter;
                    BestAimMatch = temp;
                }
            }
        }
        //if dot of AutoAimTarget and aim forward > 0.991  and not destroyed - Set Aim to target
        if (BestAimMatch > 0.991f)
        {
            RaycastHit hit;
            Ray ray = new Ray(transform.position, AutoAimTarget.position - transform.position);
            if (Physics.Raycast(ray, out hit, 210, NotPlayer))
            {
                //if hit something
                if (hit.collider.gameObject.layer == 9)
                {
                    //hit Enemy
                    return Quaternion.LookRotation(AutoAimTarget.position - transform.position);
                }
                else
                {
                    Debug.DrawRay(transform.position, AutoAimTarget.position - transform.position);
                    AutoAimTarget = null;
                    return AimForward;
                }
            }
            else
            {
                AutoAimTarget = null;
                return AimForward;
            }
        }
        else
        {
            AutoAimTarget = null;
            return AimForward;
        }
    }
    /// <summary>
    /// Discards the returned rotation and runs CheckAutoAim only for its side effect of setting or
    /// clearing AutoAimTarget. If the aim ray hits nothing within 210 units, the previous target
    /// stays.
    /// </summary>
    public void FindTargetForAutoAim()
    {
        RaycastHit hit;
        Ray ray = new Ray(transform.position, aimingPoint.transform.position - transform.position);
        if (Physics.Raycast(ray, out hit, 210, NotPlayer))
        {
            CheckAutoAim(Quaternion.LookRotation(hit.point - transform.position));
        }
    }
    public void BTN_Shoot()
    {
        if (ReadyToShoot)
        {  //if in cd
            Vector3 AimingPointStorage = Vector3.zero; 
            // While a target is held, the aiming point is moved onto it for the ray and then put
            // back afterwards.
            if(AutoAimTarget != null)
            {
                AimingPointStorage = aimingPoint.transform.position;
                aimingPoint.transform.position = AutoAimTarget.position;
            }
            Quaternion RocketDirection;
            RaycastHit hit;
            Ray ray = new Ray(transform.position, aimingPoint.transform.position - transform.position);
            if (Physics.Raycast(ray, out hit, 1000, NotPlayer))
            {
                RocketDirection = CheckAutoAim(Quaternion.LookRotation(hit.point - transform.position));
                //Shooting with warning
                
                if (AutoAimTarget != null)
                {
                    // Aims from the launch point that fires next rather than from the helicopter
                    // centre. If that direction scores below 0.5 against the plain aim direction,
                    // the plain direction is used.
                    RocketDirection = Quaternion.LookRotation(AutoAimTarget.position - RocketSources[CurrentSource % RocketSources.Length].transform.position);
                    if (Quaternion.Dot(RocketDirection, Quaternion.LookRotation(aimingPoint.transform.position - transform.position)) < 0.5f)
                    {
                        RocketDirection = Quaternion.LookRotation(aimingPoint.transform.position - transform.position);
                        Debug.Log("Weird shooting" + Quaternion.Dot(RocketDirection, Quaternion.LookRotation(aimingPoint.transform.position - transform.position)));
                    }
                }
            }
            else
            {
                // Nothing was hit within 1000 units, so the rocket fires straight at the aiming
                // point without auto-aim.
                RocketDirection = Quaternion.LookRotation(aimingPoint.transform.position - transform.position);
            }
            if (AimingPointStorage != Vector3.zero)
            {
                aimingPoint.transform.position = AimingPointStorage;
            }
            ShootOneRocket(RocketDirection);
        }
    }

    /// <summary>
    /// Launch points are used in turn, so with two sources, shots 0, 1 and 2 come from sources 0, 1
    /// and 0. After MaxAmmo shots Charged turns false. ReadyToShoot then stays false through the
    /// recharge, because Update skips the cooldown until the recharge is done.
    /// </summary>
    public void ShootOneRocket(Quaternion rotat)
    {
        if (ReadyToShoot)
        {  //if in cd
            Source = RocketSources[CurrentSource % RocketSources.Length];
            Rocket = Instantiate(RocketPrefab, Source.transform.position, rotat);
            Rocket.GetComponent<Missile>().Damage = Damage;
            CurrentSource++;
            ReadyToShoot = false;
            CoolDownTimer = 0;
            if (CurrentSource >= MaxAmmo)
            {
                RechargeTimer = 0;
                Charged = false;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Reloading comes first: after Recharge seconds the shot count resets, and ReadyToShoot
        // returns one cooldown later. With MenuManager's values that is 50 rockets 0.1 s apart,
        // then a 4 s reload. Both timers use scaled time and stop while the game is paused.
        if (!Charged)
        {   //if not charged
            RechargeTimer += Time.deltaTime;
            if (RechargeTimer >= Recharge)
            {   //if charging is finish
                Charged = true;
                CurrentSource = 0;
                RechargeTimer = 0;
            }
        }
        else
        {
            if (!ReadyToShoot)
            {   //if not yet ready to shoot
                CoolDownTimer += Time.deltaTime;
                if (CoolDownTimer >= CoolDown)
                {  //if CD is finish
                    ReadyToShoot = true;
                    CoolDownTimer = 0;
                }
            }
        }
    }
}
