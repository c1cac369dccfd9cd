// Stand-in for the Xbox One TextSystems plugin's TextSystemsManager: with no console rich presence cannot be set.
namespace TextSystems
{
    public static class TextSystemsManager
    {
        public static void Create(int flags)
        {
        }

        public static bool SetPresence(int userId, string presenceKey)
        {
            return false;
        }
    }
}
