// Stand-in for Steamworks.NET SteamAPICall_t: the handle of an asynchronous Steam call.
namespace Steamworks
{
    public struct SteamAPICall_t
    {
        internal readonly ulong m_SteamAPICall;

        internal SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
    }
}
