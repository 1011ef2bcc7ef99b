using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Ac = Autodesk.AutoCAD.ApplicationServices;
using AcGe = Autodesk.AutoCAD.Geometry;
using AcWin = Autodesk.AutoCAD.Windows;

namespace Grand.CAD
{
    /// <summary>State of AutoCAD's main window (values of the ActiveX AcWindowState).</summary>
    public enum AcWindowState { acNorm = 1, acMin = 2, acMax = 3 }

    /// <summary>
    /// The running AutoCAD. Talks to the AutoCAD host in this process (the drawing the host has
    /// open) in place of the ActiveX object of a separate AutoCAD.
    /// </summary>
    public class AcadApption
    {
        AcadApption() { }

        /// <summary>The running AutoCAD, or null when none is running (no drawing open): callers then report it.</summary>
        public static AcadApption Connect()
        {
            return Ac.Application.DocumentManager.MdiActiveDocument == null ? null : new AcadApption();
        }

        public AcadDocument ActiveDocument
        {
            get
            {
                Ac.Document d = Ac.Application.DocumentManager.MdiActiveDocument;
                return d == null ? null : new AcadDocument(d);
            }
        }

        public AcWindowState WindowState
        {
            get
            {
                switch (Ac.Application.MainWindow.WindowState)
                {
                    case AcWin.Window.State.Minimized: return AcWindowState.acMin;
                    case AcWin.Window.State.Maximized: return AcWindowState.acMax;
                    default: return AcWindowState.acNorm;
                }
            }
            set
            {
                Ac.Application.MainWindow.WindowState = value == AcWindowState.acMin ? AcWin.Window.State.Minimized
                    : value == AcWindowState.acMax ? AcWin.Window.State.Maximized : AcWin.Window.State.Normal;
            }
        }

        /// <summary>Brings AutoCAD to the front: a minimised window is restored.</summary>
        public void ForegroundWindow()
        {
            if (WindowState == AcWindowState.acMin) { WindowState = AcWindowState.acNorm; }
        }
    }

    public class AcadDocument
    {
        internal readonly Ac.Document Doc;
        internal AcadDocument(Ac.Document doc) { Doc = doc; }

        public AcadUtility Utility { get { return new AcadUtility(Doc); } }
        public AcadModelSpace ModelSpace { get { return new AcadModelSpace(Doc); } }
        public AcadLayers Layers { get { return new AcadLayers(Doc); } }

        /// <summary>Queues command input, run after the current command.</summary>
        public void SendCommand(string input) { Doc.SendStringToExecute(input, true, false, false); }
    }

    /// <summary>The layers of a drawing.</summary>
    public class AcadLayers
    {
        readonly Ac.Document mDoc;
        internal AcadLayers(Ac.Document doc) { mDoc = doc; }

        /// <summary>Adds the layer unless the drawing has it already.</summary>
        public void Add(string name)
        {
            LayerTable lt = (LayerTable)mDoc.Database.LayerTableId.GetObject(OpenMode.ForWrite);
            if (!lt.Has(name)) { lt.Add(new LayerTableRecord { Name = name }); }
        }
    }

    /// <summary>The model space of a drawing: the Add* calls draw into it.</summary>
    public class AcadModelSpace
    {
        readonly Ac.Document mDoc;
        internal AcadModelSpace(Ac.Document doc) { mDoc = doc; }

        AcadEntity Append(Entity e)
        {
            BlockTableRecord ms = (BlockTableRecord)SymbolUtilityServices.GetBlockModelSpaceId(mDoc.Database).GetObject(OpenMode.ForWrite);
            ms.AppendEntity(e);
            return new AcadEntity(e);
        }

        static AcGe.Point3d P3(Point2d p) { return new AcGe.Point3d(p.X, p.Y, 0); }

        public AcadEntity AddLine(double x1, double y1, double x2, double y2)
        {
            return Append(new Line(new AcGe.Point3d(x1, y1, 0), new AcGe.Point3d(x2, y2, 0)));
        }

        /// <summary>Angles in radians, counter-clockwise from start to end.</summary>
        public AcadEntity AddArc(Point2d center, double radius, double startAngle, double endAngle)
        {
            return Append(new Arc(P3(center), radius, startAngle, endAngle));
        }

        public AcadEntity AddLightWeightPolyline(Point2d[] pts)
        {
            Polyline pl = new Polyline();
            for (int i = 0; i < pts.Length; i++) { pl.AddVertexAt(i, new AcGe.Point2d(pts[i].X, pts[i].Y), 0, 0, 0); }
            return Append(pl);
        }

        public AcadEntity AddText(string text, Point2d pos, double height)
        {
            return Append(new DBText { TextString = text, Position = P3(pos), Height = height });
        }
    }

    /// <summary>Prompts and selection in the drawing (the ActiveX Utility object).</summary>
    public class AcadUtility
    {
        readonly Ac.Document mDoc;
        internal AcadUtility(Ac.Document doc) { mDoc = doc; }

        /// <summary>The AutoCAD colour index (1-9) nearest to c.</summary>
        public static int GetTrueColor(System.Drawing.Color c)
        {
            int[] rgb = { 0xFF0000, 0xFFFF00, 0x00FF00, 0x00FFFF, 0x0000FF, 0xFF00FF, 0xFFFFFF, 0x808080, 0xC0C0C0 };
            int best = 7, dist = int.MaxValue;
            for (int i = 0; i < rgb.Length; i++)
            {
                int dr = c.R - (rgb[i] >> 16), dg = c.G - ((rgb[i] >> 8) & 0xFF), db = c.B - (rgb[i] & 0xFF);
                int d = dr * dr + dg * dg + db * db;
                if (d < dist) { dist = d; best = i + 1; }
            }
            return best;
        }

        /// <summary>The picked point, or null when the prompt is cancelled or left empty.</summary>
        public Point3d? GetPoint(string message)
        {
            return Point(mDoc.Editor.GetPoint(new PromptPointOptions(message)));
        }

        public Point3d? GetPoint(Point3d basePoint, string message)
        {
            PromptPointOptions o = new PromptPointOptions(message) { UseBasePoint = true, BasePoint = new AcGe.Point3d(basePoint.X, basePoint.Y, basePoint.Z) };
            return Point(mDoc.Editor.GetPoint(o));
        }

        static Point3d? Point(PromptPointResult r)
        {
            return r.Status == PromptStatus.OK ? new Point3d(r.Value.X, r.Value.Y, r.Value.Z) : (Point3d?)null;
        }

        static SelectionFilter Filter(AcadTypeValue[] filter)
        {
            return filter == null || filter.Length == 0 ? null
                : new SelectionFilter(filter.Select(f => new TypedValue(f.TypeCode, f.Value)).ToArray());
        }

        /// <summary>Lets the user select; filter pairs (e.g. code 0 "TEXT") limit what is taken. Cancel gives an empty set.</summary>
        public AcadSelectionSet SelectEntityS(AcadTypeValue[] filter)
        {
            return new AcadSelectionSet(mDoc.Editor.GetSelection(new PromptSelectionOptions(), Filter(filter)));
        }

        /// <summary>Selects by polygon; mode as ActiveX AcSelect: 6 inside the polygon, 7 crossing it.</summary>
        public AcadSelectionSet SelectByPolygon(int mode, Point2d[] pts, AcadTypeValue[] filter)
        {
            AcGe.Point3dCollection ps = new AcGe.Point3dCollection();
            foreach (Point2d p in pts) { ps.Add(new AcGe.Point3d(p.X, p.Y, 0)); }
            return new AcadSelectionSet(mode == 7 ? mDoc.Editor.SelectCrossingPolygon(ps, Filter(filter)) : mDoc.Editor.SelectWindowPolygon(ps, Filter(filter)));
        }
    }

    public class AcadSelectionSet
    {
        readonly List<AcadEntity> mItems = new List<AcadEntity>();

        internal AcadSelectionSet(PromptSelectionResult r)
        {
            if (r.Status != PromptStatus.OK || r.Value == null) { return; }
            foreach (ObjectId id in r.Value.GetObjectIds()) { mItems.Add(new AcadEntity((Entity)id.GetObject(OpenMode.ForRead))); }
        }

        public int Count { get { return mItems.Count; } }
        public AcadEntity this[int i] { get { return mItems[i]; } }
    }

    /// <summary>
    /// An entity of the drawing with the ActiveX properties the parts read and set. A property the
    /// entity does not have throws InvalidOperationException, as the ActiveX call would fail.
    /// </summary>
    public class AcadEntity
    {
        readonly Entity mEnt;
        internal AcadEntity(Entity e) { mEnt = e; }

        T As<T>() where T : class
        {
            T t = mEnt as T;
            if (t == null) { throw new InvalidOperationException(ObjectName + " has no such property."); }
            return t;
        }

        static Point2d P2(AcGe.Point3d p) { return new Point2d(p.X, p.Y); }

        /// <summary>The ActiveX class name, e.g. AcDbLine, AcDbPolyline, AcDbText.</summary>
        public string ObjectName
        {
            get
            {
                if (mEnt is Polyline) { return "AcDbPolyline"; }
                if (mEnt is Polyline2d) { return "AcDb2dPolyline"; }
                if (mEnt is DBText) { return "AcDbText"; }
                return "AcDb" + mEnt.GetType().Name;
            }
        }

        public string Layer { get { return mEnt.Layer; } set { mEnt.Layer = value; } }

        /// <summary>The colour index.</summary>
        public int Color { get { return mEnt.ColorIndex; } set { mEnt.ColorIndex = value; } }

        public Bound2d GetBoundingBox()
        {
            Extents3d b = mEnt.GeometricExtents;
            return new Bound2d(P2(b.MinPoint), P2(b.MaxPoint));
        }

        public Point2d StartPoint { get { return P2(As<Curve>().StartPoint); } }
        public Point2d EndPoint { get { return P2(As<Curve>().EndPoint); } }

        public Point2d Center { get { return P2(mEnt is Arc ? ((Arc)mEnt).Center : As<Circle>().Center); } }
        public double Radius { get { return mEnt is Arc ? ((Arc)mEnt).Radius : As<Circle>().Radius; } }
        public double StartAngle { get { return As<Arc>().StartAngle; } }
        public double EndAngle { get { return As<Arc>().EndAngle; } }
        public double TotalAngle { get { return As<Arc>().TotalAngle; } }

        public bool Closed { get { return As<Curve>().Closed; } set { As<Curve>().Closed = value; } }

        public double Length
        {
            get { return mEnt is Line ? ((Line)mEnt).Length : mEnt is Arc ? ((Arc)mEnt).Length : As<Polyline>().Length; }
        }

        public double Area { get { return As<Polyline>().Area; } }

        public Point2d[] Coordinates { get { return GetCoordinates(false); } }

        /// <summary>The vertices; closed adds the first vertex again at the end of a closed polyline.</summary>
        public Point2d[] GetCoordinates(bool closed)
        {
            Polyline pl = As<Polyline>();
            List<Point2d> ps = new List<Point2d>();
            for (int i = 0; i < pl.NumberOfVertices; i++) { ps.Add(new Point2d(pl.GetPoint2dAt(i).X, pl.GetPoint2dAt(i).Y)); }
            if (closed && pl.Closed && ps.Count > 0) { ps.Add(ps[0]); }
            return ps.ToArray();
        }

        /// <summary>The vertices as x, y pairs for a polyline; null for other entities.</summary>
        public double[] CoordinatesDoubleArray
        {
            get { return mEnt is Polyline ? GetCoordinates(false).SelectMany(p => new[] { p.X, p.Y }).ToArray() : null; }
        }

        public int NumberOfLoops { get { return As<Hatch>().NumberOfLoops; } }

        public double GetBulge(int i) { return As<Polyline>().GetBulgeAt(i); }
        public void SetBulge(int i, double bulge) { As<Polyline>().SetBulgeAt(i, bulge); }

        public double ConstantWidth
        {
            get { Polyline pl = As<Polyline>(); return pl.NumberOfVertices == 0 ? 0 : pl.GetStartWidthAt(0); }
            set
            {
                Polyline pl = As<Polyline>();
                for (int i = 0; i < pl.NumberOfVertices; i++) { pl.SetStartWidthAt(i, value); pl.SetEndWidthAt(i, value); }
            }
        }

        /// <summary>Direction of a line, or a text's rotation, radians.</summary>
        public double Angle { get { return mEnt is DBText ? ((DBText)mEnt).Rotation : As<Line>().Angle; } }

        public void SetWidth(int i, double startWidth, double endWidth)
        {
            As<Polyline>().SetStartWidthAt(i, startWidth);
            As<Polyline>().SetEndWidthAt(i, endWidth);
        }

        /// <summary>The pieces of a block reference (or other compound entity), not added to the drawing.</summary>
        public List<AcadEntity> Explode()
        {
            DBObjectCollection parts = new DBObjectCollection();
            mEnt.Explode(parts);
            return parts.OfType<Entity>().Select(e => new AcadEntity(e)).ToList();
        }

        public double Measurement { get { return As<AlignedDimension>().Measurement; } }
        /// <summary>The text written in place of the measurement; "" when the measurement is shown.</summary>
        public string TextOverride { get { return As<Dimension>().DimensionText; } }
        /// <summary>Factor the measured length is multiplied by in a dimension's text (DIMLFAC).</summary>
        public double LinearScaleFactor { get { return As<Dimension>().Dimlfac; } }
        /// <summary>Height of a dimension's text before its ScaleFactor (DIMTXT).</summary>
        public double TextHeight { get { return As<Dimension>().Dimtxt; } }

        /// <summary>The two extension-line points and the dimension-line point.</summary>
        public Point2d[] DimPoint()
        {
            AlignedDimension d = As<AlignedDimension>();
            return new[] { P2(d.XLine1Point), P2(d.XLine2Point), P2(d.DimLinePoint) };
        }

        /// <summary>Direction of the dimension line, radians: a rotated dimension's rotation, else along its points.</summary>
        public double DimRotation()
        {
            AlignedDimension d = As<AlignedDimension>();
            return d is RotatedDimension ? ((RotatedDimension)d).Rotation : Math.Atan2(d.XLine2Point.Y - d.XLine1Point.Y, d.XLine2Point.X - d.XLine1Point.X);
        }

        public string StyleName { get { return As<DBText>().TextStyleName; } set { As<DBText>().TextStyleName = value; } }

        public string TextString { get { return As<DBText>().TextString; } set { As<DBText>().TextString = value; } }
        public double Height { get { return As<DBText>().Height; } set { As<DBText>().Height = value; } }
        public double Rotation { get { return As<DBText>().Rotation; } set { As<DBText>().Rotation = value; } }
        /// <summary>Width factor of a text; a dimension's overall scale (DIMSCALE).</summary>
        public double ScaleFactor
        {
            get { return mEnt is Dimension ? ((Dimension)mEnt).Dimscale : As<DBText>().WidthFactor; }
            set { As<DBText>().WidthFactor = value; }
        }
        /// <summary>0 left, 1 centre, 2 right, 3 aligned ... (AcHorizontalAlignment).</summary>
        public int HorizontalAlignment
        {
            get { return (int)As<DBText>().HorizontalMode; }
            set { As<DBText>().HorizontalMode = (TextHorizontalMode)value; }
        }
        /// <summary>0 baseline, 1 bottom, 2 middle, 3 top (AcVerticalAlignment).</summary>
        public int VerticalAlignment
        {
            get { return (int)As<DBText>().VerticalMode; }
            set { As<DBText>().VerticalMode = (TextVerticalMode)value; }
        }
        public Point2d TextAlignmentPoint
        {
            get { return P2(As<DBText>().AlignmentPoint); }
            set { As<DBText>().AlignmentPoint = new AcGe.Point3d(value.X, value.Y, 0); }
        }
    }
}
