namespace Grand
{
    /// <summary>Count, grade and diameter of 006's corner bars (same text as <see cref="SL_JB_ZJ"/>, "4C12").</summary>
    public struct SlotJoinOptions : IFileObject
    {
        public int SL;
        public JB JB;
        public ZJ ZJ;

        public SlotJoinOptions(int sl, JB jb, ZJ zj) { SL = sl; JB = jb; ZJ = zj; }

        /// <summary>The first count+grade+diameter in the text, or null; replaceIt cuts it out of the text.</summary>
        public static SlotJoinOptions? Extract(ref string text, bool replaceIt = false)
        {
            SL_JB_ZJ? v = SL_JB_ZJ.Extract(ref text, replaceIt);
            return v.HasValue ? new SlotJoinOptions(v.Value.SL, v.Value.JB, v.Value.ZJ) : (SlotJoinOptions?)null;
        }

        public string RepString { get { return new SL_JB_ZJ(SL, JB, ZJ).RepString; } }
        public override string ToString() { return new SL_JB_ZJ(SL, JB, ZJ).ToString(); }

        public static implicit operator SlotJoinOptions(string text) { SL_JB_ZJ v = text; return new SlotJoinOptions(v.SL, v.JB, v.ZJ); }
        public static implicit operator SL_JB_ZJ(SlotJoinOptions v) { return new SL_JB_ZJ(v.SL, v.JB, v.ZJ); }

        public void Write(IWriteObject f) { new SL_JB_ZJ(SL, JB, ZJ).Write(f); }
        public void Read(IReadObject f) { SL_JB_ZJ v = new SL_JB_ZJ(); v.Read(f); this = new SlotJoinOptions(v.SL, v.JB, v.ZJ); }
    }
}
