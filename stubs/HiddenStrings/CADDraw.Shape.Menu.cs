// Stand-in for the hidden-string lookup class CADDraw.Shape.Menu (obfuscated string table, not in the project).
// Its keys are "<id>案"; the text is not recovered: each key returns the token made from its id (see HiddenText).
using System.Globalization;
using HiddenStrings;

namespace CADDraw.Shape
{
    public static class Menu
    {
        public static string OwB5N7S9Ch(string key)
        {
            return HiddenText.Token(int.Parse(key.TrimEnd('案'), CultureInfo.InvariantCulture));
        }
    }
}
