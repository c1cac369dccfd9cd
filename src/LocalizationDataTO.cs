using System.Collections.Generic;
using UnityEngine;

public class LocalizationDataTO : ILocalizationDataTO
	{
		/// <summary>
		/// The actual data that is deserialized from the JSON file for localization
		/// </summary>
		public Dictionary<string, Dictionary<string, string>> stringCollection;
		
		public LocalizationDataTO()
		{
		}

	/// <summary>
	/// This can return null when the JSON has no stringCollection, and a merge of null fails.
	/// </summary>
	public Dictionary<string, Dictionary<string, string>> GetStringCollection()
	{
		return this.stringCollection;
	}

	}
