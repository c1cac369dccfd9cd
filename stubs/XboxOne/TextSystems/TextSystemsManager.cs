// Stand-in for the Xbox One TextSystems plugin's TextSystemsManager: with no console rich presence cannot be set. On a
// console started by a test's own call, a signed-in user's presence keeps the key the game sets.
using System.Collections.Generic;

namespace TextSystems
{
    public static class TextSystemsManager
    {
        static readonly Dictionary<int, string> presence = new Dictionary<int, string>();

        public static void Create(int flags)
        {
        }

        public static bool SetPresence(int userId, string presenceKey)
        {
            if (!XboxOne.XboxOnePlugins.consoleRunning || !Users.UsersManager.Users.Exists(user => user.Id == userId)) return false;
            presence[userId] = presenceKey;
            return true;
        }

        internal static string Presence(int userId)
        {
            string key;
            return presence.TryGetValue(userId, out key) ? key : null;
        }

        internal static void Reset() { presence.Clear(); }
    }
}
