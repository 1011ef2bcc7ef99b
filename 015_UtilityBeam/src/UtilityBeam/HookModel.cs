/*
 * Models how one end of a beam reinforcing bar is finished. It is either a multi-segment bend
 * (多段), held as an ordered list of signed angle and length pairs in Segments, or a named end type
 * such as a thread, coupler, mechanical anchor, lap or weld. Instances come from parsing text
 * (ParseBarShape tries ParseSpecialHook first, then a regex), from bar point geometry (Create,
 * CreateFromPoints), or from repeated Add calls. They are then compared, turned into quantities,
 * drawn in 2D, labelled for export, and saved or loaded through a SnowFile. Kind decides how
 * Segments is read: 135/180 hooks keep their hook length in Segments[0], and 变径套筒 and 搭接 show
 * Segments[0].Length in labels. Many members index Segments[0] without a null check, so the
 * segment a Kind needs must already exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Snow;
using Etable;
using Grand;
using BeamSettings;
using System.Text.RegularExpressions;
namespace UtilityBeam
{
    /// <summary>
    /// Its fields are assigned directly by the static factories and by ReadFile, not only through
    /// the constructors.
    /// </summary>
    public class HookModel
    {
        /// <summary>
        /// Ordered bend steps, each with a signed Angle and a Length. For 多段, null and empty both
        /// mean a straight end: HasHook returns false and ToString prints 直段 for either. Add
        /// appends one step at a time.
        /// </summary>
        internal HMStruct[] Segments;
        /// <summary>
        /// 钩筋类型
        /// </summary>
        internal BeamHooKEnum Kind;
        /// <summary>
        /// Only the constructors, WriteFile and ReadFile touch this flag within this class.
        /// </summary>
        internal bool IsReversed;
        /// <summary>
        /// The axis GetPoints rotates about, and the normal MatchesGeometry checks for 多段 hooks. It
        /// defaults to ZAxis, and the factories overwrite it.
        /// </summary>
        public Vector3d PlaneNormal;

        /// <summary>
        /// Any non-多段 kind counts as a hook whatever Segments holds. A 多段 needs a non-zero first
        /// length, so Segments {(90, 0)} gives false.
        /// </summary>
        internal bool HasHook() { if (Kind != BeamHooKEnum.多段) return true; return Segments != null && Segments.Length > 0 && Math.Abs(Segments[0].Length) > 0; }

        public HookModel() { Kind = BeamHooKEnum.多段; IsReversed = false; PlaneNormal = Vector3d.ZAxis; }
        /// <summary>
        /// Kind is set to 多段 first and then replaced by mType. Segments stays null, so kinds that
        /// need Segments[0] must be filled by Add afterwards.
        /// </summary>
        public HookModel(BeamHooKEnum mType) { Kind = BeamHooKEnum.多段; IsReversed = false; PlaneNormal = Vector3d.ZAxis; Kind = mType; Segments = null; }
        /// <summary>
        /// The int is cast through byte before becoming the enum, so only its low byte counts (257
        /// acts like 1). ParseSpecialHook builds its kinds through this overload with numeric
        /// codes.
        /// </summary>
        public HookModel(int mType) { Kind = BeamHooKEnum.多段; IsReversed = false; PlaneNormal = Vector3d.ZAxis; Kind = (BeamHooKEnum)(byte)mType; Segments = null; }

        #region 函数
        /// <summary>
        /// 对比函数 (此种方法的Addlen用的地方基本上不是锚固)
        /// </summary>
        /// <param name="other"></param>
        /// <param name="IsAddLen"></param>
        /// <returns></returns>
        internal bool MatchesGeometry(HookModel other, bool IsAddLen)
        {
            // Kind must match before anything else is compared. Then two null Segments match,
            // exactly one null fails, and differing counts fail.
            if (!(Kind == other.Kind)) return false;
            if (Segments == null && other.Segments == null) return true;
            else if (Segments != null && other.Segments == null) return false;
            else if (Segments == null && other.Segments != null) return false;
            else if (!(Segments.Length == other.Segments.Length)) return false;
            else
            {
                // Segments are compared pairwise and in order, with exact equality on Angle and
                // Length. (90,100),(45,50) therefore does not match (45,50),(90,100).
                for (int h = 0; h < Segments.Length; h++)
                {
                    if (!(Segments[h].Angle == other.Segments[h].Angle)) return false;
                    if (!(Segments[h].Length == other.Segments[h].Length)) return false;
                }
                // Only 多段 hooks also compare their plane normal. For every other kind, equal
                // segments are enough.
                if (Kind == BeamHooKEnum.多段)
                {
                    // GetBendAngle treats the * product of two vectors as a dot product (it feeds
                    // it to Acos). For unit normals, 0.99996 then allows roughly half a degree of
                    // tilt.
                    double tD = PlaneNormal * other.PlaneNormal;
                    // With IsAddLen the absolute value is tested, so opposite normals also match:
                    // tD = -1 returns true here.
                    if (IsAddLen && Math.Abs(tD) >= 0.99996) return true;
                    // Without IsAddLen, opposite normals (tD = -1) fall below the threshold and
                    // fail, as does any tilt past it.
                    if (tD < 0.99996) return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Null-tolerant wrapper that never uses the IsAddLen leniency: two nulls are equal, and
        /// exactly one null is unequal.
        /// </summary>
        internal static bool AreEqual(HookModel first, HookModel second)
        {
            if (first == null && second == null) { return true; }
            else if (first == null && second != null) { return false; }
            else if (first != null && second == null) { return false; }
            return first.MatchesGeometry(second, false);
        }
        /// <summary>
        /// Same null handling as AreEqual, but passes the caller's IsAddLen through to
        /// MatchesGeometry.
        /// </summary>
        internal static bool AreMatching(HookModel first, HookModel second, bool IsAddLen)
        {
            if (first == null && second == null) { return true; }
            else if (first == null && second != null) { return false; }
            else if (first != null && second == null) { return false; }
            return first.MatchesGeometry(second, IsAddLen);
        }
        /// <summary>
        /// 获取钩筋长度
        /// </summary>
        /// <returns></returns>
        internal int GetHookLength()
        {
            // Only 多段 and the 135/180 hooks have a hook length. Threads, couplers and other kinds
            // return 0 even when Segments is set.
            if (Kind != BeamHooKEnum.多段 && Kind != BeamHooKEnum._135度勾 && Kind != BeamHooKEnum._180度勾) return 0;
            if (Segments == null || Segments.Length == 0) { return 0; }
            // Only the first segment counts: lengths 100 and 200 return 100, not 300.
            return Segments[0].Length;
        }
        internal int CalculateWeight(int ZJ)
        {
            // Same kind filter as GetHookLength: non-bending ends add nothing to the quantity.
            if (Kind != BeamHooKEnum.多段 && Kind != BeamHooKEnum._135度勾 && Kind != BeamHooKEnum._180度勾) return 0;
            if (Segments == null || Segments.Length == 0) { return 0; }
            // For 135/180 hooks each length is multiplied by ZJ, matching ParseSpecialHook, which
            // can divide the configured hook length by the bar diameter. 多段 lengths are used as
            // stored. For example, a 135 hook with length 10 and ZJ 20 gives l = 200.
            int zj = (Kind == BeamHooKEnum._135度勾 || Kind == BeamHooKEnum._180度勾) ? ZJ : 1;
            double l = Segments.Sum(F => F.Length * zj);
            // c collects each segment's KouJian term for ZJ, separately from the length sum.
            double c = Segments.Sum(F => F.KouJian(ZJ));
            // The first WeightTable row whose HRB text equals ZJ's text scales c by that row's ×
            // column, read with TextToNum with a fallback of 0. If no row matches, c is left
            // unscaled.
            for (int h = 0; h < Table.setup.WeightTable.Rows.Count; h++)         //扣减算量
            {
                if (Table.setup.WeightTable.Rows[h]["HRB"].ToString() == ZJ.ToString())
                {
                    c *= DataGridHelper.TextToNum(Table.setup.WeightTable.Rows[h]["×"].ToString(), 0);
                    break;
                }
            }
            // The length and the scaled c are added before DataGridHelper.Round turns them into
            // the int result.
            return DataGridHelper.Round(l + c, 5);
        }

        /// <summary>
        /// 单一化分类
        /// </summary>
        /// <returns></returns>
        internal bool IsSingleRightAngle()
        {
            // True only for a 多段 with exactly one segment at +90 or -90. Null, empty and
            // multi-segment hooks give false.
            if (Kind != BeamHooKEnum.多段) return false;
            if (Segments != null && Segments.Length > 1) return false;
            if (Segments != null && Segments.Length == 1)
            {
                return Math.Abs(Segments[0].Angle) == 90;
            }
            return false;
        }

        /// <summary>
        /// Walks outward from pt. Before each step it rotates vec about PlaneNormal by the
        /// segment's HAngle, then moves Length along it and records the corner. Because vec carries
        /// over, each angle is relative to the previous leg.
        /// </summary>
        public List<Point3d> GetPoints(Point3d pt, Vector3d vec, bool IsStart) {
            // If the first test is false, Segments is known to be non-null, so the Length check
            // cannot dereference null. Non-多段 and empty hooks return null, not an empty list.
            if (!(Kind == BeamHooKEnum.多段 && Segments != null) || Segments.Length == 0) return null;
            List<Point3d> list = new List<Point3d>();
            for (int h = 0; h < Segments.Length; h++)
            {
                // At the start end the rotation sign is flipped, so both ends of a bar bend toward
                // the same side.
                double tan = Segments[h].HAngle; if (!IsStart) tan = -tan;
                Matrax3d m = Matrax3d.CreateRotate(PlaneNormal, tan);
                vec = m * vec;
                pt += vec * Segments[h].Length;
                list.Add(pt);
            }
            // For the start end the list is reversed so it runs from the tip back toward pt. The
            // return runs in every case.
            if (IsStart) list.Reverse(); return list;
        }
        /// <summary>
        /// 获取钩筋集合点 坐标轴为yz轴且长度按ZJ=1
        /// </summary>
        /// <param name="start"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        internal List<Point2d> GetHookPoints2d(Point2d start, Vector2d direction)
        {
            // Unlike GetPoints, missing segments give an empty list rather than null.
            if (Segments == null || Segments.Length == 0) return new List<Point2d>();
            // Only read == 1 versus any other value matters below; every other value mirrors all
            // rotations.
            List<Point2d> list = new List<Point2d>(); Vector2d vec = direction; Point2d pt = start;int read = Geometry.Reading(direction);

            // 135/180 hooks get a fixed sketch that ignores the stored length: a 30-unit leg after
            // a 90° turn, then a 100-unit leg after a further turn.
            if (Kind == BeamHooKEnum._135度勾 || Kind == BeamHooKEnum._180度勾)
            {
                double tan = 90; if(!(read == 1))  tan = -tan; //  方向
                vec = vec.Rotate(tan);                          //  方向
                pt = pt + vec * 30;
                list.Add(pt);
                // The second turn is the hook angle minus the 90 already applied: 135 gives 45,
                // and 180 gives 90.
                tan = (Kind == BeamHooKEnum._135度勾 ? 135 : 180) - 90;
                if (!(read == 1)) tan = -tan; //  方向
                vec = vec.Rotate(tan);                          //  方向
                pt = pt + vec * 100;
                list.Add(pt);
                return list;
            }
            else if (Kind == BeamHooKEnum.多段 && Segments != null && Segments.Length != 0)
            {
                // Same cumulative walk as GetPoints, but in 2D using Rotate and with no reversal.
                for (int h = 0; h < Segments.Length; h++)
                {
                    double tan = Segments[h].HAngle; if (!(read == 1)) tan = -tan;     //  方向
                    vec = vec.Rotate(tan);                          //  方向
                    pt = pt + vec * Segments[h].Length;
                    list.Add(pt);
                }
                return list;
            }
            // Kinds other than 多段 and the 135/180 hooks give null here.
            return null;
        }

        public void Add(int Angle, int WanGou)
        {
            // Grows the array by exactly one so the new step always lands last; a null array
            // starts at size one.
            if (Segments == null) Segments = new HMStruct[1]; else Array.Resize(ref Segments, Segments.Length + 1);
            Segments[Segments.Length - 1] = new HMStruct(Angle, WanGou);
        }

        internal void AddAdjusted(int Angle, int WanGou, BeamGangJinType type)
        {
            // The angle's sign follows the bar type: for 上部筋 (sign -1), Angle 90 is stored as -90;
            // for 下部筋 it stays 90.
            Angle = Angle * GetDirectionSign(type);
            Add(Angle, WanGou);
        }

        /// <summary>
        /// 绘图(二维)
        /// </summary>
        /// <param name="geometry"></param>
        /// <param name="scale"></param>
        /// <param name="type"></param>
        /// <param name="width"></param>
        /// <param name="color"></param>
        /// <param name="start"></param>
        /// <param name="direction"></param>
        /// <param name="isStart"></param>
        internal void DrawHook(Geometry geometry, int scale, BeamGangJinType type, int width, int color, Point2d start, Vector2d direction, bool isStart)
        {
            // Non-bending kinds draw a small symbol at start, oriented by direction.R(), and then
            // return. Kinds outside the switch (搭接, 对焊, welds) draw nothing.
            if (Kind != BeamHooKEnum.多段 && Kind != BeamHooKEnum._135度勾 && Kind != BeamHooKEnum._180度勾)
            {
                direction = direction.R();
                switch (Kind)
                {
                    case BeamHooKEnum.反丝:
                        Vector2d v1 = direction.Rotate45();
                        // Three short strokes, each spanning width+30 on both sides of the current
                        // point along the 45° vector, with the point moving 30 along direction
                        // between strokes.
                        for (int Pi = 0; Pi < 3; Pi++)
                        {
                            List<Point2d> Lst = new List<Point2d>();
                            Lst.Add(start + v1 * (width + 30));
                            Lst.Add(start - v1 * (width + 30));
                            geometry.DrawPolyline(Lst, 5);
                            start = start + direction * 30;
                        }
                        break;
                    case BeamHooKEnum.丝:
                        // Same three-stroke pattern as 反丝, but the strokes run along the 90°
                        // vector.
                        Vector2d v2 = direction.Rotate90();
                        for (int Pi = 0; Pi < 3; Pi++)
                        {
                            List<Point2d> Lst = new List<Point2d>();
                            Lst.Add(start + v2 * (width + 30));
                            Lst.Add(start - v2 * (width + 30));
                            geometry.DrawPolyline(Lst, 5);
                            start = start + direction * 30;
                        }
                        break;
                    case BeamHooKEnum.套筒:
                        // A sleeve is drawn as one 60-unit segment, 20 thicker than the bar.
                        geometry.DrawPolyline(new List<Point2d>() { start, start + direction * 60 }, width + 20);
                        break;
                    case BeamHooKEnum.变径套筒:
                        // This case needs Segments[0]; its length is shown after Φ next to the
                        // sleeve.
                        geometry.DrawPolyline(new List<Point2d>() { start, start + direction * 60 }, width + 20); string tB = "Φ" + Segments[0].Length.ToString();
                        geometry.DrawString(tB, start.To3d(), 100, 0, VerClass.EffectiveScale(), 9);
                        break;
                    case BeamHooKEnum.反丝套筒:
                        List<Point2d> Lst1 = new List<Point2d>() { start, start + direction * 60 };
                        geometry.DrawPolyline(Lst1, width + 20);
                        // Lst1 is reused after drawing: its two ends are pushed to opposite sides,
                        // so the thin second line runs diagonally across the sleeve.
                        Vector2d v11 = direction.Rotate90(); Lst1[0] = Lst1[0] - v11 * (width + 40);
                        Lst1[1] = Lst1[1] + v11 * (width + 40);
                        geometry.DrawPolyline(Lst1, 5);
                        break;
                    case BeamHooKEnum.机械锚固:
                        Vector2d v12 = direction.Rotate90();
                        // Two cross bars: a thin one at start spanning width+40 each side, and a
                        // thicker one 15 further on spanning width+20.
                        geometry.DrawPolyline(new Point2d[] { start - v12 * (width + 40), start + v12 * (width + 40) }, 10, false);
                        geometry.DrawPolyline(new Point2d[] { start + direction * 15 - v12 * (width + 20), start + direction * 15 + v12 * (width + 20) }, 30, false);
                        break;
                }
                return;
            }
            Vector2d vec = direction; Point2d pt = start, pt2 = start;
            // Text size handed to DrawLineString for the 多段 dimension lines.
            int size = 50;
            int read = Geometry.Reading(direction);
            // 135/180 hooks are drawn as one polyline: a 10-unit tail behind start, start itself,
            // a sideways offset, and the hook leg.
            if (Kind == BeamHooKEnum._135度勾 || Kind == BeamHooKEnum._180度勾)
            {
                List<Point2d> Lst = new List<Point2d>()
                {
                    start-vec*10,           //  末端
                    start,                  //  起始点
                };

                // The sideways side comes from the bar type and the end. The Rotate90 vector gets
                // R() applied when the sign is 1 at the start end or -1 at the far end. For
                // example, 下部筋 gets it at its start end only.
                int faX = GetDirectionSign(type);
                vec = vec.Rotate90();
                if ((faX == 1 & isStart) || (faX == -1 && !isStart)) vec = vec.R();
                // The offset is width+10 for 180 hooks and 10 for 135 hooks.
                int leixing = (Kind == BeamHooKEnum._180度勾 ? width : 0) + 10;
                Lst.Add(start + vec * leixing);
                // Only the first segment's HAngle and length are drawn, and the angle is negated
                // at the start end.
                double tan = Segments[0].HAngle; if (isStart) tan = -tan;       //  方向
                vec = vec.Rotate(tan);                          //  方向
                Point2d pt2_ = pt2 + vec * Segments[0].Length * scale;
                // Unlike the 多段 loop, this leg is multiplied by scale: length 10 with scale 20
                // draws 200 units.
                Lst.Add(Lst.Last() + vec * Segments[0].Length * scale);
                // The hook is drawn at the bar's own width.
                geometry.DrawPolyline(Lst, width);
                return;
            }
            bool IsPt2 = false;
            for (int h = 0; h < Segments.Length; h++)
            {
                // The first segment's sign alone sets IsPt2, and IsPt2 then fixes the orientation
                // of every dimension line.
                if (h == 0) IsPt2 = Segments[h].Angle > 0;
                double tan = Segments[h].HAngle; if (!(read == 1)) tan = -tan;     //  方向
                vec = vec.Rotate(tan);                          //  方向
                Point2d pt2_ = pt2 + vec * Segments[h].Length;
                // EditText gets a four-item array: 2, the segment index, -1 for the start end or 1
                // for the far end, and the length.
                geometry.EditText(new object[] { 2, h, isStart ? -1 : 1, Segments[h].Length });
                // The line runs from the far point back when isStart and IsPt2 differ, and from
                // the near point otherwise.
                if ((isStart && !IsPt2) || (!isStart & IsPt2))
                    Geometry.DrawLineString(geometry, "" + Segments[h].Length, pt2_, pt2, color, size, VerClass.EffectiveScale());
                else Geometry.DrawLineString(geometry, "" + Segments[h].Length, pt2, pt2_, color, size, VerClass.EffectiveScale());
                // pt2 moves by the unscaled length each step, so the dimension lines chain end to
                // end.
                pt2 = pt2_;
            }
        }
        /// <summary>
        /// 绘图(三维)
        /// </summary>
        /// <param name="geometry"></param>
        /// <param name="scale"></param>
        /// <param name="type"></param>
        /// <param name="width"></param>
        /// <param name="color"></param>
        /// <param name="HookPoints"></param>
        /// <param name="GangJinPoints"></param>
        /// <param name="isStart"></param>
        internal void DrawHookEnd(Geometry geometry, int scale, BeamGangJinType type, int width, int color, List<Point2d> HookPoints, List<Point2d> GangJinPoints, bool isStart)
        {
            // GangJinPoints must hold at least two points, because the end direction comes from
            // the last pair at the chosen end.
            int length = GangJinPoints.Count;
            // vec points outward from the bar end: from point 1 to point 0 at the start, or from
            // the second-last to the last point at the far end.
            Vector2d vec = (GangJinPoints[isStart ? 0 : length - 1] - GangJinPoints[isStart ? 1 : length - 2]).Normal();
            Point2d pt = GangJinPoints[isStart ? 0 : length - 1];
            // Same symbol drawing as DrawHook, anchored at the bar's end point.
            if (Kind != BeamHooKEnum.多段 && Kind != BeamHooKEnum._135度勾 && Kind != BeamHooKEnum._180度勾)
            {
                vec = vec.R();
                switch (Kind)
                {
                    case BeamHooKEnum.反丝:
                        Vector2d v1 = vec.Rotate45();
                        for (int Pi = 0; Pi < 3; Pi++)
                        {
                            List<Point2d> Lst = new List<Point2d>();
                            Lst.Add(pt + v1 * (width + 30));
                            Lst.Add(pt - v1 * (width + 30));
                            geometry.DrawPolyline(Lst, 5);
                            pt = pt + vec * 30;
                        }
                        break;
                    case BeamHooKEnum.丝:
                        Vector2d v2 = vec.Rotate90();
                        for (int Pi = 0; Pi < 3; Pi++)
                        {
                            List<Point2d> Lst = new List<Point2d>();
                            Lst.Add(pt + v2 * (width + 30));
                            Lst.Add(pt - v2 * (width + 30));
                            geometry.DrawPolyline(Lst, 5);
                            pt = pt + vec * 30;
                        }
                        break;
                    case BeamHooKEnum.套筒:
                        geometry.DrawPolyline(new List<Point2d>() { pt, pt + vec * 60 }, width + 20);
                        break;
                    case BeamHooKEnum.变径套筒:
                        geometry.DrawPolyline(new List<Point2d>() { pt, pt + vec * 60 }, width + 20); string tB = "Φ" + Segments[0].Length.ToString();
                        geometry.DrawString(tB, pt.To3d(), 100, 0, VerClass.EffectiveScale(), 9);
                        break;
                    case BeamHooKEnum.反丝套筒:
                        List<Point2d> Lst1 = new List<Point2d>() { pt, pt + vec * 60 };
                        geometry.DrawPolyline(Lst1, width + 20);
                        Vector2d v11 = vec.Rotate90(); Lst1[0] = Lst1[0] - v11 * (width + 40);
                        Lst1[1] = Lst1[1] + v11 * (width + 40);
                        geometry.DrawPolyline(Lst1, 5);
                        break;
                    case BeamHooKEnum.机械锚固:
                        Vector2d v12 = vec.Rotate90();
                        geometry.DrawPolyline(new Point2d[] { pt - v12 * (width + 40), pt + v12 * (width + 40) }, 10, false);
                        geometry.DrawPolyline(new Point2d[] { pt + vec * 15 - v12 * (width + 20), pt + vec * 15 + v12 * (width + 20) }, 30, false);
                        break;
                }
                return;
            }
            // Text size for the dimension lines; smaller than DrawHook's 50.
            int size = 30;
            int read = Geometry.Reading(vec);
            if (Kind == BeamHooKEnum._135度勾 || Kind == BeamHooKEnum._180度勾)
            {
                List<Point2d> Lst = new List<Point2d>()
                {
                    pt-vec*10,           //  末端
                    pt,                  //  起始点
                };
                // Same side choice as DrawHook, from GetDirectionSign and isStart.
                int faX = GetDirectionSign(type);
                vec = vec.Rotate90();
                if ((faX == 1 & isStart) || (faX == -1 && !isStart)) vec = vec.R();
                int leixing = (Kind == BeamHooKEnum._180度勾 ? width : 0) + 10;
                Lst.Add(pt + vec * leixing);
                double tan = Segments[0].HAngle; if (isStart) tan = -tan;       //  方向
                vec = vec.Rotate(tan);                          //  方向
                Point2d pt2 = pt + vec * Segments[0].Length * scale;
                Lst.Add(Lst.Last() + vec * Segments[0].Length * scale);
                geometry.DrawPolyline(Lst, width);
                return;
            }

            // HookPoints is changed in place. If it is in the order GetPoints returns for the same
            // isStart, both branches yield pt, first corner, …, tip.
            if (isStart)
            {
                HookPoints.Add(pt);
                HookPoints.Reverse();
            }
            else HookPoints.Insert(0, pt);

            // This loop needs HookPoints to hold Segments.Length + 1 points after the insertion
            // above.
            for (int h = 0; h < Segments.Length; h++)
            {
                geometry.EditText(new object[] { 2, h, isStart ? -1 : 1, Segments[h].Length });
                // Here the orientation follows the bar type, not the segment signs: reversed at
                // the start for anything but 上部筋, and at the far end only for 下部筋.
                if ((isStart && type != BeamGangJinType.上部筋) || (!isStart & type == BeamGangJinType.下部筋))
                    Geometry.DrawLineString(geometry, "" + Segments[h].Length, HookPoints[h + 1], HookPoints[h], color, size, VerClass.EffectiveScale());
                else Geometry.DrawLineString(geometry, "" + Segments[h].Length, HookPoints[h], HookPoints[h + 1], color, size, VerClass.EffectiveScale());
            }
        }
        /// <summary>
        /// 修改弯钩数据
        /// </summary>
        /// <param name="text"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        internal bool TryUpdateSegment(string text, int index)
        {
            // After uppercasing, "+J90" marks an angle edit. Any other text has its leading J's
            // stripped and is a length edit: "J120" becomes "120".
            text = text.ToUpper();
            bool IsAngle = text.StartsWith("+J");
            // Remove(1,1) drops only the J, so "+J90" becomes "+90".
            text = IsAngle ? text.Remove(1, 1) : text.TrimStart('J');
            // An optional sign followed by digits only. Decimals, spaces or "-J120" fail, and
            // nothing changes.
            Regex rex = new Regex(@"^(\+|-)?(\d+)$");
            if (!rex.IsMatch(text)) return false;
            Match m = rex.Match(text);
            // p is -1 only when the sign is "-"; no sign and "+" both give 1.
            int p = m.Groups[1].Value == "" ? 1 : m.Groups[1].Value == "-" ? -1 : 1;
            int va = int.Parse(m.Groups[2].Value);
            // index must be a valid position in a non-null Segments. The edited value is stored
            // back into Segments[index] at the end.
            HMStruct a = Segments[index];
            if (IsAngle)
            {
                // Angles from 5 to 185 are accepted. This branch requires the "+J" prefix, so p is
                // 1 and edited angles are always positive.
                if (va < 5 || va > 185) return false;
                a.Angle = (short)(va * p);
            }
            else
            {
                // Lengths below 50 are rejected. A minus sign sets the length to its magnitude and
                // flips the segment's angle: "-150" on angle 90 gives length 150, angle -90.
                if (va < 50) return false;
                a.Length = va;
                if (p == -1) a.Angle = (short)-a.Angle;
            }
            Segments[index] = a;
            return true;
        }

        /// <summary>
        /// 获取多段钩筋的长度集合
        /// </summary>
        /// <returns></returns>
        internal List<int> GetLengths()
        {
            // Segments must not be null, because foreach over a null array throws.
            List<int> lens = new List<int>();
            foreach (HMStruct item in Segments) lens.Add(item.Length);
            return lens;
        }

        /// <summary>
        /// 导出功能 得到字符串格式
        /// </summary>
        /// <returns></returns>
        internal string GetTypeLabel(BeamGangJinType type)
        {
            // Maps the kind to an export label. The 135/180 labels depend on the bar type, and
            // 变径套筒 and 搭接 can include Segments[0].Length. 多段 and unlisted kinds give null.
            switch (Kind)
            {
                case BeamHooKEnum.反丝: return "反丝";
                case BeamHooKEnum.丝: return "正丝";
                case BeamHooKEnum.套筒: return "直螺";
                case BeamHooKEnum.反丝套筒: return "反丝套筒";
                case BeamHooKEnum.变径套筒: return "Φ" + Segments[0].Length.ToString();
                case BeamHooKEnum._135度勾:
                    string nk = "135度钩";
                    if (type == BeamGangJinType.上部筋) nk = "135度直钩";
                    return nk;
                case BeamHooKEnum._180度勾:
                    // 上部筋 gives 180度直钩; 左腰筋 or 下部筋 give 180度U钩; other bar types keep 180度勾.
                    string nk2 = "180度勾";
                    if (type == BeamGangJinType.上部筋) nk2 = "180度直钩";
                    else if (type == BeamGangJinType.左腰筋 || type == BeamGangJinType.下部筋) nk2 = "180度U钩";
                    return nk2;
                case BeamHooKEnum.机械锚固: return "机械锚固";
                case BeamHooKEnum.对焊: return "对焊";
                case BeamHooKEnum.搭接:
                    string dj = "搭接";
                    // A lap with exactly one segment appends its length: a length of 35 gives
                    // 搭接35.
                    if (Segments != null && Segments.Length == 1) dj = "搭接" + Segments[0].Length.ToString();
                    return dj;
                case BeamHooKEnum.单面焊: return "单面焊";
                case BeamHooKEnum.双面焊: return "双面焊";
                default: return null;
            }
        }
        /// <summary>
        /// 导出功能 得到字符串格式 -自定义钩筋特殊化
        /// </summary>
        /// <returns></returns>
        internal string[] GetLabelsAndLengths(List<int> lens, BeamGangJinType type)
        {
            // back[0] is the "≡" marker, back[1] the shape name, and back[2] an extra code; lens
            // collects the lengths the caller exports.
            string[] back = { null, null, null };
            if (Kind != BeamHooKEnum.多段)
            {
                // Non-多段 names come from GetDimensionText, not GetTypeLabel.
                back[1] = GetDimensionText(type);
                if (Kind == BeamHooKEnum._135度勾 || Kind == BeamHooKEnum._180度勾)
                {
                    // 135/180 hooks add their one length to lens and set the marker.
                    lens.Add(Segments[0].Length); back[0] = "≡";
                }
                else if (Segments != null && Segments.Length == 1) back[2] = "" + Segments[0].Length;
                return back;
            }
            // A null Segments throws here. Counts outside 1–4 fall through to the null at the end.
            int zhi = Segments.Length;
            switch (zhi)
            {
                case 1:
                    //识别种类 1
                    if (Segments[0].Angle == -90) back[1] = "平直弯";
                    else if (Segments[0].Angle == 90) back[1] = "U竖弯";
                    else if (Segments[0].Angle == -45) back[1] = "弯起筋-45-";
                    else if (Segments[0].Angle == -60) { back[1] = "弯起筋-60-"; back[2] = "1"; }
                    else if (Segments[0].Angle == 45) back[1] = "弯起筋45";
                    else if (Segments[0].Angle == 60) { back[1] = "弯起筋60"; back[2] = "2"; }
                    else if (Segments[0].Angle == 135) back[1] = "135度钩直钩";
                    else if (Segments[0].Angle == -135) back[1] = "U竖弯(钩筋)";
                    // Only lens.Add depends on a recognised name; back[0] = "≡" runs in every
                    // single-segment case. Angle 30 gives ["≡", null, null] with lens unchanged.
                    if (back[1] != null) lens.Add(Segments[0].Length); back[0] = "≡";
                    return back;
                case 2:
                    //识别种类 2 
                    double A1 = Math.Abs(Segments[0].Angle);
                    double A2 = Math.Abs(Segments[1].Angle);
                    // Two legs of equal 45 or 60 magnitude: the same sign gives 斜边U, opposite
                    // signs give an L shape named by the first sign. 60 also sets code "5".
                    if (A1 == A2 && (A2 == 45 || A2 == 60))
                    {
                        if (Segments[0].Angle == Segments[1].Angle)
                        {
                            if (Segments[0].Angle > 0) back[1] = "斜边U正";
                            if (Segments[0].Angle < 0) back[1] = "斜边U反";
                        }
                        else if (Segments[0].Angle > 0) back[1] = "L形斜边正弯"; else back[1] = "L形斜边反弯";
                        if (A2 == 60) back[2] = "5";
                    }
                    else if (A1 == A2 && A2 == 90)
                    {
                        // Two ±90 legs follow the same same-sign versus opposite-sign split.
                        if (Segments[0].Angle == Segments[1].Angle)
                        {
                            if (Segments[0].Angle > 0) back[1] = "封闭箍正";
                            if (Segments[0].Angle < 0) back[1] = "封闭箍反";
                        }
                        else if (Segments[0].Angle > 0) back[1] = "L形正弯"; else back[1] = "L形反弯";
                    }
                    // A recognised shape exports every length; an unrecognised one only gets the
                    // marker.
                    if (back[1] != null) { foreach (HMStruct item in Segments) lens.Add(item.Length); }
                    else back[0] = "≡";
                    return back;
                case 3:
                    //识别种类 3
                    if (Segments[0].Angle == Segments[1].Angle && Segments[1].Angle == Segments[2].Angle && Segments[0].Angle == -90)
                    {
                        back[1] = "闭合箍正筋";
                        foreach (HMStruct item in Segments) lens.Add(item.Length);
                    }
                    else back[0] = "≡";
                    return back;
                case 4:
                    //识别种类 4
                    if (Segments[0].Angle == Segments[1].Angle && Segments[0].Angle == -90)
                    {
                        if (Segments[2].Angle == -90 && Segments[3].Angle == 90) back[1] = "封闭箍反筋";
                        if ((Segments[2].Angle == -45 && Segments[3].Angle == 45) || (Segments[2].Angle == -60 && Segments[3].Angle == 60))
                        {
                            back[1] = "斜边U反筋"; if (Segments[2].Angle == -60) back[2] = "1";
                        }
                        if (back[1] != null)
                        {
                            foreach (HMStruct item in Segments) lens.Add(item.Length);
                        }
                    }
                    else back[0] = "≡";
                    return back;
            }
            // Reached for an empty Segments or more than four legs.
            return null;
        }

        #region 旧方法
        /// <summary>
        /// 导出功能 得到字符串格式
        /// </summary>
        /// <returns></returns>
        internal string GetDimensionText(BeamGangJinType type)
        {
            // Same kinds as GetTypeLabel, but lengths are written before the text: 变径套筒 with
            // length 25 gives "25Φ".
            switch (Kind)
            {
                case BeamHooKEnum.反丝: return "反丝";
                case BeamHooKEnum.丝: return "正丝";
                case BeamHooKEnum.套筒: return "直螺";
                case BeamHooKEnum.反丝套筒: return "反丝套筒";
                case BeamHooKEnum.变径套筒: return Segments[0].Length.ToString() + "Φ";
                case BeamHooKEnum._135度勾:
                    // An unknown bar type gives 弯折 without reading Segments. Every other type
                    // needs Segments[0].
                    if(type == BeamGangJinType.未知) return "弯折";
                    string nk = Segments[0].Length.ToString()+"(弯钩)";
                    if (type == BeamGangJinType.上部筋) nk= Segments[0].Length.ToString() + "(直钩)";
                    return nk;
                case BeamHooKEnum._180度勾:
                    if (type == BeamGangJinType.未知) return "弯折";
                    // Length followed by (弯钩), or (直钩) for 上部筋; 180 hooks have no separate U
                    // variant here.
                    string nk2 = Segments[0].Length.ToString() + "(弯钩)";
                    if (type == BeamGangJinType.上部筋) nk2 = Segments[0].Length.ToString() + "(直钩)";
                    return nk2;
                case BeamHooKEnum.机械锚固:return "机械锚固";
                case BeamHooKEnum.对焊: return "对焊";
                case BeamHooKEnum.搭接:
                    string dj = "搭接";
                    // Appends the length only when there is exactly one segment.
                    if (Segments != null && Segments.Length == 1) dj +=  Segments[0].Length.ToString();
                    return dj;
                case BeamHooKEnum.单面焊:return "单面焊";
                case BeamHooKEnum.双面焊: return "双面焊";
                default: return null;
            }
        }

        /// <summary>
        /// 导出功能 得到字符串格式 -自定义钩筋特殊化
        /// </summary>
        /// <returns></returns>
        internal string[] GetAlternateLabels(List<int> lens, BeamGangJinType type)
        {
            // Same structure as GetLabelsAndLengths with different names and codes. Here 135/180
            // hook lengths are not added to lens.
            string[] back = { null, null, null };
            if (Kind != BeamHooKEnum.多段)
            {
                back[1] = GetDimensionText(type);
                if (Kind == BeamHooKEnum._135度勾 || Kind == BeamHooKEnum._180度勾)
                {
                    back[0] = "≡";
                }
                else if (Segments != null && Segments.Length == 1) back[2] = "" + Segments[0].Length;
                return back;
            }
            int zhi = Segments.Length;
            switch (zhi)
            {
                case 1:
                    //识别种类 1
                    if (Segments[0].Angle == -90) back[1] = "平直弯(U)";
                    else if (Segments[0].Angle == 90) back[1] = "U竖弯";
                    else if (Segments[0].Angle == -45) { back[1] = "弯起筋45"; back[2] = "1"; }
                    else if (Segments[0].Angle == -60) { back[1] = "弯起筋60"; back[2] = "2"; }
                    else if (Segments[0].Angle == 45) { back[1] = "弯起筋-45-"; back[2] = "1"; }
                    else if (Segments[0].Angle == 60) { back[1] = "弯起筋-60-"; back[2] = "2"; }
                    else if (Segments[0].Angle == 135) back[1] = "135度钩(L形)";
                    else if (Segments[0].Angle == -135) back[1] = "U竖弯(>90度)";
                    // As in the other method, only lens.Add is conditional; the marker is always
                    // set.
                    if (back[1] != null) lens.Add(Segments[0].Length); back[0] = "≡";
                    return back;
                case 2:
                    //识别种类 2 
                    double A1 = Math.Abs(Segments[0].Angle);
                    double A2 = Math.Abs(Segments[1].Angle);
                    if (A1 == A2 && (A2 == 45 || A2 == 60))
                    {
                        if (Segments[0].Angle == Segments[1].Angle)
                        {
                            if (Segments[0].Angle > 0) back[1] = "斜边U正形";
                            if (Segments[0].Angle < 0) back[1] = "斜边U反形";
                        }
                        else if (Segments[0].Angle > 0) back[1] = "L形斜边正弯"; else back[1] = "L形斜边反弯";
                        // Besides 60 → "5", this version also gives 45 the code "10".
                        if (A2 == 60) back[2] = "5"; else if (A2 == 45) back[2] = "10";
                    }
                    else if (A1 == A2 && A2 == 90)
                    {
                        if (Segments[0].Angle == Segments[1].Angle)
                        {
                            if (Segments[0].Angle > 0) back[1] = "封闭箍正形";
                            if (Segments[0].Angle < 0) back[1] = "封闭箍反形";
                        }
                        else if (Segments[0].Angle > 0) back[1] = "L形正弯"; else back[1] = "L形反弯";
                    }
                    if (back[1] != null) { foreach (HMStruct item in Segments) lens.Add(item.Length); }
                    else back[0] = "≡";
                    return back;
                case 3:
                    //识别种类 3
                    if (Segments[0].Angle == Segments[1].Angle && Segments[1].Angle == Segments[2].Angle && Segments[0].Angle == -90)
                    {
                        back[1] = "闭合箍(正筋)";
                        foreach (HMStruct item in Segments) lens.Add(item.Length);
                    }
                    else back[0] = "≡";
                    return back;
                case 4:
                    //识别种类 4
                    if (Segments[0].Angle == Segments[1].Angle && Segments[0].Angle == -90)
                    {
                        if (Segments[2].Angle == -90 && Segments[3].Angle == 90) back[1] = "封闭箍反形";
                        if ((Segments[2].Angle == -45 && Segments[3].Angle == 45) || (Segments[2].Angle == -60 && Segments[3].Angle == 60))
                        {
                            // The code is "1" for the 60 pair and "2" for the 45 pair.
                            back[1] = "斜边U反形"; if (Segments[2].Angle == -60) back[2] = "1"; else back[2] = "2";
                        }
                        if (back[1] != null)
                        {
                            foreach (HMStruct item in Segments) lens.Add(item.Length);
                        }
                    }
                    else back[0] = "≡";
                    return back;
            }
            return null;
        }
        /// <summary>
        /// 导出功能 得到字符串格式 -自定义钩筋特殊化
        /// </summary>
        /// <returns></returns>
        internal string GetHookText(bool bZhuXian, bool isFlat)
        {
            // Needs Segments[0] for 多段 hooks. The first angle's sign picks the plain or 反弯
            // variant, and isFlat picks 平直弯 or U竖弯.
            if (Kind != BeamHooKEnum.多段) return null;
            // The prefix marks a main bar (主筋) or a tie (拉筋).
            string post = bZhuXian ? "(主筋)" : "(拉筋)";
            if (Segments[0].Angle > 0)
            {
                if (isFlat) return post + "平直弯";
                else return post + "U竖弯";
            }
            else
            {
                if (isFlat) return post + "平直弯反弯";
                else return post + "U竖弯反弯";
            }
        }

        #endregion
        /// <summary>
        /// 获取钩筋状态
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (Kind != BeamHooKEnum.多段)
            {
                // 变径套筒 needs Segments[0]; other non-多段 kinds use the enum's description.
                if (Kind == BeamHooKEnum.变径套筒) return "变径Φ" + Segments[0].Length.ToString();
                else return EnumHelper.GetDescription(Kind);
            }
            if (Segments == null || Segments.Length == 0) return "直段";
            StringBuilder back = new StringBuilder();
            // Each segment's own text is joined with ":", so two segments print as "a:b" with no
            // trailing separator.
            for (int h = 0; h < Segments.Length; h++)
            {
                back.Append(Segments[h].ToString());
                if (h < Segments.Length - 1)
                {
                    back.Append(":");
                }
            }
            return back.ToString();
        }
        #endregion

        #region 静态函数
        static int GetBendAngle(Vector3d VecA, Vector3d VecB)
        {
            // A value above 0.99998 in magnitude returns 180 for both parallel and opposite
            // vectors.
            double dot = VecA * VecB;
            if (Math.Abs(dot) > 0.99998) return 180;
            double a01 = Math.Acos(dot);
            // X components within 0.0005 of zero count as zero, so near-vertical VecA takes the
            // supplement branch.
            double a3 = Math.Abs(VecA.X) < 0.0005?0: VecA.X;
            // For X ≥ 0 the result is π minus the angle, converted; otherwise the angle itself.
            // For dot 0.5, a01 is π/3, and X ≥ 0 converts 2π/3.
            return a3 >= 0 ? GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(3.141592653589793 - a01)) : GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(a01));
        }
        /// <summary>
        /// 创建钩筋模型(判断L型还是三段)
        /// </summary>
        /// <param name="gangjin">钢筋数据结构</param>
        /// <param name="Ls">钢筋的线段</param>
        /// <param name="WgLen">弯钩的长度</param>
        /// <param name="GjType">钢筋的类型</param>
        /// <param name="IsLeft">是否是左侧</param>
        /// <returns></returns>
        public static HookModel Create(GangJinPoint[] gangjin, Line3d[] Ls, int WgLen, BeamGangJinType GjType, bool IsLeft)
        {
            // pa is the bar's end point on the chosen side and pb its neighbour; gangjin needs at
            // least two points.
            GangJinPoint pa = gangjin[IsLeft ? 0 : gangjin.Length - 1], pb = gangjin[IsLeft ? 1 : gangjin.Length - 2];
            HookModel hook = new HookModel();
            hook.Kind = BeamHooKEnum.多段;
            // The normal comes from the end pair alone; the bar type is passed but not read by
            // GetNormalFromPoints.
            hook.PlaneNormal = GetNormalFromPoints(pa, pb, GjType);
            GangJinPoint pc = pa + Ls[0].Vector * 100;
            Vector3d vec1 = (pb - pa).Normal();
            // vec3 is the % product of the end direction and the same vector with Y replaced by
            // -1; it serves as the reference for the bend angle.
            Vector3d vec2 = new Vector3d(vec1.X, -1, vec1.Z);
            Vector3d vec3 = vec1 % vec2;
            // Ls needs at least two lines: the angle is measured from Ls[1]'s direction, and the
            // hook gets one segment of length WgLen.
            int angle = GetBendAngle(Ls[1].Vector.Normal(), vec3);
            HMStruct tt = new HMStruct(angle, WgLen);
            hook.Segments = new HMStruct[] { tt };
            return hook;
        }
        static Vector3d GetNormalFromPoints(GangJinPoint start, GangJinPoint end, BeamGangJinType type)
        {
            // The % product of the end direction and a copy with Z replaced by -1, normalised.
            Vector3d tes = (end - start).Normal();
            Vector3d bb = new Vector3d(tes.X, tes.Y, -1);
            Vector3d cc = tes % bb;
            return cc.Normal();
        }
        internal static int GetDirectionSign(BeamGangJinType type)
        {
            // -1 for 架立筋, 上部筋 and the three 加腋 types; +1 for 下部筋, both 腰筋 and any other type.
            switch (type)
            {
                case BeamGangJinType.架立筋: return -1;
                case BeamGangJinType.上部筋: return -1;
                case BeamGangJinType.下部筋: return 1;
                case BeamGangJinType.上加腋筋: return -1;
                case BeamGangJinType.下加腋筋: return -1;
                case BeamGangJinType.垂直加腋筋: return -1;
                case BeamGangJinType.左腰筋: return 1;
                case BeamGangJinType.右腰筋: return 1;
                default: return 1;
            }
        }
        /// <summary>
        /// 根据钢筋类型和位置获取平面法线
        /// </summary>
        /// <param name="type"></param>
        /// <param name="isMain"></param>
        /// <returns></returns>
        static Vector3d GetPlaneNormal(BeamGangJinType type, bool isMain)
        {
            // 左腰筋 gets ZAxis, 右腰筋 gets (0,0,-1), and the listed types get YAxis. Any other type
            // gets YAxis when isMain, or YAxis with R() applied otherwise.
            Vector3d n = Vector3d.YAxis;
            switch (type)
            {
                case BeamGangJinType.架立筋:
                case BeamGangJinType.上部筋: return Vector3d.YAxis; //yx
                case BeamGangJinType.下部筋: return Vector3d.YAxis;
                case BeamGangJinType.左腰筋: return Vector3d.ZAxis; //xy
                case BeamGangJinType.右腰筋: return new Vector3d(0, 0, -1); //xy
                case BeamGangJinType.垂直加腋筋:
                case BeamGangJinType.未知: return Vector3d.YAxis;
                default: return isMain ? n : n.R();
            }
        }
        /// <summary>
        /// 通过模型化字符串获取钩筋数据
        /// </summary>
        /// <param name="name">模型化文本</param>
        /// <param name="type">钢筋类型</param>
        /// <param name="spec">钢筋直径</param>
        /// <returns></returns>
        static HookModel ParseSpecialHook(string name, BeamGangJinType type, JB_ZJ spec)
        {
            // Maps a fixed vocabulary of names to numeric kinds through the int constructor. It
            // returns null when nothing matches so the caller can fall back to the regex. Exact
            // names are tried before prefixes, so "D0" becomes a lap before the D-prefix branch
            // sees it.
            HookModel hook = null;
            if (name == "" || string.IsNullOrWhiteSpace(name)) return null;
            if (name == "反丝" || name == "反丝直螺") hook = new HookModel(1);                                      //反丝 
            else if (name == "正丝" || name == "直丝" || name == "正丝直螺" || name == "直螺") hook = new HookModel(2);   //正丝
            else if (name == "反丝套筒" || name == "螺纹套筒" || name == "正丝套筒" || name == "正螺套筒" || name == StringResources.StringTable.GetString2(53820)) hook = new HookModel(3);   //套筒 
            else if (name == "E-1" || name == "1e" || name == "E1" || name == "1E") hook = new HookModel(4);             //E-1
            else if (name == "E-2" || name == "2e" || name == "E2" || name == "2E") hook = new HookModel(10);            //E-2
            else if (name == "E-3" || name == "3e" || name == "E3" || name == "3E") hook = new HookModel(11);            //E-3
            else if (name == "E-4" || name == "E4" || name == "4E") hook = new HookModel(12);            //E-4
            else if (name == "搭接" || name == "0" || name == "搭接0" || name == "D0" || name == "d0" || name == "" || name == "单搭接") hook = new HookModel(8);              //搭接
            else if (name.StartsWith("D") || name.StartsWith("d") || name.StartsWith("DJ") || name.StartsWith("dj") || name.StartsWith(StringResources.StringTable.GetString2(54042)))    //弯折 
            {
                Regex rex = new Regex(@"\d+");
                if (rex.IsMatch(name))
                {
                    Match m = rex.Match(name);
                    hook = new HookModel(7);
                    hook.Add(0, int.Parse(m.Value));
                }
                else hook = new HookModel(3);
            }
            else if (name.StartsWith("焊")||name.StartsWith("双焊")||name.StartsWith("H"))    //焊接
            {
                Regex rex = new Regex(@"\d+");
                if (rex.IsMatch(name))
                {
                    Match m = rex.Match(name);hook = new HookModel(9);
                    hook.Add(0, int.Parse(m.Value));
                }
                else hook = new HookModel(9);
            }
            else if (name == "135" || name == "135度" || name == "135度钩" || name == "钩" || name == StringResources.StringTable.GetString2(54164))   //135钩筋
            {
                // The configured setting has its two marker substrings removed, and the rest must
                // parse as a double or double.Parse throws. Unless the setting contains "CY( ",
                // the value is divided by the diameter: 200 with ZJ 20 gives 10.
                hook = new HookModel(5); double dd = double.Parse(GeometryHelpers.Setup.CY_135WGLen.Replace("CY(弯钩)", "").Replace("DH(带肋)", ""));
                if (!GeometryHelpers.Setup.CY_135WGLen.Contains("CY( ")){ dd /= (int)spec.ZJ;} //直径扣减只有除钢筋弯曲内径时才会
                // A 135 hook is stored as a 45° segment, with the sign taken from the bar type.
                int zhi = GeometryHelpers.RoundToTenth(dd); hook.Add(45 * GetDirectionSign(type), zhi);
            }
            else if (name == "180" || name == "180度" || name == "180度钩" || name == StringResources.StringTable.GetString2(54228) || name == StringResources.StringTable.GetString2(54240))    //180钩筋
            {
                hook = new HookModel(6); double dd = double.Parse(GeometryHelpers.Setup.CY_180WGLen.Replace("CY(弯钩)", "").Replace("DH(带肋)", ""));
                if (!GeometryHelpers.Setup.CY_180WGLen.Contains("CY( ")){ dd /= (int)spec.ZJ; }//直径扣减
                // A 180 hook is stored as a 90° segment, with the sign taken from the bar type.
                int zhi = GeometryHelpers.RoundToTenth(dd); hook.Add(90 * GetDirectionSign(type), zhi);
            }
            return hook;
        }
        /// <summary>
        /// 通过模型化字符串获取钩筋数据
        /// </summary>
        /// <param name="name">模型化文本 如+45-10+90-</param>
        /// <param name="type">钢筋类型</param>
        /// <param name="ZJ">钢筋直径</param>
        /// <param name="IsZhuXian">是否是主筋</param>
        /// <returns></returns>
        internal static HookModel ParseBarShape(string name, BeamGangJinType type, JB_ZJ ZJ, bool IsZhuXian)
        {
            if (name == "" || string.IsNullOrWhiteSpace(name)) return null;
            // Uppercasing happens before ParseSpecialHook, so the vocabulary is matched in upper
            // case.
            name = name.ToUpper();
            HookModel hook = ParseSpecialHook(name, type, ZJ);      //尝试条件弯折筋数据
            //第二步   通过表达式获取钩筋
            if (hook == null)
            {
                // Each match is an optional signed decimal angle, an optional J, an optional
                // signed decimal length and another optional J. Because every part is optional,
                // empty matches also occur and are skipped below.
                MatchCollection matches = Regex.Matches(name, @"(?<Angle>[\-+]?\d*\.?\d*)J?(?<Length>[\-+]?\d*\.?\d*)J?");
                List<HMStruct> list = new List<HMStruct>();
                foreach (Match match in matches)
                {
                    string angleText = match.Groups["Angle"].Value, lengthText = match.Groups["Length"].Value;
                    int garvoriaA = 0, garvoriaB = 0;
                    // A lone number is a length bent by ±90, with the sign taken from the number:
                    // "+45" gives (90, 45), and "-45" or "0" gives (-90, …).
                    if (string.IsNullOrWhiteSpace(lengthText) && !string.IsNullOrWhiteSpace(angleText)) //45  +45
                    {
                        double cs = Utility.Val(angleText);
                        garvoriaB = GeometryHelpers.RoundToTenth(Math.Abs(cs));
                        garvoriaA = 90 * (cs > 0 ? 1 : -1);
                    }
                    else if (!string.IsNullOrWhiteSpace(lengthText) && !string.IsNullOrWhiteSpace(angleText))  //45-10   -45--10    +90+12+j+30j  +90+12j+30j -90j10
                    {
                        garvoriaA = GeometryHelpers.RoundToTenth(Utility.Val(angleText));
                        garvoriaB = GeometryHelpers.RoundToTenth(Math.Abs(Utility.Val(lengthText)));
                    }
                    else continue;
                    list.Add(new HMStruct((short)garvoriaA, (short)garvoriaB));       //用导出的方式解决反丝数据的错误问题 int- >short
                }
                // If no match produced a segment, hook stays null and the method returns null.
                if (list.Count > 0)
                {
                    hook = new HookModel();
                    hook.Segments = list.ToArray();
                }
            }
            //最后
            if (hook != null) hook.PlaneNormal = GetPlaneNormal(type, IsZhuXian);
            return hook;
        }
        /// <summary>
        /// 通过模型化字符串获取钩筋数据
        /// </summary>
        /// <param name="name">模型化文本 如+45-10+90-</param>
        /// <param name="type">钢筋类型</param>
        /// <param name="ZJ">钢筋直径</param>
        /// <param name="PtA"></param>
        /// <param name="PtB"></param>
        /// <param name="IsZhuXian">是否是主筋</param>
        /// <returns></returns>
        internal static HookModel ParseBarShapeWithPoints(string name, BeamGangJinType type, JB_ZJ ZJ, Point3d PtA, Point3d PtB, bool IsZhuXian)
        {
            if (name == "" || string.IsNullOrWhiteSpace(name)) return null;
            name = name.ToUpper();
            // Parsing is identical to ParseBarShape; only the normal is chosen differently.
            HookModel hook = ParseSpecialHook(name, type, ZJ);      //尝试条件弯折筋数据
            //第二步   通过表达式获取钩筋
            if (hook == null)
            {
                MatchCollection matches = Regex.Matches(name, @"(?<Angle>[\-+]?\d*\.?\d*)J?(?<Length>[\-+]?\d*\.?\d*)J?");
                List<HMStruct> list = new List<HMStruct>();
                foreach (Match match in matches)
                {
                    string angleText = match.Groups["Angle"].Value, lengthText = match.Groups["Length"].Value;
                    int garvoriaA = 0, garvoriaB = 0;
                    if (string.IsNullOrWhiteSpace(lengthText) && !string.IsNullOrWhiteSpace(angleText)) //45  +45
                    {
                        double cs = Utility.Val(angleText);
                        garvoriaB = GeometryHelpers.RoundToTenth(Math.Abs(cs));
                        garvoriaA = 90 * (cs > 0 ? 1 : -1);
                    }
                    else if (!string.IsNullOrWhiteSpace(lengthText) && !string.IsNullOrWhiteSpace(angleText))  //45-10   -45--10    +90+12+j+30j  +90+12j+30j -90j10
                    {
                        garvoriaA = GeometryHelpers.RoundToTenth(Utility.Val(angleText));
                        garvoriaB = GeometryHelpers.RoundToTenth(Math.Abs(Utility.Val(lengthText)));
                    }
                    else continue;
                    list.Add(new HMStruct((short)garvoriaA, (short)garvoriaB));       //用导出的方式解决反丝数据的错误问题 int- >short
                }
                if (list.Count > 0)
                {
                    hook = new HookModel();
                    hook.Segments = list.ToArray();
                }
            }
            //最后
            if (hook != null)
                {
                // VecA points from PtB to PtA, and VecB points straight down 100 units from PtA.
                // The normal is their % product, normalised.
                Vector3d VecA = (PtA - PtB).Normal(), VecB = new Point3d(PtA.X, PtA.Y, PtA.Z - 100) - PtA;
                hook.PlaneNormal = (VecB % VecA).Normal();
            }
            return hook;
        }
        /// <summary>
        /// 钩筋类型大小排序
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        internal static int CompareHooks(HookModel first, HookModel second)
        {
            // 多段 ranks above both null and other kinds, and null ranks level with non-多段 kinds.
            if (first == null && second == null) return 0;
            //------------单方为空------------
            if (first != null)
            {
                // With one side null, the result depends only on whether the other side is 多段.
                if (first.Kind != BeamHooKEnum.多段 && second == null) return 0;
                if (first.Kind == BeamHooKEnum.多段 && second == null) return 1;
            }
            if (second != null)
            {
                if (second.Kind != BeamHooKEnum.多段 && first == null) return 0;
                if (second.Kind == BeamHooKEnum.多段 && first == null) return -1;
            }
            //------------
            if (first.Kind == BeamHooKEnum.多段 && second.Kind == BeamHooKEnum.多段) return 1;
            else if (first.Kind != BeamHooKEnum.多段 && second.Kind != BeamHooKEnum.多段) return 0;
            else if (first.Kind != BeamHooKEnum.多段) return -1;
            return 1;
        }
        #endregion

        #region 文件存储
        /*  文件组成最前方一个字节记录版本控制号
                1.写入法线数据
                2.写入IsReversed
                3.写入钩筋类型
                4.写入数组
         */
        public void WriteFile(Snow.SnowFile f)
        {
            // The leading version byte is 1; ReadFile reads files of version 0 differently.
            f.WriteByte(1);
            f.WriteVector3d(PlaneNormal);                          //法线  
            f.WriteBool(IsReversed);
            f.WriteByte((byte)Kind);
            // Only 多段, 135, 180, 变径套筒 and 搭接 write a segment array; other kinds end after the kind
            // byte.
            if (this.Kind != BeamHooKEnum.多段 && Kind != BeamHooKEnum._135度勾 && Kind != BeamHooKEnum._180度勾 && Kind != BeamHooKEnum.变径套筒 && Kind != BeamHooKEnum.搭接) return;
            // A null array is stored on this object as empty before writing, so reading it back
            // gives an empty array, not null.
            if (Segments == null) Segments = new HMStruct[0];
            HMStruct.WriteArray(f, Segments);
        }
        public static HookModel ReadFile(Snow.SnowFile f)
        {
            int ver = f.ReadByte(); //版本
            HookModel hook = new HookModel();
            hook.PlaneNormal = f.ReadVector3d();   //法线
            // Version 0 stored a text field where IsReversed now sits; it is read and discarded so
            // the following fields line up.
            if (ver == 0) VerClass.ReadFileText(f, VerClass.TextEncoding);
            else if (ver > 0) hook.IsReversed = f.ReadBool();
            hook.Kind = (BeamHooKEnum)f.ReadByte();
            // The negated test and the 搭接 clause together select the same five kinds WriteFile
            // writes arrays for, keeping both sides in step.
            if (!(hook.Kind != BeamHooKEnum.多段 && hook.Kind != BeamHooKEnum._135度勾 && hook.Kind != BeamHooKEnum._180度勾 && hook.Kind != BeamHooKEnum.变径套筒) || hook.Kind == BeamHooKEnum.搭接)
                hook.Segments = HMStruct.ReadArray(f);
            return hook;
        }
        #endregion

        #region 复制操作
        public HookModel Copy()
        {
            // Kind and PlaneNormal are assigned; Segments goes through a SnowFile.
            HookModel hook = new HookModel();
            hook.Kind = Kind;
            hook.PlaneNormal = PlaneNormal;
            SnowFile f = new SnowFile();
            HMStruct.WriteArray(f, Segments);
            // The file must be rewound after writing, or ReadArray would start reading at its end.
            f.Position = 0;
            hook.Segments = HMStruct.ReadArray(f);
            f.Close();
            return hook;
        }
        #endregion

        #region 钢筋弯曲调整函数
        /// <summary>
        /// 根据组合筋通筋 计算得出钩筋类型 钩筋具体是针对钩筋并且圆形法线 (主筋方向)
        /// </summary>
        /// <param name="PtA"></param>
        /// <param name="PtB"></param>
        /// <param name="area"></param>
        /// <param name="type"></param>
        /// <param name="WanGou"></param>
        /// <returns></returns>
        internal static HookModel CreateFromPoints(Point3d PtA, Point3d PtB, Area3D area, BeamGangJinType type, int WanGou)
        {
            HookModel af = new HookModel();
            // A is the true direction from PtA to PtB; B is the direction of their projections
            // onto the area's plane.
            Vector3d A = (PtB - PtA).Normal();
            Point3d PtA_ = area.ProjectPointToPlane(PtA), PtB_ = area.ProjectPointToPlane(PtB);
            // If the projections fall within 2 of each other, B is replaced by the direction from
            // PtA_ to a point 100 below PtB_.
            Vector3d B = (PtB_ - PtA_).Normal(); bool IsPing = GeometryHelpers.IsNear3d(PtA_, PtB_, 2);
            if(IsPing) //如果平行
            {
                Point3d pb = PtB_ - Vector3d.ZAxis * 100;
                B = (pb - PtA_).Normal();
            }
            // AA is the rounded angle between the true and projected directions.
            int AA = GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(A.Angle(B)));
            if (!(type == BeamGangJinType.下部筋))  //顶部筋水平顺势针108度 B 90  法线YZ面 X轴方向
            {
                // For bars other than 下部筋 with the start higher (or projections coinciding), AA
                // becomes AA-180 with normal A%B; otherwise AA is negated with normal B%A. AA 30
                // gives -150 or -30.
                if (PtA_.Z > PtB_.Z | IsPing)
                {
                    AA -= 180;
                    af.PlaneNormal = (A % B).Normal();
                }     
                else
                {
                    AA = -1 * AA;
                    af.PlaneNormal = (B % A).Normal();
                }
            }
            else  //底部筋反时针 90 108  
            {
                // For 下部筋 with the start higher, AA is kept with normal A%B; otherwise it becomes
                // 180-AA with normal B%A. AA 30 gives 30 or 150.
                if (PtA_.Z > PtB_.Z | IsPing)                   //正应该反弯第二次中间面
                {
                    af.PlaneNormal = (A % B).Normal();
                }
                else
                {
                    AA = 180 - AA;
                    af.PlaneNormal = (B % A).Normal();
                }
            }
            // The result is always a 多段 hook with a single segment.
            af.Add(AA, WanGou);
            return af;
        }
        internal static HookModel CreateFromPointsAlt(Point3d PtA, Point3d PtB, Area3D area, BeamGangJinType type, int WanGou)
        {
            HookModel af = new HookModel();
            Vector3d A = (PtB - PtA).Normal();
            Point3d PtA_ = area.ProjectPointToPlane(PtA), PtB_ = area.ProjectPointToPlane(PtB);
            Vector3d B = (PtB_ - PtA_).Normal(); bool IsPing = GeometryHelpers.IsNear3d(PtA_, PtB_, 2);
            if (IsPing) //如果平行
            {
                Point3d pb = PtB_ - Vector3d.ZAxis * 100;
                // Unlike CreateFromPoints, B is not normalised in the coincident case.
                B = pb-PtA_;
            }
            int AA = GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees(A.Angle(B)));     
            if (!(type == BeamGangJinType.下部筋))  //顶部筋水平顺势针108度 B 90  法线YZ面 X轴方向
            {
                // Bars other than 下部筋 start with normal A%B. Only when PtA_ lies more than 1 below
                // PtB_ does AA become AA-180 and the normal get R(); otherwise AA is negated.
                af.PlaneNormal = (A % B).Normal();
                if(PtA_.Z-PtB_.Z<-1.0)
                {
                    AA -= 180; af.PlaneNormal = af.PlaneNormal.R();
                }
                else
                {
                    AA = -1 * AA;
                }
            }                                      
            else  //底部筋反时针 90 108  
            {
                // For 下部筋 the higher or coincident case becomes 180-AA with normal A%B, and the
                // other case keeps AA with normal B%A. This is the reverse of CreateFromPoints: AA
                // 30 gives 150 or 30.
                if (PtA_.Z > PtB_.Z | IsPing)                   //正应该反弯第二次中间面
                {
                    AA = 180-AA; af.PlaneNormal = (A % B).Normal();
                }
                else
                {
                    af.PlaneNormal = (B % A).Normal();
                }
            }
            af.Add(AA, WanGou);
            return af;
        }
        #endregion

    }
}
