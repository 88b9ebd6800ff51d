/*
 * Spins the rotor about its own up axis at 2100 degrees per second, regardless of frame rate.
 */
using UnityEngine;

public class ChopperRotorAutoRotation : MonoBehaviour {

    Transform tr;

	void Start ()
    {
        tr = transform;
	}
	
	void Update ()
    {
        tr.Rotate(Vector3.up * 2100 * Time.deltaTime);
	}
}
