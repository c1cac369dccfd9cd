// Stand-in for Steamworks.NET EWorkshopFileType: the kind of a Workshop item.
namespace Steamworks
{
    public enum EWorkshopFileType
    {
        k_EWorkshopFileTypeCommunity = 0,
    }
}
