/*
 * Horizontal swipe directions as bit flags; None clears them.
 */
using System;

[Flags]
public enum SwipeDirection
{
    None = 0,
    Left = 1,
    Right = 2
}
