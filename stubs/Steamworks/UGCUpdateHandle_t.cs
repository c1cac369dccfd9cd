// Stand-in for Steamworks.NET UGCUpdateHandle_t: the handle of a Workshop item update.
namespace Steamworks
{
    public struct UGCUpdateHandle_t
    {
        internal readonly ulong m_UGCUpdateHandle;

        internal UGCUpdateHandle_t(ulong value) { m_UGCUpdateHandle = value; }
    }
}
