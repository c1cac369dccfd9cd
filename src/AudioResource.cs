/*
 * A resource of type AudioClip whose clip is read from its current load strategy.
 */
using UnityEngine;

public class AudioResource:Resource
{
    public AudioResource(string fileName, IResourceLoadStrategy[] loadStrategies):base(fileName, loadStrategies, typeof(AudioClip))
    {
        
    }

    public AudioClip Audio
    {
        get
        {
            return CurrentLoadStrategy.Audio;
        }
    }
}
