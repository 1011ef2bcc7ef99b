// Stand-in for the hidden-string lookup class StringResources.StringTable (obfuscated string table, not in the project).
// Its text is not recovered: each method returns a token made from its id (see HiddenText).
using HiddenStrings;

namespace StringResources
{
    public static class StringTable
    {
        public static string GetString2(int id)
        {
            return HiddenText.Token(id);
        }
    }
}
