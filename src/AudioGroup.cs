/*
 * Keeps mute, volume and two effect-bypass flags for a group and mirrors them onto each registered
 * item. Adding an item copies all four values onto it. Removing or clearing restores the defaults:
 * unmuted, volume 1, effects not ignored. Each setter that sees a new value rewrites that one
 * property on every item and raises groupPropertiesChanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class AudioGroup 
{
	public event EventHandler<EventArgs> groupPropertiesChanged;

	private bool muted = false;
	private bool ignoreEffects = false;
	private bool ignoreListenerEffects = false;
	/// <summary>
	/// Items receive values by assignment only; the group never reads them back.
	/// </summary>
	private List<IAudioGroupItem> audioItems = new List<IAudioGroupItem>();
	private float volume = 1.0f;


	public bool Muted
	{
		get
		{
			return muted;
		}
		set
		{
			// Only a real change triggers the update, so reassigning the current value raises no
			// event; the other setters follow the same rule.
			if ( muted != value ) 
			{
				muted = value;
				UpdateAllMuted();
			}
		}
	}


	public float Volume
	{
		get
		{
			return volume;
		}
		set
		{
			if ( volume != value )
			{
				volume = value;
				UpdateAllVolume();
			}
		}
	}


	public bool IgnoreEffects
	{
		get
		{
			return ignoreEffects;
		}
		set
		{
			if ( ignoreEffects != value )
			{
				ignoreEffects = value;
				UpdateAllIgnoreEffects();
			}
		}
	}


	public bool IgnoreListenerEffects
	{
		get
		{
			return ignoreListenerEffects;
		}
		set
		{
			if ( ignoreListenerEffects != value )
			{
				ignoreListenerEffects = value;
				UpdateAllIgnoreListenerEffects();
			}
		}
	}


	public void AddAudioGroupItem( IAudioGroupItem item )
	{
		SetAudioItemProperties( item );
		audioItems.Add ( item );
	}


	public void RemoveAudioGroupItem( IAudioGroupItem item )
	{
		ResetAudioItemProperties( item );
		audioItems.Remove( item );
	}
	
	public void ClearAllAudioGroupItems()
	{
		// Each item is reset before the list is emptied, so no item keeps group values after
		// leaving.
		foreach ( IAudioGroupItem audioGroupItem in audioItems )
		{
			ResetAudioItemProperties( audioGroupItem );
		}

		audioItems.Clear();
	}

	/// <summary>
	/// Copies all four properties at once, while each Update method touches only the one that
	/// changed.
	/// </summary>
	private void SetAudioItemProperties( IAudioGroupItem item )
	{
		item.GroupMuted = Muted;
		item.GroupVolume = Volume;
		item.GroupIgnoreEffects = IgnoreEffects;
		item.GroupIgnoreListenerEffects = IgnoreListenerEffects;
	}


	private void ResetAudioItemProperties( IAudioGroupItem item )
	{
		item.GroupMuted = false;
		item.GroupVolume = 1.0f;
		item.GroupIgnoreEffects = false;
		item.GroupIgnoreListenerEffects = false;
	}

	private void UpdateAllMuted()
	{
		foreach ( IAudioGroupItem item in audioItems ) 
		{
			item.GroupMuted = Muted;
		}

		EventHelper.RaiseEvent ( this, groupPropertiesChanged );
	}
	
	
	private void UpdateAllVolume()
	{
		foreach ( IAudioGroupItem item in audioItems ) 
		{
			item.GroupVolume = Volume;
		}
		
		EventHelper.RaiseEvent ( this, groupPropertiesChanged );
	}


	private void UpdateAllIgnoreEffects()
	{
		foreach ( IAudioGroupItem item in audioItems ) 
		{
			item.GroupIgnoreEffects = IgnoreEffects;
		}
		
		EventHelper.RaiseEvent ( this, groupPropertiesChanged );
	}


	private void UpdateAllIgnoreListenerEffects()
	{
		foreach ( IAudioGroupItem item in audioItems ) 
		{
			item.GroupIgnoreListenerEffects = IgnoreListenerEffects;
		}
		
		EventHelper.RaiseEvent ( this, groupPropertiesChanged );
	}
}
