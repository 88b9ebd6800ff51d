// Stand-in for the analytics service's component. It sends nothing: each event is printed on
// standard output with its values.
using UnityEngine;

public class LANRIDORFlurry : MonoBehaviour
{
    public static LANRIDORFlurry Instance;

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

    public void pSetEventStr(string eventName) => System.Console.WriteLine("[analytics] " + eventName);
    public void pSetEventKeyVal(string eventName, string value) => System.Console.WriteLine("[analytics] " + eventName + ": " + value);
    public void pSetEventNameKeyVal(string eventName, string key, string value) =>
        System.Console.WriteLine("[analytics] " + eventName + ": " + key + " = " + value);
}
