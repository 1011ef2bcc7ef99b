/*
 * Models a beam's diagonal (对角斜筋) and zigzag (折线筋) reinforcement as a drawable, draggable entity
 * that can be saved to file, with an optional hook on each bar end. Rebar paths come in as
 * GangJinPoint arrays through AddRebarGroup, which ReadFiele also calls. BuildDiagonalPolylines
 * and BuildZigzagPolylines convert those paths with To2dXZ, extend them by hook segments and cache
 * the result in gduiPoints and gzhePoints. Draw, ExportToBook and MeasureWidth all read the same
 * paths. WriteFiele and ReadFiele share one binary layout, so their field order must stay in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using BeamSettings;
using Grand;
using Snow;

namespace UtilityBeam
{
    //对角斜筋
    public class XieLaEntity : Entity, IDrag
    {       
        /// <summary>
        /// Offset applied in Draw through Translated. Drag only ever changes its Y, and it is
        /// written to and read back from file.
        /// </summary>
        internal Point3d Origin;

        /// <summary>
        /// Caches for the two Build methods. Once one is non-null, its Build method returns it
        /// unchanged, so later changes to hooks or rebar paths do not reach it while it stays set.
        /// </summary>
        List<Point2d>[] gduiPoints = null;
        List<Point2d>[] gzhePoints = null;

        [System.ComponentModel.Category("对角斜筋")]
        [Snow.Entity(Matching = true)]
        [DisplayName("级别直径")]
        public JB_ZJ DiagonalDiameter { get; set; }

        /// <summary>
        /// The eight string properties below all follow one pattern. The getter shows the matching
        /// hook field, or "" when that hook is null. The setter discards any assigned value, so
        /// editing the property does not change the hook.
        /// </summary>
        [Snow.Entity(Matching = true)]
        [DisplayName("左上端部")]
        [System.ComponentModel.Category("对角斜筋")]
        public string LeftUp
        {
            get
            {
                if (this.LeftUpHook == null) return "";
                return LeftUpHook.ToString();
            }
            set
            {
            }
        }
        [Snow.Entity(Matching = true)]
        [DisplayName("左下端部")]
        [System.ComponentModel.Category("对角斜筋")]
        public string LeftBo
        {
            get
            {
                if (this.LeftBoHook == null) return "";
                return LeftBoHook.ToString();
            }
            set
            {
            }
        }
        [Snow.Entity(Matching = true)]
        [DisplayName("右上端部")]
        [System.ComponentModel.Category("对角斜筋")]
        public string RightUp
        {
            get
            {
                if (this.RightUpHook == null) return "";
                return RightUpHook.ToString();
            }
            set
            {
            }
        }
        [Snow.Entity(Matching = true)]
        [DisplayName("右下端部")]
        [System.ComponentModel.Category("对角斜筋")]
        public string RightBo
        {
            get
            {
                if (this.RightBoHook == null) return "";
                return RightBoHook.ToString();
            }
            set
            {
            }
        }
        /// <summary>
        /// Diameter and grade of the zigzag bars. It is written to file only when ZigzagIds is
        /// non-null.
        /// </summary>
        [Snow.Entity(Matching = true)]
        [DisplayName("级别直径")]
        [System.ComponentModel.Category("折线筋")]
        public JB_ZJ ZigzagDiameter { get; set; }

        [Snow.Entity(Matching = true)]
        [DisplayName("左直起端部")]
        [System.ComponentModel.Category("折线筋")]
        public string Left_Hook_Zhe_Zhi
        {
            get
            {
                if (this.LeftStraightHook == null)
                    return "";
                return LeftStraightHook.ToString();
            }
            set
            {
            }
        }
        [Snow.Entity(Matching = true)]
        [DisplayName("左斜起端部")]
        [System.ComponentModel.Category("折线筋")]
        public string Left_Hook_Zhe_Xie
        {
            get
            {
                if (this.LeftSlantHook == null)
                    return "";
                return LeftSlantHook.ToString();
            }
            set
            {
            }
        }

        [Snow.Entity(Matching = true)]
        [DisplayName("右直起端部")]
        [System.ComponentModel.Category("折线筋")]
        public string Right_Hook_Zhe_Zhi
        {
            get
            {
                if (this.RightStraightHook == null)
                    return "";
                return RightStraightHook.ToString();
            }
            set
            {
            }
        }
        [Snow.Entity(Matching = true)]
        [DisplayName("右斜起端部")]
        [System.ComponentModel.Category("折线筋")]
        public string Right_Hook_Zhe_Xie
        {
            get
            {
                if (this.RightSlantHook == null)
                    return "";
                return RightSlantHook.ToString();
            }
            set
            {
            }
        }

        /// <summary>
        /// Leaves every hook field and rebar array null, so Draw, ExportToBook and MeasureWidth
        /// skip both bar families until AddRebarGroup supplies paths.
        /// </summary>
        public XieLaEntity()
        {
            Origin = new Point3d();
            this.gduiPoints = null;
            this.gzhePoints = null;
            this.Layer = "多媒体";
        }
        /// <summary>
        /// Same state as the parameterless constructor, plus the two diameters.
        /// </summary>
        public XieLaEntity(JB_ZJ duiJZ,JB_ZJ zheJZ)
        {
            Origin = new Point3d();
            this.gduiPoints = null;
            this.gzhePoints = null;
            this.Layer = "多媒体";
            this.DiagonalDiameter = duiJZ;
            this.ZigzagDiameter = zheJZ;
        }
        /// <summary>
        /// The drawing sits between PushMatrix and PopMatrix, so the Origin translation applies
        /// only to this entity. Polylines are drawn with their hooks, but the labels show segment
        /// lengths of the raw paths without hooks.
        /// </summary>
        public override void Draw(Geometry g)
        {
            g.PushMatrix();
            g.Translated(Origin);
            // The zigzag family is drawn first, in green. It needs at least four paths, because
            // BuildZigzagPolylines indexes paths 0 to 3.
            if (ZigzagRebar != null)
            {
                g.SetColor(System.Drawing.Color.Green);
                List<Point2d>[] s1 = BuildZigzagPolylines();
                for (int i = 0; i < 4; i++)
                {
                    g.DrawPolyline(s1[i], 20, false);
                }
                // Labels each segment of raw zigzag paths 0 and 1 with its length rounded to five
                // decimals.
                var p1 = ZigzagRebar[0].Select(F => F.To2dXZ()).ToList();
                for (int j = 0; j < p1.Count - 1; j++)
                    Geometry.DrawLineString(g, GeometryHelpers.RoundToFiveDecimals((p1[j] - p1[j + 1]).Length()).ToString(), p1[j], p1[j + 1], 150, 40, 0.7);
                var p2 = ZigzagRebar[1].Select(F => F.To2dXZ()).ToList();
                for (int j = 0; j < p2.Count - 1; j++)
                    Geometry.DrawLineString(g, GeometryHelpers.RoundToFiveDecimals((p2[j] - p2[j + 1]).Length()).ToString(), p2[j], p2[j + 1], 150, 40, 0.7);
            }
            // Diagonal bars are drawn in red from the two polylines built from group 0.
            if (DiagonalRebars!=null)
            {
                g.SetColor(System.Drawing.Color.Red);
                List<Point2d>[] s1 = BuildDiagonalPolylines();
                for (int i = 0; i < 2; i++)
                {
                    g.DrawPolyline(s1[i], 20, false);
                }
                var p1 = DiagonalRebars[0][0].Select(F => F.To2dXZ()).ToList();
                for (int j = 0; j < p1.Count - 1; j++)
                    Geometry.DrawLineString(g, GeometryHelpers.RoundToFiveDecimals((p1[j] - p1[j + 1]).Length()).ToString(), p1[j], p1[j + 1], 150, 40, 0.7);
                // The second raw diagonal path is labelled only when group 0 holds more than two
                // paths.
                if (DiagonalRebars[0].Count>2)
                {
                    var p2 = DiagonalRebars[0][1].Select(F => F.To2dXZ()).ToList();
                    for (int j = 0; j < p2.Count - 1; j++)
                        Geometry.DrawLineString(g, GeometryHelpers.RoundToFiveDecimals((p2[j] - p2[j + 1]).Length()).ToString(), p2[j], p2[j + 1], 150, 40, 0.7);
                }
            }
            g.PopMatrix();
        }

        /// <summary>
        /// Hook definitions for the diagonal bar ends. A null field means that end has no hook.
        /// Only Segments[0] is read, for its Length, HAngle and Angle.
        /// </summary>
        internal HookModel RightBoHook;
        internal HookModel RightUpHook;
        internal HookModel LeftUpHook;
        internal HookModel LeftBoHook;

        /// <summary>
        /// Hook definitions for the zigzag bar ends, with the same null meaning.
        /// </summary>
        internal HookModel LeftStraightHook;
        internal HookModel LeftSlantHook;
        internal HookModel RightStraightHook;
        internal HookModel RightSlantHook;

        /// <summary>
        /// Each element is one group of diagonal paths. Drawing, building and width measurement
        /// read only group 0. WriteFiele writes every group.
        /// </summary>
        internal List<GangJinPoint[]>[] DiagonalRebars;
        /// <summary>
        /// Id lists kept at the same index as the groups in DiagonalRebars. ExportToBook counts the
        /// ids in all groups to get the bar quantity.
        /// </summary>
        internal List<int>[] DiagonalRebarIds;
        /// <summary>
        /// Zigzag paths. Building and Draw need at least four of them, and MeasureWidth reads only
        /// path 0.
        /// </summary>
        internal List<GangJinPoint[]> ZigzagRebar;
        internal List<int> ZigzagIds;

        /// <summary>
        /// Returns two polylines built from paths 0 and 1 of group 0, each with up to two hook
        /// points added. Each hook point is the end point plus the unit direction of the end
        /// segment, rotated by the hook's HAngle and scaled by its Length. Each path needs at least
        /// two points.
        /// </summary>
        internal List<Point2d>[] BuildDiagonalPolylines()
        {
            List<Point2d>[] result = new List<Point2d>[2];
            // With no diagonal rebar it returns an array of two nulls, and nothing is cached.
            if (DiagonalRebars == null) return result;
            if (gduiPoints != null)
                return gduiPoints;
            for (int p = 0; p < 2; p++)
            {
                var full = DiagonalRebars[0][p];
                var pts2seg = full.Select(F => F.To2dXZ()).ToList();
                // Path 0 takes RightBoHook at its end and LeftUpHook at its start. Path 1 takes
                // RightUpHook at its end and LeftBoHook at its start.
                if (p == 0)
                {
                    // The end hook is appended before the start hook is inserted, so indices nlast
                    // and 0 still point at the original end points.
                    if (RightBoHook != null)
                    {
                        int nlast = pts2seg.Count - 1;
                        var seg = RightBoHook.Segments[0];
                        var v1 = pts2seg[nlast] - pts2seg[nlast - 1];
                        v1 = v1.Normal();
                        // Example: a last segment from (0,0) to (100,0) gives v1 = (1,0). With
                        // HAngle 0 and Length 50, the new point is (150,0).
                        var newpt = pts2seg[nlast] + v1.Rotate(-seg.HAngle) * seg.Length;
                        pts2seg.Add(newpt);
                    }
                    if (LeftUpHook != null)
                    {
                        var seg = LeftUpHook.Segments[0];
                        Point2d rp = pts2seg[0];
                        var v1 = pts2seg[0] - pts2seg[1];
                        v1 = v1.Normal();
                        // The rotation sign depends on the hook's Angle: +HAngle when it is
                        // exactly 90, otherwise −HAngle.
                        var s345 = LeftUpHook.Segments[0].Angle == 90 ? 1.0 : -1.0;
                        var newpt = rp + v1.Rotate(s345 * LeftUpHook.Segments[0].HAngle) * seg.Length;
                        pts2seg.Insert(0, newpt);
                    }
                }
                else
                {
                    {
                        if (RightUpHook != null)
                        {
                            int nlast = pts2seg.Count - 1;
                            var seg = RightUpHook.Segments[0];
                            var v1 = pts2seg[nlast] - pts2seg[nlast - 1];
                            v1 = v1.Normal();
                            // Signs are the reverse of LeftUpHook's: −HAngle when Angle is 90,
                            // otherwise +HAngle.
                            var s345 = RightUpHook.Segments[0].Angle == 90 ? -1.0 : 1.0;
                            var newpt = pts2seg[nlast] + v1.Rotate(s345 * RightUpHook.Segments[0].HAngle) * seg.Length;
                            pts2seg.Add(newpt);
                        }
                        if (LeftBoHook != null)
                        {
                            var seg = LeftBoHook.Segments[0];
                            Point2d rp = pts2seg[0];
                            var v1 = pts2seg[0] - pts2seg[1];
                            v1 = v1.Normal();
                            // LeftBoHook always rotates by +HAngle, with no dependence on Angle.
                            var newpt = rp + v1.Rotate(LeftBoHook.Segments[0].HAngle) * seg.Length;
                            pts2seg.Insert(0, newpt);
                        }
                    }
                }
                result[p] = pts2seg;
            }
            // Caches a copy of the array, but it holds the same List instances that are returned.
            // Callers that must change a polyline take a ToList copy, as ExportToBook does.
            gduiPoints = result.ToArray();
            return result;
        }
        /// <summary>
        /// Builds four zigzag polylines. Even paths (0, 2) take RightSlantHook at the end and
        /// LeftStraightHook at the start. Odd paths (1, 3) take RightStraightHook at the end and
        /// LeftSlantHook at the start. HAngle signs flip between the first pair (0, 1) and the
        /// second pair (2, 3).
        /// </summary>
        internal List<Point2d>[] BuildZigzagPolylines()
        {
            List<Point2d>[] result = new List<Point2d>[4];
            if (ZigzagRebar == null) return result;
            // A null ZigzagRebar returns four nulls. A non-null cache is returned as is.
            if (gzhePoints != null) return gzhePoints;
            List<GangJinPoint[]> pts = ZigzagRebar;
            for (int p = 0; p < 4; p++)
            {
                var full = pts[p];
                var pts2seg = full.Select(F => F.To2dXZ()).ToList();
                // End hooks are anchored at point 2, along the direction from point 1 to point 2,
                // so every path needs at least three points. The new point is appended after the
                // last point.
                if (RightStraightHook != null && p % 2 == 1)
                {
                    // Path 1 rotates by −HAngle and path 3 by +HAngle. RightSlantHook below does
                    // the same for paths 0 and 2.
                    var jiaduhu = p == 1 ? -RightStraightHook.Segments[0].HAngle : RightStraightHook.Segments[0].HAngle;
                    var seg = RightStraightHook.Segments[0];
                    Point2d rp = pts2seg[2];
                    var v1 = pts2seg[2] - pts2seg[1];
                    v1 = v1.Normal();
                    var newpt = rp + v1.Rotate(jiaduhu) * seg.Length;
                    pts2seg.Add(newpt);
                }
                if (RightSlantHook != null && p % 2 == 0)
                {
                    var jiaduhu = p == 0 ? -RightSlantHook.Segments[0].HAngle : RightSlantHook.Segments[0].HAngle;
                    var seg = RightSlantHook.Segments[0];
                    Point2d rp = pts2seg[2];
                    var v1 = pts2seg[2] - pts2seg[1];
                    v1 = v1.Normal();
                    var newpt = rp + v1.Rotate(jiaduhu) * seg.Length;
                    pts2seg.Add(newpt);
                }
                // Start hooks are inserted only after end hooks have been appended. Inserting
                // first would shift point 2 to index 3 and move the end-hook anchor.
                if (LeftStraightHook != null && p % 2 == 0)
                {
                    // Path 0 rotates by +HAngle and path 2 by −HAngle. LeftSlantHook does the same
                    // for paths 1 and 3.
                    var jiaduhu = p == 0 ? LeftStraightHook.Segments[0].HAngle : -LeftStraightHook.Segments[0].HAngle;
                    var seg = LeftStraightHook.Segments[0];
                    Point2d rp = pts2seg[0];
                    var v1 = pts2seg[0] - pts2seg[1];
                    v1 = v1.Normal();
                    var newpt = rp + v1.Rotate(jiaduhu) * seg.Length;
                    pts2seg.Insert(0, newpt);
                }
                if (LeftSlantHook != null && p % 2 == 1)
                {
                    var jiaduhu = p == 1 ? LeftSlantHook.Segments[0].HAngle : -LeftSlantHook.Segments[0].HAngle;
                    var seg = LeftSlantHook.Segments[0];
                    Point2d rp = pts2seg[0];
                    var v1 = pts2seg[0] - pts2seg[1];
                    v1 = v1.Normal();
                    var newpt = rp + v1.Rotate(jiaduhu) * seg.Length;
                    pts2seg.Insert(0, newpt);
                }
                result[p] = pts2seg;
            }
            // Same sharing as the diagonal cache: the cached array and the returned array hold the
            // same lists.
            gzhePoints = result.ToArray();
            return result;
        }
        /// <summary>
        /// Layout in order: a header byte 0, then Origin, then a hook-presence byte, then the
        /// present hooks in bit order, then a ushort count of diagonal groups, then an optional
        /// zigzag block. ReadFiele must read in exactly this order.
        /// </summary>
        public override void WriteFiele(SnowFile f)
        {
            f.WriteByte(0);
            f.WritePoint3d(Origin);
            // One bit per hook, from 1 for LeftUpHook to 128 for RightBoHook. Example: only
            // LeftUpHook and RightBoHook present gives 1 | 128 = 129.
            byte dfg = 0;
            if (LeftUpHook != null) dfg |= 1;
            if (LeftBoHook != null) dfg |= 2;
            if (LeftSlantHook != null) dfg |= 4;
            if (LeftStraightHook != null) dfg |= 8;
            if (RightSlantHook != null) dfg |= 16;
            if (RightStraightHook != null) dfg |= 32;
            if (RightUpHook != null) dfg |= 64;
            if (RightBoHook != null) dfg |= 128;
            f.WriteByte(dfg);
            if ((dfg & 1) == 1) LeftUpHook.WriteFile(f);
            if ((dfg & 2) == 2) LeftBoHook.WriteFile(f);
            if ((dfg & 4) == 4) LeftSlantHook.WriteFile(f);
            if ((dfg & 8) == 8) LeftStraightHook.WriteFile(f);
            if ((dfg & 16) == 16) RightSlantHook.WriteFile(f);
            if ((dfg & 32) == 32) RightStraightHook.WriteFile(f);
            if ((dfg & 64) == 64) RightUpHook.WriteFile(f);
            if ((dfg & 128) == 128) RightBoHook.WriteFile(f);
            // Count of diagonal groups, cast to ushort. DiagonalDiameter is written only when the
            // count is above zero, and the reader follows the same rule.
            int n = DiagonalRebars == null ? 0 : DiagonalRebars.Length;
            f.WriteUInt16((ushort)n);
            bool dede;
            if (n > 0)
            {
                f.WriteObject<JB_ZJ>(DiagonalDiameter);
                // For each group, its id array goes before its path list, matching the read loop.
                for (int p = 0; p < DiagonalRebars.Length; p++)
                {
                    List<GangJinPoint[]> wk = DiagonalRebars[p];
                    f.WriteInt32Array(DiagonalRebarIds[p]);
                    GangJinPoint.WritePathList(f, wk);
                }
            }
            // Zigzag presence is keyed on ZigzagIds. AddRebarGroup sets it together with
            // ZigzagRebar.
            dede = ZigzagIds != null;
            f.WriteBool(dede);
            if (dede)
            {
                f.WriteObject<JB_ZJ>(ZigzagDiameter);
                f.WriteInt32Array(ZigzagIds);
                GangJinPoint.WritePathList(f, ZigzagRebar);
            }
        }
        /// <summary>
        /// Reads the WriteFiele layout back. Hooks are set only for bits that are present, so a
        /// hook already set and missing from the file keeps its old value.
        /// </summary>
        public override void ReadFiele(SnowFile f)
        {
            int head = f.ReadByte();
            this.Origin = f.ReadPoint3d();
            int dfg = f.ReadByte();
            if ((dfg & 1) == 1) LeftUpHook = HookModel.ReadFile(f);
            if ((dfg & 2) == 2) LeftBoHook = HookModel.ReadFile(f);
            if ((dfg & 4) == 4) LeftSlantHook = HookModel.ReadFile(f);
            if ((dfg & 8) == 8) LeftStraightHook = HookModel.ReadFile(f);
            if ((dfg & 16) == 16) RightSlantHook = HookModel.ReadFile(f);
            if ((dfg & 32) == 32) RightStraightHook = HookModel.ReadFile(f);
            if ((dfg & 64) == 64) RightUpHook = HookModel.ReadFile(f);
            if ((dfg & 128) == 128) RightBoHook = HookModel.ReadFile(f);
            // Each group goes through AddRebarGroup, so reading onto an entity that already has
            // diagonal groups appends to them.
            int n = f.ReadUInt16();
            if (n > 0)
            {
                DiagonalDiameter = f.ReadObject<JB_ZJ>();
                for (int i = 0; i < n; i++)
                {
                    List<int> ys = f.ReadInt32Array().ToList();
                    AddRebarGroup(GangJinPoint.ReadPathList(f), ys, BeamGangJinType.对角斜筋);
                }
            }
            // The zigzag block replaces any existing zigzag paths and ids.
            bool haszhe = f.ReadBool();
            if (haszhe)
            {
                ZigzagDiameter = f.ReadObject<JB_ZJ>();
                List<int> ys2 = f.ReadInt32Array().ToList();
                AddRebarGroup(GangJinPoint.ReadPathList(f), ys2, BeamGangJinType.折线筋);
            }
        }
        /// <summary>
        /// Stores rebar paths by bar type. The diagonal type adds a new group, the zigzag type
        /// replaces the current set, and any other type is ignored.
        /// </summary>
        internal void AddRebarGroup(List<GangJinPoint[]> points, List<int> ys, BeamGangJinType a)
        {
            switch (a)
            {
                case BeamGangJinType.对角斜筋:
                    // Empty arrays are created first so that ArrayLastAdd gets non-null arrays the
                    // first time.
                    if (DiagonalRebars == null)
                    {
                        DiagonalRebars = new List<GangJinPoint[]>[0];
                        DiagonalRebarIds = new List<int>[0];
                    }
                    // ys is copied with ToList, so later changes to the caller's list do not reach
                    // the stored ids.
                    Overt.ArrayLastAdd<List<GangJinPoint[]>>(ref DiagonalRebars, points);
                    Overt.ArrayLastAdd<List<int>>(ref DiagonalRebarIds, ys.ToList());
                    break;
                case BeamGangJinType.折线筋:
                    ZigzagRebar = points;
                    ZigzagIds = ys.ToList();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Only the Y component is applied. X and Z of v are ignored.
        /// </summary>
        public void Drag(Vector3d v)
        {
            this.Origin.Y += v.Y;
        }
        /// <summary>
        /// Resets Origin to zero and then drags it by v.Y, so Origin changes as a side effect. It
        /// then returns the extent along the 2D Y axis of every path in diagonal group 0 plus
        /// zigzag path 0, rounded with RoundToTenth.
        /// </summary>
        internal int MeasureWidth(Vector3d v)
        {
            this.Origin = new Point3d();
            Drag(v);
            RooBound2d bounds = new RooBound2d();
            if (DiagonalRebars != null)
            {
                var pts0 = DiagonalRebars[0];
                foreach (var pts in pts0)
                {
                    bounds.AddRange(pts.Select(F => F.To2dXZ()).ToList());
                }
            }
            // Only zigzag path 0 counts toward the bounds.
            if (ZigzagRebar != null)
            {
                bounds.AddRange(ZigzagRebar[0].Select(F => F.To2dXZ()).ToList());
            }
            return GeometryHelpers.RoundToTenth(Math.Abs(bounds.MaxY - bounds.MinY));
        }
        /// <summary>
        /// Treats two polylines as matching when they have the same point count and each pair of
        /// segments has squared lengths within 5. Example: lengths 100 and 100.02 give 10000
        /// against 10004.0004, a difference of about 4, which matches. With rev set, pts2 is
        /// reversed in place, so callers pass copies.
        /// </summary>
        private bool CompareSeg(List<Point2d> pts1, List<Point2d> pts2, bool rev=true)
        {
            if (pts1.Count != pts2.Count) return false;
            if (rev)
                pts2.Reverse();
            for (int j = 0; j < pts1.Count - 1; j++)
            {
                var seg1 = pts1[j] - pts1[j + 1];
                var seg2 = pts2[j] - pts2[j + 1];
                if (Math.Abs(seg1.LengthSqrd() - seg2.LengthSqrd()) > 5)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Writes one output record per diagonal polyline and per zigzag polyline. When the paired
        /// polylines match by CompareSeg, only the first of each pair is written, with a doubled
        /// quantity.
        /// </summary>
        internal void ExportToBook(BookOutput Output, string JS,int JSL)
        {

            if (DiagonalRebars != null)
            {
                List<Point2d>[] s1 = BuildDiagonalPolylines();
                // The diagonal pair is tried reversed first and then in the same direction.
                bool fg = CompareSeg(s1[0].ToList(), s1[1].ToList());
                if (!fg)
                    fg = CompareSeg(s1[0].ToList(), s1[1].ToList(), false);
                for (int i = 0; i < 2; i++)
                {
                    List<Point2d> pts = s1[i];
                    Output.Start();
                    Output.JSL = JSL;
                    string bgs = "";
                    int nn = 0;
                    // The quantity sums the ids in all diagonal groups. Example: groups with 3 and
                    // 2 ids give nn = 5, and the prefix is "10" when the two bars match, otherwise
                    // "5".
                    foreach (var F in DiagonalRebarIds)
                        nn += F.Count;
                    Output.SLJBZJ = (nn * (fg ? 2 : 1)).ToString() + DiagonalDiameter.ToString();
                    // Every point gets an empty Jentou entry. A length is added from the second
                    // point on, so n points give n−1 lengths.
                    for (int j = 0; j < pts.Count; j++)
                    {
                        Output.AddPoint(pts[j].X, pts[j].Y, 0);
                        Output.AddJentou("", 0);
                        if (j > 0)
                            Output.AddLength(GeometryHelpers.RoundToFiveDecimals((pts[j] - pts[j - 1]).Length()), 0);
                    }
                    if (i == 0)
                    {
                        if (LeftUpHook != null)
                            bgs += System.Math.Abs(LeftUpHook.Segments[0].Angle)+ "：左端上斜起:";
                        // For a raw three-point path, the note adds the angle between its first
                        // and second segment directions, in degrees, rounded to a tenth.
                        if (DiagonalRebars[0][0].Length == 3)
                        {
                            var ff = DiagonalRebars[0][0].Select(F => F.To2dXZ()).ToList();
                            bgs += GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees((ff[1] - ff[0]).Normal().Angle((ff[2] - ff[1]).Normal()))) + ":左端直起3";
                        }
                        if (RightBoHook != null)
                            bgs += System.Math.Abs(RightBoHook.Segments[0].Angle) + ":左端下斜起:";
                    }
                    else
                    {
                        if (LeftBoHook != null)
                            bgs += System.Math.Abs(LeftBoHook.Segments[0].Angle) + "：右端上斜起:";
                        if (DiagonalRebars[0][1].Length == 3)
                        {
                            var ff = DiagonalRebars[0][1].Select(F => F.To2dXZ()).ToList();
                            bgs += GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees((ff[1] - ff[0]).Normal().Angle((ff[2] - ff[1]).Normal()))) + "：右端直起3";
                        }
                        if (RightUpHook != null)
                            bgs += System.Math.Abs(RightUpHook.Segments[0].Angle) + "：右端下斜起:";
                    }
                    // Trailing commas and then colons are trimmed from the hook notes.
                    Output.BeiZhu = JS + ":对角斜筋(" + bgs.TrimEnd(',').TrimEnd(':');
                    Output.End();
                    // With matching bars, the second polyline is skipped because the doubled
                    // quantity already counts it.
                    if (fg)
                        break;
                }
            }
            if (ZigzagRebar != null)
            {
                List<Point2d>[] s1 = BuildZigzagPolylines();
                // Zigzag paths 0 and 1 are compared only in reversed order.
                bool fg = CompareSeg(s1[0].ToList(), s1[1].ToList());
                int count = ZigzagIds.Count;
                for (int sd = 0; sd < 2; sd++)
                {
                    List<Point2d> pts = s1[sd];
                    Output.Start();
                    Output.JSL = JSL;
                    string bgs = "";
                    // Example: 3 ids give a prefix of "12" when the bars match and "6" when they
                    // do not.
                    Output.SLJBZJ = (count * (fg ? 4 : 2)).ToString() + ZigzagDiameter.ToString();
                    for (int j = 0; j < pts.Count; j++)
                    {
                        Output.AddPoint(pts[j].X, pts[j].Y, 0);
                        Output.AddJentou("", 0);
                        if (j > 0)
                            Output.AddLength(GeometryHelpers.RoundToFiveDecimals((pts[j] - pts[j - 1]).Length()), 0);
                    }
                    // The bend-angle note below always comes from raw zigzag path 0, for both
                    // records.
                    var p2 = ZigzagRebar[0].Select(F => F.To2dXZ()).ToList();
                    if (LeftStraightHook != null && sd % 2 == 0)
                    {
                        bgs += System.Math.Abs(LeftStraightHook.Segments[0].Angle) + ":左端上斜起:";
                    }
                    if (LeftSlantHook != null && sd % 2 == 1)
                    {
                        bgs += System.Math.Abs(LeftSlantHook.Segments[0].Angle) + ":左端下斜起:";
                    }
                    {
                        // This angle is added whatever hooks are present and needs path 0 to have
                        // at least three points.
                        bgs += GeometryHelpers.RoundToTenth(StaticDebugClass.ToDegrees((p2[1] - p2[0]).Normal().Angle((p2[2] - p2[1]).Normal()))) + ":左端直起3:";
                    }
                    if (RightStraightHook != null && sd % 2 == 1)
                    {
                        bgs += System.Math.Abs(RightStraightHook.Segments[0].Angle) + ":右端上斜起:";
                    }
                    if (RightSlantHook != null && sd % 2 == 0)
                    {
                        bgs += System.Math.Abs(RightSlantHook.Segments[0].Angle) + ":右端下斜起:";
                    }
                    // Only trailing commas are trimmed here, so the text keeps its trailing colon.
                    Output.BeiZhu = JS + ":折线筋(" + bgs.TrimEnd(',');
                    Output.End();
                    if (fg)
                        break;

                }
            }
        }
    }
}
