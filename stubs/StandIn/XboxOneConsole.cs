// The stand-in's Xbox One console, for tests: while it runs, the users it was started with are signed in and each one's
// connected storage keeps its saved data in memory. Without it the game runs as on a machine with no console.
using System.Linq;

namespace StandIn
{
    public static class XboxOneConsole
    {
        /// <summary>Starts the console with these users signed in (ids 1, 2, ... in this order) and no saved data.</summary>
        public static void Start(params string[] gamertags)
        {
            XboxOne.XboxOnePlugins.consoleRunning = true;
            Storage.ConnectedStorage.Reset();
            TextSystems.TextSystemsManager.Reset();
            Users.UsersManager.Users.Clear();
            Users.UsersManager.Users.AddRange(gamertags.Select((gamertag, index) => new Users.User(index + 1, "xuid-" + (index + 1), gamertag)));
        }

        /// <summary>The game's package is still streaming in: these chunks are installed, and these follow, one every 30 frames, in this order.</summary>
        public static void StreamInstall(uint[] installedChunks, params uint[] streamingChunks)
        {
            StreamingInstall.StreamingInstallManager.Package(installedChunks, streamingChunks);
        }

        /// <summary>The rich presence string the game set for the user, as the user's friends see it; null while none is set.</summary>
        public static string Presence(int userId) { return TextSystems.TextSystemsManager.Presence(userId); }

        /// <summary>The user signs out: the user's connected storage tells its holders, and the user leaves the signed-in list.</summary>
        public static void SignOut(int userId)
        {
            Storage.ConnectedStorage.SignOut(userId);
            Users.UsersManager.SignOut(userId);
        }
    }
}
