/*
 * Ties one AudioSource to a OneClipAudioPlayerBehaviour. The constructor chosen decides whether
 * Play asks the player for a looped play with a set gap or for a single play. Delayed plays run as
 * a coroutine owned by the player. IsPlaying is true while the player holds this source, the
 * source itself is sounding, or a delayed play is still pending.
 */
using System.Collections;
using UnityEngine;

public class OneClipAudioPlayerAudioSource
{
	private readonly AudioSource source;
	private readonly OneClipAudioPlayerBehaviour player;
	private readonly bool loop;
	private readonly float loopDelay;
	private Coroutine delayedPlay;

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
		get { return player.PlayingAudioSource == source || source.isPlaying || delayedPlay != null; }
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
		// A zero or negative delay plays at once; otherwise any pending delayed play is cancelled
		// first, so only the latest one remains.
		if (seconds <= 0)
		{
			Play();
		}
		else
		{
			StopDelayedPlay();
			delayedPlay = player.StartCoroutine(PlayAfter(seconds));
		}
	}

	private IEnumerator PlayAfter(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		delayedPlay = null;
		Play();
	}

	private void StopDelayedPlay()
	{
		if (delayedPlay != null)
		{
			player.StopCoroutine(delayedPlay);
			delayedPlay = null;
		}
	}

	public void Stop()
	{
		StopDelayedPlay();
		// The player is stopped only while it holds this source, so stopping here never cuts off
		// another source.
		if (player.PlayingAudioSource == source)
		{
			player.Stop();
		}
	}
}
