using UnityEngine;

/// <summary>
/// Configuration made up of the language string and a flag
/// </summary>
public class LanguageConfigurationSetting
{
	string language;
	IString languageString;
	Sprite flag;

	/// <summary>
	/// Initializes a new instance of the <see cref="LanguageConfigurationSetting"/> class
	/// </summary>
	/// <param name="language">The language.</param>
	/// <param name="languageString">Name of the language used to display in the game.</param>
	/// <param name="flag">Sprite used to display the flag for the language in the game.</param>
	public LanguageConfigurationSetting( string language, IString languageString, Sprite flag )
	{
		// The language id is compared by exact, case-sensitive equality everywhere it is looked
		// up.
		if( string.IsNullOrEmpty( language ) )
		{
			throw new System.ArgumentNullException("language");
		}

		if( languageString == null )
		{
			throw new System.ArgumentNullException("languageString");
		}

		// A null flag throws here, so a setting whose flag sprite was not found in the atlas
		// cannot be built.
		if( flag == null )
		{
			throw new System.ArgumentNullException("flag");
		}

		this.language = language;
		this.languageString = languageString;
		this.flag = flag;
	}

	/// <summary>
	/// Language as a string e.g. english
	/// </summary>
	/// <value>The language.</value>
	public string Language
	{
		get
		{
			return this.language;
		}
	}

	/// <summary>
	/// Language string e.g. English
	/// </summary>
	/// <value>The language string.</value>
	public IString LanguageString
	{
		get
		{
			return this.languageString;
		}
	}

	/// <summary>
	/// Flag's Sprite
	/// </summary>
	/// <value>The flag.</value>
	public Sprite Flag
	{
		get
		{
			return this.flag;
		}
	}
}
