// Stand-in for UnityEngine.SceneManagement.SceneManager: loads the scenes that the host registered, on the next frame.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Scene GetActiveScene() { return Engine.ActiveScene; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.LoadScene(sceneName, mode); }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(SceneName(sceneBuildIndex), LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.LoadScene(sceneName, mode); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(SceneName(sceneBuildIndex)); }

        static string SceneName(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < Engine.SceneBuilders.Count ? Engine.SceneBuilders[buildIndex].Key : "#" + buildIndex;
        }
    }
}
