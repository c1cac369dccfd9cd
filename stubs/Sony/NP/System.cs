// Stand-in for Sony.NP System: with no PS4 no connection is made, so no connection error is recorded.
namespace Sony.NP
{
    public static class System
    {
        public static void GetLastConnectionError(ref ResultCode result)
        {
            result = new ResultCode();
        }
    }
}
