/*
 * Drives a convoy vehicle with a NavMeshAgent along ArmyMissionsGenerator's looping chain of
 * waypoints. In a LinearConvoy mission every vehicle after the first chases the one ahead of it in
 * CorovanVehicles. The leader, and every vehicle in other mission types, moves on to the next
 * waypoint once within 15 units of the current one.
 */
using UnityEngine;

public class ConvoyBot : MonoBehaviour
{


    int CurrentWayPoint = 0;
    NavMeshAgent agent;
    public Transform CurrentTarget;
    public Transform TargetToFollow;
    public Vector3 DestinationOffset = Vector3.zero;
    /// <summary>
    /// Only UpdateIndex changes this, so a vehicle acts as leader until that is called.
    /// </summary>
    int IndexInCorovan = 0;

    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    void Start()
    {
        SetNewWayPoint();
    }
    void SetNewWayPoint()
    {
        agent.destination = ArmyMissionsGenerator.instance.ConvoyPointsChain[CurrentWayPoint].position + DestinationOffset;
        CurrentTarget = ArmyMissionsGenerator.instance.ConvoyPointsChain[CurrentWayPoint];
        CurrentWayPoint++;
        // The wrap uses ChainLength, not the array size, so the route loops back to waypoint 0.
        if (CurrentWayPoint >= ArmyMissionsGenerator.instance.ChainLength)
        {
            CurrentWayPoint = 0;
        }
    }

    public void UpdateIndex()
    {
        IndexInCorovan = ArmyMissionsGenerator.instance.CorovanVehicles.IndexOf(transform);
        // Lower avoidance priority values matter more to the agent, so the leader gets 1 and
        // vehicles further back yield. A vehicle missing from the list gets index -1 and priority
        // 0.
        agent.avoidancePriority = 1 + IndexInCorovan;
    }

    // Update is called once per frame
    void Update()
    {
        if (ArmyMissionsGenerator.instance.CurrentMissionType == ArmyMissionsGenerator.ArmyMissionType.LinearConvoy)
        {
            if (IndexInCorovan > 0)
            {
                // The target is refreshed every frame so followers keep tracking the moving
                // vehicle ahead.
                agent.destination = ArmyMissionsGenerator.instance.CorovanVehicles[IndexInCorovan - 1].position;
            }
            else
            {
                if (agent.hasPath && agent.remainingDistance < 15)
                {
                    SetNewWayPoint();
                }
            }
        }
        else
        {
            if (agent.hasPath && agent.remainingDistance < 15)
            {
                SetNewWayPoint();
            }
        }
    }
}
