/*
 * Tags an object with an audio category ID and default volume, and throws in Awake if the ID is
 * null or empty or the volume lies outside 0 to 1 inclusive.
 */
using System;
using UnityEngine;

/// <summary>
/// A reference to an audio category.
/// </summary>
public class AudioCategoryBehaviour : MonoBehaviour
{
	public string audioCategoryID;
	public float defaultVolume;

	void Awake ()
	{
		if (String.IsNullOrEmpty(audioCategoryID))
		{
			throw new ArgumentNullException("audioCategoryID");
		}

		if (defaultVolume < 0 || defaultVolume > 1)
		{
			throw new ArgumentOutOfRangeException("defaultVolume", "Volume must be between 0 and 1");
		}
	}
}
