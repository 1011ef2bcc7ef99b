// Stand-in for the hidden-string lookup class Resources.StringTable (obfuscated string table, not in the project).
// Its text is not recovered: each method returns a token made from its id (see HiddenText).
using HiddenStrings;

namespace Resources
{
    public static class StringTable
    {
        public static string hsQUYfKccX(int id)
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

        public static string nLo2e2GlSd(int id)
        {
            return HiddenText.Token(id);
        }
    }
}
