using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A configuration for the language selector
/// </summary>
public class LanguageSelectorConfiguration
{
	string defaultLanguage;
	/// <summary>
	/// Settings are copied, and the default language must match one of them by exact id.
	/// </summary>
	List<LanguageConfigurationSetting> languageSettings = new List<LanguageConfigurationSetting>();
	
	/// <summary>
	/// Initializes a new instance of the <see cref="LanguageSelectorConfiguration"/> class from a list of settings
	/// </summary>
	/// <param name="languageSettings">Language settings.</param>
	/// <param name="defaultLanguage">Default language.</param>
	public LanguageSelectorConfiguration( IList<LanguageConfigurationSetting> languageSettings, string defaultLanguage )
	{
		if( languageSettings == null )
		{
			throw new ArgumentNullException("languageSettings");
		}

		// Only null is rejected; an empty default fails the existence check below unless a setting
		// has an empty language.
		if( defaultLanguage == null )
		{
			throw new ArgumentNullException("defaultLanguage");
		}

		this.languageSettings = new List<LanguageConfigurationSetting>(languageSettings);
		this.defaultLanguage = defaultLanguage;

		// This check runs after the fields are set, so the constructor throws on an unknown
		// default.
		if( !ListExtentions.ExistsUnsafe( this.languageSettings, setting => setting.Language == defaultLanguage ) )
		{
			throw new ArgumentException("defaultLanguage not found in languageSettings");
		}
	} 
	
	/// <summary>
	/// Gets the language settings.
	/// </summary>
	/// <value>The language settings.</value>
	public List<LanguageConfigurationSetting> LanguageSettings
	{
		get
		{
			return this.languageSettings;
		}
	}
	
	/// <summary>
	/// Gets the default language.
	/// </summary>
	/// <value>The default language.</value>
	public string DefaultLanguage 
	{
		get 
		{
			return this.defaultLanguage;
		}
	}

	/// <summary>
	/// Creates an instance from config file resource and sprite atlas
	/// </summary>
	/// <param name="configResourceName">Config resource name.</param>
	/// <param name="spriteAtlas">Sprite atlas.</param>
	public static LanguageSelectorConfiguration CreateFromConfigFile( string configResourceName, Dravotec.SpriteAtlas spriteAtlas )
	{
		if( string.IsNullOrEmpty( configResourceName ) )
		{
			throw new ArgumentNullException("configResourceName");
		}

		if( spriteAtlas == null )
		{
			throw new ArgumentNullException("spriteAtlas");
		}

		// The resource is loaded by name without an extension, as Resources.Load requires.
		TextAsset jsonTextAsset = ( Resources.Load( configResourceName ) as TextAsset );
		
		if( jsonTextAsset == null ) 
		{ 
			throw new InvalidOperationException( "Config file not found in resources for name: '" + configResourceName + "'" );
		}
		
		// JsonUtility maps only public or [SerializeField] fields, so the JSON keys must match
		// DefaultLanguage and LanguageSettings exactly.
		LanguageSelectorConfigurationTO languageSelectorConfigurationTO = JsonUtility.FromJson<LanguageSelectorConfigurationTO>( jsonTextAsset.text );
		
		// GetLanguageSettings checks the default as well, so a wrong default fails there before
		// reaching the constructor.
		return new LanguageSelectorConfiguration( languageSelectorConfigurationTO.GetLanguageSettings( spriteAtlas ), 
		                                          languageSelectorConfigurationTO.DefaultLanguage );
	}
}
