/*
 * Base type for solid entities. It holds the move and rotate data, two reinforcement settings,
 * anchorage and horizontal-bend values, and a layout direction, and it reads and writes them in a
 * versioned binary layout. The geometry members either return empty defaults or throw, so a
 * subclass must override them before it can be used as a solid.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Grand;
using Snow;

namespace JiChu
{
    public class SolidData
    {
        public byte Opr;

        public Point2d mPointRotate;	//移动 旋转的 属性 
        public double mAngRotate;		//移动 旋转的 属性
        public Point2d mPointRo;		//移动 旋转的 属性 
        public double mAngRo;
        internal int mTag;

        /// <summary>
        /// 主筋线调
        /// </summary>
        public JB_2ZJ_JJ mXJin;
        /// <summary>
        /// 分布线调2
        /// </summary>
        public JB_2ZJ_JJ mYJin;
        /// <summary>
        /// 钢筋格式1
        /// </summary>
        public int mMaoGu;
        public int mMaoGu2;
        public int mMaoGu3;
        public int mMaoGu4;
        public short mShuiPingZhe;
        public short mShuiPingZhe2;
        public short mShuiPingZhe3;
        public short mShuiPingZhe4;
        public Vector2d vJ;	//布置方向调整

        /// <summary>
        /// Truncates the main setting's ZJ1 to an int. Both Dia and JianJu need mXJin to be set.
        /// </summary>
        public int Dia
        {
            get { return (int)mXJin.ZJ1; }
        }
        public double JianJu
        {
            get { return mXJin.JJ; }
        }

        /// <summary>
        /// An empty bound and an empty face list are the defaults for subclasses that do not
        /// override them.
        /// </summary>
        public virtual Bound2d mBound { get { return new Bound2d(); } }

        public SolidData()
        {
            mTag = 0;

            vJ = Vector2d.XAxis;
        }

        public virtual List<Face> mFaces
        {
            get
            {
                return new List<Face>();
            }
        }

        public virtual void WriteFile(SnowFile f)
        {
            // Writes version 8, then the Int32 that ReadFile stores in mTag for versions above 6.
            // The value written is 1, not the current mTag.
            f.WriteByte(8);
            f.WriteInt32(1);
            f.WriteByte(Opr);//Opr
            f.WritePoint2d(mPointRotate);
            f.WriteDouble(mAngRotate);
            f.WritePoint2d(mPointRo);
            f.WriteDouble(mAngRo);
            f.WriteInt32(mMaoGu);
            f.WriteInt32(mMaoGu2);
            f.WriteInt32(mMaoGu3);
            f.WriteInt32(mMaoGu4);

            f.WriteText(mXJin.ToString(), Encoding.UTF8);
            f.WriteText(mYJin.ToString(), Encoding.UTF8);
            f.WriteVector2d(vJ);

            f.WriteInt16(mShuiPingZhe);
            f.WriteInt16(mShuiPingZhe2);
            f.WriteInt16(mShuiPingZhe3);
            f.WriteInt16(mShuiPingZhe4);
        }
        public virtual void ReadFile(SnowFile f)
        {
            // The version byte picks the layout. For example, a version-5 record has no tag, uses
            // Encoding.Default text and has no bend values. Version 8 has all of them and uses
            // UTF-8.
            int version = f.ReadByte();
            if (version > 4)
            {
                if (version > 6) mTag = f.ReadInt32();
                Opr = f.ReadByte();
                mPointRotate = f.ReadPoint2d();
                mAngRotate = f.ReadDouble();
                mPointRo = f.ReadPoint2d();
                mAngRo = f.ReadDouble();
                mMaoGu = f.ReadInt32();
                mMaoGu2 = f.ReadInt32();
                mMaoGu3 = f.ReadInt32();
                mMaoGu4 = f.ReadInt32();

                // Text written before version 8 is decoded with the system default encoding. From
                // version 8 on it is UTF-8.
                mXJin = new JB_2ZJ_JJ(f.ReadText(version < 8 ? Encoding.Default : Encoding.UTF8));
                mYJin = new JB_2ZJ_JJ(f.ReadText(version < 8 ? Encoding.Default : Encoding.UTF8));
                vJ = f.ReadVector2d();
                if (version > 5)
                {
                    mShuiPingZhe = f.ReadInt16();
                    mShuiPingZhe2 = f.ReadInt16();
                    mShuiPingZhe3 = f.ReadInt16();
                    mShuiPingZhe4 = f.ReadInt16();
                }
            }
            else
            {
                // Records of version 4 or lower hold only Opr, plus the rotation data when the
                // version is above 0. The other fields keep their current values.
                Opr = f.ReadByte();
                if (version > 0)
                {
                    mPointRotate = f.ReadPoint2d();
                    mAngRotate = f.ReadDouble();
                    mPointRo = f.ReadPoint2d();
                    mAngRo = f.ReadDouble();
                }
            }
        }

        /// <summary>
        /// ToSolid, Transform, GetTops and GetBots throw unless a subclass overrides them.
        /// </summary>
        public virtual void ToSolid(ref Point3d[] pss, ref AddSolid.Face[] faces)
        {
            throw new Exception();
        }

        public virtual void Transform(Matrax3d m, Point2d pt, double ang)
        {
            throw new Exception("");
        }
        public virtual Point3d[] GetTops()
        {
            throw new Exception();
        }

        public virtual Point3d[] GetBots()
        {
            throw new Exception();
        }
    }
}
