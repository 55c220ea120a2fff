// Stand-in for the engine's canvas raycaster component (UnityEngine.UI.GraphicRaycaster); only its enabled flag is used.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : BaseRaycaster
    {
    }
}
