// Stand-in for the engine's event callback delegates (UnityEngine.Events.UnityAction, UnityAction<T0>).
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);
}
