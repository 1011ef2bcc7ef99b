/*
 * A line figure holding two endpoints, which it draws, clones, moves by grips, transforms and
 * serializes.
 */
using System.Collections.Generic;
using Grand;
namespace Forming
{
    /// <summary>
    /// 直线图形类
    /// 数据和属性：Start,End
    /// </summary>
    public class fLine : Figure
    {
        Pointf mStart;
        Pointf mEnd;
        public fLine(Pointf spt, Pointf ept)
        {
            mStart = spt;
            mEnd = ept;
        }
        public Pointf Start//起点
        {
            get { return mStart; }
            set { mStart = value; }
        }
        public Pointf End//终点
        {
            get { return mEnd; }
            set { mEnd = value; }
        }
        public override Figure Clone()
        {
            // The copy takes Color and Layer from this figure along with both endpoints.
            return new fLine(mStart, mEnd) { Color = Color, Layer = Layer };
        }
        protected override void Draw(Monitor g)//显示函数，范围和拾取也由此得到
        {
            g.DrawLine(mStart, mEnd);
        }
        protected override void GetGrips(List<Grip> gs)
        {
            // Each end is given the other one, so a typed length sets the line's length.
            gs.Add(new Grip(mStart, 0, mEnd));
            gs.Add(new Grip(mEnd, 1, mStart));
        }
        protected override void MoveGrip(Grip gp, Vectorf v)
        {
            // Grip data 0 moves the start, and any other value moves the end.
            if ((int)gp.Data == 0) mStart += v;
            else mEnd += v;
        }
        public override void Transform(MatrixF m)
        {
            mStart = m * mStart;
            mEnd = m * mEnd;
        }
        public override void WriteFile(FStream f)
        {
            // The fields follow the base data, start before end. ReadFile reads them back in this
            // same order, so the two methods must change together.
            base.WriteFile(f);
            f.WritePointf(mStart);
            f.WritePointf(mEnd);
        }
        public override void ReadFile(FStream f)
        {
            base.ReadFile(f);
            mStart = f.ReadPointf();
            mEnd = f.ReadPointf();
        }
    }
}
