// Stand-in for the engine's legacy Animation component (UnityEngine.Animation): named clips played once at their speed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        private List<AnimationState> m_States = new List<AnimationState>();

        public AnimationState this[string name]
        {
            get { return m_States.Find(s => s.m_Name == name); }
        }

        public bool isPlaying { get { return m_States.Exists(s => s.m_Playing); } }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.m_Playing;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState state = this[newName];
            if (state == null)
            {
                state = new AnimationState();
                state.m_Name = newName;
                m_States.Add(state);
            }
            state.m_Clip = clip;
        }

        // Playing a clip stops the others; a clip that is playing goes on from where it is.
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState other in m_States)
            {
                if (other != state && other.m_Playing) Stop(other);
            }
            state.m_Playing = true;
            return true;
        }

        // The fade is not blended here: the clip plays at once, as with Play.
        public void CrossFade(string animation, float fadeLength = 0.3f)
        {
            Play(animation);
        }

        public void Rewind(string name)
        {
            AnimationState state = this[name];
            if (state != null) state.time = 0f;
        }

        // Time runs by the clip's speed; at either end of the clip it stops and goes back to its start.
        private void Update()
        {
            foreach (AnimationState state in m_States)
            {
                if (!state.m_Playing) continue;
                state.time += Time.deltaTime * state.speed;
                if (state.time >= state.length || state.time < 0f) Stop(state);
            }
        }

        private static void Stop(AnimationState state)
        {
            state.m_Playing = false;
            state.time = 0f;
        }
    }
}
