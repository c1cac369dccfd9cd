// Stand-in for Steamworks.NET DownloadItemResult_t: posted when a Workshop item has been downloaded.
namespace Steamworks
{
    public struct DownloadItemResult_t
    {
        public PublishedFileId_t m_nPublishedFileId;
    }
}
