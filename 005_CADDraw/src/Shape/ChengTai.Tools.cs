using Autodesk.AutoCAD.DatabaseServices;
using CADDraw.Tool;

namespace CADDraw.Shape
{
    /// <summary>What the tool-centre commands (ToolCenter) read and change on a pile cap.</summary>
    public partial class JC_ChengTai
    {
        /// <summary>ReNumBer's sort keys, by what IsSameAs compares: the number of bars first, then their total length.</summary>
        public int State => steels.Count;
        public int CompareLength => (int)System.Math.Round(cd_sum);

        /// <summary>ModifySLZJ on the cap: each bar of its block takes the count and spec (SteelShape.UpdateSLZJ, its SL1 kept); the reference's data is written back.</summary>
        internal void UpdateSLZJ(int count, GangJinS spec, Transaction tr)
        {
            var btrs = BlockTools.WorkingBlockTable(tr);
            foreach (ObjectId id in (BlockTableRecord)tr.GetObject(btrs[BlockRef.Name], OpenMode.ForWrite))
            {
                if (!(tr.GetObject(id, OpenMode.ForWrite) is Line l))
                    continue;
                var bar = new SteelShape(l, l.GetXDataForApplication(AutoDraw.AppName).AsArray());
                bar.UpdateSLZJ(count, bar.SL1, spec);
            }
            WriteXData(tr);
        }
    }
}
