// Stand-in for ToCAD, the COM automation wrapper (AutoCAD ActiveX names) over a running AutoCAD
// that 003_CADTool drives. It works on the AutoCAD stand-in's active document: entities go into its
// model space and picks or prompts go to its Editor, which answers from the host's queue. A cancelled
// prompt throws, as the COM call does when the user presses Esc. Points are double[] {x, y, z}.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Application;
using Db = Autodesk.AutoCAD.DatabaseServices;
using Ed = Autodesk.AutoCAD.EditorInput;

namespace ToCAD
{
    public static class Apption
    {
        internal static Autodesk.AutoCAD.ApplicationServices.Document Doc
        {
            get
            {
                var doc = AcApp.DocumentManager.MdiActiveDocument;
                if (doc == null) throw new InvalidOperationException("AutoCAD is not running or has no open drawing.");
                return doc;
            }
        }

        /// <summary>Attaches to the running AutoCAD; throws when there is no drawing to work on.</summary>
        public static void Connect(bool visible, bool activate)
        {
            var doc = Doc;
        }

        public static bool Connect1(bool visible, bool activate)
        {
            try { Connect(visible, activate); return true; }
            catch (Exception ex) { Console.Error.WriteLine(ex.Message); return false; }
        }

        /// <summary>Minimises the AutoCAD main window so the drawing is out of the user's way.</summary>
        public static void MinWindow()
        {
            AcApp.MainWindow.WindowState = Autodesk.AutoCAD.Windows.Window.State.Minimized;
        }

        /// <summary>Runs f on one object inside its own transaction, as each COM call does.</summary>
        internal static T Use<T>(Db.ObjectId id, bool write, Func<Db.DBObject, T> f)
        {
            using (var tr = Doc.Database.TransactionManager.StartTransaction())
            {
                T r = f(tr.GetObject(id, write ? Db.OpenMode.ForWrite : Db.OpenMode.ForRead));
                tr.Commit();
                return r;
            }
        }

        internal static double[] Pt(Point3d p) { return new[] { p.X, p.Y, p.Z }; }
        internal static Point3d Pt(double[] p) { return new Point3d(p[0], p[1], p.Length > 2 ? p[2] : 0); }
    }

    public static class Document
    {
        /// <summary>Appends e to model space (it lands on the current layer) and returns its wrapper.</summary>
        private static Entity Add(Db.Entity e)
        {
            var db = Apption.Doc.Database;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                if (e is Db.DBText t) t.TextStyleId = db.Textstyle;
                var bt = (Db.BlockTable)tr.GetObject(db.BlockTableId, Db.OpenMode.ForRead);
                var ms = (Db.BlockTableRecord)tr.GetObject(bt[Db.BlockTableRecord.ModelSpace], Db.OpenMode.ForWrite);
                ms.AppendEntity(e);
                tr.AddNewlyCreatedDBObject(e, true);
                tr.Commit();
            }
            return new Entity(e.ObjectId);
        }

        public static Entity AddText(string text, double[] pt, double height)
        {
            return Add(new Db.DBText { TextString = text, Position = Apption.Pt(pt), Height = height });
        }

        public static Entity AddLine(double[] start, double[] end)
        {
            return Add(new Db.Line(Apption.Pt(start), Apption.Pt(end)));
        }

        /// <summary>xy is {x0, y0, x1, y1, ...}.</summary>
        public static Entity AddLightWeightPolyline(double[] xy)
        {
            var pl = new Db.Polyline();
            for (int i = 0; i + 1 < xy.Length; i += 2) pl.AddVertexAt(i / 2, new Point2d(xy[i], xy[i + 1]), 0, 0, 0);
            return Add(pl);
        }

        public static Entity AddCircle(double x, double y, double r)
        {
            return Add(new Db.Circle(new Point3d(x, y, 0), Vector3d.ZAxis, r));
        }

        /// <summary>Adds the style, or returns the existing one of that name.</summary>
        public static TextStyle AddTextStyle(string name)
        {
            var db = Apption.Doc.Database;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var tt = (Db.TextStyleTable)tr.GetObject(db.TextStyleTableId, Db.OpenMode.ForWrite);
                Db.ObjectId id;
                if (tt.Has(name)) id = tt[name];
                else
                {
                    var rec = new Db.TextStyleTableRecord { Name = name };
                    id = tt.Add(rec);
                    tr.AddNewlyCreatedDBObject(rec, true);
                }
                tr.Commit();
                return new TextStyle(id);
            }
        }

        /// <summary>Makes the layer current; throws when it does not exist.</summary>
        public static void ActiveLayer(string name)
        {
            var db = Apption.Doc.Database;
            db.Clayer = Apption.Use(db.LayerTableId, false, o => ((Db.LayerTable)o)[name]);
        }

        public static void ActiveTextStyle(string name)
        {
            var db = Apption.Doc.Database;
            db.Textstyle = Apption.Use(db.TextStyleTableId, false, o => ((Db.TextStyleTable)o)[name]);
        }
    }

    public static class Layers
    {
        /// <summary>Adds the layer, or returns the existing one of that name.</summary>
        public static Layer Add(string name)
        {
            var db = Apption.Doc.Database;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var lt = (Db.LayerTable)tr.GetObject(db.LayerTableId, Db.OpenMode.ForWrite);
                Db.ObjectId id;
                if (lt.Has(name)) id = lt[name];
                else
                {
                    var rec = new Db.LayerTableRecord { Name = name };
                    id = lt.Add(rec);
                    tr.AddNewlyCreatedDBObject(rec, true);
                }
                tr.Commit();
                return new Layer(id);
            }
        }
    }

    public class Layer
    {
        private readonly Db.ObjectId id;
        internal Layer(Db.ObjectId id) { this.id = id; }

        /// <summary>ACI colour index.</summary>
        public int Color
        {
            set { Apption.Use(id, true, o => ((Db.LayerTableRecord)o).Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByAci, (short)value)); }
        }
    }

    /// <summary>A font face: the shx or TrueType file name.</summary>
    public class FontType
    {
        public string Name { get; }
        public FontType(string name) { Name = name; }
    }

    public class TextStyle
    {
        private readonly Db.ObjectId id;
        internal TextStyle(Db.ObjectId id) { this.id = id; }
        private Db.TextStyleTableRecord Set(Func<Db.TextStyleTableRecord, object> f)
        {
            return Apption.Use(id, true, o => { f((Db.TextStyleTableRecord)o); return (Db.TextStyleTableRecord)o; });
        }

        public FontType Font { set { Set(r => r.FileName = value.Name); } }
        public string FontFile { set { Set(r => r.FileName = value); } }
        public string BigFontFile { set { Set(r => r.BigFontFileName = value); } }
        public double Width { set { Set(r => r.XScale = value); } }
    }

    public static class Utility
    {
        private static Ed.Editor Editor { get { return Apption.Doc.Editor; } }

        private static void Check(Ed.PromptResult r, string info)
        {
            if (r.Status != Ed.PromptStatus.OK) throw new OperationCanceledException(info + ": " + r.Status);
        }

        public static double[] GetPoint(string info)
        {
            var r = Editor.GetPoint(new Ed.PromptPointOptions(info));
            Check(r, info);
            return Apption.Pt(r.Value);
        }

        /// <summary>Picks a point with a rubber band from pt.</summary>
        public static double[] GetPoint(double[] pt, string info)
        {
            var r = Editor.GetPoint(new Ed.PromptPointOptions(info) { UseBasePoint = true, BasePoint = Apption.Pt(pt) });
            Check(r, info);
            return Apption.Pt(r.Value);
        }

        public static Entity GetEntity(string info)
        {
            var r = Editor.GetEntity(new Ed.PromptEntityOptions(info));
            Check(r, info);
            return new Entity(r.ObjectId);
        }

        public static int GetInteger(string info)
        {
            var r = Editor.GetInteger(new Ed.PromptIntegerOptions(info));
            Check(r, info);
            return r.Value;
        }

        public static string GetString(bool allowSpaces, string info)
        {
            var r = Editor.GetString(new Ed.PromptStringOptions(info) { AllowSpaces = allowSpaces });
            Check(r, info);
            return r.StringResult;
        }

        /// <summary>Angle of p1→p2 from the X axis, in [0, 2π).</summary>
        public static double AngleFromXAxis(double[] p1, double[] p2)
        {
            double a = Math.Atan2(p2[1] - p1[1], p2[0] - p1[0]);
            return a < 0 ? a + 2 * Math.PI : a;
        }
    }

    public class SelectionSet
    {
        private readonly List<Db.ObjectId> ids = new List<Db.ObjectId>();
        public int Count { get { return ids.Count; } }
        public Entity this[int i] { get { return new Entity(ids[i]); } }

        /// <summary>
        /// Lets the user select with a DXF filter (code 0: comma-separated entity names, 8: layer).
        /// A cancelled selection leaves the set empty.
        /// </summary>
        public void SelectOnScreen(short[] filterType, object[] filterData)
        {
            var tv = new Db.TypedValue[filterType.Length];
            for (int i = 0; i < tv.Length; i++) tv[i] = new Db.TypedValue(filterType[i], filterData[i]);
            var r = Apption.Doc.Editor.GetSelection(new Ed.SelectionFilter(tv));
            ids.Clear();
            if (r.Status == Ed.PromptStatus.OK) ids.AddRange(r.Value.GetObjectIds());
        }
    }

    /// <summary>One drawing object, read and changed through the drawing at each call.</summary>
    public class Entity
    {
        private readonly Db.ObjectId id;

        /// <summary>obj is an Entity or an ObjectId.</summary>
        public Entity(object obj) { id = obj is Entity e ? e.id : (Db.ObjectId)obj; }

        private T Get<T>(Func<Db.DBObject, T> f) { return Apption.Use(id, false, f); }
        private void Set(Action<Db.DBObject> f) { Apption.Use(id, true, o => { f(o); return 0; }); }

        /// <summary>The ObjectARX class name, e.g. AcDbText, AcDbLine, AcDbPolyline.</summary>
        public string ObjectName { get { return Get(o => "AcDb" + (o is Db.DBText ? "Text" : o.GetType().Name)); } }

        public string TextString
        {
            get { return Get(o => o is Db.DBText t ? t.TextString : o is Db.MText m ? m.Contents : ((Db.Dimension)o).DimensionText); }
            set { Set(o => { if (o is Db.DBText t) t.TextString = value; else ((Db.MText)o).Contents = value; }); }
        }

        public string TextOverride { get { return Get(o => ((Db.Dimension)o).DimensionText); } }
        public double Measurement() { return Get(o => ((Db.AlignedDimension)o).Measurement); }

        public double[] InsertionPoint
        {
            get { return Get(o => Apption.Pt(o is Db.DBText t ? t.Position : o is Db.MText m ? m.Location : ((Db.BlockReference)o).Position)); }
        }

        public double Height { get { return Get(o => o is Db.DBText t ? t.Height : ((Db.MText)o).TextHeight); } }

        public double Rotation
        {
            get { return Get(o => o is Db.DBText t ? t.Rotation : o is Db.MText m ? m.Rotation : ((Db.BlockReference)o).Rotation); }
            set { Set(o => { if (o is Db.DBText t) t.Rotation = value; else if (o is Db.MText m) m.Rotation = value; else ((Db.BlockReference)o).Rotation = value; }); }
        }

        /// <summary>Sets the text style by name; throws when the drawing has no such style.</summary>
        public string StyleName
        {
            set
            {
                var sid = Apption.Use(Apption.Doc.Database.TextStyleTableId, false, o => ((Db.TextStyleTable)o)[value]);
                Set(o => ((Db.DBText)o).TextStyleId = sid);
            }
        }

        /// <summary>ACI colour index.</summary>
        public int Color
        {
            set { Set(o => ((Db.Entity)o).ColorIndex = (short)value); }
        }

        public string Layer
        {
            get { return Get(o => ((Db.Entity)o).Layer); }
            set { Set(o => ((Db.Entity)o).Layer = value); }
        }

        public double[] StartPoint { get { return Get(o => Apption.Pt(((Db.Curve)o).StartPoint)); } }
        public double[] EndPoint { get { return Get(o => Apption.Pt(((Db.Curve)o).EndPoint)); } }

        public double Length { get { return Get(o => o is Db.Line l ? l.Length : ((Db.Polyline)o).Length); } }
        public double ArcLength { get { return Get(o => ((Db.Arc)o).Length); } }

        /// <summary>Polyline vertices as {x0, y0, x1, y1, ...}.</summary>
        public double[] Coordinates
        {
            get
            {
                return Get(o =>
                {
                    var pl = (Db.Polyline)o;
                    var c = new double[pl.NumberOfVertices * 2];
                    for (int i = 0; i < pl.NumberOfVertices; i++)
                    {
                        var p = pl.GetPoint2dAt(i);
                        c[i * 2] = p.X; c[i * 2 + 1] = p.Y;
                    }
                    return c;
                });
            }
        }

        public double[] get_Coordinate(int i)
        {
            var c = Coordinates;
            return new[] { c[i * 2], c[i * 2 + 1] };
        }

        /// <summary>Area enclosed by the polyline's vertices (as if closed, straight segments).</summary>
        public double Area
        {
            get
            {
                var c = Coordinates;
                double s = 0;
                for (int i = 0; i < c.Length; i += 2)
                {
                    int j = (i + 2) % c.Length;
                    s += c[i] * c[j + 1] - c[j] * c[i + 1];
                }
                return Math.Abs(s) / 2;
            }
        }

        public bool Closed { get { return Get(o => ((Db.Polyline)o).Closed); } }

        public double ConstantWidth { set { Set(o => ((Db.Polyline)o).ConstantWidth = value); } }

        public void Rotate(double[] basePoint, double angle)
        {
            Set(o => ((Db.Entity)o).TransformBy(Matrix3d.Rotation(angle, Vector3d.ZAxis, Apption.Pt(basePoint))));
        }

        public void Delete() { Set(o => o.Erase()); }
    }
}
