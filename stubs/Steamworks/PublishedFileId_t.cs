// Stand-in for Steamworks.NET PublishedFileId_t: the id of a Workshop item, written as its number.
namespace Steamworks
{
    public struct PublishedFileId_t
    {
        internal ulong m_PublishedFileId;

        public override string ToString() { return m_PublishedFileId.ToString(); }
    }
}
