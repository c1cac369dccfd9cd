/*
 * Wraps one AudioSource and layers three sets of settings on it: the source's own values captured
 * in Awake, values set by a group, and values set by a category. UpdateAudioSource multiplies the
 * three volumes and ORs the source and group mute and bypass flags into the AudioSource, then
 * raises audioSourceChangedEvent. Awake registers the component with the category named by its
 * AudioCategoryBehaviour, either at once or when AudioCategoryController signals a new instance.
 * Until that registration succeeds, every playback method does nothing and returns false.
 */
using System;
using UnityEngine;

public class AudioSourceController : MonoBehaviour, IAudioCategoryItem, IAudioGroupItem
{
	public AudioSource audioSource;
	public AudioCategoryBehaviour audioCategoryBehaviour;
	/// <summary>
	/// Volume the source had in Awake; ResetSourceVolume restores it.
	/// </summary>
	private float defaultVolume = 1f;
	private AudioCategory audioCategory;

	private bool audioAddedToCategory;

	public string CategoryID
	{
		get { return audioCategoryBehaviour.audioCategoryID; }
	}

	private float sourceVolume = 1f;

	public float SourceVolume
	{
		get { return sourceVolume; }
		set
		{
			// Assigning the current value is ignored, so no update or change event follows; every
			// setter below uses the same guard.
			if (sourceVolume != value)
			{
				sourceVolume = value;
				UpdateAudioSource();
			}
		}
	}

	private bool sourceMuted;

	public bool SourceMuted
	{
		get { return sourceMuted; }
		set
		{
			if (sourceMuted != value)
			{
				sourceMuted = value;
				UpdateAudioSource();
			}
		}
	}

	private bool sourceIgnoreEffects;

	public bool SourceIgnoreEffects
	{
		get { return sourceIgnoreEffects; }
		set
		{
			if (sourceIgnoreEffects != value)
			{
				sourceIgnoreEffects = value;
				UpdateAudioSource();
			}
		}
	}

	private bool sourceIgnoreListenerEffects;

	public bool SourceIgnoreListenerEffects
	{
		get { return sourceIgnoreListenerEffects; }
		set
		{
			if (sourceIgnoreListenerEffects != value)
			{
				sourceIgnoreListenerEffects = value;
				UpdateAudioSource();
			}
		}
	}

	private float categoryVolume = 1f;

	public float CategoryVolume
	{
		get { return categoryVolume; }
		set
		{
			if (categoryVolume != value)
			{
				categoryVolume = value;
				UpdateAudioSource();
			}
		}
	}

	private bool groupMuted;

	public bool GroupMuted
	{
		get { return groupMuted; }
		set
		{
			if (groupMuted != value)
			{
				groupMuted = value;
				UpdateAudioSource();
			}
		}
	}

	private float groupVolume = 1f;

	public float GroupVolume
	{
		get { return groupVolume; }
		set
		{
			if (groupVolume != value)
			{
				groupVolume = value;
				UpdateAudioSource();
			}
		}
	}

	private bool groupIgnoreEffects;

	public bool GroupIgnoreEffects
	{
		get { return groupIgnoreEffects; }
		set
		{
			if (groupIgnoreEffects != value)
			{
				groupIgnoreEffects = value;
				UpdateAudioSource();
			}
		}
	}

	private bool groupIgnoreListenerEffects;

	public bool GroupIgnoreListenerEffects
	{
		get { return groupIgnoreListenerEffects; }
		set
		{
			if (groupIgnoreListenerEffects != value)
			{
				groupIgnoreListenerEffects = value;
				UpdateAudioSource();
			}
		}
	}

	public bool IsPlaying
	{
		get { return audioSource != null && audioSource.isPlaying; }
	}

	private void Awake()
	{
		if (audioSource == null)
		{
			throw new ArgumentNullException("audioSource");
		}

		if (audioCategoryBehaviour == null)
		{
			throw new ArgumentNullException("audioCategoryBehaviour");
		}

		if (String.IsNullOrEmpty(audioCategoryBehaviour.audioCategoryID))
		{
			throw new ArgumentNullException("audioCategoryBehaviour.audioCategoryID", "Audio category ID not set for AudioCategory");
		}

		// Save these so we can restore them
		sourceMuted = audioSource.mute;
		// These fields are written directly rather than through the setters, so Awake leaves the
		// AudioSource unchanged until some setting changes.
		sourceVolume = audioSource.volume;
		sourceIgnoreEffects = audioSource.bypassEffects;
		sourceIgnoreListenerEffects = audioSource.bypassListenerEffects;
		defaultVolume = sourceVolume;

		if (AudioCategoryController.Instance != null)
		{
			AddSoundToCategory();
		}
		else
		{
			// With no controller yet, registration waits for the static instanceInstantiated event
			// and runs from its handler.
			AudioCategoryController.instanceInstantiated += HandleInstanceInstantiated;
		}
	}

	void OnDestroy()
	{
		// In C#, removing a handler that was never added does nothing, and this keeps the static
		// event from pointing at a destroyed component.
		AudioCategoryController.instanceInstantiated -= HandleInstanceInstantiated;

		// The field stays null if registration never happened, so there is nothing to remove.
		if (audioCategory != null)
		{
			audioCategory.RemoveAudioCategoryItem(this);
		}
	}

	void HandleInstanceInstantiated(object sender, EventArgs e)
	{
		// The handler removes itself first, so registration runs only once even if the event fires
		// again.
		AudioCategoryController.instanceInstantiated -= HandleInstanceInstantiated;
		AddSoundToCategory();
	}

	void AddSoundToCategory ()
	{
		AudioCategoryController categoryController = AudioCategoryController.Instance;
		// An unknown category ID throws before the field or flag is set, so audioAddedToCategory
		// stays false and playback calls keep returning false.
		AudioCategory audioCategory = categoryController.GetAudioCategory(audioCategoryBehaviour.audioCategoryID);
		if (audioCategory == null) {
			throw new NullReferenceException ("Audio category not found for Audio CategoryID: " + audioCategoryBehaviour.audioCategoryID);
		}
		this.audioCategory = audioCategory;
		audioCategory.AddAudioCategoryItem (this);
		audioAddedToCategory = true;
	}

	/// <summary>
	/// This delay goes to AudioSource.Play(ulong), which counts it in samples, whereas PlayDelayed
	/// takes seconds.
	/// </summary>
	public bool Play (ulong delay = 0)
	{
		if (audioSource != null && audioAddedToCategory) {
			audioSource.Play (delay);
			return true;
		}
		return false;
	}

	public bool PlayDelayed (float delay = 0)
	{
		if (audioSource != null && audioAddedToCategory) {
			audioSource.PlayDelayed (delay);
			return true;
		}
		return false;
	}

	public bool PlayOneShot(AudioClip clip, float volumeScale=1.0f)
	{
		if (audioSource != null && audioAddedToCategory) {
			audioSource.PlayOneShot (clip, volumeScale);
			return true;
		}
		return false;
	}

	public bool PlayScheduled (double time)
	{
		if (audioSource != null && audioAddedToCategory) {
			audioSource.PlayScheduled (time);
			return true;
		}
		return false;
	}

	public bool Pause ()
	{
		if (audioSource != null && audioAddedToCategory) {
			audioSource.Pause ();
			return true;
		}
		return false;
	}

	public bool Stop ()
	{
		if (audioSource != null && audioAddedToCategory) {
			audioSource.Stop ();
			return true;
		}
		return false;
	}

	public void ResetSourceVolume ()
	{
		// The field is written directly, so the update and the change event happen even when the
		// volume was already at its default.
		sourceVolume = defaultVolume;
		UpdateAudioSource ();
	}

	private void UpdateAudioSource ()
	{
		if (audioSource == null)
		{
			return;
		}
		// For example, source 0.8, group 0.5 and category 0.5 give a volume of 0.2; the category
		// affects only volume and has no mute or bypass flag.
		audioSource.volume = SourceVolume * GroupVolume * CategoryVolume;
		audioSource.mute = SourceMuted || GroupMuted;
		audioSource.bypassEffects = SourceIgnoreEffects || GroupIgnoreEffects;
		audioSource.bypassListenerEffects = SourceIgnoreListenerEffects || GroupIgnoreListenerEffects;
		EventHelper.RaiseEvent(this, audioSourceChangedEvent);
	}

	public event EventHandler<EventArgs> audioSourceChangedEvent;
}
