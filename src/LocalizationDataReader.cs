/*
 * Turns localization JSON into ILocalizationDataTO objects with JsonFx's JsonReader, reading
 * either a file at a path or text already in memory. Both loaders catch any exception, log a
 * warning and return an empty LocalizationDataTO instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using JsonFx.Json;
using UnityEngine;

public class LocalizationDataReader
{
	public LocalizationDataReader()
	{
	}
	
	/// <summary>
	/// Loads the JSON localization file using the provided path.  Returns deserialized data in a LocalizationDataTO object.
	/// </summary>
	/// <param name="path">Path.</param>
	public ILocalizationDataTO LoadJSONLocalizationFileByPath(string path)
	{
		try
		{
			JsonReader json = new JsonReader(new StreamReader(path));
			return json.Deserialize<LocalizationDataTO>();
		}
		catch(System.Exception e)
		{
			Debug.LogWarning("[LocalizationDataReader] Couldn't open file: " + path + " (" + e + ")");
		}
		return this.LoadEmptyLocalizationDataTO();
	}

	public ILocalizationDataTO LoadJSONLocalization(string serializedText, E_LOCALIZATION_DATA_FORMAT dataFormat )
	{
		try
		{
			var json = new JsonReader(serializedText);
			ILocalizationDataTO loadedData;
			// GOOGLEFU reads an array of per-row dictionaries; every other value, DEFAULT
			// included, reads the nested language-to-key dictionary directly.
			switch(dataFormat)
			{
			case E_LOCALIZATION_DATA_FORMAT.GOOGLEFU:
				loadedData = json.Deserialize<GoogleFULocalizationDataTO>();
				break;
			default:
				loadedData = json.Deserialize<LocalizationDataTO>();
				break;
			}

			return loadedData;
		}
		catch(System.Exception e)
		{
			Debug.LogWarning("[LocalizationDataReader] Couldn't read the specified TextAsset file (" + e + ")");
			Debug.LogWarning(serializedText);
		}
		// This line is reached only after a caught exception. The empty collection lets callers
		// such as AddLocalizationData loop over nothing.
		return this.LoadEmptyLocalizationDataTO();
	}
	
	/// <summary>
	/// Loads an empty LocalizationDataTO
	/// </summary>
	public ILocalizationDataTO LoadEmptyLocalizationDataTO()
	{
		return new LocalizationDataTO()
		{
			stringCollection = new Dictionary<string, Dictionary<string, string>>()
		};
	}
}
