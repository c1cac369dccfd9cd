/*
 * Load error kinds passed to HandleLoadError, separating cancellation, corruption and retrieval
 * failure.
 */
namespace Dravotec
{
    public enum PS4LoadErrorTypes
    {
        Canceled,
        Error,
        Corruped,
        GetLoadedGameFailed
    }
}
