/*
 * Adapts an AudioResource to the ITopicResource interface so a topic can load, stop loading and
 * unload an AudioClip alongside its other resources. Every member forwards to the wrapped
 * resource. Load passes a completion callback that takes no action, so callers learn of completion
 * by polling IsLoaded or IsLoading.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class AudioTopicResource : ITopicResource
    {
        public AudioTopicResource(string resourceName, IResourceLoadStrategy[] loadStrategies)
        {
            if (resourceName == null)
            {
                throw new System.ArgumentNullException("resourceName");
            }

            // An empty strategy array is rejected the same way as null, with
            // ArgumentNullException.
            if (loadStrategies == null || loadStrategies.Length == 0)
            {
                throw new System.ArgumentNullException("loadStrategies");
            }

            _audioResource = new AudioResource(resourceName, loadStrategies);
        }

        public bool IsLoading
        {
            get { return _audioResource.IsLoading; }
        }

       
        public bool IsLoaded
        {
            get { return _audioResource.IsLoaded; }
        }

       
        public AudioClip Audio
        {
            get
            {
                // Reading Audio before loading has finished throws instead of returning an
                // unloaded clip.
                if (!IsLoaded)
                {
                    throw new InvalidOperationException("Cannot get the loaded Audio when IsLoaded is false.");
                }

                return _audioResource.Audio;
            }
        }

        public void Load()
        {
            _audioResource.Load(OnDoneLoading);
        }

        public void Unload()
        {
            _audioResource.Unload();
        }

        public void StopLoading()
        {
            _audioResource.StopLoading();
        }

        private void OnDoneLoading(Resource loadedResource, bool success)
        {

        }

        private AudioResource _audioResource;
    }
}
