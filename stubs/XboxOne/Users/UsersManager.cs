// Stand-in for the Xbox One Users plugin's UsersManager: with no console no user is signed in, and a sign-in request fails at once.
// On a console started by a test's own call, the users it was started with are signed in, and the account picker signs in
// the first of them (or is cancelled when none is).
using System;
using System.Collections.Generic;

namespace Users
{
    public static class UsersManager
    {
        /// <summary>The sign-in results: a user signed in, the picker was cancelled, or it failed (no console).</summary>
        const int SignedIn = 1, SignInCanceled = 2, SignInError = 3;

        public static event Action<string, ulong, User, User> OnControllerPairingChanged;
        public static event Action<int> OnUserSignOut;
        public static event Action<int, int> OnSignInComplete;

        public static List<User> Users { get; } = new List<User>();

        public static bool IsSomeoneSignedIn { get { return Users.Count > 0; } }

        public static void Create(int flags)
        {
        }

        public static void RequestSignIn(AccountPickerOptions options, ulong controllerId)
        {
            Action<int, int> handler = OnSignInComplete;
            if (handler == null) return;
            if (!XboxOne.XboxOnePlugins.consoleRunning) handler(SignInError, -1);
            else if (Users.Count == 0) handler(SignInCanceled, -1);
            else handler(SignedIn, Users[0].Id);
        }

        internal static void SignOut(int userId)
        {
            Users.RemoveAll(user => user.Id == userId);
            if (OnUserSignOut != null) OnUserSignOut(userId);
        }

        internal static void Reset()
        {
            OnControllerPairingChanged = null;
            OnUserSignOut = null;
            OnSignInComplete = null;
            Users.Clear();
        }
    }
}
