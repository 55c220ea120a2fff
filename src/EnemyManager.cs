/*
 * Parent of a level's enemies. Every live enemy is one of its transform's children, so
 * transform.childCount is the number of enemies left: an enemy that dies is taken out of the
 * children at once (Remove), before its body is destroyed. Awake registers the manager with
 * Locator, which is how the enemy counter, the radar and the difficulty manager find it.
 */
using System.Collections;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    /// <summary>
    /// The Enemy component of each live enemy, in child order. A child without one gives null,
    /// and an enemy destroyed this frame is still listed until the frame ends.
    /// </summary>
    public IEnumerable Enemies
    {
        get
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                yield return transform.GetChild(i).GetComponent<Enemy>();
            }
        }
    }

    public int Children
    {
        get { return transform.childCount; }
    }

    /// <summary>
    /// The i-th live enemy, or null when i is out of range.
    /// </summary>
    public Transform this[int i]
    {
        get
        {
            if (i < 0 || i >= transform.childCount)
            {
                return null;
            }
            return transform.GetChild(i);
        }
    }

    void Awake()
    {
        Locator.Add(this, true);
    }

    /// <summary>
    /// Takes the enemy that holds part out of the live enemies: the child of this manager that
    /// is part or one of its parents is moved to the scene root, where it stays in the world.
    /// Returns false when part does not belong to a live enemy.
    /// </summary>
    public bool Remove(Transform part)
    {
        for (Transform t = part; t; t = t.parent)
        {
            if (t.parent == transform)
            {
                t.SetParent(null, true);
                return true;
            }
        }
        return false;
    }
}
