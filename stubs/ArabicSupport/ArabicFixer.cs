// Stand-in for ArabicSupport ArabicFixer: plain; it gives back the text it is given, without shaping the letters.
namespace ArabicSupport
{
    public static class ArabicFixer
    {
        public static string Fix(string str) { return str; }
    }
}
