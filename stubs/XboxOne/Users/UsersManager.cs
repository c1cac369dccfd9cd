// Stand-in for the Xbox One Users plugin's UsersManager: with no console no user is signed in, and a sign-in request fails at once.
using System;
using System.Collections.Generic;

namespace Users
{
    public static class UsersManager
    {
        /// <summary>The sign-in result the callers treat as an error.</summary>
        const int SignInError = 3;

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
            if (handler != null) handler(SignInError, -1);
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
