/*
 * Moves drawings between files and the canvas through an intermediate DxfModel. Reading runs
 * CadReader, then DxfConvert.ToEntities, into canvas entities. Writing runs through DwgGeometry,
 * which turns each entity into a matching DXF entity or, through the GraphicsBase draw path, into
 * lines and polylines; DxfConvert.Write then puts the model on disk. Colours cross as nearest ACI
 * indices, and layer 0 is an empty layer name on the Snow side, so the two directions mirror each
 * other.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cad.Geom;
using Cad.IO;
using Cad.Model;
using Cad.Model.Entities;
using Cad.Model.Tables;
using Grand;

namespace Snow
{
    public partial class SnowDraw
    {
        /// <summary>
        /// Opens a drawing (ASCII DXF) as the canvas's entities and shows it all. A file that can't be
        /// read (a binary DWG among them) leaves the canvas as it was, puts the reason on the prompt
        /// line and gives false.
        /// </summary>
        public bool OpenDwg(string path)
        {
            DxfModel model;
            // Only the listed exception kinds are reported on the prompt line, and any other
            // exception propagates to the caller. The canvas is untouched until the read succeeds.
            try { model = CadReader.Read(path); }
            catch (Exception ex) when (ex is NotSupportedException || ex is IOException || ex is InvalidDataException || ex is UnauthorizedAccessException || ex is FormatException)
            {
                SetMouseString3(ex.Message);
                return false;
            }
            LoadEntityS(DxfConvert.ToEntities(model));
            ShowAll();
            return true;
        }

        /// <summary>
        /// Saves the visible entities as a drawing. DWG can't be written: a .dwg path gets a .dxf
        /// beside it, and the prompt line says so.
        /// </summary>
        public void SaveDWG(string path)
        {
            var geo = new DwgGeometry(DimTypeS);
            foreach (Entity e in entitys)
                if (e.Visible) geo.Add(e);
            string refused = DxfConvert.Write(path, geo.Model);
            // The prompt line gets text only when a .dwg path fell back to .dxf; a plain .dxf
            // write reports nothing.
            if (refused != null) SetMouseString3(refused);
        }
    }

    public abstract partial class Geometry
    {
        /// <summary>A Geometry that collects what is drawn into it as a drawing, for Save_DWG_Geometry.</summary>
        public static Geometry Get_DWG_Geometry() { return new DwgGeometry(null); }

        /// <summary>Adds e to the drawing geo collects (the standard kinds as themselves, others as what they draw).</summary>
        public static void Draw_DWG_Entity(Geometry geo, Entity e)
        {
            var dwg = geo as DwgGeometry;
            // Any other Geometry gets the entity's colour set first and then lets the entity draw
            // itself, matching Add's fallback for non-standard kinds.
            if (dwg != null) dwg.Add(e);
            else { geo.SetColor(e.Color); e.Draw(geo); }
        }

        /// <summary>Writes what geo collected to path (a .dwg path gets a .dxf beside it, with a message).</summary>
        public static void Save_DWG_Geometry(Geometry geo, string path)
        {
            // geo must have come from Get_DWG_Geometry, because the cast throws
            // InvalidCastException for any other Geometry.
            string refused = DxfConvert.Write(path, ((DwgGeometry)geo).Model);
            if (refused != null) MessageBox.Show(refused);
        }
    }

    /// <summary>Turns draw calls and standard entities into DXF entities (in the current transform, colour and layer).</summary>
    internal class DwgGeometry : GraphicsBase
    {
        internal readonly DxfModel Model = new DxfModel();

        internal DwgGeometry(Dictionary<string, DimType> dims) : base(null, dims ?? new Dictionary<string, DimType>()) { }

        public override bool CanSetLayer() { return true; }

        /// <summary>
        /// P applies WorldMatrix, so entities land in the same transformed space as the segments
        /// GraphicsBase emits.
        /// </summary>
        Point3D P(Point2d p) { p = WorldMatrix * p; return new Point3D(p.X, p.Y, 0); }
        Point3D P(Point3d p) { p = WorldMatrix * p; return new Point3D(p.X, p.Y, p.Z); }
        /// <summary>
        /// Radii and text heights scale by the length the x unit vector becomes: a matrix scaling
        /// by 2 turns radius 5 into 10.
        /// </summary>
        double Scale { get { return (WorldMatrix * new Vector2d(1, 0)).Length(); } }
        /// <summary>
        /// A negative % of the transformed axes means the transform flips orientation. Bulges then
        /// change sign and arc ends swap, so curves still bend the way they were drawn.
        /// </summary>
        bool Mirrored { get { return (WorldMatrix * new Vector2d(1, 0)) % (WorldMatrix * new Vector2d(0, 1)) < 0; } }
        static double Deg(double a) { return a * 180 / Math.PI; }
        double Angle(double a) { return Deg(WorldMatrix.TAngle(a)); }

        void Emit(DxfEntity d, Color c, string layer)
        {
            d.Color = DxfConvert.ToAci(c);
            // Colours become the nearest ACI index. An empty layer name is written as "0", the
            // reverse of ToEntities turning "0" into empty.
            d.Layer = string.IsNullOrEmpty(layer) ? "0" : layer;
            Model.Entities.Add(d);
        }
        void Emit(DxfEntity d) { Emit(d, CurrentColor, CurrentLayer); }

        DxfLwPolyline Poly(IEnumerable<PolyPoint> ps, bool closed)
        {
            var pl = new DxfLwPolyline { Closed = closed };
            foreach (PolyPoint p in ps)
            {
                Point3D q = P(p.Point());
                // Positions are transformed but each bulge is kept as given, negated only under a
                // mirroring transform.
                pl.Vertices.Add(new DxfLwPolyline.Vertex { Position = new Point2D(q.X, q.Y), Bulge = Mirrored ? -p.C : p.C });
            }
            return pl;
        }

        static DxfText Text(Point3D at, string text, double h, double angle, double xscale, int align)
        {
            // Snow: bits 0-1 left/centre/right, bits 2-3 bottom/middle/top; DXF 73: 0 baseline, 2 middle, 3 top.
            int v = (align >> 2) & 3;
            // For example, align 5 gives horizontal 1 and Snow vertical 1, which becomes DXF 2,
            // while Snow vertical 0 stays 0. The same point serves as both insertion and alignment
            // point.
            return new DxfText { Text = text, InsertionPoint = at, AlignmentPoint = at, Height = h, Rotation = angle, WidthFactor = xscale, HorizontalAlignment = align & 3, VerticalAlignment = v == 0 ? 0 : v + 1 };
        }

        /// <summary>Adds e: the standard kinds as their own DXF entity, any other as what it draws.</summary>
        internal void Add(Entity e)
        {
            // An entity without its own layer takes the layer currently set on this geometry.
            string layer = string.IsNullOrEmpty(e.Layer) ? CurrentLayer : e.Layer;
            if (e is AcLine2D) { var l = (AcLine2D)e; Emit(new DxfLine { Start = P(l.Start), End = P(l.End) }, e.Color, layer); }
            else if (e is AcArc2D) { var a = (AcArc2D)e; Emit(new DxfArc { Center = P(a.Center), Radius = a.Radius * Scale, StartAngle = Angle(a.StartAngle), EndAngle = Angle(a.EndAngle) }, e.Color, layer); }
            else if (e is AcCircle2D) { var c = (AcCircle2D)e; Emit(new DxfCircle { Center = P(c.Center), Radius = c.Radius * Scale }, e.Color, layer); }
            else if (e is PolylineEntity)
            {
                var pl = (PolylineEntity)e;
                Emit(Poly(Enumerable.Range(0, pl.Count).Select(i => new PolyPoint(pl[i], pl.GetBulge(i))), pl.Colsed), e.Color, layer);
            }
            else if (e is TextEntityBase) { var t = (TextEntityBase)e; Emit(Text(P(t.Point), t.Text, t.Height * Scale, Angle(t.Angle), t.Xscale, t.Alignment), e.Color, layer); }
            else if (e is DbMText) { var t = (DbMText)e; Emit(MText(P(t.Pt), t.text, t.height * Scale, Angle(t.oblique), t.alignment), e.Color, layer); }
            else if (e is DimEntity)
            {
                var d = (DimEntity)e;
                var rd = e as RotatedDimEntity;
                // A rotated dimension keeps its angle, transformed like other angles, and every
                // other dimension becomes an aligned one. The definition point and text middle
                // point share the dimension position, and a null text is written as empty.
                DxfAlignedDimension x = rd != null ? new DxfRotatedDimension { Rotation = Angle(rd.Angle) } : new DxfAlignedDimension();
                x.ExtensionLine1StartPoint = P(d.Start);
                x.ExtensionLine2StartPoint = P(d.End);
                x.DefinitionPoint = x.TextMiddlePoint = P(d.Position);
                x.Text = d.Text ?? "";
                x.DimensionStyleName = string.IsNullOrEmpty(d.DimTypeName) ? "Standard" : d.DimTypeName;
                x.Measurement = d.Measurement * Scale;
                Emit(x, e.Color, layer);
            }
            else
            {
                // Other kinds draw through Segment and Fill, which emit with CurrentLayer and
                // CurrentColor. Both are set to the entity's for the call and the old layer is put
                // back afterwards, while the colour stays as the entity's.
                string old = CurrentLayer;
                CurrentLayer = layer;
                SetColor(e.Color);
                e.Draw(this);
                CurrentLayer = old;
            }
        }

        static DxfMText MText(Point3D at, string text, double h, double angle, int align)
        {
            // MTEXT attachment: 1 top left ... 9 bottom right, row by row.
            int v = Math.Min((align >> 2) & 3, 2);
            return new DxfMText { Text = text.Replace("\n", "\\P"), InsertionPoint = at, Height = h, Rotation = angle, AttachmentPoint = (2 - v) * 3 + (align & 3) + 1 };
        }

        /// <summary>
        /// Points reaching Segment are already in device space, so no further transform is applied.
        /// </summary>
        protected override void Segment(Point2d a, Point2d b) { Emit(new DxfLine { Start = new Point3D(a.X, a.Y, 0), End = new Point3D(b.X, b.Y, 0) }); }

        /// <summary>
        /// A fill is exported as a closed outline only, and no hatch is written.
        /// </summary>
        protected override void Fill(IList<Point2d> poly)
        {
            var pl = new DxfLwPolyline { Closed = true };
            foreach (Point2d p in poly) pl.Vertices.Add(new DxfLwPolyline.Vertex { Position = new Point2D(p.X, p.Y) });
            Emit(pl);
        }

        public override void DrawString(string text, Point3d pt, double h, double angle, double xscale, int align = 0)
        {
            // Whitespace-only text is skipped. Single-line text loses its newlines, while
            // DrawMString keeps them for MText, which turns them into \P breaks.
            if (!string.IsNullOrWhiteSpace(text)) Emit(Text(P(pt), text.Replace('\n', ' '), h * Scale, Angle(angle), xscale, align));
        }
        public override void DrawMString(string text, Point3d pt, double h, double angle, double xscale, int align = 0)
        {
            if (!string.IsNullOrWhiteSpace(text)) Emit(MText(P(pt), text, h * Scale, Angle(angle), align));
        }
        public override void DrawPolyline(IList<PolyPoint> ps, double wide, bool close) { if (ps != null && ps.Count > 1) Emit(Poly(ps, close)); }
        public override void DrawPolyline(IList<Point2d> ps, double wide, bool close)
        {
            if (ps != null && ps.Count > 1) Emit(Poly(ps.Select(p => new PolyPoint(p)), close));
        }
        public override void DrawCircle(Point3d center, double r) { Emit(new DxfCircle { Center = P(center), Radius = r * Scale }); }
        public override void DrawArc(Point3d center, double r, double startangle, double endangle, double wide = 1)
        {
            double s = Angle(startangle), e = Angle(endangle);
            // DXF arcs run counter-clockwise from start to end, so under a mirror the ends are
            // exchanged to keep the same piece of circle.
            Emit(new DxfArc { Center = P(center), Radius = r * Scale, StartAngle = Mirrored ? e : s, EndAngle = Mirrored ? s : e });
        }
        /// <summary>
        /// The arc goes out as a two-vertex open polyline whose first vertex carries tu as its
        /// bulge; wide is not used.
        /// </summary>
        public override void DrawArc(Point2d sp, Point2d ep, double tu, double wide) { Emit(Poly(new[] { new PolyPoint(sp, tu), new PolyPoint(ep) }, false)); }
    }

    /// <summary>DXF entities to Snow's and back: ACI colours, the file write with its DWG fallback.</summary>
    internal static class DxfConvert
    {
        static Color[] aci;

        /// <summary>The 256 AutoCAD colour index colours (0 and 7 white on the dark canvas).</summary>
        static Color[] Aci
        {
            get
            {
                if (aci != null) return aci;
                var t = new Color[256];
                t[0] = Color.White;
                Color[] basic = { Color.FromArgb(255, 0, 0), Color.FromArgb(255, 255, 0), Color.FromArgb(0, 255, 0), Color.FromArgb(0, 255, 255),
                    Color.FromArgb(0, 0, 255), Color.FromArgb(255, 0, 255), Color.FromArgb(255, 255, 255), Color.FromArgb(128, 128, 128), Color.FromArgb(192, 192, 192) };
                Array.Copy(basic, 0, t, 1, 9);
                // 10-249: 24 hues 15° apart, each at five brightnesses, full and half saturated.
                int[] level = { 255, 165, 127, 76, 38 };
                for (int i = 10; i < 250; i++)
                {
                    // For i = 10: hue 0, v 255 and lo 0, so ch(0), ch(4) and ch(2) are 255, 0 and
                    // 0 (red). i = 11 is odd, so lo = 127 and the colour is (255, 127, 127). Each
                    // pair of indices shares one brightness, and every tenth index moves the hue
                    // on.
                    double hue = (i / 10 - 1) * 15 / 60.0, v = level[(i % 10) / 2], lo = i % 2 == 1 ? Math.Floor(v / 2) : 0;
                    Func<double, int> ch = k => { double x = Math.Abs((hue + k) % 6 - 3) - 1; return (int)Math.Floor(lo + (v - lo) * Math.Max(0, Math.Min(1, x))); };
                    t[i] = Color.FromArgb(ch(0), ch(4), ch(2));
                }
                int[] grey = { 51, 80, 105, 130, 190, 255 };
                for (int i = 0; i < 6; i++) t[250 + i] = Color.FromArgb(grey[i], grey[i], grey[i]);
                return aci = t;
            }
        }

        /// <summary>
        /// A negative index uses its absolute value, and anything above 255 reads entry 255.
        /// </summary>
        internal static Color FromAci(int index) { return Aci[Math.Min(Math.Abs(index), 255)]; }

        /// <summary>The nearest colour index (1-255) to c.</summary>
        internal static int ToAci(Color c)
        {
            // Uses squared RGB distance with a strict <, so ties keep the lowest index: pure white
            // gives 7 rather than 255, and index 0 is never returned.
            int best = 7, dist = int.MaxValue;
            for (int i = 1; i < 256; i++)
            {
                Color a = Aci[i];
                int d = (a.R - c.R) * (a.R - c.R) + (a.G - c.G) * (a.G - c.G) + (a.B - c.B) * (a.B - c.B);
                if (d < dist) { dist = d; best = i; }
            }
            return best;
        }

        static Point2d P2(Point3D p) { return new Point2d(p.X, p.Y); }
        static double Rad(double a) { return a * Math.PI / 180; }

        /// <summary>The model's entities as Snow's Ac* entities; colour by layer (256) takes the layer's colour.</summary>
        internal static List<Entity> ToEntities(DxfModel model)
        {
            var layers = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (DxfLayer l in model.Layers) layers[l.Name] = l.Color;
            var list = new List<Entity>();
            foreach (DxfEntity d in model.Entities)
            {
                Entity e = ToEntity(d);
                // Entity kinds that ToEntity doesn't handle come back null and are dropped.
                if (e == null) continue;
                int color = d.Color;
                // Colour 256 takes the layer's colour, found case-insensitively, or 7 when the
                // layer isn't in the table. A layer colour outside 0..255 still passes through
                // FromAci's clamp.
                if (color == 256 && !layers.TryGetValue(d.Layer, out color)) color = 7;
                e.Color = FromAci(color);
                e.Layer = d.Layer == "0" ? "" : d.Layer;
                list.Add(e);
            }
            return list;
        }

        static Entity ToEntity(DxfEntity d)
        {
            if (d is DxfLine) { var l = (DxfLine)d; return new AcLine2D(P2(l.Start), P2(l.End)); }
            if (d is DxfArc) { var a = (DxfArc)d; return new AcArc2D(P2(a.Center), a.Radius, Rad(a.StartAngle), Rad(a.EndAngle)); }
            if (d is DxfCircle) { var c = (DxfCircle)d; return new AcCircle2D(P2(c.Center), c.Radius); }
            if (d is DxfLwPolyline)
            {
                var pl = (DxfLwPolyline)d;
                return new AcPolyline2D(pl.Vertices.Select(v => new PolyPoint(v.Position.X, v.Position.Y, v.Bulge)).ToList(), 0, pl.Closed);
            }
            if (d is DxfText)
            {
                var t = (DxfText)d;
                // DXF vertical 0 and 1 both map to Snow bottom, 2 maps to middle and 3 to top.
                int h = t.HorizontalAlignment, v = t.VerticalAlignment <= 1 ? 0 : t.VerticalAlignment - 1;
                if (h == 4) { h = 1; v = 1; } // "middle"
                else if (h > 2) h = 0;        // "aligned" and "fit" keep the start point
                bool aligned = t.HorizontalAlignment != 0 || t.VerticalAlignment != 0;
                // Any non-default alignment makes DXF place text at the alignment point, so that
                // point is read; left-baseline text uses the insertion point.
                Point3D at = aligned ? t.AlignmentPoint : t.InsertionPoint;
                return new AcText(t.Text, new Point3d(at.X, at.Y, at.Z), t.Height) { Angle = Rad(t.Rotation), Xscale = t.WidthFactor, Alignment = h | v << 2 };
            }
            if (d is DxfMText)
            {
                var t = (DxfMText)d;
                int a = Math.Max(t.AttachmentPoint, 1) - 1;
                // The attachment is made 0-based before row and column are split. Attachment 7
                // gives a = 6, vertical 2 - 2 = 0 and horizontal 0; attachment 3 gives vertical 2
                // and horizontal 2. Values below 1 are treated as 1.
                return new DbMText(new Point3d(t.InsertionPoint.X, t.InsertionPoint.Y, t.InsertionPoint.Z), t.Text, t.Height, (2 - a / 3) << 2 | a % 3, Rad(t.Rotation), 1);
            }
            if (d is DxfAlignedDimension)
            {
                var x = (DxfAlignedDimension)d;
                var r = d as DxfRotatedDimension;
                DimEntity dim = r != null ? new AcDimLinear { Angle = Rad(r.Rotation) } : (DimEntity)new AcDimAligned();
                dim.Start = P2(x.ExtensionLine1StartPoint);
                dim.End = P2(x.ExtensionLine2StartPoint);
                dim.Position = P2(x.DefinitionPoint);
                // "<>" text and the Standard style name both come back as empty, the reverse of
                // Add writing an empty style name as Standard.
                dim.Text = x.Text == "<>" ? "" : x.Text;
                dim.DimTypeName = x.DimensionStyleName == "Standard" ? "" : x.DimensionStyleName;
                return dim;
            }
            return null;
        }

        /// <summary>
        /// Writes model to path. DWG can't be written: for a .dwg path the drawing goes to the same
        /// name as .dxf, and the refusal with that name comes back (null when path was written).
        /// </summary>
        internal static string Write(string path, DxfModel model)
        {
            // Every layer an entity uses gets a table entry, matched by exact name, before either
            // writer runs.
            foreach (string name in model.Entities.Select(e => e.Layer).Distinct())
                if (!model.Layers.Any(l => l.Name == name)) model.Layers.Add(new DxfLayer { Name = name });
            if (!path.EndsWith(".dwg", StringComparison.OrdinalIgnoreCase))
            {
                // Non-.dwg paths go straight to DxfWriter, and its exceptions reach the caller.
                DxfWriter.Write(path, model);
                return null;
            }
            try
            {
                DwgWriter.Write(path, model);
                return null;
            }
            catch (NotSupportedException ex)
            {
                // Only NotSupportedException triggers the fallback. The .dxf goes to the same
                // folder and name, and its path is appended to the returned message.
                string dxf = Path.ChangeExtension(path, ".dxf");
                DxfWriter.Write(dxf, model);
                return ex.Message + " " + dxf;
            }
        }
    }
}
