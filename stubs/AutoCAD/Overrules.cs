// Stand-in for AutoCAD's overrule, grip, attribute and text-style classes (acdbmgd) that 005_CADDraw derives from or
// builds: the base calls do what AutoCAD's default does (draw the object, give its standard grips, move them, clone).
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum GetGripPointsFlags { GripPointsOnly = 1, CheckSubentPaths = 2, DisableRubberBanding = 4, DisableModeKeywords = 8 }
    public enum MoveGripPointsFlags { Polar = 1, Osnapped = 2, PolarTracking = 4, OTracking = 8, DimensionData = 16 }

    public class GripData
    {
        public virtual Point3d GripPoint { get; set; }
        /// <summary>Which standard point of the entity this grip is (-1 for the plug-in's own grips).</summary>
        internal int StandardIndex = -1;
    }

    public class GripDataCollection : List<GripData> { }

    /// <summary>
    /// Base of the overrules. AddOverrule/RemoveOverrule keep the registry of rules per class; Overruling switches them
    /// all on or off; SetXDataFilter limits a rule to objects carrying XData of that application.
    /// </summary>
    public abstract class Overrule : Autodesk.AutoCAD.Runtime.RXObject
    {
        private static readonly List<(Autodesk.AutoCAD.Runtime.RXClass cls, Overrule rule)> registered = new List<(Autodesk.AutoCAD.Runtime.RXClass, Overrule)>();
        public static bool Overruling { get; set; }
        internal string XDataFilter { get; private set; }

        public static void AddOverrule(Autodesk.AutoCAD.Runtime.RXClass targetClass, Overrule overrule, bool bAddAtLast)
        {
            if (bAddAtLast) registered.Add((targetClass, overrule)); else registered.Insert(0, (targetClass, overrule));
        }

        public static void RemoveOverrule(Autodesk.AutoCAD.Runtime.RXClass targetClass, Overrule overrule) =>
            registered.RemoveAll(r => r.cls.Equals(targetClass) && r.rule == overrule);

        /// <summary>Whether the rule is registered for the object's class (or a base class) and its XData filter matches.</summary>
        public static bool HasOverrule(Autodesk.AutoCAD.Runtime.RXObject overruledSubject, Autodesk.AutoCAD.Runtime.RXClass overruleClass) =>
            Overruling && registered.Any(r => r.cls.Type.IsInstanceOfType(overruledSubject) && overruleClass.Type.IsInstanceOfType(r.rule)
                && (r.rule.XDataFilter == null || (overruledSubject as DBObject)?.GetXDataForApplication(r.rule.XDataFilter) != null));

        public void SetXDataFilter(string appName) => XDataFilter = appName;
    }

    public class GripOverrule : Overrule
    {
        /// <summary>Default: the entity's standard grips (line ends and middle, vertices, centres, insertion points).</summary>
        public virtual void GetGripPoints(Entity entity, GripDataCollection grips, double curViewUnitSize, int gripSize, Vector3d curViewDir, GetGripPointsFlags bitFlags)
        {
            var pts = StandardGrips(entity);
            for (int i = 0; i < pts.Count; i++) grips.Add(new GripData { GripPoint = pts[i], StandardIndex = i });
        }

        /// <summary>Default: moves the standard points whose grips are in the collection by offset.</summary>
        public virtual void MoveGripPointsAt(Entity entity, GripDataCollection grips, Vector3d offset, MoveGripPointsFlags bitFlags)
        {
            foreach (GripData g in grips.Where(x => x.StandardIndex >= 0))
            {
                int i = g.StandardIndex;
                switch (entity)
                {
                    case Line l when i == 1: l.TransformBy(Matrix3d.Displacement(offset)); break;
                    case Line l: if (i == 0) l.StartPoint += offset; else l.EndPoint += offset; break;
                    case Polyline p: var q = p.GetPoint2dAt(i); p.SetPointAt(i, new Point2d(q.X + offset.X, q.Y + offset.Y)); break;
                    case Circle c: c.Center += offset; break;
                    case Arc a: a.Center += offset; break;
                    case DBText t: t.Position += offset; t.AlignmentPoint += offset; break;
                    case BlockReference b: b.Position += offset; break;
                }
                g.GripPoint += offset;
            }
        }

        private static List<Point3d> StandardGrips(Entity e)
        {
            switch (e)
            {
                case Line l: return new List<Point3d> { l.StartPoint, l.StartPoint + (l.EndPoint - l.StartPoint) * 0.5, l.EndPoint };
                case Polyline p: return Enumerable.Range(0, p.NumberOfVertices).Select(p.GetPoint3dAt).ToList();
                case Circle c: return new List<Point3d> { c.Center };
                case Arc a: return new List<Point3d> { a.Center };
                case DBText t: return new List<Point3d> { t.Position };
                case BlockReference b: return new List<Point3d> { b.Position };
                default: return new List<Point3d>();
            }
        }
    }

    public class TransformOverrule : Overrule
    {
        /// <summary>Default: the entity's own explode.</summary>
        public virtual void Explode(Entity entity, DBObjectCollection entitySet) => entity.Explode(entitySet);
    }

    public class ObjectOverrule : Overrule
    {
        /// <summary>Default: a copy of the object appended to the owner block (when it is one), recorded in the mapping.</summary>
        public virtual DBObject DeepClone(DBObject dbObject, DBObject ownerObject, IdMapping idMap, bool isPrimary)
        {
            var copy = (DBObject)dbObject.Clone();
            if (ownerObject is BlockTableRecord btr && copy is Entity e) idMap.Map[dbObject.ObjectId] = btr.AppendEntity(e);
            return copy;
        }
    }

    /// <summary>An attribute template of a block: a text with a tag and a prompt.</summary>
    public class AttributeDefinition : DBText
    {
        internal override string DxfName => "ATTDEF";
        public AttributeDefinition() { }
        public AttributeDefinition(Point3d position, string text, string tag, string prompt, ObjectId style)
        {
            Position = position; TextString = text; Tag = tag; Prompt = prompt; TextStyleId = style;
        }
        public string Tag { get; set; } = "";
        public string Prompt { get; set; } = "";
        public bool Invisible { get; set; }
        public bool Constant { get; set; }
    }

    public class AttributeReference : DBText
    {
        internal override string DxfName => "ATTRIB";
        public string Tag { get; set; } = "";
        public bool Invisible { get; set; }
    }

    /// <summary>The attributes of a block reference, as ids.</summary>
    public class AttributeCollection : System.Collections.IEnumerable
    {
        private readonly BlockReference owner;
        internal AttributeCollection(BlockReference owner) { this.owner = owner; }
        public int Count => owner.attributes.Count(id => !id.IsErased);
        public ObjectId AppendAttribute(AttributeReference a)
        {
            ObjectId id = owner.Database.Add(a, owner.ObjectId);
            owner.attributes.Add(id);
            return id;
        }
        public System.Collections.IEnumerator GetEnumerator() => owner.attributes.Where(id => !id.IsErased).ToList().GetEnumerator();
    }

    public partial class BlockReference
    {
        internal List<ObjectId> attributes = new List<ObjectId>();
        public AttributeCollection AttributeCollection => new AttributeCollection(this);

        /// <summary>Points the reference at its own anonymous copy (*U) of its block, so edits of that block no longer reach it.</summary>
        public void ConvertToStaticBlock()
        {
            var source = (BlockTableRecord)BlockTableRecord.Target;
            var table = (BlockTable)Database.BlockTableId.Target;
            int n = 1;
            while (table.Has("*U" + n)) n++;
            var copy = new BlockTableRecord { Name = "*U" + n, Origin = source.Origin };
            table.Add(copy);
            foreach (Entity e in source.Entities()) copy.AppendEntity((Entity)e.Clone());
            BlockTableRecord = copy.ObjectId;
        }
    }
}

namespace Autodesk.AutoCAD.GraphicsInterface
{
    /// <summary>Display overrule (in GraphicsInterface, as in AutoCAD).</summary>
    public class DrawableOverrule : Autodesk.AutoCAD.DatabaseServices.Overrule
    {
        /// <summary>Default: the object draws itself.</summary>
        public virtual bool WorldDraw(Drawable drawable, WorldDraw wd) => wd.Geometry.Draw(drawable);
    }

    /// <summary>A text style for drawing text in WorldDraw (disposable, as AutoCAD's wrapper is).</summary>
    public class TextStyle : Autodesk.AutoCAD.Runtime.DisposableWrapper
    {
        public string FileName { get; set; } = "txt.shx";
        public string BigFontFileName { get; set; } = "";
        public double XScale { get; set; } = 1;
        public double TextSize { get; set; } = 1;
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    using Autodesk.AutoCAD.DatabaseServices;

    /// <summary>The COM document of a document (late-bound AcadDocument); SendCommand queues typed input.</summary>
    public sealed class AcadDocumentObject
    {
        private readonly Document doc;
        internal AcadDocumentObject(Document doc) { this.doc = doc; }
        public void SendCommand(string input) => doc.SendStringToExecute(input, true, false, false);
        public AcadLayersObject Layers => new AcadLayersObject(doc.Database);
    }

    /// <summary>The COM layer collection of a drawing (late-bound AcadLayers): its count and each layer by index (from 0), over the layer table.</summary>
    public sealed class AcadLayersObject
    {
        private readonly List<LayerTableRecord> layers;
        internal AcadLayersObject(Database db) =>
            layers = ((LayerTable)db.LayerTableId.Target).Cast<ObjectId>().Select(id => (LayerTableRecord)id.Target).ToList();
        public int Count => layers.Count;
        public AcadLayerObject Item(int index) => new AcadLayerObject(layers[index]);
    }

    /// <summary>One COM layer (AcadLayer): its name and whether it is off, changed at once (COM works without transactions).</summary>
    public sealed class AcadLayerObject
    {
        private readonly LayerTableRecord layer;
        internal AcadLayerObject(LayerTableRecord layer) { this.layer = layer; }
        public string Name => layer.Name;
        public bool IsOff { get => layer.IsOff; set => layer.IsOff = value; }
    }

    public static class DocumentExtension
    {
        public static object GetAcadDocument(this Document doc) => new AcadDocumentObject(doc);
    }
}
