using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Rendering.Recorder
{
    internal class EntityRecorder : Geometry
    {
        
        protected Color CurrentColor;

        protected Matrax3d CurrentTransform;

        protected Stack<Matrax3d> TransformStack;

        public List<Entity> Entities;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EntityRecorder(Dictionary<string, DimType> dims) : base((DrawingContext.RenderContext)null, dims)
        {
            // Starts white with an identity transform and an empty transform stack; entities
            // accumulate in call order.
            Color color = Color.White;
            this.CurrentColor = color;
            this.TransformStack = new Stack<Matrax3d>();
            this.CurrentTransform = Matrax3d.Normal;
            this.Entities = new List<Entity>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetColor(Color a)
        {
            // Goes through the byte overload so the base LastColor fields stay in sync with the
            // recorded colour.
            this.SetColor((byte)a.R, (byte)a.G, (byte)a.B);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetColor(byte a, byte b, byte c, byte d)
        {
            this.SetColor(a, b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetColor(byte a, byte b, byte c)
        {
            base.LastColor_R = (int)a;
            base.LastColor_G = (int)b;
            base.LastColor_B = (int)c;
            // The base alpha is reset to 0 on every colour change, while the recorded colour stays
            // opaque.
            base.LastColor_A = 0;
            // Recorded colours are always fully opaque; the alpha from the four-byte overload is
            // discarded.
            Color color = Color.FromArgb((int)byte.MaxValue, (int)a, (int)b, (int)c);
            this.CurrentColor = color;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void EnableBlend()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DisableBlend()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void PushMatrix()
        {
            // Stores the current transform so PopMatrix can restore it; each Push should be paired
            // with one Pop.
            this.TransformStack.Push(this.CurrentTransform);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void PopMatrix()
        {
            // Popping with an empty stack leaves the current transform unchanged instead of
            // throwing.
            bool flag = this.TransformStack.Count == 0;
            if (flag == false) 
            {
                Matrax3d transform = this.TransformStack.Pop();
                this.CurrentTransform = transform;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Translated(Point3d a)
        {
            Vector3d vector3d = new Vector3d(a.X, a.Y, a.Z);
            Matrax3d matrax3d = Matrax3d.CreateTranslated(vector3d);
            // The new transform is applied on the right, so it acts in the local frame set up by
            // earlier calls.
            Matrax3d transform = this.CurrentTransform * matrax3d;
            this.CurrentTransform = transform;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Rotated(Vector3d a, double b)
        {
            // A zero angle leaves the transform unchanged.
            bool flag = b != 0.0;
            if (flag)
            {
                Matrax3d matrax3d = Matrax3d.CreateRotate(a, b);
                Matrax3d transform = this.CurrentTransform * matrax3d;
                this.CurrentTransform = transform;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Scaled(double a, double b, double c)
        {
            Matrax3d matrax3d = Matrax3d.CreateScaled(a, b, c);
            Matrax3d transform = this.CurrentTransform * matrax3d;
            this.CurrentTransform = transform;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartName(object a)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void EndName()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void EditText(object a)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawLine(Point2d a, Point2d b, double c, double d)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawLine(Point2d a, Point2d b)
        {
            Point2d point2d = this.CurrentTransform * a;
            Point2d point2d2 = this.CurrentTransform * b;
            AcLine2D acLine2D = new AcLine2D(point2d, point2d2);
            acLine2D.Color = this.CurrentColor;
            this.Entities.Add(acLine2D);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawLine(Point3d a, Point3d b)
        {
            // Both end points go through the current transform, so the stored line is in the outer
            // coordinate frame.
            Point3d point3d = this.CurrentTransform * b;
            DbLine dbLine = new DbLine(this.CurrentTransform * a, point3d);
            dbLine.Color = this.CurrentColor;
            this.Entities.Add(dbLine);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawLine(double a, double b, double c, double d)
        {
            Point2d point2d = this.CurrentTransform * new Point2d(a, b);
            Point2d point2d2 = this.CurrentTransform * new Point2d(c, d);
            AcLine2D acLine2D = new AcLine2D(point2d, point2d2);
            acLine2D.Color = this.CurrentColor;
            this.Entities.Add(acLine2D);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawString(string a, Point3d b, double c, double d, double e, int f)
        {
            // Null, empty or whitespace-only text records no entity.
            bool flag = string.IsNullOrWhiteSpace(a) == false;
            if (flag)
            {
                // Only the insertion point is transformed; the height and angle values pass
                // through unchanged.
                DbText DbText = new DbText(this.CurrentTransform * b, a, c, f, d, e);
                DbText.Color = this.CurrentColor;
                this.Entities.Add(DbText);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawMString(string a, Point3d b, double c, double d, double e, int f)
        {
            // Null, empty or whitespace-only text records nothing; individual blank lines in
            // multi-line text are dropped by DrawString.
            bool flag = string.IsNullOrWhiteSpace(a) == false;
            if (flag)
            {
                // Only '\n' separates lines; a '\r' before it stays in the line text.
                string[] array = a.Split(new char[]
                {
                    '\n'
                });
                // A single line goes straight to DrawString with the original flags, without
                // splitting the alignment bits.
                bool flag2 = array.Length == 1;
                if (flag2)
                {
                    this.DrawString(array[0], b, c, d, e, f);
                }
                else
                {
                    // The anchor point and rotation are folded into the current transform so each
                    // line can be placed with plain local offsets; PopMatrix restores the caller's
                    // transform afterwards.
                    this.PushMatrix();
                    this.Translated(b);
                    Vector3d vector3d = new Vector3d(0.0, 0.0, 1.0);
                    this.Rotated(vector3d, d);
                    Point3d point3d = default(Point3d);
                    double num = c * 0.2;
                    // The low two bits of f are passed on to each line as its alignment; the
                    // remaining bits select vertical placement of the whole block.
                    int num2 = f & 3;
                    int num3 = f >> 2;
                    bool flag3 = num3 > 0;
                    if (flag3)
                    {
                        // Total block height: N lines of height c plus N-1 gaps of c*0.2. For 3
                        // lines at c=10: 3*10 + 2*2 = 34.
                        double num4 = (double)array.Length * c + (double)(array.Length - 1) * num;
                        // A vertical code of 1 shifts down by half the block (centre); any larger
                        // code shifts by the whole block, so the top line ends at the anchor.
                        double num5 = (num3 != 1) ? num4 : (num4 / 2.0);
                        point3d.Y -= num5;
                    }
                    // Lines are drawn from the last upwards, so the first line of the text ends up
                    // on top. Each step raises the baseline by one line height plus the gap.
                    for (int i = array.Length - 1; i >= 0; i--)
                    {
                        // point3d is local to the pushed transform; DrawString applies
                        // CurrentTransform to it, so no separate translation or rotation is needed
                        // per line.
                        this.DrawString(array[i], point3d, c, d, e, num2);
                        point3d.Y += c + num;
                    }
                    this.PopMatrix();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawPolyline(IList<PolyPoint> ps, double a, [MarshalAs(UnmanagedType.U1)] bool b)
        {
            EntityRecorder.DrawPolylineW(this, ps, a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawPolyline(IList<Point2d> ps, double a, [MarshalAs(UnmanagedType.U1)] bool b)
        {
            bool flag = ps != null;
            if (flag)
            {
                int count = ps.Count;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawPolyline(IList<Point2d> ps, [MarshalAs(UnmanagedType.U1)] bool a)
        {
            bool flag = ps != null;
            if (flag)
            {
                int count = ps.Count;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawPolyline(IList<Point3d> ps, [MarshalAs(UnmanagedType.U1)] bool a)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FillPolyline(IList<Point2d> ps)
        {
            bool flag = ps != null;
            if (flag)
            {
                int count = ps.Count;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FillPolyline(IList<Point2d> ps, int a, double b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FillPolyline(IList<PolyPoint> ps, int a, double b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FillPolyline(IList<Point2d> ps, double a, bool b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FillPolyline(IList<Point3d> ps)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawCircle(Point3d a, double b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FillCircle(Point3d a, double b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawArc(Point3d a, double b, double c, double d, double e = 1.0)
        {
            // Only the centre is transformed; the radius and angles are stored as given, so
            // scaling or rotation in the current transform does not affect them.
            DbArc dbArc = new DbArc(this.CurrentTransform * a, b, c, d);
            dbArc.Color = this.CurrentColor;
            this.Entities.Add(dbArc);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawArc(Point2d a, Point2d b, double c, double d)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawArc(Point2d a, Point2d b, double c)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawCylinder(Point3d a, Point3d b, double c, double d)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawPolygonList(PolygonList a, int b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawPolygon(Polygon a, int b)
        {
        }
    }
}
