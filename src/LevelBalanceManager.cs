/*
 * On Start, when the BalanceCentral singleton exists, each ammo amount, enemy damage, enemy max
 * health, health pickup amount and player speed in the referenced components is raised or lowered
 * by a percentage that BalanceCentral returns for the active scene. The arrays come from the
 * inspector or from FindParents, which must run before Start for its results to be used here.
 */
using UnityEngine;

public class LevelBalanceManager : MonoBehaviour
{
    private GameObject ammoPickupsParent;
    [SerializeField]
    private AmmoPickupC17[] ammoPickupsC17;

    private GameObject enemiesParent;
    [SerializeField]
    private EnemyWeapon[] enemiesWeapon;
    [SerializeField]
    private Stats[] enemiesStats;

    private GameObject healthPacksParent;
    [SerializeField]
    private HealthPickup[] healthPickups;

    private GameObject FPSPlayer;
    [SerializeField]
    private FPSRigidBodyWalker ridigBodyWalker;

    // Use this for initialization
    void Start()
    {

        // With no BalanceCentral singleton, every value keeps its authored amount.
        if(BalanceCentral.instance != null)
        {
            ChangeBalance_AmmoPickups();

            ChangeBalance_EnemyDamage();

            ChangeBalance_EnemyHP();

            ChangeBalance_HealthPickups();

            ChangeBalance_PlayerSpeed();
        }

        

    }

    private void ChangeBalance_AmmoPickups()
    {
        for (int i = 0; i < ammoPickupsC17.Length; i++)
        {
            if(ammoPickupsC17[i])
            {
                // The percentage is truncated toward zero after scaling; for example, 30 ammo at
                // 20 gives 30 + (int)6 = 36, and at -10 gives 27.
                ammoPickupsC17[i].ammoToAdd = ammoPickupsC17[i].ammoToAdd + (int)(BalanceCentral.instance.GetAmmoDrops() * ((float)ammoPickupsC17[i].ammoToAdd / 100) );
            }
        }
    }

    private void ChangeBalance_EnemyDamage()
    {
        for (int i = 0; i < enemiesWeapon.Length; i++)
        {
            if (enemiesWeapon[i])
            {
                // Same integer rule as ammo: damage 12 at 50 percent becomes 18.
                enemiesWeapon[i].damage = enemiesWeapon[i].damage + (int)(BalanceCentral.instance.GetAIDamage() * ((float)enemiesWeapon[i].damage / 100));
            }
        }
    }

    private void ChangeBalance_EnemyHP()
    {
        for (int i = 0; i < enemiesStats.Length; i++)
        {
            if (enemiesStats[i])
            {
                // A percentage of zero, which BalanceCentral returns for unknown scene names,
                // leaves health unchanged.
                enemiesStats[i].MaxHealth = enemiesStats[i].MaxHealth + (int)(BalanceCentral.instance.GetAIHealthPoints() * ((float)enemiesStats[i].MaxHealth / 100));
            }
        }

    }

    private void ChangeBalance_HealthPickups()
    {
        for (int i = 0; i < healthPickups.Length; i++)
        {
            if (healthPickups[i])
            {
                healthPickups[i].healthToAdd = healthPickups[i].healthToAdd + (int)(BalanceCentral.instance.GetHealthPacks() * ((float)healthPickups[i].healthToAdd / 100));
            }
        }
    }

    private void ChangeBalance_PlayerSpeed()
    {
        // Speeds are floats, so nothing is truncated; walk speed 4 at 25 percent becomes 5, and
        // sprint speed scales by the same percentage.
        ridigBodyWalker.walkSpeed = ridigBodyWalker.walkSpeed + (BalanceCentral.instance.GetPlayerSpeed() * (ridigBodyWalker.walkSpeed/ 100 ));
        ridigBodyWalker.sprintSpeed = ridigBodyWalker.sprintSpeed + (BalanceCentral.instance.GetPlayerSpeed() * (ridigBodyWalker.sprintSpeed / 100));

    }


    //All the GameObject look for the parent of the elements in the scene
    public void FindParents()
    {
        //Get script references for AmmoPickups
        ammoPickupsParent = GameObject.Find("Ammo Pickups");
        // GameObject.Find returns only active objects, so each named parent must be active in the
        // scene.
        ammoPickupsC17 = ammoPickupsParent.GetComponentsInChildren<AmmoPickupC17>();

        //Get script references for Enemies
        enemiesParent = GameObject.Find("Enemies");
        enemiesWeapon = enemiesParent.GetComponentsInChildren<EnemyWeapon>();
        enemiesStats = enemiesParent.GetComponentsInChildren<Stats>();

        //Get script references for Health Pickups
        healthPacksParent = GameObject.Find("Health Pickups");
        healthPickups = healthPacksParent.GetComponentsInChildren<HealthPickup>();

        //Get script references for First Person Player
        FPSPlayer = GameObject.Find("FPS Player");
        ridigBodyWalker = FPSPlayer.GetComponentInChildren<FPSRigidBodyWalker>();




    } //end: FindParents()
}
