// Stand-in for the Xbox One Users plugin's AccountPickerOptions.
namespace Users
{
    public enum AccountPickerOptions
    {
        None
    }
}
