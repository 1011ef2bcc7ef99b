/*
 * Collects CAD entities into typed lists, recognises tendon markers among them, and snaps those
 * markers onto boundary lines so that each carries a final position and a label. Add is called
 * once per entity first. Calculation then extracts Tendons, shifts and scales every stored
 * coordinate so the tendons' lower-left corner becomes the origin, finds Lagous and GuJinBoxs that
 * refer to tendons, and builds one SideCircles entry per tendon in the same order. GetSideLines
 * next builds closed outlines from the remaining lines, or takes supplied points, and shifts
 * everything again so the outline's minimum X and Y become zero. DingWei last moves SideCircles
 * onto endpoints and along each boundary line, refits boxes and hook tendons to the moved circles,
 * fills GuJins and reads Name, Baogao, GJing, Jing and each circle's JB from the texts, relying on
 * that call order and on Tendons[i] and SideCircles[i] naming the same marker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Grand.CAD;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;

namespace PillarOper.Dist
{
    internal class ZOriginalSet
    {
        /// <summary>
        /// When non-empty, ContainsLayer accepts exactly these layer names; when null or empty it
        /// falls back to a fixed case-insensitive pattern. Polylines accepted by ContainsLayer are
        /// searched for boxes and hooks, and GetSideLines leaves them out of the outline.
        /// </summary>
        public static String[] Layers = null;
        /// <summary>
        /// Line and polyline entities whose layer is listed here go to Consults instead of
        /// ZOriginals, so they never take part in tendon, box or outline detection; null disables
        /// the split.
        /// </summary>
        public static String[] Layers2 = null;
        /// <summary>
        /// Snap radius in the scaled frame: a circle within 60 of an endpoint, a box corner or a
        /// hook tendon may be moved there, and one within 60 of a boundary line may be pulled onto
        /// it.
        /// </summary>
        const float DIST_1 = 60;//锚索到柱的距离
        const float DIST_2 = DIST_1 * DIST_1;//锚索到柱的距离的平方
        /// <summary>
        /// Scale applied by Calculation after the shift; with 0.5 a tendon 400 units right of the
        /// tendons' minimum X ends up at X = 200. GetSideLines also multiplies polyline widths by
        /// it.
        /// </summary>
        public static double Zoom = 0.5;

        /// <summary>
        /// Entities not yet classified; GetTendon, FindLaGou and FindGujinBox remove what they
        /// recognise, so what remains feeds TextHeight and GetSideLines.
        /// </summary>
        private List<ZOriginal> ZOriginals;//图形元素集合
        /// <summary>
        /// Only texts taller than 10 are kept; read by TextHeight and ReadText.
        /// </summary>
        internal List<ZText> ZTexts;//文字图形元素集合
        private List<ZCircle> ZCircles;//圆图形元素集合
        /// <summary>
        /// Arcs still waiting for a partner; AddArc turns a matching pair into one entry of
        /// ZCircles.
        /// </summary>
        private List<ZArc> ZArcs;//圆弧图形元素集合
        private double LineWidth = -1;//特征线宽(为了区分柱子,看条件)
        /// <summary>
        /// After Calculation each index i matches SideCircles[i], and Lagous store indices into
        /// this list.
        /// </summary>
        private List<Tendon> Tendons;//锚索
        /// <summary>
        /// Rectangles that contain at least one tendon, kept free of near-duplicates by
        /// FindGujinBox.
        /// </summary>
        private List<Bound2d> GuJinBoxs;//固锚
        private List<LAGOU> Lagous;//拉勾
        /// <summary>
        /// Spline entities with NumberOfLoops below 3, held until GetTendon tests them with
        /// OtherIsTendon and then cleared.
        /// </summary>
        private List<AcadEntity> OtherEntitys;

        /// <summary>
        /// Grown by AddTendon with each tendon in drawing coordinates; Transform does not move it.
        /// </summary>
        public Bound2d Bound;//柱子范围
        /// <summary>
        /// One vertex per tendon, built by Calculation; DingWei moves these and SetZhuJingTextZj
        /// gives them their JB.
        /// </summary>
        public List<PillarVert> SideCircles;//基本组合的柱子
        /// <summary>
        /// Filled by NormalGujin at the end of DingWei and empty until then.
        /// </summary>
        public List<Arounds> GuJins;
        /// <summary>
        /// Lines and polylines from Layers2; they follow both coordinate moves but take no part in
        /// detection.
        /// </summary>
        public List<ZOriginal> Consults;//设备布置

        public string Name;
        public string Baogao;
        public string GJing;
        public string Jing;

        /***********************************************************************/
        //坐标系为图形原始坐标系，与屏幕显示是相反的，
        //并且经过了缩小一定比例
        /***********************************************************************/
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Transform(Vector2d v, double z)//坐标变换
        {
            // Each point p becomes (p + v) * z, shift first and scale second. ZCircles, ZArcs and
            // SideCircles are not touched here.
            foreach (Tendon t in Tendons) t.Point = (t.Point + v) * z;
            for (int i = 0; i < GuJinBoxs.Count; i++) GuJinBoxs[i] = (GuJinBoxs[i] + v) * z;
            for (int i = 0; i < ZOriginals.Count; i++) ZOriginals[i].Transform(v, z);
            for (int i = 0; i < ZTexts.Count; i++) ZTexts[i].Transform(v, z);
            for (int i = 0; i < Consults.Count; i++) Consults[i].Transform(v, z);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ContainsLayer(String layer)
        {
            // A non-empty Layers list decides outright; the pattern is tried only when Layers is
            // null or empty.
            if (Layers != null && Layers.Length > 0) return Layers.Contains(layer);
            else if (System.Text.RegularExpressions.Regex.IsMatch(layer, "固锚|拉勾", RegexOptions.IgnoreCase)) return true;
            return false;
        }

        /***********************************************************************/
        //计算，概要数据分配。
        //返回柱子的范围
        /***********************************************************************/
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Bound2d Calculation()
        {
            // SideCircles and GuJins are replaced on each call; Tendons is not cleared here.
            Name = "";
            SideCircles = new List<PillarVert>();
            GuJins = new List<Arounds>();
            // If no tendon is found the method returns this empty bound and leaves all coordinates
            // untouched.
            Bound2d rtBound = Bound2d.Infinity;//柱子范围
            GetTendon();//找出锚索
            if (Tendons.Count != 0)
            {
                rtBound = Bound2d.Infinity;
                // The bound is taken before Transform, so the returned range is in drawing
                // coordinates while everything stored is shifted and scaled.
                foreach (Tendon t in Tendons) rtBound.Add(t.Point);
                // Example: tendons at (1000, 2000) and (1400, 2600) give v = (-1000, -2000); with
                // Zoom 0.5 they move to (0, 0) and (200, 300). Hooks and boxes are searched only
                // after this, so they are compared with tendons in the same frame.
                Transform(new Vector2d(-rtBound.X1, -rtBound.Y1), Zoom);//坐标变换
                FindLaGou();
                FindGujinBox();
                //---------------------------------------------------------
                for (int i = 0; i < Tendons.Count; i++)
                {
                    // SideCircles is filled in Tendons order, which LAGOUBAO.Ding relies on when
                    // it uses a SideCircles index to index Tendons.
                    Point2d p = Tendons[i].Point;
                    Pointf p2 = new Pointf((float)p.X, (float)p.Y);
                    //-----------------------------------------------------
                    PillarVert pv = new PillarVert(p2);
                    pv.Kong = Tendons[i].Kong;
                    SideCircles.Add(pv);
                }
            }
            return rtBound;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddTendon(Tendon t)
        {
            if (t == null) return;
            foreach (Tendon tt in Tendons)
            {
                // A tendon is dropped when its centre is closer than 1.8 times the larger radius
                // to one already kept; with both radii 10, a centre 17 away is dropped and one 18
                // away is kept. The first arrival wins.
                if ((tt.Point - t.Point).Length() < Math.Max(tt.Radius, t.Radius) * 1.8) return;
            }
            Tendons.Add(t);
            // Bound stays in drawing coordinates.
            Bound.Add(t.Point);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(ZOriginal e)
        {
            // Dimensions passed in as objects are discarded, unlike Add(AcadEntity), which keeps
            // dimensions with positive LEN.
            if (e is ZDimension) return;
            else if (e is ZText)
            {
                ZText et = e as ZText;
                // Texts of height 10 or less are ignored everywhere, TextHeight included.
                if (et.Height > 10) ZTexts.Add(et);
            }
            else if (e is ZCircle) ZCircles.Add(e as ZCircle);
            else if (e is ZArc) AddArc(e as ZArc);
            else
            {
                // Only lines and polylines can be diverted to Consults; other entity kinds on a
                // Layers2 layer still go to ZOriginals.
                if (Layers2 != null)
                {
                    if (e is ZLine || e is ZPolyline)
                    {
                        if (Layers2.Contains(e.Layer))
                        {
                            Consults.Add(e);
                            return;
                        }
                    }
                }

                ZOriginals.Add(e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(AcadEntity e)
        {
            // Dispatches on the CAD object name; types not listed here are ignored.
            String type = e.ObjectName;
            if (type == "AcDbLine")
            {
                ZLine ep = new ZLine(e);
                if (Layers2 != null && Layers2.Contains(ep.Layer))
                {
                    Consults.Add(ep);
                    return;
                }
                ZOriginals.Add(ep);
            }
            else if (type == "AcDbPolyline")
            {
                ZPolyline ep = new ZPolyline(e, 2);
                if (Layers2 != null && Layers2.Contains(ep.Layer))
                {
                    Consults.Add(ep);
                    return;
                }
                ZOriginals.Add(ep);
            }
            else if (type == "AcDb2dPolyline" || type == "AcDb3dPolyline")
            {
                ZPolyline ep = new ZPolyline(e, 3);
                if (Layers2 != null && Layers2.Contains(ep.Layer))
                {
                    Consults.Add(ep);
                    return;
                }
                ZOriginals.Add(ep);
            }
            else if (type == "AcDbFace")
            {
                // A 3D face is stored as a polyline so it can join outline building like any other
                // polyline.
                ZPolyline ep = ZPolyline.Acad3DFace(e);
                if (Layers2 != null && Layers2.Contains(ep.Layer))
                {
                    Consults.Add(ep);
                    return;
                }
                ZOriginals.Add(ep);
            }
            else if (type == "AcDbText")
            {
                ZText zt = new ZText(e);
                if (zt.Height > 10) ZTexts.Add(zt);
            }
            else if (type == "AcDbCircle") ZCircles.Add(new ZCircle(e));
            else if (type == "AcDbArc") AddArc(new ZArc(e));
            else if (type == "AcDbAlignedDimension")
            {
                // Dimensions with LEN of zero or below are dropped; kept ones only add text
                // heights in TextHeight, since detection and outline building look at polylines
                // and lines only.
                ZDimension zd = new ZDimension(e, true);
                if (zd.LEN > 0) ZOriginals.Add(zd);
                if (Zoom > 0) return;
            }
            else if (type == "AcDbRotatedDimension")
            {
                ZDimension zd = new ZDimension(e, false);
                if (zd.LEN > 0) ZOriginals.Add(zd);
            }
            else if (type == "AcDbSpline")
            {
                // Only splines with fewer than 3 loops are kept, for the circle test in
                // OtherIsTendon.
                int nl = e.NumberOfLoops;
                if (e.NumberOfLoops < 3)
                {
                    OtherEntitys.Add(e);
                }
            }
            else if (type == "AcDbBlockReference")
            {
                // Block references are exploded and each part goes through this method again, so
                // nested blocks are flattened recursively; a null result adds nothing.
                List<AcadEntity> es = e.Explode();
                if (es != null) foreach (AcadEntity ae in es) Add(ae);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddArc(ZArc e)
        {
            // A semi arc is offered to each stored arc in order; the first pair that e.Add merges
            // becomes a circle, the stored partner is removed and e itself is not stored. Arcs
            // that are not semi, or find no partner, wait in ZArcs.
            if (e.isSemi)
                for (int i = 0; i < ZArcs.Count; i++)
                {
                    ZCircle c = e.Add(ZArcs[i]);
                    if (c != null)
                    {
                        ZCircles.Add(c);
                        ZArcs.RemoveAt(i);
                        return;
                    }
                }
            ZArcs.Add(e);
        }

        /// <summary>
        /// 查询出文件中出现次数最多的文字高度
        /// </summary>
        /// <returns>文字高度</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double TextHeight()
        {
            // Count is ZOriginals.Count, so with no unclassified entities the result is 0 even if
            // texts exist, and GetTendon then skips circle and spline detection.
            if (Count == 0) return 0;
            Dictionary<int, int> heights = new Dictionary<int, int>();
            int h = 0;
            foreach (ZOriginal z in ZTexts)//文字
            {
                // Heights are rounded to whole units, so 249.6 and 250.4 fall into the same bin.
                h = (int)Math.Round(((ZText)z).Height);
                if (heights.ContainsKey(h)) heights[h]++;
                else heights.Add(h, 1);
            }
            foreach (ZOriginal z in ZOriginals)//标注
            {
                h = 0;
                if (z is ZText) h = (int)Math.Round(((ZText)z).Height);
                else if (z is ZDimension) h = (int)Math.Round(((ZDimension)z).TH);
                if (h > 0)
                {
                    if (heights.ContainsKey(h)) heights[h]++;
                    else heights.Add(h, 1);
                }
            }
            if (heights.Count > 0)
            {
                // The most frequent height wins: heights 250, 250 and 300 give 250. On a tie the
                // first entry the dictionary enumerates is taken.
                int k = heights.Values.Max();
                return heights.First((h1) => { return h1.Value == k; }).Key;
            }
            // Reached only when no text or dimension has a positive height.
            return 200;
        }

        /// <summary>
        /// Read access to the entities still unclassified.
        /// </summary>
        public int Count { [MethodImpl(MethodImplOptions.NoInlining)]get { return ZOriginals.Count; } }
        public ZOriginal this[int i] { [MethodImpl(MethodImplOptions.NoInlining)]get { return ZOriginals[i]; } }

        /// <summary>
        /// 提取锚索图形
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetTendon()
        {
            // The most common text height serves as the largest accepted marker diameter.
            double mlen = TextHeight();
            // Walks backwards so RemoveAt(i) does not shift entries still to be visited.
            for (int i = ZOriginals.Count - 1; i >= 0; i--)
            {
                // When TextHeight gave less than 1, polylines are still tested with a cap of
                // 10000, but circles and splines are not tested at all.
                double mlen1 = mlen < 1 ? 10000 : mlen;

                if (ZOriginals[i] is ZPolyline)
                {
                    Tendon t = GetTendon((ZPolyline)ZOriginals[i], mlen1);
                    // The bulge form is tried first; the vertex-ring form only when it fails.
                    if (t == null) t = GetTendon2((ZPolyline)ZOriginals[i], mlen1);
                    if (t != null)
                    {
                        AddTendon(t);
                        ZOriginals.RemoveAt(i);
                    }
                }
            }

            if (mlen < 1) return;
            for (int i = ZCircles.Count - 1; i >= 0; i--)
            {
                Tendon t = CircleIsTendon(ZCircles[i], mlen);
                if (t != null)
                {
                    // Every circle tendon gets Kong = true; polyline tendons take Kong from
                    // GetTendon.
                    t.Kong = true;
                    if (t != null)
                    {
                        AddTendon(t);
                        ZCircles.RemoveAt(i);
                    }
                }
            }

            for (int i = 0; i < OtherEntitys.Count; i++)
            {
                Tendon t = OtherIsTendon(OtherEntitys[i], mlen);
                if (t != null) AddTendon(t);
            }
            // OtherEntitys is emptied whether or not a spline became a tendon.
            OtherEntitys.Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Tendon GetTendon2(ZPolyline ps, double maxH)//检查是否为锚索
        {
            // Accepts a polygon of at least 8 straight segments whose vertices all sit at nearly
            // the same distance from the bounding-box centre.
            if (ps.Bulge || ps.Count < 8) return null;
            Point2d p1 = ps.Box.Core;
            double w = (p1 - ps[0]).Length();
            // The diameter 2w must not exceed maxH.
            if (w * 2 > maxH) return null;
            double len1 = (p1 - ps[0]).LengthSqrd();
            // Squared distances may differ from the first vertex's by 4.5 percent. Example: w = 20
            // gives len1 = 400 and d1 = 18, so every vertex must lie between 382 and 418 squared,
            // about 19.5 to 20.4 away.
            double d1 = len1 * 0.045;
            for (int i = 1; i < ps.Count; i++)
            {
                double len = (p1 - ps[i]).LengthSqrd();
                if (Math.Abs(len1 - len) > d1) return null;
            }
            // The radius adds half the line width, so w = 20 with Lwidth 4 gives 22.
            return new Tendon(p1, ((ps.Lwidth) / 2.0 + w));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Tendon GetTendon(ZPolyline ps, double maxH)//检查是否为锚索
        {
            // Handles polylines drawn with bulges.
            if (!ps.Bulge) return null;
            if (ps.Points.Length == 2)
            {
                Vertex p1 = ps.Points[0];
                Vertex p2 = ps.Points[1];
                if (!ps.Closed) return null;
                // Both vertices need a bulge of magnitude 1, two half-circle arcs that together
                // close a full circle, so the chord len is the diameter.
                if (!Util.E(Math.Abs(p1.Bulge), 1) || !Util.E(Math.Abs(p2.Bulge), 1)) return null;
                double len = (p1.Point - p2.Point).Length();
                // Accepted when the diameter is under twice the width or at most maxH. Example:
                // len 30, Lwidth 4, maxH 250 passes on the second test; the radius is (4 + 30) / 2
                // = 17 and Kong is true because 30 > 8.
                bool b = (len < ps.Lwidth * 2.0 || len <= maxH);
                if (b)
                {
                    Vector2d v = (p2.Point - p1.Point) / 2.0;
                    Point2d p = p1.Point + v;
                    // The radius includes half the stroke width on the outside.
                    return new Tendon(p, (ps.Lwidth + len) / 2.0) { Kong = len > ps.Lwidth * 2.0 };
                }
                return null;
            }
            else
            {
                if (ps.Points.Length > 2)
                {
                    // With three or more vertices, vertex 2 must repeat vertex 0 and the first two
                    // bulges must have magnitude 1.
                    if (!Util.E(ps.Points[0].Point.X, ps.Points[2].Point.X) || !Util.E(ps.Points[0].Point.Y, ps.Points[2].Point.Y)) return null;
                    if (!Util.E(Math.Abs(ps.Points[0].Bulge), 1) || !Util.E(Math.Abs(ps.Points[1].Bulge), 1)) return null;
                    double len = (ps.Points[0].Point - ps.Points[1].Point).Length();
                    // Here both conditions must hold, and Kong keeps its default.
                    bool b = (len < ps.Lwidth * 2 && len < maxH);
                    if (b)
                    {
                        Vector2d v = (ps.Points[1].Point - ps.Points[0].Point) / 2.0;
                        Point2d p = ps.Points[0].Point + v;
                        return new Tendon(p, (ps.Lwidth + len) / 2.0);
                    }
                }
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Tendon CircleIsTendon(ZCircle c, double maxH)
        {
            // Accepted only when the diameter is strictly below maxH.
            if (c.Radius * 2 < maxH)
            {
                return new Tendon(c.Center, c.Radius);
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Tendon OtherIsTendon(AcadEntity e, double maxH)
        {
            double area = e.Area;
            Bound2d box = e.GetBoundingBox();
            // A near-square bounding box, sides within 1, whose area is within 1 of a circle of
            // that width counts as a circle. Example: width 20 gives r = 10 and needs an area of
            // about 313.2 to 315.2.
            if (box.Width > 0 && Math.Abs(box.Width - box.Height) < 1)
            {
                double r = box.Width / 2;
                double r2 = Math.PI * r * r;
                if (Math.Abs(area - r2) < 1 && r * 2 < maxH) return new Tendon(box.MPoint, r);
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int FindTendon(Point2d cpt, double r)
        {
            // Compares squared lengths and returns the first tendon strictly within r of cpt, not
            // the nearest, or -1.
            r *= r;
            if (Tendons.Count == 0) return -1;
            for (int i = 0; i < Tendons.Count; i++)
                if ((Tendons[i].Point - cpt).LengthSqrd() < r) return i;
            return -1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FindGujinBox()//找出固锚盒
        {
            // Only polylines on a ContainsLayer layer are tried; AppearanceMethod decides whether
            // the shape yields a box.
            for (int i = ZOriginals.Count - 1; i >= 0; i--)
            {
                if (ZOriginals[i] is ZPolyline && (ContainsLayer(((ZPolyline)ZOriginals[i]).Layer)))
                {
                    ZPolyline ps = (ZPolyline)ZOriginals[i];
                    AppearanceMethod am = new AppearanceMethod(ps);
                    Bound2d? bd = am.GetGuJinBox();
                    if (bd != null)
                    {
                        // The polyline is removed once a box is recognised, even when that box is
                        // then discarded as a duplicate or for containing no tendon.
                        ZOriginals.RemoveAt(i);
                        bool b = true;
                        for (int k = 0; k < GuJinBoxs.Count; k++)
                        {
                            // Corners are compared with Equals at tolerance 2 against every box
                            // found so far.
                            if (GuJinBoxs[k].Start.Equals(bd.Value.Start, 2) && GuJinBoxs[k].End.Equals(bd.Value.End, 2)) b = false;
                        }
                        if (b)
                        {
                            // A box is kept only if at least one tendon lies inside it.
                            foreach (Tendon tt in Tendons)
                                if (bd.Value.Contain(tt.Point))
                                {
                                    GuJinBoxs.Add(bd.Value);
                                    break;
                                }
                        }
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FindLaGou()//找出拉勾
        {
            // Recognised hook polylines are removed from ZOriginals; each result pairs two tendon
            // indices.
            for (int i = ZOriginals.Count - 1; i >= 0; i--)
            {
                if (ZOriginals[i] is ZPolyline && (ContainsLayer(((ZPolyline)ZOriginals[i]).Layer)))
                {
                    ZPolyline ps = (ZPolyline)ZOriginals[i];
                    LAGOU? lg = isLaJon_6Pt(ps);
                    if (lg != null)
                    {
                        ZOriginals.RemoveAt(i);
                        Lagous.Add(lg.Value);
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private LAGOU? isLaJon_6Pt(ZPolyline ps)
        {
            // Only open polylines with 6 or 10 vertices are tested; idx lists the vertices that
            // carry a bulge.
            if (!ps.Closed && (ps.Points.Length == 6 || ps.Points.Length == 10))
            {
                List<int> idx = new List<int>();
                for (int i = 0; i < ps.Points.Length; i++)
                    if (ps.Points[i].Bulge != 0) idx.Add(i);
                if (ps.Points.Length == 6)
                {
                    // In the 6-vertex form vertices 0, 2 and 4 must be straight.
                    if (ps.Points[0].Bulge == 0 && ps.Points[2].Bulge == 0 && ps.Points[4].Bulge == 0)
                    {
                        // Curved ends: exactly vertices 1 and 3 bulge. Each arc's centre must lie
                        // within that arc's radius of a tendon, and the two tendons must differ.
                        if (idx.Count == 2 && idx[0] == 1 && idx[1] == 3)
                        {
                            Arc2d? a = Arc2d.CreatorArc(ps.Points[1].Point, ps.Points[2].Point, ps.Points[1].Bulge);
                            if (a != null)
                            {
                                int pt1 = FindTendon(a.Value.Circle, a.Value.Radius);
                                if (pt1 == -1) return null;
                                Arc2d? a1 = Arc2d.CreatorArc(ps.Points[3].Point, ps.Points[4].Point, ps.Points[3].Bulge);
                                if (a1 != null)
                                {
                                    int pt2 = FindTendon(a1.Value.Circle, a1.Value.Radius);
                                    if (pt2 == -1 || pt1 == pt2) return null;
                                    return new LAGOU(pt1, pt2);
                                }
                            }
                        }
                        else if (idx.Count == 0)
                        {
                            //第一个片段
                            Vector2d n1 = (ps.Points[1].Point - ps.Points[2].Point).Normal();
                            // Square ends with no bulges: n1 points from vertex 2 toward 1, n2
                            // from 2 toward 3, and w1 is half of segment 1-2. c1 steps w1 along
                            // both, so vertices (0, 20), (0, 0), (100, 0) give c1 = (10, 10),
                            // searched with radius 20.
                            Vector2d n2 = (ps.Points[3].Point - ps.Points[2].Point).Normal(); ;
                            double w1 = n1 * (ps.Points[1].Point - ps.Points[2].Point) / 2;//半宽
                            Point2d c1 = ps.Points[2].Point + n1 * w1 + n2 * w1;
                            //第二个
                            n1 = (ps.Points[4].Point - ps.Points[3].Point).Normal();
                            // The other end mirrors this at vertex 3, using segment 3-4 and the
                            // direction toward vertex 2.
                            n2 = (ps.Points[2].Point - ps.Points[3].Point).Normal(); ;
                            double h1 = n1 * (ps.Points[4].Point - ps.Points[3].Point) / 2;//半宽
                            Point2d c2 = ps.Points[3].Point + n1 * h1 + n2 * h1;
                            // Both ends must find tendons, and different ones.
                            int j1 = FindTendon(c1, w1 * 2);
                            if (j1 == -1) return null;
                            int j2 = FindTendon(c2, h1 * 2);
                            if (j2 == -1 || j1 == j2) return null;
                            return new LAGOU(j1, j2);
                        }
                    }
                }
                else if (ps.Points.Length == 10)
                {
                    // The 10-vertex form needs bulges on exactly vertices 1, 3, 5 and 7, with
                    // magnitudes inside the eq window at 1 and 7 and inside the er window at 3 and
                    // 5.
                    Func<double, bool> eq = (b) => { return 0.129 < Math.Abs(b) && Math.Abs(b) < 0.135; };
                    Func<double, bool> er = (b) => { return 0.41 < Math.Abs(b) && Math.Abs(b) < 0.42; };
                    if (idx.Count == 4 && idx[0] == 1 && idx[1] == 3 && idx[2] == 5 && idx[3] == 7 && eq(ps.Points[1].Bulge) && eq(ps.Points[7].Bulge) && er(ps.Points[3].Bulge) && er(ps.Points[5].Bulge))
                    {
                        Vector2d n1 = (ps.Points[2].Point - ps.Points[3].Point).Normal();
                        Vector2d n2 = (ps.Points[5].Point - ps.Points[4].Point).Normal();
                        double w1 = n1 * (ps.Points[2].Point - ps.Points[3].Point);
                        // c1 lies half the length of segment 3-2 along it from vertex 3, then a
                        // full length along n2, the direction from vertex 4 to 5.
                        Point2d c1 = ps.Points[3].Point + n1 * w1 / 2;
                        c1 += n2 * w1;
                        n1 = (ps.Points[7].Point - ps.Points[6].Point).Normal();
                        // The second end steps the opposite way along n2 from vertex 6.
                        n2 = -n2;
                        double w2 = n1 * (ps.Points[7].Point - ps.Points[6].Point);
                        Point2d c2 = ps.Points[6].Point + n1 * w2 / 2;
                        c2 += n2 * w2;
                        // The search radius is 2.5 times the segment length.
                        int j1 = FindTendon(c1, w1 * 2.5);
                        if (j1 == -1) return null;
                        int j2 = FindTendon(c2, w2 * 2.5);
                        if (j2 == -1 || j1 == j2) return null;
                        return new LAGOU(j1, j2);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Pair of distinct indices into Tendons.
        /// </summary>
        struct LAGOU
        {
            public int Pt1;
            public int Pt2;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public LAGOU(int a, int b) { Pt1 = a; Pt2 = b; }
        }

        /// <summary>
        /// 生成并调整普通固锚和拉勾的固锚块
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void NormalGujin()//调整固锗块
        {
            // Runs at the end of DingWei, after GUJINBOX.Ding and LAGOUBAO.Ding have moved boxes
            // and hook tendons.
            if (GuJinBoxs.Count + Lagous.Count == 0) return;
            foreach (Bound2d bb in GuJinBoxs)
            {
                // Expands by -20, the opposite of the Expand(20, 20) in GUJINBOX.Ding, so a
                // refitted box gives corners back on the bounding box of its matched circle
                // centres.
                Bound2d bd = bb.Expand(-20, -20);
                Arounds ars = Arounds.Diagonal(new Pointf((float)bd.X1, (float)bd.Y1), new Pointf((float)bd.X2, (float)bd.Y2));
                // A null result from Arounds is skipped.
                if (ars != null) GuJins.Add(ars);
            }
            foreach (LAGOU l in Lagous)
            {
                // Lagous hold Tendons indices, so the hook is built from the tendons' current
                // points.
                Point2d p1 = Tendons[l.Pt1].Point;
                Point2d p2 = Tendons[l.Pt2].Point;
                Arounds ars = Arounds.TwoPoint(new Pointf((float)p1.X, (float)p1.Y), new Pointf((float)p2.X, (float)p2.Y));
                if (ars != null) GuJins.Add(ars);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SideLines[] GetSideLines(IList<Point2d> pats = null)
        {
            List<List<Arith.Point2d>> pntLsts = new List<List<Arith.Point2d>>();
            // Without supplied points the outline is computed from the remaining lines; with pats,
            // those points form the single outline.
            if (pats == null)
            {
                #region 计算得到挡墙线
                Arith.DivisionPath dp = new Arith.DivisionPath();
                for (int i = 0; i < ZOriginals.Count; i++)
                {
                    // Lines and polylines on ContainsLayer layers, the ones searched for boxes and
                    // hooks, are left out of the outline.
                    if (!ContainsLayer(ZOriginals[i].Layer))
                    {
                        if (ZOriginals[i] is ZPolyline)
                        {
                            ZPolyline zpl = (ZPolyline)ZOriginals[i];
                            // Only polylines whose scaled width is under 5 are used.
                            if (Dist.ZOriginalSet.Zoom * zpl.Lwidth < 5)
                            {
                                // For a closed polyline pr starts at the last vertex so the
                                // closing segment is added first; for an open one pr starts at 0
                                // and p = 0 is skipped. Each segment, bulged or not, is added as a
                                // straight chord from vertex pr to vertex p.
                                int pr = (zpl.Closed ? zpl.Points.Length - 1 : 0);
                                for (int p = 0; p < zpl.Points.Length; p++)
                                {
                                    if (pr != p)
                                    {
                                        if (zpl.Points[pr].Bulge == 0)
                                        {
                                            dp.AddLine(new Arith.Point2d(zpl.Points[pr].Point.X, zpl.Points[pr].Point.Y),
                                                        new Arith.Point2d(zpl.Points[p].Point.X, zpl.Points[p].Point.Y));
                                        }
                                        else
                                        {
                                            dp.AddLine(new Arith.Point2d(zpl.Points[pr].Point.X, zpl.Points[pr].Point.Y),
                                                        new Arith.Point2d(zpl.Points[p].Point.X, zpl.Points[p].Point.Y));
                                        }
                                    }
                                    pr = p;
                                }
                            }
                        }
                        else if (ZOriginals[i] is ZLine)
                        {
                            ZLine zl = (ZLine)ZOriginals[i];
                            dp.AddLine(new Arith.Point2d(zl.SP.X, zl.SP.Y), new Arith.Point2d(zl.EP.X, zl.EP.Y));
                        }
                    }
                }
                List<Arith.Point2d> lsp = new List<Arith.Point2d>();
                // Tendon points are handed to Island together with the lines.
                for (int i = 0; i < Tendons.Count; i++)
                    lsp.Add(new Arith.Point2d(Tendons[i].Point.X, Tendons[i].Point.Y));
                int nnn = dp.Island(lsp, pntLsts);
                dp.Dispose();
                // A positive return from Island or no outline makes the method return null, and
                // nothing is moved.
                if (nnn > 0 || pntLsts.Count == 0) return null;
                #endregion
            }
            else
            {
                List<Arith.Point2d> l1 = pats.Select(p => new Arith.Point2d(p.X, p.Y)).ToList();
                pntLsts.Add(l1);
            }

            #region 简化坐标
            // v collects the smallest X and smallest Y over all outline points, seeded with the
            // first point, and stays zero when there are none. Example: (40, 10), (200, -5) and
            // (120, 30) give v = (40, -5).
            Arith.Vector2d v = default(Arith.Vector2d);
            bool b1 = true;
            for (int i = 0; i < pntLsts.Count; i++)
            {
                for (int j = 0; j < pntLsts[i].Count; j++)
                {
                    if (b1)
                    {
                        v = new Arith.Vector2d(pntLsts[i][j].X, pntLsts[i][j].Y);
                        b1 = false;
                        continue;
                    }
                    if (pntLsts[i][j].X < v.X) v.X = pntLsts[i][j].X;
                    if (pntLsts[i][j].Y < v.Y) v.Y = pntLsts[i][j].Y;
                }
            }
            // Outline points, GuJinBoxs, Tendons, SideCircles and Consults are all shifted by -v;
            // ZOriginals and ZTexts stay where they are.
            for (int i = 0; i < pntLsts.Count; i++)
                for (int j = 0; j < pntLsts[i].Count; j++)
                    pntLsts[i][j] = pntLsts[i][j] - v;

            Vector2d v2 = new Vector2d(v.X, v.Y);
            for (int i = 0; i < GuJinBoxs.Count; i++)
                GuJinBoxs[i] = GuJinBoxs[i] - v2;
            for (int i = 0; i < Tendons.Count; i++)
                Tendons[i].Point -= v2;
            //--------------------
            Vectorf v3 = new Vectorf(-(float)v.X, -(float)v.Y);
            for (int i = 0; i < SideCircles.Count; i++) SideCircles[i].Move(v3);
            // Transform with zoom 1 is a pure shift by v3.
            for (int i = 0; i < Consults.Count; i++) Consults[i].Transform(new Vector2d(v3.X, v3.Y), 1);
            #endregion

            SideLines[] rts = new SideLines[pntLsts.Count];
            for (int i = 0; i < pntLsts.Count; i++) rts[i] = new SideLines(pntLsts[i]);
            return rts;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DingWei(List<PillarMath.BOUN> jxs)
        {
            // Needs at least one boundary and one circle; otherwise nothing is snapped, no GuJins
            // are built and no text is read.
            if (jxs.Count == 0 || SideCircles.Count == 0) return;
            List<GUJINBOX> guJinBox = new List<GUJINBOX>();
            // The box and hook helpers pick their circles now, from positions before snapping, and
            // apply the moved positions later in Ding.
            for (int i = 0; i < GuJinBoxs.Count; i++) guJinBox.Add(new GUJINBOX(this, i));
            List<LAGOUBAO> LagouBox = new List<LAGOUBAO>();
            for (int i = 0; i < Lagous.Count; i++) LagouBox.Add(new LAGOUBAO(this, i));

            List<PointMove> pfs = new List<PointMove>();

            for (int i = 0; i < SideCircles.Count; i++) pfs.Add(new PointMove(SideCircles[i]));
            //--------------------------------------
            List<Pointf> dps = new List<Pointf>();
            // Adds an endpoint unless one within 1 unit on both axes is already stored, so shared
            // corners appear once.
            Action<Pointf> fas = (p) =>
            {
                foreach (Pointf p2 in dps)
                    if (Math.Abs(p2.X - p.X) < 1 && Math.Abs(p2.Y - p.Y) < 1) return;
                dps.Add(p);
            };

            List<MoveLine> mls = new List<MoveLine>();
            for (int i = 0; i < jxs.Count; i++)
            {
                // Only BOUN_L entries contribute; other boundary kinds are ignored.
                if (jxs[i] is PillarMath.BOUN_L)
                {
                    PillarMath.BOUN_L L = (PillarMath.BOUN_L)jxs[i];
                    fas(L.Start); fas(L.End);
                    mls.Add(new MoveLine(L.Start, L.End));
                }
            }

            // Endpoints are snapped first so circles locked there act as fixed anchors when each
            // line is processed.
            DingWei(dps, pfs);
            for (int i = 0; i < mls.Count; i++)
            {
                // Lines are handled in jxs order; a circle placed by one line can still be moved
                // by a later one because its Sign is reset.
                DingWei(mls[i], pfs);
                mls[i].PiFen();
            }

            // Order matters: boxes and hooks read the snapped circles, NormalGujin reads the moved
            // boxes and tendons, and ReadText labels the final circles.
            for (int i = 0; i < guJinBox.Count; i++) guJinBox[i].Ding();
            for (int i = 0; i < LagouBox.Count; i++) LagouBox[i].Ding();

            NormalGujin();//调整固锗块
            ReadText();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DingWei(List<Pointf> dps, List<PointMove> pfs)
        {
            // Greedy: each endpoint in turn takes the nearest circle not yet locked, if it is
            // within DIST_1. Example: for an endpoint at (0, 0), a circle at (30, 40), squared
            // distance 2500, moves there; one at (50, 50), 5000 above 3600, does not.
            for (int i = 0; i < dps.Count; i++)
            {
                double mind = 0;
                int i2 = -1;
                for (int j = 0; j < pfs.Count; j++)
                {
                    if (pfs[j].Sign == 0)
                    {
                        double d = (dps[i] - pfs[j].Circle.Point).LengthSqrd();
                        if (i2 < 0 || d < mind)
                        {
                            mind = d; i2 = j;
                        }
                    }
                }
                if (i2 != -1 && mind <= DIST_2)
                {
                    pfs[i2].Circle.Point = dps[i];
                    pfs[i2].Circle.IsJao = true;
                    // Sign 1 locks the circle so no later endpoint or line claims it.
                    pfs[i2].Sign = 1;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DingWei(MoveLine L, List<PointMove> pfs)
        {
            List<PointMove> mys = new List<PointMove>();//确定不为拉勾之点
            foreach (PointMove p in pfs)
            {
                // Len is the circle's projection along the line and Dit its signed offset along N;
                // only circles strictly between the two ends count.
                p.Len = L.V * (p.Circle.Point - L.Start);
                if (p.Len > 0 && p.Len < L.Len)
                {
                    p.Dit = L.N * (p.Circle.Point - L.Start);
                    // Locked circles on the line, offset under 1, become anchors for PiFen; other
                    // locked circles are left alone.
                    if (p.Sign == 1)
                    {
                        if (Math.Abs(p.Dit) < 1) L.Points.Add(p);
                        continue;
                    }
                    // Free circles within DIST_1 of the line become candidates.
                    if (Math.Abs(p.Dit) < DIST_1) mys.Add(p);
                }
            }
            foreach (PointMove p in mys)
            {
                if (p.Sign == 0)
                {
                    // Candidates not yet placed whose Len differs from p's by less than 30 form
                    // one group, p included.
                    PointMove[] l = mys.Where((kp) =>
                    {
                        return kp.Sign == 0 && Math.Abs(kp.Len - p.Len) < 30;
                    }).ToArray();
                    if (l.Length != 0)
                    {
                        if (l.Length == 1)
                        {
                            // A lone candidate is dropped straight onto the line at its own
                            // projection.
                            p.Circle.Point = L.Start + L.V * p.Len;
                            p.Sign = 2;
                            L.Points.Add(p);
                        }
                        else
                        {
                            // For a group, the circle first after sorting by absolute offset goes
                            // onto the line at p's projection; every other member is set 30 along
                            // N from it and becomes its child, so SetPoint on it carries them
                            // along.
                            Grand.Overt.Sort(l, (a, b) => { return Math.Abs(a.Dit) > Math.Abs(b.Dit); });
                            l[0].Circle.Point = L.Start + L.V * p.Len;
                            l[0].Sign = 2;
                            L.Points.Add(l[0]);
                            for (int i = 1; i < l.Length; i++)
                            {
                                l[i].Circle.Point = l[0].Circle.Point + L.N * 30;
                                l[i].Sign = 2;
                                l[0].Points.Add(l[i]);
                            }
                        }
                    }
                }
            }
            // Signs are reset to 0 so the next line may move these circles again; circles locked
            // at endpoints keep Sign 1.
            foreach (PointMove p in mys) p.Sign = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadText()
        {
            // Name keeps the longest non-empty Name among texts, Baogao the last non-empty one in
            // ZTexts order; GJing and Jing are only overwritten when a matching text exists.
            Name = "";
            Baogao = "";
            List<ZText> GJin = new List<ZText>();
            List<ZText> Jin = new List<ZText>();
            for (int i = 0; i < ZTexts.Count; i++)//获取文字信息
            {
                ZText zt = ZTexts[i];
                if (zt.Name != "")
                {
                    if (Name == "" || Name.Length < zt.Name.Length) Name = zt.Name;
                }
                if (zt.Baogao != "") Baogao = zt.Baogao;
                if (zt.GJins != "") GJin.Add(zt);
                if (zt.Jins != "") Jin.Add(zt);
            }

            if (GJin.Count > 0)
            {
                // Sorted by ascending IPoint.Y, so the text with the smallest Y supplies GJing.
                GJin.Sort((a, b) => { return a.IPoint.Y.CompareTo(b.IPoint.Y); });
                GJing = GJin[0].GJins;
            }
            if (Jin.Count > 0)
            {
                Jin.Sort((a, b) => { return a.IPoint.Y.CompareTo(b.IPoint.Y); });
                // All Jins texts are used to label circles; Jing takes the one with the smallest
                // Y.
                SetZhuJingTextZj(Jin);
                Jing = Jin[0].Jins;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetZhuJingTextZj(List<ZText> zjs)
        {
            if (SideCircles.Count == 0 || zjs.Count == 0) return;
            // A sorted copy of the list; PillarVert must be a reference type, since its JB is set
            // through a list indexer, so labels land on the SideCircles objects.
            List<PillarVert> pv = SideCircles.ToList();
            pv.Sort((a, b) => { return a.CompareTo(b); });

            bool b0 = false;

            // b0 is set when the first and last circles in sorted order differ in Kong; each text
            // then splits its entries between lsz and lsz2 through GetJBZJ.
            if (pv.Count > 1)
                if (pv[0].Kong != pv[pv.Count - 1].Kong) b0 = true;

            zjs.Sort((a, b) => { return a.CompareToPoint(b); });

            List<Grand.SL_JB_ZJ> lsz = new List<Grand.SL_JB_ZJ>();
            List<Grand.SL_JB_ZJ> lsz2 = new List<Grand.SL_JB_ZJ>();

            for (int i = 0; i < zjs.Count; i++)
                zjs[i].GetJBZJ(lsz, (b0 ? lsz2 : lsz));

            bool byCount = false;
            if (b0)
            {
                int m = 0;
                // m counts the Kong circles at the end of the sorted order.
                for (int i = pv.Count - 1; i >= 0; i--)
                {
                    if (!pv[i].Kong) break;
                    m++;
                }
                if (lsz2.Count > 0)//有可能有孔位
                {
                    // Counting mode needs the SL total in lsz2 to equal m.
                    int m2 = lsz2.Sum((u) => { return u.SL; });
                    byCount = (m == m2);
                }
                else if (lsz.Count > 1)
                {
                    // Otherwise the first lsz entry whose SL equals m moves to lsz2. Example: 8
                    // circles ending in 2 Kong ones, with lsz holding SL 6 and SL 2: the SL 2
                    // entry moves, so the first 6 circles get the first entry and the last 2 the
                    // second.
                    for (int i = 0; i < lsz.Count; i++)
                    {
                        Grand.SL_JB_ZJ t = lsz[i];
                        if (t.SL == m)
                        {
                            lsz2.Add(lsz[i]);
                            lsz.RemoveAt(i);
                            break;
                        }
                    }
                    byCount = lsz2.Count > 0;
                }
            }

            // Counting mode gives each entry to SL consecutive circles, lsz before lsz2, stopping
            // when circles run out.
            if (byCount)
            {
                int nn2 = 0;
                for (int i = 0; i < lsz.Count && nn2 < pv.Count; i++)
                {
                    for (int j = 0; j < lsz[i].SL && nn2 < pv.Count; j++)
                    {
                        pv[nn2++].JB = lsz[i];
                    }
                }
                for (int i = 0; i < lsz2.Count && nn2 < pv.Count; i++)
                {
                    for (int j = 0; j < lsz2[i].SL && nn2 < pv.Count; j++)
                    {
                        pv[nn2++].JB = lsz2[i];
                    }
                }
            }
            else
            {
                int nn2 = 0;
                // Fallback: each text is parsed again with DistiGrid.CGJing and its entries go one
                // per circle in order.
                for (int i = 0; i < zjs.Count && nn2 < pv.Count; i++)
                {
                    List<Grand.JB_ZJ> jzj = DistiGrid.CGJing(zjs[i].Text);
                    for (int k = 0; k < jzj.Count && nn2 < pv.Count; k++)
                        pv[nn2++].JB = jzj[k];
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ZOriginalSet()
        {
            // All lists start empty and Bound starts as the empty bound that AddTendon grows.
            ZOriginals = new List<ZOriginal>();
            ZTexts = new List<ZText>();
            ZCircles = new List<ZCircle>();
            ZArcs = new List<ZArc>();
            //---------------------------
            Tendons = new List<Tendon>();
            GuJinBoxs = new List<Bound2d>();
            Lagous = new List<LAGOU>();
            OtherEntitys = new List<AcadEntity>(20);
            //---------------------------
            Bound = Bound2d.Infinity;
            //---------------------------
            Consults = new List<ZOriginal>();
            //---------------------------
            Name = "";
            Baogao = "";
            GJing = "";
            Jing = "";
        }

        /// <summary>
        /// Remembers, for one entry of GuJinBoxs, which SideCircles sit nearest each corner, then
        /// refits the box to them in Ding.
        /// </summary>
        private class GUJINBOX
        {
            private ZOriginalSet mSet;
            private int BoxID;
            /// <summary>
            /// SideCircles index per corner, -1 when no circle qualifies.
            /// </summary>
            private int[] Intxs = new int[] { -1, -1, -1, -1 };

            [MethodImpl(MethodImplOptions.NoInlining)]
            public GUJINBOX(ZOriginalSet st, int id)
            {
                mSet = st; BoxID = id;
                Bound2d box = st.GuJinBoxs[id];
                Point2d cpt = box.Core;
                // Corners indexed 0 to 3: Start, (X2, Y1), End, (X1, Y2).
                Point2d[] box2 = new Point2d[] { box.Start, new Point2d(box.X2, box.Y1), box.End, new Point2d(box.X1, box.Y2) };
                double[] ds = new double[4] { -1, -1, -1, -1 };
                for (int i = 0; i < st.SideCircles.Count; i++)
                {
                    Point2d pt = new Point2d(st.SideCircles[i].Point.X, st.SideCircles[i].Point.Y);
                    if (box.Contain(pt))
                    {
                        int j = 0;
                        // A contained circle goes to the corner of its quadrant around the centre:
                        // left-low 0, right-low 1, right-high 2, left-high 3; one exactly on the
                        // centre's X counts as right, on its Y as low.
                        if (st.SideCircles[i].Point.X < cpt.X)
                        {
                            j = (st.SideCircles[i].Point.Y > cpt.Y ? 3 : 0);
                        }
                        else
                        {
                            j = (st.SideCircles[i].Point.Y > cpt.Y ? 2 : 1);
                        }
                        // Within DIST_1 of that corner, the closest circle wins the slot.
                        double d = (box2[j] - pt).LengthSqrd();
                        if (d < DIST_2) {
                            if (ds[j] < 0 || ds[j] > d) {
                                ds[j] = d; Intxs[j] = i; 
                            } 
                        }
                    }
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Ding()
            {
                // Builds the bounding box of the chosen circles at their current, snapped
                // positions.
                Bound2d box2 = Bound2d.Infinity;
                for (int i = 0; i < 4; i++)
                {
                    if (Intxs[i] != -1)
                    {
                        Pointf p = mSet.SideCircles[Intxs[i]].Point;
                        box2.Add(new Point2d(p.X, p.Y));
                    }
                }
                // The box is replaced, grown by 20, only if the circles span more than 50 on both
                // axes; otherwise the old box stays. Example: circles at (100, 100) and (300, 250)
                // span 200 by 150 and pass.
                if (!box2.IsEmpty && box2.Width > 50 && box2.Height > 50)
                    mSet.GuJinBoxs[BoxID] = box2.Expand(20, 20);
            }
        }

        /// <summary>
        /// For one hook, finds the SideCircles nearest each of its two tendons within DIST_1, and
        /// later copies their snapped positions back.
        /// </summary>
        private class LAGOUBAO
        {
            private ZOriginalSet mSet;
            private int BoxID;
            private int[] Intxs = new int[] { -1, -1};

            [MethodImpl(MethodImplOptions.NoInlining)]
            public LAGOUBAO(ZOriginalSet st, int id)
            {
                mSet = st; BoxID = id;
                LAGOU gg = st.Lagous[id];
                Point2d pt2 = st.Tendons[gg.Pt1].Point;
                Point2d pt3 = st.Tendons[gg.Pt2].Point;
                double[] ds = new double[2] { -1, -1 };
                for (int i = 0; i < st.SideCircles.Count; i++)
                {
                    Point2d pt1 = new Point2d(st.SideCircles[i].Point.X, st.SideCircles[i].Point.Y);
                    double d;
                    d = (pt2 - pt1).LengthSqrd();
                    if (d < DIST_2)
                    {
                        if (ds[0] < 0 || ds[0] > d)
                        {
                            ds[0] = d; Intxs[0] = i;
                        }
                    }
                    d = (pt3 - pt1).LengthSqrd();
                    if (d < DIST_2)
                    {
                        if (ds[1] < 0 || ds[1] > d)
                        {
                            ds[1] = d; Intxs[1] = i;
                        }
                    }
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Ding()
            {
                for (int i = 0; i < 2; i++)
                {
                    if (Intxs[i] != -1)
                    {
                        Pointf p = mSet.SideCircles[Intxs[i]].Point;
                        // The SideCircles index indexes Tendons directly, relying on the matching
                        // order set up in Calculation.
                        mSet.Tendons[Intxs[i]].Point = new Point2d(p.X, p.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Working wrapper around one circle during DingWei.
        /// </summary>
        private class PointMove
        {
            public PillarVert Circle;
            /// <summary>
            /// Signed offset from the current line along its N.
            /// </summary>
            public float Dit;
            /// <summary>
            /// Projection along the current line, measured from its Start.
            /// </summary>
            public float Len;
            /// <summary>
            /// 0 free, 1 locked at an endpoint, 2 placed on the current line.
            /// </summary>
            public int Sign;
            /// <summary>
            /// Group members stacked beside this circle; they follow it in SetPoint.
            /// </summary>
            public List<PointMove> Points;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public PointMove(PillarVert c) { Points = new List<PointMove>(); Circle = c; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void SetPoint(Pointf pt)
            {
                // Moves the circle and translates every child by the same vector, keeping the
                // group's layout.
                Vectorf v = pt - Circle.Point;
                Circle.Point = pt;
                for (int i = 0; i < Points.Count; i++) Points[i].Circle.Point += v;
            }
        }

        /// <summary>
        /// A boundary segment with unit direction V, its perpendicular N = V.R90, and the circles
        /// collected for it.
        /// </summary>
        private class MoveLine
        {
            public Pointf Start;
            public Pointf End;
            public Vectorf V;
            public Vectorf N;
            public float Len;
            public List<PointMove> Points;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public MoveLine(Pointf sp, Pointf ep)
            {
                Points = new List<PointMove>();
                Start = sp; End = ep;
                V = (End - Start).Normal();
                N = V.R90;
                // Dot product of the unit direction with the span, which is the segment length.
                Len = V * (End - Start);
            }

            /// <summary>
            /// Spaces the free circles evenly between the anchors on this line.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void PiFen()
            {
                if (Points.Count == 0) return;
                // Ordered by Len with Overt.Sort before the walk from Start.
                Overt.Sort(Points, (a, b) => { return a.Len > b.Len; });
                int ss = 0; Pointf pt = Start;
                for (int i = 0; i < Points.Count; i++)
                {
                    // Sign 1 entries are anchors; ss counts the free circles since the previous
                    // anchor or Start.
                    if (Points[i].Sign == 1)
                    {
                        if (ss > 0)
                        {
                            float dd = (Points[i].Circle.Point - pt).Length();
                            // The gap to the anchor is split into ss + 1 equal steps. Example:
                            // Start (0, 0), an anchor at (100, 0) and 3 free circles give steps of
                            // 25 and positions 25, 50 and 75.
                            dd /= ss + 1;
                            float g = 0;
                            for (int j = i - ss; j < i; j++)
                            {
                                g += dd;
                                Points[j].SetPoint(pt + V * g);
                            }
                        }
                        ss = 0; pt = Points[i].Circle.Point;
                    }
                    else ss++;
                }
                // Free circles after the last anchor are spread the same way up to End.
                if (ss > 0)
                {
                    float dd = (End - pt).Length();
                    dd /= ss + 1;
                    float g = 0;
                    for (int i = Points.Count - ss; i < Points.Count; i++)
                    {
                        g += dd;
                        Points[i].SetPoint(pt + V * g);
                    }
                }
            }
        }
    }
}
