/*
 * Waits the given number of real seconds, so it also ends while the game is paused (time scale 0).
 */
using UnityEngine;

public class WaitForRealSeconds : CustomYieldInstruction
{
    private readonly float endTime;

    public WaitForRealSeconds(float seconds)
    {
        endTime = Time.realtimeSinceStartup + seconds;
    }

    public override bool keepWaiting
    {
        get { return Time.realtimeSinceStartup < endTime; }
    }
}
