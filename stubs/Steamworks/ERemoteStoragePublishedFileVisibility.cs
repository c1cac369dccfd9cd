// Stand-in for Steamworks.NET ERemoteStoragePublishedFileVisibility: who may see a Workshop item.
namespace Steamworks
{
    public enum ERemoteStoragePublishedFileVisibility
    {
        k_ERemoteStoragePublishedFileVisibilityPublic = 0,
        k_ERemoteStoragePublishedFileVisibilityPrivate = 2,
    }
}
