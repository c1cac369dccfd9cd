// Stand-in for Steamworks.NET AppId_t: a Steam app id.
namespace Steamworks
{
    public struct AppId_t
    {
        internal readonly uint m_AppId;

        internal AppId_t(uint value) { m_AppId = value; }
    }
}
