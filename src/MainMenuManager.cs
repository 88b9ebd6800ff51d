/*
 * Main menu buttons: one loads the scene at build index 1, and two test buttons set money to 99999
 * or wipe all saved prefs.
 */
using UnityEngine;

public class MainMenuManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
    public void StartGame()
    {
        Application.LoadLevel(1);
    }

    public void test1()
    {
        PlayerPrefs.SetInt("money", 99999);
    }
    public void test2()
    {
        // Every PlayerPrefs key is removed, including the PauseADS counter, before the menu scene
        // reloads.
        PlayerPrefs.DeleteAll();
        Application.LoadLevel(0);
    }
}
