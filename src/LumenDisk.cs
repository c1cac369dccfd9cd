/*
 * One rotating ring of the lumen puzzle with 26 positions. Spin moves its state by a step count
 * and starts a 0.3-second slerp to the matching angle, which OnUpdate advances each time the
 * puzzle calls it. Selection swaps in the highlight material and plays the select sound.
 */
using UnityEngine;

public class LumenDisk : LumenDiskSelectable 
{
	public Renderer _renderer;
	public Material StandardMat;
	public Material HighlightMat;
	private AudioClip selectRingAudio;
	private AudioClip turnRingAudio;
	private AudioSource audioSource;
	public bool RotateClockwise;

	public enum DISK_STATE
    {
		a, b, c, d, e, f, g, h, i, j, k, l, m, n, o, p, q, r, s, t, u, v, w, x, y, z
    }

	public DISK_STATE CorrectState;
	public DISK_STATE Diskstatus;
	private Quaternion startPos;
	private Quaternion targetPos;
	private float rotationValue;
	public bool isRotating = false;
	/// <summary>
	/// Starts at 1 so no rotation runs before the first Spin.
	/// </summary>
	private float currentProgress = 1f;

	public override DISK_STATE CorrectAns
    {
		get 
		{ 
			return CorrectState; 
		}
    }

	public override DISK_STATE DiskState
    {
		get
        {
			return Diskstatus;
        }
    }

	public void Start()
    {
		_renderer = GetComponent<Renderer>();
    }

	public override bool IsRotating
    {
		get 
		{ 
			return isRotating; 
		}
	}

	public override void OnUpdate()
    {
		if (currentProgress < 1f)
		{
			currentProgress = Mathf.Min(currentProgress + Time.deltaTime / 0.3f);
			transform.localRotation = Quaternion.Slerp(startPos, targetPos, currentProgress);
			isRotating = true;
			if (currentProgress >= 1f)
			{ 
				isRotating = false;
			}
		}
	}

	public override void SelectedUpdate()
    {
		
	}

	public override void SetSelected()
    {
		_renderer.material = HighlightMat;
		PlayAudioClip(selectRingAudio);
	}

	public override void UnsetSelected()
    {
		_renderer.material = StandardMat;
    }

	public override void Spin(int q)
	{
		// Subtracts q and wraps with the +26 and the modulo; e.g. state c (2) spun by 3 gives
		// (-1+26)%26 = 25, which is z, and spun by -3 gives 5, which is f.
		Diskstatus = (DISK_STATE)(((int)(Diskstatus - q) + 26) % 26);
		currentProgress = 0f;
		startPos = transform.localRotation;
		// Set here so the puzzle sees the disk as busy in the same frame, before OnUpdate runs.
		isRotating = true;
		if (RotateClockwise)
		{
			// Each state is 360/26, about 13.85 degrees. Clockwise disks mirror the angle, so
			// state z (25) targets about 13.85 degrees instead of about 346.15.
			targetPos = Quaternion.Euler(new Vector3(0f, 0f, 360f / 26 * (26 - (int)Diskstatus)));
		}
		else
		{
			targetPos = Quaternion.Euler(new Vector3(0f, 0f, 360f / 26 * (int)Diskstatus));
		}
		PlayAudioClip(turnRingAudio);
	}

	public override void SetSelectRingAudio(AudioClip selectRingAudio)
	{
		this.selectRingAudio = selectRingAudio;
	}

	public override void SetTurnRingAudio(AudioClip turnRingAudio)
	{
		this.turnRingAudio = turnRingAudio;
	}

	public override void SetAudioSource(AudioSource audioSource)
	{
		this.audioSource = audioSource;
	}

	private void PlayAudioClip(AudioClip clip)
	{
		if (audioSource != null && clip != null)
		{
			audioSource.PlayOneShot(clip);
		}
	}
}
