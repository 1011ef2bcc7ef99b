// Stand-in for the hidden-string lookup class StringLookup.StringCatalog (obfuscated string table, not in the project).
// Its text is not recovered: each method returns a token made from its id (see HiddenText).
using HiddenStrings;

namespace StringLookup
{
    public static class StringCatalog
    {
        public static string GetString(int id)
        {
            return HiddenText.Token(id);
        }
    }
}
