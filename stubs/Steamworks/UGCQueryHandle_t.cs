// Stand-in for Steamworks.NET UGCQueryHandle_t: the handle of a Workshop query.
namespace Steamworks
{
    public struct UGCQueryHandle_t
    {
        internal readonly ulong m_UGCQueryHandle;

        internal UGCQueryHandle_t(ulong value) { m_UGCQueryHandle = value; }
    }
}
