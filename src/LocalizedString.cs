/*
 * Text bound to a localization key and category, looked up again on each read so it follows
 * language changes; static helpers do one-off lookups.
 */
using UnityEngine;

public class LocalizedString : IString
{
	private string localizationKey;
	private string categoryName;
    private object[] stringFormatArgs = new object[0];

	/// <summary>
	/// An empty category is mapped to the default category by LocalizationManager.
	/// </summary>
	public LocalizedString(string localizationKey) : this(localizationKey, string.Empty)
	{
	}

	public LocalizedString(string localizationKey, string categoryName)
	{
		this.localizationKey = localizationKey;
		this.categoryName = categoryName;
	}

	public string Key
	{
		get{ return localizationKey;}
	}

    public string Text
    {
        get
        {
            string str = LocalizationManager.GetLocalizationData(categoryName).GetString(localizationKey);
            // Without format args the raw string is returned, so braces in it are never parsed as
            // placeholders.
            if (stringFormatArgs.Length == 0)
                return str;
            return string.Format(str, stringFormatArgs);
        }
    }

    public object[] StringFormatArgs
    {
        get
        {
            return stringFormatArgs;
        }
        set
        {
            stringFormatArgs = value;
        }
    }



	public static string GetLocalizedText(string localizationKey)
	{
		return GetLocalizedText (localizationKey, string.Empty);
	}

	public static string GetLocalizedText(string localizationKey, string categoryName)
	{
		LocalizationData data = LocalizationManager.GetLocalizationData (categoryName);

		if (data == null) 
		{
			Debug.LogWarning (string.Format("[LocalizedString] Warning: LocalizationData not found for category '{0}'", categoryName));
			return string.Empty;
		}
		// Unlike Text, these helpers return an empty string with a warning when the category's
		// strings have not loaded.
		if (!data.LocalizationLoaded) 
		{
			Debug.LogWarning (string.Format("[LocalizedString] Warning: LocalizationData not loaded for category '{0}'", categoryName));
			return string.Empty;
		}

		return data.GetString (localizationKey);
	}
}
