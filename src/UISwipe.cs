/*
 * Turns a horizontal pointer drag into a left or right swipe callback: the press stores the start
 * position, and the release measures the horizontal distance, records a direction, fires the
 * matching delegate and clears the direction.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UISwipe : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
  public delegate void OnSwipeLeft();
  public delegate void OnSwipeRight();

  private Vector2 startPosition;
  public OnSwipeLeft onSwipeLeft;
  public OnSwipeRight onSwipeRight;

  private float swipeResistanceX = 50;

  #region Properties & Methods:

  /// <summary>
  /// Gets or sets the direction.
  /// </summary>
  /// <value>The direction.</value>
  public SwipeDirection Direction { get; set; }

  #endregion

  void Start()
  {
    Direction = SwipeDirection.None;
  }

  public void OnPointerDown(PointerEventData data)
  {
    startPosition = data.position;
  }

  public void OnPointerUp(PointerEventData data)
  {
    Vector2 dir = startPosition - data.position;

    if (Mathf.Abs(dir.x) > swipeResistanceX)
    {
      // Direction comes from start minus end: a press at x=200 and a release at x=100 give
      // dir.x=100, which passes the 50 threshold and records Right.
      Direction |= dir.x > 0 ?
        SwipeDirection.Right : 
        SwipeDirection.Left;

      HorizontalAction();
    }
  }

  /// <summary>
  /// Determines whether this instance is swiping in the specified direction.
  /// </summary>
  /// <param name="dir">Dir.</param>
  public bool IsSwiping(SwipeDirection dir)
  {
    return (Direction & dir) == dir;
  }

  private void HorizontalAction()
  {
    // Only an exact Left or Right value fires a delegate; any other value fires nothing but is
    // still cleared below.
    switch (Direction)
    {
      case SwipeDirection.Left:

        if (onSwipeLeft != null)
        {
          onSwipeLeft();
        }

      break;

      case SwipeDirection.Right:
        
        if (onSwipeRight != null)
        {
          onSwipeRight();
        }
      break;  
    }

    Direction = SwipeDirection.None;

  }
}
