using System;
using UnityEngine;

/// <summary>
/// Language provider which persists the language in the player prefs using a provided key
/// </summary>
public class PlayerPrefsLanguageProvider : ILanguageProvider
{
	string playerPrefsKey;
	string defaultLanguage;

	/// <summary>
	/// Initializes a new instance of the <see cref="PlayerPrefsLanguageProvider"/> class
	/// </summary>
	/// <param name="defaultLanguage">Default language for if the players does not have the preference</param>
	/// <param name="playerPrefsKey">Player prefs key to store the language.</param>
	public PlayerPrefsLanguageProvider( string defaultLanguage, string playerPrefsKey )
	{
		if( string.IsNullOrEmpty( defaultLanguage ) )
		{
			throw new ArgumentNullException("defaultLanguage");
		}

		if( string.IsNullOrEmpty( playerPrefsKey ) )
		{
			throw new ArgumentNullException("playerPrefsKey");
		}

		this.defaultLanguage = defaultLanguage;
		this.playerPrefsKey = playerPrefsKey;
	}

	public event EventHandler LanguageChangedEvent;

	public string Language
	{
		get
		{
			// The stored value is returned as is, even when it is empty, and the default is used
			// only when the key does not exist.
			if( PlayerPrefs.HasKey( this.playerPrefsKey ) ) 
			{ 
				return PlayerPrefs.GetString( this.playerPrefsKey ); 
			}
			
			return this.defaultLanguage;
		}

		set
		{
			// The preference is written either way, but the event is raised only when the value
			// changes; nothing here calls PlayerPrefs.Save.
			if( this.Language != value ) 
			{
				PlayerPrefs.SetString( this.playerPrefsKey, value );
				EventHelper.RaiseEvent( this, LanguageChangedEvent );
			}
			else PlayerPrefs.SetString( this.playerPrefsKey, value );
		}
	}
}
