/*
 * Tracks one touch while its UI element is held and publishes a per-frame movement delta.
 * OnPointerDown chooses the touch index and seeds the start position, Update turns position
 * changes into m_DistanceMoved, and OnPointerUp stops tracking and zeroes the delta.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIMovementTouch : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Touch touch;
    bool pointerDown;
    Vector2 m_PreviousPosition;
    public Vector2 m_DistanceMoved;

    int touchIndex = 0;

    void Update()
    {
        
        // The count check keeps the index in range if fingers lift before OnPointerUp arrives.
        if (pointerDown && Input.touchCount > touchIndex)
        {
            touch = Input.touches[touchIndex];
            if (touch.position != m_PreviousPosition)
            {
                m_DistanceMoved = touch.position - m_PreviousPosition;
            }
            else
            {
                m_DistanceMoved = Vector2.zero;
            }
            // Scaling by deltaTime shrinks the delta: moving 10 px right in a 0.02 s frame gives
            // (0.2, 0).
            m_DistanceMoved *= Time.deltaTime;

            m_PreviousPosition = touch.position;

        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        pointerDown = true;

        // With two or more touches down, index 1 is tracked, so a second finger on this control
        // does not follow the first.
        if (Input.touchCount > 1)
        {
            touchIndex = 1;
            touch = Input.touches[touchIndex];
        }

        else if (Input.touchCount > 0)
        {
            touchIndex = 0;
            touch = Input.touches[touchIndex];
        }

        // Seeding from the pressed touch keeps the first Update from reporting a jump from an
        // older position.
        m_PreviousPosition = touch.position;
    }

    public int GetTouchIndex()
    {
        return touchIndex; 
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pointerDown = false;
        m_DistanceMoved = Vector2.zero;
    }
}
