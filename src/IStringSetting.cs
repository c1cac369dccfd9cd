/// <summary>
/// Exposes a read-only saved string beside an editable current string for one setting.
/// </summary>
public interface IStringSetting
{
	string SavedValue { get; }
	string CurrentValue { get; set; }
}
