/*
 * Tilts the object's Rigidbody toward one of the two limit rotations from ChopperControls, in
 * proportion to how far the slider is pushed toward that end of its range.
 */
using UnityEngine;

public class HelicopterAutoRotation : MonoBehaviour {

    float sliderValue;
    Vector3 previousPosition;
    Transform tr;
    Rigidbody rb;
    ChopperControls chopperControls;
    Quaternion ForwardLimit;
    Quaternion BackLimit;
    Quaternion CurrentRotation;
    Quaternion TargetRotation;
    float maxForwardValue;
    float maxBackValue;

	// Use this for initialization
	void Start ()
    {
        tr = transform;
        rb = GetComponent<Rigidbody>();
        chopperControls = FindObjectOfType<ChopperControls>();
        ForwardLimit = chopperControls.ForwardLimit.transform.localRotation;
        // Start stores the limits' local rotations, but Update replaces them with the world
        // rotations every frame.
        BackLimit = chopperControls.BackLimit.transform.localRotation;
        maxForwardValue = chopperControls.slider.maxValue;
        maxBackValue = chopperControls.slider.minValue;
	}
	
	// Update is called once per frame
	void Update ()
    {
        ForwardLimit = chopperControls.ForwardLimit.transform.rotation;
        BackLimit = chopperControls.BackLimit.transform.rotation;
        sliderValue = chopperControls.slider.value;
        if (sliderValue>0)
        {
            TargetRotation = Quaternion.Slerp(tr.localRotation, ForwardLimit, sliderValue / maxForwardValue);
        }
        else
        {
            // For negative values both numbers are negative, so t is positive: a slider at -3 with
            // a minimum of -6 gives 0.5.
            TargetRotation = Quaternion.Slerp(tr.localRotation, BackLimit, sliderValue / maxBackValue);
        }

        Debug.Log(-sliderValue / maxBackValue);
        // Each frame covers a deltaTime fraction of the remaining turn, so the tilt eases in.
        rb.MoveRotation(
            Quaternion.Slerp(tr.localRotation, TargetRotation, Time.deltaTime)
        );
    }
}
