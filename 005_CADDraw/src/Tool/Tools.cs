using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using AcApplication = Autodesk.AutoCAD.ApplicationServices.Application;

namespace CADDraw.Tool
{
    /// <summary>
    /// Shared helpers of the plug-in: the working document and its database, entity creation and
    /// the small point and vector conversions the commands use.
    /// </summary>
    public static class Tools
    {
        public static Document WorkingDocument => AcApplication.DocumentManager.MdiActiveDocument;

        public static Editor WorkingEditor => WorkingDocument.Editor;

        public static Database WorkingDatabase => WorkingDocument.Database;

        /// <summary>Starts a transaction on the working database; the caller commits and disposes it.</summary>
        public static Transaction WorkingTransaction() => WorkingDatabase.TransactionManager.StartTransaction();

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
        public static Point2d hDmpZ9qw1K(this Point3d pt) => new Point2d(pt.X, pt.Y);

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
    }
}
