// Stand-in for AutoCAD's Autodesk.AutoCAD.EditorInput (accoremgd): the Editor writes messages to the console and
// answers prompts from its Answers queue (filled by the host); an empty queue answers Cancel. Answer forms:
//   point "x,y[,z]"; number; text; "" = Enter (None); "<cancel>"; an entity by point "x,y" (nearest within the
//   pick box) or handle "h:1F"; a selection "all", "w x1,y1 x2,y2" (window), "c x1,y1 x2,y2" (crossing),
//   "h:1F h:20 ..." (handles), "last"; anything else at a point/number prompt that allows it is a Keyword.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus { None = 5000, Modeless = 5027, Other = 5028, OK = 5100, Keyword = -5005, Cancel = -5002, Error = -5001 }
    public enum SamplerStatus { OK = 0, NoChange = 1, Cancel = 2 }
    public enum CursorType { NotSpecified = 0, Crosshair = 1 }
    [Flags] public enum UserInputControls { Accept3dCoordinates = 128, AcceptOtherInputString = 2048, NullResponseAccepted = 8, GovernedByOrthoMode = 1 }

    public class PromptOptions
    {
        public PromptOptions(string message) { Message = message; }
        public string Message { get; set; }
    }
    public class PromptPointOptions : PromptOptions
    {
        public PromptPointOptions(string message) : base(message) { }
        public bool UseBasePoint { get; set; }
        public Point3d BasePoint { get; set; }
        public bool AllowNone { get; set; }
        public bool AllowArbitraryInput { get; set; }
    }
    public class PromptCornerOptions : PromptPointOptions
    {
        public PromptCornerOptions(string message, Point3d basePoint) : base(message) { BasePoint = basePoint; UseBasePoint = true; }
    }
    public class PromptNumericalOptions : PromptOptions
    {
        public PromptNumericalOptions(string message) : base(message) { }
        public bool AllowNone { get; set; }
        public bool AllowArbitraryInput { get; set; }
        public bool AllowNegative { get; set; } = true;
        public bool AllowZero { get; set; } = true;
        public bool UseDefaultValue { get; set; }
    }
    public class PromptDoubleOptions : PromptNumericalOptions
    {
        private double def;
        public PromptDoubleOptions(string message) : base(message) { }
        public double DefaultValue { get => def; set { def = value; UseDefaultValue = true; } }
    }
    public class PromptIntegerOptions : PromptNumericalOptions
    {
        private int def;
        public PromptIntegerOptions(string message) : base(message) { }
        public int DefaultValue { get => def; set { def = value; UseDefaultValue = true; } }
    }
    public class PromptStringOptions : PromptOptions
    {
        private string def = "";
        public PromptStringOptions(string message) : base(message) { }
        public bool AllowSpaces { get; set; }
        public bool UseDefaultValue { get; set; }
        public string DefaultValue { get => def; set { def = value; UseDefaultValue = true; } }
    }
    public class PromptEntityOptions : PromptOptions
    {
        internal readonly List<(Type type, bool exact)> Allowed = new List<(Type, bool)>();
        internal string Reject = "";
        public PromptEntityOptions(string message) : base(message) { }
        public bool AllowNone { get; set; }
        /// <summary>
        /// This stub accepts a class before any reject message is set, whereas AutoCAD throws
        /// unless SetRejectMessage was called first.
        /// </summary>
        public void AddAllowedClass(Type type, bool exactMatch) => Allowed.Add((type, exactMatch));
        public void SetRejectMessage(string message) => Reject = message;
    }
    public class PromptSelectionOptions
    {
        public string MessageForAdding { get; set; } = "Select objects: ";
        public string MessageForRemoval { get; set; }
        public bool SingleOnly { get; set; }
    }

    public class PromptResult
    {
        internal PromptResult(PromptStatus s, string text) { Status = s; StringResult = text; }
        public PromptStatus Status { get; }
        public string StringResult { get; }
    }
    public class PromptPointResult : PromptResult
    {
        internal PromptPointResult(PromptStatus s, Point3d p, string text = null) : base(s, text) { Value = p; }
        public Point3d Value { get; }
    }
    public class PromptDoubleResult : PromptResult
    {
        internal PromptDoubleResult(PromptStatus s, double v, string text = null) : base(s, text) { Value = v; }
        public double Value { get; }
    }
    public class PromptIntegerResult : PromptResult
    {
        internal PromptIntegerResult(PromptStatus s, int v, string text = null) : base(s, text) { Value = v; }
        public int Value { get; }
    }
    public class PromptEntityResult : PromptResult
    {
        internal PromptEntityResult(PromptStatus s, ObjectId id, Point3d p) : base(s, null) { ObjectId = id; PickedPoint = p; }
        public ObjectId ObjectId { get; }
        public Point3d PickedPoint { get; }
    }
    public class PromptSelectionResult
    {
        internal PromptSelectionResult(PromptStatus s, SelectionSet v) { Status = s; Value = v; }
        public PromptStatus Status { get; }
        public SelectionSet Value { get; }
    }

    public class SelectedObject
    {
        public SelectedObject(ObjectId id) { ObjectId = id; }
        public ObjectId ObjectId { get; }
    }

    public class SelectionSet : IEnumerable
    {
        private readonly List<ObjectId> ids;
        private SelectionSet(IEnumerable<ObjectId> ids) { this.ids = ids.ToList(); }
        public static SelectionSet FromObjectIds(ObjectId[] ids) => new SelectionSet(ids);
        public int Count => ids.Count;
        public SelectedObject this[int i] => new SelectedObject(ids[i]);
        public ObjectId[] GetObjectIds() => ids.ToArray();
        public IEnumerator GetEnumerator() => ids.Select(i => new SelectedObject(i)).ToList().GetEnumerator();
    }

    /// <summary>DXF-group filter: 0 type names, 8 layer, 62 colour, 2 block name, 1001 XData application,
    /// -4 "&lt;and" "&lt;or" "&lt;not" "&lt;xor" groups; names take AutoCAD wildcards (* ? # @ ~ , [..]).</summary>
    public class SelectionFilter
    {
        private readonly TypedValue[] values;
        public SelectionFilter(TypedValue[] values) { this.values = values; }
        public TypedValue[] GetFilter() => values;

        internal bool Matches(Entity e)
        {
            int i = 0;
            bool r = Group(e, ref i, "and", null);
            return r;
        }

        private bool Group(Entity e, ref int i, string op, string close)
        {
            var results = new List<bool>();
            while (i < values.Length)
            {
                TypedValue tv = values[i++];
                if (tv.TypeCode == -4)
                {
                    // Only the grouping operators are handled here: a relational test such as "<="
                    // or ">" ends in InvalidInput, whereas AutoCAD applies it to the value that
                    // follows.
                    string s = ((string)tv.Value).Trim().ToLowerInvariant();
                    if (s.EndsWith(">")) { if (s.TrimEnd('>') != close) throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput); break; }
                    string inner = s.TrimStart('<');
                    results.Add(Group(e, ref i, inner, inner));
                    continue;
                }
                results.Add(Test(e, tv));
            }
            switch (op)
            {
                case "and": return results.All(b => b);
                case "or": return results.Any(b => b);
                case "not": return !results.All(b => b);
                case "xor": return results.Count(b => b) == 1;
                default: throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput);
            }
        }

        /// <summary>
        /// Only group codes 0, 8, 62, 2 and 1001 are tested here and any other throws InvalidInput,
        /// whereas AutoCAD filters on any DXF group code of the entity.
        /// </summary>
        private static bool Test(Entity e, TypedValue tv)
        {
            switch (tv.TypeCode)
            {
                case 0: return WildMatch(e.DxfName, (string)tv.Value);
                case 8: return WildMatch(e.Layer, (string)tv.Value);
                case 62: return e.ColorIndex == Convert.ToInt32(tv.Value);
                case 2: return e is BlockReference b && WildMatch(b.Name, (string)tv.Value);
                case 1001: return e.XData != null && e.XData.Any(x => x.TypeCode == 1001 && WildMatch((string)x.Value, (string)tv.Value));
                default: throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput);
            }
        }

        /// <summary>
        /// The reverse quote escape is not supported here, so a ` is matched as itself, whereas
        /// AutoCAD takes the character after it literally.
        /// </summary>
        internal static bool WildMatch(string text, string pattern)
        {
            foreach (string alt in pattern.Split(','))
            {
                bool neg = alt.StartsWith("~");
                string p = neg ? alt.Substring(1) : alt;
                var rx = "^" + Regex.Replace(p, @"[*?#@.]|\[[^\]]*\]|[^*?#@.\[]+", m =>
                    m.Value == "*" ? ".*" : m.Value == "?" ? "." : m.Value == "#" ? "[0-9]" : m.Value == "@" ? "[A-Za-z]" : m.Value == "." ? "[^A-Za-z0-9]" :
                    m.Value.StartsWith("[") ? m.Value.Replace("[~", "[^") : Regex.Escape(m.Value)) + "$";
                if (Regex.IsMatch(text ?? "", rx, RegexOptions.IgnoreCase) != neg) return true;
            }
            return false;
        }
    }

    public class JigPromptOptions
    {
        public JigPromptOptions(string message) { Message = message; }
        public string Message { get; set; }
        public UserInputControls UserInputControls { get; set; }
        public CursorType Cursor { get; set; }
    }
    public class JigPromptPointOptions : JigPromptOptions
    {
        public JigPromptPointOptions(string message) : base(message) { }
        public Point3d BasePoint { get; set; }
        public bool UseBasePoint { get; set; }
    }
    public class JigPrompts
    {
        private readonly Editor ed;
        internal JigPrompts(Editor ed) { this.ed = ed; }
        /// <summary>The last answer acquired (Drag reports a keyword typed there).</summary>
        internal PromptResult Last;
        public PromptPointResult AcquirePoint(JigPromptPointOptions o)
        {
            var r = ed.GetPoint(new PromptPointOptions(o.Message) { AllowArbitraryInput = (o.UserInputControls & UserInputControls.AcceptOtherInputString) != 0, AllowNone = (o.UserInputControls & UserInputControls.NullResponseAccepted) != 0 });
            Last = r;
            return r;
        }
    }

    /// <summary>A jig: the editor samples one answered point (the click) and then draws once.</summary>
    public abstract class DrawJig
    {
        protected abstract SamplerStatus Sampler(JigPrompts prompts);
        protected abstract bool WorldDraw(WorldDraw draw);
        internal SamplerStatus RunSampler(JigPrompts p) => Sampler(p);
        internal bool RunWorldDraw(WorldDraw d) => WorldDraw(d);
    }

    public sealed class Editor
    {
        private readonly Document doc;
        private ViewTableRecord view = new ViewTableRecord();
        internal Editor(Document doc) { this.doc = doc; }
        public Document Document => doc;

        /// <summary>Stand-in only: the typed answers, one per prompt.</summary>
        public Queue<string> Answers { get; } = new Queue<string>();
        /// <summary>Stand-in only: what the jigs and DrawVector have drawn since the last regen.</summary>
        public List<object> TransientGraphics { get; } = new List<object>();
        public Matrix3d CurrentUserCoordinateSystem { get; set; } = Matrix3d.Identity;
        private ObjectId[] implied = new ObjectId[0];

        public void WriteMessage(string message) => Console.Write(message);
        public void WriteMessage(string format, params object[] args) => Console.Write(format, args);
        public void Regen() => TransientGraphics.Clear();
        /// <summary>
        /// Does nothing here; AutoCAD redraws the screen.
        /// </summary>
        public void UpdateScreen() { }
        /// <summary>
        /// The highlighted flag is ignored; the vector is only recorded in TransientGraphics.
        /// </summary>
        public void DrawVector(Point3d from, Point3d to, int color, bool highlighted) => TransientGraphics.Add(new Line(from, to) { ColorIndex = (short)color });
        public ViewTableRecord GetCurrentView() => (ViewTableRecord)view.Clone();
        public void SetCurrentView(ViewTableRecord v) => view = (ViewTableRecord)v.Clone();
        public void SetImpliedSelection(ObjectId[] ids) => implied = ids ?? new ObjectId[0];

        /// <summary>Next answer; null means cancel (also when the queue is empty).</summary>
        private string Next(string message)
        {
            Console.Write(message + (message.Length > 0 && !char.IsWhiteSpace(message[message.Length - 1]) ? " " : ""));
            if (Answers.Count == 0) { Console.WriteLine("*Cancel*"); return null; }
            string a = Answers.Dequeue();
            Console.WriteLine(a);
            return a.Trim() == "<cancel>" ? null : a;
        }

        private static double? Num(string s) => double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : (double?)null;
        private static Point3d? Pt(string s)
        {
            var parts = s.Split(',');
            if (parts.Length < 2 || parts.Length > 3) return null;
            var n = parts.Select(Num).ToArray();
            if (n.Any(x => x == null)) return null;
            return new Point3d(n[0].Value, n[1].Value, n.Length > 2 ? n[2].Value : 0);
        }

        public PromptPointResult GetPoint(string message) => GetPoint(new PromptPointOptions(message));
        public PromptPointResult GetPoint(PromptPointOptions o)
        {
            while (true)
            {
                string a = Next(o.Message);
                if (a == null) return new PromptPointResult(PromptStatus.Cancel, default(Point3d));
                if (a.Length == 0) return new PromptPointResult(PromptStatus.None, default(Point3d));
                Point3d? p = Pt(a);
                if (p.HasValue) return new PromptPointResult(PromptStatus.OK, p.Value);
                if (o.AllowArbitraryInput) return new PromptPointResult(PromptStatus.Keyword, default(Point3d), a);
                Console.WriteLine("Invalid point.");
            }
        }
        public PromptPointResult GetCorner(PromptCornerOptions o) => GetPoint(o);

        public PromptDoubleResult GetDouble(string message) => GetDouble(new PromptDoubleOptions(message));
        public PromptDoubleResult GetDouble(PromptDoubleOptions o)
        {
            while (true)
            {
                string a = Next(o.Message);
                if (a == null) return new PromptDoubleResult(PromptStatus.Cancel, 0);
                if (a.Length == 0) return o.UseDefaultValue ? new PromptDoubleResult(PromptStatus.OK, o.DefaultValue) : new PromptDoubleResult(PromptStatus.None, 0);
                double? d = Num(a);
                if (d.HasValue && (o.AllowNegative || d >= 0) && (o.AllowZero || d != 0)) return new PromptDoubleResult(PromptStatus.OK, d.Value);
                if (!d.HasValue && o.AllowArbitraryInput) return new PromptDoubleResult(PromptStatus.Keyword, 0, a);
                Console.WriteLine("Requires a valid number.");
            }
        }

        public PromptIntegerResult GetInteger(string message) => GetInteger(new PromptIntegerOptions(message));
        public PromptIntegerResult GetInteger(PromptIntegerOptions o)
        {
            while (true)
            {
                string a = Next(o.Message);
                if (a == null) return new PromptIntegerResult(PromptStatus.Cancel, 0);
                if (a.Length == 0) return o.UseDefaultValue ? new PromptIntegerResult(PromptStatus.OK, o.DefaultValue) : new PromptIntegerResult(PromptStatus.None, 0);
                if (int.TryParse(a.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) && (o.AllowNegative || v >= 0) && (o.AllowZero || v != 0))
                    return new PromptIntegerResult(PromptStatus.OK, v);
                if (!Num(a).HasValue && o.AllowArbitraryInput) return new PromptIntegerResult(PromptStatus.Keyword, 0, a);
                Console.WriteLine("Requires an integer value.");
            }
        }

        public PromptResult GetString(string message) => GetString(new PromptStringOptions(message));
        public PromptResult GetString(PromptStringOptions o)
        {
            string a = Next(o.Message);
            if (a == null) return new PromptResult(PromptStatus.Cancel, "");
            if (a.Length == 0 && o.UseDefaultValue) a = o.DefaultValue;
            // Without AllowSpaces a space ends the input, as in AutoCAD.
            if (!o.AllowSpaces && a.IndexOf(' ') >= 0) a = a.Substring(0, a.IndexOf(' '));
            return new PromptResult(PromptStatus.OK, a);
        }

        public PromptEntityResult GetEntity(string message) => GetEntity(new PromptEntityOptions(message));
        public PromptEntityResult GetEntity(PromptEntityOptions o)
        {
            while (true)
            {
                string a = Next(o.Message);
                if (a == null) return new PromptEntityResult(PromptStatus.Cancel, ObjectId.Null, default(Point3d));
                if (a.Length == 0) return new PromptEntityResult(o.AllowNone ? PromptStatus.None : PromptStatus.Error, ObjectId.Null, default(Point3d));
                Point3d? p = Pt(a);
                Entity e = p.HasValue ? Pick(p.Value) : ByHandle(a.Trim());
                if (e == null) { Console.WriteLine("Nothing selected."); continue; }
                if (o.Allowed.Count > 0 && !o.Allowed.Any(x => x.exact ? e.GetType() == x.type : x.type.IsInstanceOfType(e))) { Console.WriteLine(o.Reject); continue; }
                return new PromptEntityResult(PromptStatus.OK, e.ObjectId, p ?? default(Point3d));
            }
        }

        private IEnumerable<Entity> Space => ((BlockTableRecord)doc.Database.CurrentSpaceId.Target).Entities();

        private Entity ByHandle(string a)
        {
            if (!a.StartsWith("h:", StringComparison.OrdinalIgnoreCase)) return null;
            long h = Convert.ToInt64(a.Substring(2), 16);
            return Space.FirstOrDefault(e => e.Handle.Value == h);
        }

        /// <summary>The entity nearest the point within the pick box (1 % of the drawing's size, at least 1 unit).</summary>
        private Entity Pick(Point3d p)
        {
            var ents = Space.ToList();
            if (ents.Count == 0) return null;
            Extents3d all = new Extents3d();
            foreach (var e in ents) { var b = e.Bounds; if (b.HasValue) all.AddExtents(b.Value); }
            double box = Math.Max(1, 0.01 * all.MinPoint.DistanceTo(all.MaxPoint));
            Entity best = null; double bd = double.MaxValue;
            foreach (var e in ents)
            {
                double d = Distance(e, p);
                if (d < bd) { bd = d; best = e; }
            }
            return bd <= box ? best : null;
        }

        private static double Distance(Entity e, Point3d p)
        {
            var q = new Point2d(p.X, p.Y);
            var outline = e.Outline(false).ToList();
            if (outline.Count > 0) return outline.Min(c => c.GetDistanceTo(q));
            var b = e.Bounds;
            if (!b.HasValue) return double.MaxValue;
            double dx = Math.Max(0, Math.Max(b.Value.MinPoint.X - p.X, p.X - b.Value.MaxPoint.X)), dy = Math.Max(0, Math.Max(b.Value.MinPoint.Y - p.Y, p.Y - b.Value.MaxPoint.Y));
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public PromptSelectionResult GetSelection() => GetSelection(new PromptSelectionOptions(), null);
        public PromptSelectionResult GetSelection(SelectionFilter filter) => GetSelection(new PromptSelectionOptions(), filter);
        public PromptSelectionResult GetSelection(PromptSelectionOptions o) => GetSelection(o, null);
        public PromptSelectionResult GetSelection(PromptSelectionOptions o, SelectionFilter filter)
        {
            if (implied.Length > 0)
            {
                var pre = implied.Where(id => !id.IsErased && (filter == null || filter.Matches((Entity)id.Target))).ToArray();
                implied = new ObjectId[0];
                if (pre.Length > 0) return Result(pre);
            }
            string a = Next(o.MessageForAdding ?? "Select objects: ");
            if (a == null) return new PromptSelectionResult(PromptStatus.Cancel, null);
            string[] t = a.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            IEnumerable<Entity> found;
            if (t.Length == 0) found = new Entity[0];
            else if (t[0] == "all") found = Space;
            else if (t[0] == "last") found = Space.Reverse().Take(1);
            else if ((t[0] == "w" || t[0] == "c") && t.Length == 3 && Pt(t[1]).HasValue && Pt(t[2]).HasValue)
                found = Space.Where(e => InWindow(e, Pt(t[1]).Value, Pt(t[2]).Value, t[0] == "c"));
            else found = t.Select(ByHandle).Where(e => e != null);
            var ids = found.Where(e => filter == null || filter.Matches(e)).Select(e => e.ObjectId);
            if (o.SingleOnly && t.Length > 0 && t[0] != "w" && t[0] != "c" && t[0] != "all") ids = ids.Take(1); // one answer ends it: a pick gives one, a window all it holds
            Console.WriteLine(ids.Count() + " found");
            return Result(ids.ToArray());
        }

        private static PromptSelectionResult Result(ObjectId[] ids) =>
            ids.Length == 0 ? new PromptSelectionResult(PromptStatus.Error, null) : new PromptSelectionResult(PromptStatus.OK, SelectionSet.FromObjectIds(ids));

        private static bool InWindow(Entity e, Point3d a, Point3d b, bool crossing)
        {
            var poly = new[] { new Point2d(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y)), new Point2d(Math.Max(a.X, b.X), Math.Min(a.Y, b.Y)), new Point2d(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y)), new Point2d(Math.Min(a.X, b.X), Math.Max(a.Y, b.Y)) };
            return InPolygon(e, poly, crossing);
        }

        /// <summary>Window: the entity's box lies inside the polygon. Crossing: that, or its outline (its box when it
        /// has none) meets the polygon's edges, or the polygon lies inside its box.</summary>
        private static bool InPolygon(Entity e, Point2d[] poly, bool crossing)
        {
            var bx = e.Bounds;
            if (!bx.HasValue) return false;
            var b = bx.Value;
            var corners = new[] { new Point2d(b.MinPoint.X, b.MinPoint.Y), new Point2d(b.MaxPoint.X, b.MinPoint.Y), new Point2d(b.MaxPoint.X, b.MaxPoint.Y), new Point2d(b.MinPoint.X, b.MaxPoint.Y) };
            if (corners.All(c => Inside(c, poly))) return true;
            if (!crossing) return false;
            var edges = poly.Select((p, i) => new LineSegment2d(p, poly[(i + 1) % poly.Length])).ToList();
            var outline = e.Outline(false).ToList();
            if (outline.Count == 0) outline = corners.Select((p, i) => (Curve2d)new LineSegment2d(p, corners[(i + 1) % 4])).ToList();
            if (outline.Any(c => edges.Any(g => c.IntersectWith(g) != null))) return true;
            if (outline.Any(c => Inside(c.StartPoint, poly))) return true;
            return poly.All(p => p.X >= b.MinPoint.X && p.X <= b.MaxPoint.X && p.Y >= b.MinPoint.Y && p.Y <= b.MaxPoint.Y) && e.Outline(false).Any() == false;
        }

        private static bool Inside(Point2d p, Point2d[] poly)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].Y > p.Y) != (poly[j].Y > p.Y) && p.X < (poly[j].X - poly[i].X) * (p.Y - poly[i].Y) / (poly[j].Y - poly[i].Y) + poly[i].X) inside = !inside;
            return inside;
        }

        private PromptSelectionResult Select(Func<Entity, bool> test, SelectionFilter filter) =>
            Result(Space.Where(e => test(e) && (filter == null || filter.Matches(e))).Select(e => e.ObjectId).ToArray());

        public PromptSelectionResult SelectAll() => Select(e => true, null);
        public PromptSelectionResult SelectAll(SelectionFilter filter) => Select(e => true, filter);
        public PromptSelectionResult SelectWindow(Point3d a, Point3d b) => Select(e => InWindow(e, a, b, false), null);
        public PromptSelectionResult SelectWindow(Point3d a, Point3d b, SelectionFilter filter) => Select(e => InWindow(e, a, b, false), filter);
        public PromptSelectionResult SelectCrossingWindow(Point3d a, Point3d b) => Select(e => InWindow(e, a, b, true), null);
        public PromptSelectionResult SelectCrossingWindow(Point3d a, Point3d b, SelectionFilter filter) => Select(e => InWindow(e, a, b, true), filter);
        public PromptSelectionResult SelectCrossingPolygon(Point3dCollection pts) => SelectCrossingPolygon(pts, null);
        public PromptSelectionResult SelectCrossingPolygon(Point3dCollection pts, SelectionFilter filter) => Select(e => InPolygon(e, pts.Select(Entity.P2).ToArray(), true), filter);
        public PromptSelectionResult SelectWindowPolygon(Point3dCollection pts) => SelectWindowPolygon(pts, null);
        public PromptSelectionResult SelectWindowPolygon(Point3dCollection pts, SelectionFilter filter) => Select(e => InPolygon(e, pts.Select(Entity.P2).ToArray(), false), filter);

        /// <summary>The boundary around the point, plainest form: a copy (not in the drawing, without XData) of the smallest
        /// closed polyline of the current space holding the point, its arcs taken as chords; empty when none does.</summary>
        public DBObjectCollection TraceBoundary(Point3d seedPoint, bool detectIslands)
        {
            var q = new Point2d(seedPoint.X, seedPoint.Y);
            var around = Space.OfType<Polyline>().Where(p => p.Closed && Inside(q, Enumerable.Range(0, p.NumberOfVertices).Select(p.GetPoint2dAt).ToArray()))
                .OrderBy(p => Math.Abs(p.Area)).FirstOrDefault();
            var result = new DBObjectCollection();
            if (around != null) { var copy = (Polyline)around.Clone(); copy.XData = null; result.Add(copy); }
            return result;
        }

        /// <summary>Samples one answered point and draws the jig once into TransientGraphics; a keyword typed at the
        /// jig's prompt is reported as Keyword with its text, as AutoCAD does.</summary>
        public PromptResult Drag(DrawJig jig)
        {
            var prompts = new JigPrompts(this);
            SamplerStatus s = jig.RunSampler(prompts);
            if (s == SamplerStatus.Cancel) return new PromptResult(PromptStatus.Cancel, null);
            if (prompts.Last != null && prompts.Last.Status == PromptStatus.Keyword) return new PromptResult(PromptStatus.Keyword, prompts.Last.StringResult);
            var wd = new WorldDraw();
            jig.RunWorldDraw(wd);
            TransientGraphics.AddRange(wd.Drawn);
            return new PromptResult(PromptStatus.OK, null);
        }
    }
}
