using UnityEngine;

/// <summary>
/// The base's landing pad, a trigger: the player on it is OnTheHelipad, and may enter the base
/// once the mission is to return there.
/// </summary>
public class Helipad : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject != GameManager.instance.Player)
        {
            return;
        }
        other.GetComponent<ChopperControls>().OnTheHelipad = true;
        if (GameManager.instance.missionState == GameManager.MissionState.ReturnToBase)
        {
            MenuManager.instance.EnterBaseButton.SetActive(true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject == GameManager.instance.Player)
        {
            other.GetComponent<ChopperControls>().OnTheHelipad = false;
        }
    }
}
