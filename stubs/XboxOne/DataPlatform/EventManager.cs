// Stand-in for the Xbox One DataPlatform plugin's EventManager: with no console there is no event service to load the manifest into.
namespace DataPlatform
{
    public static class EventManager
    {
        public static void Create(string manifestPath)
        {
        }
    }
}
