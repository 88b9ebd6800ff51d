using UnityEngine;

public class HeightMeter : MonoBehaviour
{

    Transform pltr;
    UnityEngine.UI.Text txt;
    public float Y_Offset;
    public float Y_Multiplier;

	// Use this for initialization
	void Start ()
    {
        txt = GetComponent<UnityEngine.UI.Text>();
        pltr = GameManager.instance.Player.transform;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Readout is height times Y_Multiplier plus Y_Offset, truncated; y 20 with multiplier 3
        // and offset 0 shows 60.
        txt.text = ((int)(pltr.position.y * Y_Multiplier+Y_Offset)).ToString();
	}
}
