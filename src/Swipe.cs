/*
 * Stores a swipe direction that Update resets to None; IsSwiping checks that all bits of the
 * requested direction are set.
 */
using UnityEngine;

public class Swipe
{
    public SwipeDirection Direction { get; set; }

    Vector3 mousePosition;
    Vector2 touchPosition;
    float swipeResistanceX = 50f;

    public void Update()
    {
        Direction = SwipeDirection.None;
    }

    public bool IsSwiping(SwipeDirection dir)
    {
        return (Direction & dir) == dir;
    }
}
