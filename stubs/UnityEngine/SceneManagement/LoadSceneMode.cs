// Stand-in for UnityEngine.SceneManagement.LoadSceneMode: a load replaces the open scenes, or adds to them.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }
}
