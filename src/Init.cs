/*
 * On Awake, spawns a copy of each prefab in prefs, in array order.
 */
using UnityEngine;

public class Init : MonoBehaviour {

    public GameObject[] prefs;

	// Use this for initialization
	void Awake ()
    {
        foreach (GameObject go in prefs)
        {
            Instantiate(go);
        }
    }
}
