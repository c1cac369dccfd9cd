// Stand-in for Steamworks.NET EUserUGCListSortOrder: the order of a user's Workshop items in a query.
namespace Steamworks
{
    public enum EUserUGCListSortOrder
    {
        k_EUserUGCListSortOrder_CreationOrderDesc = 0,
    }
}
