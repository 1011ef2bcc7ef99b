/*
 * Represents a circular arc by center, radius and start and end angles, built either directly or
 * from two end points and a bulge. The arc runs from the start angle to the end angle, wrapping
 * through zero when the start is larger, and Contains tests a point's direction against that span.
 * Intersect finds crossing points with a segment or another arc after a bounding-box rejection
 * test, returning null when there are none.
 */
using Grand;
using System;
using System.Linq;

namespace Forming
{
    public class SArc : Linear
    {
        /// <summary>
        /// 圆弧圆心
        /// </summary>
        public Pointf Center = new Pointf();

        /// <summary>
        /// 圆弧半径
        /// </summary>
        public float Radius = 0;

        /// <summary>
        /// 开始角度
        /// </summary>
        public float startAngle = 0;

        /// <summary>
        /// 结束角度
        /// </summary>
        public float endAngle = 0;

        /// <summary>
        /// 从指定圆心、半径、开始角度和终止角构造圆弧
        /// </summary>
        /// <param name="cpt">圆心</param>
        /// <param name="r">半径</param>
        /// <param name="sa">起始角度</param>
        /// <param name="ea">结束角度</param>
        public SArc(Pointf cpt, float r, float sa, float ea)
            : base()
        {
            Center = cpt;
            Radius = r;
            // Contains compares angles against 0 and 2π, so both angles are expected in radians
            // within that range.
            startAngle = (float)MathUtil.NormalizeAngleTwoPi(sa);
            endAngle = (float)MathUtil.NormalizeAngleTwoPi(ea);
        }

        /// <summary>
        /// 从起点，终点，凸度获取圆弧
        /// </summary>
        /// <param name="sp">起点</param>
        /// <param name="ep">终点</param>
        /// <param name="bulge">凸度</param>
        public SArc(Pointf sp, Pointf ep, float bulge)
            : base()
        {
            Arcf a = new Arcf(sp, ep, bulge);
            Center = a.Center;
            Radius = a.Radius;
            startAngle = a.SAngle;
            endAngle = a.EAngle;
        }

        /// <summary>
        /// 圆弧开始角度
        /// </summary>
        public float StartAngle
        {
            get { return startAngle; }
            set { startAngle = (float)MathUtil.NormalizeAngleTwoPi(value); }
        }

        /// <summary>
        /// 圆弧结束角度
        /// </summary>
        public float EndAngle
        {
            get { return endAngle; }
            set { endAngle = (float)MathUtil.NormalizeAngleTwoPi(value); }
        }

        /// <summary>
        /// 设置获取圆弧的开始点
        /// </summary>
        public Pointf Start
        {
            get { return GetPointAtAngle(startAngle); }
            // Only the angle changes and the radius stays, so a point off the circle moves the end
            // along its direction from the center.
            set { startAngle = (value - Center).Angle(); }
        }

        /// <summary>
        /// 设置获取圆弧的结束点
        /// </summary>
        public Pointf End
        {
            get { return GetPointAtAngle(endAngle); }
            set { endAngle = (value - Center).Angle(); }
        }

        public override Boundf Bound
        {
            get
            {
                return new Arcf(Center, Radius, startAngle, endAngle).GetBound();
            }
        }

        /// <summary>
        /// 获取指定角度为起始角度的点
        /// </summary>
        /// <param name="angle">角度</param>
        /// <returns>指定角度开始的点</returns>
        public Pointf GetPointAtAngle(float angle)
        {
            return new Pointf((float)(Center.X + Radius * Math.Cos(angle)), (float)(Center.Y + Radius * Math.Sin(angle)));
        }

        public bool Contains(Pointf pt)
        {
            float angle = (pt - Center).Angle();
            float sa = startAngle;
            float ea = endAngle;
            float eps = 0.0000000001f;

            if (sa <= ea)
            {
                return angle >= sa - eps && angle <= ea + eps;
            }
            else
            {
                // The span wraps through zero: with sa=5.5 and ea=0.5, angles 6.0 and 0.2 are
                // inside and 3.0 is outside.
                return (angle >= 0 && angle <= ea + eps) || (angle >= sa - eps && angle <= Math.PI * 2);
            }
        }

        public override Pointf[] Intersect(Linear se)
        {
            if (Bound.Intersect(se.Bound) == 0) return null; // AABB相离

            if (se is SLine)
            {
                SLine sl = (SLine)se;
                // Projects the center onto the segment's line: v is the unit direction, p the foot
                // of the perpendicular and d its distance from the center.
                Vectorf v = (sl.End - sl.Start).Normal();
                float u = v * (Center - sl.Start);
                Pointf p = sl.Start + v * u;
                float d = (p - Center).Length();
                if (d > Radius) return null; // 不相交

                // l is the segment length and a the position of p along it, both measured from the
                // start along v.
                float l = v * (sl.End - sl.Start);
                float a = v * (p - sl.Start);

                if (d == Radius)
                {
                    // 正好切点，交点为1个
                    if (a < 0 || a > l) return null;
                    return new Pointf[] { p };
                }

                // u becomes the half chord; a-u and a+u are where the line enters and leaves the
                // circle, each kept only if within 0..l. E.g. segment (0,0)-(10,0), center (5,3),
                // radius 5: d=3, a=5, half chord 4, giving (1,0) and (9,0).
                u = (float)Math.Sqrt((double)Radius * Radius - (double)d * d);
                d = a - u;
                a = a + u;

                bool da = (d >= 0 && d <= l);
                bool aa = (a >= 0 && a <= l);

                if (da && aa) return new Pointf[] { sl.Start + v * d, sl.Start + v * a };

                if (da) return new Pointf[] { sl.Start + v * d };
                if (aa) return new Pointf[] { sl.Start + v * a };
            }
            else if (se is SArc)
            {
                SArc sa = (SArc)se;
                Vectorf centers = sa.Center - Center;
                double c = centers.Length();

                // Concentric circles cross either nowhere or everywhere, so null is returned.
                if (c <= 1e-10) return null;

                // Circles too far apart, or one inside the other without touching, cannot meet.
                if (c > (sa.Radius + Radius) || c < Math.Abs(sa.Radius - Radius)) return null;

                if ((Math.Abs(c - sa.Radius - Radius) < 1E-10) || (Math.Abs(c - Math.Abs(sa.Radius - Radius)) < 1E-10))
                {
                    //外切，内切， 返回一个点
                    var p = Center + ((centers / (float)c) * ((Radius < sa.Radius && Math.Abs(c - (sa.Radius - Radius)) < 1E-10) ? -Radius : Radius));
                    if (Contains(p) && sa.Contains(p)) return new Pointf[] { p };
                    return null;
                }

                //算出两圆的交点
                double r1 = Radius * Radius;
                // ca is the fraction of the center-to-center vector where the common chord crosses
                // it; a1 reaches that crossing, a2 is the half chord and a3 the perpendicular
                // offset. E.g. radii 5 and 5 with centers (0,0) and (8,0): ca=0.5, a1=(4,0), a2=3,
                // giving (4,3) and (4,-3).
                var ca = ((r1 - sa.Radius * sa.Radius) / (c * c) + 1) / 2;
                var a1 = centers * (float)ca;
                double d = a1.Length();
                var a2 = Math.Sqrt(r1 - d * d);
                var a3 = (centers / (float)c).R90 * (float)a2;

                var p0 = Center + (a1 - a3);
                var p1 = Center + (a3 + a1);

                // Each circle crossing is kept only if it also lies within both arcs' angular
                // spans.
                bool d0 = Contains(p0) && sa.Contains(p0);
                bool d1 = Contains(p1) && sa.Contains(p1);

                if (d0 && d1) return new Pointf[] { p0, p1 };
                if (d0) return new Pointf[] { p0 };
                if (d1) return new Pointf[] { p1 };

                //其他，不处理
            }
            return null;
        }
    }
}
