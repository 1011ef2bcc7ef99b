using Autodesk.AutoCAD.DatabaseServices;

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
    }
}
