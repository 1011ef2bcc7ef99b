/*
 * Models a bar drawn as a chain of nodes, with end decorations, per-segment length texts, optional
 * marks that split a straight segment into pieces, and a leader label showing the spec and the
 * number. Draw1 and Draw9 walk the same data for three kinds of target, chosen by runtime type: a
 * Geometry gets drawn, a List<Grip> gets grips, and a BookOutput gets export rows. Draw,
 * GetGripPoints and SendOut each start one of these walks. Edits come back through MoveGripPoints,
 * which moves nodes or the label, re-places marks through AddJeTou, or passes picked text to
 * ReceiveInput. WriteFiele and ReadFiele must keep the same field order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Snow;
using Grand;
using System.Windows.Forms;

namespace EvroZo
{
    /// <summary>
    /// Draw, AddStartEnd and AddFinishEnd index nodes[1] and nodes[Length - 2], and Draw1 reads the
    /// last vertex from the final segment, so every path that draws or exports needs at least two
    /// nodes.
    /// </summary>
    public class MultiLines : Snow.Entity
    {
        /// <summary>
        /// A Node owns the segment that runs from it to the next node. Its FixedLength and Marks
        /// describe that segment, not the vertex, so the last node's FixedLength and Marks are
        /// never read by Draw1.
        /// </summary>
        internal class Node
        {
            /// <summary>
            /// A nonzero C makes the segment to the next node an arc, which is built by
            /// Arc2d.CreatorArc. A zero C makes it straight.
            /// </summary>
            public PolyPoint Vertex;
            /// <summary>
            /// Zero means the measured length is shown. Any other value replaces the shown length,
            /// and its Min is the reference length for mark positions.
            /// </summary>
            public SLength FixedLength;
            /// <summary>
            /// An empty list is kept as null: RemoveMark, SortMarks and the file reader turn an
            /// empty list into null, and DrawStraightSegment uses the null test to mean "no marks".
            /// </summary>
            public List<Mark> Marks;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public Node(PolyPoint vertex) { Vertex = vertex; FixedLength = (SLength)(0); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static implicit operator Node(PolyPoint vertex) { return new Node(vertex); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static explicit operator PolyPoint(Node node) { return node.Vertex; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static explicit operator Point2d(Node node) { return node.Vertex.Point(); }
            /// <summary>
            /// Only X and Y are replaced with the transformed point. C is kept as it was.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public void Transform(Matrax3d m) { var d = Vertex.Point().Transform(m); Vertex.X = d.X;Vertex.Y = d.Y; }
            /// <summary>
            /// Stored as the vertex, then FixedLength, then a count byte, then the marks. Null and
            /// empty lists are both written as 0. The count is capped at 255, so only the first 255
            /// marks of a longer list are saved.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public void Write(SnowFile f){ f.WritePolyPoint(Vertex); FixedLength.Write(f);if (Marks == null || Marks.Count == 0) { f.WriteByte(0); return; } var count = (byte)(Marks.Count > 255 ? 255 : Marks.Count); f.WriteByte(count); for (int i = 0; i < count; i++) { Marks[i].Write(f); } }
            /// <summary>
            /// Reads fields in the same order that Write stores them. A count of 0 leaves Marks
            /// null, which matches the in-memory convention.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public Node(SnowFile f){ Vertex = f.ReadPolyPoint(); FixedLength = f.ReadObject<SLength>(); var count = f.ReadByte(); if (count == 0) { Marks = null; return; } Marks = new List<Mark>(count); for (int i = 0; i < count; i++) { Marks.Add(new Mark(f)); } }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void ReverseMarks()
            {
                // Mirrors each position p to 1 - p, then reverses the list so it stays in
                // ascending order. For example, 0.2 and 0.7 become 0.8 and 0.3, which reverse to
                // 0.3 and 0.8. Callers use this to address the piece after the last mark as index
                // 0.
                if (Marks == null) return; for (int i = 0; i < Marks.Count; i++) { Marks[i] = Marks[i].WithPosition(1 - Marks[i].Position); }
                Marks.Reverse();
            }
            /// <summary>
            /// An index at or past Count is ignored. Removing the last mark sets Marks back to
            /// null.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void RemoveMark(int index) { if (Marks == null || index >= Marks.Count) return; Marks.RemoveAt(index); if (Marks.Count == 0) { Marks = null; } }

            /// <summary>
            /// Sorts by position and then checks marks from the last index down. Removing a mark
            /// only shifts entries that were already checked, so no mark is skipped.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void SortMarks(double length)
            {
                if (Marks == null) return;
                if(Marks.Count == 0) { Marks = null; return; }
                Marks.Sort(CompareMarks);
                for (int i = Marks.Count - 1; i >= 0; i--) { CheckMark(i, length); }
            }
            /// <summary>
            /// Removes the mark at index if its position is outside the open range (0,1), if its
            /// half width comes within 100 of either end of a segment of the given length, or if it
            /// comes within 100 of the neighbouring marks' half widths. Removal can set Marks to
            /// null.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void CheckMark(int index, double length) {
                if (index == -1) { this.ReverseMarks(); this.MoveMark(0, 0, length); this.ReverseMarks(); } 
                // Positions exactly 0 or 1 are also dropped, because a mark on a node has no piece
                // on one side.
                if (Marks[index].Position <= 0 || Marks[index].Position >= 1) { RemoveMark(index); return; }
                // 检查两端
                double cnd = length * Marks[index].Position;
                // Example: with length 1000, position 0.05 and width 0, cnd is 50. That is below
                // 100, so the mark is removed. Position 0.5 with width 300 gives 500 - 150 = 350
                // and 650, which is within 900, so it passes.
                if (cnd - Marks[index].HalfWidth() < 100 || cnd + Marks[index].HalfWidth() > length - 100) { RemoveMark(index); return; }
                // 检查之前的是否重叠
                if (index > 0) { if (cnd - Marks[index].HalfWidth() < Marks[index - 1].Position * length + Marks[index - 1].HalfWidth() + 100) { RemoveMark(index); return; } }
                // 检查之后的是否重叠
                if (index < Marks.Count - 1) { if (cnd + Marks[index].HalfWidth() > Marks[index + 1].Position * length - Marks[index + 1].HalfWidth() - 100) { RemoveMark(index); } }
            }
            /// <summary>
            /// After the position is replaced, CheckMark may remove this mark, so the index can be
            /// gone, and Marks can be null when the call returns.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void MoveMark(int index, double position, double length) { Marks[index] = Marks[index].WithPosition(position); this.CheckMark(index, length); }
            /// <summary>
            /// Only the vertex moves. Mark positions are fractions, so they stretch with the
            /// segment.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Offset(double dx, double dy) {
                Vertex.X += dx; Vertex.Y += dy;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private static int CompareMarks(Mark x, Mark y) { return x.Position.CompareTo(y.Position); }
        }

        /// <summary>
        /// Mark is a struct, so it is never changed in place in the list. WithPosition builds a
        /// copy, and the caller writes that copy back at its index.
        /// </summary>
        internal struct Mark
        {
            /// <summary>
            /// This is a fraction of the segment length, measured from the owning node. It is
            /// stored as a float, so very long segments lose some precision in the absolute offset.
            /// </summary>
            public float Position;
            public byte Kind;
            /// <summary>
            /// The constructor casts from int, so a width above 65535 wraps. A width of 0 is drawn
            /// with a default tick half-length of 80.
            /// </summary>
            public ushort Width;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public Mark(double position, byte kind, int width) { Position = (float)position; Kind = kind; Width = (ushort)width; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public int HalfWidth() { return Width / 2; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public Mark WithPosition(double position) { return new Mark(position, Kind, Width); }
            /// <summary>
            /// Writes the fields in the same order the SnowFile constructor reads them: position,
            /// kind, width.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Write(SnowFile f) { f.WriteFloat(Position); f.WriteByte(Kind); f.WriteUInt16(Width); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public Mark(SnowFile f) { Position = f.ReadFloat(); Kind = (byte)f.ReadByte(); Width = f.ReadUInt16(); }
        }

        /// <summary>
        /// Null after reading a file with a node count of 0. Drawing and grip code index this array
        /// without a null check.
        /// </summary>
        internal Node[] nodes;
        internal SL_JB_ZJ barSpec;
        internal string barNumber;
        internal string remark;
        /// <summary>
        /// labelPoint is where the leader label sits. anchorPoint is the point on the bar that
        /// Lately returns for labelPoint. It is recomputed each time the Point setter runs.
        /// </summary>
        internal Point2d labelPoint, anchorPoint;
        internal byte lineWidth;
        /// <summary>
        /// Collects lengths and bend angles along the bar while grips are built. Total turns them
        /// into one length and clears both lists, so each call covers only what was added since the
        /// previous call.
        /// </summary>
        private class LengthSummary
        {
            private int diameter;
            private List<SLength> lengths;
            private List<int> angles;
            /// <summary>
            /// When this is null, the next direction only seeds the chain and no angle is recorded.
            /// ResetDirection at an arc means no bend is counted across it.
            /// </summary>
            private Vector2d? lastDirection;
            /// <summary>
            /// This is the most recent mark grip. Draw1 writes the final Total into it after the
            /// last segment.
            /// </summary>
            public hdJjsuCayYKJkw4GpBE.dnUdbbCyCgTBJU0T8mG LastGrip;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public LengthSummary(int diameter) { lastDirection = null; this.diameter = diameter; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public void AddLength(SLength length) { if (lengths == null) { lengths = new List<SLength>(6); } lengths.Add(length); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void AddDirection(Vector2d direction) {
                // The dot product of two unit directions gives the cosine of the bend. Acos
                // converts it to radians, and the result is rounded to whole degrees. Example:
                // (1,0) followed by (0,1) gives a dot of 0, which gives π/2, which gives 90.
                if (lastDirection == null) { lastDirection = direction; return; }
                var s = Math.Acos(direction * lastDirection.Value);
                lastDirection = direction;
                int x = (int)Math.Round(s / Math.PI * 180);
                if (angles == null) { angles = new List<int>(4); }
                angles.Add(x);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public void ResetDirection() { lastDirection = null; }
            /// <summary>
            /// Returns zero when no length was added, even if angles were recorded. Otherwise it
            /// sums the lengths and adds ZJ.Koujian(angle) times diameter for each angle, rounded
            /// once over all angles. lastDirection is not cleared, so the next direction still
            /// forms a bend with the last one.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public SLength Total() {
                if (lengths == null) { return (SLength)0; }
                SLength len = (SLength)0;
                foreach (var l in lengths) { len += l; }
                if(angles != null) {
                    double rs = 0;
                    foreach (var l in angles) { rs += ZJ.Koujian(l) * diameter; }
                    int o = (int)Math.Round(rs);
                    len += o;
                }
                lengths = null;
                angles = null;
                return len;
            }
        }

        /// <summary>
        /// This is static, so setting Danwei on any MultiLines changes the unit used by every
        /// instance.
        /// </summary>
        public static UNTI UNTI = UNTI.mm;
        /// <summary>
        /// Index 0 means no end style. ParseEndStyle maps the letters at indices 10 to 12 down by
        /// 3, so they are stored as styles 7 to 9.
        /// </summary>
        private static string[] endNames = new string[] { "", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L" };
        /// <summary>
        /// The low nibble holds the start style and the high nibble holds the finish style. 0 is
        /// none, 1 to 3 are hooks, 4 to 6 are the same hooks on the opposite side, 7 is three
        /// ticks, 8 is three slashes, and 9 is a tail.
        /// </summary>
        internal Byte endStyles;
        /// <summary>
        /// These are shown by the getters, and saved to file, only when the matching end uses style
        /// 9.
        /// </summary>
        internal ushort startParam, endParam;
        /// <summary>
        /// Holds three 10-bit text heights: bits 20 to 29 for the number, bits 10 to 19 for the
        /// spec text, and bits 0 to 9 for the length texts.
        /// </summary>
        internal int textHeights;


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MultiLines()
        {
            // nodes is left null by this constructor, so it must be filled, for example by
            // ReadFiele, before any drawing.
            barSpec = (SL_JB_ZJ)"钢SL_JB_ZJ";
            barNumber = "编号_0101";
            remark = "";
            lineWidth = 50;
            // Sets all three packed heights to 200.
            textHeights = (200 << 20) + (200 << 10) + 200;
        }

        /// <summary>
        /// Copies the polyline's vertices into nodes, then places the label relative to the
        /// bounding box and pushes it 500 away from the bar.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MultiLines(DbPolyline pl)
        {
            barSpec = (SL_JB_ZJ)"钢SL_JB_ZJ";
            barNumber = "编号_0102";
            remark = "";
            lineWidth = 50;
            textHeights = (200 << 20) + (200 << 10) + 200;

            pl.Collinear();

            nodes = new Node[pl.PointCount];
            // The box is seeded with the first vertex and grown by every vertex, including that
            // first one.
            Point2d pf = pl.GetVertex(0).Point(); Bound2d bd = new Bound2d(pf);
            for (int i = 0; i < pl.PointCount; i++) { nodes[i] = (Node)pl.GetVertex(i); bd.Add((Point2d)nodes[i]); }

            // A wide box puts the label at the middle of the top edge, and a tall box puts it at
            // the middle of the right edge, each shifted by -1 on both axes. Example: box
            // (0,0)-(1000,200) gives (499,199).
            if (bd.X2 - bd.X1 > bd.Y2 - bd.Y1) { pf = new Point2d(bd.X1 + (bd.X2 - bd.X1) * 0.5 - 1, bd.Y2 - 1); }
            else { pf = new Point2d(bd.X2 - 1, bd.Y1 + (bd.Y2 - bd.Y1) * 0.5 - 1); }
            // The Point setter needs nodes to be filled, because it builds a polyline from them to
            // find anchorPoint.
            Point = pf;

            // Uses the anchor-to-label direction, flipped with R() when either component is
            // negative. The label is then placed 500 from the anchor along it.
            Vector2d v = labelPoint - anchorPoint;
            if(v.Y < 0 || v.X < 0) { v = v.R(); }
            labelPoint = anchorPoint + v.Normal() * 500;
        }

        [System.ComponentModel.DisplayName("编号"), System.ComponentModel.Category("钢筋")]
        public string BianHao
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return this.barNumber; }
            // The value is trimmed before it is stored, so Draw9's empty-string test also treats
            // an all-blank number as no number.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { this.barNumber = value.Trim(); }
        }

        [System.ComponentModel.DisplayName("线宽"), System.ComponentModel.Category("钢筋")]
        public byte LineWidth
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return this.lineWidth; }
            // Clamped to at least 1.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { this.lineWidth = Math.Max((byte)1, value); }
        }

        [System.ComponentModel.Category("钢筋"), System.ComponentModel.DisplayName("字高(编号)")]
        public int nameTextH
        {
            // The number height is bits 20 to 29. The setter takes the absolute value, caps it at
            // 1023, and keeps the lower 20 bits. Example: 300 gives (textHeights & 0xfffff) + (300
            // << 20).
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return (textHeights >> 20) & 0x3ff; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { if (value < 0) { value = -value; } if (value >= 0x400) { value = 0x3ff; } textHeights = (textHeights & 0xfffff) + (value << 20); }
        }

        [System.ComponentModel.DisplayName("字高(直径)"), System.ComponentModel.Category("钢筋")]
        public int zhiJinH
        {
            // The spec text height is bits 10 to 19. The mask 0x3ff003ff keeps the other two
            // fields when it is set.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return (textHeights >> 10) & 0x3ff; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { if (value < 0) { value = -value; } if (value >= 0x400) { value = 0x3ff; } textHeights = (textHeights & 0x3ff003ff) + (value << 10); }
        }

        [System.ComponentModel.Category("钢筋"), System.ComponentModel.DisplayName("字高(长度)")]
        public int lengthH
        {
            // The length height is bits 0 to 9. It is clamped to 10..1023, so length texts cannot
            // reach 0 the way the other two heights can.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return textHeights & 0x3ff; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { if (value < 10) { value = 10; } if (value >= 0x400) { value = 0x3ff; } textHeights = (textHeights & 0x3ffffc00) + value; }
        }

        [System.ComponentModel.Category("钢筋"), System.ComponentModel.DisplayName("单位")]
        public UNTI Danwei
        {
            // Reads and writes the static UNTI field, so the change is shared by all instances.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return UNTI; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { UNTI = value; }
        }

        #region 端头的形状
        /// <summary>
        /// 左侧端头的样式
        /// </summary>
        [System.ComponentModel.DisplayName("起端"), System.ComponentModel.Category("钢筋")]
        public string L_End
        {
            // Example: with a low nibble of 9 and startParam 120, the result is "I120". The
            // parameter is left off when it is 0 or when the style is not 9.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                var d = (int)(endStyles & 0xf);
                return endNames[d] + (d == 9 && startParam != 0 ? startParam.ToString() : ""); 
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { var d = ParseEndStyle(value, ref startParam); if(d != -1) { endStyles = (byte)((endStyles & 0xf0) + d); } }
        }

        /// <summary>
        /// 右侧端头的样式
        /// </summary>
        [System.ComponentModel.DisplayName("止端"), System.ComponentModel.Category("钢筋")]
        public string R_End
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // The high nibble is the finish style. It is shown the same way as the start
                // style, with endParam.
                var d = (int)(endStyles >> 4);
                return endNames[d] + (d == 9 && endParam != 0 ? endParam.ToString() : "");
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { var d = ParseEndStyle(value, ref endParam); if (d != -1) { endStyles = (byte)((endStyles & 0x0f) + (d << 4)); } }
        }
        #endregion // 端头的形状

        [System.ComponentModel.DisplayName("备注"), System.ComponentModel.Category("钢筋")]
        public string BeiZhu
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return remark; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { remark = value.Trim(); }
        }

        /// <summary>
        /// Returns the style code, 0 for blank text, or -1 for unknown text. param is always reset
        /// to 0 first. The first letter in endNames that the upper-cased text starts with decides
        /// the style. Example: " k " becomes "K", which is index 11 and gives 8.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int ParseEndStyle(string text, ref ushort param)
        {
            param = 0;
            text = text.Trim().ToUpper(); if (text == "") { return 0; }
            int i = -1;
            for (int x = 1; x < endNames.Length; x++) {
                if (text.StartsWith(endNames[x])) { i = x; break; }
            }
            if (i == -1) { return i; }
            // This maps indices 10 to 12 onto 7 to 9, so those letters are aliases for the tick,
            // slash and tail styles.
            if (i > 9) { i -= 3; }
            // For styles above 6, fixed substrings are replaced in the text before any parameter
            // is read.
            if (i > 6) {
                text = text.Replace("含点", "截点"); text = text.Replace("含仓", "截仓"); text = text.Replace("含案", "截案");
            }
            if (i == 9)
            {
                // Only style 9 reads a parameter. It is taken from a regex match through Text.Val
                // and cast to ushort.
                string ps宏 = "含参数"; if (Regex.IsMatch(text, ps宏)) { Match m; m = Regex.Match(text, ps宏); param = (ushort)Text.Val(m.Groups["参数"].Value); }
            }
            return i;
        }

        /// <summary>
        /// Builds one polyline from the start decoration points, the interior nodes and the finish
        /// decoration points. It then draws the length texts through Draw1 and the label through
        /// Draw9.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Draw(Geometry g)
        {
            // The extra capacity of 6 leaves room for up to three hook points at each end.
            List<PolyPoint> pts = new List<PolyPoint>(nodes.Length + 6);
            // 绘制钢筋的起始端的弯勾
            AddStartEnd(g, pts);

            // The first and last nodes are left out here, because AddStartEnd and AddFinishEnd add
            // them or the points that replace them.
            for (int i = 1; i < nodes.Length - 1; i++) { pts.Add(nodes[i].Vertex); }

            // 绘制钢筋的线结尾的端头
            AddFinishEnd(g, pts);

            g.DrawPolyline(pts, LineWidth);

            this.Draw1(g);

            this.Draw9(g);
        }

        /// <summary>
        /// Draws the leader and texts into a Geometry, or adds text grips to a List&lt;Grip&gt;.
        /// The grip tags "注释规格" and "编号规格" are the strings that MoveGripPoints and ReceiveInput
        /// check. Nothing happens when both the spec and number heights are 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Draw9(Object g)
        {
            int i直 = this.zhiJinH, i名 = this.nameTextH;
            if(0 == i直 && 0 == i名) { return; }
            // The leader runs from the bar to the label, then 600 to the right to form a shelf for
            // the texts.
            if (g is Geometry) { ((Geometry)g).DrawPolyline(new Point2d[] { anchorPoint, labelPoint, labelPoint + new Vector2d(600, 0) }, 1); }
            // The spec text goes 30 below the shelf when a number is drawn above it. Otherwise it
            // goes above the shelf by 30 plus its height. Example: with a height of 200 and no
            // number, the offset is (50,230).
            var pf = labelPoint + ((barNumber != "" && nameTextH > 0 ? new Vector2d(50, -30) : new Vector2d(50, 30 + i直)));
            var pf3d = pf.To3d();
            if (g is Geometry)
            {
                // A non-empty remark is appended after a fixed separator string.
                string s = this.barSpec.RepString + (remark == "" ? "" : "换括" + remark);
                ((Geometry)g).EditText("编辑第一条注解");
                ((Geometry)g).DrawString(s, pf3d, i直, 0, 0.7, 8);
            }
            else if (g is List<Grip>) { ((List<Grip>)g).Add(new PsqCOoCu5TCrlpVHHuF.aF8rBRCtETjTsubwcCP(this, pf3d + new Vector3d(i直 / 2, -i直 / 2, 0), "注释规格")); }
            if (barNumber != "" && nameTextH > 0)
            {
                if (g is Geometry) { var pf2 = labelPoint + new Vector2d(50, 30); ((Geometry)g).EditText("编辑编号"); ((Geometry)g).DrawString(barNumber, pf2.To3d(), i名, 0, 0.7, 0); }
                else if (g is List<Grip>) { var j = i名 / 2; ((List<Grip>)g).Add(new PsqCOoCu5TCrlpVHHuF.aF8rBRCtETjTsubwcCP(this, (labelPoint + new Vector2d(j + 50, j + 30)).To3d(), "编号规格")); }
            }
        }
        /// <summary>
        /// Walks each segment i from node i to node i+1. Straight segments go to
        /// DrawStraightSegment. Arcs use the Arc2d length, or the chord when CreatorArc returns
        /// null. A nonzero FixedLength overrides either one. Grip mode also adds a vertex grip per
        /// node, and export mode adds a point per node plus the end styles.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Draw1(Object g)
        {
            // A summary is built only for grips. It uses the spec's diameter to turn bends into
            // length.
            LengthSummary aaa = g is List<Grip> ? new LengthSummary((int)this.barSpec.ZJ) : null;
            Node node, next = null;
            for (int i = 0; i < nodes.Length - 1; i++)
            {
                node = nodes[i]; next = nodes[i + 1];
                if (g is List<Grip>) { ((List<Grip>)g).Add(new Grip(this, node.Vertex.To3d(), i)); }
                else if (g is BookOutput) { ((BookOutput)g).AddPoint(node.Vertex.X, node.Vertex.Y, node.Vertex.C); ((BookOutput)g).AddJentou(i == 0 ? this.L_End : "", 0); }
                if (node.Vertex.C == 0) {
                    DrawStraightSegment(g, node, next, i, aaa); if (g is List<Grip>) { AddLengthGrip(node.Vertex.Point(), next.Vertex.Point(), lengthH / 2 + 30, i, g); }
                } else {
                    // An arc breaks the chain of directions, so no bend angle is counted between
                    // the segments on either side of it.
                    if (aaa != null) { aaa.ResetDirection(); }
                    if (g is Geometry) { ((Geometry)g).EditText(i); }
                    object v = Arc2d.CreatorArc(node.Vertex.Point(), next.Vertex.Point(), node.Vertex.C);
                    if (v != null)
                    {
                        Arc2d a2 = (Arc2d)v; var c = (int)Math.Round(a2.Length());
                        if (node.FixedLength != SLength.ZERO) { c = (int)node.FixedLength; }
                        // The text is drawn on the side given by C's sign and placed past the
                        // arc's height, so it clears the curve.
                        if (g is Geometry) { Geometry.DrawLineString((Geometry)g, Text.ToUnitString(c.ToString(), (int)UNTI), node.Vertex.Point(), next.Vertex.Point(), this.lengthH, node.Vertex.C < 0 ? true : false, a2.Height() + 30, 0.7); }
                        else if (g is BookOutput) { ((BookOutput)g).AddLength((SLength)c); }
                        else if (g is List<Grip>) { AddLengthGrip(node.Vertex.Point(), next.Vertex.Point(), a2.Height() + lengthH / 2 + 30, i, g); }
                        if (aaa != null) { aaa.AddLength((SLength)c); }
                    }
                    else {
                        var c = (SLength)Math.Round((node.Vertex.Point() - next.Vertex.Point()).Length());
                        if (node.FixedLength != SLength.ZERO) { c = node.FixedLength; }
                        if (g is Geometry) { Geometry.DrawLineString((Geometry)g, c.ToString((int)UNTI), node.Vertex.Point(), next.Vertex.Point(), this.lengthH, 30, 0.7); }
                        else if (g is BookOutput) { ((BookOutput)g).AddLength(c); }
                        else if (g is List<Grip>) { AddLengthGrip(node.Vertex.Point(), next.Vertex.Point(), lengthH / 2 + 30, i, g); }
                        if (aaa != null) { aaa.AddLength(c); }
                    }
                }
            }
            // The last node gets its own grip and export point here, because the loop only visits
            // the start of each segment.
            if (g is List<Grip>) { ((List<Grip>)g).Add(new Grip(this, next.Vertex.To3d(), nodes.Length - 1)); }
            else if (g is BookOutput) { ((BookOutput)g).AddPoint(next.Vertex.X, next.Vertex.Y, next.Vertex.C); ((BookOutput)g).AddJentou(this.R_End, 0); }

            // Because each mark grip has already called Total, this value covers only the lengths
            // and bends after the last mark.
            if (aaa != null && aaa.LastGrip != null) { aaa.LastGrip.L0Q7QZR7LP = aaa.Total(); }
        }
        /// <summary>
        /// Places a grip at the segment midpoint, moved sideways by offset. The direction is scaled
        /// by Geometry.Reading and then turned with Rotate90.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddLengthGrip(Point2d start, Point2d end, double offset, int index, Object grips)
        {
            SegmentLine2d d3i_l3d = new SegmentLine2d(start, end);
            var mid3dpoint = d3i_l3d.MidPoint;
            var midv = d3i_l3d.Vector().Normal();
            midv *= Geometry.Reading(midv);
            midv = midv.Rotate90();
            mid3dpoint += midv * offset;
            ((List<Grip>)grips).Add(new PsqCOoCu5TCrlpVHHuF.aF8rBRCtETjTsubwcCP(this, mid3dpoint.To3d(), index));
        }

        /// <summary>
        /// Handles a straight segment in one of three ways. With no marks and a FixedLength, it
        /// prints that length. With no marks and no FixedLength, it prints the measured length.
        /// With marks, it splits the segment at each mark and prints one label per piece.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DrawStraightSegment(Object target, Node from, Node to, int index, LengthSummary summary)
        {
            Point2d pt1 = (Point2d)from, pt2 = (Point2d)to;
            // 如果没有指定分段脚注
            if (from.Marks == null && from.FixedLength != SLength.ZERO)
            {
                // With a FixedLength the measured direction is still added to the summary, so
                // bends next to this segment are counted.
                if (target is Geometry) { ((Geometry)target).EditText(index); Geometry.DrawLineString((Geometry)target, from.FixedLength.ToString((int)UNTI), pt1, pt2, this.lengthH, 30, 0.7); }
                else if (target is BookOutput) { ((BookOutput)target).AddLength(from.FixedLength); }
                if (summary != null) { summary.AddLength(from.FixedLength); }
                if (summary != null) { summary.AddDirection((pt2 - pt1).Normal()); }
                return;
            }

            // 计算两点的值
            var c_ = (pt2 - pt1).Normal();
            // c_ is the unit direction, so the dot product gives the segment's length.
            double w = (pt2 - pt1) * c_;
            if (summary != null) { summary.AddDirection(c_); }
            if (from.Marks == null) // 没有分段脚注
            {
                var c = (int)Math.Round(w);
                if (target is Geometry) { ((Geometry)target).EditText(index); Geometry.DrawLineString((Geometry)target, Text.ToUnitString(c.ToString(), (int)UNTI), pt1, pt2, this.lengthH, 30, 0.7); }
                else if(target is BookOutput) { ((BookOutput)target).AddLength((SLength)c); }
                if (summary != null) { summary.AddLength((SLength)c); }
                return;
            }

            // 定义算所使用的一些临时变量
            double w4402 = 0; Point2d pt; int l_, b2, b3;
            Point2d o = pt1; // 上一个点的位置
            int s = 0; // 上一个点的一半的脚注尺寸
            // 遍历所有的段落
            for (int i = 0; i < from.Marks.Count; i++)
            {
                // 普通计算模式：
                double a4394 = w * from.Marks[i].Position;
                double a433 = 0;
                if (from.FixedLength != SLength.ZERO)
                {
                    a433 = from.FixedLength.Min * from.Marks[i].Position; var w3245543 = a433; a433 -= w4402; w4402 = w3245543;
                }
                else
                {
                    a433 = a4394 - w4402; w4402 = a4394;
                }
                pt = pt1 + (c_ * (a4394));
                l_ = from.Marks[i].Width / 2;
                b2 = l_ == 0 ? 80 : l_;
                // Each mark's half width is added to the pieces on both sides of it. Example: w =
                // 3000, with a width-200 mark at 0.4 and a width-0 mark at 0.8, gives pieces of
                // 1300, 1300 and a remainder of 600.
                b3 = (int)Math.Round(a433) + s + l_;
                if (target is Geometry)
                {
                    ((Geometry)target).DrawPolyline(new Point2d[] { pt - c_ * b2, pt + c_ * b2 }, 100d, false);
                    ((Geometry)target).EditText(Tuple.Create(index, i));
                    Geometry.DrawLineString((Geometry)target, Text.ToUnitString(b3.ToString(), (int)UNTI), o, pt + c_ * l_, this.lengthH, 30, 0.7);
                }
                else if (target is List<Grip>)
                {
                    // Total is called at every mark, so each mark grip holds the length, plus
                    // bends, since the previous mark or the start of the walk.
                    summary.AddLength((SLength)b3);
                    summary.LastGrip = new hdJjsuCayYKJkw4GpBE.dnUdbbCyCgTBJU0T8mG(this, pt.To3d(), c_, index, i, summary.Total());
                    ((List<Grip>)target).Add(summary.LastGrip);
                }
                else if (target is BookOutput) { ((BookOutput)target).AddPoint(pt.X, pt.Y, 0); ((BookOutput)target).AddJentou("8", 0); ((BookOutput)target).AddLength((SLength)b3); }
                // The next piece's label starts at the near edge of this mark, while this piece's
                // label ended at the far edge.
                o = pt - (c_ * (l_));
                s = l_;
            }
            SLength c433, rest;
            if (from.FixedLength != SLength.ZERO)
            {
                // With a fixed length, the remainder is the fixed length minus the rounded last
                // mark distance, plus that mark's half width.
                c433 = from.FixedLength - (int)Math.Round(w4402);
                c433 += s;
                rest = c433;
            }
            else { rest = (SLength)((int)Math.Round(w - w4402) + s); }
            if (summary != null) { summary.AddLength(rest); }
            if (target is Geometry) { ((Geometry)target).EditText(Tuple.Create(index, -1)); Geometry.DrawLineString((Geometry)target, rest.ToString((int)UNTI), o, pt2, this.lengthH, 30, 0.7); }
            else if(target is BookOutput) { ((BookOutput)target).AddLength(rest); }
        }

        /// <summary>
        /// 绘制弯勾
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DrawTail(Geometry g, Point2d start, Vector2d direction)
        {
            // The tail is a width-100 stroke 150 long, running along the end direction.
            g.DrawPolyline(new Point2d[] { start, start + direction * 150 }, 100, false);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DrawThreeTicks(Geometry g, Point2d start, Vector2d direction)
        {
            // Draws three cross lines, each 140 long, spaced 70 apart along the direction from the
            // end point.
            var v = direction.Rotate90();
            for (int i = 0; i < 3; i++) { g.DrawLine(start + v * 70, start - v * 70); start += direction * 70; }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DrawThreeSlashes(Geometry g, Point2d start, Vector2d direction)
        {
            // The slashes start 30 in. Each is slanted by adding the direction to its Rotate90,
            // and they are spaced 70 apart.
            start += direction * 30;
            var v3245 = direction.Rotate90() + direction;
            var mm0 = start + v3245 * 70;
            var mm1 = start - v3245 * 70;
            for (int i = 0; i < 3; i++) { g.DrawLine(mm0, mm1); mm0 += direction * 70; mm1 += direction * 70; }
        }
        /// <summary>
        /// Works out the end direction v at the first node: toward node 1 for a straight segment,
        /// or the perpendicular of the centre-to-point vector for an arc, flipped by R() when C
        /// &gt; 0. It then draws a decoration for styles 7 to 9, or adds hook points ahead of the
        /// first vertex for styles 1 to 6.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddStartEnd(Geometry g, List<PolyPoint> pts)
        {
            var d = endStyles & 0xf;
            if (0 == d) { pts.Add(nodes[0].Vertex); return; }
            Vector2d v = Vector2d.ZERO;
            Point2d p = nodes[0].Vertex.Point();
            if (nodes[0].Vertex.C == 0)
            {
                v = (nodes[1].Vertex.Point() - p).Normal();
            }
            else
            {
                object oss;
                if ((oss = Arc2d.CreatorArc(p, nodes[1].Vertex.Point(), nodes[0].Vertex.C)) != null)
                {
                    var a891 = (Arc2d)oss;
                    var v32455 = a891.Circle - p;
                    Vector2d ss50 = v32455.Normal();
                    v = ss50.Rotate90();
                    if (nodes[0].Vertex.C > 0) { v = v.R(); }
                }
                else
                {
                    v = (nodes[1].Vertex.Point() - p).Normal();
                }
            }
            if (d > 6)
            {
                pts.Add(nodes[0].Vertex);
                if (d == 7) { DrawThreeTicks(g, p, v); return; }
                if (d == 8) { DrawThreeSlashes(g, p, v); return; }
                if (d == 9) { DrawTail(g, p, v); } return;
            }

            Vector2d v1 = v.Rotate90();
            int h = 1;
            // Styles 4 to 6 reuse the shapes of styles 1 to 3. The side vector is flipped, and h
            // flips the sign of the bulge.
            if (d > 3) { v1 = v1.R(); d -= 3; h = -1; }

            // On a straight start, styles 2 and 3 begin the bar 70 in. The shifted point, with the
            // first node's C, then takes the place of the first vertex in the polyline.
            p = nodes[0].Vertex.C == 0 && d != 1 ? p + (v * 70) : p;
            switch (d)
            {
                case 1:
                    // Style 1 adds a straight stub 150 to the side, followed by the original first
                    // vertex.
                    pts.Add(new PolyPoint(p + v1 * (150))); pts.Add(nodes[0].Vertex);
                    break;
                case 2:
                    pts.Add(new PolyPoint(p + v * (30) + v1 * (200))); pts.Add(new PolyPoint(p - v * (50) + v1 * (120), 0.6745 * h)); pts.Add(new PolyPoint(p, nodes[0].Vertex.C));
                    break;
                case 3:
                    pts.Add(new PolyPoint(p + v * (70) + v1 * (140))); pts.Add(new PolyPoint(p + v1 * (140), (1) * h)); pts.Add(new PolyPoint(p, nodes[0].Vertex.C));
                    break;
                default: pts.Add(nodes[0].Vertex); break;
            }
        }
        /// <summary>
        /// Mirrors AddStartEnd at the last node, using the second-last node's C to shape the final
        /// segment. The points are added in the reverse order so the polyline continues into the
        /// hook. gh flips the decoration direction only when the final segment is a valid arc.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddFinishEnd(Geometry g, List<PolyPoint> pts)
        {
            var d = endStyles >> 4;
            if (0 == d) { pts.Add(nodes[nodes.Length - 1].Vertex); return; }
            Vector2d v = Vector2d.ZERO;
            PolyPoint pp1 = nodes[nodes.Length - 1].Vertex, pp2 = nodes[nodes.Length - 2].Vertex;
            Point2d p = pp1.Point();
            int gh = 1;
            if (pp2.C == 0)
            {
                v = (pp2.Point() - p).Normal();
            }
            else
            {
                object oss;
                if ((oss = Arc2d.CreatorArc(pp2.Point(), p, pp2.C)) != null)
                {
                    var a891 = (Arc2d)oss;
                    var v32455 = a891.Circle - p;
                    Vector2d ss50 = v32455.Normal();
                    v = ss50.Rotate90();
                    if (pp2.C > 0) { v = v.R(); }
                    gh = -1;
                }
                else
                {
                    v = (pp2.Point() - p).Normal();
                }
            }
            if (d > 6)
            {
                pts.Add(nodes[nodes.Length - 1].Vertex);
                if (d == 7) { DrawThreeTicks(g, p, v * gh); return; }
                if (d == 8) { DrawThreeSlashes(g, p, v * gh); return; }
                if (d == 9) { DrawTail(g, p, v * gh); } return;
            }

            Vector2d v1 = v.Rotate90();
            int h = 1;
            if (d > 3) { v1 = v1.R(); d -= 3; h = -1; }

            // As at the start, styles 2 and 3 on a straight end move the last point 70 in and use
            // it in place of the last vertex.
            p = pp2.C == 0 && d != 1 ? p + (v * 70) : p;
            switch (d)
            {
                case 1:
                    pts.Add(pp1); pts.Add(new PolyPoint(p - v1 * (150)));
                    break;
                case 2:
                    pts.Add(new PolyPoint(p - v * (0), 0.6745 * h)); pts.Add(new PolyPoint(p - v * (50) - v1 * (120))); pts.Add(new PolyPoint(p + v * (30) - v1 * (200)));
                    break;
                case 3:
                    pts.Add(new PolyPoint(p, (1) * h)); pts.Add(new PolyPoint(p - v1 * (140))); pts.Add(new PolyPoint(p + v * (70) - v1 * (140)));
                    break;
                default: pts.Add(pp1); break;
            }
        }
        /// <summary>
        /// Gives the rounded length of segment index: the arc length when C is nonzero and
        /// CreatorArc succeeds, otherwise the chord length. ReceiveInput uses it to ignore a typed
        /// length that matches the measured one.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int SegmentLength(int index)
        {
            PolyPoint pp1 = (PolyPoint)nodes[index], pp2 = (PolyPoint)nodes[index + 1];
            if (pp1.C == 0)
            {
                Vector2d v3 = pp1.Point() - pp2.Point(); return (int)Math.Round(v3.Length());
            }
            else
            {
                object oss;
                if ((oss = Arc2d.CreatorArc(pp1.Point(), pp2.Point(), pp1.C)) != null)
                {
                    var a891 = (Arc2d)oss; return (int)Math.Round(a891.Length());
                }
                else
                {
                    return (int)Math.Round((pp1.Point() - pp2.Point()).Length());
                }
            }
        }


        public Point2d Point
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { this.labelPoint = value; UpdateAnchorPoint(); }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateAnchorPoint()
        {
            // A polyline is built from the current nodes, so the anchor follows any node edits
            // made before this call.
            DbPolyline hf联 = ToDbPolyline(); anchorPoint = hf联.Lately(labelPoint);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DbPolyline ToDbPolyline()
        {
            // Only the vertices are copied. Marks and FixedLength are not part of the returned
            // polyline.
            var g用 = nodes.Select(n => n.Vertex).ToArray();
            var pl用 = new DbPolyline(g用, 1, false);
            return pl用;
        }

        /// <summary>
        /// Layout: base data, format byte 1, node count and nodes, spec, number and remark in
        /// UTF-8, label, anchor, end styles, line width, packed heights, and then each end
        /// parameter only when that end uses style 9.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            f.WriteByte(1);
            if (nodes == null || nodes.Length == 0) { f.WriteInt32(0); } else
            {
                f.WriteInt32(nodes.Length);
                for (int i = 0; i < nodes.Length; i++) { nodes[i].Write(f); }
            }
            barSpec.Write(f); f.WriteText(barNumber, Encoding.UTF8); f.WriteText(remark, Encoding.UTF8);
            f.WritePoint2d(labelPoint);
            f.WritePoint2d(anchorPoint);
            f.WriteByte(endStyles);f.WriteByte(lineWidth);
            f.WriteInt32(textHeights);
            if ((endStyles & (15)) == (0x9)) { f.WriteUInt16(startParam); }
            if ((endStyles >> 4) == (0x9)) { f.WriteUInt16(endParam); }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            // Format 0 files hold the two strings without an explicit encoding, and later formats
            // hold them in UTF-8.
            var version = f.ReadByte();
            var count = f.ReadInt32();
            if (count == 0) { nodes = null; }
            else
            {
                nodes = new Node[count];
                for (int g = 0; g < count; g++)
                {
                    nodes[g] = new Node(f);
                }
            }
            barSpec = f.ReadObject<SL_JB_ZJ>(); 
            barNumber = version < 1 ? f.ReadText() : f.ReadText(Encoding.UTF8); remark = version < 1 ? f.ReadText() : f.ReadText(Encoding.UTF8); labelPoint = f.ReadPoint2d(); anchorPoint = f.ReadPoint2d();
            endStyles = (byte)f.ReadByte(); lineWidth = (byte)f.ReadByte(); textHeights = f.ReadInt32();
            // The parameters are read only for style 9 ends, matching the condition used when
            // writing.
            if((endStyles & 15) == 0x9) { startParam = f.ReadUInt16(); }
            if ((endStyles >> 4) == 0x9) { endParam = f.ReadUInt16(); }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void GetGripPoints(List<Grip> grips)
        {
            // The label-moving grip is added only when both the number and spec heights are
            // positive.
            if (zhiJinH > 0 && nameTextH > 0) { grips.Add(new Grip(this, labelPoint.To3d(), "定位文本")); }
            Draw1(grips);
            Draw9(grips);
        }

        /// <summary>
        /// Dispatches on the grip type. A mark grip removes its mark and inserts a new one at the
        /// dropped point; if AddJeTou rejects the point, no mark is put back. A text grip reads the
        /// text under the dropped point. Other grips move the label or a node.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            if(g is hdJjsuCayYKJkw4GpBE.dnUdbbCyCgTBJU0T8mG)
            {
                hdJjsuCayYKJkw4GpBE.dnUdbbCyCgTBJU0T8mG tt = (hdJjsuCayYKJkw4GpBE.dnUdbbCyCgTBJU0T8mG)g;
                var mm = nodes[tt.Q41lLjOQr4].Marks[tt.noAlRNmOR1];
                nodes[tt.Q41lLjOQr4].RemoveMark(tt.noAlRNmOR1);
                var nnPP1 = g.Point + offset;
                this.AddJeTou(nnPP1.To2d());
            } else if(g is PsqCOoCu5TCrlpVHHuF.aF8rBRCtETjTsubwcCP)
            {
                // Only grips that belong to this entity are handled.
                if (!g.entity.Equals(this)) { return; }
                var m = PickText(g.Point + offset);
                if (m != null)
                {
                    // String-tagged grips always accept the picked text. Other grips accept it
                    // only when it reads as a number greater than 10.
                    if (g.Data is string || Text.Val(m) > 10)
                    {
                        if(g.Data is string)
                        {
                            if(((string)g.Data) == "注释规格")
                            {
                                // For the spec tag, a recognised spec replaces barSpec. Otherwise
                                // the whole text becomes the remark.
                                m = JB.Replace(m, true);
                                var hb = SL_JB_ZJ.Extract(ref m, false);
                                if(hb != null) { this.barSpec = hb.Value; } else { remark = m.Trim(); }
                            }
                            else ReceiveInput(m, g.Data);
                            Created();
                        }
                        else
                        {
                            if (ReceiveInput(m, g.Data)) { Created(); }
                        }
                    }
                }
            }
            else {
                if (g.Data is string)
                {
                    var d = (string)g.Data;
                    if (d == "定位文本") { this.Point = labelPoint + offset; return; }
                }
                else if (g.Data is int) { var d = (int)g.Data; nodes[d].Offset(offset.X, offset.Y); }
            }
        }
        /// <summary>
        /// Returns the Text of the first IText entity found at the screen point, or null when there
        /// is no document or no such entity.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string PickText(Point3d point)
        {
            if(null == Doc()) { return null; }
            SnowDraw fg = (SnowDraw)Doc();
            string gd = null;
            fg.SeleEntityFun(fg.FormPoint(point), bj => { if (gd == null && bj is IText) { gd = ((IText)bj).Text; return true; } return false; });
            return gd;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Transform(Matrax3d m)
        {
            // FixedLength and mark fractions are not touched, so fixed lengths keep their values
            // after scaling.
            for (int i = 0; i < nodes.Length; i++) { nodes[i].Transform(m); }
            labelPoint = labelPoint.Transform(m);
            anchorPoint = anchorPoint.Transform(m);
        }

        /// <summary>
        /// Applies typed text and returns whether anything changed. A string tag edits the spec,
        /// number and remark. An int is a segment index whose FixedLength is set. A Tuple of a
        /// segment and a mark index moves that mark to match a typed piece length.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool ReceiveInput(string txt, Object data)
        {
            if (data is string)
            {
                var p = (string)data; var q编 = "";
                if (p == "两点结果")
                {
                    var b = false;
                    // A leading word before the first space is taken as the number only when the
                    // current number is empty. It is applied only if a spec is also found.
                    if(barNumber == "")
                    {
                        int i = txt.IndexOf(' ');
                        if (i > 0) {
                            var q = txt.Substring(0, i).Trim();
                            if(q != barNumber) { q编 = q; b = true; } txt = txt.Substring(i + 1);
                        }
                    }
                    txt = JB.Replace(txt, true);
                    SL_JB_ZJ? s = SL_JB_ZJ.Extract(ref txt, true);
                    if (b && s != null) { barNumber = q编; }
                    // The second line of the text, trimmed, becomes the remark.
                    if(s != null) { var ss = txt.Split('\n'); var jb = (ss == null || ss.Length <= 1 ? "" : ss[1].Trim()); if(remark != jb) { remark = jb; b = true; } }
                    if (s != null && s.Value != barSpec) { this.barSpec = s.Value; b = true; } return b;
                }
                else if(p == "编号规格") { txt = txt.Trim(); if(txt != barNumber) { barNumber = txt; return true; } }
            }
            else if (data is int)
            {
                var i = (int)data;
                SLength? p = SLength.Extract(ref txt, (int)UNTI, false); var q = p == null ? SLength.ZERO : p.Value;
                var qq = nodes[i]; var b = false;
                // Zero or unreadable text clears the fixed length. Otherwise the value is stored
                // only if it differs from the rounded measured length, exceeds 10 and differs from
                // the current value. Example: a segment that measures 2500 ignores 2500 but takes
                // 2600.
                if (q == SLength.ZERO) { if (qq.FixedLength != SLength.ZERO) { qq.FixedLength = (SLength)0; b = true; } }
                else if (q != (SLength)this.SegmentLength(i) && q.Min > 10 && qq.FixedLength != q) { qq.FixedLength = q; b = true; }
                nodes[i] = qq;
                return b;
            }
            else if (data is Tuple<int, int>)
            {
                var m = (Tuple<int, int>)data;
                double o = 0;
                // The reference length o is the chord length, or FixedLength.Min when a fixed
                // length is set. Mark fractions are converted against it.
                if (nodes[m.Item1].FixedLength == SLength.ZERO) { o = ((Point2d)nodes[m.Item1 + 1] - (Point2d)nodes[m.Item1]).Length(); } else { o = nodes[m.Item1].FixedLength.Min; }
                var i = m.Item2;
                // A negative mark index means the remainder piece after the last mark. The marks
                // are reversed so that piece is measured from the far end as index 0, and then
                // reversed back.
                var isf = m.Item2 < 0; if (isf == true) { nodes[m.Item1].ReverseMarks(); i = 0; }
                SLength? p = SLength.Extract(ref txt, (int)UNTI, false); var q = p == null ? SLength.ZERO : p.Value;
                // This undoes the half widths that DrawStraightSegment adds to a piece. Example: o
                // = 3000, and typing 1000 for the first piece before a width-200 mark gives 900,
                // which is position 0.3.
                double r0921 = q.Min - nodes[m.Item1].Marks[i].HalfWidth();
                if (i > 0) { r0921 -= nodes[m.Item1].Marks[i - 1].HalfWidth(); }
                double r2421 = i == 0 ? 0 : (nodes[m.Item1].Marks[i - 1].Position) * o;
                r2421 += r0921;
                // MoveMark re-validates the moved mark and may remove it. The method returns true
                // either way.
                nodes[m.Item1].MoveMark(i, r2421 / o, o);
                if (isf == true) { nodes[m.Item1].ReverseMarks(); }
                return true;
            }
            return false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SendOut(BookOutput bk)
        {
            // Fills the header from the spec, number and remark, then lets Draw1 add every point,
            // end style and length.
            bk.Start(); bk.SLJBZJ = this.barSpec; bk.Name = this.barNumber;bk.BeiZhu = this.remark;
            Draw1(bk);
            bk.End();
        }

        /// <summary>
        /// Returns true even when SortMarks drops the new mark as too close to an end or to another
        /// mark.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool InsertMark(int index, Mark mark, double length)
        {
            Node d = nodes[index];
            if (d.Marks == null) { d.Marks = new List<Mark>(1); }
            d.Marks.Add(mark);
            d.SortMarks(length);
            return true;
        }

        /// <summary>
        /// Finds the nearest segment and point through Lately, then projects the point onto a
        /// straight segment. Example: segment (0,0)-(2000,0) with a click near (500,30) gives w4 =
        /// 500 and position 0.25. Arc segments and points within 100 of either end are rejected.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool AddJeTou(Point2d pf)
        {
            var z = this.ToDbPolyline();
            int q = 0; 
            var u = z.Lately(pf, ref q);
            PolyPoint p0 = (PolyPoint)nodes[q];
            PolyPoint p1 = (PolyPoint)nodes[q + 1];
            if (p0.C != 0) { return false; }
            var v3 = (p1.Point() - p0.Point()).Normal();
            double l = v3 * (p1.Point() - p0.Point()), w4 = v3 * (u - p0.Point());
            if (w4 < 100 || w4 > l - 100) { return false; }
            // New marks are created with kind 1 and width 0. The validation length is the measured
            // length, or FixedLength.Min when a fixed length is set.
            Mark xxx = new Mark(w4 / l, 1, 0);
            return InsertMark(q, xxx, nodes[q].FixedLength == SLength.ZERO ? l : nodes[q].FixedLength.Min);
        }
    }

    
}
