using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec
{
	/// <summary>
	/// A json data object containing the mapping of all possible system languages to their respective names
	/// </summary>
	[Serializable]
	public class SystemLanguageMappingTO
	{
		public string languageName;
		public string systemLanguage;
	}

	/// <summary>
	/// A json data object containing all possible languages as well as their respective system languages
	/// </summary>
	[Serializable]
	public class SystemLanguageMappingsTO
	{
		public List<SystemLanguageMappingTO> languageMappings;
	}

	/// <summary>
	/// Language provider using the systemLanguage setting
	/// </summary>
	public class AppSystemLanguageProvider : MonoBehaviour, ILanguageProvider
	{
		public string languageMappingResourceName;

		/// <summary>
		/// cachedSystemLanguage starts as null, so the first UpdateLanguage call in Awake always
		/// applies the mapping to cachedLanguage and raises the change event.
		/// </summary>
		string cachedSystemLanguage = null;
		string cachedLanguage = "english";
		Dictionary<string, string> languageMappings = new Dictionary<string, string>();

		public event EventHandler LanguageChangedEvent;

		/// <summary>
		/// Gets the language.
		/// </summary>
		/// <value>The language.</value>
		public string Language
		{
			get
			{
				return cachedLanguage;
			}
		}

		void Awake()
		{
			if( string.IsNullOrEmpty( languageMappingResourceName ) )
			{
				throw new System.ArgumentNullException( "languageMappingResourceName" );
			}

			// Awake throws when the resource name is empty or the asset is missing, so the
			// component needs a valid mapping resource.
			TextAsset textAsset = ( Resources.Load( languageMappingResourceName ) as TextAsset );

			if( textAsset == null )
			{
				throw new System.ArgumentException( "[SteamLanguageProvider] Failed to find language mappings in resources for name: " + this.languageMappingResourceName );
			}

			LoadLanguageMappings( textAsset );
			UpdateLanguage();
		}

		/// <summary>
		/// The system language is polled every frame, and the event is raised only when the
		/// lower-cased value differs from the last one seen.
		/// </summary>
		void Update()
		{
			UpdateLanguage();
		}

		void UpdateLanguage()
		{
			// Enum names are lower-cased, so mapping keys in the JSON have to be lower case to
			// match.
			string newSystemLanguage = Application.systemLanguage.ToString().ToLower();

			if( newSystemLanguage != cachedSystemLanguage )
			{
				cachedSystemLanguage = newSystemLanguage;
				// A system language with no mapping is used as its lower-cased name.
				cachedLanguage = ConvertSystemLanguage( newSystemLanguage ).ToLower();
				EventHelper.RaiseEvent( this, LanguageChangedEvent );
			}
		}

		void LoadLanguageMappings( TextAsset languageMappingsFile )
		{
			try
			{
				// Any parse or validation error is logged and not rethrown, and mappings added
				// before the bad entry stay in place.
				SystemLanguageMappingsTO mappingsTO = JsonUtility.FromJson<SystemLanguageMappingsTO>( languageMappingsFile.text );

				if( mappingsTO.languageMappings != null )
				{
					for( int i = 0; i < mappingsTO.languageMappings.Count; i++ )
					{
						if( string.IsNullOrEmpty( mappingsTO.languageMappings[ i ].systemLanguage ) )
						{
							throw new System.ArgumentException( "systemLanguage inside languageMappings is null" );
						}

						// A repeated systemLanguage stops loading at that entry.
						if( languageMappings.ContainsKey( mappingsTO.languageMappings[ i ].systemLanguage ) )
						{
							throw new System.ArgumentException( "Duplicate systemLanguage found inside languageMappings" );
						}

						languageMappings.Add( mappingsTO.languageMappings[ i ].systemLanguage, mappingsTO.languageMappings[ i ].languageName );
					}
				}
			}
			catch( Exception e )
			{
				Debug.LogError( "Failed to load language mappings from resource file: " + languageMappingsFile.name + 
				                "\nException: " + e.ToString() );
			}
		}

		string ConvertSystemLanguage( string systemLanguage )
		{
			if( languageMappings.ContainsKey( systemLanguage ) )
			{
				return languageMappings[ systemLanguage ];
			}
			else
			{
				return systemLanguage;
			}
		}
	}
}
