using System.Collections.Generic;
using System.Linq; // Needed for retrieving "first" key without using Keys which complicates the code
using UnityEngine;

/// <summary>
/// Reads a sheet in which each row is a dictionary from column name to cell, and turns it into
/// language, then key, then text.
/// </summary>
public class GoogleFULocalizationDataTO : ILocalizationDataTO
{
	public Dictionary<string, string>[] stringCollection;

	public GoogleFULocalizationDataTO()
	{
	}


	public Dictionary<string, Dictionary<string, string>> GetStringCollection()
	{
		Dictionary<string, Dictionary<string, string>> base_collection = new Dictionary<string, Dictionary<string, string>>();  //Restructured 1st index = language, 2nd index = key, String = key's value in language

		//Obtain all languages contained in first index of the collection
		Dictionary<string, string> langCollection = this.stringCollection[0];
		foreach( KeyValuePair<string, string> lang in langCollection )
		{
			if( base_collection.ContainsKey(lang.Key) )
			{
				throw new System.ArgumentException("Language already exists, possible invalid json");
			}
			//Skip the stringid column on language detection
			if( lang.Key == "stringid" ) continue;

			base_collection.Add( lang.Key, new Dictionary<string, string>() );
		}

		// Fill in the data in the respective languages
		foreach( KeyValuePair<string, Dictionary<string, string>> baseLang in base_collection )
		{
			for( int i = 0; i < this.stringCollection.Length; i++ )
			{ // Loop through strings
				Dictionary<string, string> baseSC = this.stringCollection[i];
				// The key is taken from the first column the dictionary yields, so the key column
				// has to come first in each row.
				string key = baseSC.First().Value;  // Grabs the first key's value, which is the localization's key

				string langVal = string.Empty;
				// A row without this language's column leaves langVal null, which is still stored
				// after the warning.
				baseSC.TryGetValue( baseLang.Key, out langVal );

				if( string.IsNullOrEmpty( langVal ) )
				{
					Debug.LogWarning( "Could not find localized string for language/value pair: {" + baseLang.Key + ", " + key + "}" );
				}

				// Two rows with the same key throw ArgumentException from Add.
				baseLang.Value.Add( key, langVal );
			}
		}

		return base_collection;
	}
}
