/*
 * Traces reinforcement-bar paths across a beam's faces. Each AreaW3D pairs an Area3D face with an
 * AreaEnum kind, and the static helpers intersect a segment with face planes shifted along their
 * normals by offsets taken from the BHC array. Inter is the shared primitive that every tracer
 * uses. CalcLae and TraceBeamPath both start from the first List[0] face whose kind is above 4.
 * They collect hits, drop those beyond the length budget, sort them along the travel direction,
 * and may consult the neighbouring span in List[1] through FjdByPolygon or Fjd. TraceBeamPath
 * edits its Points list in place and appends exactly one end point on every return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Etable;
using Snow;
using BeamSettings;

namespace UtilityBeam
{
    /// <summary>
    /// Every static tracer below treats kinds whose integer value is above 4 as a separate group,
    /// and takes the first such face in List[0] as the starting face.
    /// </summary>
    public class AreaW3D
    {
        internal Area3D area;
        public AreaEnum AType;

        /// <summary>
        /// Builds a new line from vertex 0 to vertex 3 on each access.
        /// </summary>
        public Line3d Line { get { return new Line3d(area.GetPoint(0), area.GetPoint(3)); } }

        public AreaW3D(IList<Point3d> Pts, AreaEnum aType)
        {
            area = new Area3D(Pts);
            AType = aType;
        }

        internal AreaW3D(Area3D area, AreaEnum aType)
        {
            // Stores the result of Clone rather than the passed Area3D.
            this.area = area.Clone();
            AType = aType;
        }

        /// <summary>
        /// 计算两个线交点，
        /// </summary>
       static Point3d? Inter(Line3d a, Line3d b, Point3d c,  bool d = true)
        {
            // With d true, the segment from b.Point to c must straddle the plane through a.Point
            // with normal a.Vector. A zero dot product counts as negative, so an endpoint lying on
            // the plane groups with the negative side. For example, with normal (1,0,0) at the
            // origin, b.Point (-5,0,0) and c (5,0,0) give signs -1 and 1, so the check passes.
            // With d false the check is skipped.
            if (d)
            {
                Vector3d ab = b.Point - a.Point;
                Vector3d ac = c - a.Point;
                var cos = a.Vector * ab > 0 ? 1 : -1;
                var cos1 = a.Vector * ac > 0 ? 1 : -1;
                if (cos == cos1)
                {
                    return null;
                }
            }
            // Asks line b for its hit on the plane given by a.Vector and a.Point, and passes a
            // null result on as null.
            var point = b.Intersection(a.Vector, a.Point);
            if (point == null)
            {
                return null;
            }
            return point.Value;
        }
        //主筋集中标注的时候才调用
        public static AreaW3D CalcLae(List<AreaW3D>[] List, int[] BHC,IGarvoriaType lType,
            BeamGangJinType bEnum, int Lae, bool IsLeft, Point3d sp, ref Point3d ep)
        {
            // A ref parameter can't be captured by the lambda below, so the end point is copied
            // here.
            var endPoint = ep;
            var L = new Line3d(sp, ep);
            // The start face's plane is pushed BHC[0] along its normal before intersecting.
            // ToList()[0] throws if List[0] has no face with a kind above 4.
            var L1 = List[0].Where(F => (int)F.AType > 4).ToList()[0].area.GetNormalAxis();
            L1.Point += L1.Vector * BHC[0];
            var point = Inter(L1, L,ep,true);
            // Without a crossing of the start plane, only IGarvoriaType.屋面折梁 goes on; every other
            // type returns null and leaves ep unchanged.
            if (point == null && lType != IGarvoriaType.屋面折梁)
            {
                return null;
            }
            var listTup = new List<Tuple<Point3d, AreaW3D>>();
            if (point != null)
            {
                listTup.Add(new Tuple<Point3d, AreaW3D>(point.Value, List[0].Where(F => (int)F.AType > 4).ToList()[0]));
            }

            #region 双向板处理
            // Appends hits on faces of kind aEnum whose plane, shifted by bhc, is crossed by
            // sp→endPoint and whose hit lies in the face's projection: XY for UpLMian, YZ
            // otherwise. Because it appends to the shared listTup, the start-face hit is filtered
            // and sorted along with these hits. Sorting by the signed distance along L puts the
            // nearest hit ahead in listTup[0].
            Action<AreaEnum, int> f = (aEnum, bhc) =>
             {
                 foreach (var f1 in List[0])
                 {
                     if (f1.AType != aEnum)
                     {
                         continue;
                     }
                     L1 = f1.area.GetNormalAxis();
                     L1.Point += L1.Vector * bhc;
                     point = Inter(L1, L, endPoint,true);
                     if (point == null)
                     {
                         continue;
                     }
                     var polygon = aEnum == AreaEnum.UpLMian ? f1.area.ProjectToXYPolygon() : f1.area.ProjectToYZPolygon();
                     // A PointInPolygon result of 0 is treated as outside.
                     if (polygon.PointInPolygon(aEnum == AreaEnum.UpLMian ?
                         point.Value.To2d() : new Point2d(point.Value.Y, point.Value.Z)) == 0)
                     {
                         continue;
                     }
                     listTup.Add(new Tuple<Point3d, AreaW3D>(point.Value, f1));
                 }
                 if (listTup.Count > 0)
                     listTup.RemoveAll(F => GeometryHelpers.RoundToTenth((F.Item1 - sp).Length()) > Lae);
                 if (listTup.Count > 1)
                     listTup.Sort((a, b) => ((a.Item1 - sp) * L.Vector).CompareTo((b.Item1 - sp) * L.Vector));
             };
            // Only UpLMian faces are tried first, using offset BHC[1].
            f(AreaEnum.UpLMian, BHC[1]);
            
            #endregion

            if (listTup.Count > 0)
            {
                var first = listTup[0];
                // When the nearest hit is the start face and List[1] has faces, FjdByPolygon
                // decides the outcome. If it found hits but fewer than two, the trace ends with
                // null. If it found none, the start-face hit is kept.
                if ((int)first.Item2.AType > 4 && List[1] != null && List[1].Count > 0)
                {
                    var bLeft = false;
                    first = FjdByPolygon(List[1], L, ep, Lae, BHC, ref bLeft) ;
                    if (first == null && bLeft)
                        return null;
                    if (first == null)
                        first = listTup[0];
                }
                // ep is rewritten only on a successful return.
                ep = first.Item1;
                return first.Item2;
            }
            else if (L.Vector.Y == 0)
            {
                // A direction with no Y component can't choose between the two side kinds, so the
                // trace stops.
                return null;
            }
            // Positive Y picks LCMian, otherwise RCMian, with offset BHC[2]. listTup is empty at
            // this point, so only side-face hits count.
            f(L.Vector.Y > 0 ? AreaEnum.LCMian : AreaEnum.RCMian, BHC[2]);
            if (listTup.Count > 0)
            {
                ep = listTup[0].Item1;
                return listTup[0].Item2;
            }
            return null;
        }

        /// <summary>
        /// 计算另一跨各面与a的交点，交点需落在面的投影多边形内
        /// </summary>
        /// <param name="List">另一跨关联区域</param>
        /// <param name="a">起点的线</param>
        /// <param name="b">结束点</param>
        /// <returns></returns>
        private static Tuple<Point3d, AreaW3D> FjdByPolygon(List<AreaW3D> List, Line3d a, Point3d b, int c, int[] d, ref bool e)
        {
            // Shifts each face's plane by d[2] for UpLMian/BoLMian, d[1] for LCMian/RCMian and 0
            // otherwise, then tests the crossing hit against the face's XY, XZ or YZ projection by
            // kind. Hits are filtered by distance c from a.Point and sorted along a, and e reports
            // whether any hit survived. The farthest hit is returned only when at least two
            // remain. For example, hits at 100, 250 and 400 return the one at 400, while a single
            // hit returns null with e true.
            var listTup = new List<Tuple<Point3d, AreaW3D>>();
            foreach (var f in List)
            {
                var l = f.area.GetNormalAxis();
                var bhc = 0;
                switch (f.AType)
                {
                    case AreaEnum.UpLMian:
                    case AreaEnum.BoLMian:
                        bhc = d[2];
                        break;
                    case AreaEnum.LCMian:
                    case AreaEnum.RCMian:
                        bhc = d[1];
                        break;
                }
                l.Point += l.Vector * bhc;
                var point = Inter(l, a, b, true);
                if (point == null)
                {
                    continue;
                }
                Polygon polygon = null;
                Point2d probe = new Point2d(point.Value.Y, point.Value.Z);
                switch (f.AType)
                {
                    case AreaEnum.UpLMian:
                    case AreaEnum.BoLMian:
                        polygon = f.area.ProjectToXYPolygon();
                        probe = point.Value.To2d();
                        break;
                    case AreaEnum.LCMian:
                    case AreaEnum.RCMian:
                        polygon = f.area.ProjectToXZPolygon();
                        probe = new Point2d(point.Value.X, point.Value.Z);
                        break;
                    case AreaEnum.LPMian:
                    case AreaEnum.RPMian:
                        polygon = f.area.ProjectToYZPolygon();
                        break;
                }
                if (polygon.PointInPolygon(probe) == 0)
                {
                    continue;
                }
                listTup.Add(new Tuple<Point3d, AreaW3D>(point.Value, f));
            }
            if (listTup.Count > 0)
                listTup.RemoveAll(F => GeometryHelpers.RoundToTenth((F.Item1 - a.Point).Length()) > c);
            if (listTup.Count > 1)
                listTup.Sort((a1, b1) => ((a1.Item1 - a.Point) * a.Vector).CompareTo((b1.Item1 - a.Point) * a.Vector));
            e = listTup.Count > 0;
            return listTup.Count < 2 ? null : listTup.Last();
        }

        /// <summary>
        /// 计算支座负筋第一跨标准，支座另一跨两侧面与a相交的面
        /// </summary>
        /// <param name="List">另一跨关联区域</param>
        /// <param name="a">起点的线</param>
        /// <param name="b">结束点</param>
        /// <returns></returns>
        private static Tuple<Point3d, AreaW3D> Fjd(List<AreaW3D> List, Line3d a, Point3d b, int c, int[] d, ref bool e)
        {
            // Unlike FjdByPolygon, this requires the raw, unshifted plane hit to lie inside the
            // face (tolerance 2). It then shifts the plane by d[getBhcPosition(kind)] and
            // recomputes the hit without the crossing check. Filtering, sorting, e and the
            // farthest-of-two-or-more return match FjdByPolygon.
            var listTup = new List<Tuple<Point3d, AreaW3D>>();
            foreach (var f in List)
            {
                var l = f.area.GetNormalAxis();
                var point = Inter(l, a, b,true);
                if (point == null)
                {
                    continue;
                }
                if (!f.area.ContainsPoint(point.Value, 2))
                {
                    continue;
                }
                l.Point += l.Vector * d[getBhcPosition(f.AType)];
                point = Inter(l, a, b,false);
                listTup.Add(new Tuple<Point3d, AreaW3D>(point.Value, f));
            }
            if (listTup.Count > 0)
                listTup.RemoveAll(F => GeometryHelpers.RoundToTenth((F.Item1 - a.Point).Length()) > c);
            if (listTup.Count > 1)
                listTup.Sort((a1, b1) => ((a1.Item1 - a.Point) * a.Vector).CompareTo((b1.Item1 - a.Point) * a.Vector));
            e = listTup.Count > 0;
            return listTup.Count < 2 ? null : listTup.Last();
        }

        /// <summary>
        /// Maps a kind to its slot in the BHC offset array: BoLMian and UpLMian use slot 2, LCMian
        /// and RCMian use slot 1, and every other kind uses slot 0, the slot the start face also
        /// uses.
        /// </summary>
        public static int getBhcPosition(AreaEnum aEnum)
        {
            var panduan = 0;
            switch (aEnum)
            {
                case AreaEnum.BoLMian:
                case AreaEnum.UpLMian:
                    panduan = 2;
                    break;
                case AreaEnum.LCMian:
                case AreaEnum.RCMian:
                    panduan = 1;
                    break;
                default:
                    break;
            }
            return panduan;
        }


        /// <summary>
        /// 计算水平折梁面的交点
        /// </summary>
        private static Point3d ji(Point3d a, Point3d b, double c, int d, Vector3d e)
        {
            // Turns the unit direction from b to a about axis e by the angle whose cosine is c,
            // then steps d units from a. With c = 1 the angle is 0, so a=(100,0,0), b=(0,0,0) and
            // d=50 give (150,0,0), a straight continuation. Math.Acos returns NaN for c outside
            // [-1, 1].
            var v = (a - b).Normal();
            v = v.Rotate(e, Math.Acos(c));
            return  a + v * d;
        }


        /// <summary>
        /// 通长筋和架立筋
        /// </summary>
        internal static AreaW3D TraceBeamPath(List<AreaW3D>[] List, Area3D Area,int[]BHC,
    IGarvoriaType lType,
    BeamGangJinType bEnum, int Lae, bool IsLeft, List<Point3d> Points)
        {
            #region
            // dx is the remaining length budget and shrinks at each bend; maoDian is the current
            // anchor and v2 the current target. Points must hold at least three entries, with [2]
            // serving as the first direction reference.
            var dx = Lae;

            var v2 = Points[1];

            var maoDian = Points[0];

            var L = new Line3d(maoDian, v2);
            var L1 = List[0].Where(F => (int)F.AType > 4).ToList()[0].area.GetNormalAxis();

            // For IGarvoriaType.水平折梁, tracing continues even without a crossing of the start
            // plane.
            var point = Inter(L1, L, v2, true);
            Tuple<Point3d, AreaW3D> f = null;
            var bLeft = false;
            if (point != null || lType == IGarvoriaType.水平折梁)
            {
                if (point != null)
                {
                    // bLeft records whether the raw crossing lies inside the start face, while the
                    // hit that is kept is recomputed on the plane shifted by BHC[0].
                    bLeft =List[0].Where(F => (int)F.AType > 4).ToList()[0].area.ContainsPoint(point.Value, 2);
                    L1.Point += L1.Vector * BHC[0];
                    point = Inter(L1, L, v2, false);
                    f = new Tuple<Point3d, AreaW3D>(point.Value, List[0].Where(F => (int)F.AType > 4).ToList()[0]);
                }

                // A working copy, so bend faces can be removed without touching List[0].
                var l2 = List[0].ToList();
                var v4 = Points[2];
                while (true)
                {
                    var listTup = new List<Tuple<Point3d, AreaW3D>>();
                    for (int i = 0; i < l2.Count; i++)
                    {
                        var List1 = l2[i];
                        L1 = List1.area.GetNormalAxis();
                        point = Inter(L1, L, v2,true);
                        if (point == null)
                        {
                            continue;
                        }
                        // A face is a candidate if its kind is above 4 or the raw hit lies inside
                        // it. For 水平折梁, a face of kind above 4 must also contain the hit.
                        if (!((int)List1.AType >= 5 || List1.area.ContainsPoint(point.Value, 2)) ||
                            lType == IGarvoriaType.水平折梁 && (int)List1.AType > 4 && !List1.area.ContainsPoint(point.Value, 2))
                        {
                            continue;
                        }
                        L1.Point += L1.Vector * BHC[getBhcPosition(List1.AType)];
                        point = Inter(L1, L, v2,false);
                        listTup.Add(new Tuple<Point3d, AreaW3D>(point.Value, List1));
                    }

                    if (listTup.Count > 0)
                        listTup.RemoveAll(F => GeometryHelpers.RoundToTenth((F.Item1 - maoDian).Length()) > dx);
                    if (listTup.Count > 1)
                        listTup.Sort((a, b) => ((a.Item1 - maoDian) * L.Vector).CompareTo((b.Item1 - maoDian) * L.Vector));

                    if (listTup.Count == 0)
                    {
                        break;
                    }
                    // A lone surviving hit on a face of kind above 4 ends the walk, with that face
                    // as the result.
                    if (listTup.Count == 1 && (int)listTup[0].Item2.AType > 4)
                    {
                        //如果遇到非常规角度计算，两个角度长度不一样需要考虑这里，增加临时一个步骤
                        bLeft = true;
                        f = new Tuple<Point3d, AreaW3D>(listTup[0].Item1, listTup[0].Item2);
                        break;
                    }
                    var v = false;
                    var isBeyond = 0d;
                    //取剩余的列表的第一个remove掉，用来算下一跨
                    l2.Remove(listTup[0].Item2);
                    var nextAreas3 = listTup[0].Item2.area.Clone();
                    nextAreas3.EnsureUpwardNormal();
                    var i2 = nextAreas3.GetNormalAxis();
                    // isBeyond is a signed side test. For 水平折梁 it combines, with %, the unit 2D
                    // direction maoDian→v4 and the rotated edge direction of the face. Otherwise
                    // it is the offset from the last point in Points to the next face's plane,
                    // measured along its upward normal.
                    if (lType == IGarvoriaType.水平折梁)
                    {
                        var Nr = nextAreas3.GetEdgeDirection2d();
                        var Vt = (v4 - maoDian).To2d().Normal();

                        Nr = Nr.R();
                        isBeyond = Vt % Nr;
                    }
                    else
                    {
                        isBeyond = (i2.Point - Points.Last()) * i2.Vector;
                    }

                    //底筋在外皮为负，在里皮为正
                    //支座负筋在外皮为正，在里皮为负
                    //中间跨负筋在里皮为负，外皮为正
                    //左右腰筋在外皮为正
                    if ((lType == IGarvoriaType.水平折梁 && bEnum == BeamGangJinType.下部筋 && isBeyond < 0) ||
                       (bEnum == BeamGangJinType.上部筋 && isBeyond > 0) ||
                       bEnum == BeamGangJinType.左腰筋)
                    {
                        // The bar bends onto this face for a 下部筋 of 水平折梁 with negative isBeyond,
                        // for a 上部筋 with positive isBeyond, and for any 左腰筋. Otherwise a 水平折梁
                        // returns this face and other types stop. For example, dx 1000 with a hit
                        // 300 away leaves 700 for the next leg.
                        dx -= GeometryHelpers.RoundToTenth((listTup[0].Item1 - maoDian).Length());
                        // The next target is the remaining length stepped from the hit, turned by
                        // the angle between the current and next face normals. Outside 屋面折梁, the
                        // target keeps v4's height.
                        v2 = ji(listTup[0].Item1, v4, Area.GetNormalAxis().Vector * i2.Vector, dx, Area.GetNormalAxis().Vector % i2.Vector);
                        if (lType != IGarvoriaType.屋面折梁)
                            v2 = new Point3d(v2.X, v2.Y, v4.Z);

                        // The hit becomes the new anchor and is appended to Points, and Points[1]
                        // is overwritten with the new target.
                        v4 = listTup[0].Item1;
                        Points.Add(v4);
                        Area = nextAreas3;
                        maoDian = v4;
                        L = new Line3d(maoDian, v2);
                        Points[1] = v2;
                    }
                    else
                    {
                        if (lType == IGarvoriaType.水平折梁)
                        {
                            Points.Add(listTup[0].Item1);
                            return listTup[0].Item2;
                        }
                        v = true;
                    }

                    // The loop stops when 2 or less of the budget remains or no bend was made.
                    if (dx <= 2 | v)
                    {
                        break;
                    }
                }
            }

            // The start-face hit is used unless this is a 水平折梁 whose raw start crossing fell
            // outside the face. Fjd on the final leg into List[1] can replace that hit, or end the
            // trace with null when it finds hits but fewer than two.
            if (f != null && (lType != IGarvoriaType.水平折梁 || (lType == IGarvoriaType.水平折梁 & bLeft)))
            {
                if (List[1] != null && List[1].Count > 0)
                {
                    var bLeft1 = false;
                    var f1 = Fjd(List[1], L, v2, dx, BHC, ref bLeft1);
                    if (f1 == null && bLeft1)
                    {
                        Points.Add(Points[1]);
                        return null;
                    }
                    if (f1 != null)
                        f = f1;
                }
                Points.Add(f.Item1);
                return f.Item2;
            }
            else
            {
                // With no usable hit, the current target is appended as the end point.
                Points.Add(Points[1]);
                return null;
            }
            #endregion
        }

        /// <summary>
        /// Delegates to the wrapped face.
        /// </summary>
        public override string ToString()
        {
            return area.ToString();
        }
    }
}
