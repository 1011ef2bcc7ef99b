// The wall commands of the page 墙计算 (WallGrapControl), known only by the calls its buttons make.
// The settings come from the page's first tab (WallProperty); a checked bearing strip (承载条)
// stands in for the fields it holds (width, horizontal and vertical bars, ties). What the page
// shows no more of is the plainest reading of those settings, said at each member.
using System;
using System.Collections.Generic;
using System.Globalization;
using Grand;
using Snow;

namespace EvroZo
{
    /// <summary>画墙: walls between picked points, each next wall from the end of the last.</summary>
    public static class WallDrawCommand
    {
        static WallGrapControl.WallProperty setup;
        static WallGrapControl.WallPropertyBase specs;
        static Func<string> mark;

        internal static void Start(WallGrapControl.WallProperty p, WallGrapControl.WallChengZaiTiao strip, Func<string> nextMark)
        {
            setup = p;
            specs = (WallGrapControl.WallPropertyBase)strip ?? p;
            mark = nextMark;
        }

        /// <summary>
        /// A start, then each point picked ends a wall (the strip's width, the storey height, the
        /// next mark, the ties) with its bars, until cancelled; each wall is one undo step.
        /// </summary>
        public static void Draw(Editor ed)
        {
            PromptPointResult a = ed.GetPoint("请点取墙起点");
            if (a.Status != PromptStatus.OK) return;
            Point2d p = a.Value.To2d();
            while (true)
            {
                PromptPointResult b = ed.GetPoint("请点取墙终点", p.To3d());
                if (b.Status != PromptStatus.OK) return;
                Point2d q = b.Value.To2d();
                if ((q - p).Length() < 1) continue;
                WallGrap w = new WallGrap(p, q, specs.Width, setup.Height) { NumString = mark(), LaGou = specs.LaGou };
                WallBars.Lay(w, setup, specs, 0, (q - p).Length());
                ed.StartRecord();
                ed.AddEntity(w, true);
                ed.EndRecord();
                ed.Draw();
                p = q;
            }
        }
    }

    /// <summary>算墙: the picked walls' bars laid again and their wall points (vertical bars) laid.</summary>
    public static class WallCalcCommand
    {
        static WallGrapControl.WallProperty setup;
        static WallGrapControl.WallPropertyBase specs;

        internal static void Start(WallGrapControl.WallProperty p, WallGrapControl.WallChengZaiTiao strip)
        {
            setup = p;
            specs = (WallGrapControl.WallPropertyBase)strip ?? p;
        }

        /// <summary>True when the vertical bars have no spacing (no wall point could be laid).</summary>
        public static bool HasError()
        {
            JB_2ZJ_JJ jb;
            uint pai;
            specs.GetLiJin(out jb, out pai);
            return jb.JJ < 1;
        }

        /// <summary>
        /// For each picked wall: an end that lies in another wall takes its bars on to that wall's
        /// far face and stops its wall point at that wall's near face (the vertical bars there are
        /// that wall's); a free end takes both to the wall's own end. The bars keep the end cover;
        /// the wall point (立筋, rows, start distance, splices, remark) replaces the ones already
        /// in the wall. One undo step.
        /// </summary>
        public static void Draw(Editor ed)
        {
            PromptEntitySResult r = ed.SelectEntityS("请选择要计算的墙", e => e is WallGrap);
            if (r.Status != PromptStatus.OK) return;
            List<WallGrap> walls = new List<WallGrap>();
            List<WallGrapPoint> points = new List<WallGrapPoint>();
            ed.ForEach(e =>
            {
                if (e is WallGrap) walls.Add((WallGrap)e);
                else if (e is WallGrapPoint) points.Add((WallGrapPoint)e);
            });
            JB_2ZJ_JJ jb;
            uint pai;
            specs.GetLiJin(out jb, out pai);
            ed.StartRecord();
            foreach (WallGrap w in r.Value)
            {
                double len = (w.EPoint - w.SPoint).Length(), sNear, sFar, eNear, eFar;
                Vector2d n = (w.EPoint - w.SPoint).Normal();
                bool s = Meet(w, false, walls, out sNear, out sFar), e = Meet(w, true, walls, out eNear, out eFar);
                ed.AddRecord(new RevokeModify(w));
                WallBars.Lay(w, setup, specs, s ? -sFar : 0, len + (e ? eFar : 0));
                ed.Created(w);
                List<SegmentLine2d> inside = new List<SegmentLine2d>();
                ed.Remove(points.FindAll(p => w.Intersect(p, inside)));
                ed.AddEntity(new WallGrapPoint(w.SPoint - n * (s ? sNear : 0), w.EPoint + n * (e ? eNear : 0), jb, pai,
                    setup.LiQB, specs.LijinTJE, specs.LijinTJEB, setup.Beizu));
            }
            ed.EndRecord();
            ed.Draw();
        }

        /// <summary>
        /// Whether the wall's start (atEnd false) or end lies in another wall; near and far are then
        /// the distances from that end, outwards along the wall, to the other wall's two faces.
        /// </summary>
        static bool Meet(WallGrap w, bool atEnd, List<WallGrap> walls, out double near, out double far)
        {
            near = far = 0;
            Point2d p = atEnd ? w.EPoint : w.SPoint;
            Vector2d d = (atEnd ? w.EPoint - w.SPoint : w.SPoint - w.EPoint).Normal();
            foreach (WallGrap o in walls)
            {
                if (o == w || !o.Intersect(new WallGrapPoint.LIJIN_DATA(p, null))) continue;
                Vector2d m = (o.EPoint - o.SPoint).Normal().Rotate90();
                double c = d * m, h = m * (p - o.SPoint), r = o.Width / 2.0;
                // A wall running along the other one meets no face across it.
                if (Math.Abs(c) < 1e-6) continue;
                double t1 = (r - h) / c, t2 = (-r - h) / c;
                near = Math.Min(t1, t2);
                far = Math.Max(t1, t2);
                return true;
            }
            return false;
        }
    }

    /// <summary>延伸墙: walls extended to picked boundaries.</summary>
    public static class WallExtendCommand
    {
        /// <summary>
        /// The boundaries first; then each box dragged over wall ends: the end of each wall in it
        /// nearer the box's middle goes to where the wall's axis meets a boundary (the wall's own
        /// corner grip slides it along the axis), and the wall's bars in the box go on by the same
        /// length (WallGrap.Extend, the typed-length kind it takes). One undo step a box, until
        /// cancelled.
        /// </summary>
        public static void Run(Editor ed)
        {
            PromptEntitySResult b = ed.SelectEntityS("请选择延伸边界");
            if (b.Status != PromptStatus.OK) return;
            List<Entity> bounds = new List<Entity>(b.Value);
            while (true)
            {
                PromptEntitySResult r = ed.PickEntityS("请框选要延伸的墙端", e => e is WallGrap && !bounds.Contains(e));
                if (r.Status != PromptStatus.OK) return;
                Point2d c = r.Bound.MPoint;
                ed.StartRecord();
                foreach (WallGrap w in r.Value)
                {
                    Vector2d n = (w.EPoint - w.SPoint).Normal();
                    bool atEnd = n * (c - w.SPoint) >= (w.EPoint - w.SPoint).Length() / 2;
                    ExtendEntity ext = new ExtendEntity { Editor = ed, Bound = r.Bound, Boundarys = bounds };
                    Point2d? s = null, e = null;
                    ext.Intersect(new SegmentLine2d(w.SPoint, w.EPoint), ref s, ref e);
                    Point2d? to = atEnd ? e : s;
                    if (to == null) continue;
                    Point2d end = atEnd ? w.EPoint : w.SPoint;
                    Vector2d move = to.Value - end;
                    ed.AddRecord(new RevokeModify(w));
                    w.MoveGripPoints(new Grip(w, end.To3d(), atEnd ? 3 : 1), move.To3d());
                    ext.IsKeyword = true;
                    ext.Expression = move.Length().ToString(CultureInfo.InvariantCulture);
                    w.Extend(ext);
                    ed.Created(w);
                }
                ed.EndRecord();
                ed.Draw();
            }
        }
    }

    /// <summary>The horizontal bars of a wall, from the settings.</summary>
    static class WallBars
    {
        /// <summary>
        /// The wall's bars laid anew between a and b (distances along its axis from its start),
        /// less the end cover (保护层(两端)): one bar for each spec of 水平筋, the first 位置偏移 off the
        /// axis on the side away from the label, each next one as far again; the raw length
        /// (原材长) and the lap length (搭接长度) give the joints; a hook length (弯钩长度) gives
        /// both ends a straight leg of that length.
        /// </summary>
        internal static void Lay(WallGrap w, WallGrapControl.WallProperty setup, WallGrapControl.WallPropertyBase specs, double a, double b)
        {
            for (int i = w.Count - 1; i >= 0; i--) w.RemoveSteelLine(w.GetSteelLine(i));
            Vector2d n = (w.EPoint - w.SPoint).Normal(), off = n.Rotate90() * -(double)setup.LOFF;
            SL_2JB_2ZJ_JJ[] jbs = specs.GetJbs();
            for (int i = 0; i < jbs.Length; i++)
            {
                SteelLine bar = new SteelLine(jbs[i], w.SPoint + n * (a + setup.BF) + off * (i + 1), w.SPoint + n * (b - setup.BF) + off * (i + 1)) { YuanCai = setup.YuanCai };
                int wg = setup.GetWg(jbs[i].ZJ1);
                if (wg > 0)
                {
                    bar.LEnd = new SteelEnd_1(wg);
                    bar.REnd = new SteelEnd_1(wg);
                }
                bar.JeTouJiShuan(JointType.Daje, setup.DaJie);
                w.AddSteelLine(bar);
            }
        }
    }
}
