/*
 * Gives a rebar view a joint marker. Draw shows a dark red square at the grip point, and the first
 * Draw scans the document once to cache every ridge view and every rebar view with the same
 * category and Pai as the owning rebar. When selected, the marker moves to X on the grip's Y, and
 * an orange leader and arrow show Len, pointing right or left by IsRight. The cached ridges give a
 * dimension of X within the single ridge span holding it. The cached rebars draw lap lengths at X
 * for the joint index held in Data.
 */
namespace UtilityBeam
{
    using Grand;
    using Snow;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    public class GangJinJTGrip : Grip
    {
        /// <summary>
        /// Filled only by the first Draw; until then both caches are null, and SelectDraw skips the
        /// ridge dimension and the lap lengths.
        /// </summary>
        internal List<RidgeView> RidgeViews;
        private List<BaseGangJinView> GangJinList;
        public int Len;
        public bool IsRight;
        /// <summary>
        /// Horizontal position of the joint; SelectDraw uses it in place of the grip point's X.
        /// </summary>
        public int X;

        public GangJinJTGrip(Point3d pt, object obj, ConnPoint jtType) : base(pt, obj)
        {
            this.RidgeViews = null;
            this.GangJinList = null;
            this.X = 0;
            this.Len = 0;
            this.IsRight = false;
            this.JointType = jtType;
            base.HideEntity = true;
        }

        public override void Draw(Snow.Geometry g, double z)
        {
            // The null check makes the document scan run once, so entities added later are not in
            // the caches.
            if (this.RidgeViews == null)
            {
                this.RidgeViews = new List<RidgeView>();
                this.GangJinList = new List<BaseGangJinView>();
                SnowDraw dwg = base.entity.Doc();
                BaseGangJinView gangjin = (BaseGangJinView)this.entity;
                BeamGangJinType gjType = gangjin.GetCategory();
                dwg.ForEach(delegate (Snow.Entity F) {
                    if (F is RidgeView)
                    {
                        this.RidgeViews.Add((RidgeView) F);
                    }
                    if (F is BaseGangJinView)
                    {
                        BaseGangJinView view = (BaseGangJinView) F;
                        // The owning rebar also passes this test, so it is in GangJinList and is
                        // skipped when lap lengths are drawn.
                        if ((gjType == view.GetCategory()) && (view.Pai == gangjin.Pai))
                        {
                            this.GangJinList.Add(view);
                        }
                    }
                });
            }
            DrawPt(g, z, Color.DarkRed, this.Point);
        }

        private void DrawPt(Snow.Geometry g, double z, Color color, Point3d point)
        {
            g.PushMatrix();
            g.SetColor(color);
            g.Translated(point);
            // Translating before scaling keeps the square centred on the point, with its size
            // following z; at z of 2 it is 24 units wide.
            g.Scaled(z, z, 1.0);
            g.FillRectangle(new Point2d(-6.0, -6.0), 12.0, 12.0);
            g.PopMatrix();
        }

        private bool ContainsX(RidgeView ridge)
        {
            int[] points = ridge.GetSpanRange();
            // The bounds are strict, so an X lying exactly on a span end belongs to no ridge.
            return ((this.X > points[0]) && (this.X < points[1]));
        }

        public ConnPoint JointType { get; set; }

        public override void SelectDraw(Snow.Geometry g, double z)
        {
            Point3d d = new Point3d(this.X, this.Point.Y, 0.0);
            DrawPt(g, z, VerClass.GreenLine, d);
            DrawJointInfo(g, z);
        }

        private void DrawJointInfo(Snow.Geometry g, double z)
        {
            // The leader runs 50·z diagonally, then 50·z more horizontally to the arrow tip, with
            // 10·z arrowhead strokes; at z of 1 the tip sits 100 units from X.
            double arm = 50.0 * z;
            double arrowEnd = arm * 2.0;
            double head = 10.0 * z;
            double y = base.Point.Y;
            g.SetColor(Color.FromArgb(0xff, 0x7f, 0));
            if (this.IsRight)
            {
                g.DrawLine(this.X, y, this.X + arm, y + arm);
                g.DrawLine((double) (this.X + arm), (double) (y + arm), (double) (this.X + arrowEnd), (double) (y + arm));
                g.DrawLine((double) (this.X + arrowEnd), (double) (y + arm), (double) ((this.X + arrowEnd) - head), (double) ((y + arm) + head));
                g.DrawLine((double) (this.X + arrowEnd), (double) (y + arm), (double) ((this.X + arrowEnd) - head), (double) ((y + arm) - head));
                g.DrawString($"{this.Len}", new Point3d((double) (this.X + arrowEnd), (double) (y + (25.0 * z)), 0.0), arm, 0.0, 1.0, 0);
            }
            else
            {
                g.DrawLine(this.X, y, this.X - arm, y - arm);
                g.DrawLine((double) (this.X - arm), (double) (y - arm), (double) (this.X - arrowEnd), (double) (y - arm));
                g.DrawLine((double) (this.X - arrowEnd), (double) (y - arm), (double) ((this.X - arrowEnd) + head), (double) ((y - arm) + head));
                g.DrawLine((double) (this.X - arrowEnd), (double) (y - arm), (double) ((this.X - arrowEnd) + head), (double) ((y - arm) - head));
                g.DrawString($"{this.Len}", new Point3d((double) (this.X - arrowEnd), (double) (y - (75.0 * z)), 0.0), arm, 0.0, 1.0, 2);
            }
            if ((this.RidgeViews != null) && (this.RidgeViews.Count > 0))
            {
                List<RidgeView> list = Enumerable.ToList<RidgeView>(Enumerable.Where<RidgeView>(this.RidgeViews, new Func<RidgeView, bool>(this.ContainsX)));
                // A dimension is drawn only when exactly one ridge holds X; none, or overlapping
                // spans, draw nothing.
                if (list.Count == 1)
                {
                    int[] span = list[0].GetSpanRange();
                    g.SetColor(Color.SlateBlue);
                    double left = span[0];
                    double right = span[1];
                    // These offsets from y are not scaled by z: extension lines run from y+80 to
                    // y+450, and the dimension line sits at y+350.
                    double top = y + 0x1c2;
                    double bottom = y + 80.0;
                    double dimY = y + 350.0;
                    g.DrawLine(left, dimY, right, dimY);
                    g.DrawLine(this.X, top, this.X, bottom);
                    g.DrawLine(left, top, left, bottom);
                    g.DrawLine(right, top, right, bottom);
                    // The two labels split the span at X; a span of 1000 to 4000 with X at 2500
                    // gives 1500 and 1500.
                    Snow.Geometry.DrawLineString(g, $"{this.X - span[0]}", new Point2d(left, dimY), new Point2d(this.X, dimY), 150.0, 0.0, 0.8);
                    Snow.Geometry.DrawLineString(g, $"{span[1] - this.X}", new Point2d(this.X, dimY), new Point2d(right, dimY), 150.0, 0.0, 0.8);
                }
            }
            // Data is expected to be an int[]; a negative first element turns off the lap lengths
            // on the other bars, and so does an element not below entity.JointCount.
            int index = ((int[]) this.Data)[0];
            if ((index >= 0) && (this.GangJinList != null))
            {
                BaseGangJinView entity = (BaseGangJinView) this.entity;
                if (index < entity.JointCount)
                {
                    int lapLength = 0;
                    // For 搭接 the lap length is 1.3 times the joint length, truncated, so 500 gives
                    // 650; otherwise it is 35 times the ZJ of the fitting resolved from the
                    // rebar's Spec, so 20 gives 700.
                    if (this.JointType.GetJointType() == BeamJieTouEnum.搭接)
                    {
                        lapLength = (int) (1.3 * this.JointType.Length);
                    }
                    else
                    {
                        JB_ZJ fitting = this.JointType.ResolveFitting(entity.Spec);
                        lapLength = fitting.ZJ.ToInt32() * 0x23;
                    }
                    foreach (BaseGangJinView view in this.GangJinList)
                    {
                        // Only the other bars draw the length at X; the owning rebar, which the
                        // scan also collected, is left out.
                        if (view != this.entity)
                        {
                            view.DrawLen(g, this.X, lapLength, 0.0);
                        }
                    }
                }
            }
        }
    }
}
