/// <summary>
/// Something that plays audio and tells whether it is playing now.
/// </summary>
public interface IAudioPlayer
{
	bool IsPlaying { get; }
}
