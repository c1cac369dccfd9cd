/// <summary>
/// The layouts of the localization JSON files: the default one of LocalizationDataTO, or the GoogleFu rows of GoogleFULocalizationDataTO.
/// </summary>
public enum E_LOCALIZATION_DATA_FORMAT
{
	DEFAULT,
	GOOGLEFU
}
