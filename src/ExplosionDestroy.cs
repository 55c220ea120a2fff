/*
 * Hides a pooled explosion after secondsToDestroy. OnEnable restarts the timer every time the pool
 * reactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosionDestroy : MonoBehaviour
{

  [SerializeField] float secondsToDestroy;

  void OnEnable()
  {
    StartCoroutine("DestroyExplosion");
  }

  private void Start()
  {
    StartCoroutine("DestroyExplosion");
  }

  IEnumerator DestroyExplosion()
  {
    yield return new WaitForSeconds(secondsToDestroy);
    gameObject.SetActive(false);
  }

}
