// Stand-in for AutoCAD's Autodesk.AutoCAD.DatabaseServices core (acdbmgd): an in-memory drawing database with
// object ids, handles, transactions that commit or abort, XData and result buffers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Exception = Autodesk.AutoCAD.Runtime.Exception;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead = 0, ForWrite = 1, ForNotify = 2 }
    public enum DuplicateRecordCloning { NotApplicable = 0, Ignore = 1, Replace = 2, MangleName = 3 }
    public enum DwgVersion { Current = 33, AC1027 = 33, AC1024 = 31, AC1021 = 27 }

    public enum DxfCode
    {
        Operator = -4, Start = 0, Text = 1, XRefPath = 1, BlockName = 2, LayerName = 8, ColorName = 430, Color = 62,
        ExtendedDataAsciiString = 1000, ExtendedDataRegAppName = 1001, ExtendedDataControlString = 1002,
        ExtendedDataLayerName = 1003, ExtendedDataBinaryChunk = 1004, ExtendedDataHandle = 1005,
        ExtendedDataXCoordinate = 1010, ExtendedDataWorldXCoordinate = 1011, ExtendedDataReal = 1040,
        ExtendedDataDist = 1041, ExtendedDataScale = 1042, ExtendedDataInteger16 = 1070, ExtendedDataInteger32 = 1071,
    }

    public struct Handle
    {
        public Handle(long value) { Value = value; }
        public long Value { get; }
        public override string ToString() => Value.ToString("X");
    }

    /// <summary>Refers to an object of an in-memory database; default is the null id.</summary>
    public struct ObjectId : IComparable<ObjectId>
    {
        internal ObjectId(DBObject o) { Target = o; }
        internal readonly DBObject Target;
        public static ObjectId Null => default(ObjectId);
        public bool IsNull => Target == null;
        public bool IsValid => Target != null && Target.Database != null;
        public bool IsErased => Target != null && Target.IsErased;
        public Handle Handle => Target == null ? new Handle(0) : Target.Handle;
        public Database Database => Target?.Database;
        /// <summary>The DXF name of the object's class, e.g. LINE.</summary>
        public string ObjectClassDxfName => Target?.DxfName;
        /// <summary>Opens through the database's top transaction, or directly when there is none.</summary>
        public DBObject GetObject(OpenMode mode) => GetObject(mode, false);
        public DBObject GetObject(OpenMode mode, bool openErased)
        {
            Transaction t = Target?.Database?.TransactionManager.TopTransaction;
            // Without a top transaction this stub returns the object directly, whereas AutoCAD's
            // ObjectId.GetObject throws eNoActiveTransactions.
            return t != null ? t.GetObject(this, mode, openErased) : Transaction.Check(this, openErased);
        }
        public static bool operator ==(ObjectId a, ObjectId b) => ReferenceEquals(a.Target, b.Target);
        public static bool operator !=(ObjectId a, ObjectId b) => !ReferenceEquals(a.Target, b.Target);
        public override bool Equals(object o) => o is ObjectId id && id == this;
        public override int GetHashCode() => Target == null ? 0 : Target.GetHashCode();
        public int CompareTo(ObjectId o) => Handle.Value.CompareTo(o.Handle.Value);
        public override string ToString() => "(" + Handle + ")";
    }

    public struct TypedValue
    {
        public TypedValue(int typeCode, object value) { TypeCode = (short)typeCode; Value = value; }
        public TypedValue(int typeCode) : this(typeCode, null) { }
        public short TypeCode { get; }
        public object Value { get; }
        public override string ToString() => "(" + TypeCode + "," + Value + ")";
    }

    public sealed class ResultBuffer : DisposableWrapper, IEnumerable<TypedValue>
    {
        private readonly List<TypedValue> items = new List<TypedValue>();
        public ResultBuffer() { }
        public ResultBuffer(params TypedValue[] values) { items.AddRange(values); }
        public void Add(TypedValue v) => items.Add(v);
        public void Add(object v) => items.Add((TypedValue)v);
        public TypedValue[] AsArray() => items.ToArray();
        public IEnumerator<TypedValue> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public class DBObjectCollection : DisposableWrapper, IEnumerable<DBObject>
    {
        private readonly List<DBObject> items = new List<DBObject>();
        public int Count => items.Count;
        public DBObject this[int i] => items[i];
        public int Add(DBObject o) { items.Add(o); return items.Count - 1; }
        public void Remove(DBObject o) => items.Remove(o);
        public bool Contains(DBObject o) => items.Contains(o);
        public IEnumerator<DBObject> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public class ObjectIdCollection : List<ObjectId>
    {
        public ObjectIdCollection() { }
        public ObjectIdCollection(ObjectId[] ids) : base(ids) { }
    }

    public class IdMapping : DisposableWrapper
    {
        internal readonly Dictionary<ObjectId, ObjectId> Map = new Dictionary<ObjectId, ObjectId>();
        public Database DestinationDatabase { get; set; }
    }

    /// <summary>Base of everything stored in a database. State is kept in plain fields so that a transaction can
    /// snapshot and restore it.</summary>
    public abstract class DBObject : Autodesk.AutoCAD.GraphicsInterface.Drawable
    {
        internal Database db;
        internal ObjectId owner;
        internal long handle;
        private bool erased;
        private List<TypedValue> xdata = new List<TypedValue>();
        internal bool writeEnabled;

        public Database Database => db;
        public ObjectId ObjectId => db == null ? ObjectId.Null : new ObjectId(this);
        public ObjectId Id => ObjectId;
        public ObjectId OwnerId => owner;
        public Handle Handle => new Handle(handle);
        public bool IsErased => erased;
        public bool IsNewObject => db == null;
        public bool IsWriteEnabled => writeEnabled;
        /// <summary>The DXF class name used by selection filters and listings.</summary>
        internal virtual string DxfName => GetType().Name.ToUpperInvariant();

        public void Erase() => Erase(true);
        /// <summary>
        /// Erasing here needs no write-open and never throws, whereas AutoCAD throws
        /// eNotOpenForWrite for an object opened only for read.
        /// </summary>
        public void Erase(bool erasing) { erased = erasing; }
        public void UpgradeOpen() { writeEnabled = true; }
        public void DowngradeOpen() { writeEnabled = false; }

        /// <summary>All XData sections (each starting with its 1001 app name), or null when there is none.</summary>
        public ResultBuffer XData
        {
            get => xdata.Count == 0 ? null : new ResultBuffer(xdata.ToArray());
            // The setter never checks writeEnabled, whereas AutoCAD throws eNotOpenForWrite when
            // XData is set on an object opened for read.
            set
            {
                // Each application named in the buffer replaces its own section; a name alone removes it.
                foreach (var section in Sections(value == null ? new TypedValue[0] : value.AsArray()))
                {
                    string app = (string)section[0].Value;
                    db?.RegisterApp(app);
                    var rest = Sections(xdata.ToArray()).Where(s => (string)s[0].Value != app).SelectMany(s => s).ToList();
                    if (section.Count > 1) rest.AddRange(section.Select(Stored));
                    xdata = rest;
                }
            }
        }

        public ResultBuffer GetXDataForApplication(string app)
        {
            var s = Sections(xdata.ToArray()).FirstOrDefault(x => string.Equals((string)x[0].Value, app, StringComparison.OrdinalIgnoreCase));
            return s == null ? null : new ResultBuffer(s.ToArray());
        }

        /// <summary>The value as the drawing keeps it: 1070 a short, 1071 an int, 1040–1042 a double (as AutoCAD converts on storing).</summary>
        private static TypedValue Stored(TypedValue tv)
        {
            switch (tv.TypeCode)
            {
                case 1070: return new TypedValue(1070, Convert.ToInt16(tv.Value));
                case 1071: return new TypedValue(1071, Convert.ToInt32(tv.Value));
                case 1040: case 1041: case 1042: return new TypedValue(tv.TypeCode, Convert.ToDouble(tv.Value));
                default: return tv;
            }
        }

        private static IEnumerable<List<TypedValue>> Sections(TypedValue[] tvs)
        {
            List<TypedValue> cur = null;
            foreach (var tv in tvs)
            {
                if (tv.TypeCode == (short)DxfCode.ExtendedDataRegAppName) { if (cur != null) yield return cur; cur = new List<TypedValue>(); }
                if (cur == null) throw new Exception(ErrorStatus.InvalidInput);
                cur.Add(tv);
            }
            if (cur != null) yield return cur;
        }

        /// <summary>A copy of this object's state, detached from any database (as AutoCAD's Clone).</summary>
        public override object Clone()
        {
            var c = (DBObject)Snapshot();
            c.db = null; c.owner = ObjectId.Null; c.handle = 0; c.erased = false;
            return c;
        }

        internal DBObject Snapshot()
        {
            var c = (DBObject)MemberwiseClone();
            foreach (FieldInfo f in Fields(GetType()))
                if (f.GetValue(c) is IList l && f.FieldType.IsGenericType) f.SetValue(c, Activator.CreateInstance(f.FieldType, l));
            return c;
        }

        internal void Restore(DBObject snap)
        {
            foreach (FieldInfo f in Fields(GetType())) f.SetValue(this, f.GetValue(snap));
        }

        private static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) yield return f;
        }
    }

    /// <summary>Objects opened in a transaction are snapshotted; Abort (or Dispose without Commit) restores them and
    /// drops the objects it created.</summary>
    public class Transaction : DisposableWrapper
    {
        private readonly TransactionManager tm;
        internal readonly Dictionary<DBObject, DBObject> Snapshots = new Dictionary<DBObject, DBObject>();
        internal readonly List<DBObject> Created = new List<DBObject>();
        private bool done;
        internal Transaction(TransactionManager tm) { this.tm = tm; }
        public TransactionManager TransactionManager => tm;

        internal static DBObject Check(ObjectId id, bool openErased)
        {
            if (id.IsNull) throw new Exception(ErrorStatus.NullObjectId);
            if (id.IsErased && !openErased) throw new Exception(ErrorStatus.WasErased);
            return id.Target;
        }

        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false);
        /// <summary>
        /// forceOpenOnLockedLayer is ignored and no open here checks layer locking, whereas AutoCAD
        /// throws eOnLockedLayer for a ForWrite open of an entity on a locked layer unless it is
        /// true.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer) => GetObject(id, mode, openErased);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased)
        {
            DBObject o = Check(id, openErased);
            Track(o);
            o.writeEnabled = mode == OpenMode.ForWrite;
            return o;
        }

        internal void Track(DBObject o) { if (!Snapshots.ContainsKey(o)) Snapshots[o] = o.Snapshot(); }

        public void AddNewlyCreatedDBObject(DBObject o, bool add)
        {
            if (add) { if (!Created.Contains(o)) Created.Add(o); }
            else Created.Remove(o);
        }

        public void Commit()
        {
            if (done) return;
            done = true;
            tm.End(this, true);
        }

        public void Abort()
        {
            if (done) return;
            done = true;
            foreach (var kv in Snapshots) kv.Key.Restore(kv.Value);
            foreach (var o in Created) if (!Snapshots.ContainsKey(o)) o.Erase();
            tm.End(this, false);
        }

        protected override void DeleteUnmanagedObject() => Abort();
    }

    public class TransactionManager
    {
        private readonly Stack<Transaction> open = new Stack<Transaction>();
        internal TransactionManager() { }
        public Transaction TopTransaction => open.Count == 0 ? null : open.Peek();
        public int NumberOfActiveTransactions => open.Count;
        public Transaction StartTransaction() { var t = new Transaction(this); open.Push(t); return t; }
        /// <summary>
        /// With no transaction this returns the object directly, whereas AutoCAD's
        /// TransactionManager.GetObject throws eNoActiveTransactions.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode) => TopTransaction != null ? TopTransaction.GetObject(id, mode) : Transaction.Check(id, false);
        /// <summary>
        /// With no active transaction this does nothing here, where AutoCAD throws
        /// eNoActiveTransactions.
        /// </summary>
        public void AddNewlyCreatedDBObject(DBObject o, bool add) => TopTransaction?.AddNewlyCreatedDBObject(o, add);

        internal void End(Transaction t, bool commit)
        {
            if (open.Count == 0 || open.Peek() != t) throw new Exception(ErrorStatus.InvalidInput);
            open.Pop();
            if (!commit || open.Count == 0) return;
            // A committed inner transaction hands its undo state to the outer one.
            Transaction outer = open.Peek();
            foreach (var kv in t.Snapshots) if (!outer.Snapshots.ContainsKey(kv.Key)) outer.Snapshots[kv.Key] = kv.Value;
            outer.Created.AddRange(t.Created);
        }
    }

    public struct Extents3d
    {
        private readonly bool set;
        public Extents3d(Point3d min, Point3d max) { MinPoint = min; MaxPoint = max; set = true; }
        public Point3d MinPoint { get; private set; }
        public Point3d MaxPoint { get; private set; }
        internal bool IsEmpty => !set;
        public void AddPoint(Point3d p) => AddExtents(new Extents3d(p, p));
        public void AddExtents(Extents3d e)
        {
            if (!e.set) return;
            if (!set) { this = e; return; }
            MinPoint = new Point3d(Math.Min(MinPoint.X, e.MinPoint.X), Math.Min(MinPoint.Y, e.MinPoint.Y), Math.Min(MinPoint.Z, e.MinPoint.Z));
            MaxPoint = new Point3d(Math.Max(MaxPoint.X, e.MaxPoint.X), Math.Max(MaxPoint.Y, e.MaxPoint.Y), Math.Max(MaxPoint.Z, e.MaxPoint.Z));
        }
        /// <summary>Transforms the eight corners and keeps their box.</summary>
        public void TransformBy(Matrix3d m)
        {
            if (!set) return;
            var r = new Extents3d();
            foreach (double x in new[] { MinPoint.X, MaxPoint.X }) foreach (double y in new[] { MinPoint.Y, MaxPoint.Y }) foreach (double z in new[] { MinPoint.Z, MaxPoint.Z })
                        r.AddPoint(new Point3d(x, y, z).TransformBy(m));
            this = r;
        }
        public override string ToString() => "(" + MinPoint + "," + MaxPoint + ")";
    }

    public struct Extents2d
    {
        public Extents2d(Point2d min, Point2d max) { MinPoint = min; MaxPoint = max; }
        public Extents2d(double x1, double y1, double x2, double y2) : this(new Point2d(x1, y1), new Point2d(x2, y2)) { }
        public Point2d MinPoint { get; }
        public Point2d MaxPoint { get; }
    }

    public static class HostApplicationServices
    {
        public static Database WorkingDatabase { get; set; }
    }

    public static class SymbolUtilityServices
    {
        public static ObjectId GetBlockModelSpaceId(Database db) => db.ModelSpace.ObjectId;
    }
}
