/*
 * Pairs a WallIronSteel bar with a count and a JB/ZJ/JJ spec, drawing it with a text label, saving
 * and loading it through a SnowFile, editing it from text input and reshaping it by two endpoint
 * grips. ReadFile consumes fields in the order WriteFile emits them: version byte, count, spec
 * text, then the bar. Grip ids pack the entity index above the low four bits, with the endpoint in
 * those bits.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Snow;

namespace PillarProject
{
    /// <summary>
    /// 墙钢筋
    /// </summary>
    class IronSteelEntity
    {
        WallIronSteel mSteel;
        int mCount;
        Grand.JB_ZJ_JJ mJB;
        public IronSteelEntity() { }
        internal IronSteelEntity(WallIronSteel steel, int count, Grand.JB_ZJ_JJ jb) {
            mSteel = steel;
            mCount = count;
            mJB = jb;
        }
        internal void Draw(Snow.Geometry g)
        {
            mSteel.Draw(g, 20);
            var points = mSteel._AllPoints;
            // Falls back to computing the points when the cached list is empty; at least two
            // points are needed below.
            if (points.Count == 0) {
                points = mSteel.GetAllPoints();
            }
            var dir = (points[1] - points[0]).Normal();
            // Vector times vector is a dot product here, so this moves half the first segment's
            // length along it to its midpoint; the label then sits 20 units to the side.
            var pt = points[0] + (points[1] - points[0])*dir*0.5*dir;
            pt += dir.Reading().Rotate90()*20;

            //编号+间距的钢筋标注
            g.EditText(0);
            string str = mCount + mJB.RepString;
            g.DrawString(str, pt.To3d(), 100, dir.Reading().Angle(), 0.7, 1);

        }

        internal void WriteFile(SnowFile f)
        {
            f.WriteByte(1);
            f.WriteInt32(mCount);
            f.WriteText(Grand.JB.Replace(mJB.RepString, true), Encoding.UTF8);

            mSteel.WriteFile(f);
            
        }

        internal void ReadFile(SnowFile f)
        {
            // Version 0 stored the spec text in the system default encoding, version 1 in UTF-8.
            int ver = f.ReadByte();
            mCount = f.ReadInt32();
            mJB = (Grand.JB_ZJ_JJ)f.ReadText(ver < 1 ? Encoding.Default : Encoding.UTF8);

            mSteel = new WallIronSteel();
            mSteel.ReadFile(f);
        }

        //文字修改
        internal bool ReceiveInput(string txt, object data)
        {
            // Only field 0 is handled; any other value leaves the entity unchanged and still
            // reports success.
            int i = (int)data;
            if (i == 0)
            {
                var x = Grand.SL_JB_ZJ.Extract(ref txt, true);
                if (!x.HasValue) return false;
                // Whatever Extract leaves in txt is read as the JJ spacing.
                int jj = (int)Grand.Text.Val(txt);

                mCount = x.Value.SL;
                mJB.JB = x.Value.JB;
                mJB.ZJ = x.Value.ZJ;
                mJB.JJ = jj;
            }
            return true;
        }

        internal List<Grip> GetGripPoints(int index)
        {
            List<Grip> gs = new List<Grip>();
            // Index 2 gives ids 32 and 33.
            Grip grip = new Grip(mSteel.mStart, (index << 4));
            gs.Add(grip);

            Grip grip2 = new Grip(mSteel.mEnd, (index << 4) + 1);
            gs.Add(grip2);

            return gs;
        }
        internal void MoveGripPoints(int index, Grand.Vector2d offset)
        {
            // Only the part of the drag along the bar's normal is applied, and the cached points
            // are rebuilt after each move.
            double d = offset * mSteel.Normal;
            if(index ==0 ){
                mSteel.mStart += mSteel.Normal*d;
                mSteel._AllPoints = mSteel.GetAllPoints();
            }
            else if(index ==1 ){
                mSteel.mEnd += mSteel.Normal*d;
                mSteel._AllPoints = mSteel.GetAllPoints();
            }
        }
    }



    [Obsolete]
    class WallSteel
    {
        internal Grand.Point2d mPoint;

        internal MultiWallStick mWall;

        internal int mBotGou;
        internal int mTopGou;

        internal Grand.JB_ZJ mJB;

        internal WallSteel(MultiWallStick wall, Grand.Point2d pt, Grand.JB_ZJ jb) { mWall = wall; mPoint = pt; mJB = jb; }

        internal void Draw(Geometry g) {
            g.DrawCircle(mPoint.To3d(), 10);
        }
    }
}
