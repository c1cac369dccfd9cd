// Stand-in for UnityEngine.EventSystems.BaseInputModule.
namespace UnityEngine.EventSystems
{
    public class BaseInputModule : MonoBehaviour
    {
    }
}
