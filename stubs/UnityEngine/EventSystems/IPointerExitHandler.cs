// Stand-in for UnityEngine.EventSystems.IPointerExitHandler.
namespace UnityEngine.EventSystems
{
    public interface IPointerExitHandler
    {
    }
}
