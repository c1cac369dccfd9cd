/// <summary>
/// Plain holder pairing a OneClipAudioPlayerAudioSource with a delay, both set in the constructor.
/// </summary>
public class DelayedAudioSource
{
	public float delay;
	public OneClipAudioPlayerAudioSource audioSource;

	public DelayedAudioSource(OneClipAudioPlayerAudioSource audioSource, float delay)
	{
		this.audioSource = audioSource;
		this.delay = delay;
	}
}
