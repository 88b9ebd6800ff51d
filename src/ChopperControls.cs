/*
 * Flies the player helicopter and tracks its fuel. Update drains fuel while the helicopter is off
 * the helipad, shows a warning below a fifth of capacity and ends the game once fuel runs out.
 * FixedUpdate turns the slider into forward thrust and a target tilt, and the vertical input axis
 * into lift. The tilt comes from blending between the rotations of the ForwardLimit and BackLimit
 * objects, which are read again every physics step.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;


public class ChopperControls : MonoBehaviour
{


	public Slider slider;
    Transform tr;
    Rigidbody rb;
	float AxisHor;
	float AxisVert;
	float sliderValue;
	/// <summary>
	/// Smoothed slider reading before the dead zone is applied; it is kept between physics steps so
	/// the smoothing carries over.
	/// </summary>
	private float sliderValueBeforeDeadZone;
	private float RotateHor = 100;
	private float SpeedVert = 250;
	private float SpeedForward = 50;
	public float SpeedMultiplier = 1;
	public float RotateMultiplier = 1;
    public Transform QuaternionsParent;
    public GameObject ForwardLimit;
    public GameObject BackLimit;
    Quaternion forwardLimit;
    Quaternion backLimit;
    float maxForwardValue;
    float maxBackValue;
    Quaternion TargetRotation;
    Vector3 forw;

    public float Fuel = 500;
    public float FuelMax = 500;
    public GameObject LowOnFuelWarning;
    public UnityEngine.UI.Text SpeedText;
    public bool OnTheHelipad;

	void Start ()
    {
		rb = GetComponent<Rigidbody> ();
        tr = transform;
        maxForwardValue = slider.maxValue;
        maxBackValue = slider.minValue;
	}

    void Update()
    {
        if (!OnTheHelipad)
        {
            // At 0.4 units per second, a full 500-unit tank lasts 1250 seconds of flight.
            Fuel -= Time.deltaTime * 0.4f;
        }

        if (Fuel < FuelMax * 0.2f)
        {
            LowOnFuelWarning.SetActive(true);
            // Death needs a time scale of exactly 1, so it does not trigger while the game is
            // frozen at time scale 0.
            if (Fuel < 0 && Time.timeScale == 1)
            {
                MenuManager.instance.Die();
            }
        }
        else
        {
            LowOnFuelWarning.SetActive(false);
        }
    }

    void FixedUpdate ()
	{
        
        if (Input.GetKey(KeyCode.X))
        {
            GetComponent<Shooting>().BTN_Shoot();
        }
        forwardLimit = ForwardLimit.transform.rotation;
        backLimit = BackLimit.transform.rotation;

        if (OnTheHelipad == true)
        {
            sliderValueBeforeDeadZone = 0;
        }
        else
        {
            // Lerp smooths the slider so thrust and tilt ramp in rather than jump; on the helipad
            // it is zero, so there is no thrust or tilt there.
            sliderValueBeforeDeadZone = Mathf.Lerp(sliderValueBeforeDeadZone, slider.value, Time.deltaTime);
        }

        // Values strictly between -1 and 5 count as zero, so small slider offsets give no thrust
        // and no tilt.
        if (sliderValueBeforeDeadZone > -1 && sliderValueBeforeDeadZone < 5)
        {
            sliderValue = 0;
        }
        else
        {
            sliderValue = sliderValueBeforeDeadZone;
        }

        if (sliderValue > 0)
        {
            // The offset removes the dead zone from the blend: with a maximum of 20 and a value of
            // 12.5, t is 7.5/15 = 0.5, halfway to the forward limit.
            TargetRotation = Quaternion.Slerp(QuaternionsParent.rotation, forwardLimit, (sliderValue - 5) / (maxForwardValue - 5));
        }
        else
        {
            // A zero slider value also lands here: with a minimum of -5, t is 1/-4, Slerp clamps
            // it to 0 and the target stays at QuaternionsParent's rotation. A value of -3 gives
            // -2/-4 = 0.5.
            TargetRotation = Quaternion.Slerp(QuaternionsParent.rotation, BackLimit.gameObject.transform.rotation, (sliderValue + 1) / (maxBackValue + 1));
        }

        AxisVert = CrossPlatformInputManager.GetAxis("Vertical");

        forw = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);
        
        rb.AddForce
        (
            Vector3.up * Time.deltaTime * AxisVert * SpeedVert * SpeedMultiplier
          + QuaternionsParent.forward * sliderValue * Time.deltaTime * SpeedForward * SpeedMultiplier
          ,ForceMode.Force
        );
        float rbvel = rb.velocity.magnitude;
        if (rbvel > 10 * SpeedMultiplier)
        {
            // This is a soft cap: each step closes only a deltaTime fraction of the gap to the
            // limit speed, so brief overshoot is possible.
            rb.velocity = Vector3.Lerp(rb.velocity, rb.velocity.normalized * 10 * SpeedMultiplier, Time.deltaTime);
        }

        // Shows the speed from before the cap was applied, scaled by 6.5 and truncated.
        SpeedText.text = ((int)(rbvel * 6.5f)).ToString();

        rb.MoveRotation(
            Quaternion.Slerp(tr.rotation, TargetRotation, Time.deltaTime * 1)
        );

    }
        
    
}
