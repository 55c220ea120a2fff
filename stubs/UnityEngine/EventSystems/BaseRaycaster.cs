// Stand-in for the engine's base of UI raycasters (UnityEngine.EventSystems.BaseRaycaster).
namespace UnityEngine.EventSystems
{
    public abstract class BaseRaycaster : UIBehaviour
    {
    }
}
