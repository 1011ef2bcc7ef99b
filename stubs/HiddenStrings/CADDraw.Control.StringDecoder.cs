// Stand-in for the hidden-string lookup class CADDraw.Control.StringDecoder (obfuscated string table, not in the project).
// Its text is not recovered: each method returns a token made from its id (see HiddenText).
using HiddenStrings;

namespace CADDraw.Control
{
    public static class StringDecoder
    {
        public static string Decode(int id)
        {
            return HiddenText.Token(id);
        }
    }
}
