// Stand-in for the Xbox One ConsoleUtils plugin's ConsoleUtilsManager.
namespace ConsoleUtils
{
    public static class ConsoleUtilsManager
    {
        public static void Create(int flags)
        {
        }
    }
}
