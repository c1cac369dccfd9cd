// Stand-in for the Sony PS4 plugins' static state: forgets what the saved-game and dialog plugins hold when the host resets.
namespace Sony
{
    internal static class SonyPlugins
    {
        internal static void Reset()
        {
            PS4.SavedGame.SaveLoad.Reset();
            PS4.Dialog.Common.Reset();
        }
    }
}
