// Stand-in for UnityEngine.Resources: loads the prefabs that the host registered and the text files under the Resources folder; LoadAsync the same, done at once.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (Engine.Assets.TryGetValue(path, out asset) && systemTypeInstance.IsInstanceOfType(asset)) return asset;
            if (Engine.ResourcesFolder == null || !systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (string extension in textExtensions)
            {
                string file = Path.Combine(Engine.ResourcesFolder, path + extension);
                if (File.Exists(file))
                {
                    TextAsset text = new TextAsset(File.ReadAllBytes(file));
                    text.name = Path.GetFileName(path);
                    return text;
                }
            }
            return null;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest(Load(path, typeof(T))); }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation operation = new AsyncOperation();
            operation.Complete();
            return operation;
        }

        public static void UnloadAsset(Object assetToUnload) { }
    }
}
