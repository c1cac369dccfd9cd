// Stand-in for UnityEngine.QualitySettings.
namespace UnityEngine
{
    public static class QualitySettings
    {
    }
}
