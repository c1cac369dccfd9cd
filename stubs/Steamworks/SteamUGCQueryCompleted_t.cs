// Stand-in for Steamworks.NET SteamUGCQueryCompleted_t: the result of SteamUGC.SendQueryUGCRequest.
namespace Steamworks
{
    public struct SteamUGCQueryCompleted_t
    {
        public UGCQueryHandle_t m_handle;
        public EResult m_eResult;
        public uint m_unNumResultsReturned;
        public uint m_unTotalMatchingResults;
    }
}
