using System;

namespace Dravotec {
    /// <summary>
    /// Success reports whether a user is logged in, so that the game may save.
    /// </summary>
    public class UserLoginCompletedEventArgs : EventArgs {
        public UserLoginCompletedEventArgs(bool success) {
            Success = success;
        }

        public bool Success { get; private set; }
    }
}
