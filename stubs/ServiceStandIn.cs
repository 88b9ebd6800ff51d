// Shared part of the two outside services' stand-ins (GBNHZshow, LANRIDORFlurry): the first copy
// becomes Instance and is kept across scene loads; a later copy removes itself.
using UnityEngine;

public class ServiceStandIn<T> : MonoBehaviour where T : ServiceStandIn<T>
{
    public static T Instance;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = (T)this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }
}
