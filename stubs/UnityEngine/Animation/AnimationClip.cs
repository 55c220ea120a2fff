// Stand-in for the engine's AnimationClip asset (UnityEngine.AnimationClip): a named clip of a given length.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        private readonly float m_Length;

        // Stand-in constructor: the engine takes the length from the clip's curves, which do not exist here.
        public AnimationClip(float length)
        {
            m_Length = length;
        }

        public float length { get { return m_Length; } }
    }
}
