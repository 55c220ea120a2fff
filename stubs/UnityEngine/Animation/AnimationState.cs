// Stand-in for the engine's AnimationState (UnityEngine.AnimationState): one clip of a legacy Animation, with its speed and time.
using System;

namespace UnityEngine
{
    [Serializable]
    public sealed class AnimationState : TrackedReference
    {
        internal string m_Name;
        internal AnimationClip m_Clip;
        internal bool m_Playing;

        public string name { get { return m_Name; } }
        public AnimationClip clip { get { return m_Clip; } }
        public float length { get { return m_Clip.length; } }
        public float speed { get; set; } = 1f;
        public float time { get; set; }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }
}
