// Stand-in for the Xbox One plugins' UnityPlugin.AsyncStatus: the outcomes the help callbacks test for, in both forms they are written in.
namespace UnityPlugin
{
    public enum AsyncStatus
    {
        Success,
        Error,
        Succeeded,
        Failed
    }
}
