// Stand-in for the cross-platform input on-screen joystick (UnityStandardAssets.CrossPlatformInput.Joystick).
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class Joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        // How far, in pixels, the knob may be dragged from its rest position.
        public int MovementRange = 100;
        public string horizontalAxisName = "Horizontal";
        public string verticalAxisName = "Vertical";

        public CrossPlatformInputManager.VirtualAxis horizontalVirtualAxis;
        public CrossPlatformInputManager.VirtualAxis verticalVirtualAxis;

        private Vector3 m_StartPos;

        void OnEnable()
        {
            CreateVirtualAxes();
        }

        void Start()
        {
            m_StartPos = transform.position;
        }

        public void CreateVirtualAxes()
        {
            // This stub only creates the axes. The Standard Assets joystick also registers each
            // axis by name with CrossPlatformInputManager, which this stub does not.
            horizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
            verticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
        }

        public void SetColor(Color color)
        {
            foreach (Image image in GetComponentsInChildren<Image>(true))
            {
                image.color = color;
            }
        }

        // The knob follows the pointer within MovementRange; the axes report the offset as -1..1.
        public void OnDrag(PointerEventData data)
        {
            float x = Mathf.Clamp(data.position.x - m_StartPos.x, -MovementRange, MovementRange);
            float y = Mathf.Clamp(data.position.y - m_StartPos.y, -MovementRange, MovementRange);
            transform.position = new Vector3(m_StartPos.x + x, m_StartPos.y + y, m_StartPos.z);
            UpdateVirtualAxes(x, y);
        }

        public void OnPointerUp(PointerEventData data)
        {
            transform.position = m_StartPos;
            UpdateVirtualAxes(0, 0);
        }

        public void OnPointerDown(PointerEventData data)
        {
        }

        private void UpdateVirtualAxes(float x, float y)
        {
            horizontalVirtualAxis.Update(x / MovementRange);
            verticalVirtualAxis.Update(y / MovementRange);
        }
    }
}
