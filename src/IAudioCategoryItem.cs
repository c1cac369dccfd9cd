/// <summary>
/// Something whose volume is scaled by the audio category it belongs to.
/// </summary>
public interface IAudioCategoryItem
{
	float CategoryVolume { set; }
}
