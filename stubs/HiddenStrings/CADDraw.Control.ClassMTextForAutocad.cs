// Stand-in for the hidden-string lookup class CADDraw.Control.ClassMTextForAutocad (obfuscated string table, not in the project).
// Its text is not recovered: each method returns a token made from its id (see HiddenText).
using HiddenStrings;

namespace CADDraw.Control
{
    public static class ClassMTextForAutocad
    {
        public static string AutoCodeChineseTranslate(int id)
        {
            return HiddenText.Token(id);
        }
    }
}
