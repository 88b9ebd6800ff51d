// Stand-in for the ad service's component. It shows no ad and sends nothing: ShowNow prints one
// line on standard output where an ad would be shown.
using UnityEngine;

public class GBNHZshow : MonoBehaviour
{
    public static GBNHZshow Instance;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void ShowNow() => System.Console.WriteLine("[ad] an ad is shown");
}
