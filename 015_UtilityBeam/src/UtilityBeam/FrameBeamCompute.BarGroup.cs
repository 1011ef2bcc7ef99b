/*
 * Groups beam bars into lists and looks up groups and bars. A BarGroup is seeded by CreateGroup
 * from one bar, which fixes its Index, LeftSide and RightSide. The TryAdd methods then admit more
 * bars by comparing them with those fields or with the group's first bar, and the static finders
 * pick a group from a list by its first bar's anchor, kind, frame index or Z. BeamBar members join
 * two bars end to end, shift a copy in Z, pick the outermost open bars of a frame, test whether a
 * point lies near a bar's end, and format a bar as text. Many members read a group's first bar,
 * and the nearest-value finders sort their input in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Snowe;

using Grand;

namespace UtilityBeam
{
    public partial class FrameBeamCompute : BeamComputeBase
    {

        private partial class BarGroup : List<BeamBar>
        {
            /// <summary>
            /// True only when LeftSide and RightSide both hold one particular BeamSide value each.
            /// </summary>
            public bool IsComplete()
            {
                return LeftSide == BeamSide.EE4YTPuSeN && RightSide == BeamSide.MC4YmftEW7;
            }

            /// <summary>
            /// Set from the seed bar's FrameIndex in CreateGroup; TryAddSameIndex compares new bars
            /// against it.
            /// </summary>
            public int Index;
            /// <summary>
            /// LeftSide holds the seed bar's EndLayer, not a left side, so the TryAdd methods
            /// compare it with EndLayer.
            /// </summary>
            public BeamSide LeftSide, RightSide;



            /// <summary>
            /// List.Sort is not stable, so bars with the same IsClosed value may change their
            /// relative order.
            /// </summary>
            internal void SortByPosition()
            {


                if (this.Count < 2) return;
                this.Sort(delegate(BeamBar a, BeamBar b)
                {

                    // Yields only 0, 1 or -1. A closed bar goes after an open bar; bars that are
                    // both open or both closed compare equal.
                    return a.IsClosed.CompareTo(b.IsClosed);


                });
            }

            /// <summary>
            /// Reads this[0], so the group must already hold a bar; an empty group throws instead
            /// of returning false.
            /// </summary>
            protected bool TryAddMatching(BeamBar a)
            {
                // The bar joins only if all four checks pass: same anchor and LeftIndex as the
                // first bar, and the same end layer and right side as the group.
                if (!(a.Anchor == this[0].Anchor)) return false;

                if (!(this.LeftSide == a.EndLayer)) return false;
                if (!(this.RightSide == a.RightSide)) return false;
                if (!(this[0].LeftIndex == a.LeftIndex)) return false;
                this.Add(a);

                return true;
            }

            /// <summary>
            /// Looser than TryAddMatching: only the first bar's anchor must match.
            /// </summary>
            protected bool TryAddSameAnchor(BeamBar a)
            {
                if (!(a.Anchor == this[0].Anchor)) return false;
                this.Add(a);
                return true;
            }

            /// <summary>
            /// Matches on the parent and child node levels of the first bar instead of the anchor,
            /// plus the group's sides.
            /// </summary>
            protected bool TryAddSameStartEnd(BeamBar a)
            {
                if (!(this[0].ParentNode.Level == a.ParentNode.Level)) return false;
                if (!(this[0].ChildNode.Level == a.ChildNode.Level)) return false;

                if (!(this.LeftSide == a.EndLayer)) return false;
                if (!(this.RightSide == a.RightSide)) return false;
                this.Add(a);
                return true;

            }

            /// <summary>
            /// Does not touch this[0], so this is the only TryAdd that works on an empty group.
            /// </summary>
            protected bool TryAddSameIndex(BeamBar a)
            {

                if (!(this.Index == a.FrameIndex)) return false;
                this.Add(a);
                return true;
            }



            //==========
            //[静态] 2016年12月30日 星期五 10:41:11
            //根据ID查找对应的System.Collections.Generic.List<BeamBar>
            //==========
            public static BarGroup FindGroup(List<BarGroup> data, int a, JB_ZJ b, Byte c)
            {
                // Returns the first group in list order whose first bar matches all three keys;
                // empty groups are skipped, not treated as a miss.
                if (data == null || data.Count == 0) return null;
                foreach (var item in data)
                {
                    if (item.Count == 0) continue;
                    if (item[0].Anchor != b) continue;
                    if (!(item[0].Kind == c)) continue;
                    if (item[0].FrameIndex == a) return item;


                }
                return null;
            }

            //==========
            //[静态] 2016年12月29日 星期四 13:13:35
            //==========
            internal static BarGroup FindByAnchor(List<BarGroup> data, JB_ZJ a)
            {
                // First match in list order wins, even if later groups share the anchor.
                if (data == null || data.Count == 0) return null;
                foreach (var item in data)
                {
                    if (item.Count == 0) continue;
                    if (item[0].Anchor == a) return item;


                }
                return null;
            }

            //==========
            //[静态] 2016年12月23日 星期五 9:28:25
            //返回柱子两侧的梁构建
            //==========
            internal static BarGroup[] FindPair(List<BarGroup> data, JB_ZJ a, int b)
            {
                // Always returns a two-slot array; slots stay null when nothing fits, including
                // for a null or empty list.
                BarGroup[] elements = new BarGroup[2];
                if (data == null || data.Count == 0) return elements;
                foreach (BarGroup item in data)
                {
                    if (item.Count == 0) continue;
                    // Slot 0 takes the first group whose first bar has LeftIndex b or anchor a,
                    // whichever test a group meets first.
                    if (elements[0] == null && item[0].LeftIndex == b)
                        elements[0] = item;
                    if (item[0].Anchor == a && elements[0] == null)
                        elements[0] = item;

                    // Slot 1 keeps the group with the largest Anchor.ZJ; with ZJ values 3, 5, 5
                    // the first 5 wins because the test is strictly less-than. It may be the same
                    // group as slot 0.
                    if (elements[1] == null || elements[1][0].Anchor.ZJ < item[0].Anchor.ZJ)
                        elements[1] = item;
                }
                return elements;
            }

            //==========
            //[静态] 2016年12月27日 星期二 14:51:06
            //返回距离输入Z坐标最近的Frame元素
            //==========
            public static BeamBar FindNearestPoint(BarGroup a, double b, int c)
            {

                if (a == null || a.Count == 0) return null;



                // Reorders the caller's group by distance of each bar's first point from b, so
                // each bar needs at least one point.
                a.Sort((s, e) => Math.Abs(s.Points[0].Z - b).CompareTo(Math.Abs(e.Points[0].Z - b)));
                // The limit is inclusive: for b = 100 and c = 10, a bar at Z 95 (distance 5) is
                // returned and one at Z 120 alone gives null.
                if (Math.Abs(a[0].Points[0].Z - b) > c)
                    return null;
                return a[0];
            }

            public static BarGroup FindNearestGroup(List<BarGroup> data, double a, int b)
            {

                if (data == null || data.Count == 0) return null;



                // Sorts the caller's list in place and reads s[0], so every group must be
                // non-empty here.
                data.Sort((s, e) => Math.Abs(s[0].FirstZ() - a).CompareTo(Math.Abs(e[0].FirstZ() - a)));
                if (Math.Abs(data[0][0].FirstZ() - a) > b)
                    return null;
                return data[0];
            }

            /// <summary>
            /// The group's sides and Index come from this first bar, and later TryAdd calls measure
            /// against them.
            /// </summary>
            private static BarGroup CreateGroup(BeamBar a)
            {
                BarGroup group = new BarGroup();
                group.LeftSide = a.EndLayer;
                group.RightSide = a.RightSide;
                group.Index = a.FrameIndex;
                group.Add(a);
                return group;
            }






        }

        private partial class BeamBar
        {

            /// <summary>
            /// Keeps this bar's start and takes the other bar's end: its points are added, then the
            /// end fields are copied.
            /// </summary>
            internal void MergeFrom(BeamBar a)
            {
                int ssx = Points[0].X;
                this.Points.AddRange(a.Points);
                // The ordering key is each point's 2D offset from Points[0] multiplied by
                // Vector2d.XAxis.
                this.Points.Sort((p, q) =>
                {
                    return ((p - Points[0]).To2d() * Vector2d.XAxis)
                    .CompareTo((q - Points[0]).To2d() * Vector2d.XAxis);
                });
                // Drops points whose X is below this bar's first X before the merge; with ssx = 0,
                // a merged point at X -5 is removed.
                this.Points.RemoveAll(F => F.X < ssx);
                // These five fields describe the bar's end, so they follow the bar that was
                // appended.
                MidIndex = a.MidIndex;
                EndFlag = a.EndFlag;
                EndLayer = a.EndLayer;
                ChildNode = a.ChildNode;
                EndHook = a.EndHook;



            }





            //==========
            //[] 2016年5月21日 星期六 20:58:39
            //输出给用户看
            //==========
            public override string ToString()
            {
                // One line per point, then a summary line; only Points is null-checked, not Anchor
                // or the nodes.
                StringBuilder stringBuilder = new StringBuilder();
                if (Points != null)
                {
                    this.Points.ForEach(F => stringBuilder.AppendLine(F.ToString()));

                }
                stringBuilder.AppendLine(Anchor.ToString() +
                    "层间" + FrameIndex.ToString() + "-梁" +
                ParentNode.Remark + "-交" +
                ParentNode.Level.ToString() + "-梁" + RightSide.ToString() +
                StringResources.StringTable.GetString2(86038) +
                ChildNode.Remark + "-交" + ChildNode.Level.ToString() + "·" +
                EndLayer.ToString());

                return stringBuilder.ToString();
            }

            //==========
            //[静态]  20171031
            //用最外侧的柱交汇判断哪根是一个构件
            //==========
            static internal List<BeamBar> SelectFrame(List<BeamBar> Data, int a)
            {
                // Null for empty input, for no open bars with FrameIndex a, or if filtering leaves
                // nothing.
                if (Data == null || Data.Count == 0) return null;
                List<BeamBar> candidates = Data.Where(F =>
                        !F.IsClosed && F.FrameIndex == a
                        )
                        .ToList();
                if (candidates.Count == 0) return null;

                int pNum = -1;

                // First keep the bars with the lowest parent level.
                pNum = (from F in candidates select F.ParentNode.Level).Min();
                candidates.RemoveAll(F => F.ParentNode.Level != pNum);

                pNum = -1;
                // Among those, keep the highest child level; for (parent, child) levels (1,3),
                // (1,4), (2,5) only (1,4) remains.
                pNum = (from F in candidates select F.ChildNode.Level).Max();
                candidates.RemoveAll(F => F.ChildNode.Level != pNum);



                return candidates.Count == 0 ? null : candidates;

            }


            //==========
            //[]  20171031
            //变更一个层为另一个临时的层
            //==========
            internal BeamBar Shifted(int a)
            {
                // The copy gets a new point list, so changing its points leaves this bar's list
                // unchanged.
                BeamBar copy = new BeamBar(Anchor, FrameIndex, ParentNode,
                    RightSide, ChildNode, EndLayer);
                copy.Kind = Kind;
                copy.EndFlag = EndFlag;
                copy.Points = Points.ToList();
                // Only the first two points move by a, so the bar needs at least two points;
                // MidIndex and EndHook are not copied here.
                GangJinPoint point = copy.Points[0];
                point.Z += a;
                copy.Points[0] = point;

                point = copy.Points[1];
                point.Z += a;
                copy.Points[1] = point;
                copy.IsCut = IsCut;
                copy.IsClosed2 = IsClosed2;
                return copy;
            }

            //==========
            //[] 2017年7月26日 星期三 11:51:25
            //计算垂直线的距离
            //==========
            internal Boolean IsWithinBand(GangJinPoint a, int b, int c)
            {
                // A point more than b away in Z from the bar's end is rejected; with LastZ 300 and
                // b 50, Z 320 passes and Z 360 fails.
                if (Math.Abs(LastZ() - a.Z) > b) return false;

                double max = LastY();
                double min = LastY();

                //我们要找到这里的最大和最小的值做交集运输
                //同时判断这根线是不是平行线

                if (a.Y - Points[0].Y == 0) return true;

                // Past the early return for a point level with the first point, a.Y must lie
                // strictly within c of LastY; with LastY 0 and c 20, Y 15 passes and Y 20 fails.
                if (a.Y >= max + c || a.Y <= max - c) return false;
                // Widens the range from LastY to the Y values of the points from index 1 on.
                for (int i = 1; i < Points.Count; i++)
                {
                    if (Points[i].Y > max) max = Points[i].Y;
                    else if (Points[i].Y < min) min = Points[i].Y;
                }

                // Both bounds are strict, and the band is the scanned Y range widened by c on each
                // side.
                return a.Y < max + c && a.Y > min - c;



            }

        }
    }

}
