/*
 * Collects the points where drawn geometry crosses one fixed line, by acting as a Geometry drawing
 * target that puts nothing on screen. Line, polyline, circle and arc calls are mapped through the
 * current matrix into 2d segments or arcs, and CollectIntersections tests each one against
 * CutLine, appending any hits to the public Intersections list. PushMatrix, PopMatrix, Translated,
 * Rotated and Scaled keep that matrix the way a drawing stack does, so a transform must be issued
 * before the shapes it should affect. Colour, blending, naming, text, fills, cylinders and
 * polygons are accepted and ignored, and hits accumulate across every call.
 */
using Grand;
using Snow;
using System;
using System.Collections.Generic;


namespace LineIntersections
{
    class LineIntersectionCollector : Geometry
    {
        /// <summary>
        /// Current transform. It starts at Matrax3d.Normal, and each Translated, Rotated or Scaled
        /// call multiplies its new matrix in on the right of the existing one.
        /// </summary>
        protected Matrax3d Transform;
        /// <summary>
        /// Saved values of Transform. PushMatrix adds to it and PopMatrix restores from it, so
        /// nested push/pop pairs bracket local transforms.
        /// </summary>
        protected Stack<Matrax3d> MatrixStack;
        /// <summary>
        /// The line that every drawn shape is tested against. It is set once, in the constructor.
        /// </summary>
        protected Line2d CutLine;
        /// <summary>
        /// Hits from every shape drawn so far. Nothing in this class clears it, and AddRange
        /// appends without checking for repeats.
        /// </summary>
        public List<Point2d> Intersections;
        /// <summary>
        /// Maps a 2d drawing coordinate through the current transform so it lies in the same space
        /// as CutLine.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected Point2d TransformPoint(Grand.Point2d a)
        {
            return Transform * a;
        }
        /// <summary>
        /// 3d counterpart of TransformPoint. It transforms the point first and then converts the
        /// result with To2d, so 3d shapes are tested in the plane of CutLine.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected Point2d ProjectPoint(Grand.Point3d a)
        {
            return (Transform * a).To2d();
        }
        /// <summary>
        /// Common sink for every drawn shape. It asks the shape for its crossings with CutLine, and
        /// a null answer adds nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void CollectIntersections(Grand.Linear2d a)
        {
            Grand.Point2d[] i = a.IntersectPoint(CutLine);
            if (i != null)
            {
                Intersections.AddRange(i);
            }
        }
        /// <summary>
        /// Passes null and dims to the base. It then starts with an empty stack, an empty result
        /// list and the Normal transform.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LineIntersectionCollector(Dictionary<String, DimType> dims, Line2d a)
            : base(null, dims)
        {
            {
                MatrixStack = new Stack<Matrax3d>();
                Transform = Matrax3d.Normal;
                Intersections = new List<Point2d>();
                CutLine = a;
            }
        }
        /// <summary>
        /// Colour and blending calls have no effect on intersections, so these overrides do
        /// nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SetColor(System.Drawing.Color c)
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SetColor(byte red, byte green, byte blue, byte alpha)
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SetColor(byte red, byte green, byte blue)
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void EnableBlend()
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DisableBlend()
        {
        }
        /// <summary>
        /// Saves the current transform so a later PopMatrix can undo any transforms applied in
        /// between.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void PushMatrix()
        {
            MatrixStack.Push(Transform);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void PopMatrix()
        {
            // An empty stack is checked for because Stack.Pop would throw on it. An unmatched
            // PopMatrix leaves Transform unchanged instead.
            if (MatrixStack.Count != 0)
            {
                Transform = MatrixStack.Pop();
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Translated(Point3d v)
        {
            // The point's coordinates are copied into a Vector3d because CreateTranslated takes a
            // vector.
            Vector3d j = new Vector3d(v.X, v.Y, v.Z);
            Matrax3d t = Matrax3d.CreateTranslated(j);
            Transform = Transform * t;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Rotated(Vector3d v, double increment)
        {
            // A zero increment skips building a rotation matrix and leaves Transform as it was.
            if (increment != 0.0)
            {
                Matrax3d t = Matrax3d.CreateRotate(v, increment);
                Transform = Transform * t;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Scaled(double x, double y, double z)
        {
            Matrax3d t = Matrax3d.CreateScaled(x, y, z);
            Transform = Transform * t;
        }
        /// <summary>
        /// Naming and text-editing calls carry no geometry, so they are ignored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void StartName(object name)
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void EndName()
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void EditText(object name)
        {
        }
        /// <summary>
        /// This overload adds no intersections; only the overloads below record line crossings.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DrawLine(Point2d p, Point2d pp, double w1, double w2)
        {
        }
        /// <summary>
        /// Both ends go through the current transform before the segment is tested, so drawing
        /// inside a translated frame moves the segment accordingly.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DrawLine(Point2d p, Point2d pp)
        {
            Point2d pp0 = TransformPoint(pp);
            Point2d p0 = TransformPoint(p);
            SegmentLine2d k = new SegmentLine2d(p0, pp0);
            CollectIntersections(k);
        }
        /// <summary>
        /// Same as the 2d overload, but each end is projected from 3d with ProjectPoint.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DrawLine(Point3d p, Point3d pp)
        {
            Point2d pp0 = ProjectPoint(pp);
            Point2d p0 = ProjectPoint(p);
            SegmentLine2d k = new SegmentLine2d(p0, pp0);
            CollectIntersections(k);
        }
        /// <summary>
        /// Builds plain points and hands them to the 2d overload, so the transform is applied there
        /// exactly once.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DrawLine(double x1, double y1, double x2, double y2)
        {
            Point2d pp = new Point2d(x2, y2);
            Point2d p = new Point2d(x1, y1);
            DrawLine(p, pp);
        }
        /// <summary>
        /// Text is ignored, so strings never produce intersections.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DrawString(string s, Point3d p, double angle, double n, double m, int alignment)
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DrawMString(string s, Point3d p, double angle, double n, double m, int alignment)
        {
        }
        /// <summary>
        /// Each point's C describes the piece running from that point to the next: zero gives a
        /// straight segment, and any other value gives an arc built by CreatorArc.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DrawPolyline(IList<PolyPoint> ps, double w, bool closed)
        {
            // Null input or fewer than two points yields no pieces and adds nothing.
            if (ps != null && ps.Count >= 2)
            {
                Point2d pp0 = ps[0].Point();
                Point2d p0 = TransformPoint(pp0);
                // c always belongs to the start point of the piece being built, not its end point.
                double c = ps[0].C;
                Point2d p;
                p = default(Point2d);
                for (int n = 1; n < ps.Count; n++)
                {
                    Point2d pp = ps[n].Point();
                    p = TransformPoint(pp);
                    if (c != 0.0)
                    {
                        // CreatorArc returns an object, and null means no arc was built. In that
                        // case the piece is skipped and no straight segment takes its place.
                        object z = Arc2d.CreatorArc(p0, p, c);
                        if (z != null)
                        {
                            CollectIntersections((Arc2d)z);
                        }
                    }
                    else
                    {
                        SegmentLine2d k = new SegmentLine2d(p0, p);
                        CollectIntersections(k);
                    }
                    p0 = p;
                    // After the loop, c holds the last point's value, which decides whether the
                    // closing piece is an arc or a segment.
                    c = ps[n].C;
                }
                // With three points and closed set, the pieces are 0→1 using C of point 0, 1→2
                // using C of point 1, and 2→0 using C of point 2.
                if (closed)
                {
                    if (c != 0)
                    {
                        Point2d pp = ps[0].Point();
                        p = TransformPoint(pp);
                        object z = Arc2d.CreatorArc(p0, p, c);
                        if (z != null)
                        {
                            CollectIntersections((Arc2d)z);
                        }
                    }
                    else
                    {
                        Point2d pp = ps[0].Point();
                        p = TransformPoint(pp);
                        SegmentLine2d k = new SegmentLine2d(p0, p);
                        CollectIntersections(k);
                    }
                }
            }
        }
        /// <summary>
        /// The width is ignored; the straight-segment overload does all the work.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DrawPolyline(IList<Point2d> ps, double w, bool closed)
        {
            DrawPolyline(ps, closed);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DrawPolyline(IList<Point2d> ps, bool closed)
        {
            // Null input or a single point gives no segments.
            if (ps != null && ps.Count >= 2)
            {
                Point2d pp0 = ps[0];
                Point2d p0 = TransformPoint(pp0);
                Point2d p;
                p = default(Point2d);
                for (int n = 1; n < ps.Count; n++)
                {
                    Point2d pp = ps[n];
                    p = TransformPoint(pp);
                    SegmentLine2d k = new SegmentLine2d(p0, p);
                    CollectIntersections(k);
                    // The transformed end becomes the next start, so each point is transformed
                    // once inside the loop.
                    p0 = p;
                }
                // Closing adds one more segment from the last point back to the first. Four points
                // therefore give three segments when open and four when closed.
                if (closed)
                {
                    Point2d pp = ps[0];
                    p = TransformPoint(pp);
                    SegmentLine2d k = new SegmentLine2d(p0, p);
                    CollectIntersections(k);
                }
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DrawPolyline(IList<Point3d> ps, bool closed)
        {
            // Same walk as the 2d overload, with each 3d point projected through ProjectPoint.
            if (ps != null && ps.Count >= 2)
            {
                Point3d pp0 = ps[0];
                Point2d p0 = ProjectPoint(pp0);
                Point2d p;
                p = default(Point2d);
                for (int n = 1; n < ps.Count; n++)
                {
                    Point3d pp = ps[n];
                    p = ProjectPoint(pp);
                    SegmentLine2d k = new SegmentLine2d(p0, p);
                    CollectIntersections(k);
                    p0 = p;
                }
                if (closed)
                {
                    Point3d pp = ps[0];
                    p = ProjectPoint(pp);
                    SegmentLine2d k = new SegmentLine2d(p0, p);
                    CollectIntersections(k);
                }
            }
        }
        /// <summary>
        /// Fills are ignored; only outlines drawn by the Draw methods are tested.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void FillPolyline(IList<Point2d> ps)
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void FillPolyline(IList<Point2d> ps, int n, double a)
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void FillPolyline(IList<PolyPoint> ps, int n, double a)
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void FillPolyline(IList<Point2d> ps, double a, bool b)
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void FillPolyline(IList<Point3d> ps)
        {
        }
        /// <summary>
        /// Only the centre goes through the transform. The radius is passed to Arc2d unchanged,
        /// together with the bounds 0 and 6.283185307179586.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DrawCircle(Point3d p, double radius)
        {
            Point2d pp = ProjectPoint(p);
            Arc2d k = new Arc2d(pp, 0, 6.283185307179586, radius);
            CollectIntersections(k);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void FillCircle(Point3d p, double r)
        {
        }
        /// <summary>
        /// The centre is projected and a, b and r are passed to Arc2d unchanged; teta is not used.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DrawArc(Point3d p, double r, double a, double b, double teta = 1.0)
        {
            Point2d c = ProjectPoint(p);
            Arc2d k = new Arc2d(c, a, b, r);
            CollectIntersections(k);
        }
        /// <summary>
        /// teta is not used; this behaves exactly like the three-argument overload below.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DrawArc(Point2d a, Point2d b, double m, double teta)
        {
            Point2d pp = TransformPoint(b);
            // Both ends are transformed before CreatorArc builds the arc from them and m. A null
            // result records nothing.
            object o = Arc2d.CreatorArc(TransformPoint(a), pp, m);
            if (o != null)
            {
                CollectIntersections((Arc2d)o);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DrawArc(Point2d a, Point2d b, double m)
        {
            Point2d pp = TransformPoint(b);
            object o = Arc2d.CreatorArc(TransformPoint(a), pp, m);
            if (o != null)
            {
                CollectIntersections((Arc2d)o);
            }
        }
        /// <summary>
        /// Cylinders, polygon lists and polygons are accepted but never produce intersections.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DrawCylinder(Point3d c1, Point3d c2, double r1, double r2)
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DrawPolygonList(PolygonList pl, int resizable)
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DrawPolygon(Polygon p, int paintstyle)
        {
        }
    }
}
