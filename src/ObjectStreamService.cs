/*
 * Downloads asset bundles that contain a scene, loads that scene, and returns the root object
 * named after it. Requests are deduplicated by URL and version in a static list shared by all
 * instances. The callback lists, however, belong to each instance. A first request runs
 * StreamInObjectRoutine, which downloads, loads the scene, places the root object and calls every
 * callback registered for that entry. Later requests for the same entry wait for it and clone its
 * result. Entries without a result are dropped, so they can be requested again; Reset clears the
 * shared list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectStreamService : MonoBehaviour {

	private const string lightmapObjectsGameObjectString = "LightmapObjects";
	private const string lightmapOccludersGameObjectString = "LightmapOccluders";

    /// <summary>
    /// The argument is null on failure and when no instantiation was requested.
    /// </summary>
    public delegate void OnDoneStreaming(GameObject streamedObject);

    /// <summary>
    /// Instances are dictionary keys by reference; requests find them again through URL and
    /// version.
    /// </summary>
    private class StreamObject {
        public StreamObject(string url, string sceneName, int version) {
            this.URL = url;
            this.SceneName = sceneName;
            this.Version = version;
        }

        public string URL { get; private set; }
        public string SceneName { get; private set; }
        public int Version { get;  private set; }
        /// <summary>
        /// Runs from 0 to 1. When instantiating, the download fills 0 to 0.75 and the scene load
        /// fills the rest; otherwise the download alone fills 0 to 1.
        /// </summary>
        public float Progress { get; set; }
        /// <summary>
        /// This is the scene's root object, kept as the template for later clones.
        /// </summary>
        public GameObject Result { get; set; }
    }

    private Dictionary<StreamObject, List<OnDoneStreaming>> callbacks = new Dictionary<StreamObject, List<OnDoneStreaming>>();
    private static List<StreamObject> streamObjects = new List<StreamObject>();

    public float Progress {
        get {
            float totalProgress = 0f;
			// Only entries below 1 are averaged. For entries at 0.2, 0.6 and 1.0, the result is
			// (0.2 + 0.6) / 2 = 0.4. If no entry is below 1, this computes 0f / 0, which is NaN.
			List<StreamObject> streamObjectsToCountForProgress = streamObjects.FindAll(delegate(StreamObject obj) { return obj.Progress < 1f; });
			streamObjectsToCountForProgress.ForEach(delegate(StreamObject obj) { totalProgress += obj.Progress; });
			return totalProgress / streamObjectsToCountForProgress.Count;
        }
    }
    
    public bool IsStreaming {
        get {
            // True while any entry has no result and is below full progress.
            return streamObjects.Find(delegate(StreamObject obj) { return obj.Result == null && obj.Progress < 1f; }) != null;
        }
    }

    public bool IsObjectStreaming(string url, int version) {
        return !string.IsNullOrEmpty(url) ? streamObjects.Find(delegate(StreamObject obj) { return obj.URL == url && obj.Version == version && obj.Progress < 1f; }) != null : false;
    }

    public bool IsObjectStreamed(string url, int version) {
        return !string.IsNullOrEmpty(url) ? streamObjects.Find(delegate(StreamObject obj) { return obj.URL == url && obj.Version == version && obj.Result != null; }) != null : false;
    }

    private StreamObject GetStreamObject(string url, int version) {
        return streamObjects.Find(delegate(StreamObject obj) { return obj.URL == url && obj.Version == version; });
    }

    /// <summary>
    /// This asks Unity's cache whether that URL and version are stored.
    /// </summary>
    public static bool IsBundleCached(string url, int version) {
        return Caching.IsVersionCached(url, version);
    }

    public static void Reset() {
        streamObjects.Clear();
    }

    public void StreamInObject(string url, string sceneName, int version, Vector3 position, Quaternion rotation, Transform parent, bool instantiateObject, OnDoneStreaming callback) {
        StreamObject streamObject = GetStreamObject(url, version);
        // For an existing entry the new callback is never added to the callback list. Without
        // instantiation it gets null at once, even if the entry is still downloading.
        if(streamObject != null) {
            if(instantiateObject) {
                StartCoroutine(InstantiateStreamedObjectRoutine(streamObject, callback));
            }
            else {
                callback(null);
            }
        } else {
            streamObject = new StreamObject(url, sceneName, version);
            streamObjects.Add(streamObject);
            if(!this.callbacks.ContainsKey(streamObject)) {
                this.callbacks.Add(streamObject, new List<OnDoneStreaming>());
            }
            this.callbacks[streamObject].Add(callback);
            // The position, rotation and parent only apply to this first request; clones made
            // later do not receive them.
            StartCoroutine(StreamInObjectRoutine(streamObject, position, rotation, parent, instantiateObject));
        }
    }

    private IEnumerator InstantiateStreamedObjectRoutine(StreamObject streamObject, OnDoneStreaming callback) {

        // Waits for the first download; if it failed, there is nothing to copy.
        if(!IsObjectStreamed(streamObject.URL, streamObject.Version)) {
            // This waits while the entry is still below full progress.
            while(IsObjectStreaming(streamObject.URL, streamObject.Version)) {
                yield return null;
            }
        }

        // A missing result after the wait means the first load failed or produced no object.
        if(streamObject.Result == null) {
            callback(null);
            yield break;
        }

        GameObject streamedObject = GameObject.Instantiate(streamObject.Result);
        // One frame passes before the clone's renderers are switched on.
        yield return null;
        Renderer[] renderers = streamedObject.GetComponentsInChildren<Renderer>();
        foreach(Renderer renderer in renderers) {
            renderer.enabled = true;
        }
        callback(streamedObject);
    }

    private IEnumerator StreamInObjectRoutine(StreamObject streamObject, Vector3 position, Quaternion rotation, Transform parent, bool instantiateObject) {
        // If the scene is already loadable, the download loop is skipped and bundle stays null.
        bool levelFound = Application.CanStreamedLevelBeLoaded(streamObject.SceneName);

        AssetBundle bundle = null;

        // At most three attempts are made, and only the last failed attempt logs.
        for(int i=0; i<3 && !levelFound; ++i) {
            // The using block disposes each WWW after its attempt; a bundle read from it stays
            // referenced.
            using(WWW www = WWW.LoadFromCacheOrDownload(streamObject.URL, streamObject.Version)) {
                while (!www.isDone && www.error == null) {
                    streamObject.Progress = www.progress * (instantiateObject ? 0.75f : 1f);
                    yield return null;
                }

                if (www.error == null && www.isDone) {
                    levelFound = true;
                    // The bundle is kept only when instantiating, so it can be unloaded after the
                    // scene loads.
                    bundle = instantiateObject ? www.assetBundle : null;
                } else if(i==2) {
                    Debug.LogError(www.error != null ? www.error : "Retry failed");
                }
            }
        }

        if (levelFound && instantiateObject && Application.CanStreamedLevelBeLoaded(streamObject.SceneName)) {
            
            System.Collections.Generic.List<UnityEngine.Object> objectsInLevelAfterLoad = new System.Collections.Generic.List<UnityEngine.Object>(FindObjectsOfType(typeof(GameObject)));
            // LoadSceneAsync with a scene name replaces the current scenes. Marking every existing
            // GameObject DontDestroyOnLoad keeps them alive through that load.
            objectsInLevelAfterLoad.ForEach(delegate(UnityEngine.Object obj) { UnityEngine.Object.DontDestroyOnLoad(obj); });

            AsyncOperation assetLoad = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync( streamObject.SceneName );
            while( !assetLoad.isDone ) {
                // AsyncOperation.progress is mapped into the 0.75 to 1 range.
                streamObject.Progress = 0.75f + ( assetLoad.progress * 0.25f );
                yield return null;
            }

            streamObject.Progress = 1.0f;

            DestroyObjectsWithName(lightmapObjectsGameObjectString);
            DestroyObjectsWithName(lightmapOccludersGameObjectString);            
            // The root object must be named exactly as the scene.
            streamObject.Result = GameObject.Find(streamObject.SceneName);
            if(streamObject.Result != null) {
                // The rename means a later GameObject.Find for the scene name no longer returns
                // this object.
                streamObject.Result.name += "1";
                streamObject.Result.transform.position = position;
                streamObject.Result.transform.rotation = rotation;
                streamObject.Result.transform.parent = parent;
                streamObject.Result.SetActive(true);
            } else {
                Debug.LogError("Object with the name \"" + streamObject.SceneName + "\" failed to load");
            }
            if(bundle != null) {
                // Unload(false) frees the bundle and keeps the objects already loaded from it.
                bundle.Unload(false);
            }

            yield return null;
        }

        // When instantiateObject is false, Result is never set. Such entries are therefore removed
        // after the download, and their callbacks receive null.
        if(streamObject.Result == null) {
            streamObjects.Remove(streamObject);
        }

        OnStreamRequestProcessed(streamObject, streamObject.Result);
    }

	private void DestroyObjectsWithName(string name) {
		// Find returns one active object per call, so the loop repeats until no active object with
		// that name remains.
		for (GameObject objectWithName = GameObject.Find(name); objectWithName != null; objectWithName = GameObject.Find(name)) {
            DestroyImmediate(objectWithName);
		}
	}

    private void OnStreamRequestProcessed(StreamObject streamObject, GameObject streamedObject) {
        // The list exists because StreamInObject on this same instance created it for the entry.
        foreach(OnDoneStreaming callback in this.callbacks[streamObject]) {
            callback(streamedObject);
        }
        this.callbacks.Remove(streamObject);
    }
}
