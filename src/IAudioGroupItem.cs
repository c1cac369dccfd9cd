/// <summary>
/// Something that takes the mute, volume and effect settings of the audio group it belongs to.
/// </summary>
public interface IAudioGroupItem
{
	bool GroupMuted { set; }
	float GroupVolume { set; }
	bool GroupIgnoreEffects { set; }
	bool GroupIgnoreListenerEffects { set; }
}
