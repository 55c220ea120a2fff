/*
 * Countdown helper measured in game time or in frames. Set stores the deadline Time.time + time
 * and marks the timer set, while SetFrame stores Time.frameCount + frame. Over and FrameOver
 * report whether their deadline has passed and clear set when it has. Set should be called before
 * Over is read, because the default deadline of 0 reads as already over.
 */
using UnityEngine;

[System.Serializable]
public class Timer
{
    #region Fields

    float _time = 0;
    int _frame = 0; // Frame on which the timer was set
    [HideInInspector]
    public bool set;

    public float time;
    public int frame;

    #endregion

    #region Structures

    /// <summary>
    /// Nested pickers that return a random pool element; the int overload of Random.Range excludes
    /// its upper bound, so any index from 0 to length − 1 can be picked.
    /// </summary>
    [System.Serializable]
    public struct IntRange
    {
        public int[] pool;
        public int Get() { return pool[Random.Range(0, pool.Length)]; }
    }

    [System.Serializable]
    public struct FloatRange
    {
        public float[] pool;
        public float Get() { return pool[Random.Range(0, pool.Length)]; }
    }
    #endregion

    #region Constructors

    public Timer()
    {
        time = 0;
        frame = 0;
    }

    public Timer(float timeDelayed, int frameDelayed = 0)
    {
        time = timeDelayed;
        frame = frameDelayed;
    }

    #endregion

    #region Accessors
    /// <summary>
    /// Checks if timer is over. If so, it stops.
    /// </summary>
    public bool Over
    {
        get
        {
            if (Time.time >= _time)
            {
                set = false;
                return true;
            }
            else
                return false;
        }
    }
    /// <summary>
    /// Checks if frame timer is over. If so, it stops.
    /// </summary>
    public bool FrameOver
    {
        get
        {
            if (Time.frameCount >= _frame)
            {
                set = false;
                return true;
            }
            else
                return false;
        }
    }

    /// <summary>
    /// Seconds left until the deadline; the value turns negative once the deadline has passed.
    /// </summary>
    public float RealTime { get { return (_time - Time.time); } }

    public int secs { get { return (int)time; } }

    public int frames { get { return (_frame - Time.frameCount); } }
    #endregion

    #region Mutators

    public void Set()
    {
        _time = Time.time + time;
        set = true;
    }

    public void Set(float time)
    {
        this.time = time;
        Set();
    }

    public void SetFrame()
    {
        _frame = Time.frameCount + frame;
    }

    public void SetFrame(int frame)
    {
        this.frame = frame;
        SetFrame();
    }

    #endregion

}
