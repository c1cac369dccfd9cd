using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Json data object equivalent for a <see cref="LanguageConfigurationSetting"/>
/// </summary>
[Serializable]
public class LanguageConfigurationSettingTO
{
	[SerializeField]
	public string Language;
	[SerializeField]
	public string LanguageString;
	[SerializeField]
	public string FlagName;


	/// <summary>
	/// Create a <see cref="LanguageConfigurationSetting"/> from a <see cref="LanguageConfigurationSettingTO"/>
	/// </summary>
	/// <returns>The language setting generated.</returns>
	/// <param name="flagSpriteAtlas">Flag sprite atlas which contain the sprites indexed with Flagname</param>
	public LanguageConfigurationSetting ToLanguageSetting( Dravotec.SpriteAtlas flagSpriteAtlas )
	{
		if( flagSpriteAtlas == null )
		{
			throw new ArgumentNullException("flagSpriteAtlas");
		}

		// Every field has to be non-empty; the parameter name in each exception names the missing
		// JSON field.
		if( string.IsNullOrEmpty( this.Language ) )
		{
			throw new ArgumentNullException("Language");
		}

		if( string.IsNullOrEmpty( this.LanguageString ) )
		{
			throw new ArgumentNullException("LanguageString");
		}

		if( string.IsNullOrEmpty( this.FlagName ) )
		{
			throw new ArgumentNullException("FlagName");
		}

		//Find the actual sprite in the provided sprite atlas for the display of the flag
		Sprite flagSprite;
		// Flags are looked up by FlagName, and the lookup is case-sensitive.
		Dictionary<string, Sprite> dict = flagSpriteAtlas.GetSpriteAtlas();
		if( dict.ContainsKey( this.FlagName ) )
		{
			flagSprite = dict[this.FlagName];
		}
		else
		{
			Debug.LogError("Sprite for FlagName not found in flag sprite atlas");
			// A flag that is not found only logs here, but the null sprite makes the
			// LanguageConfigurationSetting constructor throw.
			flagSprite = null;
		}

		// The display name is wrapped as a fixed StaticString.
		return new LanguageConfigurationSetting(this.Language, new StaticString(this.LanguageString), flagSprite );
	}
}

/// <summary>
/// Json file equivalent for a <see cref="LanguageSelectorConfiguration"/>
/// </summary>
[Serializable]
public class LanguageSelectorConfigurationTO
{
	[SerializeField]
	public string DefaultLanguage;
	[SerializeField]
	public List<LanguageConfigurationSettingTO> LanguageSettings;

	/// <summary>
	/// Create a list of <see cref="LanguageConfigurationSetting"/> from this instance.
	/// </summary>
	/// <returns>The language settings.</returns>
	/// <param name="flagSpriteAtlas">Flag sprite atlas.which contain the sprites indexed with Flagname</param>
	public List<LanguageConfigurationSetting> GetLanguageSettings( Dravotec.SpriteAtlas flagSpriteAtlas )
	{
		if( flagSpriteAtlas == null )
		{
			throw new ArgumentNullException("flagSpriteAtlas");
		}

		if( LanguageSettings == null )
		{
			throw new ArgumentNullException("LanguageSettings");
		}

		if( DefaultLanguage == null )
		{
			throw new ArgumentNullException("DefaultLanguage");
		}

		if( LanguageSettings.Count == 0 )
		{
			throw new ArgumentException("LanguageSettings.Count must be bigger than 0");
		}

		// This checks the default before any conversion, so a wrong default fails before any flag
		// lookup is done.
		if( !LanguageSettings.Exists( delegate (LanguageConfigurationSettingTO lang) {
			return lang.Language == DefaultLanguage;
		}))
		{
			throw new ArgumentException("DefaultLanguage not found in LanguageSettings");
		}
		
		//Convert all language settings to a valid language setting with a valid sprite
		return LanguageSettings.ConvertAll<LanguageConfigurationSetting>( delegate(LanguageConfigurationSettingTO setting) {
				return setting.ToLanguageSetting( flagSpriteAtlas );
		});
	}
}
