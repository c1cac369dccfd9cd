/*
 * Abstract MonoBehaviour that OneClipAudioPlayerAudioSource drives. It plays a source once or
 * looped with a delay, stops, exposes the current source and raises a stopped event.
 */
using UnityEngine;

public abstract class OneClipAudioPlayerBehaviour : MonoBehaviour
{
	public abstract event ContextEventHandler<AudioSource> audioStoppedEvent;
	public abstract AudioSource PlayingAudioSource { get; }
	public abstract void Play(AudioSource source);
	public abstract void PlayLooped(AudioSource source, float loopDelay);
	public abstract void Stop();
}
