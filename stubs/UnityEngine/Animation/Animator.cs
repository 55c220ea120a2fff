// Stand-in for the engine's Animator component (UnityEngine.Animator): its parameters and the state last played, whose time runs with the game's time.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Parameters by name; bools and triggers are kept as 0 or 1. No state machine runs here, so a trigger stays set.
        private List<string> m_ParameterNames = new List<string>();
        private List<float> m_ParameterValues = new List<float>();
        private string m_State;
        private float m_StateTime;
        private bool m_Initialized;

        public bool isInitialized { get { return m_Initialized; } }

        public void SetBool(string name, bool value) { Set(name, value ? 1f : 0f); }
        public bool GetBool(string name) { return Get(name) != 0f; }
        public void SetInteger(string name, int value) { Set(name, value); }
        public int GetInteger(string name) { return (int)Get(name); }
        public void SetTrigger(string name) { Set(name, 1f); }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_State = stateName;
            // A state clip is taken as one second long, so normalized time and seconds are the same.
            m_StateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(m_State, m_StateTime);
        }

        private void OnEnable() { m_Initialized = true; }
        private void OnDisable() { m_Initialized = false; }

        private void Update()
        {
            if (m_State != null) m_StateTime += Time.deltaTime;
        }

        private void Set(string name, float value)
        {
            int i = m_ParameterNames.IndexOf(name);
            if (i < 0)
            {
                m_ParameterNames.Add(name);
                m_ParameterValues.Add(value);
            }
            else
            {
                m_ParameterValues[i] = value;
            }
        }

        private float Get(string name)
        {
            int i = m_ParameterNames.IndexOf(name);
            return i < 0 ? 0f : m_ParameterValues[i];
        }
    }
}
