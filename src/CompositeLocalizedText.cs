/*
 * Shows a string built from a format and several localized keys on a Text. It polls the string
 * every LateUpdate and writes the Text only when the source value changes. While the language is
 * Arabic, the text is reshaped and drawn with the right-to-left mesh effect.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dravotec;
using Dravotec.AV_Origin;

public class CompositeLocalizedText : MonoBehaviour
{
    [SerializeField]
    string localizationCategory = "interface";
    
    [SerializeField]
    string format;
    
    [SerializeField]
    List<string> localizationKeys;

    Text text;
    IString localizedString;
    RightToLeftTextEffect rightToLeft;
    string textValue;

    void Awake()
    {
        text = GetComponent<Text>();
        // Each key becomes a localized string in the one category, and the composite fills those
        // strings into the format.
        localizedString = CompositeString.Create(format,localizationKeys.ConvertAll<IString>(str => new LocalizedString(str, localizationCategory)).ToArray());
        rightToLeft = gameObject.AddComponent<RightToLeftTextEffect>();
        rightToLeft.enabled = false;
    }

    void LateUpdate()
    {
        if (text != null && localizedString != null)
        {
            string newTextValue = localizedString.Text;

            bool isRightToLeft = false;
            if (newTextValue == null || !newTextValue.Equals(textValue))
            {
                string newText = newTextValue;
                if (LocalizationManager.GetLocalizationData(localizationCategory, E_LOCALIZATION_DATA_FORMAT.DEFAULT).CurrentLanguage == "arabic")
                {
                    newText = ArabicStringParser.ParseString(newTextValue);
                    isRightToLeft = true;
                }

                text.text = newText;
                rightToLeft.enabled = isRightToLeft;

                // The raw value, not the reshaped one, is kept, so the next comparison is made
                // against the localizer's own output.
                textValue = newTextValue;
            }
        }
    }
}
