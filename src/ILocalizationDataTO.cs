using System.Collections.Generic;

/// <summary>
/// Localization data as read from a file: for each key, the text in each language.
/// </summary>
public interface ILocalizationDataTO
{
	Dictionary<string, Dictionary<string, string>> GetStringCollection();
}
