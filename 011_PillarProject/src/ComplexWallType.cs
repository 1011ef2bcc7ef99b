/*
 * Represents a wall as a chain of PointData nodes linked through Next, in which WallPointData
 * nodes are the actual wall segments. The bounding box of the chain is computed once and cached.
 * It is used to find walls on the floors directly above and below whose boxes overlap this one.
 * The same chain drives drawing, serialization, vertical steel (one array per wall segment,
 * merged) and horizontal steel loops offset toward both wall faces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;
using System.Drawing;
using System.Windows.Forms;
using Snowe;
using PillarOper;

namespace PillarProject
{
    class ComplexWallType : WallTypeBase
    {

        internal ComplexWallData mData;

        internal VertsWallArray mVertSteelArray;
        internal List<WallIronSteel> mHorSteel;
        internal PointData mPointData;

        public ComplexWallType()
        {
            mData = new ComplexWallData();
            _Bound = null;
        }

        /// <summary>
        /// The supplied data replaces the freshly created ComplexWallData, so later edits to data
        /// are seen by this wall.
        /// </summary>
        internal ComplexWallType( ComplexWallData data, int disBot, int height, PillarFloor floor, PointData pd, WallSetting setting )
        {
            mData = new ComplexWallData();
            _Bound = null;
            mData = data;
            mDisBot = disBot;
            mHeight = height;
            mFloor = floor;
            mPointData = pd;
            // This must run last, because GetVertSteels reads both mPointData and mData.
            mVertSteelArray = GetVertSteels(setting);
        }

        #region 墙体功能

        /// <summary>
        /// Null means not yet computed; GetBound fills it on first use and returns the stored value
        /// afterwards.
        /// </summary>
        Bound2d? _Bound;

        internal Bound2d GetBound()
        {
            if (_Bound != null)
                return (Bound2d)_Bound;
            // The walk starts from Bound2d.Infinity and merges each node's boundary box. It stops
            // at a null Next or on reaching an EndPointData, whose own points are never merged.
            PointData point = mPointData;
            Bound2d bound = Bound2d.Infinity;
            while (point != null)
            {
                var pds = point.GetBoundryPoints();
                Bound2d bd1 = new Bound2d(pds.Select(p => p.Point()).ToArray());
                bound.Merge(bd1);
                point = point.Next;
                if (point is EndPointData )
                    break;
            }
            _Bound = bound;
            return bound;
        }

        /// <summary>
        /// With no floor this returns an empty list, but with a floor and no upper floor it returns
        /// null, so callers must handle both.
        /// </summary>
        internal List<WallTypeBase> GetUpWalls()
        {
            if (mFloor == null )
                return new List<WallTypeBase>();
            if (mFloor.UpFloor == null)
                return null;
            List<WallTypeBase> walls = mFloor.UpFloor.Ents.Walls;
            Bound2d bd1 = GetBound();
            var cwalls = new List<WallTypeBase>();
            for (int i = 0; i < walls.Count; i++)
            {
                // The cast requires every wall on the upper floor to be a ComplexWallType; any
                // other type throws InvalidCastException.
                var wd = ((ComplexWallType)walls[i]).GetBound();

                // Boxes are rejected only when separated on some axis, and the comparisons are
                // strict, so touching edges count as overlapping. For example, bd1.X2 = 100 and
                // wd.X1 = 100 keeps the wall.
                if (bd1.X1 > wd.X2 || bd1.X2 < wd.X1 || bd1.Y1 > wd.Y2 || bd1.Y2 < wd.Y1)
                    continue;
                cwalls.Add(walls[i]);
            }
            return cwalls;
        }

        internal List<WallTypeBase> GetDownWalls()
        {
            if (mFloor == null || mFloor.DownFloor == null)
                return new List<WallTypeBase>();
            List<WallTypeBase> walls = mFloor.DownFloor.Ents.Walls;
            Bound2d bd1 = GetBound();
            var cwalls = new List<WallTypeBase>();
            for (int i = 0; i < walls.Count; i++)
            {
                // Same cast requirement as GetUpWalls, applied to the lower floor.
                var wd = ((ComplexWallType)walls[i]).GetBound();
                
                if (bd1.X1 > wd.X2 || bd1.X2 < wd.X1 || bd1.Y1 > wd.Y2 || bd1.Y2 < wd.Y1)
                    continue;
                cwalls.Add(walls[i]);
            }
            return cwalls;
        }

        #endregion

        #region 绘制
        public override void Draw(Geometry g)
        {
            PointData pt = mPointData;
            while (pt != null)
            {
                // Nodes whose boundary points are null are skipped entirely but still advance the
                // walk.
                var pds = pt.GetBoundryPoints();
                g.SetColor(Color.Red);
                if (pds != null)
                {
                    // Every node gets a closed red outline of width 10. WallPointData nodes are
                    // also filled in translucent dark red (alpha 100) with blending enabled only
                    // for that fill.
                    g.DrawPolyline(pds, 10, true);
                    if (pt is WallPointData)
                    {
                        g.EnableBlend();
                        g.SetColor(Color.FromArgb(100, 100, 0, 0));
                        g.SetMode(GMode.eNormal);
                        g.FillPolyline(pds, 0, 20);
                        g.SetMode(GMode.eNormal);
                        g.DisableBlend();
                    }
                }
                pt = pt.Next;
                if (pt is EndPointData)
                    break;
                
            }
        }

        private List<PointData> PointDatas
        {
            get
            {
                // Collects every node reachable through Next until it finds null; unlike GetBound
                // and Draw, it does not stop at EndPointData.
                List<PointData> pds = new List<PointData>();
                PointData pp = mPointData;
                while (pp != null)
                {
                    pds.Add(pp);
                    pp = pp.Next;
                }
                return pds;
            }
        }
        #endregion

        #region 文件操作
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            // The layout is: base data, one zero byte, mData, a node count, then a type code and
            // data for each node, then the vertical steel. ReadFiele must consume it in exactly
            // this order.
            f.WriteByte(0);
            mData.WriteFile(f);
            var pds = this.PointDatas;
            f.WriteInt32( pds.Count );
            for (int i = 0; i < pds.Count; i++)
            {
                f.WriteInt32(pds[i].PointType);
                pds[i].WriteFile(f);
            }
            mVertSteelArray.WriteFile(f);
        }
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            // This skips the single byte written as 0 by WriteFiele.
            f.ReadByte();
            mData.ReadFile(f);
            int cnt = f.ReadInt32();
            List<PointData> pds = new List<PointData>();
            for (int i = 0; i < cnt; i++)
            {
                // The codes map as 0 PointData, 1 StickPointData, 2 WallPointData, -1 EndPointData
                // and -2 StartPointData. Any other code leaves pt null, so the ReadFile call
                // throws.
                int ty= f.ReadInt32();
                PointData pt = null;
                if (ty == 0)
                    pt = new PointData();
                if (ty == 1)
                    pt = new StickPointData();
                if (ty == 2)
                    pt = new WallPointData();
                if (ty == -1)
                    pt = new EndPointData();
                if (ty == -2)
                    pt = new StartPointData();
                pt.ReadFile(f);
                pds.Add(pt);
            }
            // The chain is rebuilt before the steel is read, because ReadFile receives this wall
            // and may depend on its geometry.
            this.mPointData = PointData.CreateLoop(pds);
            

            mVertSteelArray = new VertsWallArray();
            mVertSteelArray.ReadFile(f, this);
        }
        #endregion

        public override bool DoubleClickEdit(DoubleClickEntity e)
        {
            WallEditForm.ShowForm(this);
            return true;
        }


        private VertsWallArray GetVertSteels( WallSetting setting )
        {
            PointData pt = mPointData;
            List<VertsWallArray> vws = new List<VertsWallArray>();
            while (pt != null)
            {
                // Only wall segments produce vertical steel; MergeArray combines the per-segment
                // arrays into one.
                if (pt is WallPointData)
                {
                    var vw = mData.GetVertSteelArray(pt as WallPointData, this, setting);
                    vws.Add(vw);
                }
                pt = pt.Next;
            }

            return VertsWallArray.MergeArray(vws);
        }
        private void ChangeSteels()
        {
        }
        private List<HorSteelWall> GetHorLines( int gouLen )
        {
            List<PolyPoint> pts = mPointData.GetPointsList();
            // Each polyline vertex becomes a HorPoint, and the loop built from them yields the
            // horizontal bars using the given gouLen.
            HorPoint[] hps = pts.Select(p => new HorPoint(p.Point())).ToArray();

            var hp = HorPoint.CreateHorLoop(hps);
            return hp.GetHorSteels(gouLen);
        }


        internal List<HorSteelWall> GetOutHorSteels()
        {
            var lines = GetHorLines(50);

            // Outer and inner bars are offset by the same distance in opposite directions. With
            // mWidth 200 they sit at +50 and -50.
            var rl = lines.Select(p => p.GetOffsetSteel(mData.mWidth / 2 - 50));
            return rl.ToList();
        }

        internal List<HorSteelWall> GetInerHorSteels()
        {
            var lines = GetHorLines(50);
            // This offset is the negation of the one in GetOutHorSteels, so the inner bars mirror
            // the outer bars about the wall centerline.
            var rl = lines.Select(p => p.GetOffsetSteel(50 - mData.mWidth / 2));
            return rl.ToList();
        }
        internal Pointf GetFirstWallPoint()
        {
            PointData pd = mPointData;
            // Returns the start of the first WallPointData. The walk ends on null or on returning
            // to the head node, and a default Pointf is returned when the chain has no wall
            // segment.
            while (pd != null)
            {
                if (pd is WallPointData)
                {
                    return new Pointf(pd.mStart.X, pd.mStart.Y);
                }
                pd = pd.Next;
                if (pd == mPointData)
                    break;
            }
            return new Pointf();
        }
    }
}
