// Stand-in for UnityEngine.CanvasGroup.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
    }
}
