/*
 * Holds one helicopter's tuning data in a serializable nested class, so the values can be edited
 * in the Inspector. The component does no work of its own, since its Start and Update are empty.
 * Mass defaults to 1, Drag to 0.5 and the backward acceleration multiplier to 0.5; the other
 * numbers default to zero.
 */
using UnityEngine;

public class HelicopterStats : MonoBehaviour {

    [System.Serializable]
    public class Stats
    {
        [Header("Заводские настройки")]
        public float U_BasicSpeed;
        public float U_BasicHandiness;
        public float U_BasicFuel;
        public float U_BasicPrestige;

        [Header("Способности вертолета")]
        public float MaxSpeedVertical;
        public float MaxAccelerationVertical;
        public float MaxSpeedForward;
        public float MaxAccelerationForward;
        public float Mass=1;
        public float Drag = 0.5f;
        public float BackwardAccelerationMultiplier = 0.5f;

        [Header("Вооружение вертолета")]
        public float Damage;
        public float FireCooldown;
        public float MaxAmmo;
        public GameObject[] RocketLaunchers;
        public GameObject RocketPrefab;
        public GameObject[] Rotors;
    }

    public Stats stats;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
