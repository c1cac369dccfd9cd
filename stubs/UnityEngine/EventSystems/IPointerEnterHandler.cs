// Stand-in for UnityEngine.EventSystems.IPointerEnterHandler.
namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler
    {
    }
}
