/*
 * Shows columns in 3D. StickEnt3DForm hosts a SnowDraw3D view with the current column, plus the
 * columns above and below when present, each in its own colour with its own bar list. All three
 * are shifted by one offset that puts the current column's plan centre at the origin and its floor
 * level at zero. StickFloor3D is a drawable entity for one column on its floor: its side lines,
 * its stirrups spaced by the shape's JB, and the vertical bars of the current, upper and lower
 * columns. Each bar becomes a FloorSteel3D. The constructor links every current bar to matching
 * bars above and below before any drawing happens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Snow;
using Grand;
using System.Windows.Forms;
using System.Drawing;

namespace PillarProject
{
    public class StickEnt3DForm : Form
    {
        /// <summary>
        /// The 3D view. The FormClosing handler disposes it, and Dispose does not.
        /// </summary>
        SnowDraw3D sd3d;
        StickEnt3d[] mEnts;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// This constructor creates the view but never docks it or adds it to Controls.
        /// </summary>
        public StickEnt3DForm()
        {
            InitializeComponent();
            sd3d = new SnowDraw3D();
        }
        internal StickEnt3DForm(StickEntity ent, StickEntity upent, StickEntity dnent,RightView.RViewList list)
        {
            InitializeComponent();
            sd3d = new SnowDraw3D();
            this.sd3d.Dock = DockStyle.Fill;
            this.Controls.Add(this.sd3d);
            sd3d.IsSpeedUp = true;
            Bound2d bd = ent.Bound;
            // Offset example: a bound from X 1000 to 1600 gives X shift -1300, which centres the
            // column on zero. Z shifts down by the floor level.
            Point3d pt = new Point3d(-(bd.X1 + bd.X2) / 2, -(bd.Y1 + bd.Y2) / 2, (-ent.Floor.Level));
            List<StickEnt3d> list1 = new List<StickEnt3d>();
            // All three entities share pt, so the upper and lower columns keep their positions
            // relative to the current one.
            StickEnt3d e3d = new StickEnt3d(ent, list.mJins, System.Drawing.Color.Gold, pt);
            list1.Add(e3d);
            if(upent!=null)
            {
                StickEnt3d e3d2 = new StickEnt3d(upent, list.mTopJin, System.Drawing.Color.Lime,pt);
                list1.Add(e3d2);
            }
            if(dnent!=null)
            {
                StickEnt3d e3d2 = new StickEnt3d(dnent, list.mBotJin, System.Drawing.Color.Aqua, pt);
                list1.Add(e3d2);
            }
            mEnts = list1.ToArray();
            this.sd3d.AddEntityS(mEnts);
        }
        protected override void Dispose(bool disposing)
        {

            if (disposing && (components != null))
            {
                components.Dispose();

            }

            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码


        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // StickEnt3DForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(808, 547);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "StickEnt3DForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "上标准层";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StickEnt3DForm_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion
        private void StickEnt3DForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.sd3d.Dispose();
        }
    }
    class StickFloor3D : Entity
    {
        StickEntity mEnt;
        int mEntLevel;
        StickEntity mUpEnt;
        StickEntity mDnEnt;
        List<FloorSteel3D> TopSteels = new List<FloorSteel3D>();
        List<FloorSteel3D> CurSteels = new List<FloorSteel3D>();
        List<FloorSteel3D> BotSteels = new List<FloorSteel3D>();
        Point3d mGeoPoint;
        /// <summary>
        /// upEnts and dnEnts may be null or empty. The bars of every column in them are pooled, and
        /// the first entry of each list is kept as mUpEnt or mDnEnt.
        /// </summary>
        internal StickFloor3D(StickEntity ent, List<StickEntity> upEnts, List<StickEntity> dnEnts, Point3d pt,ViewFrustrum dixing)
        {
            this.mGeoPoint = pt;
            this.mEnt = ent;
            // Absolute base height of the column: floor level plus its offset within the floor.
            // Draw lifts everything except the bars by this amount.
            this.mEntLevel = this.mEnt.Floor.Level+this.mEnt.mDisFloor;
            if (upEnts != null && upEnts.Count > 0)
            {
                this.mUpEnt = upEnts[0];
                foreach (StickEntity item in upEnts)
                {
                    TopSteels.AddRange(item.Shape.mVerts.Select(p => new FloorSteel3D(p)).ToList());
                }
            }
            if (dnEnts != null && dnEnts.Count > 0)
            {
                this.mDnEnt = dnEnts[0];
                foreach (StickEntity item in dnEnts)
                {
                    BotSteels.AddRange(item.Shape.mVerts.Select(p => new FloorSteel3D(p)).ToList());
                }
            }

            CurSteels = ent.Shape.mVerts.Select(p => new FloorSteel3D(p)).ToList();
            for (int i = 0; i < CurSteels.Count; i++)
            {
                // The links are made once here, so Draw3D sees the final neighbours. A bar can be
                // relinked by a later current bar that also matches.
                CurSteels[i].SetUpDn(TopSteels, BotSteels);
            }
        }
        /// <summary>
        /// Builds plan polylines from the shape's arounds in the column's local frame, moved to its
        /// point and rotated by AngRotate. It then draws one stirrup per height t, starting at
        /// mDisFloor. Spacing is JJ1 in the bottom dense zone (up to botjiami), JJ2 in the middle
        /// (JJ1 when JJ2 is 0), and JJ1 again from topend up to mDisFloor + Height.
        /// </summary>
        void DrawGuJin3D(Geometry g)
        {
            g.PushMatrix();
            g.Translated(mEnt.Point.To3d());
            g.Rotated(Grand.Vector3d.ZAxis, mEnt.AngRotate);
            Arounds2[] aros = mEnt.Shape.mAros;
            List<PolyPoint[]> lines = new List<PolyPoint[]>();
            if (aros != null)
            {
                for (int i = 0; i < aros.Length; i++)
                {
                    List<PolyPoint> vs = new List<PolyPoint>();
                    for (int j = 0; j < aros[i].Length; j++)
                    {
                        VertexF vt = aros[i].GetAt(j);
                        vs.Add(new PolyPoint(vt.X, vt.Y, vt.Bulge));
                    }
                    lines.Add(vs.ToArray());
                }
            }

            // Example: mDisFloor 0, bottom dense length 500, Height 3000, BeamHeight 600 and top
            // dense length 500 give botjiami 500, topjiami 2400 and topend 1900.
            int botjiami= mEnt.mDisFloor + mEnt.GetBotJiaMi(true);
            int topjiami=mEnt.mDisFloor+mEnt.Height-mEnt.BeamHeight;
            int topend = topjiami - mEnt.GetTopJiaMi(true);
            JB_2ZJ_2JJ jb = (JB_2ZJ_2JJ)mEnt.Shape.mJB;
            int t=mEnt.mDisFloor;
            // If ZJ1 or JJ1 is zero, no stirrups are drawn. A zero step would otherwise never
            // advance t. The cast throws if mJB is not a JB_2ZJ_2JJ.
            if (jb.ZJ1 != 0 && jb.JJ1 != 0)
            {
                for (; ; )
                {
                    // Drawing comes before the range test, so the stirrup at the first t that
                    // reaches the top is still drawn. With JJ1 100, JJ2 200 and the example above,
                    // the heights are 0 to 500 by 100, 700 to 1900 by 200, then 2000 to 3000 by
                    // 100.
                    mEnt.DrawGuJin(lines, t, g);
                    if (t >= mEnt.mDisFloor && t < botjiami)
                    {
                        t = t + jb.JJ1;
                    }
                    else if (t >= botjiami && t < topend)
                    {
                        t = t + (jb.JJ2 == 0 ? jb.JJ1 : jb.JJ2);
                    }
                    else if (t >= topend && t < mEnt.mDisFloor + mEnt.Height)
                    {
                        t = t + jb.JJ1;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            g.PopMatrix();
        }
        /// <summary>
        /// The outer matrix places everything at mGeoPoint. The inner one adds the column's base
        /// height for the lines and stirrups only, because each FloorSteel3D computes its own
        /// absolute Z.
        /// </summary>
        public override void Draw(Geometry g)
        {
            g.PushMatrix();
            g.Translated(this.mGeoPoint);
            g.PushMatrix();
            g.Translated(new Grand.Point3d(0, 0, this.mEntLevel));
            //画当前的一层柱子，包括下加密
            g.SetColor(System.Drawing.Color.Chocolate);
            for (int i = 0; i < this.mEnt.Shape.mLines.Length; i++)
            {
                mEnt.Shape.mLines[i].DrawLine(g);
            }
            //画箍筋
            g.SetColor(System.Drawing.Color.Red);
            DrawGuJin3D(g);
            //画上一层的柱子
            g.Translated(new Grand.Point3d(0, 0, this.mEnt.Height));
            g.SetColor(System.Drawing.Color.Chocolate);
            for (int i = 0; i < this.mEnt.Shape.mLines.Length; i++)
            {
                mEnt.Shape.mLines[i].DrawLine(g);
            }
            g.PopMatrix();
            g.SetColor(System.Drawing.Color.Yellow);
            for (int i = 0; i < CurSteels.Count; i++)
            {
                this.CurSteels[i].Draw3D(g, false);
            }
            g.SetColor(System.Drawing.Color.Lime);
            for (int i = 0; i < TopSteels.Count; i++)
            {
                this.TopSteels[i].Draw3D(g, false);
            }
            g.SetColor(System.Drawing.Color.Aqua);
            for (int i = 0; i < BotSteels.Count; i++)
            {
                // Lower-floor bars pass fDn true, which skips their bottom hook and their lowering
                // by insert length.
                this.BotSteels[i].Draw3D(g, true);
            }
            g.PopMatrix();
        }
        /// <summary>
        /// One vertical bar in 3D, with its lengths read from its own floor and optional links to
        /// the bars directly above and below.
        /// </summary>
        internal class FloorSteel3D
        {
            VertSteel mSteel;
            FloorSteel3D mUpSteel;
            FloorSteel3D mDnSteel;
            int mY;
            int mJieType;
            int mJieLength;
            int mLength;
            int mChaLen;
            int mTopGou;
            int mBotGou;
            int mLevel;//标高是浮动的
            StickEntity mEnt;
            /// <summary>
            /// mLevel is the owning column's base height, and mY is the bar's start above that
            /// base.
            /// </summary>
            internal FloorSteel3D(VertSteel steel)
            {
                this.mSteel = steel;
                StickEntity ent = this.mSteel.GetStickEntity();
                this.mEnt = ent;
                this.mLevel = ent.Floor.Level+ent.mDisFloor;
                this.mY = steel.DisBot;
                this.mLength = steel.GetLength(steel.GetStickEntity());
                SetData(steel, ent.Floor);
            }
            /// <summary>
            /// Reads the insert length, the bottom and top hook lengths, the joint type and the
            /// joint length from the floor's rules.
            /// </summary>
            void SetData(VertSteel steel, PillarFloor floor)
            {
                this.mChaLen = steel.GetChaJin(floor);
                this.mBotGou = steel.GetWanGouLen(floor, false);
                this.mTopGou = steel.GetWanGouLen(floor, true);
                this.mJieType = steel.GetJieType(floor);
                this.mJieLength = steel.GetJieLength(floor, steel.JB);
            }
            /// <summary>
            /// A bar matches when the other point lies strictly within 50 on both X and Y. For
            /// example, offsets of 30 and 40 match, while 50 does not. Upward matches compare the
            /// upper bar's MovePoint with this bar's Point. Downward matches compare this bar's
            /// MovePoint with the lower bar's Point. Links are set both ways, and the last match in
            /// each list wins.
            /// </summary>
            internal void SetUpDn(List<FloorSteel3D> upSteels, List<FloorSteel3D> dnSteels)
            {
                for (int i = 0; i < upSteels.Count; i++)
                {
                    Point2d p1 = upSteels[i].mSteel.MovePoint;
                    Point2d p2 = this.mSteel.Point;
                    if (Math.Abs(p1.X - p2.X) < 50 && Math.Abs(p1.Y - p2.Y) < 50)
                    {
                        this.mUpSteel = upSteels[i];
                        upSteels[i].mDnSteel = this;
                    }
                }
                for (int i = 0; i < dnSteels.Count; i++)
                {
                    Point2d p1 = this.mSteel.MovePoint;
                    Point2d p2 = dnSteels[i].mSteel.Point;
                    if (Math.Abs(p1.X - p2.X) < 50 && Math.Abs(p1.Y - p2.Y) < 50)
                    {
                        this.mDnSteel = dnSteels[i];
                        dnSteels[i].mUpSteel = this;
                    }
                }
            }
            /// <summary>
            /// Builds the bar's polyline from top to bottom: an optional top hook, the top point or
            /// a cranked path to a shifted upper bar, the bottom point, then an optional bottom
            /// hook. It is drawn as a cylinder polyline.
            /// </summary>
            internal void Draw3D(Geometry g, bool fDn)
            {
                g.PushMatrix();
                Pointf p = this.mSteel.mPoint;
                StickEntity ent = this.mSteel.GetStickEntity();
                // The hook direction comes from the shape at the bar's plan point and is turned by
                // the column's rotation.
                Vector2d v = ent.Shape.GetWanGouDirection(new Point2d(p.X, p.Y));
                v = v.Rotate(mEnt.AngRotate);
                List<Point3d> points = new List<Point3d>();
                Point3d fur = new Point3d(this.mSteel.Point.X, this.mSteel.Point.Y, this.mLevel + this.mY + this.mLength);
                if (this.mTopGou != 0)
                {
                    int ti = 1;
                    // With no floor above, the top hook points the opposite way.
                    if (ent.Floor.UpFloor == null)
                    {
                        ti = -1;
                    }
                    Point3d pp = fur + v.To3d() * this.mTopGou * ti;
                    points.Add(pp);
                }
                // The upper bar counts as shifted when its Move exceeds 0.1 on X or Y. The path
                // then runs to the upper bar's plan point at this bar's top, up to the column top,
                // and back to this bar's plan point at column top minus beam height.
                if (this.mUpSteel != null && (Math.Abs(this.mUpSteel.mSteel.Move.X) > 0.1 || Math.Abs(this.mUpSteel.mSteel.Move.Y) > 0.1))
                {
                    Point2d pt = this.mUpSteel.mSteel.Point;
                    Point3d p1 = new Point3d(pt.X, pt.Y, fur.Z);
                    Point3d p2 = new Point3d(pt.X, pt.Y, this.mLevel + ent.Height);
                    Point3d p3 = new Point3d(fur.X, fur.Y, this.mLevel + ent.Height-ent.BeamHeight);
                    points.Add(p1);
                    points.Add(p2);
                    points.Add(p3);
                }
                else
                {
                    points.Add(fur);
                    
                }
                Point3d bot = new Point3d(this.mSteel.Point.X, this.mSteel.Point.Y, this.mLevel + this.mY);
                // With no lower bar (except on the lower floor) or with zero length, the bottom
                // drops by the insert length. It drops by the joint length as well when the joint
                // type is 3 and a lower floor exists.
                if ((this.mDnSteel == null && !fDn) || this.mLength == 0)
                {
                    bot.Z -= this.mChaLen;
                    if (((mJieType==3)) && ent.Floor.DownFloor!=null)
                    {
                        bot -=Grand.Vector3d.ZAxis*mJieLength;
                    }
                }
                points.Add(bot);
                if (this.mBotGou != 0 && !fDn)
                {
                    Point3d pp = bot + v.To3d() * this.mBotGou;
                    points.Add(pp);
                }
                // Skipped when there is only one point, or when the first two points coincide
                // within 1 unit.
                if (points.Count > 1 && !PointEqual(points[0],points[1]))
                {
                    Geometry.DrawCylinderPolyline(g, points, 10, 15);
                }
                g.PopMatrix();
            }
            /// <summary>
            /// Points are treated as equal when every coordinate differs by less than 1.
            /// </summary>
            internal bool PointEqual(Point3d p1, Point3d p2)
            {
                if(Math.Abs(p1.X-p2.X)<1 && Math.Abs(p1.Y-p2.Y)<1 && Math.Abs(p1.Z-p2.Z)<1)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
