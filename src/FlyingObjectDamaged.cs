using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyingObjectDamaged : MonoBehaviour
{
    #region PRIVATE VARIABLES

    [Header("Damage System Settings.")]
    [Tooltip("Health points of the helicopter")]
    [SerializeField] private float health;   
    [Tooltip("Value for damaging the vehicle, this value is multiplied for the original weapon value per shot")]
    [SerializeField] private int damageValue;

    //Vehicle meshes components (four wheels, six holders, body, lights)
    [Header("Vehicle meshes")]
    [Tooltip("Mesh renderer from each of the parts from the model")]
    [SerializeField] private List<MeshRenderer> vehicleRenderers;
    [Tooltip("Skin mesh renderer from each of the parts from the model")]
    [SerializeField] private List<SkinnedMeshRenderer> vehicleSkinRenderers;

    private Coroutine flashCorountine;
    private Color originalColour;

    #endregion


    #region UNITY METHODS

    // Start is called before the first frame update
    void Start()
    {
        if(vehicleRenderers.Count > 0)
        {
            originalColour = vehicleRenderers[0].material.color;
        }

        else if (vehicleSkinRenderers.Count > 0)
        {
            originalColour = vehicleSkinRenderers[0].material.color;
        }
    }

    #endregion



    #region PUBLIC METHODS

    public void ApplyDamage(int damage)
    {
        //A vehicle already destroyed takes no more damage, so it is destroyed once
        if (health <= 0)
        {
            return;
        }

        Debug.Log("Taking damage");
        //Multiply the given damage for each shoot multiplied by the value set on damage value (this value is set while instantiating the damage component)
        int calculateDmg = damage * damageValue;

        //Health is higher than 0 here, apply damage
        health -= calculateDmg;

        //If the flash coroutine is running stop it to avoid overflow
        if (flashCorountine != null)
        {
            StopCoroutine(flashCorountine);
        }

        //If health is lower or equal to 0, destroy the vehicle
        if (health <= 0)
        {
            Debug.Log("Is dead");
            gameObject.SendMessage("DestroyVehicle");
        }

        //Else, keep on playing damage while the vehicle is on air
        else
        {
            flashCorountine = StartCoroutine(FlashDamage());
        }
        
    }

    /// <summary>
    /// Coroutine created to make a flash while applying damage, if the vehicle has no health left, the coroutine stop it to enable again
    /// as soon as the vehicle get destroyed
    /// </summary>
    /// <returns></returns>
    IEnumerator FlashDamage()
    {
        //First, damage the visible part of the vehicle, that's the mesh renderer
        if(vehicleRenderers.Count > 0)
        {
            foreach (MeshRenderer r in vehicleRenderers) 
            { 
                r.material.color = Color.red;
            }

            //Wait for 0.5 seconds before restore it again to its original colour
            yield return new WaitForSeconds(0.5f);

            foreach (MeshRenderer r in vehicleRenderers)
            {
                r.material.color = originalColour;
            }

        }
        //This part is exactly the same as previous one but this is for when the model has a skin mesh renderer attached to itself
        else if (vehicleSkinRenderers.Count > 0)
        {            
            foreach (SkinnedMeshRenderer r in vehicleSkinRenderers)
            {
                Material[] materials = r.materials;

                foreach(Material m in materials)
                {
                    m.color = Color.red;
                }
            }

            yield return new WaitForSeconds(0.5f);

            foreach (SkinnedMeshRenderer r in vehicleSkinRenderers)
            {
                Material[] materials = r.materials;

                foreach (Material m in materials)
                {
                    m.color = originalColour;
                }
            }
        }
    }

    public Material GetVehicleMaterial()
    {
        if(vehicleRenderers.Count > 0)
        {
            return vehicleRenderers[0].material;
        }

        else if (vehicleSkinRenderers.Count > 0)
        {
            return vehicleSkinRenderers[0].materials[Mathf.Min(1, vehicleSkinRenderers[0].materials.Length - 1)];
        }

        return null;
    }

    #endregion
}
