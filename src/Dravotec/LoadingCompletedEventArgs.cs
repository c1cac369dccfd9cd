/*
 * Event data for a finished load: whether it succeeded and whether the existence check found
 * stored data.
 */
using System;

namespace Dravotec {
    public class LoadingCompletedEventArgs : EventArgs {
        public LoadingCompletedEventArgs(bool success, bool savegameFound) {
            Success = success;
            SavegameFound = savegameFound;
        }

        public bool Success { get; private set; }
        public bool SavegameFound { get; private set; }
    }
}
