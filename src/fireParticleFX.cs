/*
 * Each time its GameObject is enabled, waits one second and deactivates it again, so re-enabling
 * it replays a one-second effect.
 */
using UnityEngine;
using System.Collections;

public class fireParticleFX : MonoBehaviour {

    Coroutine disableObject;

    void OnEnable()
    {
        disableObject = StartCoroutine("disableFX");
    }
    IEnumerator disableFX()
    {
        yield return new WaitForSeconds(1);
        this.gameObject.SetActive(false);

    }
}
