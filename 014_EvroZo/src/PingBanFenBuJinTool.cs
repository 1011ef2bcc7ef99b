/*
 * Runs an interactive command that asks the user for pairs of points and adds one labelled
 * distribution-bar entity per round. SetValue must run first: it stores the shared static settings
 * and style-name callback, and parses the primary and secondary bar specs from settings.JJB. Draw
 * repeats PickAndPlace until it returns false. Each round gathers two point pairs along one
 * direction and up to two pairs across it. It hands them to DrawSingleSpan or DrawDoubleSpan,
 * which work out the span, bar counts and label text.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EvroZo
{
    public class PingBanFenBuJinTool
    {
        internal static bool PickAndPlace(Editor a)
        {
            List<Point2d> XPS = new List<Point2d>();
            List<Point2d> YPS = new List<Point2d>();

            // Both pairs here are required, so cancelling any pick returns false and ends the Draw
            // loop.
            for (int k = 0; k < 2; k++)
            {
                var p1 = a.GetPoint(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39068));
                if (p1.Status != PromptStatus.Input) return false;
                var p2 = a.GetPoint(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39082), p1.Value);
                if (p2.Status != PromptStatus.Input) return false;

                XPS.Add(p1.Value.To2d());
                XPS.Add(p2.Value.To2d());
            }


            // The cross-direction pairs are optional: cancelling breaks out, leaving YPS with 0, 2
            // or 4 points.
            for (int k = 0; k < 2; k++)
            {
                var p1 = a.GetPoint(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39096));
                if (p1.Status != PromptStatus.Input) break;
                var p2 = a.GetPoint(O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39110), p1.Value);
                if (p2.Status != PromptStatus.Input) break;

                YPS.Add(p1.Value.To2d());
                YPS.Add(p2.Value.To2d());
            }

            // With no cross pair there is nothing to measure, so the command ends. Two points
            // choose the single-span layout and four the double-span layout.
            if (YPS.Count < 2) return false;

            List<Entity> OS = new List<Entity>();

            if (YPS.Count == 2)
            {
                DrawSingleSpan(XPS, YPS, OS);
            }
            else if (YPS.Count == 4)
            {
                DrawDoubleSpan(XPS, YPS, OS);
            }

            // A round whose span or counts fail the checks adds nothing but still returns true, so
            // the user is prompted again.
            if (OS.Count == 0) return true;
            a.StartRecord();
            a.AddEntitys(OS);
            a.EndRecord();
            return true;
        }


        /// <summary>
        /// Called each time a label is built, so the style name is read at draw time rather than
        /// when SetValue runs.
        /// </summary>
        private static Func<string> styleNameProvider;

        private static 板属性 settings;

        private static JB_2ZJ_JJ? primaryBar;
        private static JB_2ZJ_JJ? secondaryBar;
        /// <summary>
        /// Must be called before Draw, because the Draw methods read settings and the bar fields
        /// without null checks of their own.
        /// </summary>
        public static void SetValue(板属性 st, Func<string> f)
        {
            settings = st;
            styleNameProvider = f;
            string S = settings.JJB;
            // Both Extract calls take the same string by ref, so the second call parses from
            // whatever the first call left in S.
            primaryBar = JB_2ZJ_JJ.Extract(ref S, true);
            secondaryBar = JB_2ZJ_JJ.Extract(ref S, false);
            // When no second spec is found, the secondary bar reuses the primary one. If
            // primaryBar is null, secondaryBar ends up null as well.
            if (secondaryBar != null) { }
            else { secondaryBar = primaryBar; }
        }

        private static void DrawDoubleSpan(List<Point2d> XPS, List<Point2d> YPS, List<Entity> OS)
        {
            if (XPS.Count < 4 || YPS.Count < 4) return;

            Vector2d direx = XPS[1] - XPS[0];

            // natx is the unit direction of the first picked pair, multiplied by the factor
            // Geometry.Reading returns for it. natx90 is perpendicular to it and serves as the
            // cross axis.
            var natx = direx.Normal();
            natx = natx * Geometry.Reading(natx);
            var natx90 = natx.Rotate90();

            Point2d anchor = XPS[0];

            // The four along-direction points are projected onto natx relative to XPS[0] and
            // sorted, so the middle two values bound the inner span. Example: picks at 0, 200,
            // 3200 and 3400 give an inner span of 3000, centred at 1700.
            double[] Xs = new double[4]
            {
                0d,natx*(XPS[1]-XPS[0]),natx*(XPS[2]-XPS[0]),natx*(XPS[3]-XPS[0])
            };
            Xs = Xs.OrderBy(a => a).ToArray();

            double[] Ys = new double[4]
            {
                natx90*(YPS[0]-XPS[0]),natx90*(YPS[1]-XPS[0]),natx90*(YPS[2]-XPS[0]),natx90*(YPS[3]-XPS[0])
            };
            Ys = Ys.OrderBy(a => a).ToArray();

            // The anchor moves from XPS[0] to the centre of the inner rectangle on both axes.
            anchor += natx * (Xs[1] + (Xs[2] - Xs[1]) / 2);
            anchor += natx90 * (Ys[1] + (Ys[2] - Ys[1]) / 2);

            double len1 = Xs[2] - Xs[1];
            double len2 = Ys[2] - Ys[1];

            // The label is skipped if either inner span is under 50.
            if (len1 < 50 || len2 < 50) return;

            // Each length gets 分布连接 added at both ends, then has the amount returned by 板属性.取整(3,
            // …) subtracted.
            len1 = len1 + settings.分布连接 * 2;
            len2 = len2 + settings.分布连接 * 2;

            len1 = len1 - 板属性.取整(3, len1);
            len2 = len2 - 板属性.取整(3, len2);

            // The start distance is evaluated from the 起步距 expression with the bar's JJ passed in,
            // then truncated and made non-negative.
            int d0 = Math.Abs((int)Grand.Exp.Eval(settings.起步距, false,
                                    O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39124), (double)primaryBar.Value.JJ));
            int d1 = Math.Abs((int)Grand.Exp.Eval(settings.起步距, false,
                                   O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39130), (double)secondaryBar.Value.JJ));

            // X1 and X2 are the outer gaps along natx, and Y1 and Y2 the outer gaps across it,
            // each reduced by a start distance. Note the pairing: the Y gaps use d0 and the
            // primary bar, and the X gaps use d1 and the secondary bar.
            int X1 = (int)(Xs[1] - Xs[0] - d1);
            int X2 = (int)(Xs[3] - Xs[2] - d1);

            int Y1 = (int)(Ys[1] - Ys[0] - d0);
            int Y2 = (int)(Ys[3] - Ys[2] - d0);
            int rsl1 = 0, rsl2 = 0;
            // A gap adds to a count only if it is wider than the bar spacing JJ.
            if (Y1 > primaryBar.Value.JJ)
            {
                rsl1 += UtilityB.GetSL(Y1, primaryBar.Value.JJ, 0.3);
            }
            if (Y2 > primaryBar.Value.JJ)
            {
                rsl1 += UtilityB.GetSL(Y2, primaryBar.Value.JJ, 0.3);
            }

            if (X1 > secondaryBar.Value.JJ)
            {
                rsl2 += UtilityB.GetSL(X1, secondaryBar.Value.JJ, 0.3);
            }
            if (X2 > secondaryBar.Value.JJ)
            {
                rsl2 += UtilityB.GetSL(X2, secondaryBar.Value.JJ, 0.3);
            }

            // If either direction ends up with no bars, no label is produced.
            if (rsl1 == 0 || rsl2 == 0) return;

            // The label joins each count, bar spec and length, with a separator between the
            // primary and secondary parts.
            string text = rsl1.ToString()
                + primaryBar.Value.JBZJ1.ToString()
                + O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39136)
                + ((int)len1);

            text += O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39142);

            text += rsl2
                + secondaryBar.Value.JBZJ1.ToString()
                + O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39148)
                + ((int)len2);

            var str1 = new SteelFenBu(anchor, natx.Angle(), styleNameProvider(), text);
            str1.Layer = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39154);
            str1.TextHeight1 = str1.TextHeight2 = settings.字高;
            OS.Add(str1);
        }
        private static void DrawSingleSpan(List<Point2d> XPS, List<Point2d> YPS, List<Entity> OS)
        {
            if (XPS.Count < 4 || YPS.Count < 2) return;

            Vector2d direx = XPS[1] - XPS[0];

            var natx = direx.Normal();
            natx = natx * Geometry.Reading(natx);
            var natx90 = natx.Rotate90();

            // The two cross points are projected onto natx90, and distmid is their midpoint across
            // the span.
            double Y = natx90 * (YPS[0] - XPS[0]);
            double YPS_1 = natx90 * (YPS[1] - XPS[0]);
            double distmid = Y + (YPS_1 - Y) / 2;

            Point2d anchor = XPS[0] + natx90 * distmid;

            double[] Xs = new double[4]
            {
                0d,natx * (XPS[1]-XPS[0]), natx * (XPS[2]-XPS[0]), natx * (XPS[3]-XPS[0])
            };
            Xs = Xs.OrderBy(a => a).ToArray();

            anchor += natx * (Xs[1] + (Xs[2] - Xs[1]) / 2);

            int d0 = Math.Abs((int)Grand.Exp.Eval(settings.起步距, false, O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39168), (double)primaryBar.Value.JJ));

            // The bar run is the cross distance minus a start distance at each end. Example: picks
            // 2000 apart with d0 = 50 give 1900.
            int length = (int)Math.Abs(Y - YPS_1) - d0 * 2;

            // No label is made when the run is shorter than a single spacing.
            if (length < primaryBar.Value.JJ)
            {
                return;
            }

            // From here YPS_1 is reused to hold the inner along-direction span, which becomes the
            // length shown in the label.
            YPS_1 = Xs[2] - Xs[1];
            if (YPS_1 < 50) return;

            YPS_1 = YPS_1 + settings.分布连接 * 2;

            YPS_1 = YPS_1 - 板属性.取整(3, YPS_1);

            int rsl1 = UtilityB.GetSL(length, primaryBar.Value.JJ, 0.3);

            // A count of zero still produces a label; only a negative count is rejected.
            if (rsl1 < 0) return;

            string text = rsl1.ToString()
                + primaryBar.Value.JBZJ1.ToString()
                + O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39174)
                + ((int)YPS_1);

            var str1 = new SteelFenBu(anchor, natx.Angle(), styleNameProvider(), text);
            str1.Layer = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39180);
            str1.TextHeight1 = str1.TextHeight2 = settings.字高;
            OS.Add(str1);
        }


        /// <summary>
        /// 板布筋工具
        /// </summary>
        private static void DrawAlongEdge(List<Point2d> XPS, List<Point2d> YPS, List<Entity> OS)
        {
            // Here the direction comes from XPS[2]→XPS[3], and the Reading factor is applied to
            // the perpendicular rather than to the direction itself.
            Vector2d direx = XPS[3] - XPS[2];
            var natx = direx.Normal();
            var natx90 = natx.Rotate90();
            natx90 = natx90 * Geometry.Reading(natx90);

            double Y = natx90 * (XPS[0] - XPS[2]);
            double YPS_1 = natx90 * (XPS[1] - XPS[2]);

            // length is how far apart XPS[0] and XPS[1] lie across the edge. Unlike in the span
            // methods, no rounding amount is subtracted after adding 分布连接.
            int length = (int)Math.Abs(Y - YPS_1);

            if (length < 50) return;
            length = length + settings.分布连接 * 2;

            // The anchor starts at the midpoint of the XPS[2]–XPS[3] edge and is shifted across to
            // halfway between the first two points.
            Point2d anchor = XPS[2] + (XPS[3] - XPS[2]) / 2d;
            anchor += natx90 * (Y + (YPS_1 - Y) / 2);

            int d0 = Math.Abs((int)Grand.Exp.Eval(settings.起步距, false, O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39194), (double)primaryBar.Value.JJ));

            // The bar count comes from the length of the edge itself, less a start distance at
            // each end.
            int SL = (int)(XPS[3] - XPS[2]).Length() - d0 * 2;

            if (SL < primaryBar.Value.JJ)
            {
                return;
            }

            int rsl1 = UtilityB.GetSL(SL, primaryBar.Value.JJ, 0.3);

            if (rsl1 < 0) return;

            string text = rsl1 + primaryBar.Value.JBZJ1.ToString() + O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39200) + length;

            // The label is oriented along the perpendicular axis, not along the edge.
            var str1 = new SteelFenBu(anchor, natx90.Angle(), styleNameProvider(), text);
            str1.Layer = O9tyYgWEjQ6WWwYR6kP.v4HaV1WJUUXiiXkxmMR.wJIIzs0LkC(39206);
            str1.TextHeight1 = str1.TextHeight2 = settings.字高;
            OS.Add(str1);
        }

        public static void Draw(Editor t)
        {
            // Nothing happens until SetValue has produced a primary bar. Checking this also
            // protects the .Value reads in the Draw methods.
            if (primaryBar == null) return;
            while (PickAndPlace(t))
            {
            }
        }
    }
}
