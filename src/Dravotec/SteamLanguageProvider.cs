/*
 * Reports the game's current language by asking Steam for it and translating the Steam name
 * through a table loaded once from a JSON TextAsset in Resources. JsonUtility parses the JSON into
 * the two serializable transfer classes, whose public fields match the JSON keys. These are then
 * flattened into a dictionary from Steam name to game name. A lookup with no entry falls back to
 * the Steam name itself, and the result is lowercased.
 */
using System;

using System.Collections.Generic;

using Steamworks;

using UnityEngine;




namespace Dravotec{

	[Serializable]
	public class SteamLanguageMappingTO {
		public string languageName;
		public string steamLanguage;
	}

	[Serializable]
	public class SteamLanguageMappingsTO {
		public List<SteamLanguageMappingTO> languageMappings;
	}

	public class SteamLanguageProvider : ILanguageProvider {

		/// <summary>
		/// Keyed by steamLanguage, so each Steam name maps to exactly one languageName, while
		/// several Steam names may share a languageName.
		/// </summary>
		private Dictionary<string, string> languageMappings = new Dictionary<string, string>();
		
		public SteamLanguageProvider(string languageMappingResourceName){
			if(string.IsNullOrEmpty(languageMappingResourceName)){
				throw new ArgumentNullException("languageMappingResourceName");
			}
			// The as-cast yields null both when the resource is missing and when it is not a
			// TextAsset, and either case throws.
			TextAsset languageMappings = Resources.Load(languageMappingResourceName) as TextAsset;
			if(languageMappings == null){
				throw new ArgumentException("[SteamLanguageProvider] Failed to find language mappings in resources for name: " + languageMappingResourceName);
			}
			LoadLanguageMappings(languageMappings);
		}

		private void LoadLanguageMappings(TextAsset languageMappingsFile){
			// Any parse or validation error is caught and logged, not rethrown. Entries added
			// before the failing one stay in the table, so the provider can go on with a partial
			// or empty table.
			try {
				SteamLanguageMappingsTO loadedMappings = JsonUtility.FromJson<SteamLanguageMappingsTO>(languageMappingsFile.text);
				// An absent languageMappings array leaves the table empty, so every Steam name
				// passes through unchanged.
				if(loadedMappings.languageMappings != null){
					for(int i = 0; i < loadedMappings.languageMappings.Count; i += 1){
						if(string.IsNullOrEmpty(loadedMappings.languageMappings[i].languageName)){
							throw new ArgumentException("languageName inside languageMappings is null");
						}
						if(string.IsNullOrEmpty(loadedMappings.languageMappings[i].steamLanguage)){
							throw new ArgumentException("steamLanguage inside languageMappings is null");
						}
						if(languageMappings.ContainsKey(loadedMappings.languageMappings[i].steamLanguage)){
							throw new ArgumentException("Duplicate steamLanguage found inside languageMappings");
						}
						languageMappings.Add(loadedMappings.languageMappings[i].steamLanguage, loadedMappings.languageMappings[i].languageName);
					}
				}
			} catch(Exception e){
				Debug.LogError("Failed to load language mappings from resource file: " + languageMappingsFile.name + "\nException: " + e.ToString());
			}
		}
		
		private string ConvertSteamLanguage(string steamLanguage){
			if(languageMappings.ContainsKey(steamLanguage)){
				return languageMappings[steamLanguage];
			}else{
				return steamLanguage;
			}
		}

		public string GetSteamLanguage(){
			string steamLanguage = SteamApps.GetCurrentGameLanguage();
			// Lowercasing happens after mapping, so a mapped value "English" and an unmapped
			// "english" both come out as "english".
			return ConvertSteamLanguage(steamLanguage).ToLower();
		}
		
		#region ILanguageProvider implementation
		
		public event EventHandler LanguageChangedEvent;
		
		/// <summary>
		/// Queries Steam on every read, and the value is not cached.
		/// </summary>
		public string Language{ get{ return GetSteamLanguage(); } }
		
		#endregion
	}
}
