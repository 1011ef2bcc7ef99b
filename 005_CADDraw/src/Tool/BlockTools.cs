using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace CADDraw.Tool
{
    /// <summary>Block table helpers of the working drawing.</summary>
    public static class BlockTools
    {
        /// <summary>Model space of the working drawing, opened for read in the given transaction.</summary>
        public static BlockTableRecord WorkingBlockTableRecord(Transaction trans)
        {
            BlockTable bt = (BlockTable)trans.GetObject(Tools.WorkingDatabase.BlockTableId, OpenMode.ForRead);
            return (BlockTableRecord)trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead);
        }

        /// <summary>The block table of the working drawing, opened for read in the given transaction.</summary>
        public static BlockTable WorkingBlockTable(Transaction trans) =>
            (BlockTable)trans.GetObject(Tools.WorkingDatabase.BlockTableId, OpenMode.ForRead);
    
        /// <summary>A new anonymous block (*U1, *U2 ...) of the drawing holding the entities (new ones, in their block coordinates); returns its id.</summary>
        public static ObjectId AddBlockTableRecord(Database db, Transaction trans, List<Entity> ents)
        {
            BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForWrite);
            int n = 1;
            while (bt.Has("*U" + n)) n++;
            var btr = new BlockTableRecord { Name = "*U" + n };
            ObjectId id = bt.Add(btr);
            trans.AddNewlyCreatedDBObject(btr, true);
            foreach (Entity e in ents)
            {
                btr.AppendEntity(e);
                trans.AddNewlyCreatedDBObject(e, true);
            }
            return id;
        }

        /// <summary>
        /// Inserts the block at the point into the space, on the layer (made when missing), with the XData when given
        /// and, for each attribute definition of the block whose tag the dictionary names, an attribute holding its text.
        /// </summary>
        public static ObjectId InsertBlockReference(ObjectId spaceId, Transaction trans, string layer, ObjectId blockId, Point3d position, ResultBuffer xdata, Dictionary<string, string> attributes)
        {
            LayerTools.CreateLayer(layer, 0);
            var space = (BlockTableRecord)trans.GetObject(spaceId, OpenMode.ForWrite);
            var br = new BlockReference(position, blockId);
            br.Layer = layer;
            ObjectId id = space.AppendEntity(br);
            trans.AddNewlyCreatedDBObject(br, true);
            if (xdata != null) br.XData = xdata;
            foreach (ObjectId eid in (BlockTableRecord)trans.GetObject(blockId, OpenMode.ForRead))
            {
                if (trans.GetObject(eid, OpenMode.ForRead) is AttributeDefinition def && attributes != null && attributes.TryGetValue(def.Tag, out string text))
                {
                    var att = new AttributeReference { Tag = def.Tag, TextString = text, Height = def.Height, Position = def.Position.TransformBy(br.BlockTransform) };
                    br.AttributeCollection.AppendAttribute(att);
                    trans.AddNewlyCreatedDBObject(att, true);
                }
            }
            return id;
        }
    
        /// <summary>Adds the attribute definitions to the block (opened for write in the working transaction).</summary>
        public static void AddAttsToBlock(ObjectId blockId, AttributeDefinition[] definitions)
        {
            Transaction trans = blockId.Database.TransactionManager.TopTransaction;
            var btr = (BlockTableRecord)trans.GetObject(blockId, OpenMode.ForWrite);
            foreach (AttributeDefinition definition in definitions)
            {
                btr.AppendEntity(definition);
                trans.AddNewlyCreatedDBObject(definition, true);
            }
        }
    }
}
