using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;
using AcApplication = Autodesk.AutoCAD.ApplicationServices.Application;

namespace CADDraw.Tool
{
    /// <summary>
    /// Shared helpers of the plug-in: the working document and its database, entity creation and
    /// the small point and vector conversions the commands use.
    /// </summary>
    public static partial class Tools
    {
        public static Document WorkingDocument => AcApplication.DocumentManager.MdiActiveDocument;

        public static Editor WorkingEditor => WorkingDocument.Editor;

        public static Database WorkingDatabase => WorkingDocument.Database;

        /// <summary>Starts a transaction on the working database; the caller commits and disposes it.</summary>
        public static Transaction WorkingTransaction() => WorkingDatabase.TransactionManager.StartTransaction();

        /// <summary>
        /// A selection filter on the entity types named (DXF 0: names separated by commas, wildcards allowed); a text
        /// starting with "&lt;" is the operator-group form (GroupFilter).
        /// </summary>
        public static SelectionFilter SelFilter(string types) => types.StartsWith("<") ? GroupFilter(types) : new SelectionFilter(new[] { new TypedValue((int)DxfCode.Start, types) });

        /// <summary>
        /// Appends the entity to model space on the given layer (created when it does not exist yet)
        /// and returns its id.
        /// </summary>
        public static ObjectId AddEntity(Transaction trans, Entity ent, string layer)
        {
            Database db = WorkingDatabase;
            LayerTable lt = (LayerTable)trans.GetObject(db.LayerTableId, OpenMode.ForRead);
            if (!lt.Has(layer))
            {
                LayerTableRecord ltr = new LayerTableRecord();
                ltr.Name = layer;
                lt.UpgradeOpen();
                lt.Add(ltr);
                trans.AddNewlyCreatedDBObject(ltr, true);
            }
            ent.Layer = layer;
            BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
            BlockTableRecord ms = (BlockTableRecord)trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
            ObjectId id = ms.AppendEntity(ent);
            trans.AddNewlyCreatedDBObject(ent, true);
            return id;
        }

        /// <summary>
        /// Shows a prompt or notice on the command line (BoBao: "announce").
        /// </summary>
        public static void BoBao(string message)
        {
            Editor ed = WorkingDocument?.Editor;
            if (ed != null)
            {
                ed.WriteMessage(message.StartsWith("\n") ? message : "\n" + message);
            }
        }

        /// <summary>
        /// Asks for the two ends of a layout range (the second with a rubber band from the first).
        /// A cancelled pick gives a zero-length segment, which the callers treat as "no range".
        /// </summary>
        public static LineSegment2d GetBJFW_point(string firstPrompt, string nextPrompt = null)
        {
            Editor ed = WorkingEditor;
            PromptPointResult r1 = ed.GetPoint(new PromptPointOptions(firstPrompt));
            if (r1.Status != PromptStatus.OK)
            {
                return new LineSegment2d(Point2d.Origin, Point2d.Origin);
            }
            PromptPointOptions o2 = new PromptPointOptions(nextPrompt ?? firstPrompt);
            o2.UseBasePoint = true;
            o2.BasePoint = r1.Value;
            PromptPointResult r2 = ed.GetPoint(o2);
            if (r2.Status != PromptStatus.OK)
            {
                return new LineSegment2d(Point2d.Origin, Point2d.Origin);
            }
            return new LineSegment2d(TransPoint3dTo2d(r1.Value), TransPoint3dTo2d(r2.Value));
        }

        public static Point3d TransPoint2dTo3d(Point2d pt) => new Point3d(pt.X, pt.Y, 0);

        public static Point2d TransPoint3dTo2d(Point3d pt) => new Point2d(pt.X, pt.Y);

        /// <summary>The point in the plan, Z dropped.</summary>
        public static Point2d ToPlanPoint(this Point3d pt) => new Point2d(pt.X, pt.Y);

        public static Point2d To2D(this Point3d pt) => new Point2d(pt.X, pt.Y);

        public static Point3d Point3d(this Point2d pt) => new Point3d(pt.X, pt.Y, 0);

        public static Point3d MidPoint(Point3d p1, Point3d p2) => new Point3d((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2, (p1.Z + p2.Z) / 2);

        /// <summary>
        /// Midpoint of the arc from p1 to p2 with the given polyline bulge (tan of a quarter of the
        /// included angle; positive = counter-clockwise). Bulge 0 gives the chord midpoint.
        /// </summary>
        public static Point3d MidArcPoint(Point3d p1, Point3d p2, double bulge)
        {
            Point3d mid = MidPoint(p1, p2);
            Vector3d chord = p2 - p1;
            if (bulge == 0 || chord.Length == 0)
            {
                return mid;
            }
            // The sagitta is bulge times half the chord; a counter-clockwise arc lies to the right
            // of the chord direction.
            Vector3d right = new Vector3d(chord.Y, -chord.X, 0).GetNormal();
            return mid + right * (bulge * chord.Length / 2);
        }

        /// <summary>Centre of the extents.</summary>
        public static Point3d Centre(Extents3d ext) => MidPoint(ext.MinPoint, ext.MaxPoint);

        /// <summary>The narrower side of the extents in plan.</summary>
        public static double ShortSide(Extents3d ext) => Math.Min(ext.MaxPoint.X - ext.MinPoint.X, ext.MaxPoint.Y - ext.MinPoint.Y);

        /// <summary>Rounds up to a multiple of step (to a whole number when step is 0 or less).</summary>
        public static int ceiling(double value, int step) =>
            step <= 0 ? (int)Math.Ceiling(value) : (int)Math.Ceiling(value / step) * step;

        /// <summary>Evaluates an arithmetic expression of the settings ("35*8", "(1500+3000)/2").</summary>
        public static double CalcByJs(this string expression) =>
            Convert.ToDouble(new System.Data.DataTable().Compute(expression, ""), System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>The world XY plane, for Convert2d.</summary>
        public static Plane Eplane() => new Plane(Autodesk.AutoCAD.Geometry.Point3d.Origin, Vector3d.ZAxis);

        public static Vector3d ToVector3d(Vector2d v) => new Vector3d(v.X, v.Y, 0);

        public static Point3d ToPoint3d(Point2d p) => new Point3d(p.X, p.Y, 0);

        /// <summary>
        /// The three label styles (number, spec, length) from a height text: "300,200,100" or one
        /// height for all; any other text (a style key) takes the heights of EMenu's 字高. Fonts are
        /// EMenu's, width factor 0.7.
        /// </summary>
        public static TextStyle[] ZiGao(string zg)
        {
            var menu = CADDraw.Attributes.EMenu.Current.ZG;
            var hs = System.Text.RegularExpressions.Regex.IsMatch(zg ?? "", @"^\d+(\.\d+)?(,\d+(\.\d+)?)*$") ? zg.Split(',') : menu.ZG.Split(',');
            var styles = new TextStyle[3];
            for (int i = 0; i < 3; i++)
            {
                styles[i] = new TextStyle
                {
                    TextSize = double.Parse(hs[Math.Min(i, hs.Length - 1)], System.Globalization.CultureInfo.InvariantCulture),
                    XScale = 0.7,
                    FileName = menu.FileName + ".shx",
                    BigFontFileName = menu.BigFontFileName + ".shx",
                };
            }
            return styles;
        }

        /// <summary>Centre of the polyline arc from (x1,y1) to (x2,y2) with the given bulge.</summary>
        public static Point3d GetArcCenter(double x1, double y1, double x2, double y2, double bulge)
        {
            var p1 = new Point2d(x1, y1);
            var chord = new Point2d(x2, y2) - p1;
            // The centre lies on the chord's perpendicular bisector, (1/b - b)/4 chord lengths off it
            // to the left for a counter-clockwise (positive) bulge.
            var off = (1 / bulge - bulge) / 4;
            return new Point3d(x1 + chord.X / 2 - chord.Y * off, y1 + chord.Y / 2 + chord.X * off, 0);
        }

        /// <summary>Length of the polyline arc from p1 to p2 with the given bulge, rounded.</summary>
        public static int getArcLength(Point3d p1, Point3d p2, double bulge)
        {
            double c = p1.DistanceTo(p2);
            if (bulge == 0)
                return (int)Math.Round(c);
            double angle = 4 * Math.Atan(Math.Abs(bulge));
            return (int)Math.Round(angle * c / 2 / Math.Sin(angle / 2));
        }

        /// <summary>
        /// 弯曲调整值: what a bend of the given angle (degrees) takes off the bar's measured length, in
        /// bar diameters: 30° 0.35, 45° 0.5, 60° 0.85, 90° 2, 135° 2.5, straight lines between.
        /// </summary>
        public static double GetKoujian(double angle)
        {
            double[] a = { 0, 30, 45, 60, 90, 135, 180 }, k = { 0, 0.35, 0.5, 0.85, 2, 2.5, 2.5 };
            angle = Math.Min(Math.Abs(angle), 180);
            int i = 1;
            while (angle > a[i]) i++;
            return k[i - 1] + (k[i] - k[i - 1]) * (angle - a[i - 1]) / (a[i] - a[i - 1]);
        }

        /// <summary>
        /// The CAD glyph of a bar grade letter (A %%130, B %%131 ... F %%135, the common CAD grade
        /// codes, as 009's JB); other text is returned as it is.
        /// </summary>
        public static string ToSymbol(string grade) =>
            grade != null && grade.Length == 1 && grade[0] >= 'A' && grade[0] <= 'F' ? "%%13" + (grade[0] - 'A') : grade;

        /// <summary>
        /// Number of bars laid at the spacing over a run of the given length, the first and last
        /// bar the start distance (起步距) in from the ends: ceil((length - 2·start) / spacing) + 1;
        /// 0 for no spacing or a run shorter than the two start distances.
        /// </summary>
        public static int GetQuantity(double length, int spacing, int start)
        {
            double span = length - 2 * start;
            if (spacing <= 0 || span < 0)
                return 0;
            return (int)Math.Ceiling(span / spacing - 1e-9) + 1;
        }

        /// <summary>GetQuantity with the start distance as the 起步距 setting: a number or a formula of the spacing S ("S/2").</summary>
        public static int GetQuantity(double length, int spacing, string start) =>
            GetQuantity(length, spacing, string.IsNullOrEmpty(start) ? 0 : (int)start.Replace("S", spacing.ToString()).CalcByJs());

        /// <summary>
        /// The point of segment a–b nearest to p and its distance from p. The callers' int (5, 701)
        /// shows no use from them and is not read.
        /// </summary>
        public static (Point3d, double) GetFootAndDistance(Point3d p, Point3d a, Point3d b, int key)
        {
            Vector3d ab = b - a;
            double t = ab.Length == 0 ? 0 : Math.Max(0, Math.Min(1, (p - a).DotProduct(ab) / ab.DotProduct(ab)));
            Point3d foot = a + ab * t;
            return (foot, p.DistanceTo(foot));
        }

        /// <summary>The overrules started by StartOverRule, with the entity class each one was added for.</summary>
        private static readonly System.Collections.Generic.List<(RXClass cls, Overrule rule)> startedRules = new System.Collections.Generic.List<(RXClass, Overrule)>();

        /// <summary>
        /// Adds the overrule for the entity type, limited to entities carrying XData of appName, and
        /// switches overruling on.
        /// </summary>
        public static void StartOverRule(Type entityType, Overrule rule, string appName)
        {
            RXClass cls = RXObject.GetClass(entityType);
            Overrule.AddOverrule(cls, rule, false);
            rule.SetXDataFilter(appName);
            startedRules.Add((cls, rule));
            Overrule.Overruling = true;
        }

        /// <summary>Removes every overrule StartOverRule added.</summary>
        public static void EndOverRule()
        {
            foreach (var (cls, rule) in startedRules) Overrule.RemoveOverrule(cls, rule);
            startedRules.Clear();
        }

        /// <summary>Run when the plug-in is unloaded: its overrules are taken off the drawing display.</summary>
        public static void OnUnload() => EndOverRule();
    }
}
