// Stand-in for UnityEngine.RenderSettings: the scene's render settings; plain, they keep their values.
namespace UnityEngine
{
    public static class RenderSettings
    {
        static RenderSettings() { Reset(); }

        public static Color fogColor { get; set; }

        public static float fogDensity { get; set; }

        public static float fogStartDistance { get; set; }

        public static float fogEndDistance { get; set; }

        internal static void Reset()
        {
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            fogDensity = 0.01f;
            fogStartDistance = 0f;
            fogEndDistance = 300f;
        }
    }
}
