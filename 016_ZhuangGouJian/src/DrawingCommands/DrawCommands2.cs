/*
 * Static editor commands that ask the user for points and text through Editor, preview the shape
 * with drag jigs, and add the finished figures to the drawing. Most commands loop on GetPoint. A
 * Keyword result is parsed as settings text or as a number, and an OK result supplies a point. Any
 * other status ends the command. Bar settings typed in are saved in the application's Properties
 * settings and passed into the GuJinFigure and LiJinFigure they build. OffsetValue and QieFenShu
 * are static fields shared across calls.
 */
using System.Collections.Generic;
using System.Linq;
using Forming;
using Grand;
using ZhuangGouJian;
using DragJigs;
using GeometryExtensions;
using Properties = ZhuangGouJian.Properties;

namespace DrawingCommands
{
    static class DrawCommands2
    {
        /// <summary>
        /// Marker value for SetOffsetOnFigures. While it stays at -1, that command returns at once;
        /// any other value is written at each point picked on a GuJinFigure.
        /// </summary>
        internal static int OffsetValue = -1;

        /// <summary>
        /// 梯子绘图
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void DrawLinkedPolyline(Editor ed)
        {
            PointResult result = null;
            GuJinFigureJig jig = null;
            for (; ; )
            {
                // The jig is made lazily. On the first pass result is null, so the first click
                // only records a start point, and the next pass builds the jig there. Later OK
                // results are pushed as vertices below.
                if (jig == null && result != null) jig = new GuJinFigureJig(result.Value);

                // Keyword input is handled here and then prompts again; only a non-keyword result
                // leaves this loop.
                for (; ; )
                {
                    result = ed.GetPoint("选择 梯子主筋与加密筋的距离,当前为" + Properties.Settings.Default.ZhuJin + ",或者输入" +
                            ((jig == null || jig.Vertices.Length <= 1) ? "" : "U或者D或者H调整下一个点的方向"), jig);
                    if (result.Status == ResultStatus.Keyword)
                    {
                        string InPutText = result.InPutText;
                        // Text that parses as a bar setting replaces the saved ZhuJin value, which
                        // later goes into the finished GuJinFigure.
                        JB_ZJ_JJ? J = JB_ZJ_JJ.Extract(ref InPutText, false);
                        if (J != null)
                        {
                            Properties.Settings.Default.ZhuJin = J.ToString();
                            Properties.Settings.Default.Save();
                        }
                        else
                        {
                            List<int> numbers = Grand.Text.ToIntS(result.InPutText);
                            // A single number above 9 adds a vertex that far from the
                            // second-to-last vertex, along the last segment's direction. For
                            // example, second-to-last (0,0), last (30,40) and a typed 100 give
                            // unit (0.6,0.8) and a new vertex at (60,80).
                            if (jig != null && jig.Vertices.Length > 1 && numbers.Count == 1 && numbers[0] > 9)
                            {
                                Vectorf direction = (jig.Vertices.Last().Point - jig.Vertices[jig.Vertices.Length - 2].Point).Normal() * numbers[0];
                                jig.PushVertex(jig.Vertices[jig.Vertices.Length - 2].Point + direction);
                            }
                        }
                    }
                    else break;
                }

                if (result.Status == ResultStatus.OK)
                {
                    if (jig != null) jig.PushVertex(result.Value);
                }
                else
                {
                    // Ending with no jig, or with a jig of exactly two vertices, draws nothing.
                    // Otherwise the last vertex is dropped and the rest become a GuJinFigure.
                    if (jig == null || (jig != null && jig.Vertices.Length == 2))
                        return;

                    GeometryHelpers.RemoveAt(ref jig.Vertices, jig.Vertices.Length - 1);
                    ed.Add(new GuJinFigure(jig.Vertices.Select(i => i.Point).ToArray(), Properties.Settings.Default.ZhuJin));
                    ed.Draw();
                    return;
                }
            }
        }

       
        /// <summary>
        /// 立筋
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void DrawFencePolyline(Editor ed)
        {
            LiJinFigureJig jig = null;
            for (; ; )
            {
                PointResult result = ed.GetPoint("绘制点与点之间的立筋的直径和钢筋型号,当前为[" + Properties.Settings.Default.FenBuJin + "]", jig);
                if (result.Status == ResultStatus.Keyword)
                {
                    string InPutText = result.InPutText;
                    PileSettings? J = PileSettings.Extract(ref InPutText, false);
                    if (J != null)
                    {
                        Properties.Settings.Default.FenBuJin = J.ToString();
                        Properties.Settings.Default.Save();
                    }
                }
                else if (result.Status == ResultStatus.OK)
                {
                    // The first accepted point starts the jig and each later one is appended; a
                    // status other than Keyword or OK ends input.
                    if (jig == null) jig = new LiJinFigureJig(result.Value);
                    else jig.AddVertex(result.Value);
                }
                else break;
            }

            // Without any point nothing is drawn. Otherwise the last vertex is dropped before the
            // LiJinFigure is built with the saved FenBuJin setting.
            if (jig == null) return;
            GeometryHelpers.RemoveAt(ref jig.Vertices, jig.Vertices.Length - 1);
            LiJinFigure LJF = new LiJinFigure(jig.Vertices, Properties.Settings.Default.FenBuJin);
            ed.Add(LJF);
            ed.Draw();
        }


        /// <summary>
        /// 绘制桁架筋
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void DrawOffsetChain(Editor ed)
        {
            // Each pass can add one figure: a first point, then a second prompt previewed by a
            // PointDragJig. The first prompt also accepts a bar setting, saved as FenBuJinJJ.
            for (; ; )
            {
                PointResult result = ed.GetPoint("定义直径型号和弯曲的高度,当前为[" + Properties.Settings.Default.FenBuJinJJ + "]");
                if (result.Status == ResultStatus.Keyword)
                {
                    string InPutText = result.InPutText;
                    JB_ZJ_JJ? J = JB_ZJ_JJ.Extract(ref InPutText, false);
                    if (J != null)
                    {
                        Properties.Settings.Default.FenBuJinJJ = J.ToString();
                        Properties.Settings.Default.Save();
                    }
                }
                else if (result.Status == ResultStatus.OK)
                {
                    PointDragJig jig = new PointDragJig(result.Value);
                    PointResult secondResult = ed.GetPoint("定义" + Properties.Settings.Default.FenBuJinJJ + "绘制结构", jig);
                    // A second result other than OK, keyword included, ends the whole command. The
                    // added figure comes from jig.BuildFigure, not from secondResult.Value.
                    if (secondResult.Status != ResultStatus.OK) return;
                    ed.Add(jig.BuildFigure());
                    ed.Draw();
                }
                else return;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void SetOffsetOnFigures(Editor ed)
        {
            if (OffsetValue == -1) return;
            // Repeats until selection fails, writing OffsetValue as a marker at the clicked point
            // of each picked GuJinFigure and redrawing each time.
            for (; ; )
            {
                EntityResult result = ed.SelectEntity("", f => f is GuJinFigure);
                if (result.Status != ResultStatus.OK) return;
                GuJinFigure figure = (GuJinFigure)result.Value;
                figure.Polyline.SetMarkerAt(result.Point.X, result.Point.Y, OffsetValue);
                ed.Draw();
            }
        }

        /// <summary>
        /// 标尺
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void DrawThreePointFigure(Editor ed)
        {
            PointResult result = ed.GetPoint("选择标尺起始点");
            if (result.Status == ResultStatus.OK)
            {
                BiaoChiDrawJig jig = new BiaoChiDrawJig(result.Value);
                PointResult offsetResult = ed.GetPoint("选择偏移量或直接回车:", jig);
                // A keyword answer must start with a non-zero integer, which goes to SetEp; zero
                // or no number ends the command. An OK answer continues without calling SetEp.
                if (offsetResult.Status == ResultStatus.Keyword)
                {
                    List<int> numbers = Grand.Text.ToIntS(offsetResult.InPutText);
                    if (numbers != null && numbers.Count > 0 && numbers[0] != 0)
                        jig.SetEp(numbers[0]);
                    else return;
                }
                else if (offsetResult.Status != ResultStatus.OK)
                {
                    return;
                }
                // Statu is switched on only after the offset step, just ahead of the end-point
                // prompt.
                jig.Statu = true;
                PointResult endResult = ed.GetPoint("选择终止点", jig);
                if (endResult.Status == ResultStatus.OK)
                {
                    // The figure takes the start point, the jig's EndPoint and the final clicked
                    // point, in that order.
                    BiaoChiDrawFigure figure = new BiaoChiDrawFigure(result.Value, jig.EndPoint, endResult.Value);
                    ed.Add(figure);
                    ed.Draw();
                }
            }
        }

        /// <summary>
        /// 箍筋
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void DrawLineFigure(Editor ed)
        {
            PointResult result = ed.GetPoint("选择箍筋起始点");
            if (result.Status != ResultStatus.OK) return;
            GuJinFigureJig jig = new GuJinFigureJig(result.Value);
            // Set before the second prompt so the jig previews with a 1-unit line.
            jig.LineWidth = 1;
            result = ed.GetPoint("选择箍筋终止点或内边界,输出数字定义内边界", jig);
            // An OK result adds the clicked point. A single typed number above 9 instead adds a
            // vertex that far along the last segment's direction, as in DrawLinkedPolyline.
            if (result.Status == ResultStatus.OK) jig.PushVertex(result.Value);
            if (result.Status == ResultStatus.Keyword)
            {
                List<int> numbers = Grand.Text.ToIntS(result.InPutText);
                if (numbers.Count == 1 && numbers[0] > 9)
                {
                    Vectorf direction = (jig.Vertices.Last().Point - jig.Vertices[jig.Vertices.Length - 2].Point).Normal() * numbers[0];
                    jig.PushVertex(jig.Vertices[jig.Vertices.Length - 2].Point + direction);
                }
            }

            // Only a jig holding exactly three vertices becomes a LineFigure; anything else draws
            // nothing.
            if (jig.Vertices.Length != 3) return;
            LineFigure line = new LineFigure(jig.Vertices);
            ed.Add(line);
            ed.Draw();
        }

        /// <summary>
        /// Offset distance shared across calls of OffsetSelectedLines. It starts at 200 and is
        /// changed only by a typed single value above 9.
        /// </summary>
        static int QieFenShu = 200;
        /// <summary>
        /// 平行线
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void OffsetSelectedLines(Editor ed)
        {
            EntitysResult picked = ed.PickEntitys("选择线条：", f => f is LineFigure);
            if (picked.Status != ResultStatus.OK) return;

            PointResult offsetResult = ed.GetPoint("输入偏移量:当前为" + QieFenShu);
            // A single number above 9 becomes the new offset; other typed text keeps the old one.
            // An OK answer also keeps it, and any other status cancels.
            if (offsetResult.Status == ResultStatus.Keyword)
            {
                List<int> numbers = Grand.Text.ToIntS(offsetResult.InPutText);
                if (numbers.Count == 1 && numbers[0] > 9)
                {
                    QieFenShu = numbers[0];
                }
            }
            else if (offsetResult.Status != ResultStatus.OK)
            {
                return;
            }

            PointResult throughResult = ed.GetPoint("选择要通过的点，当前为" + QieFenShu);

            if (throughResult.Status != ResultStatus.OK) return;


            // Only the first picked line is offset, even when several are selected.
            LineFigure l_XL = (LineFigure)picked.Value[0];

            Vectorf direction = l_XL.PerpendicularDirection();
            // Keeps the part of (through point − Start) along the perpendicular, normalises it
            // and scales it to QieFenShu. With offset 200 the copy lies 200 units from the
            // original, on the side that projection gives.
            direction = ((throughResult.Value - l_XL.Start) * direction * direction).Normal() * QieFenShu;
            LineFigure newLine = new LineFigure()
            {
                Start = l_XL.Start + direction,
                End = l_XL.End + direction
            };
            ed.Add(newLine);

            ed.Draw();
        }
    }
}
