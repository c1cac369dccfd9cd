// Stand-in for Steamworks.NET ItemInstalled_t: posted when a Workshop item has been installed.
namespace Steamworks
{
    public struct ItemInstalled_t
    {
        public PublishedFileId_t m_nPublishedFileId;
    }
}
