/*
 * Callback signature reporting a loaded Resource and whether the load succeeded.
 */
using UnityEngine;

public delegate void OnLoadingResourceDone(Resource loadedResource, bool success);
