// Stand-in for the Xbox One ConsoleUtils plugin's Help: with no console the help overlay cannot open, so ShowHelp reports an error at once.
using System;
using UnityAOT;
using UnityPlugin;

namespace ConsoleUtils
{
    public static class Help
    {
        public static void ShowHelp(int userId, Action<AsyncStatus, ActionAsyncOp> callback)
        {
            callback(AsyncStatus.Error, new ActionAsyncOp(XboxOne.XboxOnePlugins.NoConsole));
        }
    }
}
