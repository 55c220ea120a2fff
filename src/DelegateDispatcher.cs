/*
 * Fires an inspector-configured UnityEvent each time dispatchEvent is called.
 */
using UnityEngine;
using UnityEngine.Events;

public class DelegateDispatcher : MonoBehaviour
{
    public UnityEvent eventToDispatch;

    public void dispatchEvent()
    {
        eventToDispatch.Invoke();
    }
}
