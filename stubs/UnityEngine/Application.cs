// Stand-in for UnityEngine.Application: the log callback, whether a scene can be loaded, this machine's platform and language (real), the host's data folder, and Quit recorded for the host.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Application
    {
        // ISO 639-1 codes in the order of SystemLanguage's values.
        static readonly string[] languageCodes =
        {
            "af", "ar", "eu", "be", "bg", "ca", "zh", "cs", "da", "nl", "en", "et", "fo", "fi", "fr", "de", "el", "he", "hu", "is",
            "id", "it", "ja", "ko", "lv", "lt", "no", "pl", "pt", "ro", "ru", "sr", "sk", "sl", "es", "sv", "th", "tr", "uk", "vi"
        };

        internal static string DataFolder;

        internal static bool QuitRequested { get; private set; }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Fixed at true, as in a built player; in the Editor outside Play mode, Unity gives false.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        public static RuntimePlatform platform
        {
            // Only the three desktop player values come back, so isMobilePlatform and
            // isConsolePlatform are always false here; in the Editor, Unity gives the Editor's own
            // platform values instead.
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static bool isMobilePlatform { get { return platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android; } }

        public static bool isConsolePlatform
        {
            get
            {
                RuntimePlatform p = platform;
                return p == RuntimePlatform.PS3 || p == RuntimePlatform.PS4 || p == RuntimePlatform.XBOX360 || p == RuntimePlatform.XboxOne;
            }
        }

        public static bool isWebPlayer { get { return false; } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                string code = culture.TwoLetterISOLanguageName;
                if (code == "zh")
                {
                    string cultureName = culture.Name;
                    if (cultureName.Contains("Hant") || cultureName.EndsWith("TW") || cultureName.EndsWith("HK") || cultureName.EndsWith("MO"))
                        return SystemLanguage.ChineseTraditional;
                    return SystemLanguage.ChineseSimplified;
                }
                if (code == "nb" || code == "nn") return SystemLanguage.Norwegian;
                if (code == "hr" || code == "bs") return SystemLanguage.SerboCroatian;
                int index = Array.IndexOf(languageCodes, code);
                return index < 0 ? SystemLanguage.Unknown : (SystemLanguage)index;
            }
        }

        public static string dataPath { get { return (DataFolder ?? Directory.GetCurrentDirectory()).Replace('\\', '/'); } }

        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        public static bool CanStreamedLevelBeLoaded(string levelName) { return Engine.SceneIndex(levelName) >= 0; }

        public static void Quit() { QuitRequested = true; }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }

        internal static void ClearLogHandlers() { logMessageReceived = null; }

        internal static void Reset() { QuitRequested = false; }
    }
}
