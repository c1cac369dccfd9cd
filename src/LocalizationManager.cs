/*
 * Keeps one static LocalizationData per category name, created on first request, and keeps all of
 * them on the language reported by a language provider. Callers fetch data by category; the first
 * fetch builds and caches it in the current language, and later fetches return the cached object.
 * Setting a provider subscribes to its change event, and each change pushes the new language into
 * every cached entry and into the language used for entries created later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager
{
	public const string defaultLanguage = "english";

	/// <summary>
	/// Null until SetLanguageProvider runs; until then the language stays at defaultLanguage.
	/// </summary>
	private static ILanguageProvider languageProvider = null;

	private static Dictionary<string, LocalizationData> localizationData = new Dictionary<string, LocalizationData>();

	private static string currentLanguage = defaultLanguage;

    public const string DefaultCategory = "default";

    public const string MenuCategory = "menu";

    public const string GameCategory = "game";

    public const string ScenarioCategory = "scenario";

	public const string InterfaceCategory = "interface";

    public static ILanguageProvider LanguageProvider
	{
		get
		{
			return languageProvider;
		}
	}

	public static LocalizationData GetLocalizationData()
	{
		return GetLocalizationData(LocalizationManager.DefaultCategory, E_LOCALIZATION_DATA_FORMAT.DEFAULT);
	}

    public static LocalizationData GetMenuLocalizationData()
    {
        return GetLocalizationData(LocalizationManager.MenuCategory, E_LOCALIZATION_DATA_FORMAT.DEFAULT);
    }

    public static LocalizationData GetGameLocalizationData()
    {
        return GetLocalizationData(LocalizationManager.GameCategory, E_LOCALIZATION_DATA_FORMAT.DEFAULT);
    }

    public static LocalizationData GetScenarioLocalizationData()
    {
        return GetLocalizationData(LocalizationManager.ScenarioCategory, E_LOCALIZATION_DATA_FORMAT.DEFAULT);
    }

	public static LocalizationData GetInterfaceLocalizationData()
	{
		return GetLocalizationData(LocalizationManager.InterfaceCategory, E_LOCALIZATION_DATA_FORMAT.DEFAULT);
	}

	public static LocalizationData GetLocalizationData(string categoryName, E_LOCALIZATION_DATA_FORMAT dataFormat = E_LOCALIZATION_DATA_FORMAT.DEFAULT)
	{
		LocalizationData data = null;
		if(String.IsNullOrEmpty(categoryName))
		{
			categoryName = DefaultCategory;
		}

		// A cached entry is returned as is; dataFormat only matters on the first request for a
		// category.
		if (!localizationData.TryGetValue (categoryName, out data)) {
				data = new LocalizationData(categoryName, dataFormat);
				data.SetLanguage(currentLanguage);
				localizationData.Add(categoryName, data);
		}

		return data;
	}

    public static LocalizationData GetLocalizationData(string categoryName, string fileName, E_LOCALIZATION_DATA_FORMAT dataFormat = E_LOCALIZATION_DATA_FORMAT.DEFAULT)
    {
        LocalizationData data = null;
		if(String.IsNullOrEmpty(categoryName))
		{
			categoryName = DefaultCategory;
		}
        if (!localizationData.TryGetValue(categoryName, out data))
        {
            // The source name is built from fileName twice, e.g. "menu" becomes
            // "menu/localization_menu"; categoryName only serves as the key.
            data = new LocalizationData(fileName + @"/localization_" + fileName, dataFormat);
            data.SetLanguage(currentLanguage);
            localizationData.Add(categoryName, data);
        }
        else
        {
            // An existing category gets this file's strings merged in, so each repeated call loads
            // and merges the file again.
            LocalizationData addedData = new LocalizationData(fileName + @"/localization_" + fileName, dataFormat);
            data.AddLocalizationData(addedData.StringCollection);
        }
        return data;
    }

	public static bool RemoveLocalizationData(string categoryName)
	{
		// A removed category is rebuilt from scratch on its next request.
		return localizationData.Remove(categoryName);
	}

	public static void RemoveAllLocalizationData()
	{
		localizationData.Clear();
	}

	public static void SetLanguageProvider(ILanguageProvider languageProvider)
	{
		if (languageProvider == null) 
		{
			throw new ArgumentNullException("languageProvider");
		}

		if (LocalizationManager.languageProvider != null)
		{
			// Unsubscribing first leaves only the newest provider driving language changes.
			LocalizationManager.languageProvider.LanguageChangedEvent -= LanguageChangedEvent; 
		}

		LocalizationManager.languageProvider = languageProvider;
		LocalizationManager.languageProvider.LanguageChangedEvent += LanguageChangedEvent;

		// Applied right away so cached data matches the new provider without waiting for a change
		// event.
		SetLanguageForAll(languageProvider.Language);
	}

	private static void LanguageChangedEvent(object sender, EventArgs e)
	{
		SetLanguageForAll(languageProvider.Language);
	}

	private static void SetLanguageForAll(string language)
	{
		Debug.Log("Language set to: " + language);
		// Stored before the loop so entries created later also start in this language.
		currentLanguage = language;
		foreach(KeyValuePair<string, LocalizationData> localData in localizationData)
		{
			localData.Value.SetLanguage(currentLanguage);
		}
	}
}
