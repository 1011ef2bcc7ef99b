/*
 * Draws an edit grip for a bar with a joint and, while it is selected, shows where the joint sits.
 * The first Draw call scans the entity's document once and caches ridge views and matching bars;
 * after that, Draw only paints the red square. SelectDraw uses the public fields X, Len and isR to
 * draw a green marker and a leader labelled with the length. When exactly one ridge span contains
 * X, it also dimensions both span ends, then has the other cached bars draw dimensions from a
 * joint length taken from JieTou.
 */
using System;
using Grand;
using Snow;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UtilityBeam
{
    public class FuShiGangJinJTGrip : Grip
    {
        public FuShiGangJinJTGrip(Point3d pt, object obj, ConnPoint jtType) : base(pt, obj)
        {
            HideEntity = true;
            this.JieTou = jtType;
        }


        internal List<RidgeView> Ridges = null;
        List<GangJinFuShi> gjs = null;

        ConnPoint _jiETOU;
        public ConnPoint JieTou
        {
            get { return _jiETOU; }
            set { _jiETOU = value; }
        }
        /// <summary>
        /// 距离左侧的距离
        /// </summary>
        public int X = 0;
        /// <summary>
        /// 长度距离
        /// </summary>
        public int Len = 0;

        /// <summary>
        /// 右侧钢筋 /左侧钢筋
        /// </summary>
        public bool isR = false;//右侧钢筋 为真

        public override void Draw(Geometry g, double z)
        {
            // Ridges being null marks "not collected yet". Both lists are filled once, on the
            // first Draw. gjs keeps bars with the same GetCategory() value and YOffset, and this
            // includes the entity itself.
            if (Ridges == null)
            {
                Ridges = new List<RidgeView>();
                gjs = new List<GangJinFuShi>();
                var instance = entity.Doc();
                var gangjin = entity as GangJinFuShi;
                var gjType = gangjin.View.GetCategory();
                instance.ForEach(F =>
                {
                    if (F is RidgeView) Ridges.Add(F as RidgeView);
                    if (F is GangJinFuShi gf)
                    {
                        if (gjType == gf.View.GetCategory() &&
                            gf.YOffset == gangjin.YOffset)
                            gjs.Add(gf);
                    }
                });
            }
            DrawOne(g, z, Color.DarkRed, Point);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawOne(Geometry g, double z, Color color, Point3d point)
        {
            g.PushMatrix();
            g.SetColor(color);
            g.Translated(point);
            g.Scaled(z, z, 1);
            // The square is centred on the point and measures 12 by 12 before the z scale.
            g.FillRectangle(new Point2d(-6, -6), 12, 12);
            g.PopMatrix();
        }

        public override void SelectDraw(Geometry g, double z)
        {
            Point3d p = new Point3d(X, Point.Y, 0);
            DrawOne(g, z, VerClass.GreenLine, p);
            SelectDrawLineAndText(g,z);

            // Data must hold an int array whose first element is a connector index; a negative
            // index or one past the connector count stops drawing after the marker and leader.
            int type = ((int[])Data)[0];
            if (type < 0) return;
            var gjF = entity as GangJinFuShi;
            if (gjF.Connectors == null) return;
            if (type >= gjF.Connectors.Count) return;

           

            int taxYu = 0;
            // For a lap joint the extent is 1.3 times the joint length, so 500 gives 650;
            // otherwise it is the fitting's ZJ value times 35, so 20 gives 700, truncated to int.
            if (JieTou.GetJointType() == BeamJieTouEnum.搭接)
                taxYu = (int)(1.3 * JieTou.Length);
            else
            {
                var yubi = JieTou.ResolveFitting(gjF.BaseSpec);
                taxYu = yubi.ZJ.ToInt32() * 35;
            }
            foreach (var gj in gjs)
            {
                // The selected bar is skipped, so only the other cached bars of the same category
                // and offset get dimensions at X.
                if (gj == entity) continue;
                gj.DrawDimensions(g, X, taxYu);
            }
        }
        void SelectDrawLineAndText(Geometry g, double z)
        {
            // Leader sizes scale with z: jj is each leg, jj2 the total reach and jj4 an arrowhead
            // stroke.
            var jj = 50 * z;
            var jj2 = jj * 2;
            var jj4= 10 * z;
            var y = Point.Y;
            g.SetColor(Color.FromArgb(255, 127, 0));
            // Right-hand bars get a leader rising up and right with the arrowhead at its far end;
            // left-hand bars mirror it down and left.
            if (isR)
            {
                g.DrawLine(X, y, X + jj , y + jj);
                g.DrawLine(X + jj, y + jj, X + jj2, y + jj);
                g.DrawLine(X + jj2, y + jj, X + jj2 - jj4, y + jj + jj4);
                g.DrawLine(X + jj2, y + jj, X + jj2- jj4, y + jj - jj4);
                g.DrawString(Len + "", new Point3d(X + jj2, y + 25*z, 0), jj, 0, 1, 0);
            }
            else
            {
                g.DrawLine(X, y, X - jj, y - jj);
                g.DrawLine(X - jj, y - jj, X - jj2, y - jj);
                g.DrawLine(X - jj2, y - jj, X - jj2 + jj4, y - jj + jj4);
                g.DrawLine(X - jj2, y - jj, X - jj2 + jj4, y - jj - jj4);
                g.DrawString(Len + "", new Point3d(X - jj2, y - 75 * z, 0), jj, 0, 1,2); //left
            }
            if (Ridges != null && Ridges.Count > 0)
            {
                var jujues = Ridges.Where(a => checkRidgeViewInX(a)).ToList();
                if (jujues.Count == 1)
                {
                    var jujue = jujues[0];
                    var x1234 = jujue.GetSpanRange();
                    g.SetColor(Color.SlateBlue);
                    var ox1 = x1234[0];
                    var ox2 = x1234[1];
                    // These offsets are fixed model units not scaled by z, so the span dimensions
                    // sit a set height above the bar.
                    var oz1 = y + 450;
                    var oz2 = y + 80;
                    var oz3 = y + 350;
                    g.DrawLine(ox1, oz3, ox2, oz3);
                    g.DrawLine(X, oz1, X, oz2);
                    g.DrawLine(ox1, oz1, ox1, oz2);
                    g.DrawLine(ox2, oz1, ox2, oz2);
                    // For a span from 1000 to 5000 with X at 1800, the two labels read 800 and
                    // 3200.
                    Geometry.DrawLineString(g, (X - x1234[0]) + "", new Point2d(ox1, oz3), new Point2d(X, oz3), 150, 0, 0.8);
                    Geometry.DrawLineString(g, (x1234[1] - X) + "", new Point2d(X, oz3), new Point2d(ox2, oz3), 150, 0, 0.8);
                }
            }
        }

        /// <summary>
        /// The comparisons are strict, so an X lying on a span edge matches no ridge and no span
        /// dimensions are drawn.
        /// </summary>
        bool checkRidgeViewInX(RidgeView rv)
        {
            var a = rv.GetSpanRange();
            return X > a[0] && X < a[1];
        }
    }
}
