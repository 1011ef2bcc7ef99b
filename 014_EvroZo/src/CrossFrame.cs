/*
 * Defines a truss member as an Entity holding 2D node points. It can serialize those points, draw
 * them as a polyline, and build a member interactively one click at a time. Serialization writes
 * the base record, then a byte and the point array, and reading consumes them in that same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;
using SnowDraw = Snow.SnowDraw;
using Editor = Snow.Editor;
using PromptStatus = Snow.PromptStatus;
using System.Drawing;
using SnowOp;

namespace EvroZo
{
    /// <summary>
    /// 桁架杆件
    /// </summary>
    public class CrossFrame : Entity
    {
        /// <summary>
        /// 节点坐标
        /// </summary>
        public List<Point2d> Points;

        /// <summary>
        /// 写入对象记录
        /// </summary>
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            WriteFiele2(f);
        }

        /// <summary>
        /// 写入Frame2记录
        /// </summary>
        public void WriteFiele2(SnowFile f)
        {
            // The byte is written as 0 and skipped on read; writer and reader must stay in step or
            // the point array is read from the wrong offset.
            f.WriteByte(0);
            f.WritePoint2dArray(Points);
        }

        /// <summary>
        /// 填充对象成员
        /// </summary>
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            ReadFiele2(f);
        }

        /// <summary>
        /// 填充Frame2对象成员
        /// </summary>
        public void ReadFiele2(SnowFile f)
        {
            f.ReadByte();
            Points = f.ReadPoint2dArray().ToList();
        }

        /// <summary>
        /// 使用节点坐标建立桁架对象实例
        /// </summary>
        /// <param name="ps"></param>
        public CrossFrame(IList<Point2d> ps)
        {
            Points = new List<Point2d>();
            // ToList copies the caller's sequence, so later changes to that list do not move this
            // member's nodes.
            Points = ps.ToList();
            Color = Color.White;
        }

        public CrossFrame()
        {
            Points = new List<Point2d>();
        }

        /// <summary>
        /// 使用文件流对象建立构件实例
        /// </summary>
        public CrossFrame(SnowFile f)
        {
            // Only the Frame2 part is read, not the base Entity record, so the stream must be
            // positioned at the byte written by WriteFiele2.
            Points = new List<Point2d>();
            ReadFiele2(f);
            Color = Color.White;
        }

        /// <summary>
        /// 绘制桁架杆件
        /// </summary>
        /// <param name="e">绘图引擎对象</param>
        public override void Draw(Geometry e)
        {
            if (Points.Count < 2) return;
            e.DrawPolyline(Points, true);
        }

        /// <summary>
        /// 铅笔交互桁架工具
        /// </summary>
        public static void DrawCrossFrame(object dc)
        {
            Editor db = (Editor)dc;

            db.ClearSeleEntityS();

            Grand.Point3d p1;
            PromptPointResult r1 = db.GetPoint("\n桁架工具开始");
            if (r1.Status != Snow.PromptStatus.OK) return;

            p1 = r1.Value; var p = p1.To2d();
            // Both nodes start at the first pick; the last node is the rubber-band point that the
            // GetPoint callback overwrites with the cursor.
            CrossFrame f = new CrossFrame(new Point2d[] { p, p });

            db.StartRecord();
            PromptPointResult r2;
            for (; ; )
            {
                r2 = db.GetPoint("\n桁架工具选择结束点", f, (a, b) =>
                {
                    CrossFrame frame = (CrossFrame)a; int c = frame.Points.Count;
                    frame.Points[c - 1] = b.To2d();
                });
                // On cancel the rubber-band node is dropped and the member is added only if three
                // or more nodes remain. For example, start plus two picks gives [p,q,r,r], which
                // becomes [p,q,r] and is committed, while start plus one pick leaves [p,q] and
                // nothing is added.
                if (r2.Status != PromptStatus.OK) { f.Points.RemoveAt(f.Points.Count - 1); if (f.Points.Count <= 2) { break; } db.AddEntity(f, true); db.Commit(); break; }
                // The accepted point becomes the new trailing node, which the next GetPoint moves
                // with the cursor.
                f.Points.Add(r2.Value.To2d());
            }
            db.EndRecord();
            db.Draw();
        }
    }
}
