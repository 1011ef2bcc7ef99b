/*
 * Provides 2D/3D conversions for AutoCAD geometry and PartSpec, a value holding a joint kind, one
 * or two bar diameters and a repeat count. PartSpec is read from text through a single regex in
 * Extract. The string constructor and the implicit conversion from string both go through Extract,
 * and ToString and ToSymbolString write the value back out. The indexer alternates between the two
 * diameters so callers can step through bars in turn.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Control;
using CADDraw.Tool;
using Microsoft.CSharp;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace CADDraw.Bases
{
    /// <summary>
    /// Conversions to 2D drop Z and conversions to 3D set Z to 0, so a 3D round trip loses
    /// elevation. GetMuVector2d turns (1, 0) into (0, 1). Cross of (1, 0) with (0, 1) is 1: it is
    /// positive when b lies counterclockwise of a, negative when clockwise, and 0 when the vectors
    /// are parallel.
    /// </summary>
    public static class Extend
    {
        /// <summary>
        /// Vector3d 转 Vector2d
        /// </summary>
        static internal Vector2d ToVector2d(this Vector3d v) => new Vector2d(v.X, v.Y);
        /// <summary>
        /// Vector2d转 Vector3d
        /// </summary>
        static internal Vector3d ToVector3d(this Vector2d v) => new Vector3d(v.X, v.Y, 0);
        /// <summary>
        /// 将Point3d 转化为Point2d
        /// </summary>
        static internal Point2d ToPoint2d(this Point3d pt) => new Point2d(pt.X, pt.Y);
        /// <summary>
        /// 将Point2d 转化为 Point3d
        /// </summary>
        static internal Point3d ToPoint3d(this Point2d pt) => new Point3d(pt.X, pt.Y, 0);
        /// <summary>
        /// 获取 Vector2d正交的向量 逆时针90度
        /// </summary>
        static internal Vector2d GetMuVector2d(this Vector2d v) => new Vector2d(-v.Y, v.X);
        /// <summary>
        /// 相当于 矩阵[v a; v b]
        /// </summary>
        static internal double Cross(this Vector2d a, Vector2d b) => a.X * b.Y - a.Y * b.X;
        /// <summary>
        /// extent3d  to 2d
        /// </summary>
        static internal Extents2d ToExtents2d(this Extents3d v) => new Extents2d(v.MinPoint.ToPoint2d(), v.MaxPoint.ToPoint2d());

    }

    public struct PartSpec
    {
        public JointKind Head;
        internal BarDiameter First;
        internal BarDiameter Second;
        internal ushort Multiplicity;
        /// <summary>
        /// 0表示未知 范围在[1---1000]
        /// </summary>
        public int Repeats
        {
            get { return Multiplicity; }
            set
            {
                // The sign is dropped and the value capped: -5 stores 5, 2500 stores 1000, and 0
                // stays 0.
                if (value < 0)
                {
                    value = -value;
                }
                if (value > 1000)
                {
                    value = 1000;
                }
                Multiplicity = (ushort)value;
            }
        }
        /// <summary>
        /// Every field is assigned before Repeats runs, because a struct constructor must finish
        /// that before calling a member. The count is therefore clamped like any later assignment.
        /// </summary>
        public PartSpec(JointKind jb, BarDiameter zj, int jj)
        {
            this.Head = jb;
            this.First = zj;
            this.Second = (BarDiameter)0;
            this.Multiplicity = 0;
            this.Repeats = jj;
        }
        public PartSpec(string txt)
        {
            // Zeroing first means text with no match leaves an all-zero spec, which ToString
            // renders as an empty string.
            this.Head = (JointKind)0;
            this.First = (BarDiameter)0;
            this.Second = (BarDiameter)0;
            this.Multiplicity = 0;
            // del is left false, so only the local copy of txt is involved and nothing is trimmed.
            var r = PartSpec.Extract(ref txt);
            if (r != null)
            {
                this.Head = ((PartSpec)r).Head;
                this.First = ((PartSpec)r).First;
                this.Second = ((PartSpec)r).Second;
                this.Multiplicity = ((PartSpec)r).Multiplicity;
            }
        }

        public BarDiameter FirstValue => First;
        public BarDiameter SecondValue
        {
            get
            {
                // With no second diameter the first stands in, so callers need not check for 0.
                return (this.Second == 0 ? this.First : this.Second);
            }
        }

        /// <summary>
        /// True only when a second diameter is set and differs from the first, so A12±12 counts as
        /// single.
        /// </summary>
        public bool IsTwo => this.Second == 0 ? false : !(this.First == this.Second);

        public TextScale this[int i]
        {
            get
            {
                // Negative indexes are folded to positive. Even indexes then give the first
                // diameter and odd ones the second: 0, 2 and -4 give First, while 1, 3 and -5 give
                // SecondValue.
                if (i < 0)
                {
                    i = -i;
                }
                if (i == 0)
                {
                    return new TextScale(this.Head, FirstValue);
                }
                else if (i == 1)
                {
                    return new TextScale(this.Head, SecondValue);
                }
                else
                {
                    return i % 2 == 0 ? new TextScale(this.Head, FirstValue) : new TextScale(this.Head, SecondValue);
                }
            }
        }
        /// <summary>The "JBA_12±14#3#MM" form, or the form ToString writes ("A12±14#3"), which the shapes keep in XData.</summary>
        private static System.Text.RegularExpressions.Regex regex
            = new System.Text.RegularExpressions.Regex(@"(JB)?(?<jb>[A-Z])_?(?<zj>[0-9]+(\.[0-9]+)?)±?(?<zj2>[0-9]+(\.[0-9]+)?)?#(?<jj>[0-9]+)(#MM)?");
        /// <summary>
        /// 抽取 修改txt删除相应的部分
        /// </summary>
        public static PartSpec? Extract(ref string txt, bool del = false)
        {
            // Null or empty input returns null before the regex runs.
            if (string.IsNullOrEmpty(txt))
            {
                return null;
            }
            if (regex.IsMatch(txt))
            {
                // Only the first match is used, and with del only that first occurrence is
                // removed.
                var m = regex.Match(txt);
                JointKind jb = (JointKind)m.Groups["jb"].Value;

                if (!(m.Groups["jb2"].Value == ""))
                {
                    JointKind jb2 = (JointKind)m.Groups["jb2"].Value;
                    if (jb != jb2)//两个JB不同 不规范截线
                    {
                        return null;
                    }
                }
                BarDiameter zj = (BarDiameter)float.Parse(m.Groups["zj"].Value);
                int jj = int.Parse(m.Groups["jj"].Value);
                // With del the caller's string loses the matched text, e.g. "x A12#3 y" becomes "x
                // y".
                if (del)
                {
                    txt = regex.Replace(txt, "", 1);
                }
                // The count goes through Repeats here, so 5000 is stored as 1000.
                var zjjjjb = new PartSpec(jb, zj, jj);
                // The optional ± diameter is set after construction, because the constructor
                // resets Second to 0.
                if (m.Groups["zj2"].Value != "")
                {
                    zjjjjb.Second = (BarDiameter)float.Parse(m.Groups["zj2"].Value);
                }
                return zjjjjb;
            }
            else
            {
                return null;
            }
        }
        public override string ToString()
        {
            // An unset first diameter or count leaves nothing to write, so an empty string is
            // returned.
            if (this.First == 0 || this.Multiplicity == 0)
            {
                return "";
            }
            return this.Head.ToString() + this.First.ToString() + (this.Second == 0 ? "" : $"±{this.Second}") + $"#{this.Multiplicity}";
        }

        public string ToSymbolString()
        {
            if (this.First == 0 || this.Multiplicity == 0)
            {
                return "";
            }
            // Same layout as ToString, except that the head text passes through Tools.ToSymbol.
            return Tools.ToSymbol(this.Head.ToString()) + this.First.ToString() + (this.Second == 0 ? "" : $"±{this.Second.ToString()}") + $"#{this.Multiplicity}";
        }

        /// <summary>
        /// Any string converts; text without a match gives an all-zero spec.
        /// </summary>
        public static implicit operator PartSpec(string txt) => new PartSpec(txt);
        /// <summary>
        /// Only the head and the first diameter carry over; Second and the count are dropped.
        /// </summary>
        public static explicit operator TextScale(PartSpec j) => new TextScale(j.Head, j.First);

        public static bool operator ==(PartSpec z1, PartSpec z2) => z1.Head == z2.Head && z1.First == z2.First
            && z1.Second == z2.Second && z1.Multiplicity == z2.Multiplicity;
        public static bool operator !=(PartSpec z1, PartSpec z2) => z1.Head != z2.Head || z1.First != z2.First
            || z1.Second != z2.Second || z1.Multiplicity != z2.Multiplicity;
        /// <summary>
        /// A boxed PartSpec compares field by field, and any other type is unequal.
        /// </summary>
        public override bool Equals(object obj) => obj is PartSpec ? (PartSpec)obj == this : false;
        
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
