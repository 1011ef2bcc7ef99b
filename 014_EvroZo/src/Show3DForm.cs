/*
 * Hosts a SnowDraw3D control that fills the form and replays a list of recorded shapes each time
 * it asks for drawing. Callers set a colour, width and shape type, then add points. The pending
 * points become a stored shape only when SetType is called again. SquareColumn and Polygon3d store
 * their shape at once. SnowDraw_StartDraw walks the stored list in insertion order and dispatches
 * on each entry's type code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Snow;
using Grand;

namespace EvroZo
{
    public class Show3DForm : Form
    {
        /// <summary>
        /// The 3D view control; its StartDraw callback pulls shapes from _g.
        /// </summary>
        Snow.SnowDraw3D snowdraw;

        /// <summary>
        /// Recorded shapes, replayed in insertion order on every draw callback.
        /// </summary>
        List<GeoType> _g = new List<GeoType>();
        /// <summary>
        /// The type code fixes what parameter holds: a Point3d[] for types 1, 3 and 5, and a
        /// double[6] for type 4.
        /// </summary>
        class GeoType
        {
            public byte type;
            public Color color;
            public object parameter;
            public int width;
            public GeoType(byte a, Color b, object c, int d) { type = a; color = b; parameter = c; width = d; }
        }

        /// <summary>
        /// Pen state captured into each new GeoType; later changes don't alter stored shapes.
        /// </summary>
        Color _c = Color.White;
        byte _t = 0;
        /// <summary>
        /// Points for the shape being built, moved into _g by SetType.
        /// </summary>
        List<Point3d> _p = new List<Point3d>();
        int _width = 0;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 启动该程序窗口，需要开启新的线程后再启动经该窗口
        /// </summary>
        public Show3DForm()
        {
            // -------------------------------  以下代码为初始化代码 ------------------------------
            InitializeComponent();


            // -------------------------------  以上代码为初始化代码 ------------------------------


         

            // 在此处添加图形绘制相关代码

            snowdraw = new Snow.SnowDraw3D();
            // Drawing runs through this callback rather than direct calls, so every redraw
            // rebuilds the scene from _g.
            snowdraw.StartDraw = new Action<Geometry>(SnowDraw_StartDraw);

            this.Controls.Add(snowdraw);
            snowdraw.Dock = DockStyle.Fill;

            snowdraw.IsSpeedUp = true;
        }

        private void Show3DForm_Load(object sender, EventArgs e)
        {

        }


        public void AddEntity(Snow.Entity e)
        {
            snowdraw.AddEntity(e);
        }

        void SnowDraw_StartDraw(Geometry snow)
        {
            foreach (var q in _g)
            { 
                snow.SetMaterial(q.color);
                // Type 1 uses only the first two points; flushed entries always have at least two,
                // because SetType requires _p.Count > 1.
                if (q.type == 1)
                {
                    Point3d[] line = (Point3d[])q.parameter;
                    snow.DrawLine(line[0], line[1]);
                }
                else if (q.type == 3)
                {
                    Point3d[] line = (Point3d[])q.parameter;
                    // Stored width is the polyline thickness argument.
                    Geometry.DrawCylinderPolyline(snow, line, q.width, 10);
                }
                else if (q.type == 4)
                {
                    double[] po = (double[])q.parameter;
                    // Array order is X, Y, Z, xw, yw, length, matching how SquareColumn packs it.
                    Geometry.SquareColumn(snow, q.color, new Point3d(po[0],po[1],po[2]),po[3],po[4],po[5]);
                }
                else if (q.type == 5)
                {
                    Point3d[] po = (Point3d[])q.parameter;
                    Geometry.Polygon3d(snow, q.color, po);
                }
            }
        }


        // 设置画笔的颜色
        public void SetColor(Color c)
        {
            _c = c;
        }


        /// <summary>
        /// 1 画直线，3 画折线
        /// </summary>
        /// <param name="t"></param>
        public void SetType(byte t)
        {
            // Flushes the pending shape under the previous type. For example, SetType(3), three
            // AddPoint calls, then SetType(1) stores a type-3 polyline. With type 0 or only one
            // point, nothing is stored and the points remain in _p.
            if (_t != 0 && _p.Count > 1)
            {
                _g.Add(new GeoType(_t, _c, _p.ToArray(), _width));
                _p = new List<Point3d>();
            }
            _t = t;
        }

        /// <summary>
        /// 设置单一的点
        /// </summary>
        /// <param name="pt"></param>
        public void AddPoint(Point3d pt)
        {
            _p.Add(pt);
        }
        

        public void AddPoint(Point3d[] pt)
        {
            _p.AddRange(pt);
        }

        public void SetWidth(int w)
        {
            // Negative widths are stored as positive, so -3 becomes 3.
            _width = Math.Abs(w);
        }


        /// <summary>
        /// 绘制方柱
        /// </summary>
        public void SquareColumn(Grand.Point3d pt,double xw,double yw,double length)
        {
            _g.Add(new GeoType(4, _c, new double[] { pt.X, pt.Y, pt.Z, xw, yw, length }, _width));
        }

        /// <summary>
        /// 绘制多边形
        /// </summary>
        public void Polygon3d(IList<Grand.Point3d> ps)
        {
            // ToArray copies the points, so later edits to the caller's list don't change the
            // stored polygon.
            _g.Add(new GeoType(5, _c, ps.ToArray(), _width));
        }

        private void Show3DForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            snowdraw.Created(null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(948, 576);
            this.Name = "Show3DForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Show3DForm";
            this.FormClosed += new FormClosedEventHandler(this.Show3DForm_FormClosed);
            this.Load += new EventHandler(this.Show3DForm_Load);
            this.ResumeLayout(false);
        }
    }
}
