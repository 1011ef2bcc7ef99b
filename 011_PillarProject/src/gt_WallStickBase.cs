/*
 * Defines a wall entity built from a polyline of wall points, plus two small holder classes.
 * WallStickBase draws each segment as a band whose breadth is the wall width, and saves and loads
 * itself to a SnowFile in one fixed field order. It also holds helpers that count and place bars
 * along a segment at a given spacing. The helpers read Shape, so a shape must be set before they
 * are used. Derived classes override ToTable to write their rows of the bar schedule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Snow;
using Grand;
using System.Drawing;

using PillarOper;



namespace PillarProject
{
    /// <summary>
    /// Pairs a point with the stick entity it lies on, and with the two ends of a reference line.
    /// </summary>
    internal class PointWithStick
    {
        internal Point2d mPoint; // 插点
        internal double StDis;// 距起点距离
        internal double EdDis; // 距终点距离
        internal StickEntity mEnt;
        internal Point2d stPoint;
        internal Point2d edPoint;

        /// <summary>
        /// StDis and EdDis are measured from st and ed, which are not the same points as the stored
        /// line ends lineSt and lineEd.
        /// </summary>
        internal PointWithStick(Point2d pt, StickEntity ent, Point2d st, Point2d ed, Point2d lineSt, Point2d lineEd)
        {
            mPoint = pt;
            mEnt = ent;
            StDis = (pt - st).Length();
            EdDis = (pt - ed).Length();
            stPoint = lineSt;
            edPoint = lineEd;
        }

        /// <summary>
        /// Builds a short line from the midpoint of stPoint–edPoint, 10 units along the line's
        /// perpendicular. For example, ends (0,0) and (100,0) give mid (50,0) and a second point 10
        /// units from it, perpendicular to the line.
        /// </summary>
        internal WallLine GetWallLine()
        {
            var mid = new Point2d((stPoint.X + edPoint.X) * 0.5, (stPoint.Y + edPoint.Y) * 0.5);


            var dv = (edPoint - stPoint).Normal().Rotate90();
            var p2 = mid + dv * 10;

            return new WallLine(mid, p2);
        }
    }

    /// <summary>
    /// Pairs a JB_2ZJ_JJ with a count.
    /// </summary>
    internal class SLJB
    {
        internal JB_2ZJ_JJ mJB;
        internal int mCount;

        internal SLJB(JB_2ZJ_JJ jb, int count)
        {
            mJB = jb;
            mCount = count;
        }

        public override string ToString()
        {
            // Joins the count and mJB's text with no separator, so count 3 gives "3" followed by
            // mJB's text.
            return "" + mCount + mJB;
        }
    }

    class WallStickBase : Entity
    {
        internal string mName;
        internal WallPoint[] mPts;

        internal WallShapeData mShape;

        internal string mWanGou;        

        /// <summary>
        /// Only changed through Width while a shape is set; the constructor copies it from the
        /// shape.
        /// </summary>
        internal int mWallWidth;

        internal string mXingHao;

        internal WallShapeData Shape
        {
            get
            {
                return mShape == null ? null : mShape;
            }
            set
            {
                mShape = value;
            }
        }
        private PillarFloor mFloor;
        internal int mStartLevel;
        internal int mEndLevel;
        internal int Height
        {
            get
            {
                return mEndLevel - mStartLevel;
            }
        }
        public PillarFloor Floor
        {
            get
            {
                return mFloor;
            }
            set
            {
                mFloor = value;
            }

        }

        internal int Width
        {
            get
            {
                // Reads as 0 when there is no shape, so Draw then produces zero-width bands.
                return Shape == null ? 0 : mWallWidth;
            }
            set
            {
                // With no shape the new value is dropped.
                if (mShape != null)
                    mWallWidth = value;
            }
        }

           internal int Columns
        {
            get
            {
                return Shape == null ? 0 : Shape.Columns;                
            }            
        }

        internal int Heigth
        {
            get
            {
                return mEndLevel - mStartLevel;
            }
        }
        internal int mTextHeight;
        internal int mTextAlignment;


        internal WallStickBase()
        {
            mName = "";
            this.mWanGou = "";

            mXingHao = "";
            mTextHeight = 100;
            mTextAlignment = 1;
        }

        /// <summary>
        /// sp must not be null, because the wall width is read from it.
        /// </summary>
        internal WallStickBase(IList<WallPoint> pts, string name, string xinghao, PillarFloor floor, WallShapeData sp, int stLevel, int edLevel)
        {
            mName = "";
            this.mWanGou = "";

            mXingHao = "";
            mTextHeight = 100;
            mTextAlignment = 1;
            this.mName = name;
            this.mPts = pts.ToArray();
            mXingHao = xinghao;
            mFloor = floor;
            mShape = sp;
            mWallWidth = Shape.WallWidth;
            this.mStartLevel = stLevel;
            this.mEndLevel = edLevel;
        }
        /// <summary>
        /// Each segment i→i+1 becomes a quad offset by half the width on both sides. It takes its
        /// type from the starting point: WP_Kai draws an outline only, WP_Gou also fills it, and
        /// any other type is not drawn.
        /// </summary>
        public override void Draw(Geometry g)
        {
            if (mPts == null) return;
            g.SetColor(System.Drawing.Color.Green);
            for (int i = 0; i < mPts.Length - 1; i++)
            {
                int k = i + 1;
                var w = (double)Width;
                var leftBout = w * 0.5;
                // dv is perpendicular to the segment, with length half the width. For
                // (0,0)→(1000,0) with width 200, the corners sit 100 to either side of each end.
                var dv = (mPts[k].mPoint.Point() - mPts[i].mPoint.Point()).Normal().Rotate90() * leftBout;
                PolyPoint[] gpts = new PolyPoint[4];
                gpts[0] = new PolyPoint(mPts[i].mPoint.Point() + dv);
                gpts[1] = new PolyPoint(mPts[k].mPoint.Point() + dv);
                gpts[2] = new PolyPoint(mPts[k].mPoint.Point() - dv);
                gpts[3] = new PolyPoint(mPts[i].mPoint.Point() - dv);
                if (mPts[i].mNextTp == (int)WallPointType.WP_Kai)
                {
                    DrawFrame(g, gpts, false);
                }
                else if (mPts[i].mNextTp == (int)WallPointType.WP_Gou)
                {
                    DrawFrame(g, gpts, true);
                }
            }
        }
        void DrawFrame(Geometry g, IList<PolyPoint> pts, bool fill)
        {
            // Uses the entity colour with alpha 0x64, so the frame is translucent.
            g.SetColor(base.Color.R, base.Color.G, base.Color.B, 0x64);
            g.DrawPolyline(pts, 20, true);
            if (fill)
            {
                g.EnableBlend();
                g.SetMode(GMode.Multiply);
                g.FillPolyline(pts, 0, 20);
                g.SetMode(GMode.Multiply);
                g.DisableBlend();
            }
        }
        /// <summary>
        /// ReadFiele must read fields in exactly this order. Text height, alignment and mWanGou are
        /// not written, so a loaded wall keeps the constructor defaults for them.
        /// </summary>
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            f.WriteByte(0);
            f.WriteText(mName, System.Text.Encoding.UTF8);
            f.WriteInt32(mWallWidth);
            f.WriteInt32(mPts.Length);
            for (int i = 0; i < mPts.Length; i++)
            {
                mPts[i].WriteFile(f);
            }
            // Shape flag: 1 means a shape follows, and -1 means none.
            int k = (mShape == null ? -1 : 1);
            f.WriteInt32(k);
            if (k == 1)
            {
                mShape.WriteFile(f);
            }
            f.WriteText(mXingHao, System.Text.Encoding.UTF8);
            f.WriteInt32(mStartLevel);            
            f.WriteInt32(mEndLevel);
        }

        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            // Skips the marker byte written as 0.
            f.ReadByte();
            this.mName = f.ReadText(System.Text.Encoding.UTF8);
            mWallWidth = f.ReadInt32();
            int n = f.ReadInt32();
            mPts = new WallPoint[n];
            for (int i = 0; i < n; i++)
            {
                mPts[i] = new WallPoint();
                mPts[i].ReadFile(f);
            }
            
            int k = f.ReadInt32();
            // Any flag other than 1 leaves mShape as it was.
            if (k == 1)
            {
                mShape = new WallShapeData();                
                // The shape is read with mFloor, so Floor has to be assigned before ReadFiele is
                // called.
                mShape.ReadFile(f, this.mFloor);
            }
            mXingHao = f.ReadText(System.Text.Encoding.UTF8);
            mStartLevel = f.ReadInt32();            
            mEndLevel = f.ReadInt32();
        }

        /// <summary>
        /// Counts bars at the given spacing when the first bar sits half a spacing in. With length
        /// 1000 and spacing 200: (1000−100)/200 = 4.5, truncated to 4, plus 1 gives 5. A length
        /// shorter than half a spacing still gives 1.
        /// </summary>
        protected int GetJinCount(double length, int jianju)
        {
            return (int)((length - jianju * 0.5) / (jianju)) + 1;
        }
        /// <summary>
        /// With '*' in LaGou, the cells between rows and columns are added to the grid points. For
        /// 3×4: 12 + 2×3 = 18; without it, 12. The (count−1) terms are kept at or above 0, so a
        /// single row adds nothing.
        /// </summary>
        protected int GetLaGouCount(int horCount, int vertCount)
        {
            if (Shape.LaGou.Contains('*'))
            {
                var c1 = (horCount - 1) > 0 ? (horCount - 1) : 0;
                var c2 = (vertCount - 1) > 0 ? (vertCount - 1) : 0;
                return horCount * vertCount + c1 * c2;
            }
            else
            {
                return horCount * vertCount;
            }
        }

        internal List<Point2d> GetVertSteelPoints()
        {
            List<Point2d> leftSteelPoints = new List<Point2d>();
            List<Point2d> rightSteelPoints = new List<Point2d>();

            for (int i = 0; i < mPts.Length - 1; i++)
            {
                int k = i + 1;
                if (mPts[i].mNextTp == (int)WallPointType.WP_Gou)
                {                    
                    var dv = (mPts[k].mPoint.Point() - mPts[i].mPoint.Point()).Normal().Rotate90();
                    var leftBout = Shape.WallWidth * 0.5 - Shape.BaoHu;
                    var ptLeft = mPts[i].mPoint.Point() - dv * leftBout;
                    var ptLeftEnd = mPts[k].mPoint.Point() - dv * leftBout;
                    var lstPoints = GetSteelPoints(ptLeft, ptLeftEnd, Shape.VertJBOut.JJ);
                    leftSteelPoints.AddRange(lstPoints);
                   
                    var ptRight = mPts[i].mPoint.Point() + dv * leftBout;
                    var ptRightEnd = mPts[k].mPoint.Point() + dv * leftBout;
                    var lstPointsRight = GetSteelPoints(ptRight, ptRightEnd, Shape.VertJBIner.JJ);
                    rightSteelPoints.AddRange(lstPointsRight);
                }
            }
            return null;
        }

        internal List<Point2d> GetSteelPoints(Point2d p1, Point2d p2, int jianju)
        {
            var v12 = (p2 - p1).Normal();
            // Projecting the segment onto its own unit direction gives its length.
            double len = (p2 - p1) * v12;
            var list = new List<Point2d>();
            // Bars start half a spacing from p1 and stop before p2. For (0,0)→(1000,0) at 200 they
            // fall at 100, 300, 500, 700 and 900, the same five as GetJinCount. jianju must be
            // positive, or u never reaches len.
            for (double u = 0.5 * jianju; u < len; u += jianju)
            {
                var pt = p1 + v12 * u;
                list.Add(pt);
            }
            return list;
            
        }

        /// <summary>
        /// The wall's rows of the bar schedule, as WallTypeBase.ToTable: a wall without bars of its
        /// own writes none; JuniorWall writes its bars.
        /// </summary>
        internal virtual void ToTable(Grand.BookOutput book)
        {
        }
    }
}
