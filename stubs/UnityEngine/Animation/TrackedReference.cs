// Stand-in for the engine's TrackedReference (UnityEngine.TrackedReference): a reference that tests true while it exists.
namespace UnityEngine
{
    public class TrackedReference
    {
        public static implicit operator bool(TrackedReference exists)
        {
            return exists != null;
        }
    }
}
