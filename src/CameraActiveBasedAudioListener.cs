/*
 * Each frame, turns the listener off when the camera or its object is inactive, and back on once
 * both are active again. It only turns the listener back on if this component turned it off, so a
 * listener disabled elsewhere stays off.
 */
using System;
using UnityEngine;

public class CameraActiveBasedAudioListener : MonoBehaviour
{
	public Camera cam;
	public AudioListener audioListener;
	private bool disabled;
	
	void Update ()
	{
		if (cam == null)
		{
			throw new ArgumentNullException("cam");
		}

		if (audioListener == null)
		{
			throw new ArgumentNullException("audioListener");
		}

		if (audioListener.enabled)
		{
			if (!cam.gameObject.activeInHierarchy || !cam.enabled)
			{
				audioListener.enabled = false;
				disabled = true;
			} 
    	}

		if (disabled && cam.gameObject.activeInHierarchy && cam.enabled)
		{
			audioListener.enabled = true;
			disabled = false;
		}
	}
}
