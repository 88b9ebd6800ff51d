/*
 * A rocket that flies 100 units per second along its forward axis and damages any Stats it
 * triggers on. It leaves a detached explosion that lasts one second, and rockets that hit nothing
 * are destroyed after 10 seconds.
 */
using UnityEngine;

public class Missile : MonoBehaviour {
public float Damage;
public GameObject Explosion;
private float Timer;
public Collider cololider;
	// Use this for initialization
	void Start () {
		Destroy(gameObject, 10);
	}
	
	void Update () {
        transform.Translate(transform.forward * 100 * Time.deltaTime, Space.World);
        Timer += Time.deltaTime;
        if (Timer >= 0.2f)
        {
            cololider.enabled = true;
        }
	}

    void OnTriggerEnter(Collider other)
    {
        Stats HPstat = other.GetComponent<Stats>();
        if (HPstat != null)
        {
            HPstat.ChangeHP(-Damage);
        }
        Explosion.SetActive(true);
        // Unparented first, so destroying the rocket does not take the explosion with it.
        Explosion.transform.SetParent(null);
        Destroy(Explosion, 1);
        Destroy(gameObject);
    }
}
