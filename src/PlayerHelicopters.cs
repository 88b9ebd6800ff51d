using UnityEngine;

/// <summary>
/// Holds a helicopter list; selection does nothing.
/// </summary>
public class PlayerHelicopters : MonoBehaviour {
    public GameObject[] Helicopters;
	// Use this for initialization
	void Start () {
	
	}

    public void SelectHelicopter()
    {
    }
	
}
