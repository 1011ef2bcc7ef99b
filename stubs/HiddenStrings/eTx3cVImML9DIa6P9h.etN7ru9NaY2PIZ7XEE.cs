// Stand-in for the hidden-string lookup class eTx3cVImML9DIa6P9h.etN7ru9NaY2PIZ7XEE (obfuscated string table, not in the project).
// Its text is not recovered: each method returns a token made from its id (see HiddenText).
using HiddenStrings;

namespace eTx3cVImML9DIa6P9h
{
    public static class etN7ru9NaY2PIZ7XEE
    {
        public static string ejmAsiCMZ(int id)
        {
            return HiddenText.Token(id);
        }
    }
}
