/*
 * Places filled circular points, each with a centre and a JB_ZJ whose ZJ, halved, is the drawn
 * radius. DrawCrossSteelPoint places them one at a time using the shared static jb.
 * DrawCrossSteelPoint2 takes two picks and spreads points along the segment using the nested
 * CrossSteelLine and its static Spacing. Both commands add points through AddCrossSteelPoint,
 * which rejects any circle that overlaps an existing one. The static settings persist between runs
 * of the commands.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace EvroZo
{
    public class CrossSteelPoint : Entity
    {
        public Point2d InPoint;

        public JB_ZJ JBZJ = new JB_ZJ();

        /// <summary>
        /// Shared by every run of DrawCrossSteelPoint and replaced only by a valid typed value.
        /// </summary>
        private static JB_ZJ jb = new JB_ZJ();

        #region CrossSteelPoint
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CrossSteelPoint()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CrossSteelPoint(JB_ZJ jb, Point2d pt)
        {
            JBZJ = jb;
            InPoint = pt;

            this.Color = System.Drawing.Color.FromArgb(255, 0, 255);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CrossSteelPoint(SnowFile f)
        {
            // Reads only the class part, not base entity data, so the color is assigned here.
            ReadFiele2(f);
            this.Color = System.Drawing.Color.FromArgb(255, 0, 255);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Draw(Geometry g)
        {
            g.FillCircle(InPoint.To3d(), (float)JBZJ.ZJ / 2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            WriteFiele2(f);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteFiele2(SnowFile f)
        {
            f.WriteByte(0);

            f.WritePoint2d(InPoint);
            JBZJ.Write(f);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            ReadFiele2(f);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReadFiele2(SnowFile f)
        {
            f.ReadByte();

            InPoint = f.ReadPoint2d();
            // Written by JBZJ.Write but read with ReadObject, so these two formats must stay
            // compatible.
            JBZJ = f.ReadObject<JB_ZJ>();
        }
        #endregion

        #region DrawCrossSteelPoint
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawCrossSteelPoint(Object dc)
        {
            Editor d = (Editor)dc;

            d.ClearSeleEntityS();

            while (true)
            {
                // A new preview entity is built on each pass, so the size shown is the current jb.
                var t = new CrossSteelPoint(CrossSteelPoint.jb, new Point2d());

                var r = d.GetPoint("输入拉筋布置点半径" + CrossSteelPoint.jb.ToString(), t, (et, pt) =>
                  {
                      var m = (CrossSteelPoint)et;

                      m.InPoint = pt.To2d();
                  });

                // Cancel does not end the command: the typed text is parsed, and a positive ZJ
                // becomes the new size. Any status other than OK, Cancel or Keyword returns.
                if (r.Status == PromptStatus.Cancel || r.Status == PromptStatus.Keyword)
                {
                    JB_ZJ _jb = new JB_ZJ(r.StringResult);

                    if (_jb.ZJ > 0)
                    {
                        jb = _jb;
                    }
                }
                else if(r.Status == PromptStatus.OK)
                {
                    // Each placed point gets its own record and commit.
                    d.StartRecord();

                    AddCrossSteelPoint(d, t.InPoint, t.JBZJ);

                    d.EndRecord();

                    d.Commit();

                    d.Draw();
                }
                else
                {
                    return;
                }
            }
        }
        #endregion

        #region DrawCrossSteelPoint2
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawCrossSteelPoint2(Object dc)
        {
            var d = (Editor)dc;
            d.ClearSeleEntityS();

            while (true)
            {
                var t = new CrossSteelPoint(CrossSteelPoint.CrossSteelLine.Spacing.JBZJ, new Point2d());

                var r = d.GetPoint("输入拉筋布置点半径" + CrossSteelPoint.CrossSteelLine.Spacing.ToString(), t, (et, pt) =>
                {
                    var m = (CrossSteelPoint)et;

                    m.InPoint = pt.To2d();
                });

                if (r.Status == PromptStatus.Cancel || r.Status == PromptStatus.Keyword)
                {
                    // Only ZJ is checked; a JJ below 20 makes GetPoints yield just the start
                    // point.
                    JB_ZJ_JJ _jb = new JB_ZJ_JJ(r.StringResult);

                    if (_jb.ZJ > 0)
                    {
                        CrossSteelPoint.CrossSteelLine.Spacing = _jb;
                    }
                }
                else if (r.Status == PromptStatus.OK)
                {
                    // The line starts with zero length at the pick, and the second prompt drags
                    // its EndPoint, drawing preview circles.
                    var line = new CrossSteelPoint.CrossSteelLine(r.Value.To2d(), r.Value.To2d());

                    var r2 = d.GetPoint("输入拉筋布置点半径" + CrossSteelPoint.CrossSteelLine.Spacing.ToString(), line, (et, pt) =>
                     {
                         var m = (CrossSteelPoint.CrossSteelLine)et;

                         m.EndPoint = pt.To2d();
                     });

                    // Unlike the first prompt, any non-OK result here ends the command without
                    // adding anything.
                    if (r2.Status != PromptStatus.OK)
                    {
                        return;
                    }

                    d.StartRecord();

                    // All points of the row share one record and commit.
                    List<Point2d> pts = line.GetPoints();

                    foreach (var item in pts)
                    {
                        AddCrossSteelPoint(d, item, t.JBZJ);
                    }

                    d.EndRecord();

                    d.Commit();

                    d.Draw();
                }
                else
                {
                    return;
                }
            }
        }
        #endregion

        #region AddCrossSteelPoint
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void AddCrossSteelPoint(Editor editor, Point2d point, JB_ZJ jbzj)
        {
            bool fi = true;

            // The lambda's return only ends the current callback; fi stays false afterwards, so
            // the remaining entities are skipped.
            editor.ForEach(m =>
            {
                if (fi)
                {
                    if (m is CrossSteelPoint)
                    {
                        CrossSteelPoint t = (CrossSteelPoint)m;

                        double dd = (t.InPoint - point).Length();

                        // Rejects a point when the centre distance is less than the sum of the
                        // radii. Example: both ZJ are 10, so the radii are 5. A distance of 8
                        // gives 8−5−5 < 0 and is rejected, while a distance of exactly 10 is
                        // accepted.
                        if (dd - (float)t.JBZJ.ZJ / 2 - (float)jbzj.ZJ / 2 < 0)
                        {
                            fi = false;
                            return;
                        }
                    }
                }
            });

            if (fi)
            {
                editor.AddEntity(new CrossSteelPoint(jbzj, point), true);
            }
        }
        #endregion

        #region CrossSteelLine
        private class CrossSteelLine : Entity
        {
            public Point2d StartPoint;

            public Point2d EndPoint;

            /// <summary>
            /// Static, so the preview, the command and every line share the same size and spacing.
            /// </summary>
            public static JB_ZJ_JJ Spacing = new JB_ZJ_JJ();

            [MethodImpl(MethodImplOptions.NoInlining)]
            public CrossSteelLine(Point2d a, Point2d b)
            {
                this.StartPoint = a;
                this.EndPoint = b;
                this.Color = System.Drawing.Color.FromArgb(255, 0, 255);
            }

            #region Draw
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void Draw(Snow.Geometry g)
            {
                List<Point2d> pt = GetPoints();

                foreach (var item in pt)
                {
                    g.FillCircle(item.To3d(), (float)Spacing.ZJ / 2);
                }
            }
            #endregion

            #region GetPoints
            [MethodImpl(MethodImplOptions.NoInlining)]
            public List<Point2d> GetPoints()
            {
                List<Point2d> pt = new List<Point2d>();
                pt.Add(StartPoint);

                // The start point is always first; a spacing below 20 returns only that point.
                if (Spacing.JJ < 20)
                {
                    return pt;
                }

                var v = EndPoint - StartPoint;

                // The length is truncated to whole units and the spacing is whole, so positions are whole
                // distances from the start.
                int len = (int)v.Length();

                int per = Spacing.JJ;

                double r; //最后一个距离是否太近

                // The end is added second, and only when len ≥ per, so the list is not in
                // positional order.
                if (len > per - 1)
                {
                    pt.Add(EndPoint);
                }
                v = v.Normal();

                // Interior points start at one spacing from the start.
                int i = Spacing.JJ;

                while (i < len)
                {
                    // Once the remaining gap is less than one spacing, the code checks its size. A
                    // gap above 0.3 spacing moves the last point back to halfway between the
                    // previous point and the end. A smaller gap stops the loop. Example: len 250
                    // and per 100 give points at 100 and 175. Example: len 150 gives a single
                    // point at 75. Example: len 220 stops after 100.
                    if (len - i < per)
                    {
                        r = (double)(len - i) / per;

                        if (r > 0.3f)
                        {
                            i -= per;

                            int m = (len - i) / 2;//间距

                            i += m;
                        }
                        else
                        {
                            break;
                        }
                    }

                    pt.Add(StartPoint + v * i);
                    i += per;
                    continue;
                }
                return pt;
            }
            #endregion
        }
        #endregion
    }
}
