// Stand-in for the hidden-string lookup class StringTable.StringLookup (obfuscated string table, not in the project).
// Its text is not recovered: each method returns a token made from its id (see HiddenText).
using HiddenStrings;

namespace StringTable
{
    public static class StringLookup
    {
        public static string kKFohySiAA(int id)
        {
            return HiddenText.Token(id);
        }
    }
}
