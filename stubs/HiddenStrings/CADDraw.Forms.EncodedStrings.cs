// Stand-in for the hidden-string lookup class CADDraw.Forms.EncodedStrings (obfuscated string table, not in the project).
// Its text is not recovered: each method returns a token made from its id (see HiddenText).
using HiddenStrings;

namespace CADDraw.Forms
{
    public static class EncodedStrings
    {
        public static string Get(int id)
        {
            return HiddenText.Token(id);
        }
    }
}
