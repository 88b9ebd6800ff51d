using UnityEngine;

/// <summary>
/// An escort chopper of the convoy; Helicopter is the part that auto-aim and rockets aim at.
/// </summary>
public class ArmyBot : MonoBehaviour
{
    public Transform Helicopter;
}
