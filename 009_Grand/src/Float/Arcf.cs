using System;
using System.Collections.Generic;

namespace Grand
{
    /// <summary>
    /// A circular arc in float coordinates, always running counter-clockwise from SAngle to
    /// EAngle (radians).
    /// </summary>
    public struct Arcf
    {
        public Pointf Center;
        public float Radius;
        public float SAngle;
        public float EAngle;

        public Arcf(Pointf center, float radius, float sAngle, float eAngle)
        {
            Center = center; Radius = radius; SAngle = sAngle; EAngle = eAngle;
        }

        /// <summary>
        /// The arc of a polyline piece from sp to ep with the given bulge (tan of a quarter of the
        /// included angle, positive counter-clockwise). For a negative bulge the arc is stored the
        /// other way round, so its StartPoint is ep.
        /// </summary>
        public Arcf(Pointf sp, Pointf ep, float bulge)
        {
            Vectorf chord = ep - sp;
            Pointf mid = sp.Middle(ep);
            Center = mid + chord.R90 * ((1f - bulge * bulge) / (4f * bulge));
            Radius = (sp - Center).Length();
            if (bulge >= 0f)
            {
                SAngle = (sp - Center).Angle();
                EAngle = (ep - Center).Angle();
            }
            else
            {
                SAngle = (ep - Center).Angle();
                EAngle = (sp - Center).Angle();
            }
        }

        /// <summary>Sweep from SAngle to EAngle, in [0, 2π).</summary>
        public float TotalAngle { get { return Norm(EAngle - SAngle); } }

        public Pointf StartPoint { get { return GetPointAtAngle(SAngle); } }
        public Pointf EndPoint { get { return GetPointAtAngle(EAngle); } }
        public Pointf MidPoint { get { return GetPointAtAngle(SAngle + TotalAngle / 2f); } }

        public Pointf GetPointAtAngle(float angle)
        {
            return new Pointf(Center.X + Radius * Math.Cos(angle), Center.Y + Radius * Math.Sin(angle));
        }

        /// <summary>True when the direction angle lies within the sweep (ends included).</summary>
        public bool ContainsAngle(float angle)
        {
            return Norm(angle - SAngle) <= TotalAngle + 1e-6f;
        }

        public Boundf GetBound()
        {
            Boundf b = new Boundf(StartPoint, EndPoint);
            for (int i = 0; i < 4; i++)
            {
                float a = (float)(i * Math.PI / 2);
                if (ContainsAngle(a)) b.Add(GetPointAtAngle(a));
            }
            return b;
        }

        /// <summary>Points where the line through p along v meets the arc; null when none.</summary>
        public Pointf[] Intersections(Pointf p, Vectorf v)
        {
            Pointf[] pts = new Circlef(Center, Radius).IntersectPoint(p, v);
            return OnArc(pts);
        }

        /// <summary>0 when the arc lies outside box, 1 when inside, 2 when it crosses an edge.</summary>
        public int Intersect(Boundf box)
        {
            Boundf b = GetBound();
            if (b.X1 >= box.X1 && b.X2 <= box.X2 && b.Y1 >= box.Y1 && b.Y2 <= box.Y2) return 1;
            if (box.Intersect(b) != 0)
            {
                Pointf[] corners = { new Pointf(box.X1, box.Y1), new Pointf(box.X2, box.Y1), new Pointf(box.X2, box.Y2), new Pointf(box.X1, box.Y2) };
                for (int i = 0; i < 4; i++)
                {
                    Pointf a = corners[i], e = corners[(i + 1) % 4];
                    Pointf[] pts = OnArc(new Circlef(Center, Radius).IntersectPoint(a, e - a));
                    if (pts == null) continue;
                    foreach (Pointf q in pts)
                        if ((q - a) * (e - a) >= 0 && (q - e) * (a - e) >= 0) return 2;
                }
            }
            return 0;
        }

        Pointf[] OnArc(Pointf[] pts)
        {
            if (pts == null) return null;
            List<Pointf> r = new List<Pointf>();
            foreach (Pointf q in pts)
                if (ContainsAngle((q - Center).Angle())) r.Add(q);
            return r.Count == 0 ? null : r.ToArray();
        }

        static float Norm(float a)
        {
            double t = a % (2 * Math.PI);
            return (float)(t < 0 ? t + 2 * Math.PI : t);
        }
    }

    public struct Circlef
    {
        public Pointf Center;
        public float Radius;

        public Circlef(Pointf center, float radius) { Center = center; Radius = radius; }

        /// <summary>Points where the line through p along v meets the circle; null when it misses.</summary>
        public Pointf[] IntersectPoint(Pointf p, Vectorf v)
        {
            Vectorf n = v.Normal();
            float t0 = n * (Center - p);
            Pointf foot = p + n * t0;
            float d2 = (Center - foot).LengthSqrd();
            float r2 = Radius * Radius;
            if (d2 > r2) return null;
            float h = (float)Math.Sqrt(r2 - d2);
            if (h == 0f) return new Pointf[] { foot };
            return new Pointf[] { foot - n * h, foot + n * h };
        }

        /// <summary>
        /// Crossings with circle c; null when the circles do not meet, one point when they touch.
        /// Seen from this centre towards c, the first point is on the right, the second on the left.
        /// </summary>
        public Pointf[] Intersections(Circlef c)
        {
            Vectorf d = c.Center - Center;
            float l = d.Length();
            if (l == 0f || l > Radius + c.Radius || l < Math.Abs(Radius - c.Radius)) return null;
            float a = (Radius * Radius - c.Radius * c.Radius + l * l) / (2f * l);
            Vectorf n = d / l;
            Pointf m = Center + n * a;
            float h2 = Radius * Radius - a * a;
            if (h2 <= 0f) return new Pointf[] { m };
            float h = (float)Math.Sqrt(h2);
            return new Pointf[] { m - n.R90 * h, m + n.R90 * h };
        }
    }
}
