/*
 * Loads a file by trying its load strategies in array order until one reports IsLoaded, then
 * reports to a single stored callback. Load moves to the next strategy, and OnDoneLoading either
 * finishes or calls Load again. After the last strategy fails, the index returns to -1 and the
 * callback gets false.
 */
using System;
using UnityEngine;

public abstract class Resource
{
    private IResourceLoadStrategy[] loadStrategies;

    /// <summary>
    /// -1 means no strategy is current; CurrentLoadStrategy returns null then.
    /// </summary>
    private int currentLoadStrategyIndex = -1;

    private OnLoadingResourceDone loadingDoneHandler;

    public Resource(string fileNameWithExtension, IResourceLoadStrategy[] loadStrategies, Type type)
    {
        this.FileNameWithExtension = fileNameWithExtension;
        this.loadStrategies = loadStrategies;
        this.Type = type;
    }

    public string FileNameWithExtension { get; private set; }

    public bool IsLoaded
    {
        get { return CurrentLoadStrategy != null && CurrentLoadStrategy.IsLoaded; }
    }

    public bool IsLoading
    {
        get { return CurrentLoadStrategy != null && CurrentLoadStrategy.IsLoading; }
    }

    public Type Type
    {
        get; private set;
    }

    protected IResourceLoadStrategy CurrentLoadStrategy
    {
        get
        {
            if (currentLoadStrategyIndex < 0
                || loadStrategies.Length <= currentLoadStrategyIndex)
            {
                return null;
            }

            return loadStrategies[currentLoadStrategyIndex];
        }
    }

    public void Load(OnLoadingResourceDone loadingDoneCallback)
    {
        loadingDoneHandler = loadingDoneCallback;

        // Each call moves to the next strategy, so a fresh attempt starts from the first strategy
        // only when the index is -1. Example with two strategies: both fail, the index reaches 2,
        // and failure is reported.
        if (loadStrategies.Length <= ++currentLoadStrategyIndex)
        {
            Debug.Log("Failed to load resource: " + FileNameWithExtension);
            currentLoadStrategyIndex = -1;
            loadingDoneHandler(this, false);
        }
        else
        {
            loadStrategies[currentLoadStrategyIndex].Load(this, OnDoneLoading);
        }
    }

    private void OnDoneLoading(Resource loadedResource, bool success)
    {
        // Success comes from the current strategy's IsLoaded; the flag passed in is not read.
        if (IsLoaded)
        {
            loadingDoneHandler(this, true);
        }
        else
        {
            Load(loadingDoneHandler);
        }
    }

    public void Unload()
    {
        if (IsLoaded)
        {
            CurrentLoadStrategy.UnLoad();
            currentLoadStrategyIndex = -1;
        }
    }

    public void StopLoading()
    {
        if (IsLoading)
        {
            CurrentLoadStrategy.StopLoading();
            currentLoadStrategyIndex = -1;
        }
    }
}
