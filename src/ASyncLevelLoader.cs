/*
 * Loads a scene by name in the background through a coroutine and reports progress to an optional
 * loading view. LoadLevel opens the view and starts LoadRoutine. LoadRoutine first switches to the
 * scene named in loadingEmptyScene and unloads unused assets, then loads the target scene, copying
 * its progress into LoadingProgressPercentage each frame. At the end it closes the view, clears
 * IsLoadingLevel and raises RaiseLevelDoneLoadingEvent with whether the scene was found.
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ASyncLevelLoader : MonoBehaviour
{
    /// <summary>
    /// Name of the scene loaded in Single mode before the target, which replaces the current level
    /// before the new one starts loading.
    /// </summary>
    public string loadingEmptyScene;
    string loadingScene = string.Empty;

    void Start()
    {
        CurrentLoadedLevel = SceneManager.GetActiveScene().name;
        IsLoadingLevel = false;
        LoadingProgressPercentage = 0;
    }

    /// <summary>
    /// True once CurrentLoadedLevel holds a name. Start sets it to the active scene and a
    /// successful load replaces it, while a scene that cannot be found leaves it unchanged.
    /// </summary>
    public bool HasLevelLoaded { get { return !string.IsNullOrEmpty(CurrentLoadedLevel); } }
    public float LoadingProgressPercentage { get; private set; }
    public string CurrentLoadedLevel { get; private set; }
    public bool IsLoadingLevel { get; private set; }
    public ILoadingView LoadingView { get; set; }

    public event EventHandler<LevelDoneLoadingEventArgs> RaiseLevelDoneLoadingEvent;

    /// <summary>
    /// Loads the level asynchronously in the background while maintaining framerate.
    /// </summary>
    public void LoadLevel(string levelName)
    {
        IsLoadingLevel = true;

        if (LoadingView != null)
            LoadingView.Open();

        LoadingProgressPercentage = 0;
        loadingScene = levelName;
        StartCoroutine(LoadRoutine());
    }

    IEnumerator UnloadRoutine()
    {
        AsyncOperation unloadingOperation = SceneManager.LoadSceneAsync(loadingEmptyScene, LoadSceneMode.Single);
        while (!unloadingOperation.isDone)
        {
            yield return null;
        }

        AsyncOperation unloadAssetsOperation = Resources.UnloadUnusedAssets();
        while (!unloadAssetsOperation.isDone)
        {
            yield return null;
        }
    }

    IEnumerator LoadRoutine()
    {
        yield return null;

        // An unknown scene skips both the unload and the load, but the routine still runs to the
        // end and raises the event with Succeeded false.
        bool levelFound = Application.CanStreamedLevelBeLoaded(loadingScene);

        if (levelFound)
        {
            Debug.Log("Start Unloading Current Level");
            yield return StartCoroutine(UnloadRoutine());

            yield return null;

            // Start loading the scene using ASync Scene
            Debug.Log("Start Loading Level: " + loadingScene);
            AsyncOperation loadingOperation = SceneManager.LoadSceneAsync(loadingScene, LoadSceneMode.Single);
            while (!loadingOperation.isDone)
            {
                yield return null;

                // progress runs from 0 to 1, so 0.45 becomes 45, and the view receives it
                // truncated to an int.
                LoadingProgressPercentage = loadingOperation.progress * 100;
                if (LoadingView != null)
                    LoadingView.SetPercentage((int)LoadingProgressPercentage);
            }

            CurrentLoadedLevel = loadingScene;
        }
        else
        {
            Debug.Log("Couldn't find level: " + loadingScene);
        }

        GC.Collect();
        GC.WaitForPendingFinalizers();

        loadingScene = null;

        if (LoadingView != null)
            LoadingView.Close();

        // Set to 100 even when the scene was not found.
        LoadingProgressPercentage = 100;

        // Wait for a frame to de-allocate current level.
        yield return null;

        Debug.Log("Loading level Completed");
        IsLoadingLevel = false;

        // Raised after IsLoadingLevel is cleared, so a handler sees the loader as idle.
        EventHelper.RaiseEvent(this, RaiseLevelDoneLoadingEvent, new LevelDoneLoadingEventArgs(levelFound));
    }
}

public class LevelDoneLoadingEventArgs : EventArgs
{
    public LevelDoneLoadingEventArgs(bool succeeded)
    {
        Succeeded = succeeded;
    }

    public bool Succeeded { get; private set; }
}
