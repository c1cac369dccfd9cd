using System;
using System.Collections.Generic;

/// <summary>
/// Selects the language which should be currently used
/// Uses a config file to determine the supported launguages
/// Uses a default language provider to determine the initial language
/// </summary>
public class LanguageSelector : ILanguageProvider
{
	LanguageConfigurationSetting currentLanguageSetting;
	LanguageSelectorConfiguration languageConfiguration;
	List<LanguageConfigurationSetting> supportedLanguages = new List<LanguageConfigurationSetting>();

	/// <summary>
	/// Initializes a new instance of the <see cref="LanguageSelector"/> class.
	/// </summary>
	/// <param name="defaultLanguageProvider">Default language provider.</param>
	/// <param name="languageSelectorConfiguration">Language selector configuration.</param>
	public LanguageSelector( ILanguageProvider defaultLanguageProvider, LanguageSelectorConfiguration languageSelectorConfiguration )
	{
		if( defaultLanguageProvider == null )
		{
			throw new ArgumentNullException("defaultLanguageProvider");
		}

		if( languageSelectorConfiguration == null )
		{
			throw new ArgumentNullException("languageSelectorConfiguration");
		}

		// The configuration must hold at least one language and a default, so the lookups below
		// have a list to search.
		if( languageSelectorConfiguration.LanguageSettings.Count == 0 )
		{
			throw new ArgumentException("At least one language should be loaded from the language configuration");
		}

		if( string.IsNullOrEmpty( languageSelectorConfiguration.DefaultLanguage ) )
		{
			throw new ArgumentException("DefaultLanguage not specified in language configuration");
		}

		this.DefaultLanguageProvider = defaultLanguageProvider;
		this.languageConfiguration = languageSelectorConfiguration;
		// The list is copied, so adding to or removing from the configuration later does not
		// change what this selector supports.
		this.supportedLanguages = new List<LanguageConfigurationSetting>( languageConfiguration.LanguageSettings );

		// The provider is read only once; its later changes are not followed because this class
		// never subscribes to its event.
		string initialLanguage = defaultLanguageProvider.Language;

		if( !string.IsNullOrEmpty( initialLanguage ) )
		{
			LanguageConfigurationSetting loadedLanguageSetting = supportedLanguages.Find( delegate (LanguageConfigurationSetting lang) 
			{
				return (lang.Language == initialLanguage);
			});

			if( loadedLanguageSetting != null )
			{
				UnityEngine.Debug.Log("Setting language to cached language: " + loadedLanguageSetting);
				this.currentLanguageSetting = loadedLanguageSetting;
			}
			else
			{
				//Language is not specified in the language configuration, load the default language from the language configuration
				UnityEngine.Debug.LogWarning("Cached language not found in language settings! Using default language: " + languageConfiguration.DefaultLanguage);
				// If the default is not in the list, Find returns null and Language throws
				// NullReferenceException on first read.
				currentLanguageSetting = supportedLanguages.Find( delegate (LanguageConfigurationSetting lang) 
				{
					return (lang.Language == languageConfiguration.DefaultLanguage);
				});
			}
		}
		else
		{
			UnityEngine.Debug.Log("No Cached language found. Using default language: " + languageConfiguration.DefaultLanguage);

			currentLanguageSetting = supportedLanguages.Find( delegate (LanguageConfigurationSetting lang) 
			{
				return (lang.Language == languageConfiguration.DefaultLanguage);
			});
		}
	}

	public event EventHandler LanguageChangedEvent;

	/// <summary>
	/// The current active language
	/// </summary>
	/// <value>The language.</value>
	public string Language
	{
		get
		{
			// currentLanguageSetting is never set to null by SetLanguage, so it stays valid once
			// the constructor has found a setting.
			return this.currentLanguageSetting.Language;
		}
	}

	/// <summary>
	/// Gets the language selector configuration.
	/// </summary>
	/// <value>The language selector configuration.</value>
	public LanguageSelectorConfiguration LanguageSelectorConfiguration
	{
		get
		{
			return this.languageConfiguration;
		}
	}

	/// <summary>
	/// Gets the supported languages.
	/// </summary>
	/// <value>The supported languages.</value>
	public List<LanguageConfigurationSetting> SupportedLanguages
	{
		get
		{
			return this.supportedLanguages;
		}
	}

	/// <summary>
	/// Gets the default language provider.
	/// </summary>
	/// <value>The default language provider.</value>
	public ILanguageProvider DefaultLanguageProvider
	{
		get;
		private set;
	}

	/// <summary>
	/// Gets the default language.
	/// </summary>
	/// <value>The default language.</value>
	public string DefaultLanguage
	{
		get
		{
			return this.languageConfiguration.DefaultLanguage;
		}
	}

	/// <summary>
	/// Determines whether setting is supported
	/// </summary>
	/// <returns><c>true</c> if this instance language supported the specified setting; otherwise, <c>false</c>.</returns>
	/// <param name="setting">Setting.</param>
	public bool LanguageSupported( LanguageConfigurationSetting setting )
	{
		if( setting == null )
		{
			throw new ArgumentNullException("setting");
		}

		// Contains compares by reference because the setting class does not override Equals, so an
		// equal but separate instance counts as unsupported.
		return this.supportedLanguages.Contains( setting );
	}

	/// <summary>
	/// Determines whether language string is supported
	/// </summary>
	/// <returns><c>true</c> if this instance language supported the specified language; otherwise, <c>false</c>.</returns>
	/// <param name="language">Language.</param>
	public bool LanguageSupported( string language )
	{
		if( string.IsNullOrEmpty( language ) )
		{
			throw new ArgumentNullException("language");
		}

		LanguageConfigurationSetting languageSetting = supportedLanguages.Find( delegate (LanguageConfigurationSetting lang) 
		{
			return (lang.Language == language);
		});
		
		return ( languageSetting != null ) && LanguageSupported( languageSetting );
	}

	/// <summary>
	/// Sets the language
	/// </summary>
	/// <param name="setting">Setting.</param>
	public void SetLanguage( LanguageConfigurationSetting setting )
	{
		if( setting == null )
		{
			throw new ArgumentNullException("setting");
		}

		if( !LanguageSupported( setting ) )
		{
			throw new ArgumentException("setting is not supported");
		}

		// The event fires only on a real change; selecting the current setting again raises
		// nothing.
		if( this.currentLanguageSetting != setting )
		{
			this.currentLanguageSetting = setting;
			EventHelper.RaiseEvent( this, LanguageChangedEvent );
		}
	}

	/// <summary>
	/// Sets the language
	/// </summary>
	/// <param name="language">Language string</param>
	public void SetLanguage( string language )
	{
		if( string.IsNullOrEmpty( language ) )
		{
			throw new ArgumentNullException("language");
		}

		if( !LanguageSupported( language ) )
		{
			throw new ArgumentException("language is not supported");
		}

		// LanguageSupported already found this entry, so the null check below only guards a list
		// changed in between.
		LanguageConfigurationSetting setting = supportedLanguages.Find( delegate (LanguageConfigurationSetting lang) 
		{
			return (lang.Language == language);
		});

		if( setting == null )
		{
			throw new NullReferenceException("language not found in supportedLanguages");
		}

		SetLanguage( setting );
	}
}
