// Stand-in for the engine's base of UI components (UnityEngine.EventSystems.UIBehaviour).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
