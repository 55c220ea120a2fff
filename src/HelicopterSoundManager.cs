/*
 * Plays the helicopter's sounds through two sources. The AudioSource on this object, fetched in
 * Start, carries the helicopter sound, and fxAudioSource carries every effect. Each Play method
 * does nothing when its clip is unassigned.
 */
using UnityEngine;

public class HelicopterSoundManager : MonoBehaviour
{
    private AudioSource audioSource;
    [SerializeField] private AudioSource fxAudioSource;
    [SerializeField] private AudioClip helicopterSound;
    [SerializeField] private AudioClip shootingSound;
    [SerializeField] private AudioClip droppingBombSound;
    [SerializeField] private AudioClip bulletExplosionSound;
    [SerializeField] private AudioClip helicopterExplosionSound;

    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayHelicopterSound()
    {
        if (helicopterSound != null)
        {
            audioSource.clip = helicopterSound;
            audioSource.Play();
        }
    }

    public void PlayShootingSound()
    {
        if (shootingSound != null)
        {
            // All effects share one source, so setting a new clip cuts off any effect still
            // playing, for example shooting replacing a bomb drop.
            fxAudioSource.clip = shootingSound;
            fxAudioSource.Play();
        }
    }

    public void PlayDroppingBombSound()
    {
        if (droppingBombSound != null)
        {
            fxAudioSource.clip = droppingBombSound;
            fxAudioSource.Play();
        }
    }

    public void PlaybulletExplosionSound()
    {
        if (bulletExplosionSound != null)
        {
            fxAudioSource.clip = bulletExplosionSound;
            fxAudioSource.Play();
        }
    }

    public void PlayHelicopterExplosionSound()
    {
        if (helicopterExplosionSound != null)
        {
            fxAudioSource.clip = helicopterExplosionSound;
            fxAudioSource.Play();
        }
    }

    public void StopFxSound()
    {
        // Stops whichever effect clip was set last and leaves the helicopter sound source playing.
        fxAudioSource.Stop();
    }
}
