// Stand-in for UnityEngine.EventSystems.ISubmitHandler.
namespace UnityEngine.EventSystems
{
    public interface ISubmitHandler
    {
    }
}
