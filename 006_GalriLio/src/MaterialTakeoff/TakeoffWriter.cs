/*
 * Collects opening items and three kinds of line items, merging repeats into grouped arrays, then
 * writes them through one shared BookOutput, one record per group. AddOpening and AddLine fill the
 * lists first. WriteOutput then walks the sides Left, Right, Bottom and Top. For each side it
 * writes openings, then main, second and step lines, and each group is opened with Start and
 * closed with End. After a caller-supplied callback writes its own records, every list is cleared
 * so the same instance can gather the next batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using App.Geometry.Extensions;
using GalriLio;
using Grand;

namespace MaterialTakeoff
{
    /// <summary>
    /// 平法模型输出
    /// </summary>
    class TakeoffWriter
    {
        internal static TakeoffWriter Instance;
        /// <summary>
        /// Each inner array is one group; its first item decides the tag, side and wall that
        /// AddOpening matches against and the side WriteOpenings filters on.
        /// </summary>
        List<OpeningItem[]> openings;
        /// <summary>
        /// Line groups for AddLine kind 0 or any kind other than 1 or 2; secondLines takes kind 1
        /// and stepLines kind 2, the latter written with step labels.
        /// </summary>
        List<LineItem[]> mainLines;
        List<LineItem[]> secondLines;
        List<LineItem[]> stepLines;
        BookOutput output;
        /// <summary>
        /// Binds the writer to the output it fills and leaves all four lists empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal TakeoffWriter(BookOutput a)
        {
            openings = null;
            mainLines = new List<LineItem[]>();
            secondLines = new List<LineItem[]>();
            stepLines = new List<LineItem[]>();
            output = null;
            output = a;
            openings = new List<OpeningItem[]>();
            mainLines = new List<LineItem[]>();
            secondLines = new List<LineItem[]>();
            stepLines = new List<LineItem[]>();
        }
        /// <summary>
        /// 添加昆
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddOpening(WallSegments.WallSegment a,MenKanType b,string e,string f)
        {
            MenKanType mk = b;
            // Walls whose category equals this table entry are dropped before any grouping.
            if (a.Category == Resources.StringTable.GetString(9452)) return;
            bool p = true;
            OpeningItem n = new OpeningItem() { Side = mk, Wall = a, Tag = e, Note = f };
            // A group is reused only when its first item has the same tag and side and its wall
            // Matches the new one; the first such group ends the search, otherwise a new one-item
            // group is added.
            for (int i = 0; i < openings.Count; i++)
            {
                //规格必须相同
                if (openings[i][0].Tag != e) continue;
                //方向必须相同
                if (openings[i][0].Side != mk) continue;
                //梁对象相等，并且已经添加了
                p = !openings[i][0].Wall.Matches(a);
                if (!p)
                {
                    //查找调整位置、数量后的数据
                    List<OpeningItem> va = openings[i].Where(g => g.Side == mk).ToList();
                    //左右位置共有一个数据，则叠加数量
                    if (va.Count == 1)
                    {
                        // Wall.Thickness serves as the counter that WriteOpenings sums into the
                        // quantity, so a repeat of the same wall raises it by one instead of
                        // adding an item.
                        va[0].Wall.Thickness++;
                    }
                    else
                    {
                        // The helper takes the array by ref, so the result is stored back into the
                        // list slot.
                        OpeningItem[] group = openings[i];
                        GeometryHelpers.AppendItem(ref group, n);
                        openings[i] = group;
                    }
                    break;
                }
            }
            if(p) openings.Add(new OpeningItem[] { n });
        }
        /// <summary>
        /// 增加腿，昆
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddLine(int a,FigureLayouts.FigureModel b,int e,int f,MenKanType g,string i)
        {
            MenKanType mk = g;
            string m = i;
            // Figures with this style are ignored.
            if (b.Style == Resources.StringTable.GetString(9460)) return;
            // a selects the target list: 1 is secondLines, 2 is stepLines, anything else
            // mainLines.
            List<LineItem[]> o = mainLines;
            if (a == 1) o = secondLines;
            else if(a == 2) o = stepLines;
            bool p = true;
            LineItem s = new LineItem() { Side = mk, Segment = b, Quantity = e, Number = f, Note=m};
            // Matching needs the same Number and side in the group's first item and IsSameShape on
            // its segment.
            for (int l = 0; l < o.Count; l++)
            {
                //不同梁则跳过
                if (o[l][0].Number != f) continue;
                //规格必须相同
                if (o[l][0].Side != mk) continue;
                //梁对象相等，并且已经添加了
                p = !o[l][0].Segment.IsSameShape(b);
                if (!p)
                {
                    // Inside a matching group items are told apart by Note: a group holding one
                    // note-A item of Quantity 2 becomes Quantity 5 when the same shape arrives
                    // with note A and e = 3, while a note-B arrival finds no match and is
                    // appended, making the group two items long.
                    List<LineItem> va = o[l].Where(q => q.Side == mk && q.Note == m).ToList();
                    if (va.Count == 1)
                    {
                        va[0].Quantity = va[0].Quantity + e;
                    }
                    else
                    {
                        LineItem[] group = o[l];
                        GeometryHelpers.AppendItem(ref group, s);
                        o[l] = group;
                    }
                    break;
                }
            }
            // p is still true only when no group matched, so the item starts a new one-item group.
            if (p) o.Add(new LineItem[] { s });
        }

        /// <summary>
        /// 输出
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void WriteOutput(int a, Action<BookOutput> addJiao)
        {
            // This order fixes the record order: all left-side records first, then right, bottom
            // and top, and within a side openings before the three line lists.
            MenKanType[] mkts = new MenKanType[4] { MenKanType.Left, MenKanType.Right, MenKanType.Bottom, MenKanType.Top };
            foreach (MenKanType b in mkts)
            {
                WriteOpenings(b, a);
                WriteLines(mainLines, b, false, a);
                WriteLines(secondLines, b, false, a);
                WriteLines(stepLines, b, true, a);
            }
            //交叉节点的输出必须留到最后输出，不同模型输出必须交叉排序。
            addJiao(output);
            // Clearing after the callback makes the next batch start empty, so items from this
            // call are not written again.
            secondLines.Clear();
            stepLines.Clear();
            mainLines.Clear();
            openings.Clear();
        }
        /// <summary>
        /// 输出昆
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteOpenings(MenKanType a, int b)
        {
            MenKanType mType = a;
            List<OpeningItem[]> va = openings.Where(c => c[0].Side == mType).ToList();
            // Groups are written from the largest start Z down for top and bottom sides, and from
            // the largest start Y down for left and right.
            if (mType == MenKanType.Top || mType == MenKanType.Bottom) va.Sort((e, f) => { return f[0].Wall.StartPoint.Z.CompareTo(e[0].Wall.StartPoint.Z); });
            else va.Sort((e, f) => { return f[0].Wall.StartPoint.Y.CompareTo(e[0].Wall.StartPoint.Y); });
            foreach (OpeningItem[] c in va)
            {
                string act = "";
                int count = 0;
                //存在多个，则具有dx信息
                bool af = c.Length > 1;
                foreach (OpeningItem item in c)
                {
                    // Each item adds its side description, its count only when the group has more
                    // than one item, its note, its tag suffix and a separator; TrimEnd later
                    // strips any commas left at the end.
                    act += item.Side.GetDescription() + (af ? item.Wall.Thickness.ToString() : "") + item.Note + Resources.StringTable.GetString(9468) + item.GetTagSuffix() + Resources.StringTable.GetString(9474);
                    count += item.Wall.Thickness;
                }
                output.Start();
                output.JSL = b;
                output.BeiZhu = act.TrimEnd(',');
                WallSegments.WallSegment m = c[0].Wall;
                // Rank equal to int.MaxValue lets the start and end segments supply the end
                // labels; otherwise a positive or negative extension picks one of two labels and
                // passes its magnitude.
                bool n = m.Rank == int.MaxValue;
                //有起点延伸参数时，直接使用指定的起点延伸参数
                if (n && m.StartSegment != null) output.SetLwg(m.StartSegment.DisplayText);
                else if (m.StartExtension > 0) output.SetLwg(Resources.StringTable.GetString(9480), m.StartExtension);
                else if (m.StartExtension < 0) output.SetLwg(Resources.StringTable.GetString(9486), -m.StartExtension);
                output.SLJBZJ = new SlotJoinOptions(count, m.Category.JB, m.Category.ZJ);
                //无起点延伸参数，悬挑边
                if (!(m.Rank == int.MaxValue))
                {
                    // Otherwise the wall is split Rank before its end: for start (0,0,0), end
                    // (1000,0,0) and Rank 300, l is (-1,0,0), so lengths 300 and 700 are written
                    // with the end segment's text between them; EndSegment must be non-null here.
                    Vector3d l = (m.StartPoint - m.EndPoint).Normal();
                    output.AddLength(m.Rank);
                    output.AddJentou(m.EndSegment.DisplayText, 0);
                    output.AddLength((m.EndPoint + l * m.Rank - m.StartPoint).Length());
                }
                else output.AddLength((m.EndPoint - m.StartPoint).Length());

                if (n && m.EndSegment != null) output.SetRwg(m.EndSegment.DisplayText);
                else if (m.EndExtension > 0) output.SetRwg(Resources.StringTable.GetString(9492), m.EndExtension);
                else if (m.EndExtension < 0) output.SetRwg(Resources.StringTable.GetString(9498), -m.EndExtension);
                output.End();
            }
        }
        /// <summary>
        /// 输出肋
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteLines(List<LineItem[]> mData, MenKanType a, bool b, int e)
        {
            MenKanType mType = a;
            // An empty list writes nothing; a non-empty one still writes only groups of the
            // requested side.
            if (mData.Count == 0) return;
            List<LineItem[]> va = mData.Where(c => c[0].Side == mType).ToList();
            // Figures with more points are written first.
            va.Sort((c, d) => { return d[0].Segment.Points.Count.CompareTo(c[0].Segment.Points.Count); });
            foreach (LineItem[] c in va)
            {
                string act = "";
                int count = 0;
                bool af = c.Length > 1;
                foreach (LineItem item in c)
                {
                    act += item.Side.GetDescription() + (af ? item.Quantity.ToString() : "") + item.Note + Resources.StringTable.GetString(9504) + item.GetNumberLabel() + Resources.StringTable.GetString(9510);
                    count += item.Quantity;
                }
                FigureLayouts.FigureModel i = c[0].Segment;
                // Only the first item's figure is written; its labels are recomputed on each call,
                // with step labels for stepLines.
                if (b) i.ComputeStepLabels();
                else i.ComputeLabels();
                List<int> o = i.Lengths;
                string[] p = i.Annotations;
                output.Start();
                //设置钢筋参数
                output.JSL = e;
                output.SLJBZJ = new SlotJoinOptions(count, i.Style.JB, i.Style.ZJ);
                output.BeiZhu = act.TrimEnd(',');
                //设置梁参数
                if (o.Count != 0)
                {
                    output.SetLwg(p[0]);
                    if (p[2] != null) output.AddBH(p[2]);
                    for (int l = 0; l < o.Count; l++) output.AddLength(o[l]);
                    output.SetRwg(p[1]);
                }
                else
                {
                    // Without lengths the figure is written point by point; it needs at least
                    // three points because both end labels read two neighbouring points.
                    output.TypeString=Resources.StringTable.GetString(9516);
                    output.AddPoint(i.Points[0].X, i.Points[0].Y);
                    // The start test uses the direction from point 1 to point 2 and checks point
                    // 0; the end test uses the direction from the second-last to the third-last
                    // point and checks the last one.
                    output.AddJentou(GetHaunchSide(i.Points[1], i.Points[2], i.Points[0], true) + p[0], 0);
                    for (int l = 1; l < i.Points.Count; l++)
                    {
                        output.AddPoint(i.Points[l].X, i.Points[l].Y);
                        // Each segment length is rounded to a tenth; intermediate points get empty
                        // labels and the last point gets the end haunch label plus p[1].
                        output.AddLength(GeometryHelpers.RoundToTenth((i.Points[l] - i.Points[l - 1]).Length()));
                        if (l == i.Points.Count - 1)
                        {
                            output.AddJentou(GetHaunchSide(i.Points[l - 1], i.Points[l - 2], i.Points[l], false) + p[1], 0);
                        } else output.AddJentou("", 0);
                    }
                }
                output.End();
            }
        }
        /// <summary>
        /// 结构变截面加腋
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetHaunchSide(Point2d a,Point2d b,Point2d e,bool f)
        {
            //加腋结构方向
            Vector2d m = b - a; m = m.Normal();
            // g is m turned by 90 degrees and i is the dot product of g with the vector from a to
            // e, so its sign tells which side of line a-b the point e lies on.
            Vector2d g = m.Rotate90();
            //认为向量在c1币向量同向为正
            double i = g * (e - a);
            // A start point (f true) gets a label only on the negative side and an end point only
            // on the positive side; a point on the line or on the other side gives an empty
            // string.
            if(i > 0  && !f) return Resources.StringTable.GetString(9522);
            else if((i < 0 && f)) return Resources.StringTable.GetString(9528);
            return "";
        }
        #region ==混凝土昆类==
        /// <summary>
        /// One opening entry; its wall also carries the entry's count in Thickness.
        /// </summary>
        class OpeningItem
        {
            internal WallSegments.WallSegment Wall;
            internal MenKanType Side;
            /// <summary>
            /// 箍筋信息
            /// </summary>
            internal string Note;
            /// <summary>
            /// 腰筋信息
            /// </summary>
            internal string Tag;
            internal string GetTagSuffix()
            {
                // Only an exactly empty Tag yields no suffix; any other value follows a table
                // prefix.
                if (Tag == "") return "";
                else return Resources.StringTable.GetString(13634) + Tag;
            }
        }
        #endregion

        #region ==混凝土腿类
        /// <summary>
        /// One line entry whose Quantity AddLine accumulates and WriteLines sums per group.
        /// </summary>
        class LineItem
        {
            internal FigureLayouts.FigureModel Segment;
            internal MenKanType Side;
            internal string Note;
            internal int Quantity;
            /// <summary>
            /// 梁号
            /// </summary>
            internal int Number;
            internal string GetNumberLabel()
            {
                // A table prefix followed by the decimal Number.
                return Resources.StringTable.GetString(13640) + Number.ToString();
            }
        }
        #endregion
    }
}
