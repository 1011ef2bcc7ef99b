using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Tool;

namespace CADDraw.Shape
{
    /// <summary>What the tool-centre commands (ToolCenter) and the attribute dialog read and change on a wall block.</summary>
    public partial class Q_SPJ
    {
        /// <summary>The reference's XData as read; UpdateBlock writes it back with the number and spec.</summary>
        [Browsable(false)]
        public TypedValue[] Data { get; private set; }

        /// <summary>The block's number (编号, XData item 5), shown by its text in the block.</summary>
        [DisplayName("编号")]
        public string Number { get; set; }

        /// <summary>The inner bars' spec (XData item 6).</summary>
        public string SpjIns;

        /// <summary>Id of the reference the attribute dialog (SPJ_Attribute) edits.</summary>
        public ObjectId mspjId;

        /// <summary>The block reference (BlockRef) under the names the commands use.</summary>
        [Browsable(false)] public BlockReference mBr => BlockRef;
        [Browsable(false)] public BlockReference Br => BlockRef;
        [Browsable(false)] public BlockReference BodyBlockRef => BlockRef;
        [Browsable(false)] public BlockReference InnerBlock => BlockRef;
        [Browsable(false)] public BlockReference BlockRecord { get => BlockRef; set => BlockRef = value; }

        /// <summary>The definition a split or rebuilt block is inserted from (InsertBlock).</summary>
        public ObjectId BlockRecordId;

        /// <summary>The far end of the bar.</summary>
        [Browsable(false)] public Point3d End => Ept;

        /// <summary>Where the block is inserted (its bar's start).</summary>
        [Browsable(false)] public Point3d Position => Spt;

        /// <summary>ReNumBer's sort keys: the bar count of the inner spec and the length with the vertical bars it crosses.</summary>
        public int SpjNum;
        public double Length;

        /// <summary>The vertical-bar runs the block crosses (ReNumBer).</summary>
        public List<Q_LiJin> Q_Lijins = new List<Q_LiJin>();

        /// <summary>Whether the vertical-bar run's line crosses the block's bar in plan.</summary>
        public bool IsCrossTK(Q_LiJin lj)
        {
            double Side(Point3d a, Point3d b, Point3d p) => (b.X - a.X) * (p.Y - a.Y) - (b.Y - a.Y) * (p.X - a.X);
            return Side(Spt, Ept, lj.Spt) * Side(Spt, Ept, lj.Ept) <= 0 && Side(lj.Spt, lj.Ept, Spt) * Side(lj.Spt, lj.Ept, Ept) <= 0;
        }

        /// <summary>Same wall block for numbering: the same inner spec, wall thickness and bar count, lengths within 10.</summary>
        public bool GarvoriaType(Q_SPJ other) =>
            SpjIns == other.SpjIns && Qianghou == other.Qianghou && SpjNum == other.SpjNum && Math.Abs(Length - other.Length) <= 10;

        /// <summary>
        /// Writes the number into the texts of the block's definition (so every reference of it shows it); a colour
        /// of 0 or more recolours all its entities.
        /// </summary>
        public void SpjNoji(string text, Transaction tr, int color)
        {
            var btr = (BlockTableRecord)tr.GetObject(BlockTools.WorkingBlockTable(tr)[BlockRef.Name], OpenMode.ForWrite);
            foreach (ObjectId id in btr)
            {
                var ent = (Entity)tr.GetObject(id, OpenMode.ForWrite);
                if (ent is DBText t)
                    t.TextString = text;
                if (color > -1)
                    ent.ColorIndex = color;
            }
        }

        /// <summary>The reference's XData with the current number and spec.</summary>
        TypedValue[] Buffer()
        {
            var xd = (TypedValue[])Data.Clone();
            xd[5] = new TypedValue((int)DxfCode.ExtendedDataAsciiString, Number ?? "");
            xd[6] = new TypedValue((int)DxfCode.ExtendedDataAsciiString, SpjIns ?? "");
            return xd;
        }

        /// <summary>
        /// Writes the block's data back on its reference (after the bars of its definition changed, so that the
        /// reference is redrawn); the reference is open for write in the caller's transaction.
        /// </summary>
        public void UpdateBlock(Transaction tr)
        {
            BlockRef.XData = new ResultBuffer(Buffer());
        }

        /// <summary>
        /// Inserts BlockRecordId where the block stood (Spt), on the wall-bar layer, with the block's XData when
        /// asked, in a transaction of its own; the new reference becomes BlockRef.
        /// </summary>
        public void InsertBlock(bool withXData)
        {
            using (Transaction tr = Tools.WorkingTransaction())
            {
                ObjectId id = BlockTools.InsertBlockReference(Tools.WorkingDatabase.CurrentSpaceId, tr, AutoDraw.LayerName_QiangSPJ, BlockRecordId, Spt,
                    withXData ? new ResultBuffer(Buffer()) : null, null);
                BlockRef = (BlockReference)tr.GetObject(id, OpenMode.ForWrite);
                tr.Commit();
            }
        }

        /// <summary>
        /// ModifySLZJ on the bars of the block: a one-digit setting (gslzj) becomes their note with their
        /// spacing(s) as on a loose bar; otherwise each takes the quantity spec (SteelShape.UpdateSLZJ). The
        /// reference's data is written back.
        /// </summary>
        public void UpdateSLZJ(Transaction tr, int count, int count1, GangJinS spec, string gslzj)
        {
            var btr = (BlockTableRecord)tr.GetObject(BlockTools.WorkingBlockTable(tr)[BlockRef.Name], OpenMode.ForWrite);
            foreach (ObjectId id in btr)
            {
                if (!(tr.GetObject(id, OpenMode.ForWrite) is Line line) || line.GetXDataForApplication(AutoDraw.AppName) is not ResultBuffer rb)
                    continue;
                var bar = new SteelShape(line, rb.AsArray());
                if (gslzj != "")
                {
                    bar.BZ = (gslzj == "0" ? "" : gslzj) + (bar.JbZj.jj1 <= 0 ? "" : "+" + bar.JbZj.jj1 + (bar.JbZj.jj2 <= 0 ? "" : "+" + bar.JbZj.jj2));
                    bar.GetLine(true);
                }
                else
                    bar.UpdateSLZJ(count, count1, spec);
            }
            UpdateBlock(tr);
        }
    }
}
