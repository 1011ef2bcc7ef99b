// Stand-in for AutoCAD's Autodesk.AutoCAD.DatabaseServices Database, symbol tables and dictionaries (acdbmgd).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Exception = Autodesk.AutoCAD.Runtime.Exception;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>An in-memory drawing: objects by handle, the symbol tables with their default records
    /// (layer 0, style Standard, line types ByLayer/ByBlock/Continuous, model and paper space) and layouts.</summary>
    public sealed class Database : DisposableWrapper
    {
        private readonly Dictionary<long, DBObject> objects = new Dictionary<long, DBObject>();
        private long nextHandle = 1;
        private readonly TransactionManager tm = new TransactionManager();

        public Database() : this(true, true) { }
        /// <summary>
        /// Both arguments are ignored, so the default tables and records are always built; in
        /// AutoCAD, buildDefaultDrawing false gives an empty database meant for ReadDwgFile.
        /// </summary>
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            BlockTableId = Add(new BlockTable(), ObjectId.Null);
            LayerTableId = Add(new LayerTable(), ObjectId.Null);
            TextStyleTableId = Add(new TextStyleTable(), ObjectId.Null);
            LinetypeTableId = Add(new LinetypeTable(), ObjectId.Null);
            RegAppTableId = Add(new RegAppTable(), ObjectId.Null);
            LayoutDictionaryId = Add(new DBDictionary(), ObjectId.Null);
            Clayer = Table<LayerTable>(LayerTableId).Add(new LayerTableRecord { Name = "0" });
            Textstyle = Table<TextStyleTable>(TextStyleTableId).Add(new TextStyleTableRecord { Name = "Standard", FileName = "txt.shx" });
            foreach (string n in new[] { "ByBlock", "ByLayer", "Continuous" }) Table<LinetypeTable>(LinetypeTableId).Add(new LinetypeTableRecord { Name = n });
            var dict = (DBDictionary)LayoutDictionaryId.Target;
            foreach (string n in new[] { BlockTableRecord.ModelSpace, BlockTableRecord.PaperSpace })
            {
                var btr = new BlockTableRecord { Name = n };
                Table<BlockTable>(BlockTableId).Add(btr);
                var layout = new Layout { LayoutName = n == BlockTableRecord.ModelSpace ? "Model" : "Layout1", BlockTableRecordId = btr.ObjectId };
                btr.LayoutId = dict.SetAt(layout.LayoutName, layout);
            }
            CurrentSpaceId = ModelSpace.ObjectId;
            // AutoCAD's constructor leaves WorkingDatabase alone; this stub makes the first
            // database built the working one.
            if (HostApplicationServices.WorkingDatabase == null) HostApplicationServices.WorkingDatabase = this;
        }

        private static T Table<T>(ObjectId id) where T : DBObject => (T)id.Target;
        internal IEnumerable<DBObject> Objects => objects.Values;
        internal BlockTableRecord ModelSpace => (BlockTableRecord)Table<BlockTable>(BlockTableId)[BlockTableRecord.ModelSpace].Target;

        /// <summary>Gives the object a handle in this database.</summary>
        internal ObjectId Add(DBObject o, ObjectId owner)
        {
            if (o.db != null && o.db != this) throw new Exception(ErrorStatus.InvalidInput);
            if (o.db == null) { o.db = this; o.handle = nextHandle++; objects[o.handle] = o; }
            o.owner = owner;
            return o.ObjectId;
        }

        internal void RegisterApp(string app)
        {
            var t = Table<RegAppTable>(RegAppTableId);
            if (!t.Has(app)) t.Add(new RegAppTableRecord { Name = app });
        }

        public TransactionManager TransactionManager => tm;
        public ObjectId BlockTableId { get; }
        public ObjectId LayerTableId { get; }
        public ObjectId TextStyleTableId { get; }
        public ObjectId LinetypeTableId { get; }
        public ObjectId RegAppTableId { get; }
        public ObjectId LayoutDictionaryId { get; }
        public ObjectId CurrentSpaceId { get; set; }
        public ObjectId Clayer { get; set; }
        public ObjectId Textstyle { get; set; }
        public Color Cecolor { get; set; } = Color.FromColorIndex(ColorMethod.ByLayer, 256);
        public string Filename { get; internal set; } = "";
        public bool Fillmode { get; set; } = true;
        public double Ltscale { get; set; } = 1;
        public bool TileMode { get; set; } = true;
        public Point3d Extmin => Extents(ModelSpace).MinPoint;
        public Point3d Extmax => Extents(ModelSpace).MaxPoint;
        public Point3d Pextmin => Extents((BlockTableRecord)Table<BlockTable>(BlockTableId)[BlockTableRecord.PaperSpace].Target).MinPoint;
        public Point3d Pextmax => Extents((BlockTableRecord)Table<BlockTable>(BlockTableId)[BlockTableRecord.PaperSpace].Target).MaxPoint;

        /// <summary>The drawing's extents; an empty space gives AutoCAD's inverted 1e20 box.</summary>
        private static Extents3d Extents(BlockTableRecord btr)
        {
            var e = new Extents3d();
            foreach (Entity en in btr.Entities()) { try { e.AddExtents(en.GeometricExtents); } catch (Exception) { } }
            return e.IsEmpty ? new Extents3d(new Point3d(1e20, 1e20, 1e20), new Point3d(-1e20, -1e20, -1e20)) : e;
        }

        /// <summary>
        /// createIfNotFound and identifier are ignored, so an unknown handle always throws
        /// KeyNotFound; AutoCAD gives a new id for it when createIfNotFound is true.
        /// </summary>
        public ObjectId GetObjectId(bool createIfNotFound, Handle h, int identifier)
        {
            if (objects.TryGetValue(h.Value, out DBObject o)) return o.ObjectId;
            throw new Exception(ErrorStatus.KeyNotFound);
        }

        /// <summary>Adds a line type record of that name (the .lin file itself is not read).</summary>
        public void LoadLineTypeFile(string name, string file)
        {
            var t = Table<LinetypeTable>(LinetypeTableId);
            if (t.Has(name)) throw new Exception(ErrorStatus.DuplicateRecordName);
            t.Add(new LinetypeTableRecord { Name = name });
        }

        /// <summary>Copies the entities into the owner block of this database; their layers come along by name.</summary>
        public void WblockCloneObjects(ObjectIdCollection ids, ObjectId ownerId, IdMapping map, DuplicateRecordCloning cloning, bool deferTranslation)
        {
            // cloning and deferTranslation are ignored, and only layers follow the entities;
            // AutoCAD also copies the other records they use, such as line types and text styles.
            var dest = (BlockTableRecord)ownerId.Target;
            var layers = Table<LayerTable>(LayerTableId);
            foreach (ObjectId id in ids)
            {
                var src = (Entity)Transaction.Check(id, false);
                if (!layers.Has(src.Layer))
                {
                    var lt = (LayerTable)src.Database.LayerTableId.Target;
                    var lr = lt.Has(src.Layer) ? (LayerTableRecord)lt[src.Layer].Target : null;
                    layers.Add(new LayerTableRecord { Name = src.Layer, Color = lr?.Color ?? Color.FromColorIndex(ColorMethod.ByAci, 7) });
                }
                var copy = (Entity)src.Clone();
                copy.LayerId = layers[src.Layer];
                map.Map[id] = dest.AppendEntity(copy);
            }
        }

        /// <summary>Writes the drawing as a DXF text file (entities only); no DWG writer exists here.</summary>
        public void SaveAs(string fileName, DwgVersion version)
        {
            // version is ignored, and the file holds only an ENTITIES section whatever its name;
            // AutoCAD writes a DWG of the given version.
            using (var w = new StreamWriter(fileName))
            {
                w.WriteLine("0\nSECTION\n2\nENTITIES");
                foreach (Entity e in ModelSpace.Entities()) WriteDxf(w, e);
                w.WriteLine("0\nENDSEC\n0\nEOF");
            }
            Filename = fileName;
        }

        private static void WriteDxf(StreamWriter w, Entity e)
        {
            var g = new List<(int, object)> { (0, e is Polyline ? "LWPOLYLINE" : e.DxfName), (8, e.Layer), (62, e.ColorIndex) };
            switch (e)
            {
                case Line l: g.AddRange(new (int, object)[] { (10, l.StartPoint.X), (20, l.StartPoint.Y), (30, l.StartPoint.Z), (11, l.EndPoint.X), (21, l.EndPoint.Y), (31, l.EndPoint.Z) }); break;
                case Circle c: g.AddRange(new (int, object)[] { (10, c.Center.X), (20, c.Center.Y), (30, c.Center.Z), (40, c.Radius) }); break;
                case Arc a: g.AddRange(new (int, object)[] { (10, a.Center.X), (20, a.Center.Y), (30, a.Center.Z), (40, a.Radius), (50, a.StartAngle * 180 / Math.PI), (51, a.EndAngle * 180 / Math.PI) }); break;
                case DBText t: g.AddRange(new (int, object)[] { (10, t.Position.X), (20, t.Position.Y), (30, t.Position.Z), (40, t.Height), (1, t.TextString), (50, t.Rotation * 180 / Math.PI), (41, t.WidthFactor) }); break;
                case MText m: g.AddRange(new (int, object)[] { (10, m.Location.X), (20, m.Location.Y), (30, m.Location.Z), (40, m.TextHeight), (71, (int)m.Attachment), (1, m.Contents) }); break;
                case Polyline p:
                    g.AddRange(new (int, object)[] { (90, p.NumberOfVertices), (70, p.Closed ? 1 : 0), (38, p.Elevation) });
                    for (int i = 0; i < p.NumberOfVertices; i++)
                        g.AddRange(new (int, object)[] { (10, p.GetPoint2dAt(i).X), (20, p.GetPoint2dAt(i).Y), (40, p.GetStartWidthAt(i)), (41, p.GetEndWidthAt(i)), (42, p.GetBulgeAt(i)) });
                    break;
                default: return;
            }
            foreach (var (code, value) in g)
                w.WriteLine(code + "\n" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    public abstract class SymbolTableRecord : DBObject
    {
        public string Name { get; set; } = "";
    }

    /// <summary>Records by name (case-insensitive); enumerates the ids of records not erased.</summary>
    public abstract class SymbolTable : DBObject, IEnumerable
    {
        private List<ObjectId> records = new List<ObjectId>();
        public ObjectId this[string name]
        {
            get
            {
                foreach (ObjectId id in records)
                    if (!id.IsErased && string.Equals(((SymbolTableRecord)id.Target).Name, name, StringComparison.OrdinalIgnoreCase)) return id;
                throw new Exception(ErrorStatus.KeyNotFound);
            }
        }
        public bool Has(string name) => records.Any(id => !id.IsErased && string.Equals(((SymbolTableRecord)id.Target).Name, name, StringComparison.OrdinalIgnoreCase));
        public bool Has(ObjectId id) => records.Contains(id);
        public ObjectId Add(SymbolTableRecord r)
        {
            if (Has(r.Name)) throw new Exception(ErrorStatus.DuplicateRecordName);
            if (Database == null) throw new Exception(ErrorStatus.NotInDatabase);
            ObjectId id = Database.Add(r, ObjectId);
            records.Add(id);
            return id;
        }
        public IEnumerator GetEnumerator() => records.Where(id => !id.IsErased).ToList().GetEnumerator();
    }

    public sealed class BlockTable : SymbolTable { internal override string DxfName => "BLOCK_TABLE"; }
    public sealed class LayerTable : SymbolTable { internal override string DxfName => "LAYER_TABLE"; }
    public sealed class TextStyleTable : SymbolTable { internal override string DxfName => "STYLE_TABLE"; }
    public sealed class LinetypeTable : SymbolTable { internal override string DxfName => "LTYPE_TABLE"; }
    public sealed class RegAppTable : SymbolTable { internal override string DxfName => "APPID_TABLE"; }

    public class RegAppTableRecord : SymbolTableRecord { internal override string DxfName => "APPID"; }
    public class LinetypeTableRecord : SymbolTableRecord { internal override string DxfName => "LTYPE"; }

    public class LayerTableRecord : SymbolTableRecord
    {
        internal override string DxfName => "LAYER";
        public Color Color { get; set; } = Color.FromColorIndex(ColorMethod.ByAci, 7);
        public EntityColor EntityColor => Color.EntityColor;
        public bool IsLocked { get; set; }
        public bool IsOff { get; set; }
        public bool IsFrozen { get; set; }
    }

    public class TextStyleTableRecord : SymbolTableRecord
    {
        internal override string DxfName => "STYLE";
        public string FileName { get; set; } = "";
        public string BigFontFileName { get; set; } = "";
        public double XScale { get; set; } = 1;
        public double TextSize { get; set; }
    }

    /// <summary>A block: model space, paper space or a named block holding entities.</summary>
    public class BlockTableRecord : SymbolTableRecord, IEnumerable
    {
        public const string ModelSpace = "*Model_Space";
        public const string PaperSpace = "*Paper_Space";
        internal override string DxfName => "BLOCK_RECORD";
        private List<ObjectId> entities = new List<ObjectId>();
        public Point3d Origin { get; set; }
        public ObjectId LayoutId { get; internal set; }
        public bool IsLayout => !LayoutId.IsNull;

        /// <summary>Adds the entity to this block's database and list; it takes the current layer when it has none.</summary>
        public ObjectId AppendEntity(Entity e)
        {
            if (Database == null) throw new Exception(ErrorStatus.NotInDatabase);
            if (e.LayerId.IsNull) e.LayerId = Database.Clayer;
            ObjectId id = Database.Add(e, ObjectId);
            entities.Add(id);
            return id;
        }

        /// <summary>Ids of the block references, not erased, that insert this block.</summary>
        public ObjectIdCollection GetBlockReferenceIds(bool directOnly, bool forceValidity) =>
            new ObjectIdCollection(Database.Objects.OfType<BlockReference>().Where(b => !b.IsErased && b.BlockTableRecord == ObjectId).Select(b => b.ObjectId).ToArray());
        internal IEnumerable<Entity> Entities() => entities.Where(id => !id.IsErased).Select(id => (Entity)id.Target).ToList();
        /// <summary>Ids of the entities not erased, taken when the loop starts (appending meanwhile is safe).</summary>
        public IEnumerator GetEnumerator() => entities.Where(id => !id.IsErased).ToList().GetEnumerator();
    }

    /// <summary>A named-object dictionary; as IDictionary it maps names to object ids.</summary>
    public class DBDictionary : DBObject, IDictionary
    {
        private readonly Hashtable map = new Hashtable(StringComparer.OrdinalIgnoreCase);
        internal override string DxfName => "DICTIONARY";
        public ObjectId SetAt(string key, DBObject value)
        {
            ObjectId id = Database.Add(value, ObjectId);
            map[key] = id;
            return id;
        }
        public bool Contains(string key) => map.ContainsKey(key);
        public ObjectId GetAt(string key) => map.ContainsKey(key) ? (ObjectId)map[key] : throw new Exception(ErrorStatus.KeyNotFound);
        object IDictionary.this[object key] { get => map[key]; set => map[key] = value; }
        public ICollection Keys => map.Keys;
        public ICollection Values => map.Values;
        bool IDictionary.IsReadOnly => true;
        bool IDictionary.IsFixedSize => false;
        public int Count => map.Count;
        object ICollection.SyncRoot => map.SyncRoot;
        bool ICollection.IsSynchronized => false;
        void IDictionary.Add(object key, object value) => throw new Exception(ErrorStatus.NotApplicable);
        void IDictionary.Clear() => throw new Exception(ErrorStatus.NotApplicable);
        bool IDictionary.Contains(object key) => map.ContainsKey(key);
        IDictionaryEnumerator IDictionary.GetEnumerator() => map.GetEnumerator();
        void IDictionary.Remove(object key) => throw new Exception(ErrorStatus.NotApplicable);
        void ICollection.CopyTo(Array array, int index) => map.CopyTo(array, index);
        IEnumerator IEnumerable.GetEnumerator() => map.GetEnumerator();
    }

    public class Layout : DBObject
    {
        internal override string DxfName => "LAYOUT";
        public string LayoutName { get; set; }
        public ObjectId BlockTableRecordId { get; internal set; }
    }

    /// <summary>A saved view: what the drawing window shows (centre and size in view coordinates).</summary>
    public class ViewTableRecord : SymbolTableRecord
    {
        public Point2d CenterPoint { get; set; }
        public double Height { get; set; } = 10;
        public double Width { get; set; } = 10;
        public Point3d Target { get; set; }
        public Vector3d ViewDirection { get; set; } = Vector3d.ZAxis;
        public double ViewTwist { get; set; }
    }
}
