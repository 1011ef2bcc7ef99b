// Stand-in for the hidden-string lookup class Strings.StringTable (obfuscated string table, not in the project).
// Its text is not recovered: each method returns a token made from its id (see HiddenText).
using HiddenStrings;

namespace Strings
{
    public static class StringTable
    {
        public static string Get(int id)
        {
            return HiddenText.Token(id);
        }

        public static string KJ9Rf0Nm2D(int id)
        {
            return HiddenText.Token(id);
        }
    }
}
