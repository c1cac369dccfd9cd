// Stand-in for UnityEngine.Screen: the host's screen (1920x1080 full screen unless the host sets it); SetResolution changes it.
namespace UnityEngine
{
    public static class Screen
    {
        static Resolution[] modes;

        static Screen() { Reset(); }

        public static int width { get; private set; }

        public static int height { get; private set; }

        internal static bool fullScreen { get; private set; }

        public static Resolution[] resolutions { get { return (Resolution[])modes.Clone(); } }

        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void SetScreen(int width, int height, bool fullscreen, params Resolution[] resolutions)
        {
            SetResolution(width, height, fullscreen);
            modes = resolutions.Length > 0 ? (Resolution[])resolutions.Clone() : new[] { currentResolution };
        }

        internal static void Reset() { SetScreen(1920, 1080, true); }
    }
}
