// Stand-in for Steamworks.NET AccountID_t: the account part of a Steam id.
namespace Steamworks
{
    public struct AccountID_t
    {
        internal readonly uint m_AccountID;

        public AccountID_t(uint value) { m_AccountID = value; }
    }
}
