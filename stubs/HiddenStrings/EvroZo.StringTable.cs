// Stand-in for the hidden-string lookup class EvroZo.StringTable (obfuscated string table, not in the project).
// Its text is not recovered: each method returns a token made from its id (see HiddenText).
using HiddenStrings;

namespace EvroZo
{
    public static class StringTable
    {
        public static string Get(int id)
        {
            return HiddenText.Token(id);
        }
    }
}
