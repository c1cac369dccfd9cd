// Stand-in for UnityEngine.SceneManagement.Scene: a loaded scene, made by the builder the host registered under its name.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int handle;
        readonly string sceneName;
        readonly int index;

        internal Scene(int handle, string name, int buildIndex)
        {
            this.handle = handle;
            sceneName = name;
            index = buildIndex;
        }

        public string name { get { return sceneName; } }

        public int buildIndex { get { return index; } }

        public bool isLoaded { get { return handle == Engine.ActiveScene.handle || handle == Engine.DontDestroyScene.handle; } }

        public bool IsValid() { return handle != 0; }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in Engine.Roots())
                if (go.ownScene == this) roots.Add(go);
            return roots.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }

        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }

        public override bool Equals(object other) { return other is Scene && ((Scene)other).handle == handle; }

        public override int GetHashCode() { return handle; }
    }
}
