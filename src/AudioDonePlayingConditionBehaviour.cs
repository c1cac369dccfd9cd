using UnityEngine;

public class AudioDonePlayingConditionBehaviour : Condition
{
	public AudioSource audioSource;
	private bool audioStartedPlaying;
	
	public override bool Passes
	{
		// Passes only after the source has been seen playing once and has then stopped.
		get { return audioStartedPlaying && !audioSource.isPlaying; }
	}

	void Update () {
		if (!audioStartedPlaying && audioSource.isPlaying) {
			// We expect the game to start out with the audio source not playing, 
			// so do not start checking the current playing status until it has been playing
			audioStartedPlaying = true;
			print ("Started playing");
		}
	}
}
