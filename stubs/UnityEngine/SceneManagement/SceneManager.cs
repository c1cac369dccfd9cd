// Stand-in for UnityEngine.SceneManagement.SceneManager: loads the scenes that the host registered, on the next frame.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Scene GetActiveScene() { return Engine.ActiveScene; }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.LoadScene(sceneName, mode); }
    }
}
