// Stand-in for the hidden-string lookup class CADDraw.Tool.DraggedJt (obfuscated string table, not in the project),
// used by 005's Duanbu for end and joint labels. The text is not recovered: each id returns its token (see HiddenText).
using HiddenStrings;

namespace CADDraw.Tool
{
    public static class DraggedJt
    {
        public static string getjtwz(int id)
        {
            return HiddenText.Token(id);
        }
    }
}
