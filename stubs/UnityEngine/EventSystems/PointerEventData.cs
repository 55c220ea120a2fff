// Stand-in for the engine's UI event data (UnityEngine.EventSystems.BaseEventData, PointerEventData).
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        private EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }
    }

    public class PointerEventData : BaseEventData
    {
        // Screen position of the pointer, in pixels from the bottom left.
        public Vector2 position { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }
}
