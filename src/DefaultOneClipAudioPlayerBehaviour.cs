/*
 * Wraps a plain OneClipAudioPlayer object so it can sit on a game object behind the
 * OneClipAudioPlayerBehaviour base. Each call and each frame update is passed straight to that one
 * instance.
 */
using UnityEngine;

/// <summary>
/// Plays one source at a time through a OneClipAudioPlayer, which it updates every frame.
/// </summary>
public class DefaultOneClipAudioPlayerBehaviour : OneClipAudioPlayerBehaviour
{
	private readonly OneClipAudioPlayer oneClipAudioPlayer = new OneClipAudioPlayer();

	/// <summary>
	/// Handlers are added to the inner player itself, so they are raised by that player.
	/// </summary>
	public override event ContextEventHandler<AudioSource> audioStoppedEvent
	{
		add { oneClipAudioPlayer.audioStoppedEvent += value; }
		remove { oneClipAudioPlayer.audioStoppedEvent -= value; }
	}

	public override AudioSource PlayingAudioSource
	{
		get { return oneClipAudioPlayer.PlayingAudioSource; }
	}

	public override void Play(AudioSource source)
	{
		oneClipAudioPlayer.Play(source);
	}

	public override void PlayLooped(AudioSource source, float loopDelay)
	{
		oneClipAudioPlayer.PlayLooped(source, loopDelay);
	}

	public override void Stop()
	{
		oneClipAudioPlayer.Stop();
	}

	void Update()
	{
		oneClipAudioPlayer.Update();
	}
}
