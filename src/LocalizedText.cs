/*
 * Keeps a Text showing the current value of a localizable string. It polls the string every
 * LateUpdate and writes the Text only when the value changes, reshaping Arabic and showing it
 * through the right-to-left mesh effect. The SetLocalization overloads choose the source: a ready
 * string, a composite of a format and strings, or a key looked up in a category.
 */
using UnityEngine;
using UnityEngine.UI;
using Dravotec;
using Dravotec.AV_Origin;

[RequireComponent(typeof(Text))]
public class LocalizedText : MonoBehaviour
{
    [SerializeField]
    string localizationCategory = "interface";

    [SerializeField]
    bool initializeOnAwake = true;

    Text text;
    IString localizedString;
    RightToLeftTextEffect rightToLeft;
    string textValue;

    void Awake()
    {
        text = GetComponent<Text>();

        // Awake runs on first activation, so when initializeOnAwake is set, the Text's authored
        // content is used as a key and replaces any localization assigned before then.
        if (initializeOnAwake && text != null)
        {
            SetLocalization(text.text, localizationCategory);
        }

        rightToLeft = gameObject.AddComponent<RightToLeftTextEffect>();
        rightToLeft.enabled = false;
    }

    void LateUpdate()
    {
        if (text != null && localizedString != null)
        {
            string newTextValue = localizedString.Text;

            bool isRightToLeft = false;
            // The comparison uses the raw value, so switching to a different string with identical
            // text leaves the display untouched. A null value never counts as unchanged, so it is
            // written again every frame.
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

                textValue = newTextValue;
            }
        }
    }

    public void SetLocalization(IString iString)
    {
        localizedString = iString;
    }

    public void SetLocalization(string format, params IString[] iStrings)
    {
        localizedString = CompositeString.Create(format, iStrings);
    }

    public void SetLocalization(string key)
    {
        this.localizedString = new LocalizedString(key, localizationCategory);
    }

    public void SetLocalization(string key, string category)
    {
        // The category also decides the Arabic check in LateUpdate.
        this.localizationCategory = category;
        this.localizedString = new LocalizedString(key, category);
    }
}
