// Stand-in for Steamworks.NET EAuthSessionResponse: why an auth session ended.
namespace Steamworks
{
    public enum EAuthSessionResponse
    {
    }
}
