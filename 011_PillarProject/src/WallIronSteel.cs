/*
 * Models an iron piece on a wall: a straight middle segment from mStart to mEnd with an optional
 * SteelEnd hook on each side. A piece is built either from two points or from '+'-separated text,
 * which sets mLength and the ends but no points. GetAllPoints traces the hooks out from both ends
 * into one polyline, which Draw caches. WriteFile and ReadFile use the same field order. IsEqual
 * and ToTable compare pieces and write them to the output table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;
using PillarOper;

namespace PillarProject
{
    /// <summary>
    /// 外墙上的铁件
    /// 100墙上的铁件 
    /// </summary>
    class WallIronSteel
    {
        internal SteelEnd LeftEnd;
        internal SteelEnd RightEnd;
        internal Point2d mStart; //铁件的起点，不是钢筋的端点
        internal Point2d mEnd; //铁件的终点
        /// <summary>
        /// Set only by SetJin. When it is non-zero, Length uses it instead of the distance between
        /// the points.
        /// </summary>
        internal int mLength; //铁件的长度
        /// <summary>
        /// Filled by Draw on first use and reused while it is non-empty.
        /// </summary>
        internal List<Point2d> _AllPoints;

        internal WallIronSteel()
        {
            _AllPoints = new List<Point2d>();
        }

        internal int Length
        {
            get
            {
                // A text-built piece has no points, so its parsed length is used. Otherwise the
                // distance is truncated: start (0,0) and end (300,400) give 500.
                if (mLength != 0) return mLength;
                return (int)(mStart - mEnd).Length();
            }
        }

        internal Vector2d Normal
        {
            get
            {
                return (mEnd - mStart).Normal();
            }
        }

        internal WallIronSteel(Point2d ps, Point2d pe)
        {
            _AllPoints = new List<Point2d>();
            mStart = ps;
            mEnd = pe;
        }

        /// <summary>
        /// 从10*5 + 50 + 10*2 写入对象
        /// </summary>
        /// <param name="str"></param>
        internal WallIronSteel(string str, bool fJ)
        {
            _AllPoints = new List<Point2d>();
            this.SetJin(str, fJ);
        }

        /// <summary>
        /// Reads the end-type letter: s/S gives -2, t/T gives 2, and any other character gives -1.
        /// </summary>
        int GetDuanBu(char c)
        {
            if (c == 's' || c == 'S') return -2;  //锚基, 左弯
            else if (c == 't' || c == 'T') return 2; //铁板
            return -1; //直接焊接
        }

        /// <summary>
        /// 1*2 + 100 + 2*5
        /// </summary>
        /// <param name="str"></param>
        internal void SetJin(string str, bool fJie)
        {
            // One part sets only the length and leaves both ends null. Two parts give one end a
            // single segment at PI/2 and the other end only a type. That type always comes from
            // the last character of the second part. fJie decides which part is the length and
            // which side gets the segment.
            string[] buf = str.Split('+');
            if (buf.Length == 1) //100
            {
                mLength = (int)Text.Val(str);
            }
            else  if(buf.Length == 2) //50 + 2*5
            {
                char cc = buf[1][buf[1].Length - 1];
                if (fJie) //50 + 2*5
                {
                    mLength = (int)Text.Val(buf[0]);
                    int len = (int)Text.Val(buf[1]);
                    RightEnd = new SteelEnd(new int[] { len }, new float[] { (float)(System.Math.PI / 2) });
                    LeftEnd = new SteelEnd();
                    LeftEnd.EndType = this.GetDuanBu(cc);
                }
                else //2*5 + 50
                {
                    mLength = (int)Text.Val(buf[1]);
                    int len = (int)Text.Val(buf[0]);
                    LeftEnd = new SteelEnd(new int[] { len }, new float[] { (float)(System.Math.PI / 2) });
                    RightEnd = new SteelEnd();
                    RightEnd.EndType = this.GetDuanBu(cc);
                }
            }
            else if(buf.Length == 3) // 8*8 + 50 + 4*6
            {
                // With fJie the parts map left to right. Without it, the first and third parts
                // swap sides, so the same text mirrors the piece.
                if (fJie) //5*7 + 60 + 5*8
                {
                    int c1 = (int)Text.Val(buf[0]); //5*7
                    LeftEnd = new SteelEnd(new int[] { c1 }, new float[] { (float)(System.Math.PI / 2) });
                    mLength = (int)Text.Val(buf[1]); //60
                    int c2 = (int)Text.Val(buf[2]); //5*8
                    RightEnd = new SteelEnd(new int[] { c2 }, new float[] { (float)(System.Math.PI / 2) });
                }
                else
                {
                    int c2 = (int)Text.Val(buf[2]);
                    LeftEnd = new SteelEnd(new int[] { c2 }, new float[] { (float)(System.Math.PI / 2) });
                    mLength = (int)Text.Val(buf[1]);
                    int c1 = (int)Text.Val(buf[0]);
                    RightEnd = new SteelEnd(new int[] { c1 }, new float[] { (float)(System.Math.PI / 2) });
                }
            }
        }

        internal void SetLeft(int[] lens, float[] angs)
        {
            LeftEnd = new SteelEnd(lens, angs);
        }

        internal void SetRight(int[] lens, float[] angs)
        {
            RightEnd = new SteelEnd(lens, angs);
        }

        /// <summary>
        /// Walks outward from mEnd through RightEnd, turning the current direction by PI minus each
        /// angle, and from mStart against the direction through LeftEnd, turning by each angle.
        /// Each segment's direction is the base for the next one. The left points are reversed, so
        /// the result runs from the far left tip through start and end to the far right tip. For
        /// example, one segment on each side gives four points.
        /// </summary>
        internal List<Point2d> GetAllPoints()
        {
            Point2d now = mEnd;
            Vector2d nor = this.Normal;

            List<Point2d> azhong = new List<Point2d>();
            if (RightEnd != null)
            {
                for (int i = 0; i < RightEnd.Lens.Length; i++)
                {
                    Point2d pe = now + nor.Rotate(Math.PI - RightEnd.Angs[i]) * RightEnd.Lens[i]; //右侧长度为正
                    azhong.Add(pe);
                    nor = (pe - now).Normal();
                    now = pe;
                }
            }

            now = mStart;
            nor = -this.Normal;
            List<Point2d> bzhong = new List<Point2d>();
            if (LeftEnd != null)
            {
                for (int i = 0; i < LeftEnd.Lens.Length; i++)
                {
                    Point2d ps = now + nor.Rotate(LeftEnd.Angs[i]) * LeftEnd.Lens[i]; //左侧长度为负
                    bzhong.Add(ps);
                    nor = (ps - now).Normal();
                    now = ps;
                }
            }

            bzhong.Reverse();
            List<Point2d> zhong = new List<Point2d>();
            zhong.AddRange(bzhong);
            zhong.Add(mStart);
            zhong.Add(mEnd);
            zhong.AddRange(azhong);
            return zhong;
        }

        public void Draw(Geometry g, int width)
        {
            if (_AllPoints.Count == 0)
            {
                _AllPoints = GetAllPoints();
            }
            g.DrawPolyline(_AllPoints, width, false);
        }

        /// <summary>
        /// 字节码
        /// 0x00 x y x y 
        /// </summary>
        /// <param name="f"></param>
        internal void WriteFile(SnowFile f)
        {
            // The layout is tag byte 0, start, end, then an Int32 flag per end, 1 followed by its
            // data or -1 when absent. mLength is not written, so after reading, Length comes from
            // the points.
            f.WriteByte((byte)0);
            f.WritePoint2d(mStart);
            f.WritePoint2d(mEnd);
            int bl = this.LeftEnd == null ? -1 : 1;
            f.WriteInt32(bl);
            if (bl == 1)
            {
                LeftEnd.WriteFile(f);
            }
            bl = this.RightEnd == null ? -1 : 1;
            f.WriteInt32(bl);
            if (bl == 1)
            {
                RightEnd.WriteFile(f);
            }
        }

        /// <summary>
        /// 字节码
        /// 0x00 x y x y 
        /// </summary>
        /// <param name="f"></param>
        internal void ReadFile(SnowFile f)
        {
            // The tag byte is discarded. A flag other than 1 leaves that end unchanged, which is
            // null on a fresh object.
            f.ReadByte();
            mStart = f.ReadPoint2d();
            mEnd = f.ReadPoint2d();
            int bl = f.ReadInt32();
            if (bl == 1)
            {
                LeftEnd = new SteelEnd();
                LeftEnd.ReadFile(f);
            }
            bl = f.ReadInt32();
            if (bl == 1)
            {
                RightEnd = new SteelEnd();
                RightEnd.ReadFile(f);
            }
        }

        internal bool IsEqual(WallIronSteel steel)
        {
            // With a tolerance of 5, lengths 300 and 304 match but 300 and 306 do not. The ends
            // may match directly or swapped, so a mirrored piece counts as equal.
            if (Math.Abs(Length - steel.Length) > 5) return false; //长度差异太大
            if (EndEqual(LeftEnd, steel.LeftEnd) && EndEqual(RightEnd, steel.RightEnd)) return true;
            if (EndEqual(LeftEnd, steel.RightEnd) && EndEqual(RightEnd, steel.LeftEnd)) return true;
            return false;
        }

        private static bool EndEqual(SteelEnd a, SteelEnd b)
        {
            // A missing end equals only another missing end.
            if (a == null || b == null) return a == null && b == null;
            return a.IsEqual(b);
        }

        internal void ToTable(BookOutput book)
        {
            book.AddLength(this.Length, 0);
            if (this.LeftEnd != null)
            {
                LeftEnd.ToTable(book, true, true);
            }
            if(this.RightEnd != null)
            {
                bool same = true;
                // same is false only when the first lengths of the two ends have opposite signs.
                // For example, 50 and -30 multiply to a negative number.
                if (LeftEnd != null && LeftEnd.Lens != null && RightEnd.Lens != null && LeftEnd.Lens[0] * RightEnd.Lens[0] < 0)
                {
                    same = false;
                }
                RightEnd.ToTable(book, false, same);
            }
        }
    }
}
