// Stand-in for the hidden-string lookup class ResourceStrings.StringResources (obfuscated string table, not in the project).
// Its text is not recovered: each method returns a token made from its id (see HiddenText).
using HiddenStrings;

namespace ResourceStrings
{
    public static class StringResources
    {
        public static string GetString2(int id)
        {
            return HiddenText.Token(id);
        }
    }
}
