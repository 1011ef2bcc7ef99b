// Stand-in for the hidden-string lookup EControls.EControl1.Info.TDict[id] (string table of the outside library
// EControls, not in the project). Its text is not recovered: each id gives a token made from the id (see HiddenText).
// The callers cast some entries to spec types (SL_JB_ZJ_JJ, JB_ZJ_JJ); both declare a conversion from string.
using HiddenStrings;

namespace EControls
{
    public static class EControl1
    {
        public static class Info
        {
            public static readonly TextTable TDict = new TextTable();
        }

        public sealed class TextTable
        {
            public string this[int id]
            {
                get { return HiddenText.Token(id); }
            }
        }
    }
}
