/*
 * Tracks the helicopter's health and tints the helicopter and turret meshes red for half a second
 * on each hit that does not kill it. On a lethal hit it restores the colours, asks the cube pickup
 * manager to spawn blocks once per helicopter material, and destroys the object.
 * SetUpHelicopterDamage must run before hits count: it caches the original colours and raises
 * health from 0 to 1000, and ApplyDamage ignores hits while health is at or below 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HelicopterDamage : MonoBehaviour
{
    [Header("Damage System Settings.")]
    [Tooltip("HP of the tank")]
    [SerializeField] private float health = 0;
    [SerializeField] private CubePickupManager cubePickUpManager;
    [SerializeField] private SkinnedMeshRenderer helicopterSkinnedRenderer;
    [SerializeField] private SkinnedMeshRenderer turretSkinnedRenderer;
    private Coroutine flashCorountine;
    private Color[] helicopterOriginalColors;
    private Color turretOriginalColor;
    private Material[] helicopterMaterials;

    // Use this for initialization
    void Start()
    {
        
        // Falls back to scene lookups by object name when the inspector left the renderers empty.
        if(!helicopterSkinnedRenderer)
        {
            helicopterSkinnedRenderer = GameObject.Find("Helicopter_obj").GetComponent<SkinnedMeshRenderer>();
        }

        if(!turretSkinnedRenderer)
        {
            turretSkinnedRenderer = GameObject.Find("Turret_gun").GetComponent<SkinnedMeshRenderer>();
        }
    }

    private void BlockyExplosion()
    {
        // Undoes any red tint from an interrupted flash so the spawned blocks take the original
        // colours.
        SetMaterialOriginalColor();

        for (int i = 0; i < helicopterSkinnedRenderer.materials.Length; ++i)
        {
            cubePickUpManager.SpawnBlocks(transform.position, helicopterSkinnedRenderer.materials[i] );
        }

        Destroy(gameObject);
    }

    private void SetMaterialOriginalColor()
    {
        turretSkinnedRenderer.material.color = turretOriginalColor;

        for (int i = 0; i < helicopterSkinnedRenderer.materials.Length; ++i)
        {
            // Needs helicopterOriginalColors to hold one entry per material, in the order
            // SetUpHelicopterDamage filled it.
            helicopterSkinnedRenderer.materials[i].color = helicopterOriginalColors[i];
        }
    }

    private void SetMaterialDamageColor()
    {
        turretSkinnedRenderer.material.color = Color.red;

        for (int i = 0; i < helicopterSkinnedRenderer.materials.Length; ++i)
        {
            helicopterSkinnedRenderer.materials[i].color = Color.red;
        }
    }


    public void ApplyDamage(int damage)
    {
        // A helicopter already blown up takes no more damage, so it blows up once.
        if (health <= 0.0f)
        {
            return;
        }

        // Example: from 1000, four hits of 300 leave 700, 400, 100 and then -200, and only the
        // fourth one triggers the explosion.
        health -= damage;

        // Stopping the running flash keeps its delayed colour restore from firing in the middle of
        // the new flash.
        if (flashCorountine != null)
        {
            StopCoroutine(flashCorountine);
        }

        if (health <= 0)
        {
            BlockyExplosion();
        }
        else
        {
            flashCorountine = StartCoroutine(FlashDamage());
        }
    }

    IEnumerator FlashDamage()
    {
        if(helicopterSkinnedRenderer)
        {
            SetMaterialDamageColor();
            yield return new WaitForSeconds(.5f);
            SetMaterialOriginalColor();
        }
    }

    public void SetUpHelicopterDamage()
    {
        cubePickUpManager = GameObject.Find("CubePickupManager").GetComponent<CubePickupManager>();

        helicopterMaterials = helicopterSkinnedRenderer.sharedMaterials;
        helicopterOriginalColors = new Color[helicopterMaterials.Length];
        // Caches one colour per material, indexed the same way the colour-setting methods walk the
        // renderer's materials.
        for (var i = 0; i < helicopterMaterials.Length; ++i)
        {
            helicopterOriginalColors[i] = helicopterMaterials[i].color;
        }

        turretOriginalColor = turretSkinnedRenderer.sharedMaterial.color;

        health = 1000f;
    }
}
