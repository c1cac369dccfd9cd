using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalizationData
{
		
		/// <summary>
		/// The category name is lower-cased into this pattern, so the category "UI" loads resource
		/// "localization_ui".
		/// </summary>
		public const string DefaultLocalizationFile = "localization_{0}";
		
		/// <summary>
		/// The name of this category of localization data ("UI", "Override", etc.)
		/// </summary>
        private string categoryName;
	
		/// <summary>
		/// What language is currently set for this category of localization data
		/// </summary>
        private string currentLanguage;
	
		/// <summary>
		/// Lets us know if the localization data has been loaded yet or not
		/// </summary>
        private bool localizationLoaded = false;
	
		/// <summary>
		/// The actual data that contains the string collection for this localization data object
		/// </summary>
        private Dictionary<string, Dictionary<string, string>> stringCollection = new Dictionary<string, Dictionary<string, string>>();
		public event EventHandler<System.EventArgs> raiseCurrentLanguageChangedEvent;
	

	
		/// <summary>
		/// Constructor for LocalizationData
		/// </summary>
		/// <param name="categoryName">Category name.</param>
        public LocalizationData(string categoryName, E_LOCALIZATION_DATA_FORMAT dataFormat = E_LOCALIZATION_DATA_FORMAT.DEFAULT)
        {
                // Loading happens in the constructor, so a missing resource only logs and leaves
                // the object not loaded.
                this.categoryName = categoryName;
                LoadLocalizationData(dataFormat);
        }
	
		/// <summary>
		/// The name of this category of localization data
		/// </summary>
		public string CategoryName
		{
			get
			{
				return this.categoryName;
			}
		}
	
		/// <summary>
		/// The language currently set for this category of localization data
		/// </summary>
		public string CurrentLanguage
		{
			get
			{
				return this.currentLanguage;
			}
		}
	
		/// <summary>
		/// Whether the localization data has been loaded
		/// </summary>
		public bool LocalizationLoaded
		{
			get
			{
				return this.localizationLoaded;
			}
		}
	
		/// <summary>
		/// The string collection of this localization data object
		/// </summary>
		public Dictionary<string, Dictionary<string, string>> StringCollection
		{
			get
			{
				return this.stringCollection;
			}
		}
	
	
		/// <summary>
		/// Clear out all of the data contained for this localization data object
		/// </summary>
        public void Clear()
        {
            this.stringCollection.Clear();
            this.currentLanguage = string.Empty;
            this.localizationLoaded = false;
            // Handlers are called with a null sender.
            this.OnRaiseCurrentLanguageChangedEvent(new EventArgs());
        }
	
	
		/// <summary>
		/// Forgoes all previously loaded data (including prev. loaded by the same object), and sets the data to the one specified
		/// </summary>
		/// <param name="data">Data.</param>
        public void SetLocalizationData(Dictionary<string, Dictionary<string, string>> data)
        {
            // The given dictionary is kept, not copied, and filtering removes its empty languages
            // in place.
            this.stringCollection = data;
            this.FilterLocalizationData();
            this.localizationLoaded = true;
        }
	
		/// <summary>
		/// Merges data: new languages are added whole, and for known languages existing keys win
		/// and duplicates are only logged.
		/// </summary>
		public void AddLocalizationData(Dictionary<string, Dictionary<string, string>> data)
		{
			foreach (KeyValuePair<string, Dictionary<string, string>> baseLanguage in data)
			{
				//copy language if it does not exist
				if (!this.stringCollection.ContainsKey(baseLanguage.Key))
				{
					// The incoming inner dictionary is stored by reference, so later changes to it
					// change this data.
					this.stringCollection.Add(baseLanguage.Key, baseLanguage.Value);
				}
				//otherwise copy individual key-value pairs
				else
				{
					foreach (KeyValuePair<string, string> key in baseLanguage.Value)
					{
						if(this.stringCollection[baseLanguage.Key].ContainsKey(key.Key))
						{
							Debug.Log("[LocalizationData] Warning: Trying to add a localization key which already exists: '" + key.Key + "'");
						}
						else
						{
							this.stringCollection[baseLanguage.Key].Add(key.Key, key.Value);
						}
					}
				}
			}
			this.FilterLocalizationData();
			this.localizationLoaded = true;
		}
	
	/// <summary>
	/// Replaces any duplicate localization keys that already exist with the ones supplied
	/// Adds any new keys that are supplied that don't already exist in the localization set
	/// Note: This is meant as a booster pack replacement method!
	/// </summary>
	/// <param name="data">Data.</param>
	public void ReplaceLocalizationData(Dictionary<string, Dictionary<string, string>> data, string defaultLanguage)
	{
		// Replacements are collected first and applied after the loop, because writing into a
		// dictionary while enumerating it throws.
		List<KeyValuePair<string, string>> dataToReplace = new List<KeyValuePair<string, string>>();
		
		foreach (KeyValuePair<string, Dictionary<string, string>> baseLanguage in data)
		{
			//copy language if it does not exist
			if (!this.stringCollection.ContainsKey(baseLanguage.Key))
			{
				this.stringCollection.Add(baseLanguage.Key, baseLanguage.Value);
			}
			//otherwise copy individual key-value pairs
			else
			{
				foreach (KeyValuePair<string, string> key in baseLanguage.Value)
				{
					if(this.stringCollection[baseLanguage.Key].ContainsKey(key.Key))
					{
						dataToReplace.Add(new KeyValuePair<string, string>(baseLanguage.Key, key.Key));
					}
					else
					{
						this.stringCollection[baseLanguage.Key].Add(key.Key, key.Value);
					}
				}
			}
		}
		
		foreach(KeyValuePair<string,string> kvp in dataToReplace)
		{
			// Incoming values overwrite existing ones, so a key present in both ends up with the
			// incoming text.
			this.stringCollection[kvp.Key][kvp.Value] = data[kvp.Key][kvp.Value];
		}
		
		//if the current language is null or not supported, set the current language to the default
		if(string.IsNullOrEmpty(this.currentLanguage) || !this.SupportsLanguage(this.currentLanguage))
		{
			if(!string.IsNullOrEmpty(defaultLanguage))
			{
				this.SetLanguage(defaultLanguage);				
			}
		}
		
		this.FilterLocalizationData();
		this.localizationLoaded = true;
	}
	
	/// <summary>
	/// Filters the localization data.
	/// </summary>
	/// <remarks>WARNING! Method removes any empty languages found. Should only be used internally by class.</remarks>
	private void FilterLocalizationData()
	{
		//remove any empty languages
		for(int i = this.SupportedLanguages().Length-1; i >= 0 ; i--)
		{
			if(this.stringCollection[this.SupportedLanguages()[i]].Count == 0)
			{
                this.stringCollection.Remove(this.SupportedLanguages()[i]);
            }
		}
	}
	
	
		/// <summary>
		/// Lists all languages that are supported for this localization data 
		/// </summary>
        public string[] SupportedLanguages()
        {
                // The keys are copied and sorted so callers get a stable order and cannot change
                // the collection through the array.
                string[] supportedLanguages = new string[this.stringCollection.Keys.Count];
                this.stringCollection.Keys.CopyTo(supportedLanguages, 0);
                Array.Sort(supportedLanguages);
                return supportedLanguages;
        }
	
		/// <summary>
		/// Checks to see if a language language is supported for this localization data object
		/// </summary>
		/// <param name="language">Language.</param>
        public bool SupportsLanguage(string language)
        {
                // A null language throws ArgumentNullException from ContainsKey.
                return this.stringCollection.ContainsKey(language);
        }
	
	
		/// <summary>
		/// Sets the current localization language for this localization data object
		/// </summary>
		/// <param name="language">Language.</param>
        public void SetLanguage(string language)
        {
                if (this.SupportsLanguage(language)){
                        this.currentLanguage = language;
						this.OnRaiseCurrentLanguageChangedEvent(new EventArgs());

                } else {
                        Debug.LogWarning("[Localization] Language: " + language + " is not supported");
                }
        }
	
	
		/// <summary>
		/// Checks to see if the current language supported for this localization data object has the specific key
		/// </summary>
		/// <param name="key">Localization Key.</param>
        public bool HasKey(string key)
        {
            Dictionary<string, string> lang;
            // A null currentLanguage, before any SetLanguage, throws here.
            if (this.stringCollection.TryGetValue(this.currentLanguage, out lang)){
                return lang.ContainsKey(key);
            }

            Debug.LogWarning("[Localization] Could not find language: " + this.currentLanguage);
            return false;
        }

		/// <summary>
		/// Returns the specified string based upon the localization key
		/// </summary>
		/// <returns>The string.</returns>
		/// <param name="key">Localization Key.</param>
        public string GetString(string key)
        {
            if (string.IsNullOrEmpty(key)){
                return string.Empty;
            }

            if (!this.localizationLoaded)
            {
                Debug.LogWarning(string.Format("[Localization] Localization Data Not Loaded for Category '{0}'", this.categoryName));
                return string.Empty;
            }

            if (string.IsNullOrEmpty(this.currentLanguage)){
                Debug.LogWarning(string.Format("[Localization] No Language Set for Category  '{0}'", this.categoryName));
                return string.Empty;
            }

            string localizedString = string.Empty;

            Dictionary<string, string> lang;
            if (this.stringCollection.TryGetValue(this.currentLanguage, out lang)){
                // A missing key returns null from TryGetValue, not empty, after the warning.
                if (!lang.TryGetValue(key, out localizedString)){
					Debug.LogWarning(string.Format("[Localization] Could not find localization key '{0}' for Category '{1}'", key, this.categoryName));
                }
            }
            else
            {
                Debug.LogWarning(string.Format("[Localization] Could not find language '{0}' for Category '{1}'", this.currentLanguage, this.categoryName));
            }
            return localizedString;
        }


		/// <summary>
		/// Gets the key for the specified string
		/// </summary>
		/// <returns>The key.</returns>
		/// <param name="line">Line.</param>
        public string GetKey(string line)
        {
            if (string.IsNullOrEmpty(line))
            {
                Debug.LogError("[Localization] Could not find localization key for String.IsNullOrEmpty");
                return string.Empty;
            }

            // Reverse lookup with a linear scan; the first matching value in enumeration order
            // wins, and an unset or unknown language throws.
            Dictionary<string, string> lang = this.stringCollection[this.currentLanguage];
            foreach (KeyValuePair<string, string> kvp in lang)
            {
                if (kvp.Value == line){
                    return kvp.Key;
                }
            }

            Debug.LogError("[Localization] Could not find localization key for line:" + line);
            return string.Empty;
        }










        /// <summary>
		/// Loads the localization data.
		/// </summary>
        public bool LoadLocalizationData(E_LOCALIZATION_DATA_FORMAT dataFormat)
		{
                string filename = string.Format(DefaultLocalizationFile, this.categoryName.ToLower());
                TextAsset localizationFile = (TextAsset)Resources.Load(filename, typeof(TextAsset));
		
                if (localizationFile == null)
                {
						Debug.LogWarning(string.Format("Localization Resource Data not found with filename '{0}'", filename));
                        return false;
                }
		
                LocalizationDataReader reader = new LocalizationDataReader();
				
                // A parse failure yields an empty collection that merges as nothing, yet the
                // method still returns true.
                ILocalizationDataTO data = reader.LoadJSONLocalization(localizationFile.text, dataFormat);
				// Loading merges through AddLocalizationData, so existing keys are not
				// overwritten.
				AddLocalizationData( data.GetStringCollection() );

                return true;
        }
	
	
		/// <summary>
		/// Events occurs when the current language of the localization data has been changed
		/// </summary>
		private void OnRaiseCurrentLanguageChangedEvent(EventArgs e)
		{
			EventHandler<System.EventArgs> handler = raiseCurrentLanguageChangedEvent;
			if (handler != null){
				handler(null, e);
			}
		}
}
