/*
 * An apple hanging in a tree. A shot that takes its hit points to zero knocks it down: it is
 * released from the tree (unparented) and its Rigidbody stops being kinematic, so the physics
 * drops it from there on. It falls once; later hits do nothing.
 */
using UnityEngine;

public class AppleFall : MonoBehaviour
{
    public float hitPoints = 1f;

    private bool fallen;

    public void ApplyDamage(float damage)
    {
        if (fallen)
        {
            return;
        }

        hitPoints -= damage;

        if (hitPoints > 0f)
        {
            return;
        }
        fallen = true;

        transform.SetParent(null, true);

        Rigidbody body = GetComponent<Rigidbody>();
        if (body)
        {
            body.isKinematic = false;
        }
    }
}
