using System;
using System.Collections.Generic;
using System.Drawing;
using Grand;

namespace Snow
{
    /// <summary>The pen primitives a device offers to the glyph engine: move, then draw on from there.</summary>
    public interface IDevice
    {
        void MoveTo(Point2d pt);
        void LineTo(Point2d pt);
    }

    /// <summary>What a view hands to the Geometry it draws with.</summary>
    public class DrawingContext
    {
        public class RenderContext
        {
            /// <summary>Drawing units per screen pixel.</summary>
            public double Zoom = 1;
            /// <summary>Where the mouse is, in drawing coordinates.</summary>
            public Point3d Mouse;
        }
    }

    /// <summary>
    /// The drawing device every entity and jig draws through. Subclasses draw on screen, print,
    /// record bounds, pick, intersect or export. Alignment codes: bits 0-1 horizontal (0 left,
    /// 1 centre, 2 right), bits 2-3 vertical (0 bottom, 1 middle, 2 top).
    /// </summary>
    public abstract partial class Geometry
    {
        /// <summary>Arc segments per quarter turn.</summary>
        public const int PINHUA = 8;

        public GMode Mode;
        public DrawingContext.RenderContext Context;
        /// <summary>Dimension styles by name (DrawRotatedDim/DrawAlignedDim take one by name or null).</summary>
        public Dictionary<string, DimType> DimTypeS;
        public int LastColor_R, LastColor_G, LastColor_B, LastColor_A;
        /// <summary>The object whose drawing is under way (StartName) and the text part being edited (EditText).</summary>
        protected object CurrentObject, CurrentEdit;
        protected string CurrentLayer;
        /// <summary>The part of the drawing being shown or output (null: all of it).</summary>
        public Bound3d ViewRegion;

        protected Geometry() : this(null, null) { }
        protected Geometry(DrawingContext.RenderContext context, Dictionary<string, DimType> dims)
        {
            Context = context;
            DimTypeS = dims ?? new Dictionary<string, DimType>();
            LastColor_A = 255;
        }

        /// <summary>Drawing units per pixel, so sizes times ZoomNum keep one screen size.</summary>
        public double ZoomNum { get { return Context == null ? 1 : Context.Zoom; } }

        public abstract void SetColor(Color c);
        public abstract void SetColor(byte r, byte g, byte b, byte a);
        public abstract void SetColor(byte r, byte g, byte b);
        public Color GetColor() { return Color.FromArgb(LastColor_A, LastColor_R, LastColor_G, LastColor_B); }
        public virtual void SetMode(GMode mode) { Mode = mode; }
        /// <summary>True for devices that keep layers (DWG output); others ignore SetLayer.</summary>
        public virtual bool CanSetLayer() { return false; }
        public virtual void SetLayer(string layer) { CurrentLayer = layer; }
        public virtual void EnableBlend() { }
        public virtual void DisableBlend() { }

        public abstract void PushMatrix();
        public abstract void PopMatrix();
        public abstract void Translated(Point3d pt);
        public abstract void Rotated(Vector3d axis, double angle);
        public abstract void Scaled(double x, double y, double z);

        public virtual void StartName(object data) { CurrentObject = data; }
        public virtual void EndName() { CurrentObject = null; }
        public virtual void EditText(object data) { CurrentEdit = data; }

        /// <summary>A line of start width sw and end width ew (drawing units).</summary>
        public abstract void DrawLine(Point2d sp, Point2d ep, double sw, double ew);
        public abstract void DrawLine(Point2d sp, Point2d ep);
        public abstract void DrawLine(Point3d sp, Point3d ep);
        public abstract void DrawLine(double x1, double y1, double x2, double y2);
        public abstract void DrawString(string text, Point3d pt, double h, double angle, double xscale, int align = 0);
        /// <summary>Text with line breaks, lines 1.2·h apart.</summary>
        public abstract void DrawMString(string text, Point3d pt, double h, double angle, double xscale, int align = 0);
        public abstract void DrawPolyline(IList<PolyPoint> ps, double wide, bool close);
        public abstract void DrawPolyline(IList<Point2d> ps, double wide, bool close);
        public abstract void DrawPolyline(IList<Point2d> ps, bool close);
        public abstract void DrawPolyline(IList<Point3d> ps, bool close);
        public abstract void FillPolyline(IList<Point2d> ps);
        public abstract void FillPolyline(IList<Point2d> ps, int type, double zoom);
        public abstract void FillPolyline(IList<PolyPoint> ps, int type, double zoom);
        public virtual void FillPolyline(IList<Point2d> ps, double h, bool close) { FillPolyline(ps); }
        public virtual void FillPolyline(IList<Point3d> ps)
        {
            var p2 = new List<Point2d>(ps.Count);
            foreach (Point3d p in ps) p2.Add(p.To2d());
            FillPolyline(p2);
        }
        public abstract void DrawCircle(Point3d center, double r);
        public abstract void FillCircle(Point3d center, double r);
        /// <summary>Counter-clockwise arc from startangle to endangle (radians); wide is a pen weight.</summary>
        public abstract void DrawArc(Point3d center, double r, double startangle, double endangle, double wide = 1);
        /// <summary>The arc from sp to ep with bulge tu, wide drawing units wide.</summary>
        public abstract void DrawArc(Point2d sp, Point2d ep, double tu, double wide);
        public abstract void DrawArc(Point2d sp, Point2d ep, double tu);
        public abstract void DrawCylinder(Point3d sp, Point3d ep, double sr, double er);
        public abstract void DrawPolygon(Polygon ps, int mod);
        public abstract void DrawPolygonList(PolygonList ps, int mod);

        /// <summary>A rectangle from corner pt, w wide and h high, filled.</summary>
        public void FillRectangle(Point2d pt, double w, double h)
        {
            FillPolyline(new[] { pt, new Point2d(pt.X + w, pt.Y), new Point2d(pt.X + w, pt.Y + h), new Point2d(pt.X, pt.Y + h) });
        }

        /// <summary>
        /// A bulge polyline through g: straight pieces as lines of width w (hairlines when w is 0),
        /// bulged pieces as arcs.
        /// </summary>
        public static void DrawPolylineW(Geometry g, IList<PolyPoint> ps, double w, bool closed)
        {
            if (ps == null || ps.Count < 2) return;
            int n = closed ? ps.Count : ps.Count - 1;
            for (int i = 0; i < n; i++)
            {
                PolyPoint a = ps[i], b = ps[(i + 1) % ps.Count];
                if (a.C != 0) g.DrawArc(a.Point(), b.Point(), a.C, w);
                else if (w > 0) g.DrawLine(a.Point(), b.Point(), w, w);
                else g.DrawLine(a.Point(), b.Point());
            }
        }
    }
}
