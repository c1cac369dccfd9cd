using UnityEngine;
using Timer = System.Timers.Timer;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;
using ElapsedEventHandler = System.Timers.ElapsedEventHandler;

/// <summary>
/// Wraps a source with a player so it can be played, looped or delayed through that player.
/// </summary>
public class OneClipAudioPlayerAudioSource
{
	private readonly AudioSource source;
	private readonly OneClipAudioPlayerBehaviour player;
	private readonly bool loop;
	private readonly float loopDelay;
	private readonly Timer timer = new Timer();

	public OneClipAudioPlayerAudioSource(AudioSource source, OneClipAudioPlayerBehaviour player)
	{
		this.source = source;
		this.player = player;
		loop = false;
	}

	public OneClipAudioPlayerAudioSource(AudioSource source, OneClipAudioPlayerBehaviour player, float loopDelay)
	{
		this.source = source;
		this.player = player;
		loop = true;
		this.loopDelay = loopDelay;
	}

	public bool IsPlaying
	{
		// Counts a pending delayed start as playing.
		get { return player.PlayingAudioSource == source || source.isPlaying || timer.Enabled; }
	}

	public void Play()
	{
		if (loop)
		{
			player.PlayLooped(source, loopDelay);
		}
		else
		{
			player.Play(source);
		}
	}

	public void PlayDelayed(float seconds)
	{
		if (seconds <= 0)
		{
			Play();
		}
		else
		{
			// The timer fires on a thread pool thread, not Unity's main thread.
			timer.Interval = seconds * 1000; // convert to miliseconds
			timer.AutoReset = false;

			// Each call adds another handler to the same timer, so earlier handlers run again when
			// it fires.
			timer.Elapsed += (sender, args) =>
			                 {
				                 Play();
				                 timer.Enabled = false;
			                 };
			timer.Enabled = true;
		}
	}

	public void Stop()
	{
		timer.Enabled = false;
		// Only stops the player if this source is the one it is playing or has queued.
		if (player.PlayingAudioSource == source)
		{
			player.Stop();
		}
	}
}
