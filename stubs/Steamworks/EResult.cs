// Stand-in for Steamworks.NET EResult: the result of a Steam call.
namespace Steamworks
{
    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultFileNotFound = 9,
    }
}
