// Stand-in for the engine's UI event dispatcher component (UnityEngine.EventSystems.EventSystem); the type that event data belongs to.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
    }
}
