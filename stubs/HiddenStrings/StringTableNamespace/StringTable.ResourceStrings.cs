// Stand-in for the hidden-string lookup class StringTable.ResourceStrings (obfuscated string table, not in the project).
// Its text is not recovered: each method returns a token made from its id (see HiddenText).
using HiddenStrings;

namespace StringTable
{
    public static class ResourceStrings
    {
        public static string phdteOv8Jp(int id)
        {
            return HiddenText.Token(id);
        }

        public static string Get(int id)
        {
            return HiddenText.Token(id);
        }

        public static string GetString(int id)
        {
            return HiddenText.Token(id);
        }
    }
}
