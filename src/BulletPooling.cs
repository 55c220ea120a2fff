/*
 * Pre-instantiates fixed pools of bullets, bombs and explosion effects, then hands out idle
 * instances on request. Each getter scans its list for the first object that is not active in the
 * hierarchy and returns it still inactive, so the caller must position and activate it. An object
 * goes back to its pool simply by being deactivated.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletPooling : MonoBehaviour
{
  [Header("Bullet")]
  [SerializeField] GameObject helicopterBullet;
  [SerializeField] int bulletPoolNumber;

  [Header("Bomb")]
  [SerializeField] GameObject helicopterBomb;
  [SerializeField] int bombPoolNumber;

  [Header("Explosion particle")]
  [SerializeField] GameObject explosionPrefab;
  [SerializeField] int explosionPoolNumber;

  List<GameObject> bulletList, bombList, explosionList;

  void Start()
  {
    // The lists are built only here in Start, so a getter called before Start runs would find its
    // list null.
    bulletList = new List<GameObject>();
    for (int i=0; i < bulletPoolNumber; i++)
    {
      bulletList.Add(Instantiate(helicopterBullet));
    }

    bombList = new List<GameObject>();
    for (int i = 0; i < bombPoolNumber; i++)
    {
      bombList.Add(Instantiate(helicopterBomb));
    }

    explosionList = new List<GameObject>();
    for (int i = 0; i < explosionPoolNumber; i++)
    {
      explosionList.Add(Instantiate(explosionPrefab));
    }
  }

  public GameObject GetBullet()
  {
    // The scan runs over the configured pool size. With a size of zero, or with every instance
    // active, it finds nothing and returns null, so callers must check for null.
    for (int i = 0; i < bulletPoolNumber; i++)
    {
      if (!bulletList[i].activeInHierarchy)
      {
        return bulletList[i];
      }
    }
    return null;
  }

  public GameObject GetBomb()
  {
    for (int i = 0; i < bombPoolNumber; i++)
    {
      if (!bombList[i].activeInHierarchy)
      {
        return bombList[i];
      }
    }
    return null;
  }

  public GameObject GetExplosion()
  {
    for (int i = 0; i < explosionPoolNumber; i++)
    {
      if (!explosionList[i].activeInHierarchy)
      {
        return explosionList[i];
      }
    }
    return null;
  }
}
