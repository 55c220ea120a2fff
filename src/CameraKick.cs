/*
 * The recoil of the view, on the main camera. Each round the selected gun (gun, set by
 * PlayerWeapons on every switch) fires tips the camera up by kickUp degrees and sideways by up to
 * kickSide; the camera then settles back to straight ahead, closing the share
 * recoverSpeed * deltaTime of the way each frame. The same settling undoes the flinch FPSPlayer
 * gives the camera when the player is hit. Respawn puts the camera straight at once. Awake
 * registers it with Locator, where FPSPlayer finds it after sending the player back to the start.
 */
using UnityEngine;

public class CameraKick : MonoBehaviour
{
    [HideInInspector] public GameObject gun;

    public float kickUp = 1.5f;
    public float kickSide = 0.5f;
    public float recoverSpeed = 10f;

    private GameObject watchedGun;
    private Weapon weapon;
    private int lastBulletsLeft;

    void Awake()
    {
        Locator.Add(this, true);
    }

    void LateUpdate()
    {
        if (gun != watchedGun)
        {
            watchedGun = gun;
            weapon = gun ? gun.GetComponent<Weapon>() : null;
            lastBulletsLeft = weapon ? weapon.bulletsLeft : 0;
        }

        // A round fired is one fewer in the clip; a reload raises the count and kicks nothing.
        if (weapon)
        {
            if (weapon.bulletsLeft < lastBulletsLeft)
            {
                Kick();
            }
            lastBulletsLeft = weapon.bulletsLeft;
        }

        transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.identity, Mathf.Clamp01(recoverSpeed * Time.deltaTime));
    }

    void Kick()
    {
        transform.localRotation = transform.localRotation * Quaternion.Euler(-kickUp, Random.Range(-kickSide, kickSide), 0f);
    }

    public void Respawn()
    {
        transform.localRotation = Quaternion.identity;
        watchedGun = null;
    }
}
