/*
 * Holds one volume level for a named category and pushes it to each registered item. Adding an
 * item copies the current volume onto it, and removing or clearing resets the item to 1. A changed
 * volume is written to every item before categoryVolumeChanged is raised.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioCategory
{
	public event EventHandler<System.EventArgs> categoryVolumeChanged;

	private List<IAudioCategoryItem> audioItems = new List<IAudioCategoryItem>();

	private float categoryVolume = 1.0f;


	public AudioCategory( string categoryID )
	{
		CategoryID = categoryID;
	}


	public string CategoryID
	{
		get;
		private set;
	}


	public float CategoryVolume
	{
		get
		{
			return categoryVolume;
		}
		set
		{
			// Setting the same value does nothing, so an unchanged volume raises no event.
			if ( categoryVolume != value )
			{
				categoryVolume = value;
				UpdateAllVolume();
			}
		}
	}


	public void AddAudioCategoryItem( IAudioCategoryItem item )
	{
		SetAudioItemProperties( item );
		audioItems.Add( item );
	}


	public void RemoveAudioCategoryItem( IAudioCategoryItem item )
	{
		ResetAudioItemProperties( item );
		// An item that was never added still has its volume reset to 1.
		audioItems.Remove( item );
	}


	public void ClearAllAudioCategoryItems()
	{
		foreach ( IAudioCategoryItem audioCategoryItem in audioItems )
		{
			ResetAudioItemProperties( audioCategoryItem );
		}

		audioItems.Clear();
	}


	private void SetAudioItemProperties( IAudioCategoryItem item )
	{
		item.CategoryVolume = CategoryVolume;
	}


	private void ResetAudioItemProperties( IAudioCategoryItem item )
	{
		item.CategoryVolume = 1.0f;
	}


	private void UpdateAllVolume()
	{
		foreach ( IAudioCategoryItem item in audioItems )
		{
			item.CategoryVolume = CategoryVolume;
		}

		EventHelper.RaiseEvent ( this, categoryVolumeChanged );
	}
}
