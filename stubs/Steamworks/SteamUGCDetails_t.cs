// Stand-in for Steamworks.NET SteamUGCDetails_t: the details of a Workshop item in a query result.
namespace Steamworks
{
    public struct SteamUGCDetails_t
    {
        public PublishedFileId_t m_nPublishedFileId;
        public EResult m_eResult;
        public EWorkshopFileType m_eFileType;
        public string m_rgchTitle;
        public ERemoteStoragePublishedFileVisibility m_eVisibility;
        public bool m_bAcceptedForUse;
    }
}
