// Stand-in for Steamworks.NET CSteamID: a Steam user's id.
namespace Steamworks
{
    public struct CSteamID
    {
    }
}
