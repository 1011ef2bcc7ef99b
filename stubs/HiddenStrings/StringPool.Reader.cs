// Stand-in for the hidden-string lookup class StringPool.Reader (obfuscated string table, not in the project).
// Its text is not recovered: each method returns a token made from its id (see HiddenText).
using HiddenStrings;

namespace StringPool
{
    public static class Reader
    {
        public static string Get(int id)
        {
            return HiddenText.Token(id);
        }
    }
}
