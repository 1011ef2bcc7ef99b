// Stand-in for the hidden-string lookup class JiChu.UIStrings (obfuscated string table, not in the project).
// Its text is not recovered: F returns a token made from its id (see HiddenText). The first argument is the
// caller's hint, not the text (id 554 is called with two different hints), so it is not used.
using HiddenStrings;

namespace JiChu
{
    public static class UIStrings
    {
        public static string F(string hint, int id)
        {
            return HiddenText.Token(id);
        }
    }
}
