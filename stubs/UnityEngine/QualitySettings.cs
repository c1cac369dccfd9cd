// Stand-in for UnityEngine.QualitySettings: plain, the quality level and settings keep their values.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;

        internal static int qualityLevel { get; private set; }

        public static void SetQualityLevel(int index) { qualityLevel = index; }

        internal static void Reset()
        {
            vSyncCount = 1;
            qualityLevel = 0;
        }
    }
}
