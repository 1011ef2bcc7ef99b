/*
 * Static helpers work on whichever AutoCAD drawing is active at the moment of each call, because
 * Document, Editor and Database read MdiActiveDocument again on every access. Write helpers take a
 * Transaction from Transaction() and append entities to model space; the caller disposes it and
 * decides whether to commit. Prompt helpers wrap Editor input calls, and some return null on
 * cancel instead of a result. Table helpers create a text style or a layer only when it is
 * missing. ManagedSystemVariable saves a system variable on construction and writes it back on
 * Dispose, for use in a using block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Bounds2;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Plus
{
    /// <summary>
    /// Most members are extension methods on Transaction or thin wrappers around Application and
    /// Editor calls.
    /// </summary>
    public static class Desk
    {
        public static Document Document
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return Application.DocumentManager.MdiActiveDocument; }
        }

        public static Editor Editor
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return Application.DocumentManager.MdiActiveDocument.Editor; }
        }

        public static Database Database
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return Application.DocumentManager.MdiActiveDocument.Database; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Transaction Transaction()
        {
            // The caller owns the returned transaction and must dispose it; if it is disposed
            // without Commit, its changes are rolled back.
            return Database.TransactionManager.StartTransaction();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void AddEntity(this Transaction t, Entity e)
        {
            // AppendEntity puts the entity into model space and gives it an ObjectId;
            // AddNewlyCreatedDBObject then hands it to the transaction, so it is closed on commit
            // or undone on abort.
            t.GetModelSpace().AppendEntity(e);
            t.AddNewlyCreatedDBObject(e, true);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void AddEntity(this Transaction t, IList<Entity> es)
        {
            // Model space is opened for write once and reused for every entity; an empty list
            // still opens it but adds nothing.
            var ms = t.GetModelSpace();
            foreach (Entity e in es)
            {
                ms.AppendEntity(e);
                t.AddNewlyCreatedDBObject(e, true);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DocumentLock LockDocument()
        {
            // The returned lock is held until the caller disposes it, and it is needed to change
            // the drawing from outside a command's own context.
            return Application.DocumentManager.MdiActiveDocument.LockDocument();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static BlockTable GetBlockTable(this Transaction t, bool write = true)
        {
            return t.GetObject(Database.BlockTableId, write ? OpenMode.ForWrite : OpenMode.ForRead) as BlockTable;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static BlockTableRecord GetModelSpace(this Transaction t, bool write = true)
        {
            // The block table is only used for a lookup, so it is opened for read, while model
            // space follows the write flag, which defaults to write as AppendEntity needs.
            var acBlkTbl = GetBlockTable(t, false);
            var acBlkTblRec = t.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], write ? OpenMode.ForWrite : OpenMode.ForRead) as BlockTableRecord;
            return acBlkTblRec;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ObjectId AddEntityGetId(this Transaction t, Entity e)
        {
            // Same steps as AddEntity, but returns the ObjectId that AppendEntity assigned.
            var acBlkTblRec = GetModelSpace(t);
            var id = acBlkTblRec.AppendEntity(e);
            t.AddNewlyCreatedDBObject(e, true);
            return id;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static PromptEntityResult PickEntity(string message, params Type[] types)
        {
            var peo = new PromptEntityOptions(message);
            // AutoCAD requires a reject message to be set before AddAllowedClass is called, so an
            // empty one is set first.
            peo.SetRejectMessage("");
            for (int i = 0; i <= types.Length - 1; i++)
            {
                // Passing true makes each type an exact match, so subclasses are not accepted;
                // with no types at all, any entity can be picked.
                peo.AddAllowedClass(types[i], true);
            }

            var peng = Editor.GetEntity(peo);
            // A cancelled or otherwise failed pick gives null, so callers test for null rather
            // than Status.
            if (peng.Status != PromptStatus.OK) return null;
            return peng;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IsID(this TypedValue[] bf, int i)
        {
            // Only the second TypedValue is compared, converted to int; for {(1001,"APP"), (1070,
            // 5)} and i = 5 the result is true, and arrays shorter than two give false.
            if (bf == null || bf.Length < 2) return false;
            var id = Convert.ToInt32(bf[1].Value);
            return id == i;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void GetFocus()
        {
            UserPrompts.SendMessage(Document.Window.Handle, 0x0007, IntPtr.Zero, IntPtr.Zero);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SelectionSet RegionSelection(TypedValue[] tvs, Point2d pt1, Point2d pt2)
        {
            SelectionSet ss = null;
            // ClampViewToRect runs before the crossing-window selection, and its result is passed
            // to ApplyViewBounds once the selection is done.
            var k = View.ClampViewToRect(pt1, pt2);
            var s = Editor.SelectCrossingWindow(Extend.ToPoint3d(pt1), Extend.ToPoint3d(pt2), new SelectionFilter(tvs));
            // Anything other than OK, such as an empty selection, leaves ss null.
            if (s.Status == PromptStatus.OK) ss = s.Value;
            View.ApplyViewBounds(k);
            return ss;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static BoundingBox2d? PickPolylinePoints(string message)
        {
            // GetWindowVisibleBoundary is looked up by reflection; if the Editor type lacks it,
            // the method returns null before prompting.
            var getWindowVisibleBoundaryMethod = typeof(Autodesk.AutoCAD.EditorInput.Editor).GetMethod("GetWindowVisibleBoundary");
            if (getWindowVisibleBoundaryMethod == null) return null;
            // A cancelled point prompt also returns null, so null means no result, while Empty
            // below means nothing was found.
            var pt = UserPrompts.GetPoint(message); if (!pt.HasValue) return null;
            // The picked point and true are passed to the boundary method, and its result is
            // treated as a DBObjectCollection.
            var crossingWindowVisibleBoundaryDBObjectCollection = getWindowVisibleBoundaryMethod.Invoke(Editor, new object[] { Extend.ToPoint3d(pt.Value), true }) as DBObjectCollection;
            if (crossingWindowVisibleBoundaryDBObjectCollection == null || crossingWindowVisibleBoundaryDBObjectCollection.Count == 0) return new BoundingBox2d?(BoundingBox2d.Empty);
            BoundingBox2d em = BoundingBox2d.Empty;
            foreach (var dBObject in crossingWindowVisibleBoundaryDBObjectCollection)
            {
                var ddd = dBObject as DBObject;
                // Only Polyline objects add to the box; each of their vertices is passed to
                // Include, and any other boundary object is ignored.
                if (ddd is Polyline)
                {
                    var polyline = (Polyline)ddd;
                    int numberOfVertices = polyline.NumberOfVertices;
                    for (int i = 0; i < numberOfVertices; i = i + 1)
                    {
                        em.Include(polyline.GetPoint2dAt(i));
                    }
                }
            }
            return new BoundingBox2d?(em);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ObjectId GetTextStyle()
        {
            using (var tr = Transaction())
            {
                // ObjectId.GetObject runs in the top transaction, which is tr here, and the table
                // is opened for write even when the style already exists.
                TextStyleTable textStyleTable = Database.TextStyleTableId.GetObject(OpenMode.ForWrite) as TextStyleTable;
                // The style is created only on the first call; later calls return the id of the
                // existing record.
                if (!textStyleTable.Has("CHANZ"))
                {
                    TextStyleTableRecord textStyleTableRecord = new TextStyleTableRecord();
                    textStyleTableRecord.Name = "CHANZ";
                    // Height 200, width factor 0.7, with an SHX font and a big font file for the
                    // style.
                    textStyleTableRecord.TextSize = 200.0;
                    textStyleTableRecord.FileName = "hztxt.shx";
                    textStyleTableRecord.BigFontFileName = "gbcbig.shx";
                    textStyleTableRecord.XScale = 0.7;
                    ObjectId id = textStyleTable.Add(textStyleTableRecord);
                    // Registering through the database's TransactionManager puts the record into
                    // tr, since tr is the top transaction.
                    Database.TransactionManager.AddNewlyCreatedDBObject(textStyleTableRecord, true);
                    textStyleTable.DowngradeOpen();
                    // Commit happens only on the create path; on the other path tr is disposed
                    // without commit, which rolls back nothing because nothing was changed.
                    tr.Commit();
                    return id;
                }

                return textStyleTable["CHANZ"];
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void AddLayer(string n)
        {
            // The document is locked for the length of the change, so the method can be called
            // outside a command.
            using (var k = Application.DocumentManager.MdiActiveDocument.LockDocument())
            using (var t = Transaction())
            {
                t.GetBlockTable(false);
                // The layer table is opened for read and upgraded to write only when the name is
                // missing, so an existing layer leaves the drawing unchanged.
                var lt = t.GetObject(Database.LayerTableId, OpenMode.ForRead) as LayerTable;
                if (!lt.Has(n))
                {
                    lt.UpgradeOpen();
                    var ltr = new LayerTableRecord();
                    ltr.Name = n;
                    lt.Add(ltr);
                    t.AddNewlyCreatedDBObject(ltr, true);
                    lt.DowngradeOpen();
                    // Commit is reached only after a new layer is added; otherwise the transaction
                    // is disposed unchanged.
                    t.Commit();
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void PickSelectionEntity(TypedValue[] filter, Func<Entity, Point2d, Point2d, bool> add)
        {
            var peo = new PromptEntityOptions("");
            peo.SetRejectMessage("");
            Editor.GetEntity(peo);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static PromptPointResult GetPoint(string message, Point3d? basePoint = default(Point3d?))
        {
            var o = new PromptPointOptions(message);
            // A base point, when given, draws a rubber-band line from that point while the user
            // picks.
            o.UseBasePoint = basePoint.HasValue;
            if (o.UseBasePoint)
            {
                o.BasePoint = basePoint.Value;
            }
            // Arbitrary input is allowed, so callers must check Status, as results other than OK
            // are returned unchanged.
            o.AllowArbitraryInput = true;
            return Editor.GetPoint(o);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static PromptDoubleResult GetDouble(string message)
        {
            PromptDoubleOptions promptDoubleOptions = new PromptDoubleOptions(message);
            promptDoubleOptions.AllowArbitraryInput = true;
            var result = Editor.GetDouble(promptDoubleOptions);
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static PromptResult GetText(string message, string defaultValue)
        {
            PromptStringOptions o = new PromptStringOptions(message);
            // With spaces allowed, only Enter ends the input, and pressing Enter on an empty line
            // gives defaultValue.
            o.AllowSpaces = true;
            o.DefaultValue = defaultValue;
            var r = Editor.GetString(o);
            return r;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Point3d Centre(this Extents3d b)
        {
            // Each axis is averaged as half the maximum plus half the minimum; min (0,2,0) and max
            // (10,6,4) give (5,4,2).
            return new Point3d((b.MaxPoint.X * 0.5f) + (b.MinPoint.X * 0.5f), (b.MaxPoint.Y * 0.5f) + (b.MinPoint.Y * 0.5f), (b.MaxPoint.Z * 0.5f) + (b.MinPoint.Z * 0.5f));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static object GetSystemVariable(string name)
        {
            return Application.GetSystemVariable(name);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetSystemVariable(string name, object value)
        {
            Application.SetSystemVariable(name, value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string[] GetLayoutNames()
        {
            string[] result = null;
            using (var tr = Document.TransactionManager.StartTransaction())
            {
                string currentLayout;
                // The model space layout's name is read from the database rather than assumed, and
                // is left out of the result.
                BlockTableRecord modelSpaceBlock = (BlockTableRecord)SymbolUtilityServices.GetBlockModelSpaceId(Database).GetObject(OpenMode.ForRead);
                Layout modelSpaceLayout = (Layout)modelSpaceBlock.LayoutId.GetObject(OpenMode.ForRead);
                currentLayout = modelSpaceLayout.LayoutName;

                IDictionary layouts = (IDictionary)Database.LayoutDictionaryId.GetObject(OpenMode.ForRead);
                // Keys of the layout dictionary other than the model space layout; keys {Model,
                // Layout1, Layout2} give {Layout1, Layout2}.
                result = layouts.Keys.Cast<string>().Where(name => name != currentLayout).ToArray();
            }
            return result;
        }
    }

    // Managed system variable wrapper
    // used to override a value of a system variable for the scope
    public class ManagedSystemVariable : IDisposable
    {
        readonly string _name;
        /// <summary>
        /// Holds the value read at construction, and is cleared on the first Dispose so that later
        /// calls write nothing.
        /// </summary>
        object _prev;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ManagedSystemVariable(string name, object value) : this(name)
        {
            Application.SetSystemVariable(name, value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ManagedSystemVariable(string name)
        {
            // Blank names are rejected before any system variable is read.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("name cannot be null or empty");
            }
            _name = name;
            _prev = Application.GetSystemVariable(name);
        }
        #region IDisposable Members

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // If the saved value was null, Dispose leaves the variable as it is.
            if (_prev != null)
            {
                object temp = _prev;
                _prev = null;
                Application.SetSystemVariable(_name, temp);
            }
        }
        #endregion
    }
}
