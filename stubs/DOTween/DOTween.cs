// Stand-in for the tweening library's namespace (DG.Tweening), which the code imports but does not call.
namespace DG.Tweening
{
    internal static class DOTween
    {
    }
}
