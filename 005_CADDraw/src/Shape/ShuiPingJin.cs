/*
 * Builds and maintains an AutoCAD block that draws parallel bar lines between Spt and Ept together
 * with a number text, and reads that block back for editing and export. CreateBlock calls
 * LoadSettings to fill the fields and the textPt point list from the menu settings, optionally
 * overridden by a wall table row. It then turns chosen textPt pairs into SteelShape lines
 * according to WGFS and stores them in a new block record whose entities are shifted by -Spt.
 * InsertBlock places a reference at Spt, and WriteXData stores the fields on that reference
 * through GetBuffer. Later operations reopen the record by the reference's name and rebuild a
 * SteelShape from each Line's xdata under AutoDraw.AppName: grips, refresh, count update,
 * comparison, spec changes, splitting, export and detail polylines. The xdata constructor reads
 * the fields back by fixed index, so its indices and GetBuffer's append order have to stay in
 * step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using System.Text.RegularExpressions;
using System.Linq;
using CADDraw.Bases;
using CADDraw.Attributes;
using CADDraw.Tool;

using Autodesk.AutoCAD.Colors;

namespace CADDraw.Shape
{
    /// <summary>
    /// Holds the settings of one bar run and the link to its block record and reference.
    /// UpdateSteelCount, IsSameAs, SetNumberText and WriteXData load blockReference from
    /// blockReferenceId when it is null. CollectEntities, AddGrips, ContainsRib, UpdateSpec,
    /// ExportSteel and SetTextHeights read blockReference.Name directly, so the reference must
    /// already be set for them. RefreshSteel, BreakAt and CreateDetailPolylines do nothing when it
    /// is null.
    /// </summary>
    public class ShuiPingJin : ShapeBase
    {
        /// <summary>
        /// Run start point in drawing coordinates and the insertion point of the block. CreateBlock
        /// moves every entity by -Spt before building the record, so block-space coordinates equal
        /// drawing coordinates minus Spt. The xdata constructor replaces it with the reference
        /// position.
        /// </summary>
        public Point3d Spt;
        /// <summary>
        /// Run end point. The xdata constructor rebuilds it as position + vec, so both ends follow
        /// the reference when it has been moved.
        /// </summary>
        public Point3d Ept;
        /// <summary>
        /// Point list built by LoadSettings and read by fixed index in CreateBlock. Index 0 is the
        /// number text position, 5/6 and 8/9 are the ends of the two bar rows, 7 and 10 are their
        /// midpoints, and 1–4 sit 100 past the bar ends. Indices 11/12/13 exist only when Paishu is
        /// 3 or more. Example for Spt (0,0), Ept (3000,0), Qianghou 200, Pianyi 25, Bhc 50: 5 =
        /// (50,125), 6 = (2950,125), 8 = (50,-125), 9 = (2950,-125), 1 = (-50,125).
        /// </summary>
        private Point3dCollection textPt;
        /// <summary>
        /// Ept - Spt, set by the two-point constructor. GetBuffer stores it as a point, and the
        /// xdata constructor turns that point back into this vector.
        /// </summary>
        public Vector3d vec;
        /// <summary>
        /// Offset of the number text from the default spot computed in TextPoint. A zero vector
        /// leaves the text at the default, and the TextPoint setter rewrites it.
        /// </summary>
        public Vector3d TextVec;
        /// <summary>
        /// Vertical ribs whose detail polylines AddRibPolylines draws relative to Spt. The
        /// constructors start it as an empty list.
        /// </summary>
        public List<VerticalRibShape> liJin;
        /// <summary>
        /// Bar spec strings for the three rows. LoadSettings copies them from the menu or, with a
        /// wall key, from the wall table row. The WGFS 3 path in CreateBlock reads the first signed
        /// integer out of SpjIns.
        /// </summary>
        public string SpjIns = "";
        public string SpjOut = "";
        public string SpjMid = "";
        /// <summary>
        /// Qianghou sets how far the rows sit from the axis: each of the two main rows lies
        /// Qianghou/2 + Pianyi to one side. Qianghou/2 is integer division, so 255 gives 127. It
        /// also gives the hook depth Qianghou - CeBhc*2 in CreateBlock and the width of the grip
        /// rectangle in AddGrips.
        /// </summary>
        public int Qianghou;
        /// <summary>
        /// Pianyi is added to Qianghou/2 for the row offset and the text offset. The third row uses
        /// Qianghou*2 + Pianyi*2 instead.
        /// </summary>
        public int Pianyi;
        /// <summary>
        /// Bhc pulls each bar end inward along the axis: LoadSettings adds it at the start and
        /// subtracts it at the end. A 3000 run with Bhc 50 therefore gives rows from 50 to 2950,
        /// 2900 long.
        /// </summary>
        public int Bhc;
        /// <summary>
        /// CeBhc is subtracted twice from Qianghou to get the hook depth: Qianghou 200 and CeBhc 25
        /// give 150.
        /// </summary>
        public int CeBhc;
        /// <summary>
        /// Row count. LoadSettings builds the three-row points in textPt when this is 3 or more,
        /// and the two-row points otherwise. It is stored in xdata as a 16-bit integer.
        /// </summary>
        public int Paishu;
        /// <summary>
        /// Number is the text placed in the block. ExportSteel also writes it to the first exported
        /// bar and to the item code of exported polylines.
        /// </summary>
        public string Number;
        /// <summary>
        /// CengGao is the height used for the tie counts in CountLaGou and for the formula in
        /// UpdateSteelCount. CreateDetailPolylines also uses it to place the upper boundary line.
        /// </summary>
        public int CengGao;

        /// <summary>
        /// LaGou is a tie spec string parsed by PartSpec and LaGouClass. addLaGou also splits it on
        /// '@' and needs a second part after the first '@'.
        /// </summary>
        public string LaGou;

        /// <summary>
        /// WGFS selects the hook layout that CreateBlock draws. LoadSettings maps the menu choice
        /// to 0–6, and CreateBlock turns 3 into 2 for runs of 1500 or less. A menu string that
        /// matches no case leaves the previous value.
        /// </summary>
        public int WGFS;

        /// <summary>
        /// JtCD, JtType and YcCD are copied from EMenu in LoadSettings and carried through xdata.
        /// CreateBlock reads the joint length setting from EMenu directly rather than from JtCD.
        /// </summary>
        public string JtCD;
        public string JtType;
        public int YcCD;

        /// <summary>
        /// SPJzb is subtracted from CengGao, together with a further 50, in UpdateSteelCount.
        /// </summary>
        public int SPJzb;

        /// <summary>
        /// Zwg and Fwg are copied from the menu in LoadSettings and stored in xdata.
        /// </summary>
        public string Zwg;
        public string Fwg;

        public int bh_int;                   //水平金编号
        /// <summary>The wall's quota group, read off its number when the export is sorted by quota (ExportToLb).</summary>
        public string QuotaGroup = "";
        /// <summary>
        /// count multiplies the tie total in addLaGou and is written as SameCount on every bar
        /// exported by ExportSteel. It starts at 1.
        /// </summary>
        public int zj = 0;
        public double cd = 0;
        public int count = 1;
        /// <summary>
        /// The four hook flags start with the values shown here and are rewritten by
        /// DetectHookDirections. Its path for when no line is found sets them to -1, -1, 1, 1.
        /// </summary>
        public short NLwg = 1;               //左角弯钩是否翻转 1为正常，-1为翻转
        public short NRwg = 1;               //右角弯钩是否翻转 1为正常，-1为翻转
        public short WLwg = -1;              //左弯钩方向    -1表示内弯钩  1表示外弯钩
        public short WRwg = -1;              //右弯钩方向    -1表示内弯钩  1表示外弯钩
        /// <summary>
        /// Comma-separated text settings. CreateBlock and CreateNumberText parse item 0 as an
        /// integer text height, and CreateBlock also uses items 1 and 2 when there are exactly
        /// three items. SetTextHeights takes a string in the same form. It is written to xdata from
        /// version 2 on.
        /// </summary>
        public string ZG = "";
        /// <summary>
        /// Record and reference of the drawn block. CreateBlock and BreakAt set blockRecordId, and
        /// InsertBlock sets blockReferenceId. Both ids start as ObjectId.Null.
        /// </summary>
        internal ObjectId blockRecordId;
        internal BlockReference blockReference;
        internal ObjectId blockReferenceId;
        /// <summary>
        /// Last value entered at the WGFS 3 prompt in CreateBlock. Because it is static, all
        /// instances share it. Zero means no value has been entered yet, and the length-based
        /// default is used in its place.
        /// </summary>
        public static int UXGWGCD;

        #region 方法



        #region 执行

        /// <summary>
        /// Fills entities with one line per bar of the referenced block, produced by
        /// SteelShape.GetLine(true, true, -1), plus copies of the block's texts. While looping it
        /// copies each bar's xdata onto the block reference, and it empties the reference's xdata
        /// afterwards. All of this is committed with the transaction.
        /// </summary>
        internal void CollectEntities(DBObjectCollection entities)
        {
            Transaction transaction10 = CADDraw.Tool.Tools.WorkingTransaction();
            using (transaction10)
            {
                BlockTable blockTable = CADDraw.Tool.BlockTools.WorkingBlockTable(transaction10);
                BlockTableRecord blockRecord = transaction10.GetObject(blockTable[blockReference.Name], OpenMode.ForRead) as BlockTableRecord;
                ((DBObject)blockReference).UpgradeOpen();//将块参照升级为可写性打开
                // Only Line and DBText members are taken; polylines and any other entities in the
                // record are skipped.
                foreach (ObjectId id2 in blockRecord)
                {
                    Entity EntityOld = transaction10.GetObject(id2, OpenMode.ForWrite) as Entity;
                    if (EntityOld is Line)
                    {
                        ResultBuffer xData = EntityOld.GetXDataForApplication(AutoDraw.AppName);
                        SteelShape tempShape = new SteelShape(EntityOld as Line, xData.AsArray());
                        ((DBObject)blockReference).XData = xData; //额外增加给块参照
                        entities.Add(tempShape.GetLine(true, true, -1));
                    }
                    else if (EntityOld is DBText)
                    {
                        // Texts are cloned and their xdata is replaced by an empty buffer before
                        // they are handed out.
                        DBText dBText2 = (DBText)EntityOld.Clone();
                        ((DBObject)dBText2).XData = new ResultBuffer();
                        entities.Add((DBObject)dBText2);
                    }
                }
                ((DBObject)blockReference).XData = new ResultBuffer(); //额外增加给块参照
                transaction10.Commit();
            }
        }

        /// <summary>
        /// Adds grips for the run. The first is a grip at the text point with index 0. Then, for
        /// each bar, it adds the SteelShape's own grips plus start, end and mid grips tagged with
        /// the bar's xdata item 18. Last comes a grip at Spt that carries the four corners of the
        /// run rectangle. The active document stays locked for the whole call and is released at
        /// the end.
        /// </summary>
        internal void AddGrips(GripDataCollection GripDatas)
        {
            DocumentLock documentLock = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.LockDocument();
            Transaction transaction10 = CADDraw.Tool.Tools.WorkingTransaction();
            using (transaction10)
            {
                BlockTable blockTable = CADDraw.Tool.BlockTools.WorkingBlockTable(transaction10);
                BlockTableRecord blockRecord = transaction10.GetObject(blockTable[blockReference.Name], OpenMode.ForRead) as BlockTableRecord;
                EGrip eGrip1 = new EGrip();
                eGrip1.Tag = EDrawType.HuaChengZaoJin.ToString();
                eGrip1.GripPoint = TextPoint;
                eGrip1.index = 0;
                GripDatas.Add(eGrip1);
                Vector3d normal;
                Point3dCollection pts;
                EGrip eGrip3;
                foreach (ObjectId id2 in blockRecord)
                {
                    Entity EntityOld = transaction10.GetObject(id2, OpenMode.ForRead) as Entity;
                    if (EntityOld is Line)
                    {
                        Line line1 = EntityOld as Line;
                        TypedValue[] TypeOut = line1.GetXDataForApplication(AutoDraw.AppName).AsArray();
                        // Item 18 of the bar xdata is read as a string and travels as Tag2 on the
                        // three bar grips, tying each grip back to its bar.
                        string text6 = (string)TypeOut[18].Value;
                        // Bar coordinates are in block space, and adding Position - Origin moves
                        // them into the drawing. Example: a reference at (1000,500) with origin
                        // (0,0) moves a bar end at (50,125) to (1050,625).
                        Vector3d pianyi = blockReference.Position - blockRecord.Origin;
                        SteelShape tempShape = new SteelShape(line1, TypeOut);
                        tempShape.Spt += pianyi;
                        tempShape.Ept += pianyi;
                        tempShape.GetGripPoints(GripDatas);
                        EGrip eGrip2 = new EGrip();
                        eGrip2.Tag = EDrawType.HuaChengZaoJingJingZhao.ToString();
                        eGrip2.Tag2 = text6;
                        eGrip2.GripPoint = tempShape.Spt;
                        GripDatas.Add(eGrip2);

                        eGrip2 = new EGrip();
                        eGrip2.Tag = EDrawType.HuaChengZaoJingJingZhaoEnd.ToString();
                        eGrip2.Tag2 = text6;
                        eGrip2.GripPoint = tempShape.Ept;
                        GripDatas.Add(eGrip2);

                        eGrip2 = new EGrip();
                        eGrip2.Tag = EDrawType.HuaChengZaoJingJingZhaoMid.ToString();
                        eGrip2.Tag2 = text6;
                        // The mid grip also carries the unit direction from the bar's start to its
                        // end.
                        eGrip2.Direction = (tempShape.Ept - tempShape.Spt).GetNormal();
                        eGrip2.GripPoint = CADDraw.Tool.Tools.MidPoint(tempShape.Spt, tempShape.Ept);
                        GripDatas.Add(eGrip2);
                    }
                }
                normal = vec.GetNormal();
                // vector3d2 is the left-hand normal. For a run along +X with Qianghou 200 the
                // corners are Spt+(0,100), Ept+(0,100), Ept-(0,100) and Spt-(0,100), in order
                // round the rectangle. The halving here is floating point, unlike the integer
                // Qianghou/2 used elsewhere.
                Vector3d vector3d2 = normal.RotateBy(1.5707963267948966, Vector3d.ZAxis);
                SelectionFilter selectionFilter = new SelectionFilter(new TypedValue[]
                {
                    new TypedValue(8, AutoDraw.LayerName_QiangLJ)
                });
                pts = new Point3dCollection();
                pts.Add(Spt + vector3d2 * (double)Qianghou / 2.0);
                pts.Add(Ept + vector3d2 * (double)Qianghou / 2.0);
                pts.Add(Ept + -vector3d2 * (double)Qianghou / 2.0);
                pts.Add(Spt + -vector3d2 * (double)Qianghou / 2.0);
                eGrip3 = new EGrip();
                eGrip3.pts = pts;
                eGrip3.Tag = EDrawType.HuaChengZaoJinBCD.ToString();
                eGrip3.GripPoint = this.Spt;
                GripDatas.Add(eGrip3);
                transaction10.Commit();
            }
            documentLock.Dispose();

        }

        /// <summary>
        /// Adds one hashtable row describing this run's ties to arrL, or nothing when the count
        /// comes to zero. Ribs in lis are counted with CountLaGou, skipping any rib whose midpoint
        /// lies within three times the menu SPJ_QiangHou of a rib already counted. With
        /// SPJ_QiangHou 200, a rib 500 from a counted one is skipped and one 700 away is counted.
        /// The total is multiplied by count before it is stored.
        /// </summary>
        public void addLaGou(ArrayList arrL, QiangExport form, List<VerticalRibShape> lis)
        {
            string text8 = form.Text2;
            Hashtable hashtable = new Hashtable();
            string text2 = LaGou;
            PartSpec laGouSpec = new PartSpec(text2);
            string text = "";
            hashtable.Add("hasLaGou", 1);
            // Only the part of the PartSpec text before the first '@' goes into the spec entry.
            hashtable.Add("LaGouGuiGeStr", laGouSpec.ToString().Split(new char[]
            {
                '@'
            })[0]);

            int num7 = 0;
            List<Point3d> list = new List<Point3d>();
            for (int j = 0; j < lis.Count; j++)
            {
                bool flag2 = false;
                for (int k = 0; k < list.Count; k++)
                {
                    Vector3d vector3d = list[k] - CADDraw.Tool.Tools.MidPoint(lis[j].EndPoint, lis[j].StartPoint);
                    if (vector3d.Length < (double)CADDraw.Attributes.EQiangMenu.Current.SPJ_QiangHou * 3.0)
                    {
                        flag2 = true;
                        break;
                    }
                }
                if (!flag2)
                {
                    //计算拉钩
                    num7 += this.CountLaGou(lis[j], QiangJiSuan.CJ, ref text);

                    // Only midpoints of counted ribs are remembered, so later ribs are compared
                    // against counted ribs and not against skipped ones. The kind text that ends
                    // up in the row comes from the last counted rib.
                    list.Add(CADDraw.Tool.Tools.MidPoint(lis[j].EndPoint, lis[j].StartPoint));
                }
            }
            if (num7 == 0)
            {
                return;
            }
            hashtable.Add("LaGouCount", num7 * this.count);

            string[] array = new string[1];
            // The size entry is Qianghou minus the integer in form.Text2: Qianghou 200 and Text2
            // "30" give "170". int.Parse throws FormatException when Text2 is not a plain integer.
            array[0] = (Qianghou - int.Parse(text8)).ToString();
            string[] laGouSize = array;
            // The length text is "2", then the part of LaGou after the first '@', then the kind
            // from CountLaGou ("1" or "2"). For example, "A6@600" with kind "1" gives "26001". If
            // LaGou has no '@', Split returns one item and index 1 throws
            // IndexOutOfRangeException.
            string text5 = "2" + text2.Split(new char[]
            {
                '@'
            })[1] + text;
            hashtable.Add("LaGouExcelDataStr", laGouSize);
            if (text5 != "")
            {
                hashtable.Add("LaGouChangdu", text5);
            }
            hashtable.Add("LaGouOrGouBian", "2");
            arrL.Add(hashtable);
        }
        /// <summary>
        /// Recomputes joints with Jietou.ComputeJt for bars of the referenced block, then calls
        /// GetLine(true, false, -1) on each with its line opened for write. With pt given, only
        /// bars whose SteelShape.IsSelSteel accepts pt are touched; with pt null every bar is. Does
        /// nothing when blockReference is null.
        /// </summary>
        internal void RefreshSteel(Point3d? pt = null)
        {
            if (this.blockReference != null)
            {
                Transaction transaction10 = CADDraw.Tool.Tools.WorkingTransaction();
                using (transaction10)
                {
                    BlockTable blockTable = CADDraw.Tool.BlockTools.WorkingBlockTable(transaction10);
                    BlockTableRecord blockRecord = transaction10.GetObject(blockTable[blockReference.Name], OpenMode.ForRead) as BlockTableRecord;
                    foreach (ObjectId id2 in blockRecord)
                    {
                        Entity EntityOld = transaction10.GetObject(id2, OpenMode.ForWrite) as Entity;
                        if (EntityOld is Line)
                        {
                            Line line1 = EntityOld as Line;
                            ResultBuffer tempBuf = line1.GetXDataForApplication(AutoDraw.AppName);
                            SteelShape ss = new SteelShape(line1, tempBuf.AsArray());
                            if (!pt.HasValue || (pt.HasValue && ss.IsSelSteel(pt.Value)))
                            {
                                Jietou.ComputeJt(ss);
                                Line e = ss.GetLine(true, false, -1);
                            }
                        }
                    }
                    transaction10.Commit();
                }
            }
        }
        /// <summary>
        /// Counts ties for one rib. The length used is the rib length + 80 - SteelSpec.Repeats*2,
        /// and the height is CengGao. LaGouClass supplies the spacings X and Y and the IsMei flag.
        /// kind is set to "1" for the plain pattern or "2" for the IsMei pattern before countOnly
        /// is checked, so it is set in both modes.
        /// </summary>
        private int CountLaGou(VerticalRibShape rib, bool countOnly, ref string kind)
        {
            int num = 0;
            LaGouClass laGouClass = new LaGouClass(LaGou);
            Vector3d vector3d = rib.EndPoint - rib.StartPoint;
            vector3d.GetNormal();
            double num2;
            double num3;
            Vector3d vector3d2;
            vector3d2 = rib.EndPoint - rib.StartPoint;
            num2 = vector3d2.Length + 80.0 - rib.SteelSpec.Repeats * 2;
            num3 = (double)CengGao;
            if (!laGouClass.IsMei)
            {
                kind = "1";
                // Plain pattern: round(L/X) + 1 positions along, times H/Y rows, rounded. Example
                // with L 3000, X 600, H 3000, Y 600: (5+1)*5 = 30. Math.Round rounds halves to
                // even, so 2.5 becomes 2.
                num = (int)Math.Round((Math.Round(num2 / laGouClass.X) + 1.0) * (num3 / laGouClass.Y));
            }
            else
            {
                kind = "2";
                // IsMei pattern: round(L/X)*round(H/Y), plus ceil((L - X/2)/X)*ceil((H - Y/2)/Y).
                // With the same numbers the first part is 5*5 = 25. Then (3000-300)/600 = 4.5 is
                // raised to 5 on both sides, which adds 25 for a total of 50.
                double num4 = (num2 - laGouClass.X / 2) / laGouClass.X;
                num = (int)(Math.Round(num2 / laGouClass.X) * Math.Round(num3 / laGouClass.Y));
                double num5 = (num3 - laGouClass.Y / 2) / laGouClass.Y;
                // The % 1.0 test raises a positive value with a fractional part to the next whole
                // number and leaves a whole value as it is.
                if (num4 % 1.0 > 0.0)
                {
                    num4 = (int)num4 + 1;
                }
                else
                {
                    num4 = (int)num4;
                }
                if (num5 % 1.0 > 0.0)
                {
                    num5 = (int)num5 + 1;
                }
                else
                {
                    num5 = (int)num5;
                }
                num += (int)(num4 * num5);
            }
            // countOnly replaces the count above with round(L/X), the positions along the rib
            // only; with L 3000 and X 600 that is 5.
            if (countOnly)
            {
                num = (int)Math.Round(num2 / laGouClass.X);
                return num;
            }
            return num;
        }
        /// <summary>
        /// Sets SL on every bar of the block from CengGao as (CengGao - SPJzb - 50)/jj1 + 2.001 -
        /// Gssr, truncated to int. Example: CengGao 3000, SPJzb 100, jj1 200 and Gssr 0 give
        /// 2850/200 = 14.25, then 16.251, so 16. The extra 0.001 lets a quotient that float
        /// arithmetic leaves a hair below a whole number still truncate up to it.
        /// </summary>
        internal void UpdateSteelCount()
        {
            Transaction transaction = CADDraw.Tool.Tools.WorkingTransaction();
            using (transaction)
            {
                if (this.blockReference == null)
                {
                    this.blockReference = (transaction.GetObject(this.blockReferenceId, OpenMode.ForWrite) as BlockReference);
                }
                BlockTable blockTable = CADDraw.Tool.BlockTools.WorkingBlockTable(transaction);
                BlockTableRecord blockRecord = transaction.GetObject(blockTable[blockReference.Name], OpenMode.ForWrite) as BlockTableRecord;
                foreach (ObjectId id2 in blockRecord)
                {
                    Entity EntityOld = transaction.GetObject(id2, OpenMode.ForWrite) as Entity;
                    if (EntityOld is Line)
                    {
                        Line line1 = EntityOld as Line;
                        ResultBuffer tempBuf = line1.GetXDataForApplication(AutoDraw.AppName);
                        SteelShape tempShape = new SteelShape(line1, tempBuf.AsArray());
                        tempShape.SL = (int)(((float)this.CengGao - (float)this.SPJzb - 50f) / (float)tempShape.JbZj.jj1 + 2.001 - (double)CADDraw.Attributes.EMenu.Current.Gssr);
                        Line e = tempShape.GetLine(true, false, -1);
                    }
                }
                transaction.Commit();
            }
        }
        /// <summary>
        /// Tells whether the midpoint of rib lies strictly inside the axis-aligned box around this
        /// block's bars. The box takes both ends of bars whose SPJType matches one of the listed
        /// texts. For the third text it also takes two points offset Qianghou + Pianyi*2 to the
        /// bar's right, and it takes the bounds of any polylines. All points are moved into drawing
        /// coordinates by Position - Origin.
        /// </summary>
        internal bool ContainsRib(VerticalRibShape rib)
        {
            Vector3d xAxis = Vector3d.XAxis;
            Point3dCollection point3dCollection = new Point3dCollection();
            DocumentLock documentLock = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.LockDocument();
            Transaction transaction = CADDraw.Tool.Tools.WorkingTransaction();
            using (transaction)
            {
                BlockTable blockTable = CADDraw.Tool.BlockTools.WorkingBlockTable(transaction);
                BlockTableRecord btr = transaction.GetObject(blockTable[this.blockReference.Name], OpenMode.ForWrite) as BlockTableRecord;
                xAxis = this.blockReference.Position - btr.Origin;
                int num = 0;
                foreach (ObjectId id in btr)
                {
                    Entity entity = transaction.GetObject(id, OpenMode.ForRead) as Entity;
                    if (entity is Line)
                    {
                        SteelShape steelShape = new SteelShape(entity as Line, (entity as Line).GetXDataForApplication(AutoDraw.AppName).AsArray());
                        int num2 = this.blockReference.AttributeCollection.Count;
                        if (num == 0)
                        {
                            steelShape.BH = this.Number.Replace('+', ' ');
                        }
                        if (steelShape.SPJType.Contains("水平金[外含]") || steelShape.SPJType.Contains("水平金[外含]抗震"))
                        {
                            point3dCollection.Add(steelShape.Spt);
                            point3dCollection.Add(steelShape.Ept);
                        }
                        else if (steelShape.SPJType.Contains("水平金[平直]") || steelShape.SPJType.Contains("水平金[平直]抗震"))
                        {
                            point3dCollection.Add(steelShape.Spt);
                            point3dCollection.Add(steelShape.Ept);
                        }
                        else if (steelShape.SPJType == "水平金[槽形楼梯踏步梁 ]")
                        {
                            point3dCollection.Add(steelShape.Spt);
                            point3dCollection.Add(steelShape.Ept);
                            Vector3d vector3d = steelShape.Ept - steelShape.Spt;
                            vector3d = vector3d.GetNormal();
                            // Rotating by -90° gives the right-hand normal. With Qianghou 200 and
                            // Pianyi 25, the extra points sit 250 to that side of both bar ends.
                            Vector3d vector3d2 = vector3d.RotateBy(-1.5707963267948966, Vector3d.ZAxis);
                            point3dCollection.Add(steelShape.Spt + vector3d2 * (double)(this.Qianghou + this.Pianyi * 2));
                            point3dCollection.Add(steelShape.Ept + vector3d2 * (double)(this.Qianghou + this.Pianyi * 2));
                        }
                    }
                    else if (entity is Polyline)
                    {
                        Polyline polyline = entity as Polyline;
                        point3dCollection.Add(polyline.Bounds.Value.MinPoint);
                        point3dCollection.Add(polyline.Bounds.Value.MaxPoint);
                    }
                    num++;
                }
            }
            // The transaction is disposed without Commit. Its only database work was opening and
            // reading entities.
            documentLock.Dispose();
            // Minimums start at double.MaxValue and maximums at double.MinValue, so the first
            // point sets both. With no collected points they stay that way and the test below
            // fails.
            double num3 = double.MaxValue;
            double num4 = double.MaxValue;
            double num5 = double.MinValue;
            double num6 = double.MinValue;
            for (int i = 0; i < point3dCollection.Count; i++)
            {
                Point3d point3d = point3dCollection[i];
                Point3d point3d2 = point3d.TransformBy(Matrix3d.Displacement(xAxis));
                if (num3 > point3d2.X)
                {
                    num3 = point3d2.X;
                }
                if (num4 > point3d2.Y)
                {
                    num4 = point3d2.Y;
                }
                if (num5 < point3d2.X)
                {
                    num5 = point3d2.X;
                }
                if (num6 < point3d2.Y)
                {
                    num6 = point3d2.Y;
                }
            }
            Point3d point3d3 = CADDraw.Tool.Tools.MidPoint(rib.StartPoint, rib.EndPoint);
            // The comparisons are strict: a midpoint exactly on the box edge counts as outside,
            // and a box of zero height or width contains nothing. Example: a box with X 0..3000
            // and Y -125..125 contains (1500,0) but not (3000,0).
            if (point3d3.X > num3 && point3d3.Y > num4 && point3d3.X < num5 && point3d3.Y < num6)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 管理

        /// <summary>
        /// Treats two runs as the same when their three spec strings, Qianghou, Paishu, CengGao and
        /// LaGou match. Their block records must also hold the same number of bar lines, and those
        /// lines must pass SameAttributes pair by pair in record order. The field checks come
        /// first, so most differences return before any database access. The same bars in a
        /// different record order give false.
        /// </summary>
        internal bool IsSameAs(ShuiPingJin other)
        {
            if (this.SpjIns != other.SpjIns || this.SpjMid != other.SpjMid || this.SpjOut != other.SpjOut)
            {
                return false;
            }
            if (Qianghou != other.Qianghou)
            {
                return false;
            }
            if (this.Paishu != other.Paishu || this.CengGao != other.CengGao || this.LaGou != other.LaGou)
            {
                return false;
            }
            Transaction transaction = Tools.WorkingTransaction();
            using (transaction)
            {
                if (this.blockReference == null)
                {
                    this.blockReference = (transaction.GetObject(this.blockReferenceId, OpenMode.ForRead) as BlockReference);
                }
                if (other.blockReference == null)
                {
                    other.blockReference = (transaction.GetObject(other.blockReferenceId, OpenMode.ForRead) as BlockReference);
                }
                BlockTable blockTable = CADDraw.Tool.BlockTools.WorkingBlockTable(transaction);
                BlockTableRecord[] array = new BlockTableRecord[2];
                array[0] = (transaction.GetObject(blockTable[this.blockReference.Name], OpenMode.ForRead) as BlockTableRecord);
                array[1] = (transaction.GetObject(blockTable[other.blockReference.Name], OpenMode.ForRead) as BlockTableRecord);
                List<SteelShape>[] array2 = new List<SteelShape>[2];
                for (int i = 0; i < 2; i++)
                {
                    array2[i] = new List<SteelShape>();
                    foreach (ObjectId id in array[i])
                    {
                        Line entity = transaction.GetObject(id, OpenMode.ForRead) as Entity as Line;
                        if (entity != null)
                        {
                            array2[i].Add(new SteelShape(entity, entity.GetXDataForApplication(AutoDraw.AppName).AsArray()));
                        }
                    }
                }
                // A different number of bar lines decides the result before any pair is compared.
                if (array2[0].Count != array2[1].Count)
                {
                    return false;
                }
                for (int j = 0; j < array2[0].Count; j++)
                {
                    if (!array2[0][j].SameAttributes(array2[1][j]))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Applies spec at index to every bar line through SteelShape.ApplyBend and to every
        /// polyline through PolyShape.UpdateSpec. It then rewrites the reference xdata from this
        /// object's fields. Runs in the caller's transaction, which has to commit, and needs
        /// blockReference set.
        /// </summary>
        internal void UpdateSpec(int index, PartSpec spec, Transaction transaction)
        {
            BlockTable blockTable = CADDraw.Tool.BlockTools.WorkingBlockTable(transaction);
            foreach (ObjectId id in (transaction.GetObject(blockTable[this.blockReference.Name], OpenMode.ForWrite) as BlockTableRecord))
            {
                Entity entity = transaction.GetObject(id, OpenMode.ForWrite) as Entity;
                if (entity is Line)
                {
                    Line line = entity as Line;
                    ResultBuffer xData = line.GetXDataForApplication(AutoDraw.AppName);
                    new SteelShape(line, xData.AsArray()).ApplyBend(index, spec);
                }
                else if (entity is Polyline)
                {
                    Polyline polyline = entity as Polyline;
                    ResultBuffer xData = polyline.GetXDataForApplication(AutoDraw.AppName);
                    new PolyShape(polyline, xData.AsArray()).UpdateSpec(index, spec);
                }
            }
            this.WriteXData(transaction);
        }

        /// <summary>
        /// Sets the text of every DBText in the record. When colorIndex is 0 or more, it also
        /// recolours every entity of the record, bars included; the default of -1 leaves colours
        /// alone. Because the shared block record is edited, every reference to it shows the
        /// change. Runs in the caller's transaction.
        /// </summary>
        internal void SetNumberText(string text, Transaction transaction, int colorIndex = -1)
        {
            if (this.blockReference == null)
            {
                this.blockReference = (transaction.GetObject(this.blockReferenceId, OpenMode.ForWrite) as BlockReference);
            }
            BlockTable blockTable = CADDraw.Tool.BlockTools.WorkingBlockTable(transaction);
            foreach (ObjectId id in (transaction.GetObject(blockTable[this.blockReference.Name], OpenMode.ForWrite) as BlockTableRecord))
            {
                Entity entity = transaction.GetObject(id, OpenMode.ForWrite) as Entity;
                if (entity is DBText)
                {
                    (entity as DBText).TextString = text;
                }
                if (colorIndex > -1)
                {
                    entity.ColorIndex = colorIndex;
                }
            }
        }

        /// <summary>
        /// Empty run. textPt and liJin are created so that LoadSettings and AddRibPolylines can use
        /// them, and both ids start as ObjectId.Null.
        /// </summary>
        public ShuiPingJin()
        {
            this.textPt = new Point3dCollection();
            this.liJin = new List<VerticalRibShape>();
            this.blockRecordId = ObjectId.Null;
            this.blockReferenceId = ObjectId.Null;

        }
        /// <summary>
        /// Run from p1 to p2 with vec = p2 - p1. CreateBlock needs these two points before it can
        /// lay out textPt.
        /// </summary>
        public ShuiPingJin(Point3d p1, Point3d p2)
        {
            this.textPt = new Point3dCollection();
            this.liJin = new List<VerticalRibShape>();
            this.blockRecordId = ObjectId.Null;
            this.blockReferenceId = ObjectId.Null;
            this.Spt = p1;
            this.Ept = p2;
            this.vec = p2 - p1;
        }
        /// <summary>
        /// ReDraw用
        /// </summary>
        /// <param name="br"></param>
        /// <param name="xData"></param>
        public ShuiPingJin(BlockReference br, TypedValue[] xData)
        {
            // Rebuilds a run from a block reference and its xdata, reading indices in GetBuffer's
            // append order from Version at 2 onward. Each cast must match the boxed type written
            // there; for example, Paishu and WGFS were written as 16-bit integers and unbox as
            // short. A type mismatch or a short array throws. The message then goes to the editor,
            // and the remaining fields keep their defaults.
            this.textPt = new Point3dCollection();
            this.liJin = new List<VerticalRibShape>();
            this.blockRecordId = ObjectId.Null;
            this.blockReferenceId = ObjectId.Null;
            try
            {
                this.blockReference = br;
                this.Version = (short)xData[2].Value;
                // Index 3 holds vec stored as a point. Spt is then replaced by the reference
                // position, so Ept = position + vec follows the reference wherever it was moved.
                this.Spt = (Point3d)xData[3].Value;
                this.vec = new Vector3d(this.Spt.X, Spt.Y, Spt.Z);
                this.Spt = blockReference.Position;
                this.Ept = this.Spt + this.vec;
                this.SPJzb = (int)xData[4].Value;
                this.Number = (string)xData[5].Value;
                this.SpjIns = (string)xData[6].Value;
                this.SpjOut = (string)xData[7].Value;
                this.SpjMid = (string)xData[8].Value;
                this.Qianghou = (int)xData[9].Value;
                this.Pianyi = (int)xData[10].Value;
                this.Bhc = (int)xData[11].Value;
                this.Paishu = (short)xData[12].Value;
                this.CengGao = (int)xData[13].Value;
                this.LaGou = (string)xData[14].Value;
                this.WGFS = (short)xData[15].Value;
                this.JtType = (string)xData[16].Value;
                this.JtCD = (string)xData[17].Value;
                this.YcCD = (int)xData[18].Value;
                this.Zwg = (string)xData[19].Value;
                this.Fwg = (string)xData[20].Value;
                Point3d pt2 = (Point3d)xData[21].Value;
                this.TextVec = new Vector3d(pt2.X, pt2.Y, pt2.Z);
                this.CeBhc = (int)xData[22].Value;
                // ZG is present only from version 2 on. Older data gets the default built from the
                // menu text heights, the same string LoadSettings builds.
                if (this.Version > 1)
                {
                    this.ZG = (string)xData[23].Value;
                }
                else
                {
                    this.ZG = CADDraw.Attributes.EQiangMenu.Current.QT_TextHeight.BHHeight + "mm,钢筋中心距,槽高度处,"
                        + CADDraw.Attributes.EQiangMenu.Current.QT_TextHeight.GGHeight + "mm,距槽底面,"
                        + CADDraw.Attributes.EQiangMenu.Current.QT_TextHeight.CDHeight;
                }
            }
            catch (System.Exception ex)
            {
                CADDraw.Tool.Tools.WorkingEditor.WriteMessage(ex.Message);//写消息
            }
        }
        /// <summary>
        /// Appends this run's xdata after the base entries: ShapeType 3, Version 2, then the fields
        /// in the fixed order the xdata constructor reads. It also sets ShapeType and Version on
        /// the object itself. Because Version is set to 2 just before the check, ZG is always
        /// written. A new field belongs at the end, read conditionally on a higher version as ZG
        /// is.
        /// </summary>
        public override void GetBuffer(List<TypedValue> bs)
        {
            base.GetBuffer(bs);
            this.ShapeType = 3;
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger16, ShapeType));
            this.Version = 2;
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger16, Version));
            // vec and TextVec are written as points under ExtendedDataXCoordinate and turned back
            // into vectors by the xdata constructor.
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataXCoordinate, new Point3d(this.vec.X, this.vec.Y, this.vec.Z)));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger32, this.SPJzb));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, this.Number));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, this.SpjIns));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, this.SpjOut));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, this.SpjMid));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger32, this.Qianghou));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger32, this.Pianyi));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger32, this.Bhc));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger16, this.Paishu));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger32, this.CengGao));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, this.LaGou));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger16, this.WGFS));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, this.JtType));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, this.JtCD));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger32, this.YcCD));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, this.Zwg));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, this.Fwg));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataXCoordinate, new Point3d(this.TextVec.X, TextVec.Y, TextVec.Z)));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger32, this.CeBhc));
            if (this.Version > 1)
            {
                bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, this.ZG));
            }
        }
        #endregion

        #region 属性
        /// <summary>
        /// Returns where the number text goes: the run midpoint moved sideways by Qianghou/2 +
        /// Pianyi + GGHeight + BHHeight, plus TextVec. num flips the side when the direction points
        /// left of the Y axis or straight down. That way the text stays on the same visual side
        /// whichever way the run was drawn. Example: a run along +X and a run along -X both put the
        /// default spot above the axis.
        /// </summary>
        public Point3d TextPoint
        {
            get
            {
                Vector3d vector3d = this.Ept - this.Spt;
                Vector3d normal = vector3d.GetNormal();
                int num = 1;
                vector3d = normal.GetNormal();
                double angleTo = vector3d.GetAngleTo(Vector3d.XAxis);
                if (angleTo > 1.5707963267948966 || (angleTo == 1.5707963267948966 && (vector3d = normal.GetNormal()).Y < 0.0))
                {
                    num = -1;
                }
                Vector3d vector3d2 = normal.RotateBy(-1.5707963267948966, Vector3d.ZAxis);
                Point3d point3d = CADDraw.Tool.Tools.MidPoint(this.Spt, this.Ept);
                Point3d point3d2 = point3d + (double)num * vector3d2 * (-(double)(Qianghou / 2 + Pianyi + CADDraw.Attributes.EQiangMenu.Current.QT_TextHeight.GGHeight + CADDraw.Attributes.EQiangMenu.Current.QT_TextHeight.BHHeight));
                return point3d2 + TextVec;
            }
            set
            {
                // Inverse of the getter: it stores value minus the default spot in TextVec.
                // Reading TextPoint afterwards returns value as long as Spt, Ept, Qianghou, Pianyi
                // and the text heights are unchanged.
                Vector3d vector3d = this.Ept - this.Spt;
                Vector3d normal = vector3d.GetNormal();
                Vector3d vector3d2 = normal.RotateBy(-1.5707963267948966, Vector3d.ZAxis);
                int num = 1;
                vector3d = normal.GetNormal();
                double angleTo = vector3d.GetAngleTo(Vector3d.XAxis);
                if (angleTo > 1.5707963267948966 || (angleTo == 1.5707963267948966 && (vector3d = normal.GetNormal()).Y < 0.0))
                {
                    num = -1;
                }
                Point3d point3d = CADDraw.Tool.Tools.MidPoint(this.Spt, this.Ept);
                Point3d point3d2 = point3d + (double)num * vector3d2 * (-(double)(Qianghou / 2 + Pianyi + CADDraw.Attributes.EQiangMenu.Current.QT_TextHeight.GGHeight + CADDraw.Attributes.EQiangMenu.Current.QT_TextHeight.BHHeight));
                TextVec = value - point3d2;
            }
        }
        #endregion
        /// <summary>
        /// Lays out the run from the current settings, using LoadSettings with the optional wall
        /// key, and builds a new block record from bar lines and the number text. It returns the
        /// record id; Spt and Ept must be set first. Each WGFS branch builds SteelShapes from
        /// textPt pairs, sets their hook data, shifts all entities by -Spt and adds them as one
        /// record. An attribute definition is added last. The record is not inserted here;
        /// InsertBlock does that.
        /// </summary>
        internal ObjectId CreateBlock(string wallKey = "")
        {

            this.LoadSettings(wallKey);
            // Text sizes come from ZG: item 0 for all three styles, and items 1 and 2 for the
            // second and third when ZG has exactly three items. Items that are not integers make
            // int.Parse throw.
            string[] zghcdsz = ZG.Split(',');
            var textstyle1 = new Autodesk.AutoCAD.GraphicsInterface.TextStyle();
            textstyle1.FileName = "TSSDRegular500.ttf";
            textstyle1.BigFontFileName = "tssdeng.shx";
            textstyle1.XScale = 0.7;
            textstyle1.TextSize = int.Parse(zghcdsz[0]);
            var zgtextstyle = textstyle1;
            var textstyle2 = new Autodesk.AutoCAD.GraphicsInterface.TextStyle();
            textstyle2.FileName = "TSSDRegular500.ttf";
            textstyle2.BigFontFileName = "🈶2🈯";
            textstyle2.XScale = 0.7;
            textstyle2.TextSize = int.Parse(zghcdsz[0]);
            var ggcdtextstyle = textstyle2;
            var textstyle3 = new Autodesk.AutoCAD.GraphicsInterface.TextStyle();
            textstyle3.FileName = "TSSDRegular500.ttf";
            textstyle3.BigFontFileName = "tssdeng.shx";
            textstyle3.XScale = 0.7;
            textstyle3.TextSize = int.Parse(zghcdsz[0]);
            var cdtextstyle = textstyle3;
            if (zghcdsz.Length == 3)
            {
                ggcdtextstyle.TextSize = int.Parse(zghcdsz[1]);
                cdtextstyle.TextSize = int.Parse(zghcdsz[2]);
            }
            Vector3d normal = (Ept - Spt).GetNormal();
            // A WGFS 3 run of 1500 or less is drawn as WGFS 2 instead. The field keeps the new
            // value and is saved with it: a 1200 run gets 2, while a 1600 run keeps 3.
            if (this.WGFS == 3)
            {
                if ((Ept - Spt).Length <= 1500.0)
                {
                    this.WGFS = 2;
                }
            }
            // WGFS 2 draws one bar on the textPt[5]–[6] row with hook data at both ends. The depth
            // is Qianghou - CeBhc*2 (150 for 200 and 25), with bend texts "90" and "-90". Value 2
            // matches none of the branches below, so this is the only record built.
            if (this.WGFS == 2)
            {

                SteelShape steelShape = new SteelShape(this.textPt[5], this.textPt[6]);
                steelShape.SetQiangXData(1, this);
                steelShape.ZD = new Point3d(90.0, Qianghou - CeBhc * 2, 0.0);
                steelShape.YD = new Point3d(90.0, Qianghou - CeBhc * 2, -steelShape.Length);
                steelShape.ZdbWg = "90";
                steelShape.YdbWg = "-90";
                steelShape.SPJType = "水平金[平直]";
                //标注编号
                DBText numberText = this.CreateNumberText(Number, this.textPt[0], normal);
                Transaction transaction10 = CADDraw.Tool.Tools.WorkingTransaction();
                using (transaction10)
                {
                    BlockTable blockTable = CADDraw.Tool.BlockTools.WorkingBlockTable(transaction10);
                    List<Entity> list = new List<Entity>();

                    Line line1 = steelShape.GetLine(true, false, -1);
                    // Moving by -Spt makes Spt the block origin, which matches InsertBlock placing
                    // the reference at Spt.
                    line1.TransformBy(Matrix3d.Displacement(-this.Spt.GetAsVector()));
                    list.Add(line1);
                    numberText.TransformBy(Matrix3d.Displacement(-this.Spt.GetAsVector()));
                    list.Add(numberText);

                    this.blockRecordId = CADDraw.Tool.BlockTools.AddBlockTableRecord(CADDraw.Tool.Tools.WorkingDatabase, transaction10, list);
                    transaction10.Commit();
                }
            }
            if (this.WGFS == 3)
            {
                // Default overlap by run length: under 2000 gives 800, under 3500 gives 1000, and
                // anything longer gives 1500. The user is then asked for a value, with UXGWGCD as
                // the default. On OK the entered value is used and remembered. On cancel the
                // length-based default is kept, even when UXGWGCD differs from it.
                int num = 1500;
                double length = (Ept - Spt).Length;
                if (length < 2000.0)
                {
                    num = 800;
                }
                else if (length < 3500.0)
                {
                    num = 1000;
                }

                if (UXGWGCD == 0)
                {
                    UXGWGCD = num;
                }
                PromptIntegerOptions promptIntegerOptions = new PromptIntegerOptions("输入一个数值");
                promptIntegerOptions.DefaultValue = UXGWGCD;
                PromptIntegerResult pir = CADDraw.Tool.Tools.WorkingEditor.GetInteger(promptIntegerOptions);
                if (pir.Status == PromptStatus.OK)
                {
                    num = pir.Value;
                    UXGWGCD = num;
                }
                // num2 comes from the EMenu Jtcd text. When the text contains "Y", Y is replaced
                // by the first signed integer in SpjIns and the result is passed to CalcByJs;
                // SpjIns with "+12" turns "35Y" into "35+12", and without a match Y is simply
                // removed. Otherwise, a text with digits is parsed whole by int.Parse, which
                // throws on other characters. Any other text leaves 0.
                string text3 = CADDraw.Attributes.EMenu.Current.Jtcd;
                double num2 = 0.0;
                if (text3.Contains("Y"))
                {
                    num2 = CADDraw.Tool.Tools.CalcByJs(text3.Replace("Y", new Regex(@"(\+|\-)[0-9]+").Match(SpjIns).Value));
                }
                else if (Regex.IsMatch(text3, "[0-9]+"))
                {
                    num2 = (double)int.Parse(CADDraw.Attributes.EMenu.Current.Jtcd);
                }
                // The first bar lies on the textPt[5] row and runs forward by L - 2*Bhc - num +
                // num2. The second lies on the textPt[8] row, from num - num2 past its start to
                // textPt[9]. Example: L 4000, Bhc 50, num 1000 and num2 0 make both bars 2900
                // long, ending at 2950 and starting at 1050 along the axis, so they overlap over
                // 1900. A positive num2 lengthens both.
                Point3d pt = textPt[5] + normal * ((Ept - Spt).Length - Bhc * 2 - num + num2);
                Point3d pt2 = textPt[8] + normal * (num - num2);
                SteelShape steelShape = new SteelShape(this.textPt[5], pt);
                SteelShape steelShape2 = new SteelShape(pt2, this.textPt[9]);
                DBText numberText = this.CreateNumberText(Number, this.textPt[0], normal);
                steelShape.SetQiangXData(3, this);
                steelShape2.SetQiangXData(1, this);
                // Both bars get hook data with depth Qianghou - CeBhc*2 and -num as the third
                // value: +90 on ZD of the first bar and -90 on YD of the second.
                steelShape.ZD = new Point3d(90.0, Qianghou - CeBhc * 2, -(double)num);
                steelShape2.YD = new Point3d(-90.0, Qianghou - CeBhc * 2, -(double)num);
                Transaction transaction101 = CADDraw.Tool.Tools.WorkingTransaction();
                using (transaction101)
                {
                    BlockTable blockTable = CADDraw.Tool.BlockTools.WorkingBlockTable(transaction101);
                    List<Entity> list = new List<Entity>();

                    Line line1 = steelShape.GetLine(true, false, -1);
                    line1.TransformBy(Matrix3d.Displacement(-Spt.GetAsVector()));
                    list.Add(line1);
                    line1 = steelShape2.GetLine(true, false, -1);
                    line1.TransformBy(Matrix3d.Displacement(-Spt.GetAsVector()));
                    list.Add(line1);
                    numberText.TransformBy(Matrix3d.Displacement(-Spt.GetAsVector()));
                    list.Add(numberText);
                    this.blockRecordId = CADDraw.Tool.BlockTools.AddBlockTableRecord(CADDraw.Tool.Tools.WorkingDatabase, transaction101, list);
                    transaction101.Commit();
                }
            }
            else if (this.WGFS == 1 || this.WGFS == 0)
            {
                Vector3d vector3d = normal.RotateBy(-1.5707963267948966, Vector3d.ZAxis);
                if (CADDraw.Attributes.EQiangMenu.Current.SPJ_PaiShu > 2)
                {
                    SteelShape steelShape = new SteelShape(this.textPt[5], this.textPt[6]);
                    SteelShape steelShape2 = new SteelShape(this.textPt[8], this.textPt[9]);
                    SteelShape steelShape3 = new SteelShape(this.textPt[11], this.textPt[12]);
                    DBText numberText = this.CreateNumberText(Number, this.textPt[0], normal);
                    steelShape.SetQiangXData(3, this);
                    steelShape2.SetQiangXData(2, this);
                    steelShape3.SetQiangXData(1, this);
                    Transaction transaction102 = CADDraw.Tool.Tools.WorkingTransaction();
                    using (transaction102)
                    {
                        BlockTable blockTable = CADDraw.Tool.BlockTools.WorkingBlockTable(transaction102);
                        List<Entity> list = new List<Entity>();

                        Line line1 = steelShape.GetLine(true, false, -1);
                        line1.TransformBy(Matrix3d.Displacement(-Spt.GetAsVector()));
                        list.Add(line1);
                        line1 = steelShape2.GetLine(true, false, -1);
                        line1.TransformBy(Matrix3d.Displacement(-Spt.GetAsVector()));
                        list.Add(line1);
                        line1 = steelShape3.GetLine(true, false, -1);
                        line1.TransformBy(Matrix3d.Displacement(-Spt.GetAsVector()));
                        list.Add(line1);
                        numberText.TransformBy(Matrix3d.Displacement(-Spt.GetAsVector()));
                        list.Add(numberText);

                        this.blockRecordId = CADDraw.Tool.BlockTools.AddBlockTableRecord(CADDraw.Tool.Tools.WorkingDatabase, transaction102, list);
                        transaction102.Commit();
                    }
                }
                else
                {
                    SteelShape steelShape4 = new SteelShape(this.textPt[5], this.textPt[6]);
                    SteelShape steelShape5 = new SteelShape(this.textPt[8], this.textPt[9]);
                    DBText item = this.CreateNumberText(Number, this.textPt[0], normal);
                    steelShape4.SetQiangXData(3, this);
                    steelShape5.SetQiangXData(1, this);
                    Transaction transaction103 = CADDraw.Tool.Tools.WorkingTransaction();
                    using (transaction103)
                    {
                        BlockTable blockTable = CADDraw.Tool.BlockTools.WorkingBlockTable(transaction103);
                        List<Entity> list = new List<Entity>();

                        Line line1 = steelShape4.GetLine(true, false, -1);
                        line1.TransformBy(Matrix3d.Displacement(-Spt.GetAsVector()));
                        list.Add(line1);
                        line1 = steelShape5.GetLine(true, false, -1);
                        line1.TransformBy(Matrix3d.Displacement(-Spt.GetAsVector()));
                        list.Add(line1);
                        item.TransformBy(Matrix3d.Displacement(-Spt.GetAsVector()));
                        list.Add(item);

                        this.blockRecordId = CADDraw.Tool.BlockTools.AddBlockTableRecord(CADDraw.Tool.Tools.WorkingDatabase, transaction103, list);
                        transaction103.Commit();
                    }
                }
            }
            else if (this.WGFS == 4 || this.WGFS == 5)
            {
                SteelShape steelShape6 = new SteelShape(this.textPt[5], this.textPt[6]);
                SteelShape steelShape7 = new SteelShape(this.textPt[8], this.textPt[9]);
                DBText numberText = this.CreateNumberText(Number, this.textPt[0], normal);
                steelShape6.SetQiangXData(3, this);
                steelShape7.SetQiangXData(1, this);
                int num3 = 90;
                if (this.WGFS == 5)
                {
                    num3 = 135;
                }
                steelShape6.ZD = new Point3d(90.0, Qianghou - CeBhc * 2, 0.0);
                steelShape6.YdbWg = num3.ToString();
                steelShape6.ZdbWg = num3.ToString();
                steelShape7.YD = new Point3d(-90.0, Qianghou - CeBhc * 2, 0.0);
                steelShape7.YdbWg = num3.ToString();
                steelShape7.ZdbWg = (-num3).ToString() ?? "";
                Transaction transaction104 = CADDraw.Tool.Tools.WorkingTransaction();
                using (transaction104)
                {
                    BlockTable blockTable = CADDraw.Tool.BlockTools.WorkingBlockTable(transaction104);
                    List<Entity> list = new List<Entity>();

                    Line line1 = steelShape6.GetLine(true, false, -1);
                    line1.TransformBy(Matrix3d.Displacement(-Spt.GetAsVector()));
                    list.Add(line1);
                    line1 = steelShape7.GetLine(true, false, -1);
                    line1.TransformBy(Matrix3d.Displacement(-Spt.GetAsVector()));
                    list.Add(line1);
                    numberText.TransformBy(Matrix3d.Displacement(-Spt.GetAsVector()));
                    list.Add(numberText);
                    this.blockRecordId = CADDraw.Tool.BlockTools.AddBlockTableRecord(CADDraw.Tool.Tools.WorkingDatabase, transaction104, list);
                    transaction104.Commit();
                }
            }
            else if (this.WGFS == 6)
            {
                SteelShape steelShape8 = new SteelShape(this.textPt[5], this.textPt[6]);
                SteelShape steelShape9 = new SteelShape(this.textPt[8], this.textPt[9]);
                DBText numberText = this.CreateNumberText(Number, this.textPt[0], normal);
                steelShape8.SetQiangXData(3, this);
                steelShape9.SetQiangXData(1, this);
                int num4 = 135;
                steelShape8.ZD = new Point3d(90.0, (double)(Qianghou - CeBhc * 2), 0.0);
                steelShape8.YD = new Point3d(90.0, (double)(Qianghou - CeBhc * 2), 0.0);
                steelShape8.YdbWg = num4.ToString();
                steelShape8.ZdbWg = num4.ToString();
                steelShape9.YD = new Point3d(-90.0, (double)(Qianghou - CeBhc * 2), 0.0);
                steelShape9.ZD = new Point3d(-90.0, (double)(Qianghou - CeBhc * 2), 0.0);
                steelShape9.YdbWg = num4.ToString();
                steelShape9.ZdbWg = num4.ToString();
                Transaction transaction105 = CADDraw.Tool.Tools.WorkingTransaction();
                using (transaction105)
                {
                    BlockTable blockTable = CADDraw.Tool.BlockTools.WorkingBlockTable(transaction105);
                    List<Entity> list = new List<Entity>();

                    Line line1 = steelShape8.GetLine(true, false, -1);
                    line1.TransformBy(Matrix3d.Displacement(-Spt.GetAsVector()));
                    list.Add(line1);
                    line1 = steelShape9.GetLine(true, false, -1);
                    line1.TransformBy(Matrix3d.Displacement(-Spt.GetAsVector()));
                    list.Add(line1);
                    numberText.TransformBy(Matrix3d.Displacement(-Spt.GetAsVector()));
                    list.Add(numberText);
                    this.blockRecordId = CADDraw.Tool.BlockTools.AddBlockTableRecord(CADDraw.Tool.Tools.WorkingDatabase, transaction105, list);
                    transaction105.Commit();
                }
            }
            // For a WGFS outside 0–6 no branch runs, so blockRecordId keeps its earlier value
            // (ObjectId.Null on a new object) when the attribute is added.
            zgtextstyle.Dispose();
            ggcdtextstyle.Dispose();
            cdtextstyle.Dispose();
            this.AddNumberAttribute();
            return this.blockRecordId;
        }
        #region 批量生图写原图

        //原图

        private bool DetectHookDirections()
        {
            // Looks for lines crossing a window around the run and sets the four hook flags from
            // the side those lines lie on. The window reaches Qianghou past both ends and Qianghou
            // to each side. Lines, polyline segments and the closing segments of closed polylines
            // all go through DealLineList into allLines. Returns true when any line remains after
            // filtering. A failed selection or an empty result sets the flags to -1, -1, 1, 1 and
            // returns false.
            try
            {
                Vector3d value = this.Ept - this.Spt;
                Vector3d normal = value.GetNormal();
                Vector3d vector3d = normal.RotateBy(1.5707963267948966, Vector3d.ZAxis);
                // Probe points sit 50 inside each end, and each end's flags are decided from the
                // lines near its own probe.
                Point3d point3d = this.Spt + normal * 50.0;
                Point3d point3d2 = this.Ept - normal * 50.0;
                PromptSelectionResult result = CADDraw.Tool.Tools.WorkingEditor.SelectCrossingWindow(this.Spt - normal * (double)this.Qianghou + vector3d * (double)this.Qianghou, this.Ept + normal * (double)this.Qianghou - vector3d * (double)this.Qianghou);
                List<double> dis1 = new List<double>();
                List<double> dis2 = new List<double>();
                List<Line> rowLines = new List<Line>();
                List<Line> colLines = new List<Line>();
                List<Line> allLines = new List<Line>();
                if (result.Status == PromptStatus.OK)
                {
                    SelectionSet value2 = result.Value;
                    Transaction transaction10 = CADDraw.Tool.Tools.WorkingTransaction();
                    using (transaction10)
                    {
                        ObjectId[] objectIds = value2.GetObjectIds();
                        for (int i = 0; i < objectIds.Length; i++)
                        {
                            ObjectId id = objectIds[i];
                            DBObject dbobject = transaction10.GetObject(id, OpenMode.ForRead);
                            //加入对梯子筋的拉钩的判断
                            if (dbobject.GetType().Name == "Line")
                            {
                                Line line = (Line)dbobject;
                                CADDraw.Tool.Tools.DealLineList(allLines, line);
                            }
                            else if (dbobject.GetType().Name == "Polyline")
                            {
                                Polyline polyline = dbobject as Polyline;
                                for (int j = 1; j < polyline.NumberOfVertices; j++)
                                {
                                    Line line2 = new Line(polyline.GetPoint3dAt(j - 1), polyline.GetPoint3dAt(j));
                                    CADDraw.Tool.Tools.DealLineList(allLines, line2);
                                }
                                if (polyline.Closed)
                                {
                                    Line line2 = new Line(polyline.GetPoint3dAt(polyline.NumberOfVertices - 1), polyline.GetPoint3dAt(0));
                                    CADDraw.Tool.Tools.DealLineList(allLines, line2);
                                }
                            }
                            //加入跌级洗手盆的梯形板平台处的增加拉钩
                            else if (dbobject.GetType().Name == "Polyline2d")
                            {
                                Polyline2d polyline = dbobject as Polyline2d;
                                Point3dCollection point3DCollection = CADDraw.Tool.Tools.GetPolyline2dPoints(polyline);
                                for (int j = 1; j < point3DCollection.Count; j++)
                                {
                                    Line line2 = new Line(point3DCollection[j - 1], point3DCollection[j]);
                                    CADDraw.Tool.Tools.DealLineList(allLines, line2);
                                }
                                if (polyline.Closed)
                                {
                                    Line line2 = new Line(point3DCollection[point3DCollection.Count - 1], point3DCollection[0]);
                                    CADDraw.Tool.Tools.DealLineList(allLines, line2);
                                }
                            }
                        }
                        List<Line> tempList = new List<Line>();
                        foreach (Line line in allLines)
                        {
                            value = line.Delta;
                            value = value.GetNormal();
                            // Lines whose rounded direction matches the perpendicular in absolute
                            // value are dropped, leaving lines that are not square to the run. For
                            // a run along +X the perpendicular is (0,1), so a vertical line is
                            // dropped and a horizontal one is kept. Rounding to one decimal also
                            // drops lines within about two degrees of square.
                            if (Math.Abs(Math.Round(value.X, 1)) == Math.Abs(Math.Round(vector3d.X, 1)))
                            {
                                value = line.Delta;
                                value = value.GetNormal();
                                if (Math.Abs(Math.Round(value.Y, 1)) == Math.Abs(Math.Round(vector3d.Y, 1)))
                                {
                                    tempList.Add(line);
                                }
                            }
                        }
                        foreach (Line line in tempList)
                        {
                            allLines.Remove(line);
                            line.Dispose();
                        }
                        if (allLines.Count == 0)
                        {
                            this.NLwg = -1;
                            this.NRwg = -1;
                            this.WLwg = 1;
                            this.WRwg = 1;
                            return false;
                        }
                        // Each remaining line goes into both rowLines and colLines, with its
                        // distance to Spt and to Ept. The two bubble sorts below order each list
                        // by that distance.
                        foreach (Line item in allLines)
                        {
                            rowLines.Add(item);
                            colLines.Add(item);
                            List<double> dis3 = dis1;
                            Point3d closestPointTo = item.GetClosestPointTo(this.Spt, false);
                            dis3.Add(closestPointTo.DistanceTo(this.Spt));
                            List<double> dis4 = dis2;
                            closestPointTo = item.GetClosestPointTo(this.Ept, false);
                            dis4.Add(closestPointTo.DistanceTo(this.Ept));
                        }
                    }
                    #region 遍历集合按大小排序
                    double num_temp = 0;
                    Line line_temp = new Line();
                    int length = dis1.Count;
                    //冒泡
                    for (; length > 0; length--)       //需排序的趟数,也反应开始排序的位置。一次冒泡,就走完长度length-1
                    {
                        for (int j = 0; j < length - 1; j++)
                        {
                            if (dis1[j] > dis1[j + 1]) //数组长度减一，控制数组下标不越界，j+1下同
                            {
                                num_temp = dis1[j];
                                line_temp = rowLines[j];
                                dis1[j] = dis1[j + 1];
                                rowLines[j] = rowLines[j + 1];
                                dis1[j + 1] = num_temp;
                                rowLines[j + 1] = line_temp;
                            }
                        }
                    }
                    int len2 = dis2.Count;
                    //冒泡
                    for (; len2 > 0; len2--)       //需排序的趟数,也反应开始排序的位置。一次冒泡,就走完长度length-1
                    {
                        for (int j = 0; j < len2 - 1; j++)
                        {
                            if (dis2[j] > dis2[j + 1]) //数组长度减一，控制数组下标不越界，j+1下同
                            {
                                num_temp = dis2[j];
                                line_temp = colLines[j];
                                dis2[j] = dis2[j + 1];
                                colLines[j] = colLines[j + 1];
                                dis2[j + 1] = num_temp;
                                colLines[j + 1] = line_temp;
                            }
                        }
                    }
                    #endregion

                    // num2 to num5 only supply the values written. A line on the left of the run
                    // sets WLwg or WRwg to 1, and a line on the right sets NLwg or NRwg to -1.
                    // Flags are not reset first, so earlier values stay wherever nothing matches.
                    int num2 = 1;
                    int num3 = 1;
                    int num4 = -1;
                    int num5 = -1;
                    for (int i = 0; i < rowLines.Count; i++)
                    {
                        Line line = rowLines[i];
                        Point3d closestPointTo = line.GetClosestPointTo(point3d, false);
                        // A line counts when its nearest point to the probe is closer than
                        // Qianghou/4*3, in integer arithmetic (200 gives 150, 250 gives 186).
                        // GetIntersection must also return something other than Point3d.Origin,
                        // which this check treats as no hit.
                        if (closestPointTo.DistanceTo(point3d) < (double)(this.Qianghou / 4 * 3) && CADDraw.Tool.Tools.GetIntersection(point3d, closestPointTo, line.StartPoint, line.EndPoint) != Point3d.Origin)
                        {
                            value = closestPointTo - point3d;
                            Vector3d normal2 = value.GetNormal();
                            // The sign of the 2D cross product of the run direction and the
                            // probe-to-line direction gives the side, with positive meaning left.
                            // Example: for a run along +X, a line at y = +80 gives (1,0)×(0,1) =
                            // 1, so WLwg becomes 1. A line at y = -80 gives -1 and sets NLwg to
                            // -1.
                            if (normal.X * normal2.Y - normal.Y * normal2.X > 0.0)
                            {
                                this.WLwg = (short)(-1 * num4);
                            }
                            else
                            {
                                this.NLwg = (short)(-1 * num2);
                            }
                        }
                    }
                    for (int i = 0; i < colLines.Count; i++)
                    {
                        Line line = colLines[i];
                        Point3d closestPointTo = line.GetClosestPointTo(point3d2, false);
                        if (closestPointTo.DistanceTo(point3d2) < (double)(this.Qianghou / 4 * 3) && CADDraw.Tool.Tools.GetIntersection(point3d2, closestPointTo, line.StartPoint, line.EndPoint) != Point3d.Origin)
                        {
                            value = closestPointTo - point3d2;
                            Vector3d normal2 = value.GetNormal();
                            if (normal.X * normal2.Y - normal.Y * normal2.X > 0.0)
                            {
                                this.WRwg = (short)(-1 * num5);
                            }
                            else
                            {
                                this.NRwg = (short)(-1 * num3);
                            }
                        }
                    }
                    // The filtered lines are disposed once the flags are set.
                    foreach (Line line in allLines)
                    {
                        line.Dispose();
                    }
                    return true;
                }
                this.NLwg = -1;
                this.NRwg = -1;
                this.WLwg = 1;
                this.WRwg = 1;
                return false;
            }
            catch (System.Exception e)
            {
                Tools.WorkingEditor.WriteMessage(e.Message);
                return false;
            }
        }


        #endregion
        /// <summary>
        /// Writes this run's bars into arrL. Polylines in the record go straight out through
        /// PolyShape.BuildSortedData, with Number as the item code. Bar lines are collected as
        /// SteelShapes, with SL set to num under QiangJiSuan.CJ or increased by num otherwise. Bars
        /// matching the first one are merged into it, and the rest are written with ToTable. Runs
        /// in the caller's transaction and needs blockReference set.
        /// </summary>
        internal void ExportSteel(Transaction transaction10, ArrayList arrL, QiangExport form, int num)
        {
            BlockTable blockTable = CADDraw.Tool.BlockTools.WorkingBlockTable(transaction10);
            BlockTableRecord blockRecord = transaction10.GetObject(blockTable[this.blockReference.Name], OpenMode.ForRead) as BlockTableRecord;
            List<SteelShape> steelShapes = new List<SteelShape>();

            foreach (ObjectId id2 in blockRecord)
            {
                Entity EntityOld = transaction10.GetObject(id2, OpenMode.ForRead) as Entity;
                if (EntityOld is Line)
                {
                    Line line1 = EntityOld as Line;
                    ResultBuffer xData = line1.GetXDataForApplication(AutoDraw.AppName);
                    steelShapes.Add(new SteelShape(line1, xData.AsArray()));
                    continue;
                }
                if (EntityOld is Polyline)
                {
                    Polyline line1 = EntityOld as Polyline;
                    ResultBuffer xData = line1.GetXDataForApplication(AutoDraw.AppName);
                    PolyShape polyShape = new PolyShape(EntityOld as Polyline, xData.AsArray());
                    polyShape.ItemCode = this.Number;
                    polyShape.BuildSortedData(arrL, "水平金[平直]");
                }
            }
            if (steelShapes.Count > 0)
            {
                for (int i = 0; i < steelShapes.Count; i++)
                {
                    if (QiangJiSuan.CJ)
                    {
                        steelShapes[i].SL = num;
                    }
                    else
                    {
                        steelShapes[i].SL += num;
                    }
                }
                if (steelShapes.Count > 1)
                {
                    // Only bars equal to the first one (SameAttributes) are merged into it, summing
                    // SL. Running backwards keeps RemoveAt from shifting indexes not yet visited.
                    for (int j = steelShapes.Count - 1; j > 0; j--)
                    {
                        if (steelShapes[0].SameAttributes(steelShapes[j]))
                        {
                            SteelShape steel2 = steelShapes[0];
                            steel2.SL += steelShapes[j].SL;
                            steelShapes.RemoveAt(j);
                        }
                    }
                }
                int num10 = 0;
                for (int op = 0; op < steelShapes.Count; op++)
                {
                    // Every written bar gets SameCount = count and BZ = the first capital A–Z
                    // letter of SPJType + "1*" + jj1. That gives, for example, "B1*200", or
                    // "1*200" when SPJType has no such letter. Only the first bar gets BH =
                    // Number.
                    steelShapes[op].SameCount = this.count;
                    if (num10 == 0)
                    {
                        steelShapes[op].BH = this.Number;
                    }
                    steelShapes[op].BZ = Regex.Match(steelShapes[op].SPJType, @"(([A-Z]))").Value + "1*" + steelShapes[op].JbZj.jj1;
                    steelShapes[op].ToTable(arrL);
                    num10++;
                }
            }
        }
        /// <summary>
        /// Fills the run's fields from the menu settings and computes textPt from Spt, Ept, Bhc,
        /// Qianghou and Pianyi, so Spt and Ept must already be set. A non-empty wallKey overrides
        /// Qianghou, the three specs, LaGou and CengGao from that wall table row. When WGFS ends up
        /// as 1, it also runs DetectHookDirections, which makes a selection in the editor.
        /// </summary>
        private void LoadSettings(string wallKey = "")
        {
            this.SpjIns = CADDraw.Attributes.EQiangMenu.Current.SPJ_ShuiPingJin.Inside;
            this.SpjMid = CADDraw.Attributes.EQiangMenu.Current.SPJ_ShuiPingJin.Middle;
            this.SpjOut = CADDraw.Attributes.EQiangMenu.Current.SPJ_ShuiPingJin.Outside;
            this.Number = CADDraw.Attributes.EQiangMenu.Current.SPJ_Number.Replace("@SPJ", "");
            this.Qianghou = CADDraw.Attributes.EQiangMenu.Current.SPJ_QiangHou;
            this.Pianyi = CADDraw.Attributes.EQiangMenu.Current.QT_ShuiPingJinOffset;
            this.Bhc = CADDraw.Attributes.EQiangMenu.Current.SPJ_DuanBHC;
            this.CeBhc = CADDraw.Attributes.EQiangMenu.Current.SPJ_DuanCEBHC;
            this.Paishu = CADDraw.Attributes.EQiangMenu.Current.SPJ_PaiShu;
            this.CengGao = CADDraw.Attributes.EQiangMenu.Current.SPJ_CengGao;
            this.LaGou = CADDraw.Attributes.EQiangMenu.Current.SPJ_LaGou;
            if (wallKey != "")
            {

                // The row is read as: [1] Qianghou; [2] the spec, either "inside,outside" or a
                // single spec used for all three; [4] LaGou; [5] CengGao, skipped when null or
                // empty. A non-integer [1] or [5] makes int.Parse throw. In the comma form SpjMid
                // takes the inside spec.
                string[] array = CADDraw.Attributes.EQiangMenu.Current.QiangBiaoData[wallKey];
                this.Qianghou = int.Parse(array[1]);
                string string1 = array[2];
                if (string1.Contains(","))
                {
                    this.SpjIns = string1.Split(',')[0];
                    this.SpjOut = string1.Split(',')[1];
                    this.SpjMid = this.SpjIns;
                }
                else
                {
                    this.SpjIns = array[2];
                    this.SpjOut = this.SpjIns;
                    this.SpjMid = this.SpjIns;
                }
                this.LaGou = array[4];
                if (array[5] != null && array[5] != "")
                {
                    this.CengGao = int.Parse(array[5]);
                }
            }
            string wanGouFS = CADDraw.Attributes.EQiangMenu.Current.SPJ_WanGouFS;
            // The menu strings map to WGFS 0–6 as listed, and any other string leaves WGFS as it
            // was.
            switch (wanGouFS)
            {
                case "正弯钩":
                    this.WGFS = 1;
                    break;
                case "反弯钩":
                    this.WGFS = 0;
                    break;
                case "U型弯钩":
                    this.WGFS = 2;
                    break;
                case "◆型弯钩":
                    this.WGFS = 3;
                    break;
                case "斜弯钩":
                    this.WGFS = 4;
                    break;
                case "▲型弯钩":
                    this.WGFS = 5;
                    break;
                case "钥匙型弯钩":
                    this.WGFS = 6;
                    break;
            }
            this.JtType = CADDraw.Attributes.EMenu.Current.Jtlx;
            this.JtCD = CADDraw.Attributes.EMenu.Current.Jtcd;
            this.YcCD = CADDraw.Attributes.EMenu.Current.Yccd;
            this.SPJzb = CADDraw.Attributes.EQiangMenu.Current.SPJ_ShuiPingJinZB;
            this.Zwg = CADDraw.Attributes.EQiangMenu.Current.ZhengWanGou;
            this.Fwg = CADDraw.Attributes.EQiangMenu.Current.FanWanGou;
            this.ZG = CADDraw.Attributes.EQiangMenu.Current.QT_TextHeight.BHHeight + "mm,钢筋中心距,槽高度处,"
                + CADDraw.Attributes.EQiangMenu.Current.QT_TextHeight.GGHeight + "mm,距槽底面,"
                + CADDraw.Attributes.EQiangMenu.Current.QT_TextHeight.CDHeight;

            Vector3d vector3d = this.Ept - this.Spt;
            Vector3d value = vector3d.GetNormal();
            Vector3d vector3d2 = value.RotateBy(-1.5707963267948966, Vector3d.ZAxis);
            Point3d point3d = this.Spt;
            Point3d point3d2 = this.Ept;
            // value becomes the Bhc-long step along the run that pulls bar ends inward. The num
            // flip below is the same as in TextPoint and picks the text side.
            value = value * (double)this.Bhc;
            this.textPt.Clear();
            int num = 1;
            vector3d = value.GetNormal();
            double angleTo = vector3d.GetAngleTo(Vector3d.XAxis);
            if (angleTo > 1.5707963267948966 || (angleTo == 1.5707963267948966 && (vector3d = value.GetNormal()).Y < 0.0))
            {
                num = -1;
            }
            Point3d point3d3 = CADDraw.Tool.Tools.MidPoint(point3d, point3d2);
            //文字点位置——中点
            Point3d point3d4 = point3d3 + (double)num * vector3d2 * (-(double)(Qianghou / 2 + Pianyi + CADDraw.Attributes.EQiangMenu.Current.QT_TextHeight.GGHeight + CADDraw.Attributes.EQiangMenu.Current.QT_TextHeight.BHHeight));
            if (this.Paishu < 3)//如果小于三排
            {
                // Two-row layout: rows at ±(Qianghou/2 + Pianyi), points 1–4 reaching 100 beyond
                // the bar ends, and 7 and 10 as the row midpoints. CreateBlock reads these indices
                // directly, so the adding order must stay as it is.
                this.textPt.Add(point3d4);
                this.textPt.Add(point3d + vector3d2 * (-(double)(Qianghou / 2 + Pianyi)) + value - value.GetNormal() * 100.0);
                this.textPt.Add(point3d2 + vector3d2 * (-(double)(Qianghou / 2 + Pianyi)) - value + value.GetNormal() * 100.0);
                this.textPt.Add(point3d + vector3d2 * (double)(Qianghou / 2 + Pianyi) + value - value.GetNormal() * 100.0);
                this.textPt.Add(point3d2 + vector3d2 * (double)(Qianghou / 2 + Pianyi) - value + value.GetNormal() * 100.0);
                this.textPt.Add(point3d + vector3d2 * (-(double)(Qianghou / 2 + Pianyi)) + value);
                this.textPt.Add(point3d2 + vector3d2 * (-(double)(Qianghou / 2 + Pianyi)) - value);
                this.textPt.Add(CADDraw.Tool.Tools.MidPoint(this.textPt[5], this.textPt[6]));
                this.textPt.Add(point3d + vector3d2 * (double)(Qianghou / 2 + Pianyi) + value);
                this.textPt.Add(point3d2 + vector3d2 * (double)(Qianghou / 2 + Pianyi) - value);
                this.textPt.Add(CADDraw.Tool.Tools.MidPoint(this.textPt[8], this.textPt[9]));
            }
            else//几排
            {
                // Three-row layout: as above, except that 3 and 4 sit at Qianghou/2 + Pianyi*2,
                // and a third row at Qianghou*2 + Pianyi*2, on the same side as 8/9, fills 11–13.
                // With Qianghou 200 and Pianyi 25 along +X, that third row lies at y = -450.
                this.textPt.Add(point3d4);
                this.textPt.Add(point3d + vector3d2 * (-(double)(Qianghou / 2 + Pianyi)) + value - value.GetNormal() * 100.0);
                this.textPt.Add(point3d2 + vector3d2 * (-(double)(Qianghou / 2 + Pianyi)) - value + value.GetNormal() * 100.0);
                this.textPt.Add(point3d + vector3d2 * (double)(Qianghou / 2 + Pianyi * 2) + value - value.GetNormal() * 100.0);
                this.textPt.Add(point3d2 + vector3d2 * (double)(Qianghou / 2 + Pianyi * 2) - value + value.GetNormal() * 100.0);
                this.textPt.Add(point3d + vector3d2 * (-(double)(Qianghou / 2 + Pianyi)) + value);
                this.textPt.Add(point3d2 + vector3d2 * (-(double)(Qianghou / 2 + Pianyi)) - value);
                this.textPt.Add(CADDraw.Tool.Tools.MidPoint(this.textPt[5], this.textPt[6]));
                this.textPt.Add(point3d + vector3d2 * (double)(Qianghou / 2 + Pianyi) + value);
                this.textPt.Add(point3d2 + vector3d2 * (double)(Qianghou / 2 + Pianyi) - value);
                this.textPt.Add(CADDraw.Tool.Tools.MidPoint(this.textPt[8], this.textPt[9]));
                this.textPt.Add(point3d + vector3d2 * (double)(Qianghou * 2 + Pianyi * 2) + value);
                this.textPt.Add(point3d2 + vector3d2 * (double)(Qianghou * 2 + Pianyi * 2) - value);
                this.textPt.Add(CADDraw.Tool.Tools.MidPoint(this.textPt[11], this.textPt[12]));
            }
            // Hook directions are detected only for WGFS 1.
            if (this.WGFS == 1)
            {
                this.DetectHookDirections();
            }
        }
        #region 原图钢筋标注编号
        //文字编号
        internal DBText CreateNumberText(string text, Point3d position, Vector3d direction)
        {
            // Makes a centred DBText in colour index 1 (red) at position, with its height taken
            // from the first ZG item. It is rotated along direction but kept readable: a direction
            // pointing left of vertical is reversed first, and a downward direction gets a
            // negative angle. So (-1,0) becomes (1,0) with rotation 0, (0,-1) becomes (0,1) with
            // 90°, and (1,-1) keeps its direction with -45°. The 0.1 rad band lets an upward
            // direction slightly past vertical keep its way.
            DBText item = new DBText();
            item.TextString = text;//编号
            string[] zghcdsz = this.ZG.Split(',');
            var textstyle1 = new Autodesk.AutoCAD.GraphicsInterface.TextStyle();
            textstyle1.FileName = "TSSDRegular500.ttf";
            textstyle1.BigFontFileName = "tssdeng.shx";
            textstyle1.XScale = 0.7;
            textstyle1.TextSize = int.Parse(zghcdsz[0]);
            var textstyle = textstyle1;
            item.Height = textstyle.TextSize;
            item.Position = position;
            item.ColorIndex = 1;
            item.VerticalMode = TextVerticalMode.TextVerticalMid;
            item.HorizontalMode = TextHorizontalMode.TextMid;
            // For centred text AutoCAD places the text by AlignmentPoint, so it is set to the same
            // point as Position.
            item.AlignmentPoint = item.Position;
            int num = 1;
            double angleTo = direction.GetAngleTo(Vector3d.XAxis);
            double num2 = 1.5707963267948966;
            double num3 = (direction.Y > 0.0) ? 0.1 : (-0.1);
            if (angleTo > num2 + num3)
            {
                direction = direction.Negate();
            }
            if (-direction.Y > 0.0)
            {
                num = -1;
            }
            item.Rotation = direction.GetAngleTo(Vector3d.XAxis) * (double)num;
            textstyle.Dispose();
            return item;
        }
        //属性定义
        internal void SetAttributeStyle(AttributeDefinition definition, bool invisible)
        {
            // Gives an attribute definition a height of 0.15, middle-centre alignment and the
            // requested visibility.
            definition.Height = 0.15;
            definition.HorizontalMode = TextHorizontalMode.TextCenter;
            definition.VerticalMode = TextVerticalMode.TextVerticalMid;
            definition.Invisible = invisible;
        }
        //管理属性等
        internal void AddNumberAttribute()
        {
            // Adds one invisible attribute definition to the record in blockRecordId, so
            // CreateBlock must have set that id first. The constructor arguments are position,
            // default text "EXSPType", tag and prompt. The tag is the key InsertBlock fills in its
            // attribute dictionary.
            Transaction transaction10 = CADDraw.Tool.Tools.WorkingTransaction();
            using (transaction10)
            {
                AttributeDefinition item = new AttributeDefinition(Point3d.Origin, "EXSPType", "属性类型", "默认钢筋", ObjectId.Null);
                this.SetAttributeStyle(item, true);
                CADDraw.Tool.BlockTools.AddAttsToBlock(this.blockRecordId, new AttributeDefinition[]
                {
                    item
                });
                transaction10.Commit();
            }
        }
        #endregion
        /// <summary>
        /// Replaces the reference's xdata with GetBuffer's output. When blockReference is already
        /// set it is written as it is, so a caller that swaps in a new reference has to null the
        /// field first, as BreakAt does. Otherwise the reference is opened for write from
        /// blockReferenceId in the caller's transaction.
        /// </summary>
        internal void WriteXData(Transaction transaction)
        {
            if (this.blockReference == null)
            {
                this.blockReference = (transaction.GetObject(this.blockReferenceId, OpenMode.ForWrite) as BlockReference);
            }
            List<TypedValue> bs = new List<TypedValue>();
            this.GetBuffer(bs);
            ResultBuffer xData = new ResultBuffer(bs.ToArray());
            ((DBObject)this.blockReference).XData = xData;
        }
        //插入一个水平金
        internal void InsertBlock(bool withXData)
        {
            // Inserts a reference to blockRecordId at Spt in the current space on the
            // LayerName_QiangSPJ layer, filling the attribute with the menu SPJ_Number minus
            // "@SPJ". It stores the new id in blockReferenceId and then writes the xdata.
            // withXData also passes the buffer to InsertBlockReference; WriteXData runs afterwards
            // in both cases.
            Transaction transaction10 = CADDraw.Tool.Tools.WorkingTransaction();
            using (transaction10)
            {
                ObjectId currentSpaceId = CADDraw.Tool.Tools.WorkingDatabase.CurrentSpaceId;
                if (withXData)
                {
                    List<TypedValue> bs = new List<TypedValue>();
                    this.GetBuffer(bs);
                    ResultBuffer tempBuffer = new ResultBuffer(bs.ToArray());
                    Dictionary<string, string> dictionary1 = new Dictionary<string, string> { { "属性类型", CADDraw.Attributes.EQiangMenu.Current.SPJ_Number.Replace("@SPJ", "") } };
                    Dictionary<string, string> newAttDic = dictionary1;
                    this.blockReferenceId = CADDraw.Tool.BlockTools.InsertBlockReference(currentSpaceId, transaction10, AutoDraw.LayerName_QiangSPJ, this.blockRecordId, this.Spt, tempBuffer, newAttDic);
                }
                else
                {
                    Dictionary<string, string> dictionary1 = new Dictionary<string, string> { { "属性类型", CADDraw.Attributes.EQiangMenu.Current.SPJ_Number.Replace("@SPJ", "") } };
                    Dictionary<string, string> newAttDic = dictionary1;
                    this.blockReferenceId = CADDraw.Tool.BlockTools.InsertBlockReference(currentSpaceId, transaction10, AutoDraw.LayerName_QiangSPJ, this.blockRecordId, this.Spt, null, newAttDic);
                }
                this.WriteXData(transaction10);
                transaction10.Commit();
            }
        }
        /// <summary>
        /// Splits every bar that Tools.PointOnLine accepts for the given point with tolerance 50. The
        /// other entities are copied into a new list. When at least one bar was split, the old
        /// record and reference are erased and a new block is built and inserted with xdata.
        /// </summary>
        internal void BreakAt(Point3d point)
        {
            if (this.blockReference != null)
            {
                bool Flag = false;
                List<Entity> list = new List<Entity>();
                Transaction transaction20 = CADDraw.Tool.Tools.WorkingTransaction();
                using (transaction20)
                {
                    BlockTable blockTable = CADDraw.Tool.BlockTools.WorkingBlockTable(transaction20);
                    BlockTableRecord btr = transaction20.GetObject(blockTable[this.blockReference.Name], OpenMode.ForWrite) as BlockTableRecord;
                    Point3d point3d = this.blockReference.Position;
                    // The point is moved into block space by subtracting the reference position,
                    // which matches CreateBlock's shift by -Spt.
                    Point3d point3d2 = point.Add(-point3d.GetAsVector());
                    foreach (ObjectId id in btr)
                    {
                        Entity entity = transaction20.GetObject(id, OpenMode.ForWrite) as Entity;
                        if (entity is Line)
                        {
                            Line line = entity as Line;
                            ResultBuffer xDataForApplication = line.GetXDataForApplication(AutoDraw.AppName);
                            SteelShape steelShape = new SteelShape(line, xDataForApplication.AsArray());
                            // PointOnLine with tolerance 50 decides whether this bar is split. The
                            // foot point from FootAndDistance, with tolerance 10, becomes the
                            // split point.
                            if (CADDraw.Tool.Tools.PointOnLine(point3d2, steelShape.Spt, steelShape.Ept, 50))
                            {
                                Point3d pt = CADDraw.Tool.Tools.FootAndDistance(point3d2, steelShape.Spt, steelShape.Ept, 10).Item1;
                                Point3d[] array = new Point3d[]
                                {
                                pt,
                                pt
                                };
                                // A bar with JieTous may get two different split points from
                                // SplitPoints. Without them both pieces meet at the single point
                                // pt.
                                if (steelShape.JieTous.Count > 0)
                                {
                                    array = steelShape.SplitPoints(pt);
                                }
                                SteelShape steelShape2 = new SteelShape(steelShape.Spt, array[0]);
                                SteelShape steelShape3 = new SteelShape(array[1], steelShape.Ept);
                                // When the two split points differ, the second piece is moved 200
                                // to the left of the bar direction. The pieces are then drawn side
                                // by side rather than on one line.
                                if (array[0] != array[1])
                                {
                                    steelShape3.Spt = steelShape3.Spt.Add(line.Delta.GetNormal().RotateBy(1.5707963267948966, Vector3d.ZAxis) * 200.0);
                                    steelShape3.Ept = steelShape3.Ept.Add(line.Delta.GetNormal().RotateBy(1.5707963267948966, Vector3d.ZAxis) * 200.0);
                                }
                                // Both pieces share the original's BH, JbZj, JieTou, SPJType, SL,
                                // SL1 and BZ. The first piece takes ZD, ZD2 and ZdbWg, and the
                                // second takes YD, YD2 and YdbWg.
                                string text = steelShape2.BH = (steelShape3.BH = steelShape.BH);
                                PartSpec JbZj = steelShape3.JbZj = (steelShape2.JbZj = steelShape.JbZj);
                                steelShape2.ZD = steelShape.ZD;
                                steelShape3.YD = steelShape.YD;
                                steelShape2.ZD2 = steelShape.ZD2;
                                steelShape3.YD2 = steelShape.YD2;
                                steelShape2.ZdbWg = steelShape.ZdbWg;
                                steelShape3.YdbWg = steelShape.YdbWg;
                                Jietou JieTou = steelShape3.JieTou = (steelShape2.JieTou = steelShape.JieTou);
                                text = (steelShape3.SPJType = (steelShape2.SPJType = steelShape.SPJType));
                                int num5 = steelShape3.SL = (steelShape2.SL = steelShape.SL);
                                num5 = (steelShape3.SL1 = (steelShape2.SL1 = steelShape.SL1));
                                text = (steelShape3.BZ = (steelShape2.BZ = steelShape.BZ));
                                // The shared EMenu yccds list is emptied before each ComputeJt
                                // call, so each piece's joint computation starts from an empty
                                // list.
                                if (CADDraw.Attributes.EMenu.Current.yccds.Count > 0)
                                {
                                    CADDraw.Attributes.EMenu.Current.yccds.Clear();
                                }
                                Jietou.ComputeJt(steelShape2, false);
                                Jietou jietou = steelShape3.JieTou;
                                if (array[0] == array[1])
                                {
                                    Duanbu duanbu = new Duanbu(steelShape.ZD, steelShape.ZdbWg, true);
                                    Duanbu duanbu2 = new Duanbu(steelShape.YD, steelShape.YdbWg, false);
                                    float koujian = duanbu.GetKouJian() * (float)steelShape.ZJ;
                                    float koujian2 = duanbu2.GetKouJian();
                                    float zj = steelShape.ZJ;
                                    double num = 0.0;
                                    num = -duanbu.DbLength + (double)koujian;
                                    for (int i = 0; i < steelShape.JieTous.Count; i++)
                                    {
                                        num += steelShape.JieTous[i].Distance;
                                        if (num > pt.DistanceTo(steelShape.Spt))
                                        {
                                            double num2 = pt.DistanceTo(steelShape.Spt);
                                            break;
                                        }
                                    }
                                }
                                if (CADDraw.Attributes.EMenu.Current.yccds.Count > 0)
                                {
                                    CADDraw.Attributes.EMenu.Current.yccds.Clear();
                                }
                                Jietou.ComputeJt(steelShape3, false);
                                list.Add(steelShape2.GetLine(true, false, -1));
                                list.Add(steelShape3.GetLine(true, false, -1));
                                // The split bar is erased. Unsplit bars and texts are erased too
                                // and recreated as new entities in list, so the new record gets a
                                // full copy of the block.
                                line.Erase(true);
                                line.Dispose();
                                Flag = true;
                            }
                            else
                            {
                                line.Erase(true);
                                // A new Line with the same ends and the same xdata stands in for
                                // the erased one.
                                Line line2 = new Line(line.StartPoint, line.EndPoint);
                                line2.XData = line.XData;
                                line.Dispose();
                                list.Add(line2);
                            }
                        }
                        else if (entity is DBText)
                        {
                            DBText dBText = entity as DBText;
                            DBText dBText2 = new DBText();
                            dBText2.TextString = dBText.TextString;
                            dBText2.Height = dBText.Height;
                            dBText2.Position = dBText.Position;
                            dBText2.ColorIndex = dBText.ColorIndex;
                            dBText2.VerticalMode = dBText.VerticalMode;
                            dBText2.HorizontalMode = dBText.HorizontalMode;
                            dBText2.AlignmentPoint = dBText.AlignmentPoint;
                            dBText2.Rotation = dBText.Rotation;
                            dBText.Erase(true);
                            dBText.Dispose();
                            list.Add(dBText2);
                        }
                    }
                    // Only a split commits: the old record and reference are erased, and
                    // blockReference is cleared so that WriteXData inside InsertBlock loads the
                    // new reference. Without a split the transaction is disposed uncommitted, and
                    // the erasures above are rolled back.
                    if (Flag)
                    {
                        btr.Erase(true);
                        btr.Dispose();
                        this.blockReference.Erase(true);
                        this.blockReference.Dispose();
                        this.blockReference = null;
                        transaction20.Commit();
                    }
                }
                Transaction transaction30 = CADDraw.Tool.Tools.WorkingTransaction();
                using (transaction30)
                {
                    if (Flag)
                    {
                        // The new record is built from list, still in the old block's coordinates,
                        // and inserted at Spt with xdata. Without a split the prepared copies are
                        // only disposed.
                        this.blockRecordId = CADDraw.Tool.BlockTools.AddBlockTableRecord(CADDraw.Tool.Tools.WorkingDatabase, transaction30, list);
                        this.InsertBlock(true);
                    }
                    else
                    {
                        foreach (Entity entity in list)
                        {
                            entity.Dispose();
                        }
                    }
                    transaction30.Commit();
                }
            }
        }
        /// <summary>
        /// Adds a flat 2D detail of the run to pLines, built from the record's first bar line only
        /// and laid out from the origin along X with that bar's length. hookType 1 adds boundary
        /// lines at 0 and CengGao and draws SL bars. hookType 0 adds one boundary and two bars, and
        /// any other hookType adds nothing. Does nothing without blockReference.
        /// </summary>
        internal void CreateDetailPolylines(List<Tuple<Polyline, int>> pLines, int layoutType, int hookType)
        {
            if (blockReference != null)
            {
                Transaction transaction = CADDraw.Tool.Tools.WorkingTransaction();
                using (transaction)
                {
                    BlockTable blockTable = CADDraw.Tool.BlockTools.WorkingBlockTable(transaction);
                    BlockTableRecord btr = transaction.GetObject(blockTable[this.blockReference.Name], OpenMode.ForRead) as BlockTableRecord;

                    int num = 0;
                    foreach (ObjectId id in btr)
                    {
                        Entity entity = transaction.GetObject(id, OpenMode.ForWrite) as Entity;
                        if (entity is Line)
                        {
                            Line line = entity as Line;
                            ResultBuffer tempBuf = line.GetXDataForApplication(AutoDraw.AppName);
                            SteelShape ss = new SteelShape(line, tempBuf.AsArray());
                            Vector2d tempXDir = new Vector2d(1.0, 0.0);
                            Vector2d tempYDir = new Vector2d(0.0, 1.0);
                            Point2d pt2d = Point2d.Origin;
                            Point2d endPt2d = pt2d.Add(tempXDir * (ss.Ept - ss.Spt).Length);
                            int barCount;
                            if (hookType == 1)
                            {
                                pLines.Add(new Tuple<Polyline, int>(this.CreateBoundaryPolyline(pt2d, endPt2d, tempBuf, 0.0), 1));
                                pLines.Add(new Tuple<Polyline, int>(this.CreateBoundaryPolyline(pt2d, endPt2d, tempBuf, (double)this.CengGao), 1));
                                barCount = ss.SL;
                            }
                            else if (hookType == 0)
                            {
                                pLines.Add(new Tuple<Polyline, int>(this.CreateBoundaryPolyline(pt2d, endPt2d, tempBuf, 0.0), 1));
                                barCount = 2;
                            }
                            else
                            {
                                break;
                            }
                            // layoutType 0 draws bars and ribs once. layoutType 1 draws them,
                            // moves 1200 up past the last bar step, and draws them again with that
                            // height as the rib base. Any other value leaves only the boundaries.
                            // Example for layoutType 1 with 10 bars at jj1 200: the first set ends
                            // at y 2000 and the second starts at y 3200.
                            if (layoutType == 0)
                            {
                                this.AddBarPolylines(pLines, ss, tempBuf, ref pt2d, ref endPt2d, barCount);
                                this.AddRibPolylines(pLines, layoutType, hookType, num);
                            }
                            else if (layoutType == 1)
                            {
                                this.AddBarPolylines(pLines, ss, tempBuf, ref pt2d, ref endPt2d, barCount);
                                this.AddRibPolylines(pLines, layoutType, hookType, num);
                                pt2d = pt2d.Add(tempYDir * 1200.0);
                                endPt2d = endPt2d.Add(tempYDir * 1200.0);
                                num = (int)pt2d.Y;
                                this.AddBarPolylines(pLines, ss, tempBuf, ref pt2d, ref endPt2d, barCount);
                                this.AddRibPolylines(pLines, layoutType, hookType, num);
                            }
                            // The loop stops after the first bar line it reaches.
                            break;
                        }
                    }
                    transaction.Commit();
                }
            }
        }
        /// <summary>
        /// Makes a two-vertex line from 200 before startPt to 200 past endPt, 50 below and raised
        /// by offset, in a fixed RGB colour. Both vertices are inserted at index 0, so the end-side
        /// vertex ends up first. Its xdata is the bar's with item 1 replaced by 99, where
        /// AddBarPolylines uses 9.
        /// </summary>
        private Polyline CreateBoundaryPolyline(Point2d startPt, Point2d endPt, ResultBuffer xData, double offset)
        {
            Vector2d tempXDir = new Vector2d(1.0, 0.0);
            Vector2d tempYDir = new Vector2d(0.0, 1.0);
            Polyline polyline = new Polyline(2);
            polyline.AddVertexAt(0, startPt.Add(-tempXDir * 200.0).Add(-tempYDir * 50.0).Add(tempYDir * offset), 0.0, 1.0, 1.0);
            polyline.AddVertexAt(0, endPt.Add(tempXDir * 200.0).Add(-tempYDir * 50.0).Add(tempYDir * offset), 0.0, 1.0, 1.0);
            polyline.Color = Autodesk.AutoCAD.Colors.Color.FromRgb((byte)(0xF8), (byte)(0x99), (byte)(0x1E));
            TypedValue[] values = xData.AsArray();
            values[1] = new TypedValue((int)DxfCode.ExtendedDataInteger16, 99);
            polyline.XData = new ResultBuffer(values);
            return polyline;
        }
        /// <summary>
        /// Adds count two-vertex bar polylines from startPt to endPt, stepping up by jj1 after
        /// each. The points are passed by reference, so the caller continues from one step above
        /// the last bar. Example: count 3 and jj1 200 from y 0 give bars at 0, 200 and 400 and
        /// leave the points at y 600. Each polyline gets both end details from Duanbu.AddToPoly and
        /// the bar xdata with item 1 set to 9.
        /// </summary>
        private void AddBarPolylines(List<Tuple<Polyline, int>> pLines, SteelShape ss, ResultBuffer xData, ref Point2d startPt, ref Point2d endPt, int count)
        {
            Vector2d tempYDir = new Vector2d(0.0, 1.0);
            for (int i = 0; i < count; i++)
            {
                Polyline polyline = new Polyline(2);
                polyline.AddVertexAt(0, startPt, 0.0, 1.0, 1.0);
                polyline.AddVertexAt(1, endPt, 0.0, 1.0, 1.0);
                startPt = startPt.Add(tempYDir * (double)ss.JbZj.jj1);
                endPt = endPt.Add(tempYDir * (double)ss.JbZj.jj1);
                Duanbu duanbu = new Duanbu(ss.ZD, ss.ZdbWg, true);
                Duanbu duanbu2 = new Duanbu(ss.YD, ss.YdbWg, false);
                CADDraw.Tool.Tools.GetKoujian(duanbu.Angle);
                CADDraw.Tool.Tools.GetKoujian(duanbu2.Angle);
                duanbu.AddToPoly(polyline, null);
                duanbu2.AddToPoly(polyline, null);
                TypedValue[] values = xData.AsArray();
                values[1] = new TypedValue((int)DxfCode.ExtendedDataInteger16, 9);
                polyline.XData = new ResultBuffer(values);
                pLines.Add(new Tuple<Polyline, int>(polyline, 1));
            }
        }
        /// <summary>
        /// Asks each rib in liJin to add its own polylines, passing the rib's distance from Spt
        /// truncated to int and the base height. A null or empty list adds nothing.
        /// </summary>
        private void AddRibPolylines(List<Tuple<Polyline, int>> pLines, int layoutType, int hookType, int baseY)
        {
            if (this.liJin != null && this.liJin.Count > 0)
            {
                foreach (VerticalRibShape lijin in this.liJin)
                {
                    lijin.GeneratePolylines(pLines, layoutType, hookType, (int)(lijin.StartPoint - this.Spt).Length, baseY);
                }
            }
        }
        /// <summary>
        /// Applies a comma-separated heights string: every bar gets ModifyZG and then GetLine(true,
        /// false, -1), and every text gets the first item as its height via int.Parse. Needs
        /// blockReference set. It edits the shared record, so every reference to that record
        /// changes.
        /// </summary>
        internal void SetTextHeights(string heights)
        {
            Transaction transaction = CADDraw.Tool.Tools.WorkingTransaction();
            using (transaction)
            {
                BlockTable blockTable = CADDraw.Tool.BlockTools.WorkingBlockTable(transaction);
                foreach (ObjectId id in (transaction.GetObject(blockTable[this.blockReference.Name], OpenMode.ForWrite) as BlockTableRecord))
                {
                    Entity entity = transaction.GetObject(id, OpenMode.ForWrite) as Entity;
                    if (entity is Line)
                    {
                        Line line = entity as Line;
                        ResultBuffer xDataForApplication = line.GetXDataForApplication(AutoDraw.AppName);
                        SteelShape ss = new SteelShape(line, xDataForApplication.AsArray());
                        ss.ModifyZG(heights);
                        ss.GetLine(true, false, -1);
                    }
                    else if (entity is DBText)
                    {
                        DBText dBText = entity as DBText;
                        string[] zgtextstyle = heights.Split(',');
                        dBText.Height = int.Parse(zgtextstyle[0]);
                    }
                }
                transaction.Commit();
            }
        }
        #endregion
    }
}
