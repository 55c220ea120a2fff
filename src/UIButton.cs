/*
 * Turns pointer events into press callbacks. Down raises the down delegate and onDown, exit clears
 * the pressed flag, and up raises the up delegate and onUp only while the press that began on this
 * button is still held. Delegates run before the UnityEvent listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class UIButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public delegate void Down();
    public delegate void Exit();
    public delegate void Up();

    /// <summary>
    /// True from pointer down until pointer up or exit.
    /// </summary>
    public bool m_Status;
    private UnityEvent onDown = new UnityEvent();
    private UnityEvent onUp = new UnityEvent();

    public Exit exit;
    public Down down;
    public Up up;

    public void OnPointerDown(PointerEventData eventData)
    {
        m_Status = true;

        if (down != null)
        {
            down();
        }
        if (onDown != null)
        {
            onDown.Invoke();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // A release after dragging off the button is then ignored by OnPointerUp.
        m_Status = false;

        if (exit != null)
        {
            exit();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!m_Status)
        {
            return;
        }

        if (up != null)
        {
            up();
        }
        if (onUp != null)
        {
            onUp.Invoke();
        }
        // Cleared so a stray second up does not fire again.
        m_Status = false;
    }

    public void AddOnDown(UnityAction call)
    {
        onDown.AddListener(call);
    }

    public void RemoveOnDown(UnityAction call)
    {
        onDown.RemoveListener(call);
    }

    public void ClearOnDown()
    {
        onDown.RemoveAllListeners();
    }

    public void AddOnUp(UnityAction call)
    {
        onUp.AddListener(call);
    }

    public void RemoveOnUp(UnityAction call)
    {
        onUp.RemoveListener(call);
    }

    public void ClearOnUp()
    {
        onUp.RemoveAllListeners();
    }
}
