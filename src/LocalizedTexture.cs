/*
 * Maps language names to textures and returns the one for the language the provider currently
 * reports.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizedTexture : ITexture
{
	private Dictionary<string, Texture> _texturesPerLanguage;

	public LocalizedTexture()
	{
		_texturesPerLanguage = new Dictionary<string, Texture> ();
	}

	public LocalizedTexture(Dictionary<string, Texture> texturesPerLanguage)
	{
		// Keeps the caller's dictionary itself, so later SetTexture calls change it too.
		_texturesPerLanguage = texturesPerLanguage;
	}

	public Texture Texture
	{
		get
		{
			Texture localTexture = null;
			// Needs a provider set through LocalizationManager.SetLanguageProvider; a language
			// with no entry yields null and a warning.
			string currentLanguage = LocalizationManager.LanguageProvider.Language;
			if(!_texturesPerLanguage.TryGetValue(currentLanguage, out localTexture))
			{
				Debug.LogWarning(string.Format("[LocalizedTexture] No texture was set for language '{0}', returning null.", currentLanguage));
			}
			return localTexture;
		}
	}

	public void SetTexture(string language, Texture texture)
	{
		if(_texturesPerLanguage.ContainsKey(language))
		{
			_texturesPerLanguage[language] = texture;
		}
		else{
			_texturesPerLanguage.Add(language, texture);
		}
	}
}
