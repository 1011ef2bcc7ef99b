/*
 * Shape records built from CAD entities or from plain values. A base type carries layer, color and
 * line width, and its Transform does nothing by default. The line, circle and arc types move and
 * scale their own geometry, and ZArc.Add can pair two half arcs into a full circle.
 */
using System;
using Grand;
using Forming;

namespace PillarOper.Dist
{
    public class ZOriginal
    {
        public string Layer;
        public int Color;
        public double Lwidth;

        public ZOriginal()
        {
            Layer = "";
        }

        public virtual void Transform(Vector2d v, double z)
        {
        }
    }

    public class ZLine : ZOriginal
    {
        public Point2d SP;
        public Point2d EP;
        /// <param name="layer">图层</param>
        /// <param name="color">颜色</param>
        public ZLine(string layer, int color, Point2d sp, Point2d ep)
        {
            SP = sp;
            EP = ep;
            Color = color;
            Layer = layer;
        }

        public ZLine(Grand.CAD.AcadEntity e)
        {
            SP = e.StartPoint;
            EP = e.EndPoint;
            Color = e.Color;
            Layer = e.Layer;
        }

        public override void Transform(Vector2d v, double z)
        {
            // Each end is shifted by v and then scaled, so (10,0) with v (5,0) and z 2 becomes
            // (30,0).
            SP = (SP + v) * z;
            EP = (EP + v) * z;
        }

        public Forming.Figure GetFigure()
        {
            // The figure gets a fixed ARGB color rather than the Color field; only Layer is
            // carried over.
            return new Forming.fLine((Pointf)SP, (Pointf)EP) { Layer = Layer, Color = System.Drawing.Color.FromArgb(255, 113, 150, 6) };
        }
    }

    public class ZCircle : ZOriginal
    {
        public Point2d Center;
        public double Radius;

        public ZCircle(Grand.CAD.AcadEntity e)
        {
            Center = e.Center;
            Radius = e.Radius;
            Layer = e.Layer;
        }

        public ZCircle(Point2d cpt, double r)
        {
            Center = cpt;
            Radius = r;
        }

        public override void Transform(Vector2d v, double z)
        {
            Center = (Center + v) * z;
            // Radius is only scaled, since translation leaves it unchanged.
            Radius *= z;
        }
    }

    public class ZArc : ZCircle
    {
        public double Sangle;
        public double Eangle;
        public bool isSemi;
        public Point2d StartPoint;
        public Point2d EndPoint;

        public ZArc(Grand.CAD.AcadEntity e)
            : base(e)
        {
            Sangle = e.StartAngle;
            Eangle = e.EndAngle;
            double at = e.TotalAngle;
            // The arc counts as a half circle when its total angle is within 1 radian of pi.
            isSemi = System.Math.Abs(at - System.Math.PI) < 1;

            StartPoint = e.StartPoint;
            EndPoint = e.EndPoint;
            Layer = e.Layer;
        }

        /// <summary>
        /// Only the inherited center and radius change here; the angles, StartPoint and EndPoint
        /// keep their values.
        /// </summary>
        public override void Transform(Vector2d v, double z)
        {
            base.Transform(v, z);
        }

        /// <summary>
        /// Returns a full circle only when both arcs are half circles, their radii differ by under
        /// 1, their centers match, and each arc's start meets the other's end; otherwise it returns
        /// null.
        /// </summary>
        public ZCircle Add(ZArc arc)
        {
            if (!isSemi || !arc.isSemi)
                return null;
            if (!(System.Math.Abs(Radius - arc.Radius) < 1))
                return null;
            if (!Center.Equals(arc.Center, 1))
                return null;
            if (StartPoint.Equals(arc.EndPoint, 1) && EndPoint.Equals(arc.StartPoint, 1))
                return new ZCircle(Center, Radius);
            return null;
        }
    }
}
