// Stand-in for the hidden-string lookup class JiChu.peCleV6GmVjWE2m13K (obfuscated string table, not in the project).
// Its text is not recovered: each method returns a token made from its id (see HiddenText).
using HiddenStrings;

namespace JiChu
{
    public static class peCleV6GmVjWE2m13K
    {
        public static string IDfZ2tMh7U(int id)
        {
            return HiddenText.Token(id);
        }
    }
}
