/*
 * Turns drawing calls into a list of entity objects instead of painting anything. The recorder
 * keeps a current colour and a current transform, plus a stack of saved transforms. Straight
 * lines, text, multi-line text and centred arcs are passed through the transform, tagged with the
 * colour and appended to Entities. The caller reads Entities after the drawing calls have been
 * replayed. PushMatrix and PopMatrix calls must be paired so that each block of drawing code puts
 * the transform back the way it found it.
 */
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
        
        /// <summary>
        /// Colour stamped on each recorded entity; SetColor always stores it fully opaque.
        /// </summary>
        protected Color CurrentColor;

        /// <summary>
        /// Transform applied to every recorded point. Translated, Rotated and Scaled each multiply
        /// a new matrix onto the right of it.
        /// </summary>
        protected Matrax3d CurrentTransform;

        /// <summary>
        /// Transforms saved by PushMatrix, restored last-in first-out by PopMatrix.
        /// </summary>
        protected Stack<Matrax3d> TransformStack;

        /// <summary>
        /// The recorder's output, in call order; nothing here ever clears it.
        /// </summary>
        public List<Entity> Entities;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EntityRecorder(Dictionary<string, DimType> dims) : base((DrawingContext.RenderContext)null, dims)
        {
            this.CurrentColor = Color.White;
            this.TransformStack = new Stack<Matrax3d>();
            this.CurrentTransform = Matrax3d.Normal;
            this.Entities = new List<Entity>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetColor(Color a)
        {
            // The alpha of the given colour is discarded.
            this.SetColor(a.R, a.G, a.B);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetColor(byte a, byte b, byte c, byte d)
        {
            // The fourth byte is dropped, so only the first three reach the colour.
            this.SetColor(a, b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetColor(byte a, byte b, byte c)
        {
            // The base LastColor fields get the raw components with alpha 0, while CurrentColor
            // uses alpha 255.
            base.LastColor_R = (int)a;
            base.LastColor_G = (int)b;
            base.LastColor_B = (int)c;
            base.LastColor_A = 0;
            this.CurrentColor = Color.FromArgb((int)byte.MaxValue, (int)a, (int)b, (int)c);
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
            this.TransformStack.Push(this.CurrentTransform);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void PopMatrix()
        {
            // A pop with no matching push leaves the transform unchanged; Stack.Pop would throw on
            // an empty stack.
            if (this.TransformStack.Count != 0)
            {
                this.CurrentTransform = this.TransformStack.Pop();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Translated(Point3d a)
        {
            Matrax3d matrax3d = Matrax3d.CreateTranslated(new Vector3d(a.X, a.Y, a.Z));
            this.CurrentTransform = this.CurrentTransform * matrax3d;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Rotated(Vector3d a, double b)
        {
            // A zero angle would leave the transform as it is, so the multiplication is skipped.
            if (b != 0.0)
            {
                Matrax3d matrax3d = Matrax3d.CreateRotate(a, b);
                this.CurrentTransform = this.CurrentTransform * matrax3d;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Scaled(double a, double b, double c)
        {
            Matrax3d matrax3d = Matrax3d.CreateScaled(a, b, c);
            this.CurrentTransform = this.CurrentTransform * matrax3d;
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
            // Both endpoints go through the current transform, so the recorded line lies in the
            // final coordinate space.
            Point2d point2d = this.CurrentTransform * a;
            Point2d point2d2 = this.CurrentTransform * b;
            AcLine2D acLine2D = new AcLine2D(point2d, point2d2);
            acLine2D.Color = this.CurrentColor;
            this.Entities.Add(acLine2D);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawLine(Point3d a, Point3d b)
        {
            Point3d point3d = this.CurrentTransform * b;
            DbLine dbLine = new DbLine(this.CurrentTransform * a, point3d);
            dbLine.Color = this.CurrentColor;
            this.Entities.Add(dbLine);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawLine(double a, double b, double c, double d)
        {
            // Same as the Point2d overload, with each endpoint built from a coordinate pair.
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
            if (string.IsNullOrWhiteSpace(a) == false)
            {
                // Only the anchor point is transformed; the height c, the angles d and e, and the
                // flags f are passed on unchanged.
                DbText dbText = new DbText(this.CurrentTransform * b, a, c, f, d, e);
                dbText.Color = this.CurrentColor;
                this.Entities.Add(dbText);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawMString(string a, Point3d b, double c, double d, double e, int f)
        {
            if (string.IsNullOrWhiteSpace(a) == false)
            {
                // Lines are split on '\n' only, so a '\r' before it stays in the line text.
                string[] lines = a.Split(new char[]
                {
                    '\n'
                });
                if (lines.Length == 1)
                {
                    // A single line is recorded directly, keeping the full flag value f, vertical
                    // bits included.
                    this.DrawString(lines[0], b, c, d, e, f);
                }
                else
                {
                    // The block is laid out in a local frame moved to b and rotated by d about Z.
                    // The push here and the pop at the end keep that frame from leaking into later
                    // calls.
                    this.PushMatrix();
                    this.Translated(b);
                    this.Rotated(Vector3d.ZAxis, d);
                    Point3d point3d = default(Point3d);
                    // The gap between lines is a fifth of the text height; c = 10 gives a gap of
                    // 2.
                    double gap = c * 0.2;
                    // The low two bits of f are the per-line alignment passed to DrawString; the
                    // higher bits choose the vertical placement of the whole block.
                    int alignment = f & 3;
                    int vertical = f >> 2;
                    if (vertical > 0)
                    {
                        // Block height is the sum of the line heights and the gaps between them.
                        // With 3 lines and c = 10, that is 3·10 + 2·2 = 34.
                        double blockHeight = (double)lines.Length * c + (double)(lines.Length - 1) * gap;
                        // A vertical value of 1 moves the block down by half its height (17 in the
                        // example); any larger value moves it down by the full height (34).
                        point3d.Y -= (vertical != 1) ? blockHeight : (blockHeight / 2.0);
                    }
                    // Lines are placed from the last one upward, each c + gap above the previous.
                    // In the example with vertical 1, Y goes -17, -5, 7, so the first line ends on
                    // top.
                    for (int i = lines.Length - 1; i >= 0; i--)
                    {
                        this.DrawString(lines[i], point3d, c, d, e, alignment);
                        point3d.Y += c + gap;
                    }
                    this.PopMatrix();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawPolyline(IList<PolyPoint> ps, double a, [MarshalAs(UnmanagedType.U1)] bool b)
        {
            // Polylines given as PolyPoint lists are handed to the static DrawPolylineW with this
            // recorder.
            EntityRecorder.DrawPolylineW(this, ps, a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawPolyline(IList<Point2d> ps, double a, [MarshalAs(UnmanagedType.U1)] bool b)
        {
            if (ps != null)
            {
                int count = ps.Count;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DrawPolyline(IList<Point2d> ps, [MarshalAs(UnmanagedType.U1)] bool a)
        {
            if (ps != null)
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
            if (ps != null)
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
            // Only the centre goes through the current transform; b, c and d reach DbArc
            // unchanged, so a scale in the transform does not alter the arc's radius.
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
