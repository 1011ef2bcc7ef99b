using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Tool;

namespace CADDraw.Shape
{
    /// <summary>One bar line of a slab run found by scanning (DiJin.BuGangJinWangGe), with its row direction (0 X, 1 Y).</summary>
    public class GJLine
    {
        public LineSegment2d Gg;
        public int Dir;

        public GJLine(LineSegment2d gg, int dir)
        {
            Gg = gg;
            Dir = dir;
        }

        /// <summary>A drawn line taken as a bar line (LineToGJ): its row direction is the axis it runs closer to.</summary>
        public GJLine(Autodesk.AutoCAD.DatabaseServices.Line line)
            : this(new LineSegment2d(Tools.ToPoint2d(line.StartPoint), Tools.ToPoint2d(line.EndPoint)), 0)
        {
            Dir = Tools.IsX(Gg, 0) ? 0 : 1;
        }

        /// <summary>The line's direction in whole degrees, 0 to 179: parallel lines share it, whichever way they were drawn.</summary>
        public int kcLine => ((int)Math.Round(Gg.Direction.Angle * 180 / Math.PI) % 180 + 180) % 180;

        /// <summary>
        /// The bars of the lines from this one on, in scan order: neighbouring lines of the same
        /// length (within 10) and at most gap apart make one bar with their count and their layout
        /// range; each bar takes the run data of props (without them, LineToGJ's, the current
        /// settings it is made with). The layout name is not read.
        /// </summary>
        public List<SteelShape> ToSteelShapes(List<GJLine> lines, string layout, BanJin props, double gap)
        {
            var result = new List<SteelShape>();
            int start = Math.Max(0, lines.IndexOf(this));
            for (int i = start; i < lines.Count;)
            {
                int j = i + 1;
                while (j < lines.Count && Math.Abs(lines[j].Gg.Length - lines[i].Gg.Length) <= 10
                    && (lines[j].Gg.MidPoint - lines[j - 1].Gg.MidPoint).Length <= gap)
                    j++;
                var st = new SteelShape(Tools.ToPoint3d(lines[i].Gg.StartPoint), Tools.ToPoint3d(lines[i].Gg.EndPoint));
                if (props != null)
                    st.SetPrpperties(props);
                st.SL = j - i;
                st.Bjfw_s = Tools.ToPoint3d(lines[i].Gg.MidPoint);
                st.Bjfw_e = Tools.ToPoint3d(lines[j - 1].Gg.MidPoint);
                result.Add(st);
                i = j;
            }
            return result;
        }

        /// <summary>
        /// One end text for bars merged into one (HeBing_FB): the end they share, or else the end of the longer bar,
        /// which is the first when longerFirst (the merged length label then lists the lengths the other way round).
        /// </summary>
        public static string MergeBD(string first, string last, bool longerFirst) => first == last || longerFirst ? first : last;
    }
}
