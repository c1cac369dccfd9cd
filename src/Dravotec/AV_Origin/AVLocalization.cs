/*
 * Names the localization categories and loads the game's text into them through
 * LocalizationManager, always in GOOGLEFU format. Each non-dialogue category is loaded from a
 * source of the same name. The dialogues category is filled from twelve separately named sources.
 * The shared YES/NO strings refer to the interface category by key.
 */
namespace Dravotec.AV_Origin
{
    public static class AVLocalization
    {
        /// <summary>
        /// These names are the first argument of every GetLocalizationData call below, and other
        /// code passes them when building LocalizedString instances. Renaming one changes where
        /// those lookups resolve.
        /// </summary>
        public const string interfaceLocalizationCategory = "interface";
        public const string ingameLocalizationCategory = "ingame";
        public const string dialoguesLocalizationCategory = "dialogues";
        public const string tutorialsLocalizationCategory = "tutorials";
        public const string objectivesLocalizationCategory = "objectives";

        /// <summary>
        /// Created once, when the class is first used; each holds only a key and the interface
        /// category.
        /// </summary>
        public static readonly IString YesString = new LocalizedString("YES", interfaceLocalizationCategory);
        public static readonly IString NoString = new LocalizedString("NO", interfaceLocalizationCategory);

        /// <summary>
        /// Issues sixteen loads: four for single-source categories and twelve into the dialogues
        /// category. Calling it again repeats every load.
        /// </summary>
        public static void LoadAllLocalizationCategories()
        {
            LocalizationManager.GetLocalizationData(interfaceLocalizationCategory, interfaceLocalizationCategory, E_LOCALIZATION_DATA_FORMAT.GOOGLEFU);
            LocalizationManager.GetLocalizationData(ingameLocalizationCategory, ingameLocalizationCategory, E_LOCALIZATION_DATA_FORMAT.GOOGLEFU);
            LocalizationManager.GetLocalizationData(tutorialsLocalizationCategory, tutorialsLocalizationCategory, E_LOCALIZATION_DATA_FORMAT.GOOGLEFU);
            LocalizationManager.GetLocalizationData(objectivesLocalizationCategory, objectivesLocalizationCategory, E_LOCALIZATION_DATA_FORMAT.GOOGLEFU);

            // The first argument stays the same while the second changes, so all twelve sources
            // feed the one dialogues category.
            LocalizationManager.GetLocalizationData(dialoguesLocalizationCategory, "dialogue_common", E_LOCALIZATION_DATA_FORMAT.GOOGLEFU);
            LocalizationManager.GetLocalizationData(dialoguesLocalizationCategory, "dialogue_oxford", E_LOCALIZATION_DATA_FORMAT.GOOGLEFU);
            LocalizationManager.GetLocalizationData(dialoguesLocalizationCategory, "dialogue_luz_road", E_LOCALIZATION_DATA_FORMAT.GOOGLEFU);
            LocalizationManager.GetLocalizationData(dialoguesLocalizationCategory, "dialogue_luz", E_LOCALIZATION_DATA_FORMAT.GOOGLEFU);
            LocalizationManager.GetLocalizationData(dialoguesLocalizationCategory, "dialogue_church", E_LOCALIZATION_DATA_FORMAT.GOOGLEFU);
            LocalizationManager.GetLocalizationData(dialoguesLocalizationCategory, "dialogue_airport", E_LOCALIZATION_DATA_FORMAT.GOOGLEFU);
            LocalizationManager.GetLocalizationData(dialoguesLocalizationCategory, "dialogue_jerusalem", E_LOCALIZATION_DATA_FORMAT.GOOGLEFU);
            LocalizationManager.GetLocalizationData(dialoguesLocalizationCategory, "dialogue_excavation", E_LOCALIZATION_DATA_FORMAT.GOOGLEFU);
            LocalizationManager.GetLocalizationData(dialoguesLocalizationCategory, "dialogue_temple", E_LOCALIZATION_DATA_FORMAT.GOOGLEFU);
            LocalizationManager.GetLocalizationData(dialoguesLocalizationCategory, "dialogue_throne", E_LOCALIZATION_DATA_FORMAT.GOOGLEFU);
            LocalizationManager.GetLocalizationData(dialoguesLocalizationCategory, "dialogue_mines", E_LOCALIZATION_DATA_FORMAT.GOOGLEFU);
            LocalizationManager.GetLocalizationData(dialoguesLocalizationCategory, "dialogue_other", E_LOCALIZATION_DATA_FORMAT.GOOGLEFU);
        }
    }
}
