// Stand-in for the cross-platform input manager's virtual axis (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.VirtualAxis).
namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public class VirtualAxis
        {
            private float m_Value;

            public string name { get; private set; }

            public VirtualAxis(string name)
            {
                this.name = name;
            }

            // The value last set by the control that owns the axis, -1..1.
            public float GetValue
            {
                get { return m_Value; }
            }

            public void Update(float value)
            {
                m_Value = value;
            }
        }
    }
}
