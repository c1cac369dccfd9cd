// Stand-in for Steamworks.NET ERemoteStoragePublishedFileVisibility: who may see a Workshop item.
namespace Steamworks
{
    public enum ERemoteStoragePublishedFileVisibility
    {
    }
}
