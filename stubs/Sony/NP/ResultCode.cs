// Stand-in for Sony.NP ResultCode: the last error and its SCE code.
namespace Sony.NP
{
    public struct ResultCode
    {
        public int lastError;
        public int lastErrorSCE;
    }
}
