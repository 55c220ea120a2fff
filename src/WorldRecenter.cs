/*
 * Sits on the player; FPSPlayer keeps a reference to it (WorldRecenterComponent) but nothing
 * reads or calls anything on it, and the levels are small enough that the world never needs
 * moving back around the origin, so it has no members.
 */
using UnityEngine;

public class WorldRecenter : MonoBehaviour
{
}
