// Stand-in for Steamworks.NET EUGCMatchingUGCType: the kinds of Workshop items a query matches.
namespace Steamworks
{
    public enum EUGCMatchingUGCType
    {
        k_EUGCMatchingUGCType_Items = 0,
        k_EUGCMatchingUGCType_UsableInGame = 10,
    }
}
