/*
 * Builds and keeps the reinforcement of a continuous wall segment on top of WallStickBase. The
 * parameterised constructor hands points and shape to the base, then GetSteelEntity offsets the
 * wall's reference line to both faces and derives two horizontal bars and rows of vertical bar
 * positions from them. The horizontal bars are written to and read from file, drawn after the base
 * geometry and exposed as grips, and a grip's Data picks its bar by list index.
 */
namespace PillarProject {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;

    using Grand;
    using Snow;

    /// <summary>
    /// 连续的墙段，直的或弯的
    /// </summary>
    internal class MediumWall : WallStickBase {
        //内外，钢筋实体
        internal VertSteelWall[] mOutSteels;
        internal VertSteelWall[] mInerSteels;
        internal List<IronSteelEntity> mHorSteels;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MediumWall() {
            // Only the list is created here; mOutSteels and mInerSteels stay null until
            // GetSteelEntity runs, and ReadFiele does not fill them.
            mHorSteels = new List<IronSteelEntity>();

        }
        //带参数的构造函数
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal MediumWall(IList<WallPoint> pts, string name, string xinghao, PillarFloor floor, WallShapeData sp, int stLevel, int edLevel)
            : base(pts, name, xinghao, floor, sp, stLevel, edLevel) {
            mHorSteels = new List<IronSteelEntity>();
            // GetSteelEntity reads mPts and Shape, so it runs only after the base constructor has
            // received pts and sp.
            GetSteelEntity();

        }
        //得到钢筋-变成通用的
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void GetSteelEntity() {
            //竖向的
            var list1 = new List<VertSteelWall>();
            var list2 = new List<VertSteelWall>();

            // The reference line runs from point 0 to point 3, so the wall needs at least four
            // points.
            OffsetPoints op = new OffsetPoints(new List<PolyPoint> { mPts[0].mPoint, mPts[3].mPoint });
            //外
            int OutOffset = (int)(Shape.WallWidth * 0.5 + 200);
            var OutSideOff = op.GetInSidePoints(OutOffset);
            var InnerSideOff = op.GetInSidePoints(-OutOffset);


            //水平的
            {
                //横向用墙拉钩
                {
                    //外
                    var PtOut = OutSideOff[0];
                    var OutWireSteel = new WallIronSteel(PtOut.Point(), OutSideOff[1].Point());
                    //里
                    var PtIn = InnerSideOff[0];
                    var InnerWireSteel = new WallIronSteel(PtIn.Point(), InnerSideOff[1].Point());

                    //添加水平的
                    mHorSteels.Add(new IronSteelEntity(InnerWireSteel, 10, JB_ZJ_JJ.S8));
                    mHorSteels.Add(new IronSteelEntity(OutWireSteel, 12, JB_ZJ_JJ.S10));


                    //竖直的钢筋
                    {
                        var jianju = Shape.VertJBOut.JJ;
                        {
                            var outPts = GetVertPoints(OutSideOff, jianju);
                            list1.AddRange(outPts.Select(p => new VertSteelWall(p, null as ComplexWallType)).ToArray());
                        }
                        {
                            var InerPts = GetVertPoints(InnerSideOff, jianju);

                            list2.AddRange(  InerPts.Select(p => new VertSteelWall(p, null as ComplexWallType)).ToArray());
                        }
                        mOutSteels = list1.ToArray();
                        mInerSteels = list2.ToArray();
                    }

                }


            }


        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        List<Point2d> GetVertPoints
            (IList<PolyPoint> points, int jianju) {
            var list = new List<Point2d>();
            for (int i = 0; i < points.Count - 1; i++) {
                // The segment type comes from the wall's own point at the same index, so the
                // offset list must line up point for point with mPts; only type 2 segments get
                // bars.
                var pt = mPts[i];
                if (pt.mNextTp == 2) {
                    list.AddRange(GetSteelPoints(points[i].Point(),
                        points[i + 1].Point(), jianju));
                }
            }
            return list;
        }

        //写出文件
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WriteFiele(SnowFile f) {
            base.WriteFiele(f);
            // Marker byte that ReadFiele reads back and discards; both sides must stay in step.
            f.WriteByte(0);
            f.WriteInt32(mHorSteels.Count);
            for (int i = 0; i < mHorSteels.Count; i++)
                mHorSteels[i].WriteFile(f);
        }

        //读入文件
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ReadFiele(SnowFile f) {
            base.ReadFiele(f);
            f.ReadByte();
            int hsteel = f.ReadInt32();
            for (int i = 0; i < hsteel; i++) {
                // Read bars are appended, so the list is expected to start empty, as the default
                // constructor leaves it.
                var s = new IronSteelEntity();
                s.ReadFile(f);
                mHorSteels.Add(s);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Draw(Geometry g) {
            base.Draw(g);

            for (int i = 0; i < mHorSteels.Count; i++)
                mHorSteels[i].Draw(g);

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool DoubleClickEdit(DoubleClickEntity e) {

            return base.DoubleClickEdit(e);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetGripPoints(List<Grip> grips) {
            for (int i = 0; i < mHorSteels.Count; i++) {
                var lst = mHorSteels[i].GetGripPoints(i);
                grips.AddRange(lst);
            }

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MoveGripPoints(Grip g, Vector3d offset) {
            // Data holds the bar index above the low 4 bits and the grip point id in them: 37
            // gives bar 37 >> 4 = 2 and point 37 & 15 = 5, so one bar can address at most 16 grip
            // points.
            int gData = (int)g.Data;
            int stID = gData >> 4;
            int gPtID = gData & 0Xf;
            mHorSteels[stID].MoveGripPoints(gPtID, offset.To2d());
        }


    }
}
