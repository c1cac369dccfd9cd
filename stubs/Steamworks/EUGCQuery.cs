// Stand-in for Steamworks.NET EUGCQuery: the order of all Workshop items in a query.
namespace Steamworks
{
    public enum EUGCQuery
    {
        k_EUGCQuery_RankedByVote = 0,
    }
}
