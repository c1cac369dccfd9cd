// Stand-in for Steamworks.NET EUserUGCList: which of a user's Workshop items a query lists.
namespace Steamworks
{
    public enum EUserUGCList
    {
        k_EUserUGCList_Published = 0,
    }
}
