/*
 * Draws a bordered two-column table of text items and their counts, anchored at Origin. The table
 * has a title row, a header row, one row per item and a closing total row. Column widths are
 * measured from the items at the current text height and cached in maxw, so every path that
 * changes the items or the height re-measures them before drawing. The single grip and Transform
 * both only move Origin. WriteFiele and ReadFiele store the items, anchor, height and title in one
 * fixed order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Grand;
using Snow;
using System.Windows.Forms;
using TextCounts;
namespace ZhuangGouJian
{
    /// <summary>
    /// 总体统计实体
    /// </summary>
    public class TotalEntity : Entity
    {
        /// <summary>
        /// Item rows in display order; the total row sums their Count values.
        /// </summary>
        private TextCount[] Datas;
        internal Point3d Origin;
        private int fontheight;
        [Category("统计"), DisplayName("文字高度")]
        public int Height
        {
            get { return fontheight; }
            // Re-measures the columns, because their widths depend on the text height.
            set { fontheight = value; getsize(); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string MyTxt;
        /// <summary>
        /// Widest name (index 0) and widest count (index 1) at the current height, filled by
        /// getsize.
        /// </summary>
        double[] maxw;

        internal string GetTitle()
        {
            return MyTxt;
        }

        internal void SetTitle(string value)
        {
            MyTxt = value;
        }

        public TotalEntity()
        {
            fontheight = 200;
            this.maxw = new double[2];
            this.Color = System.Drawing.Color.White;
            this.Layer = "基础图层";
        }

        internal TotalEntity(List<TextCount> datas, string Txt)
        {
            fontheight = 200;
            this.maxw = new double[2];
            this.Color = System.Drawing.Color.White;
            this.Layer = "基础图层";
            this.Datas = datas.ToArray();
            SetTitle(Txt);
            getsize();
        }

        public override void Draw(Geometry g)
        {

            // w is the content width, and w2 is the half outer width with 200 of padding on each
            // side.
            double w = (maxw[0] + maxw[1]);

            double w2 = (w * 0.5) + 200;
            // Row height is the text height plus 70, and h2 covers the title, header, item and
            // total rows; for example, height 200 with 3 items gives h = 270 and h2 = 6 × 270 =
            // 1620.
            double h = this.Height + 70;
            double h2 = ((Datas.Length + 3) * h);
            g.PushMatrix();
            g.Translated(Origin);
            g.DrawString(App.工程名称 + GetTitle() + "统计表", new Point3d(0, -h * 0.5, 0), this.Height, 0, 0.7);
            g.DrawPolyline(new Grand.Point2d[]{
                new Grand.Point2d(-w2,0),
                new Grand.Point2d(w2,0),
                new Grand.Point2d(w2,-h2),
                new Grand.Point2d(-w2,-h2)
            }, 1, true);
            // The vertical divider starts below the title row, so the title spans the full width.
            g.DrawLine(new Grand.Point2d(-w * 0.5 + maxw[0], -h), new Grand.Point2d(-w * 0.5 + maxw[0], -h2));
            g.DrawLine(new Grand.Point2d(-w2, (-h)), new Grand.Point2d(w2, (-h)));
            g.DrawLine(new Grand.Point2d(-w2, (-h * 2)), new Grand.Point2d(w2, (-h * 2)));
            // xd is the divider's x; counts sit half the count width plus 100 right of it, and
            // names are centred between the left border and the divider.
            double xd = -(w * 0.5) + maxw[0];
            double yd = xd + maxw[1] * 0.5 + 100;
            Point3d pt11 = new Point3d((xd - w2) * 0.5, -h * 0.5, 0);
            Point3d pt22 = new Point3d(yd, -h * 0.5, 0);
            g.PushMatrix();
            g.Translated(new Point3d(0, -h * 1, 0));
            g.DrawString("构件名称", pt11, this.Height, 0, 0.7);
            g.DrawString("数量", pt22, this.Height, 0, 0.7);
            // After the header translation of -h, these y values put row i's text at -(i + 2.5)h
            // from Origin.
            pt11 = new Point3d(pt11.X, -h * 1.5, 0);
            pt22 = new Point3d(pt22.X, -h * 1.5, 0);
            for (int i = 0; i < Datas.Length + 1; i++)
            {
                g.PushMatrix();
                g.Translated(new Point3d(0, -h * i, 0));
                if (i < Datas.Length)
                {
                    g.DrawString(Datas[i].Text, pt11, this.Height, 0, 0.7);
                    g.DrawString(Datas[i].Count + "", pt22, this.Height, 0, 0.7);
                }
                else
                {
                    g.DrawString("总数(个)", pt11, this.Height, 0, 0.7);
                    g.DrawString(Datas.Sum(F => F.Count) + "", pt22, this.Height, 0, 0.7);
                }
                // Each row draws the line at its own top edge, -(i + 2)h; the last row's bottom
                // edge is the outer polyline.
                g.DrawLine(new Grand.Point2d(-w2, (-h)), new Grand.Point2d(w2, (-h)));
                g.PopMatrix();
            }
            // Pops must match the pushes: first the header push, then the outer push.
            g.PopMatrix();
            g.PopMatrix();
        }

        public override void GetGripPoints(List<Grip> grips)
        {
            grips.Add(new Grip(Origin, null));
        }
        public override void MoveGripPoints(Grip g, Vector3d offset)
        {

            Origin += offset;
        }

        public override void Transform(Matrax3d m)
        {
            // Draw only translates to Origin, so rotation or scaling in m moves the table without
            // turning or resizing it.
            Origin = Origin.Transform(m);    //移动Origin点
        }
        void getsize()
        {
            // Starting from double.MinValue lets the first item's widths always replace it.
            maxw = new double[] { double.MinValue, double.MinValue };
            foreach ( var item in Datas )
            {
                double[] ws = item.MeasureWidths(this.Height);
                maxw[0] = Math.Max(ws[0], maxw[0]);
                maxw[1] = Math.Max(ws[1], maxw[1]);
            }
        }

        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            // A marker byte that ReadFiele reads and discards; both methods must keep the same
            // field order.
            f.WriteByte(0);
            TextCount.WriteArray(Datas, f);
            f.WritePoint3d(Origin);
            f.WriteInt32(this.Height);
            f.WriteText(GetTitle(), Encoding.UTF8);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            f.ReadByte();
            Datas = TextCount.ReadArray(f);
            Origin = f.ReadPoint3d();
            this.fontheight = f.ReadInt32();
            SetTitle(f.ReadText(Encoding.UTF8));
            // Widths are not stored in the file, so they are rebuilt from the loaded items and
            // height.
            getsize();
        }
    }
}
