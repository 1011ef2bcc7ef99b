/*
 * Static helpers for a pillar drawing tool: creating objects from a type name, writing XML
 * attributes, turning text into integer millimetre values and numbers back into text, mirroring
 * and cloning shapes, testing points against polygons, offsetting polylines, copying folders and
 * changing property-grid attributes through reflection. The point tests work as a pair:
 * PointInPolygon hands one shared list to PointIsInside2 for each ring, which fills it with the
 * points where a horizontal ray crosses the ring's edges, and PointInPolygon then counts the
 * crossings. The only shared state is the tolerance sPrec; everything else works on its arguments.
 */
namespace PillarProject
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using System.Xml;
    using Forming;
    using PillarOper;
    using Grand;
    using Snow;

    internal static class Utilty
    {
        /// <summary>
        /// Tolerance in drawing units used by PointIsInside2 for its on-edge distance test, for
        /// skipping edges above or below the point, and for matching a hit to a segment end.
        /// IsInSegment uses a fixed margin of 3 instead.
        /// </summary>
        static double sPrec = 1;
        /// <summary>
        /// Win32 import; cmd is the show command passed straight to ShowWindow.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr window, uint cmd);
        /// <summary>
        /// Win32 import that turns input to the given window handle on or off.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool EnableWindow(IntPtr hWnd, bool bEnable);

        /// <summary>
        /// 根据字符串，生成一个推导类型的类的实例类
        /// </summary>
        /// <param name="n">泛型类的名字 比如 Snow.UserData</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object NewObjectForString(String n)
        {
            // throwOnError is false and ignoreCase is true, so a name the runtime cannot resolve
            // gives null here instead of throwing.
            var type = Type.GetType(n, false, true);
            if (type != null)
            {
                // Passing true lets a non-public parameterless constructor be used.
                return Activator.CreateInstance(type, true);
            }
            else
            {
                // Fallback that looks up the name, case-sensitively, in the assembly holding
                // Snow.SnowDraw; the result is null when that lookup also fails.
                return typeof(Snow.SnowDraw).Assembly.CreateInstance(n);
            }
        }

        /// <summary>
        /// 写入实体对象的属性
        /// </summary>
        /// <param name="node"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteAttribute(this XmlNode node, string name, object value)
        {
            // A null value writes nothing, so an existing attribute with that name stays as it is.
            if (value == null)
            {
                return;
            }
            //写入实体对象的属性
            XmlDocument xd = node.OwnerDocument;
            XmlAttribute xa = xd.CreateAttribute(name);
            // The text comes from ToString, so numbers are written in the current culture's
            // format.
            xa.Value = value.ToString();
            // SetNamedItem replaces any attribute that already has this name, so writing a name a
            // second time updates its value.
            node.Attributes.SetNamedItem(xa);
            node.Attributes.Append(xa);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string InvalidFileName(string txt)
        {
            // Null, empty or all-whitespace input gives an empty string.
            if (string.IsNullOrWhiteSpace(txt))
            {
                return "";
            }

            // Removes every character the platform forbids in file names and keeps the rest in
            // order; on Windows "a/b:c" becomes "abc".
            var cs = Path.GetInvalidFileNameChars();
            var sb = new StringBuilder();
            for (int i = 0; i < txt.Length; i++)
            {
                if (!cs.Contains(txt[i]))
                {
                    sb.Append(txt[i]);
                }
            }

            return sb.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string FormatDouble2String(this double value)
        {
            // Digits are cut off, not rounded, and the result depends on how many decimals
            // ToString produced: 1.23456 gives "1.234", 1.23 gives "1.23", 1.2 gives "1.2000" and
            // 5 gives "5.000".
            string txt = value.ToString();
            for (int i = 0; i < txt.Length; i++)
            {
                if (txt[i] == '.')
                {
                    if (txt.Length - i >= 4)
                    {
                        return txt.Substring(0, i + 4);
                    }
                    else if (txt.Length - i >= 3)
                    {
                        return txt.Substring(0, i + 3);
                    }
                    else
                    {
                        return txt + "000";
                    }
                }
            }

            // No '.' was found, for example with a whole number, so ".000" is appended.
            return txt + ".000";
        }

        /// <summary>
        /// 将字符串转换为毫米数值
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int StringToMM(string str, int minValue)
        {
            var db = Grand.Text.Val(str);
            {
                var absd = Math.Abs(db);
                // A non-zero value whose magnitude is below minValue is multiplied by 1000, and
                // anything else is cut to an int. With minValue 100, "2.5" gives 2500 and "350"
                // gives 350.
                if (absd != 0 && absd < minValue)
                {
                    return (int)(db * 1000);
                }

                return (int)db;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int StringToIntMM(string str)
        {
            // Length without a leading minus sign. str[0] throws on an empty string, so callers
            // must pass at least one character.
            int decLen = str[0] == '-' ? str.Length - 1 : str.Length;

            var db = Grand.Text.Val(str);
            if (db == 0)
            {
                return 0;
            }
            // Any text with a decimal point is scaled by 1000: "1.2" gives 1200.
            if (str.Contains('.'))
            {
                return (int)(db * 1000);
            }
            // Whole numbers with more than two characters are kept as they are ("450" gives 450).
            // Shorter ones are scaled by 1000 ("3" gives 3000, "-12" gives -12000).
            if (decLen > 2)
            {
                return (int)(db);
            }
            return (int)(db * 1000);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string DoubleToString(double len)
        {
            var str = len.ToString();
            // Zero gets a fixed text. Other values keep ToString's digits when they contain a '.'
            // ("1.5" stays "1.5"), and ".000" is appended otherwise ("12" becomes "12.000").
            if (len == 0)
            {
                return "0.000";
            }
            if (str.Contains('.'))
            {
                return str;
            }
            return str + ".000";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetStringValue(string str, FloorGridView view)
        {
            // Forwards to StringToIntMM, so the scaling rules there apply to each part.
            return StringToIntMM(str);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetIntFromString(string str, FloorGridView view)
        {
            // When the marker text is present, only the part after the last '=' is read.
            if (str.Contains("数值=") == true)
            {
                var StrValue = str.Substring(str.LastIndexOf('=') + 1);
                return StringToIntMM(StrValue);
            }
            else if (str.Contains('+'))
            {
                // Only the first two parts are summed and an empty second part counts as zero.
                // "1.2+300" gives 1200 + 300 = 1500, and "300+" gives 300.
                var sss = str.Split('+');
                int value01 = GetStringValue(sss[0], view);
                int value02 = sss[1] == "" ? 0 : GetStringValue(sss[1], view);
                return value01 + value02;
            }
            else
            {
                return GetStringValue(str, view);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void TransFormShape(this Shape sp, int tp)
        {
            MatrixF mf;
            // A tp of 1 picks the matrix with -1 in its first entry, and every other tp picks the
            // one with -1 in its fourth entry.
            if (tp == 1)
            {
                mf = new MatrixF(-1, 0, 0, 1, 0, 0);
            }
            else
            {
                mf = new MatrixF(1, 0, 0, -1, 0, 0);
            }
            // The same matrix is applied in place to lines, vertices and surrounding items, so
            // none of the three arrays may be null.
            for (int i = 0; i < sp.Lines.Length; i++)
            {
                sp.Lines[i].Transform(mf);
            }
            for (int i = 0; i < sp.Verts.Length; i++)
            {
                sp.Verts[i].Transform(mf);
            }
            for (int i = 0; i < sp.Aros.Length; i++)
            {
                sp.Aros[i].Transform(mf);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetWanGou(string str)
        {
            // Takes the digits captured in group "tt" after the fixed pattern as an int, and
            // returns -1 when the text does not match.
            var reg = new Regex(@"\d浣\w媽(?<tt>\d*)");
            if (reg.IsMatch(str))
            {
                string rr = reg.Match(str).Groups["tt"].ToString();

                return int.Parse(rr);
            }
            return -1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ChangeIntData(int it)
        {
            // Divides by 1000 and adds ".000" only when the result has no decimal point: 1500
            // gives "1.5" and 2000 gives "2.000".
            string ittt = ((double)it / 1000).ToString();
            if (ittt.Contains('.'))
            {
                return ittt;
            }
            else
            {
                return ittt + ".000";
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Shape ShapeClone(this Shape shape)
        {
            // Each array element is copied through its Clone, so changing the copy's geometry
            // leaves the source untouched. Null arrays stay null, and the scalar fields are copied
            // by assignment.
            return new Shape()
            {
                Aros = shape.Aros?.Select(p => (Arounds)p.Clone()).ToArray(),
                Lines = shape.Lines?.Select(p => (SideLines)p.Clone()).ToArray(),
                mEnd = shape.mEnd,
                mJB = shape.mJB,
                mName = shape.mName,
                mStart = shape.mStart,
                Verts = shape.Verts?.Select(p => (PillarVert)p.Clone()).ToArray()
            };
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInSegment(Point2d pt, Point2d ps, Point2d pe, Vector2d Normal)//检查点是否在线段范围内
        {
            // Projects pt onto the segment direction from ps. The point counts as inside when the
            // projection lies between -3 and the segment's own projected length plus 3.
            var tf = (pt - ps) * Normal;
            if (tf < -3 || tf > (pe - ps) * Normal + 3)
            {
                return false;
            }
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int PointInPolygon(Point2d pt, IList<Point2d[]> polys)
        {
            // Null or empty input counts as outside.
            if (polys == null || polys.Count == 0) { return -1; }
            var pts = new List<Point2d>();
            for (int p = 0; p < polys.Count; p++)
            {
                // Each ring adds its crossing points to the same pts list. Any ring reporting 0
                // means the point is on a boundary, and that ends the search.
                int pp = PointIsInside2(pt, polys[p], pts);
                if (pp == 0)
                {
                    return 0;//点在多边形上
                }
            }
            // Even-odd rule over all rings together: an odd number of crossings at or to the right
            // of pt means inside, so a ring lying inside another ring acts as a hole.
            pts = pts.Where(p => p.X >= pt.X).ToList();
            if (pts.Count % 2 != 1)
            {
                return -1;
            }
            return 1;
        }
        /// <summary>
        /// 获取如果点在多变形上返回0，在多边形内返回1，在多边形外返回-1
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="pList"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int PointIsInside2(Point2d pt, IList<Point2d> pList, List<Point2d> pts)
        {
            // Ray through pt in the X-axis direction. Its crossings with each edge are collected
            // into pts.
            Line2d dt = new Line2d(Vector2d.XAxis, pt);//射线
            for (int i = 0; i < pList.Count; i++)
            {
                // Wraps the last vertex back to the first, so the ring is closed even when its
                // first point is not repeated at the end.
                int j = i == pList.Count - 1 ? 0 : i + 1;
                Point2d ps = pList[i];
                Point2d pe = pList[j];
                Vector2d Normal = (pe - ps).Normal();
                // Perpendicular distance from pt to the edge's line, found by projecting onto the
                // edge direction rotated by 90 degrees.
                var distt = Math.Abs((pt - ps) * Normal.Rotate90());
                if (distt < sPrec)
                {
                    // A point on the edge's line is a boundary hit only inside the segment.
                    // Otherwise the edge is skipped, because the ray runs along it.
                    if (IsInSegment(pt, ps, pe, Normal)) { return 0; }
                    continue;
                }
                // Edges lying completely above or below the ray's height, with sPrec slack, cannot
                // be crossed and are skipped.
                if (ps.Y > pt.Y + sPrec && pe.Y > pt.Y + sPrec)
                {
                    continue;
                }

                if (ps.Y < pt.Y - sPrec && pe.Y < pt.Y - sPrec)
                {
                    continue;
                }

                Line2d pp = new Line2d(Normal, ps);
                var inp = dt.IntersectPoint(pp);//交点

                // t1 is the crossing's distance from ps along the edge and ts is the edge's length
                // along the same direction. Crossings outside 0..ts, with sPrec slack, are
                // dropped.
                double t1 = (inp - ps) * Normal;

                double ts = (pe - ps) * Normal;
                if (t1 < -sPrec || t1 > ts + sPrec) { continue; }//不在线段上

                // A crossing at a segment end is counted only when both ends of the edge are at or
                // above pt.Y - 1. When the ray passes through a vertex shared by two edges, this
                // decides which of them counts it, so it is not counted twice by mistake.
                if ((t1 >= -sPrec && t1 <= sPrec) || (t1 >= ts - sPrec && t1 <= ts + sPrec))
                {
                    if (ps.Y >= pt.Y - 1 && pe.Y >= pt.Y - 1)
                        pts.Add(inp);
                }
                else
                    pts.Add(inp);
            }
            // This rebinds only the local parameter, so the caller's list keeps every crossing.
            // The return value here covers this ring alone.
            pts = pts.Where(p => p.X >= pt.X).ToList();
            if (pts.Count % 2 != 1)
            {
                return -1;
            }
            return 1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int[] DealUserString(string str)
        {
            // Empty text gives null, and so does any text that matches none of the forms below.
            if (str == "") { return null; }
            if (str[0] == 'L' || str[0] == 'l')
            {
                // An 'L' prefix means one length: "L1200" gives [1200].
                int tt = (int)Grand.Text.Val(str.Substring(1));
                return new int[] { Math.Abs(tt) };
            }
            else if (str.Contains('x') || str.Contains('X') || str.Contains('*'))
            {
                // Parts split on x, X or * become absolute ints: "300x-400" gives [300, 400].
                var ss = str.Split('x', 'X', '*');
                return ss.Select(p => Math.Abs((int)Grand.Text.Val(p))).ToArray();
            }
            else if (str.Contains('+'))
            {
                // '+' separated parts are read the same way: "200+300" gives [200, 300].
                var ss = str.Split('+');
                return ss.Select(p => Math.Abs((int)Grand.Text.Val(p))).ToArray();
            }
            return null;
        }
        /// <summary>
        /// 获取舍入后的长度，大于0.3的值往上取
        /// </summary>
        /// <param name="len"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetRoundLength(double len)
        {
            // Rounds to a multiple of 10 and goes up only when the leftover is more than 0.3 of
            // ten. 1234 gives 1240, 1233 gives 1230, and -1234 gives -1230.
            double t = len / 10;
            int te = (int)t;
            if ((t - te) > 0.3)
            {
                return (te + 1) * 10;
            }
            return te * 10;
        }
        /// <summary>
        /// 获取按偏距偏移后的各段长度
        /// </summary>
        /// <param name="pts"></param>
        /// <param name="offset"></param>
        /// <param name="fCCW"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static List<double> GetOffSetLens(IList<PolyPoint> pts, double offset, bool fCCW)
        {
            // Needs at least two points. Only their positions are used, so every segment is
            // treated as straight.
            bool fVClose = false;//是否首尾相接
            Vector2d vv = pts[0] - pts[pts.Count - 1];
            // The polyline counts as closed when its first and last points are less than 1 unit
            // apart, since the squared length is below 1.
            if (vv.LengthSqrd() < 1) { fVClose = true; }
            var offs = new Vector2d[pts.Count - 1];
            for (int i = 0; i < pts.Count - 1; i++)
            {
                offs[i] = (pts[i + 1] - pts[i]).Normal();
            }

            var sOffs = new Vector2d[pts.Count];

            // Open ends are moved straight out, perpendicular to their single segment.
            sOffs[0] = offs[0].Rotate90() * offset;
            sOffs[pts.Count - 1] = offs.Last().Rotate90() * offset;

            for (int i = 1; i < pts.Count - 1; i++)
            {
                // An interior vertex moves by a vector built from the reversed incoming direction
                // and the outgoing direction, scaled by offset.
                sOffs[i] = Vector2d.OffSet(-offs[i - 1], offs[i]) * offset;
            }

            if (fVClose)//闭合的多段线
            {
                // When closed, both ends get the same corner vector, built from the last and first
                // segments, so the offset path closes again.
                sOffs[0] = sOffs[pts.Count - 1] = Vector2d.OffSet(-offs.Last(), offs[0]) * offset;
            }

            var oss = new List<Point2d>();

            for (int i = 0; i < pts.Count; i++)
            {
                // fCCW subtracts the offset vectors and otherwise they are added, which flips the
                // side the polyline moves to.
                if (fCCW)
                {
                    oss.Add(pts[i].Point() - sOffs[i]);
                }
                else
                {
                    oss.Add(pts[i].Point() + sOffs[i]);
                }
            }

            // One length for each pair of neighbouring offset points, so the list has pts.Count -
            // 1 entries.
            var hhs = new List<double>();

            for (int i = 1; i < oss.Count; i++)
            {
                hhs.Add((oss[i] - oss[i - 1]).Length());
            }

            return hhs;
        }

        /// <summary>
        /// Base type for segments that can be offset, intersected and measured. Calls that a
        /// subclass does not override throw.
        /// </summary>
        private class Edge
        {
            internal Edge() { }
            internal Edge(PolyPoint ps, PolyPoint pe)
            {
                Start = ps;
                End = pe;
            }
            internal PolyPoint Start;
            internal PolyPoint End;
            internal virtual Edge GetOffsetEdge(double off, bool fCCW) { throw new Exception(); }
            internal virtual Point2d GetInterPoint(Edge e) { throw new Exception(); }
            internal virtual double GetLength() { throw new Exception(); }
        }
        private class LineEdge : Edge
        {
            /// <summary>
            /// Direction of the line from Start to End, kept unchanged by GetOffsetEdge.
            /// </summary>
            internal Vector2d vNormal;
            internal LineEdge() { }
            internal LineEdge(PolyPoint ps, PolyPoint pe)
                : base(ps, pe)
            {
                vNormal = (pe.Point() - ps.Point()).Normal();
            }
            internal LineEdge(Point2d ps, Point2d pe, Vector2d vn)
            {
                Start = new PolyPoint(ps);
                End = new PolyPoint(pe);
                vNormal = vn;
            }

            internal override Edge GetOffsetEdge(double off, bool fCCW)
            {
                // Perpendicular to the direction; when fCCW is false it is reversed, so the edge
                // moves to the other side.
                Vector2d vvv = -vNormal.Rotate90();
                if (!fCCW) vvv = -vvv;
                //这个位置，如果顺时针旋转，要将矢量反方向
                Point2d ps = Start.Point() + vvv * off;
                Point2d pe = End.Point() + vvv * off;
                return new LineEdge(ps, pe, vNormal);
            }
            internal override Point2d GetInterPoint(Edge e)
            {
                // Treats this edge and the other edge as unbounded lines, so the result may lie
                // outside both segments.
                Line2d v1 = new Line2d(Start.Point(), vNormal);
                Line2d v2;
                Point2d pt = new Point2d();
                if (e is LineEdge)
                {
                    v2 = new Line2d(e.Start.Point(), ((LineEdge)e).vNormal);
                    // Directions that are nearly parallel have no useful crossing, so the other
                    // edge's start point is returned instead.
                    if (Math.Abs(vNormal * v2.Vector) > 0.999)//如果两根直线平行,返回第一个点
                    {
                        return ((LineEdge)e).Start.Point();
                    }
                    pt = v1.IntersectPoint(v2);
                }
                else if (e is ArcEdge)
                {
                    Arc2d arc = ((ArcEdge)e).mArc;
                    // Intersects with the arc's full circle, not just the arc.
                    Circle2d ccl = new Circle2d(arc.Circle, arc.Radius);
                    var pts = ccl.IntersectPoint(v1);
                    if (pts.Length == 1) { pt = pts[0]; }
                    else if (pts.Length == 2)
                    {
                        Vector2d vppt = e.Start.Point() - ccl.Circle;//圆心到圆锥起点向量
                        Vector2d vppt1 = pts[0] - ccl.Circle;//圆心到交点1的向量
                        Vector2d vppt2 = pts[1] - ccl.Circle;//圆心到交点2的向量
                        // With two hits, the one whose direction from the centre best matches the
                        // other arc's start point is kept. With no hit, the default Point2d is
                        // returned.
                        if (vppt1 * vppt > vppt2 * vppt)
                        {
                            pt = pts[0];
                        }
                        else
                        {
                            pt = pts[1];
                        }
                    }

                }
                return pt;
            }

            internal override double GetLength()
            {
                // Length measured along the stored direction, so the edge keeps its length after
                // offsetting.
                return Math.Abs((Start - End) * vNormal);
            }
        }
        private class ArcEdge : Edge
        {
            internal Arc2d mArc;
            internal ArcEdge(PolyPoint ps, PolyPoint pe)
                : base(ps, pe)
            {
                // The arc comes from the two ends and the start point's C value. If no arc can be
                // built, mArc keeps its default value.
                Arc2d? arc = Arc2d.CreatorArc(ps.Point(), pe.Point(), ps.C);
                if (arc.HasValue)
                {
                    mArc = arc.Value;
                }
            }
            internal ArcEdge(Point2d ps, Point2d pe, Arc2d arc)
            {
                Start = new PolyPoint(ps);
                End = new PolyPoint(pe);
                mArc = arc;
            }

            internal override Edge GetOffsetEdge(double off, bool fCCW)
            {
                Point2d pt = mArc.Circle;
                // The radius grows by off whatever fCCW is, and the ends are scaled out from the
                // centre. With radius 100 and off 10, each end moves to 110/100 of its distance
                // from the centre.
                double dd = mArc.Radius + off;
                Arc2d arc = new Arc2d(pt, mArc.StartAngle, mArc.EndAngle, dd);
                Point2d ppsss = pt + (Start.Point() - pt) * dd / mArc.Radius;
                Point2d ppeee = pt + (End.Point() - pt) * dd / mArc.Radius;
                return new ArcEdge(ppsss, ppeee, arc);
            }
            internal override Point2d GetInterPoint(Edge e)
            {
                Arc2d arc1 = mArc;
                Circle2d ccl = new Circle2d(arc1.Circle, arc1.Radius);
                Point2d[] pps = new Point2d[2];
                // With a line, the arc's full circle is intersected with the line. With another
                // arc, the two arcs are intersected directly. A single hit is returned as it is.
                if (e is LineEdge)
                {
                    var lle = (LineEdge)e;
                    Line2d v2 = new Line2d(e.Start.Point(), lle.vNormal);
                    pps = ccl.IntersectPoint(v2);
                    if (pps.Length == 1)
                    {
                        return pps[0];
                    }
                }
                else if (e is ArcEdge)
                {
                    var ee = ((ArcEdge)e).mArc;
                    pps = arc1.IntersectPoint(ee);
                    if (pps == null) { return new Point2d(); }
                    if (pps.Length == 1)
                    {
                        return pps[0];
                    }
                }
                // No usable hit gives the default Point2d.
                if (pps.Length < 2) { return new Point2d(); }
                // With two hits, the one whose direction from the centre best matches this arc's
                // end point is returned.
                Vector2d vppt = End.Point() - ccl.Circle;//圆心到圆锥起点向量
                Vector2d vppt1 = pps[0] - ccl.Circle;//圆心到交点1的向量
                Vector2d vppt2 = pps[1] - ccl.Circle;//圆心到交点2的向量
                if (vppt1 * vppt > vppt2 * vppt)
                {
                    return pps[0];
                }
                else
                {
                    return pps[1];
                }
            }

            internal override double GetLength()
            {
                return mArc.Length();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Point2d? GetInterPoint(Point2d ps, Point2d pe, Point2d p1, Point2d p2)
        {
            // Treats ps–pe as an unbounded line and p1–p2 as a segment. If dd1 and dd2 share a
            // sign, p1 and p2 lie on the same side of the line and null is returned.
            var vv1 = (pe - ps).Normal();
            var vv2 = p1 - ps;
            var vv3 = p2 - ps;
            var dd1 = vv1 % vv2;
            var dd2 = vv1 % vv3;
            var arkk = dd1 * dd2;
            if (arkk > 0) { return null; }
            var vv4 = vv1.Rotate90();
            var dd3 = vv2 * vv4;
            var dd4 = vv3 * vv4;
            // Interpolates along p1–p2 by the ratio of the two points' signed distances from the
            // line, so the point may lie beyond ps or pe.
            return p1 + (p2 - p1) * (dd3 / (dd3 - dd4));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int DoubleToInt(double dt)
        {
            // Rounds away from zero only when the fraction is at least 0.7: 2.7 gives 3, 2.6 gives
            // 2 and -2.7 gives -3.
            if (dt > 0) { return (int)(dt + 0.3); }
            return (int)(dt - 0.3);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CopyDirectory(string sourcePath, string destPath, bool overwrite)
        {
            // CreateDirectory creates the source folder if it is missing and returns its info, so
            // a missing source copies nothing and does not throw.
            DirectoryInfo dir = Directory.CreateDirectory(sourcePath);
            FileInfo[] fileInfo = dir.GetFiles();
            Directory.CreateDirectory(destPath);
            for (int i = 0; i < fileInfo.Length; i++)
            {
                // Paths are joined with a backslash. Files already at the target are overwritten.
                string paths = destPath + "\\" + fileInfo[i].Name;
                try
                {
                    fileInfo[i].CopyTo(paths, true);
                }
                catch (System.Exception)
                {
                    // A failed copy is skipped quietly. The remaining files and all subfolders
                    // are still copied.
                    continue;
                }
            }
            DirectoryInfo[] dirInfo = dir.GetDirectories();
            for (int i = 0; i < dirInfo.Length; i++)
            {
                string sourceDir = dirInfo[i].FullName;
                string paths = destPath + "\\" + dirInfo[i].Name;
                // Recurses into each subfolder, so the whole tree is copied, one level at a time.
                CopyDirectory(sourceDir, paths, true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetReadOnly(Object container, string name, bool value)
        {
            try
            {
                // Looks up the named property on the container's type, reads its ReadOnlyAttribute
                // and sets a non-public instance field of that attribute through reflection. Any
                // failure, such as an unknown name or a missing attribute or field, is ignored.
                PropertyDescriptor pd = TypeDescriptor.GetProperties(container.GetType())[name];
                ReadOnlyAttribute a = (ReadOnlyAttribute)pd.Attributes[typeof(ReadOnlyAttribute)];
                FieldInfo f = a.GetType().GetField("已遵飺鸵", BindingFlags.NonPublic | BindingFlags.Instance);
                f.SetValue(a, value);
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetVisual(Object container, string name, bool value)
        {
            try
            {
                // Same steps as SetReadOnly but on BrowsableAttribute, which controls whether the
                // property grid shows the property. Failures are ignored here too.
                PropertyDescriptor pd = TypeDescriptor.GetProperties(container.GetType())[name];
                BrowsableAttribute a = (BrowsableAttribute)pd.Attributes[typeof(BrowsableAttribute)];
                FieldInfo f = a.GetType().GetField("遤蛼阥", BindingFlags.Instance | BindingFlags.NonPublic);
                f.SetValue(a, value);
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Point2d> GetOffsetPoints(IList<Point2d> pts, double offset)
        {
            // Fewer than two points are returned as a copy, unchanged.
            if (pts.Count < 2) { return pts.ToList(); }
            Vector2d[] vArr = new Vector2d[pts.Count];
            var offs = new Vector2d[pts.Count - 1];
            for (int i = 0; i < offs.Length; i++)
            {
                offs[i] = (pts[i + 1] - pts[i]).Normal();
            }
            vArr[0] = offs[0].Rotate90() * offset;
            vArr[vArr.Length - 1] = offs[offs.Length - 1].Rotate90() * offset;
            for (int i = 1; i < vArr.Length - 1; i++)
            {
                // Nearly straight runs, where the dot product is above 0.999, use a plain
                // perpendicular offset instead of the corner vector.
                if (offs[i - 1] * offs[i] > 0.999)
                {
                    vArr[i] = offs[i].Rotate90() * offset;
                    continue;
                }
                vArr[i] = Vector2d.OffSet(-offs[i - 1], offs[i]) * offset;
            }
            for (int i = 0; i < pts.Count; i++)
            {
                // The input list is changed in place, and a new list with the moved points is
                // returned.
                pts[i] = pts[i] + vArr[i];
            }
            return pts.ToList();
        }
    }
}
