using UnityEngine;

/// <summary>
/// Hit points of the player, a convoy vehicle or an escort chopper; an enemy's Reward is added to
/// the mission's reward when it is destroyed.
/// </summary>
public class Stats : MonoBehaviour
{
    public float HP = 100;
    public float Max_HP = 100;
    public int Reward;

    public void ChangeHP(float amount)
    {
        bool wasAlive = HP > 0;
        HP += amount;
        if (HP > Max_HP)
        {
            HP = Max_HP;
        }
        if (!wasAlive || HP > 0)
        {
            return;
        }
        if (gameObject == GameManager.instance.Player)
        {
            MenuManager.instance.Die();
            return;
        }
        ArmyMissionsGenerator army = ArmyMissionsGenerator.instance;
        if (army.CorovanVehicles.Remove(transform))
        {
            // The next vehicle takes the lead.
            foreach (Transform vehicle in army.CorovanVehicles)
            {
                vehicle.GetComponent<ConvoyBot>().UpdateIndex();
            }
            Destroy(gameObject);
        }
        else
        {
            // A downed chopper stays in VehicleChoppers, counted as dead by its HP.
            gameObject.SetActive(false);
        }
        MenuManager.instance.RewardForMission += Reward;
        GameManager.instance.CheckMissionStatus();
    }
}
