/*
 * Provides one scene-wide pool of 2D AudioSources for short clips. Instance returns the pool
 * already in the scene, or adds one on a new GameObject. Awake removes duplicate pools and adds
 * the configured number of sources to this GameObject, all routed to one mixer group.
 * PlayAudioClip asks FindAvailableAudioSource for a source and restarts it with the new clip. When
 * every source is busy, that search may take over the playing source with the least important
 * priority.
 */
using UnityEngine;

public class AudioSourcePool : MonoBehaviour {

	[SerializeField]
	private int _numberOfAudioSources = 10;

    [SerializeField]
    private UnityEngine.Audio.AudioMixerGroup _audioMixerGroup;

    private AudioSource[] audioSources;
	private static AudioSourcePool _instance;

	public static AudioSourcePool Instance {
		get {
			if(_instance == null) {
				// The lookup runs only while the cached reference is null, which includes after
				// the cached pool has been destroyed.
				_instance = (AudioSourcePool)FindObjectOfType(typeof(AudioSourcePool));

				if(_instance == null) {
					_instance = new GameObject("AudioSourcePool").AddComponent<AudioSourcePool> ();
				}
			}

			return _instance;
		}
	}

	void Awake() {
		if(_instance != null && _instance != this)
		{

			Debug.LogWarning("There is already an AudioSourcePool in scene, destroying this");

			// This removes only this component, not its GameObject, and returns before any sources
			// are added.
			DestroyImmediate(this);
			return;
		}
		if (_numberOfAudioSources < 1) 
		{
			throw new System.Exception("Number of AudioSources should atleast be 1.");

		}

		audioSources = new AudioSource[_numberOfAudioSources];
		for (int i = 0; i < _numberOfAudioSources; i++) 
		{
			audioSources [i] = this.gameObject.AddComponent<AudioSource> ();
            audioSources[i].outputAudioMixerGroup = _audioMixerGroup;

            // always play as 2D audio
            // no multiplayer spatial component

            audioSources[i].spatialBlend = 0;
			audioSources [i].playOnAwake = false;
		}
		// The instance is registered only after its sources exist, so a component removed above
		// never becomes the singleton.
		_instance = this;
	}

	public void PlayAudioClip(AudioClip clip, int priority) {

		AudioSource audioSource = FindAvailableAudioSource(priority);
        if (audioSource != null && clip != null)
        {
            // The new priority is stored on the source, so later searches compare against the clip
            // now playing.
            audioSource.priority = priority;

            // Stopping first cuts off whatever a taken-over source was playing before its clip is
            // swapped.
            audioSource.Stop();
          
            audioSource.clip = clip;
			audioSource.Play();
            Debug.Log( "start playing sound " + audioSource.isPlaying  + "  clip ready to play? " + clip.loadState );
        }
	}

	/// <summary>
	/// Returns the first idle source. Otherwise it returns the busy source with the largest
	/// priority number, but only if the requested number is smaller.
	/// </summary>
	private AudioSource FindAvailableAudioSource(int priority) {
		Debug.Log ("Looking for available audiosource");
		AudioSource lowestPriority = audioSources [0];
		for (int i = 0; i < audioSources.Length; i++) 
		{
			if (!audioSources [i].isPlaying) 
			{
				Debug.Log ("Found available audiosource at index: " + i);
				return audioSources [i];
			} else 
			{
				if (lowestPriority.priority < audioSources [i].priority) 
				{
					lowestPriority = audioSources [i];
				}
			}
		}
		// Unity treats lower priority numbers as more important. With busy sources at 64, 128 and
		// 200, a request of 100 takes the 200 source, while a request of 200 gets null because the
		// test is strictly less than.
		if (priority < lowestPriority.priority) 
		{
			Debug.Log ("Found lowest priority audiosource");
			return lowestPriority;
		} else {
			Debug.Log ("No available audiosource was found");
			return null;
		}
	}
}
