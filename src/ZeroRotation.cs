using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Keeps the player's heading level (no pitch or roll in the world) and turns it with the
/// Horizontal axis; ChopperControls pushes and tilts the helicopter along it.
/// </summary>
public class ZeroRotation : MonoBehaviour
{
    public float RotateHorMultiplier = 1;
    // Degrees per second at a full axis and a multiplier of 1.
    public float TurnSpeed = 10;
    float yaw;

    void Start()
    {
        yaw = transform.eulerAngles.y;
    }

    void Update()
    {
        yaw += CrossPlatformInputManager.GetAxis("Horizontal") * RotateHorMultiplier * TurnSpeed * Time.deltaTime;
        transform.rotation = Quaternion.Euler(0, yaw, 0);
    }
}
