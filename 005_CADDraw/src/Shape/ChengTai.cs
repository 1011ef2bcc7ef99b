/*
 * Represents a block of rebar lines plus one text mark, and covers reading it from a drawing,
 * comparing two of them, building a new one and editing one in place. Two constructors read an
 * existing block definition: one takes each Line's XData as a SteelShape and totals the lengths,
 * and the other reads only the mark and the Specification stored in the reference's XData.
 * PlaceSteelDetails does the building: it lays bars out horizontally, merges duplicates, stacks
 * them under a picked point, then calls InsertCTBlock and InsertBlock in that order. Recolor,
 * UpdateSpecification and ApplyBendToSteels find the definition by BlockRef.Name and need BlockRef
 * to be set.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Attributes;
using CADDraw.Bases;
using CADDraw.Tool;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.GraphicsInterface;
using CADDraw.Forms;
using System.Text.RegularExpressions;
using System.Globalization;
using PlateAttributes = CADDraw.Attributes.EFaBan;

namespace CADDraw.Shape
{
    /// <summary>
    /// 承台
    /// </summary>
    public partial class JC_ChengTai
    {
        /// <summary>
        /// Definition id written by InsertCTBlock and read by InsertBlock, so InsertCTBlock must
        /// run first or InsertBlock references ObjectId.Null.
        /// </summary>
        public ObjectId BlockRecordId;
        public List<Entity> Ents;
        /// <summary>
        /// 标注DBText的TextString
        /// </summary>
        public string Mark;
        /// <summary>
        /// Insertion point: the DBText position when read from a definition, or the picked point
        /// when built from entities; InsertCTBlock turns it into the block origin.
        /// </summary>
        public Point3d Position;
        /// <summary>
        /// Set only by the two block-reading constructors; the editing methods look up the
        /// definition through its Name.
        /// </summary>
        public BlockReference BlockRef;
        /// <summary>
        /// 文字样式
        /// </summary>
        public string Specification = "";
        /// <summary>
        /// 筋列表
        /// </summary>
        public List<SteelShape> steels = new List<SteelShape>();
        /// <summary>
        /// Integer part of the number in the mark between a '-' and an '=' or full-width '＝'; 0
        /// when absent.
        /// </summary>
        public int MarkNumber = 0;
        /// <summary>
        /// 筋总长度
        /// </summary>
        public double cd_sum = 0;
        /// <summary>
        /// 筋直径
        /// </summary>
        public int MainBarSize = 0;
        /// <summary>
        /// Like MainBarSize, copied from the first Line whose data gives a non-zero bar size.
        /// </summary>
        public int Spacing = 0;
        /// <summary>
        /// 新建一个空的承台
        /// </summary>
        public JC_ChengTai()
        {
            this.Ents = new List<Entity>();
            // Uses the current menu's ZG value as the default Specification.
            Specification = EMenu.Current.ZG;            
        }
        /// <summary>
        /// 根据指定的块参照来构造一个承台
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="blo"></param>
        public JC_ChengTai(Transaction tr, BlockReference blo)
        {
            this.Ents = new List<Entity>();
            BlockRef = blo;
            var btrs = BlockTools.WorkingBlockTable(tr);
            // Iterates every entity in the definition named like the reference; only DBText and
            // Line are used, and other entity types are skipped.
            foreach (ObjectId id in (tr.GetObject(btrs[blo.Name], OpenMode.ForWrite) as BlockTableRecord))
            {
                var ent = tr.GetObject(id, OpenMode.ForRead) as Entity;
                if (ent is DBText)
                {
                    this.Mark = (ent as DBText).TextString;
                    // Example: a mark "A-12.5=x" captures "12.5", which parses to 12.5 and is
                    // truncated to 12; with no match the group is empty, TryParse fails, and
                    // MarkNumber becomes 0.
                    var ms = Regex.Match(this.Mark, @"-(\d*[.]?\d*)(=|＝)");
                    double markValue;
                    this.MarkNumber = double.TryParse(ms.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out markValue) ? (int)markValue : 0;

                    this.Position = (ent as DBText).Position;
                }
                else if (ent is Line)
                {
                    // Each Line becomes a SteelShape built from its XData under AutoDraw.AppName,
                    // and its length adds to cd_sum, which IsSameAs compares with a tolerance of
                    // 10.
                    SteelShape sa = new SteelShape(ent as Line, (ent as DBObject).GetXDataForApplication(AutoDraw.AppName).AsArray());
                    steels.Add(sa);
                    cd_sum += (ent as Line).Length;
                    // Only the first Line with a non-zero size sets these, so later bars with
                    // other sizes or spacings are not reflected.
                    if (MainBarSize == 0)
                    {
                        MainBarSize = sa.JbZj.zj1;
                        Spacing = sa.JbZj.jj1;
                    }
                }

            }
        }
        /// <summary>
        /// 从插入到图纸里的承台快实例化承台对象
        /// </summary>
        /// <param name="blo">插入图纸的块</param>
        /// <param name="xData">块的扩展数据</param>
        public JC_ChengTai(BlockReference blo, TypedValue[] xData)
        {
            this.Ents = new List<Entity>();
            BlockRef = blo;
            // This transaction only reads and is never committed.
            using (Transaction tr = Tools.WorkingTransaction())
            {
                var btrs = BlockTools.WorkingBlockTable(tr);
                foreach (ObjectId id in (tr.GetObject(btrs[BlockRef.Name], OpenMode.ForWrite) as BlockTableRecord))
                {
                    var ent = tr.GetObject(id, OpenMode.ForRead) as Entity;
                    if (ent is DBText)
                    {
                        this.Mark = (ent as DBText).TextString;
                    }
                }
            }
            // The layout matches AppendXData: index 0 is the app name, 1 the Int16 value 6, 2 the
            // Specification; shorter XData falls back to the menu default.
            if (xData.Length > 2)
            {
                Specification = (string)xData[2].Value;
            }
            else
            {
                Specification = EMenu.Current.ZG;
            }
        }

        /// <summary>
        /// 指定实体列表来创建一个承台
        /// </summary>
        /// <param name="e"></param>
        /// <param name="pt"></param>
        public JC_ChengTai(List<Entity> e, Point3d pt,string bh)
        {
            this.Ents = new List<Entity>();
            this.Position = pt;
            // The caller's list is stored by reference, so InsertCTBlock later moves those same
            // entity objects.
            this.Ents = e;
            this.Mark = bh;           
            Specification = EMenu.Current.ZG;
        }
        /// <summary>
        /// 是否有重复
        /// </summary>
        /// <param name="a"></param>
        /// <returns>如果长度、数量、款式、方向、搭接一样，就是重复</returns>
        internal bool IsSameAs(JC_ChengTai a)
        {
            // Quick rejection: the bar count must match, the total length must be within 10 (5000
            // against 5008 passes, against 5011 fails), and the first bar size must be equal.
            if (this.steels.Count != a.steels.Count || Math.Abs(cd_sum - a.cd_sum) > 10 || this.MainBarSize != a.MainBarSize)
            {
                return false;
            }
            // Bars are paired by index, so two blocks with the same bars in a different order
            // compare as different.
            for (int i = 0; i < steels.Count; i++)
            {
                var s2 = a.steels[i];
                // Both lengths are rounded with Tools.ceiling using this instance's QZ for both,
                // then must be within 10 of each other.
                if (Math.Abs(Tools.ceiling(steels[i].Length, steels[i].QZ) - Tools.ceiling(s2.Length, steels[i].QZ)) > 10)
                {
                    return false;
                }
                //如果长度、数量、款式不一样,返回false
                if (!steels[i].JbZj.Equal(s2.JbZj) || steels[i].SL != s2.SL)
                {
                    return false;
                }
                // Matching end values are accepted directly or swapped, so a bar drawn in the
                // opposite direction still counts as the same.
                if (!(steels[i].Zwz == s2.Zwz && steels[i].Ywz == s2.Ywz))
                {
                    //判断方向是否正确
                    if (!(steels[i].Zwz == s2.Ywz && steels[i].Ywz == s2.Zwz))
                    {
                        return false;
                    }
                }

                //钢筋搭接数量不一样，返回false
                if (steels[i].JieTous.Count != s2.JieTous.Count)
                {
                    return false;
                }
                //判断搭接位置和类型是否相同
                if (s2.JieTous.Count > 0)
                {
                    for (int j = 0; j < s2.JieTous.Count; j++)
                    {
                        if (s2.JieTous[j].Distance != steels[i].JieTous[j].Distance || s2.JieTous[j].Type != steels[i].JieTous[j].Type)
                        {
                            return false;
                        }
                    }

                }

            }
            return true;
        }
        /// <summary>
        /// 使用插入块参照的方式插入承台
        /// </summary>
        internal ObjectId InsertCTBlock()
        {
            //添加块定义时，将块原点设置为块实例的插入点：
            using (Transaction tr = Tools.WorkingTransaction())
            {
                // Shifts every entity by minus Position so the definition's origin is the
                // insertion point; the entities are changed in place, so a second call would shift
                // them again.
                Ents.ForEach(t => t.TransformBy(Matrix3d.Displacement(-Position.GetAsVector())));
                BlockRecordId = BlockTools.AddBlockTableRecord(Tools.WorkingDatabase, tr, Ents);
                tr.Commit();
            }
            return BlockRecordId;
        }
        /// <summary>
        /// 添加XData扩展数据
        /// </summary>
        /// <param name="bs"></param>
        internal void AppendXData(List<TypedValue> bs)
        {
            // InsertBlock and WriteXData both rely on this fixed order, which the reading
            // constructor decodes by index.
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, AutoDraw.AppName));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataInteger16, 6));
            bs.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, Specification));
        }
        /// <summary>
        /// 承台基础块参照，以块的形式添加到指定图层，然后删除其它图形，只剩块参照和基础标注
        /// </summary>
        /// <returns></returns>
        internal ObjectId InsertBlock()
        {
            ObjectId btrid = ObjectId.Null;
            using (Transaction tr = Tools.WorkingTransaction())
            {
                ObjectId id1 = Tools.WorkingDatabase.CurrentSpaceId;
                var extypes = new List<TypedValue>();
                AppendXData(extypes);
                ResultBuffer rb = new ResultBuffer(extypes.ToArray());
                Dictionary<string, string> keyValues = new Dictionary<string, string>();
                // The block attribute "ZG" receives the current plate number with the character
                // "号" removed.
                keyValues.Add("ZG", PlateAttributes.Current.BianHao_CT.Replace("号", ""));
                // Inserts into the current space on the AutoDraw.LayerName_CT layer, using the
                // definition from BlockRecordId at Position.
                btrid = BlockTools.InsertBlockReference(id1, tr, AutoDraw.LayerName_CT, BlockRecordId, Position, rb, keyValues);
                tr.Commit();
            }
            return btrid;
        }

        /// <summary>
        /// 变更承台颜色
        /// </summary>
        /// <param name="v"></param>
        internal void Recolor(Transaction tr,int v)
        {
            // Uses the caller's transaction and does not commit it.
            var btrs = BlockTools.WorkingBlockTable(tr);
            foreach (ObjectId id in (tr.GetObject(btrs[BlockRef.Name], OpenMode.ForWrite) as BlockTableRecord))
            {
                var ent = tr.GetObject(id, OpenMode.ForWrite) as Entity;
                // Writes Mark back into the text entity.
                if (ent is DBText)
                {
                    (ent as DBText).TextString = this.Mark;
                }
                // A negative v, such as -1, leaves the colors unchanged.
                if (v > -1)
                {
                    ent.ColorIndex = v;
                }
            }
            // Re-adds a clone of the reference to the layer and erases the original, so the
            // drawing shows the edited definition.
            var btr = BlockRef.Clone() as BlockReference;
            Tools.AddEntity(tr, btr, AutoDraw.LayerName_CT);
            this.BlockRef.Erase();

        }
        /// <summary>
        /// 整理钢筋并作为钢筋详图插入为新的承台块
        /// </summary>
        /// <param name="steels"></param>
        /// <returns></returns>
        internal bool PlaceSteelDetails(List<SteelShape> steels)
        {
            // Only AutoCAD runtime exceptions are caught and shown; others propagate.
            try
            {
                using (Transaction tr = Tools.WorkingTransaction())
                {
                    //旋转到水平方向
                    for (int i = 0; i < steels.Count; i++)
                    {
                        // Each bar is rotated by minus its angle about its midpoint, so a bar at
                        // 90° turns by -90° and ends up along +X with its centre fixed.
                        var lin = steels[i].GetLine(true, true);

                        var angle = Extend.ToVector2d(lin.Delta).Angle;

                        var matrix3 = Matrix3d.Rotation(-angle, Vector3d.ZAxis, Tools.MidPoint(lin.StartPoint, lin.EndPoint));
                        lin.TransformBy(matrix3);
                        //实例化新的Shape，更新到原来的地方
                        steels[i] = new SteelShape(lin, lin.XData.AsArray());
                    }
                    //第一组钢筋集合，下部纵筋
                    var sgss1 = new List<SteelShape>();
                    //第二组钢筋集合，上部纵筋
                    var sgss2 = new List<SteelShape>();
                    // Only bars whose BH is exactly "下部纵筋" or "上部纵筋" take part; any other label is
                    // dropped.
                    sgss1 = steels.FindAll(t => t.BH == "下部纵筋");
                    sgss2 = steels.FindAll(t => t.BH == "上部纵筋");
                    //按长度排序
                    for (int i = 0; i < sgss1.Count; i++)
                    {
                        // Exchange sort by distance from Spt to Ept, shortest first.
                        for (int j = i + 1; j < sgss1.Count; j++)
                        {
                            var n1 = (sgss1[j].Ept - sgss1[j].Spt).Length;
                            var n2 = (sgss1[i].Ept - sgss1[i].Spt).Length;
                            if (n1 < n2)
                            {
                                var s = sgss1[i];
                                sgss1[i] = sgss1[j];
                                sgss1[j] = s;
                            }
                        }
                    }
                    //第一步，合并两条同样的筋为一条筋  
                    var ss1 = new List<SteelShape>();
                    // Takes the first bar and adds the SL of every later bar with the same
                    // attributes into it, keeping the rest for the next round; SL values 2, 2 and
                    // 3 where the first two match become 4 and 3.
                    while (sgss1.Count > 0)
                    {
                        var s = sgss1[0];
                        sgss1.RemoveAt(0);
                        var sgs1 = new List<SteelShape>();
                        foreach (var item in sgss1)
                        {
                            if (item.SameAttributes(s))
                            {
                                s.SL += item.SL;
                            }
                            else
                            {
                                sgs1.Add(item);
                            }
                        }
                        sgss1 = sgs1;
                        ss1.Add(s);
                    }
                    //更新sgss1
                    sgss1 = ss1.ToArray().ToList();

                    //按长度排序
                    for (int i = 0; i < sgss2.Count; i++)
                    {
                        for (int j = i + 1; j < sgss2.Count; j++)
                        {
                            var n1 = (sgss2[j].Ept - sgss2[j].Spt).Length;
                            var n2 = (sgss2[i].Ept - sgss2[i].Spt).Length;
                            if (n1 < n2)
                            {
                                var s = sgss2[i];
                                sgss2[i] = sgss2[j];
                                sgss2[j] = s;
                            }
                        }
                    }
                    var ss2 = new List<SteelShape>();
                    while (sgss2.Count > 0)
                    {
                        var s = sgss2[0];
                        sgss2.RemoveAt(0);
                        var sgs2 = new List<SteelShape>();
                        foreach (var item in sgss2)
                        {
                            if (item.SameAttributes(s))
                            {
                                s.SL += item.SL;
                            }
                            else
                            {
                                sgs2.Add(item);
                            }
                        }
                        sgss2 = sgs2;
                        ss2.Add(s);
                    }
                    //更新
                    sgss2 = ss2.ToArray().ToList();
                    //插入一个承台参照，手动指定插入参照
                    PromptPointOptions pr = new PromptPointOptions("选择参照插入点");
                    pr.AllowNone = true;
                    PromptPointResult pt = Tools.WorkingEditor.GetPoint(pr);
                    // Cancelling the prompt returns false without committing the transaction.
                    if (pt.Status != PromptStatus.OK) return false;

                    var _ents = new List<Entity>();
                    DBText dbtexts = CreateDBText(PlateAttributes.Current.BianHao_CT.Replace("号", ""), pt.Value);
                    _ents.Add(dbtexts);
                    Matrix3d matrix = new Matrix3d();
                    // Counter starts at 1 and carries on from the lower bars to the upper ones, so
                    // upper bars are stacked below them.
                    int counter = 1;
                    foreach (var item in sgss1)
                    {
                        // BH is relabeled with the 1-based position and a fixed "Φ25" suffix.
                        item.BH = "下部纵筋" + (sgss1.IndexOf(item) + 1).ToString() + "Φ25";
                        // Moves the bar's start point to the picked point, then down 650 times
                        // counter: the first placed bar sits 650 below, the third 1950 below.
                        matrix = Matrix3d.Displacement((pt.Value - item.Spt) + (-Vector3d.YAxis * 650.0 * counter));
                        var l = item.GetLine(true, true);
                        // Bars shorter than 10 are skipped without using up a row, since counter
                        // advances only for placed bars.
                        if (l.Length < 10) continue;
                        l.TransformBy(matrix);
                        _ents.Add(l);
                        counter++;
                    }
                    foreach (var item in sgss2)
                    {
                        item.BH = "上部纵筋" + (sgss2.IndexOf(item) + 1).ToString() + "Φ25";
                        matrix = Matrix3d.Displacement((pt.Value - item.Spt) + (-Vector3d.YAxis * 650.0 * counter));
                        var l = item.GetLine(true, true);
                        if (l.Length < 10) continue;
                        l.TransformBy(matrix);
                        _ents.Add(l);
                        counter++;
                    }

                    // The new instance wraps the text and bar lines, with the picked point as its
                    // origin.
                    var ct = new JC_ChengTai(_ents, pt.Value, dbtexts.TextString);
                    ct.InsertCTBlock();

                    //插入块
                    ct.InsertBlock();
                    tr.Commit();
                }
                return true;
            }
            catch (Autodesk.AutoCAD.Runtime.Exception e)
            {

                System.Windows.Forms.MessageBox.Show(e.Message);
                return false;
            }

        }
        /// <summary>
        /// Height comes from the first field of Specification; the TextStyle object only carries
        /// that size. On any exception the message is shown and null is returned.
        /// </summary>
        private DBText CreateDBText(string bh, Point3d position)
        {
            DBText db;
            try
            {
                db = new DBText();
                db.TextString = bh;
                var values = Specification.Split(',');
                TextStyle _style = new TextStyle()
                {
                    FileName = "tssdeng.shx",
                    BigFontFileName = "hzdx.shx",
                    XScale = 0.7,
                    TextSize = int.Parse(values[0])
                };
                db.Height = _style.TextSize;
                db.Position = position;
                db.ColorIndex = 1;
                // Top-left alignment with the alignment point equal to Position, so the text hangs
                // below and to the right of the point.
                db.VerticalMode = TextVerticalMode.TextTop;
                db.HorizontalMode = TextHorizontalMode.TextLeft;
                db.AlignmentPoint = db.Position;
            }
            catch (System.Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message + "出错位置" + e.Source);
                db = null;
            }
            return db;
        }

        /// <summary>
        /// 修改文字样式
        /// </summary>
        /// <param name="zg"></param>
        internal void UpdateSpecification(string zg)
        {
            //修改每个对象的文字样式，修改标注DBText对象字体高度（长宽要按比例）
            using (Transaction tr = Tools.WorkingTransaction())
            {
                // Each Line is rebuilt as a SteelShape with the new ZG, and GetLine(true) is
                // called on it; each DBText gets a height from the first field of zg.
                var btrs = BlockTools.WorkingBlockTable(tr);
                foreach (ObjectId id in (tr.GetObject(btrs[BlockRef.Name], OpenMode.ForWrite) as BlockTableRecord))
                {
                    var ent = tr.GetObject(id, OpenMode.ForWrite) as Entity;
                    if (ent is Line)
                    {
                        var l = ent as Line;
                        var xData = l.GetXDataForApplication(AutoDraw.AppName);
                        var steel = new SteelShape(l, xData.AsArray());
                        steel.ZG = zg;
                        steel.GetLine(true);
                    }
                    else if (ent is DBText)
                    {
                        var txt = ent as DBText;
                        // Specification changes only when the definition contains a DBText.
                        this.Specification = zg;
                        var values = Specification.Split(',');
                        txt.Height = int.Parse(values[0]);
                    }
                }
                // Same clone-and-erase step as Recolor, then this method commits its own
                // transaction.
                var btr = BlockRef.Clone() as BlockReference;
                Tools.AddEntity(tr, btr, AutoDraw.LayerName_CT);
                this.BlockRef.Erase();
                tr.Commit();
            }
        }
        /// <summary>
        /// 修改钢筋级别直径
        /// </summary>
        /// <param name="zj"></param>
        /// <param name="jJ"></param>
        /// <param name="tr"></param>
        internal void ApplyBendToSteels(int zj, PartSpec jJ, Transaction tr)
        {
            // Applies the new size and PartSpec to every Line through SteelShape.ApplyBend, then
            // rewrites the reference XData; the caller's transaction must be committed by the
            // caller.
            var btrs = BlockTools.WorkingBlockTable(tr);
            foreach (ObjectId id in (tr.GetObject(btrs[BlockRef.Name], OpenMode.ForWrite) as BlockTableRecord))
            {
                var ent = tr.GetObject(id, OpenMode.ForWrite) as Entity;
                if (ent is Line)
                {
                    var l = ent as Line;
                    var xData = l.GetXDataForApplication(AutoDraw.AppName);
                    var steel = new SteelShape(l, xData.AsArray());
                    steel.ApplyBend(zj, jJ);
                }
            }
            this.WriteXData(tr);
        }

        /// <summary>
        /// 修改扩展数据为Data中的值
        /// </summary>
        /// <param name="tr"></param>
        internal void WriteXData(Transaction tr)
        {
            // Instances built from an entity list have no reference, so nothing is written for
            // them.
            if (BlockRef == null) return;
            var extypes = new List<TypedValue>();
            AppendXData(extypes);
            ResultBuffer rb = new ResultBuffer(extypes.ToArray());
            BlockRef.XData = rb;
        }

    }
}
