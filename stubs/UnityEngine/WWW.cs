// Stand-in for UnityEngine.WWW: a download, done at once; file:// URLs and plain paths read the file for real, any other URL ends in an error (no network here).
// A downloaded asset bundle holds the assets the host registered for its file name.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        const string forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";

        AssetBundle bundle;

        public WWW(string url)
        {
            this.url = url;
            if (url.Contains("://") && !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                error = "No network in the stand-in player: " + url;
                return;
            }
            string path = url.Contains("://") ? Uri.UnescapeDataString(url.Substring("file://".Length)) : url;
            try { bytes = File.ReadAllBytes(path); }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                error = "Couldn't open file " + path;
            }
        }

        public string url { get; private set; }

        public byte[] bytes { get; private set; }

        public string error { get; private set; }

        public bool isDone { get { return true; } }

        public float progress { get { return 1f; } }

        public string text { get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle != null || error != null) return bundle;
                bundle = new AssetBundle { name = Path.GetFileName(url) };
                Object[] held;
                if (Engine.BundleAssets.TryGetValue(bundle.name, out held))
                    foreach (Object asset in held) bundle.assets[asset.name] = asset;
                return bundle;
            }
        }

        /// <summary>
        /// The version is ignored and nothing is cached in this stub, whereas Unity keeps the
        /// download in its cache under the URL and version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public static string EscapeURL(string s)
        {
            StringBuilder escaped = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                if (b == ' ') escaped.Append('+');
                else if (b < 32 || b > 126 || forbidden.IndexOf((char)b) >= 0) escaped.Append('%').Append(b.ToString("x2"));
                else escaped.Append((char)b);
            }
            return escaped.ToString();
        }

        /// <summary>
        /// This stub leaves the texture unchanged, whereas Unity replaces its contents with the
        /// downloaded image.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D texture) { }

        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            return error == null ? new AudioClip(Path.GetFileNameWithoutExtension(url), 0f) : null;
        }

        public void Dispose() { }
    }
}
