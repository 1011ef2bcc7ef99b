/*
 * Defines a polyline entity made of 2D points plus a JB_2ZJ_JJ value, which it saves after the
 * base entity data and draws as an open polyline once it has at least two points. Editing goes
 * through grips: each vertex has one, and two extra grips beyond the ends add a new vertex when
 * dragged far enough. DrawCrossSteel builds the entity interactively, keeping one trailing point
 * that follows the cursor until input ends.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace EvroZo
{
    public class CrossSteel : Entity
    {
        /// <summary>
        /// Starts as a fresh instance so saving works even if the parameterized constructor was
        /// never used.
        /// </summary>
        JB_2ZJ_JJ JB = new JB_2ZJ_JJ();
        /// <summary>
        /// Stays null until the first AddPoint; PointCount reports 0 in that state.
        /// </summary>
        Point2d[] pts;

        #region SnowFile
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WriteFiele(SnowFile f)
        {
            // Base data is written first and read back first in ReadFiele, so the two orders must
            // match.
            base.WriteFiele(f);
            WriteFiele2(f);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteFiele2(SnowFile f)
        {
            // A single 0 byte leads the class data; ReadFiele2 reads and discards it, so any
            // change here must be mirrored there.
            f.WriteByte(0);

            JB.Write(f);

            f.WritePoint2dArray(pts);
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

            JB = JB_2ZJ_JJ.Read(f);

            pts = f.ReadPoint2dArray();
        }
        #endregion

        public Point2d this[int i]
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return pts[i]; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CrossSteel()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CrossSteel(JB_2ZJ_JJ jb, Point2d sp, Point2d ep)
        {
            JB = jb;
            // In DrawCrossSteel sp equals ep, so the second point starts as the cursor-following
            // preview point.
            AddPoint(sp);
            AddPoint(ep);
            this.Color = System.Drawing.Color.Red;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CrossSteel(SnowFile f)
        {
            // Only the class-specific part is read here, not the base entity data, so the color is
            // set directly afterwards.
            ReadFiele2(f);
            this.Color = System.Drawing.Color.Red;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddPoint(Point2d pt)
        {
            if (pts == null)
            {
                pts = new Point2d[] { pt };
                return;
            }

            // The array is replaced by reference, which is why pts is passed with ref.
            Overt.ArrayLastAdd(ref pts, pt);
        }

        #region Draw
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Draw(Snow.Geometry g)
        {
            if (pts == null || pts.Length < 2) return;

            g.DrawPolyline(pts, 8, false);
        }
        #endregion

        public int PointCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (pts != null) return pts.Length;
                return 0;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetPoint(int i, Point2d pt)
        {
            pts[i] = pt;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveAt(int i)
        {
            Overt.ArrayRemoveAt(ref pts, i);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetGripPoints(List<Grip> grips)
        {
            if (pts == null || pts.Length < 2) return;

            for (int i = 0; i < pts.Length; i++)
            {
                // Grip data holds the vertex index, which MoveGripPoints unboxes to know which
                // point moved.
                grips.Add(new Grip(this, new Point3d(pts[i].X, pts[i].Y, 0), (Object)i));
            }

            Vector2d v = (pts[0] - pts[1]).Normal();
            // Data -1 marks the grip past the first point and -2 the grip past the last point;
            // MoveGripPoints rebuilds both positions with the same expressions.
            grips.Add(new Grip(this, (pts[0] + v * 200).To3d(), -1));

            v = (pts[pts.Length - 1] - pts[pts.Length - 2]).Normal();
            grips.Add(new Grip(this, (pts[pts.Length - 1] + v * 200).To3d(), -2));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            int i = (int)g.Data;

            if (i < 0)
            {
                if (i == -1)
                {
                    var v = (pts[0] - pts[1]).Normal();
                    // Recomputes the grip's original position and adds the drag, so pt is where
                    // the grip was dropped.
                    var pt = pts[0] + v * 200 + offset;

                    v = pt - pts[0];
                    //如果当前点与最近点的距离大于30则添加点
                    if (v.Length() > 30)
                    {
                        Overt.ArrayInsertAdd(ref pts, 0, pt);
                    }
                }
                else if (i == -2)
                {
                    var v = (pts[pts.Length - 1] - pts[pts.Length - 2]).Normal();
                    var pt = pts[pts.Length - 1] + v * 200 + offset;

                    v = pt - pts[pts.Length - 1];
                    //如果当前点与最近点的距离大于30则添加点
                    if (v.Length() > 30)
                    {
                        Overt.ArrayLastAdd(ref pts, pt);
                    }
                }

                return;
            }

            var p = pts[i] + offset;

            // The previous neighbour is checked first; if the point lands within 30 units of it,
            // the next neighbour is never checked.
            if (i > 0)
            {
                var a = p - pts[i - 1];

                //如果当前点与最近点的距离小于30则删除点
                if (a.Length() < 30)
                {
                    // A two-point line never loses a point: the moved end is placed 50 units from
                    // the other end instead.
                    if (pts.Length == 2)
                    {
                        var v = (pts[1] - pts[0]).Normal();
                        pts[1] = pts[0] + v * 50;
                        return;
                    }

                    Overt.ArrayRemoveAt(ref pts, i);
                    return;
                }
            }

            if (i < pts.Length - 1)
            {
                var a = p - pts[i + 1];

                //如果当前点与最近点的距离小于30则删除点
                if (a.Length() < 30)
                {
                    if(pts.Length == 2)
                    {
                        var v = (pts[0] - pts[1]).Normal();
                        pts[0] = pts[1] + v * 50;
                        return;
                    }

                    Overt.ArrayRemoveAt(ref pts, i);
                    return;
                }
            }

            // Reached only when the new position is at least 30 units from both neighbours.
            pts[i] = p;
        }

        /// <summary>
        /// DrawCrossSteel
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawCrossSteel(object dc)
        {
            var d = (Editor)dc;
            d.ClearSeleEntityS();
            var r = d.GetPoint("输入拉筋起点:");

            // A failed first pick returns before any record is started.
            if (r.Status != PromptStatus.OK) return;

            var p = r.Value.To2d();

            var e = new CrossSteel(new JB_2ZJ_JJ(), p, p);

            d.StartRecord();

            while (true)
            {
                // The callback overwrites the last point with the cursor, so that point is always
                // the preview.
                var r2 = d.GetPoint("输入拉筋终点:", e, (et, pt) =>
                {
                    var m = (CrossSteel)et;

                    int n = m.PointCount;

                    m.SetPoint(n - 1, pt.To2d());
                });

                // Keyword counts like OK and appends a point. Example: start, one click, then Esc
                // gives [start, p1, preview]; removing the preview leaves 2 points, so the entity
                // is added.
                if (r2.Status != PromptStatus.OK && r2.Status != PromptStatus.Keyword)
                {
                    e.RemoveAt(e.PointCount - 1);

                    if (e.PointCount > 1)
                    {
                        d.AddEntity(e, true);
                        d.Commit();
                    }

                    break;
                }

                // The confirmed point becomes the new last point, which the next prompt's callback
                // then moves as the preview.
                e.AddPoint(r2.Value.To2d());
            }

            d.EndRecord();

            d.Draw();
        }
    }
}
