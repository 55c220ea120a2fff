// Stand-in for the engine's Light component (UnityEngine.Light): the layers it lights.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public int cullingMask { get; set; } = -1;
    }
}
