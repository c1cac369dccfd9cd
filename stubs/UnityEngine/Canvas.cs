// Stand-in for UnityEngine.Canvas.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
