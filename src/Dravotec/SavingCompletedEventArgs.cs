/*
 * Event data reporting whether the storage strategy's save succeeded.
 */
using System;

namespace Dravotec {
    public class SavingCompletedEventArgs : EventArgs {
        public SavingCompletedEventArgs(bool success) {
            Success = success;
        }

        public bool Success { get; private set; }
    }
}
