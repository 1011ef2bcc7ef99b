// The three plate-line tools of the page 筏板计算 (FaBanControl), named after its buttons. Each
// makes or changes plate lines (FaBanLine) that the page's 生成钢筋 then turns into bars. What
// the page shows no more of is the plainest reading of the arguments and the buttons' names,
// said at each member.
using System;
using Grand;
using Snow;

namespace EvroZo
{
    /// <summary>单打垫: a run of parallel plate lines along two picked points.</summary>
    public static class DanDaDianTool
    {
        static JB_2ZJ_JJ lap;
        static SteelEnd left, right;
        static int count;

        /// <summary>
        /// The settings of the next run: the lines' spec and spacing (搭接), the ends and the number
        /// of lines. The page hands over its 自动拆 spec too but tells nothing of what it does to a
        /// run: it changes no line.
        /// </summary>
        public static void SetUp(JB_2ZJ_JJ lapSpec, JB_2ZJ_JJ autoSplitSpec, SteelEnd leftEnd, SteelEnd rightEnd, int n)
        {
            lap = lapSpec;
            left = leftEnd;
            right = rightEnd;
            count = n;
        }

        /// <summary>
        /// Picks a start and an end: the first line runs between them, each next one a spacing of
        /// the spec further to the left of that direction, in the spec's two lanes by turns (one
        /// lane for a one-lane spec); every line has the set ends. One undo step.
        /// </summary>
        public static void LayLines(Editor ed)
        {
            PromptPointResult a = ed.GetPoint("请点取起点");
            if (a.Status != PromptStatus.OK) return;
            PromptPointResult b = ed.GetPoint("请点取终点", a.Value);
            if (b.Status != PromptStatus.OK) return;
            Point2d p1 = a.Value.To2d(), p2 = b.Value.To2d();
            if ((p2 - p1).Length() < 1) return;
            Vector2d step = (p2 - p1).Normal().Rotate90() * lap.JJ;
            ed.StartRecord();
            for (int i = 0; i < count; i++)
                ed.AddEntity(new FaBanLine(p1 + step * i, p2 + step * i, "单打垫", lap[i % 2], SteelEnd.Copy(left), SteelEnd.Copy(right)), false);
            ed.EndRecord();
        }
    }

    /// <summary>
    /// 斜打垫: turns a picked plate line by the typed angle (degrees, counter-clockwise) about its
    /// right end (右), its left end (左) or its middle (中), and gives both its ends the set end.
    /// </summary>
    public static class XieDaDianTool
    {
        static SteelEnd end;
        static string angle;

        public static void SetUp(SteelEnd e, string a)
        {
            end = e;
            angle = a;
        }

        public static void TurnAboutRightEnd(Editor ed) { Turn(ed, 1); }

        public static void TurnAboutLeftEnd(Editor ed) { Turn(ed, 0); }

        public static void TurnAboutMiddle(Editor ed) { Turn(ed, 0.5); }

        /// <summary>at: where the pivot lies along the line, 0 its start, 1 its end. The line is replaced, one undo step.</summary>
        static void Turn(Editor ed, double at)
        {
            PromptEntityResult r = ed.SelectEntity("请选择板线", e => e is FaBanLine);
            if (r.Status != PromptStatus.OK) return;
            FaBanLine l = (FaBanLine)r.Value;
            Point2d s = l.StartPoint().To2d(), e2 = l.EndPoint().To2d();
            Point2d c = s + (e2 - s) * at;
            double t = Exp.Eval(angle) * Math.PI / 180;
            ed.StartRecord();
            ed.Remove(l);
            ed.AddEntity(new FaBanLine(c + (s - c).Rotate(t), c + (e2 - c).Rotate(t), l.Layer, l.JB, SteelEnd.Copy(end), SteelEnd.Copy(end)), false);
            ed.EndRecord();
        }
    }

    /// <summary>
    /// 打点: the point clicked on a plate line cuts it there in two lines of its spec and layer;
    /// the first keeps the left end, the second the right end.
    /// </summary>
    public static class DaDianTool
    {
        public static void CutAtPoint(Editor ed)
        {
            PromptEntityResult r = ed.SelectEntity("请点取板线上的点", e => e is FaBanLine);
            if (r.Status != PromptStatus.OK) return;
            FaBanLine l = (FaBanLine)r.Value;
            Point2d s = l.StartPoint().To2d(), e2 = l.EndPoint().To2d();
            Vector2d d = e2 - s;
            double k = (r.Point.To2d() - s) * d / d.LengthSqrd();
            // A click beyond either end cuts nothing.
            if (k <= 0 || k >= 1) return;
            Point2d m = s + d * k;
            ed.StartRecord();
            ed.Remove(l);
            ed.AddEntity(new FaBanLine(s, m, l.Layer, l.JB, l.LEnd, null), false);
            ed.AddEntity(new FaBanLine(m, e2, l.Layer, l.JB, null, l.REnd), false);
            ed.EndRecord();
        }
    }
}
