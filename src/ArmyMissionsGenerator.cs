using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes each mission's enemy convoy: civil vehicles and tanks on the waypoint chain, escort
/// choppers above it.
/// </summary>
public class ArmyMissionsGenerator : MonoBehaviour
{
    public static ArmyMissionsGenerator instance = null;
    public enum ArmyMissionType
    {
        // Only the leader walks the chain; each other vehicle follows the one ahead.
        LinearConvoy = 0,
        // Every vehicle walks the chain itself, kept apart by its DestinationOffset.
        ParallelConvoy = 1
    }
    public ArmyMissionType CurrentMissionType;
    public Transform[] ConvoyPointsChain;
    public int ChainLength;
    public List<Transform> CorovanVehicles = new List<Transform>();
    public GameObject[] VehicleCivil;
    public GameObject[] VehicleTanks;
    public GameObject[] VehicleChoppers;
    public GameObject CivilPrefab;
    public GameObject TankPrefab;
    public GameObject ChopperPrefab;
    public float VehicleSpacing = 10;
    public float ChopperHeight = 15;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void StartNewConvoyMission()
    {
        ClearAllVehicles();
        int mission = PlayerPrefs.GetInt("currentmission");
        CurrentMissionType = mission % 2 == 1 ? ArmyMissionType.LinearConvoy : ArmyMissionType.ParallelConvoy;
        VehicleCivil = new GameObject[1 + mission / 2];
        VehicleTanks = new GameObject[1 + mission / 3];
        VehicleChoppers = new GameObject[1 + mission / 4];
        Vector3 start = ConvoyPointsChain[0].position;
        Vector3 back = (start - ConvoyPointsChain[1].position).normalized * VehicleSpacing;
        for (int i = 0; i < VehicleCivil.Length + VehicleTanks.Length; i++)
        {
            bool civil = i < VehicleCivil.Length;
            Vector3 offset = Vector3.right * VehicleSpacing * i;
            bool parallel = CurrentMissionType == ArmyMissionType.ParallelConvoy;
            GameObject vehicle = Instantiate(civil ? CivilPrefab : TankPrefab, start + (parallel ? offset : back * i), Quaternion.identity);
            if (parallel)
            {
                vehicle.GetComponent<ConvoyBot>().DestinationOffset = offset;
            }
            if (civil)
            {
                VehicleCivil[i] = vehicle;
            }
            else
            {
                VehicleTanks[i - VehicleCivil.Length] = vehicle;
            }
            CorovanVehicles.Add(vehicle.transform);
        }
        foreach (Transform vehicle in CorovanVehicles)
        {
            vehicle.GetComponent<ConvoyBot>().UpdateIndex();
        }
        for (int i = 0; i < VehicleChoppers.Length; i++)
        {
            VehicleChoppers[i] = Instantiate(ChopperPrefab, ConvoyPointsChain[i % ChainLength].position + Vector3.up * ChopperHeight, Quaternion.identity);
        }
    }

    /// <summary>
    /// Destroys the mission's vehicles but keeps the arrays' lengths: the mission panel draws one
    /// crossed-out sprite per vehicle from them.
    /// </summary>
    public void ClearAllVehicles()
    {
        foreach (GameObject[] kind in new[] { VehicleCivil, VehicleTanks, VehicleChoppers })
        {
            foreach (GameObject vehicle in kind)
            {
                Destroy(vehicle);
            }
        }
        CorovanVehicles.Clear();
    }
}
