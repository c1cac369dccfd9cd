// Stand-in for Sony.PS4.Dialog Common: with no PS4 no system dialog can open, so an error message reports its result at once.
using System;
using Sony.PS4.Dialog.Messages;

namespace Sony.PS4.Dialog
{
    public static class Common
    {
        public static event Action<PluginMessage> OnGotDialogResult;

        public static void ShowErrorMessage(uint errorCode)
        {
            Action<PluginMessage> handler = OnGotDialogResult;
            if (handler != null) handler(new PluginMessage());
        }

        internal static void Reset()
        {
            OnGotDialogResult = null;
        }
    }
}
