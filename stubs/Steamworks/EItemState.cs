// Stand-in for Steamworks.NET EItemState: the state flags of a Workshop item on this machine.
using System;

namespace Steamworks
{
    [Flags]
    public enum EItemState
    {
        k_EItemStateInstalled = 4,
        k_EItemStateNeedsUpdate = 8,
        k_EItemStateDownloading = 16,
        k_EItemStateDownloadPending = 32,
    }
}
