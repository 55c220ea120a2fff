/*
 * Tracks a tank's health. ApplyDamage scales each hit by damageDealt and flashes the body, turret
 * and barrel red for half a second when the tank survives. Once health is zero or less, it passes
 * the health to TankStateController.CheckHealth instead. TankDisabled blackens the parts and
 * destroys the tank.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TankDamaged : MonoBehaviour
{
	[Header("Damage System Settings.")]
	[Tooltip("HP of the tank")]
	[SerializeField] private float health;
    [Tooltip("Damage dealt per shot")]
    [SerializeField] private int damageDealt;

    private Coroutine flashCorountine;
 
    private MeshRenderer tankRenderer;
    private MeshRenderer cannonRenderer;
    private MeshRenderer barrelRenderer;
 
    private Color OriginalColour;

    void Start()
    {
        // GetComponentInChildren checks this object first; this renderer's colour at Start is the
        // one each flash restores to all three renderers.
        tankRenderer = GetComponentInChildren<MeshRenderer>();
        cannonRenderer = GetComponent<AttackController>().head.GetComponent<Transform>().GetChild(0).GetComponent<MeshRenderer>();
        barrelRenderer = GetComponent<AttackController>().head.GetComponent<Transform>().GetChild(0).GetChild(0).GetChild(0).GetComponent<MeshRenderer>();

        if (tankRenderer)
        {
            OriginalColour = tankRenderer.material.color;
        }
    }

    public void ApplyDamage(int damage)
    {
        Debug.Log("Taking damage");
        // Example: damage 15 with damageDealt 2 removes 30, so health 20 becomes -10 and
        // CheckHealth receives -10.
        int processedDamage = damage * damageDealt;
        if (health > 0)
        {
            health -= processedDamage;
        }

        // Stops a running flash first so overlapping hits don't interleave colour changes; the
        // next flash then starts a fresh 0.5 s.
        if (flashCorountine != null)
        {
            StopCoroutine(flashCorountine);
        }
        if (health <= 0)
        {
            GetComponent<TankStateController>().CheckHealth(health);
        }
        else
        {
            flashCorountine = StartCoroutine(FlashDamage());
        }

    }

    IEnumerator FlashDamage()
    {
        if (tankRenderer)

        {
            tankRenderer.material.color = Color.red;
            cannonRenderer.material.color = Color.red;
            barrelRenderer.material.color = Color.red;
            yield return new WaitForSeconds(0.5f);
            tankRenderer.material.color = OriginalColour;
            cannonRenderer.material.color = OriginalColour;
            barrelRenderer.material.color = OriginalColour;
        }
    }

    public void TankDisabled()
    {
        tankRenderer.material.color = Color.black;
        cannonRenderer.material.color = Color.black;
        barrelRenderer.material.color = Color.black;
        // The whole GameObject is removed after 0.3 s, so the blackened parts stay visible
        // briefly.
        Destroy(this.gameObject, 0.3f);
    }

    public float GetHealth()
    {
        return health;
    }
}
