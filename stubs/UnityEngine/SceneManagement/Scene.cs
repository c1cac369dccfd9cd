// Stand-in for UnityEngine.SceneManagement.Scene: a loaded scene, made by the builder the host registered under its name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int handle;
        readonly string sceneName;

        internal Scene(int handle, string name)
        {
            this.handle = handle;
            sceneName = name;
        }

        public string name { get { return sceneName; } }

        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }

        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }

        public override bool Equals(object other) { return other is Scene && ((Scene)other).handle == handle; }

        public override int GetHashCode() { return handle; }
    }
}
