// Stand-in for the hidden-string lookup class ap9e83UbuqKPY5BoND.CcGxhV0LFJ67GDrhob (obfuscated string table, not in the project).
// Its text is not recovered: each method returns a token made from its id (see HiddenText).
using HiddenStrings;

namespace ap9e83UbuqKPY5BoND
{
    public static class CcGxhV0LFJ67GDrhob
    {
        public static string O3XWBfyD3G(int id)
        {
            return HiddenText.Token(id);
        }
    }
}
