/*
 * Models a wall section as a row of wall nets laid across a fixed width, draws it, saves it to
 * streams and turns each net's line points into vertical steel bars. ComplexWallData owns the list
 * of WallNet objects, and its list constructor gives each one an X position and an in, out or mid
 * type, which WallNet.Draw and Color then use. To build steel, the net positions become offsets
 * from the wall's centre. A WallPointData turns these offsets into point lists, and each list is
 * matched by index with its net, whose Vertical setting gives the bar spacing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Grand;
using Forming;
using Snow;
using System.Drawing;

namespace PillarProject
{
    /// <summary>
    /// One layer of the wall: a horizontal setting, an optional vertical one, an X position in
    /// drawing units and a type code that picks its colour and the side its marker circle sits on.
    /// </summary>
    class WallNet
    {
        internal JB_2ZJ_JJ Horizon;
        internal JB_2ZJ_JJ? Vertical;

        internal int mX;
        internal byte mType;//0-in 1-out 2-mid

        /// <summary>
        /// Codes outside 0 to 2 fall back to white.
        /// </summary>
        internal Color Color { get { ; ; if (mType == 0) return Color.Green; ; if (mType == 1) return Color.Red; ; if (mType == 2) return Color.Blue; ; return Color.White; } }

        internal WallNet()
        {
            ; ; ;
        }
        internal WallNet(JB_2ZJ_JJ hor, JB_2ZJ_JJ vert)
        {
            ; ; ; Horizon = hor; Vertical = vert; mX = 0;
        }
        internal WallNet(JB_2ZJ_JJ jb)
        {
            ; ; ; Horizon = jb; Vertical = null; mX = 0;
        }

        internal void WriteFile(FStream f)
        {
            // Layout: a zero byte, Horizon as text, Vertical as text or an empty string when null,
            // mX, then mType. ReadFile reads the same order and leaves Vertical untouched when it
            // reads an empty string.
            ; ((ArrayStream)f).WriteByte(0); f.WriteText(Horizon.ToString(), Encoding.UTF8); string str = Vertical == null ? "" : Vertical.ToString(); ; f.WriteText(str, Encoding.UTF8); f.WriteInt32(mX); ((ArrayStream)f).WriteByte(mType);
        }
        internal void ReadFile(FStream f)
        {
            ((ArrayStream)f).ReadByte(); Horizon = (JB_2ZJ_JJ)f.ReadText(Encoding.UTF8); string str = f.ReadText(Encoding.UTF8); if (str != "") { Vertical = (JB_2ZJ_JJ)str; } mX = f.ReadInt32(); mType = (byte)((ArrayStream)f).ReadByte();
        }
        internal void WriteFile(SnowFile f)
        {
            // Writes the same fields in the same order as the FStream overload.
            ; ((ArrayStream)f).WriteByte(0); ((FStream)f).WriteText(Horizon.ToString(), Encoding.UTF8); string str = Vertical == null ? "" : Vertical.ToString(); ; ((FStream)f).WriteText(str, Encoding.UTF8); ((FStream)f).WriteInt32(mX); ((ArrayStream)f).WriteByte(mType);
        }
        internal void ReadFile(SnowFile f)
        {
            ((ArrayStream)f).ReadByte(); Horizon = (JB_2ZJ_JJ)((FStream)f).ReadText(Encoding.UTF8); string str = ((FStream)f).ReadText(Encoding.UTF8); if (str != "") { Vertical = (JB_2ZJ_JJ)str; } mX = ((FStream)f).ReadInt32(); mType = (byte)((ArrayStream)f).ReadByte();
        }

        internal void Draw(int y1, int y2, Monitor g)
        {
            g.SetColor(Color);
            g.DrawLine(new Pointf(mX, y1), new Pointf(mX, y2));
            // The marker circle has radius 20 and sits at mid-height, 20 to the right of the line,
            // or 20 to the left for the out type (1), so the last net's circle lands inside the
            // wall.
            Pointf center = new Pointf(mX + 20, (y1 + y2) * 0.5);
            if (mType == 1) { center.X = mX - 20; }
            g.FillCircle(center, 20);
        }
    }

    /// <summary>
    /// A figure holding the ordered wall nets plus the wall width, the start and end levels and
    /// mLaGouString; the first net is the in side and the last is the out side.
    /// </summary>
    class ComplexWallData : Figure
    {
        internal List<WallNet> mWallNets;

        internal int mWidth;
        internal int mStartLevel;
        internal int mEndLevel;
        internal string mLaGouString;

        public ComplexWallData()
        {
            ; ; ;
            mWallNets = new List<WallNet>();
        }
        internal ComplexWallData(List<WallNet> nets, int width, int st, int ed, string lagou)
        {
            ; ; ;
            this.mWallNets = new List<WallNet>();
            // The caller's list is kept as is, so SetNetPosition below overwrites mX and mType on
            // the caller's WallNet objects.
            this.mWallNets = nets;
            this.mWidth = width;
            this.mStartLevel = st;
            this.mEndLevel = ed;
            this.mLaGouString = lagou;

            SetNetPosition();
        }

        #region 对象
        /// <summary>
        /// With a single net both entries are that same net; an empty list throws.
        /// </summary>
        internal List<WallNet> InOutNets { get { List<WallNet> nets = new List<WallNet>(); ; nets.Add(mWallNets[0]); nets.Add(mWallNets[mWallNets.Count - 1]); return nets; } }
        /// <summary>
        /// Returns an empty list when there are fewer than three nets.
        /// </summary>
        internal List<WallNet> MidNets { get { List<WallNet> res = new List<WallNet>(); ; for (int i = 1; i < mWallNets.Count - 1; i++) { res.Add(mWallNets[i]); } return res; } }

        /// <summary>
        /// Spreads layers evenly with a 50 margin on each side, e.g. width 300 with 3 layers gives
        /// spacing 100 and X values 50, 150, 250. With one layer the spacing is zero, so the
        /// layer sits at 50.
        /// </summary>
        private void SetNetPosition()
        {
            double jianxi = mWallNets.Count > 1 ? (mWidth - 100) / ((double)mWallNets.Count - 1) : 0;

            for (int i = 0; i < mWallNets.Count; i++)
            {
                //设置X
                mWallNets[i].mX = (int)(50 + i * jianxi);

                //设置类型
                if (i == 0) { mWallNets[i].mType = 0; }
                else if (i == mWallNets.Count - 1) { mWallNets[i].mType = 1; }
                else { mWallNets[i].mType = 2; }
            }
        }
        #endregion

        protected override void Draw(Monitor g)
        {
            //左右两侧的线
            Pointf start = new Pointf(0, mStartLevel);
            Pointf end = new Pointf(0, mEndLevel);
            g.DrawLine(start, end);
            start.X = end.X = mWidth;
            g.DrawLine(start, end);

            for (int i = 0; i < mWallNets.Count; i++) { mWallNets[i].Draw(mStartLevel, mEndLevel, g); }

            VertexF[] vertexs = new VertexF[6];
            // mid is 0.7 of the sum of the two levels, e.g. levels 0 and 1000 give 700. The yellow
            // polyline runs from mWidth - 90 across to 90 at this height, with both ends raised by
            // 20.
            double mid = (mStartLevel + mEndLevel) * 0.7;
            vertexs[0] = new VertexF(mWidth - 90, mid - 20); vertexs[1] = new VertexF(new Pointf(mWidth - 70, mid - 20), 1); vertexs[2] = new VertexF(mWidth - 70, mid);
            vertexs[3] = new VertexF(new Pointf(70, mid), 1); vertexs[4] = new VertexF(70, mid - 20); vertexs[5] = new VertexF(90, mid - 20);

            g.SetColor(Color.Yellow);
            g.DrawPolyline(vertexs, 5, false);
            g.SetColor(Color.Red);
            // Red dots of radius 8 mark x 70 and x mWidth - 70, halfway up the raised ends.
            g.FillCircle(new Pointf(70, mid - 10), 8);
            g.FillCircle(new Pointf(mWidth - 70, mid - 10), 8);
        }

        #region IO
        public override void WriteFile(FStream f)
        {
            base.WriteFile(f);
            // After the base data come a zero byte, the net count, each net via its own WriteFile,
            // then the width, the two levels and mLaGouString; ReadFile must read them in this
            // order.
            ; ((ArrayStream)f).WriteByte(0); f.WriteInt32(mWallNets.Count); for (int i = 0; i < mWallNets.Count; i++) { mWallNets[i].WriteFile(f); }
            f.WriteInt32(mWidth); f.WriteInt32(mStartLevel); f.WriteInt32(mEndLevel); f.WriteText(mLaGouString, Encoding.UTF8);
        }
        public override void ReadFile(FStream f)
        {
            base.ReadFile(f);
            // Read nets are appended to whatever mWallNets already holds. SetNetPosition is not
            // called, so mX and mType come from the file.
            ; ((ArrayStream)f).ReadByte(); int cnt = f.ReadInt32(); for (int i = 0; i < cnt; i++) { WallNet net = new WallNet(); net.ReadFile(f); mWallNets.Add(net); }
            mWidth = f.ReadInt32(); mStartLevel = f.ReadInt32(); mEndLevel = f.ReadInt32(); mLaGouString = f.ReadText(Encoding.UTF8);
        }
        #endregion

        #region 点位处理-各种墙需要使用的墙钢筋
        internal VertsWallArray GetVertSteelArray(WallPointData pd, ComplexWallType wall, WallSetting setting)
        {
            ; ; ;
            // GetVertLinePoints must return its lists in net order, because GetVertSteels pairs
            // them with nets by index.
            int[] offsets = GetOffsets();
            List<List<Point2d>> pss = pd.GetVertLinePoints(offsets);
            return GetVertSteels(pss, wall, setting);
        }
        private int[] GetOffsets()
        {
            ; ; ;
            int[] res = new int[mWallNets.Count];
            // Offsets start at mWidth/2 - 50 and step down by the net spacing, so each one is
            // mWidth/2 minus that net's mX, up to rounding. Width 300 with 3 nets gives 100, 0,
            // -100. With one net only the first value is used.
            double lsWid = mWidth - 100; double lsInterval = lsWid / (res.Length - 1); res[0] = (int)(mWidth * 0.5 - 50);
            for (int i = 1; i < res.Length; i++)
            {
                // Each step truncates from the previous truncated value, so a fractional spacing
                // can shift later offsets.
                res[i] = (int)(res[i - 1] - lsInterval);
            }
            return res;
        }

        private VertsWallArray GetVertSteels(List<List<Point2d>> pss, ComplexWallType wall, WallSetting setting)
        {
            ; ; ;
            //pss参照墙网

            //输出值
            VertsWallArray vertsArray = new VertsWallArray();
            for (int i = 0; i < pss.Count; i++)
            {
                // pss may not hold more lists than there are nets; a net without Vertical adds a
                // null entry.
                List<VertSteelWall> verts = GetVerts(pss[i], mWallNets[i], wall, setting);
                vertsArray.Add(verts);
            }

            return vertsArray;
        }
        private List<VertSteelWall> GetVerts(List<Point2d> pts, WallNet wallNet, ComplexWallType wall, WallSetting setting)
        {
            ; ; ; if (wallNet.Vertical == null) { return null; } List<VertSteelWall> res = new List<VertSteelWall>();

            for (int i = 0; i < pts.Count - 1; i++)
            {
                // Bars are laid segment by segment between consecutive points, spaced by the
                // Vertical setting's JJ; a list with fewer than two points gives an empty result.
                List<VertSteelWall> verts = GetVertsInLine(pts[i], pts[i + 1], wallNet.Vertical.Value.JJ, wall, setting);
                res.AddRange(verts);
            }
            return res;
        }
        private List<VertSteelWall> GetVertsInLine(Point2d p1, Point2d p2, double interval, ComplexWallType wall, WallSetting setting)
        {
            ; ; ;
            // The run length is p2 - p1 projected onto the vector from Normal(), and bars are
            // placed along that same vector from p1.
            Vector2d normal = (p2 - p1).Normal();
            double length = (p2 - p1) * normal;

            List<VertSteelWall> res = new List<VertSteelWall>();
            // The first bar sits 50 from p1, and bars continue while strictly short of the length.
            // Length 500 with interval 200 gives bars at 50, 250 and 450 with orders 0, 1 and 2.
            // The order and the 50 start restart on every segment.
            double jj = 50; int order = 0;
            while (jj < length)
            {
                VertSteelWall steel = new VertSteelWall(p1 + normal * jj, wall);
                steel.SetSteel(setting, order);
                res.Add(steel);
                jj += interval; order += 1;
            }
            return res;
        }
        #endregion
    }
}
