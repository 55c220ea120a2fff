/*
 * Invokes the action set in the inspector whenever a collider tagged targetTag enters this
 * trigger.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnTriggerEnterMessage : MonoBehaviour
{
    public string targetTag;
    public UnityEvent action;

    void OnTriggerEnter(Collider o)
    {
        if (!o.CompareTag(targetTag))
        {
            return;
        }
        if (action != null)
        {
            action.Invoke();
        }
    }
}
