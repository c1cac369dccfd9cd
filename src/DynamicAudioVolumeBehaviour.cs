/*
 * Each frame, copies the dynamic float into the source's volume and mirrors it in a read-only
 * inspector field.
 */
using UnityEngine;

public class DynamicAudioVolumeBehaviour : MonoBehaviour
{
	public AudioSource audioSource;
	public DynamicFloatBehaviour volumeValue;
	[ReadOnly] public float currentVolumeValue;

	void Update ()
	{
		currentVolumeValue = volumeValue.Value;
		audioSource.volume = currentVolumeValue;
	}
}
