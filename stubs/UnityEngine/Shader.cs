// Stand-in for UnityEngine.Shader.
namespace UnityEngine
{
    public class Shader : Object
    {
    }
}
