using UnityEngine;

/// <summary>
/// Plays one source at a time: a new request fades out the current source before starting the new
/// one.
/// </summary>
public class OneClipAudioPlayer
{
	private AudioSource playingAudioSource;
	private AudioSource queuedPlay;
	private AudioSource fadingOutAudioSource;
	private float fadingOutStartVolume;
	private float loopDelay;
	private float currentLoopDelayTime;
	private bool isInLoopDelay;

	public event ContextEventHandler<AudioSource> audioStoppedEvent;

	private float VolumeIncreasePerSecond {get;set;}
	private float VolumeDecreasePerSecond {get;set;}
	public bool IsLooping {get;private set;}
	/// <summary>
	/// A queued source counts as playing before Update starts it.
	/// </summary>
	public AudioSource PlayingAudioSource {get { return queuedPlay ?? playingAudioSource; } }

	public OneClipAudioPlayer()
	{
		VolumeIncreasePerSecond = 2;
		VolumeDecreasePerSecond = 2;
	}

	public void Play(AudioSource audioSource)
	{
		// Only queued; the switch happens on the next Update, so the last call in a frame wins.
		queuedPlay = audioSource;
		IsLooping = false;
	}

	public void PlayLooped(AudioSource audioSource, float loopDelay)
	{
		queuedPlay = audioSource;
		IsLooping = true;
		this.loopDelay = loopDelay;
	}
	
	public void Stop()
	{
		// Check if we are playing something that we want to fade out
		AudioSource stoppedSource = playingAudioSource;
		// Only one source fades at a time; if one is already fading, the current source is dropped
		// without a fade.
		if (playingAudioSource != null && fadingOutAudioSource == null && playingAudioSource.isPlaying)
		{
			fadingOutAudioSource = playingAudioSource;
			// The start volume is kept so the source gets its volume back after fading out.
			fadingOutStartVolume = fadingOutAudioSource != null ? fadingOutAudioSource.volume : 1;
		}

		playingAudioSource = null;
		queuedPlay = null;
		isInLoopDelay = false;
		currentLoopDelayTime = 0;

		if (stoppedSource != null)
		{
			EventHelper.RaiseEvent(stoppedSource, audioStoppedEvent);
		}
	}

	public void Update ()
	{
		// Check if we have a new audio source that has been queued
		if (queuedPlay != null)
		{
			AudioSource newSource = queuedPlay;

			// Stop the current and set the new source as playing
			Stop();			
			// Stop cleared the queue, so the new source is taken from the local copy.
			playingAudioSource = newSource;
			
			// Wait with playing the sound while the current one is fading out
			if (fadingOutAudioSource == null)
			{
				playingAudioSource.Play();
			}
		}

		if (isInLoopDelay)
		{
			currentLoopDelayTime += Time.deltaTime;
			if (currentLoopDelayTime >= loopDelay)
			{
				isInLoopDelay = false;
				if (playingAudioSource != null)
				{
					// Re-queuing makes the next Update restart the same source through the normal
					// play path.
					PlayLooped(playingAudioSource, loopDelay);
				}
			}
		}

		if (fadingOutAudioSource != null)
		{
			// Decrease the volume of the fading out
			float fadingOutVolume = Mathf.Max(0, fadingOutAudioSource.volume - (Time.deltaTime * VolumeDecreasePerSecond));
			fadingOutAudioSource.volume = fadingOutVolume;
			
			// Check if we are done fading out
			if (fadingOutVolume <= 0)
			{
				// Done fading out the source
				if (fadingOutAudioSource.isPlaying)
				{
					fadingOutAudioSource.Stop();
				}
				fadingOutAudioSource.volume = fadingOutStartVolume;
				fadingOutAudioSource = null;
				
				// Make sure that we are playing another source
				if (playingAudioSource != null)
				{
					// The source waiting behind the fade starts now.
					playingAudioSource.Play();
				}
			}
		}
		//otherwise, we have no fading audio source, so we just continue as normal
		else if (playingAudioSource != null)
		{
			if (!playingAudioSource.isPlaying)
			{
				if (IsLooping)
				{
					if (!isInLoopDelay)
					{
						// The source is no longer playing a sound, so wait for the loop to play the sound again
						isInLoopDelay = true;
						currentLoopDelayTime = 0;
					}
				}
				else
				{
					playingAudioSource = null;
				}
			}
		}
	}
}
