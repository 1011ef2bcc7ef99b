/*
 * Applies bar settings held in a property grid to entities the user picks: a mark that counts
 * upward, a diameter-and-count spec, end hooks and joints. XuGaiData keeps every setting in
 * Grand.ConfigKeeper under fixed keys, so Setup and the grid's object share the same values. Each
 * handler gets a SnowDraw from Snow.SnowAttribute.Command and stops on null. It then registers a
 * handler with EntityClickCommand or passes an Editor routine to doc.Command. The static hook
 * routines read _Data and _ZhiGaiChang, so those must be set before doc.Command. The grid's
 * context menu is rebuilt on each opening to match the selected property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Snow;
using Grand;
using System.Drawing.Design;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms.Design;
namespace EvroZo
{ 
    [Snow.Snow(ControlName = "钢筋修改", ImageName = "")]
    public partial class XuGaiControl : UserControl
    {

        /// <summary>
        /// Holds no fields of its own: each getter and setter goes straight to Grand.ConfigKeeper.
        /// A new instance therefore shows the values last written through any other instance.
        /// </summary>
        public class XuGaiData
        {
            /// <summary>
            /// Stored trimmed, with an empty string as the default; NextBH reads it and writes the
            /// advanced mark back after each use.
            /// </summary>
            [DisplayName("编号")]
            public string BHao { get { return Grand.ConfigKeeper.GetValue<string>("XuGaiControl_BHao", ""); } set { Grand.ConfigKeeper.SetValue<string>("XuGaiControl_BHao", value.Trim()); } }
            /// <summary>
            /// The getter falls back to "HPB235:10" when nothing is stored; the setter keeps only
            /// the forms accepted below and otherwise leaves the stored text untouched.
            /// </summary>
            [DisplayName("直径")]
            public string ZJ
            {
                get
                {
                    return Grand.ConfigKeeper.GetValue<string>("XuGaiControl_ZJ", "HPB235:10");
                }
                set
                {
                    // Blank input is ignored, so clearing the grid cell keeps the previous spec.
                    if (string.IsNullOrWhiteSpace(value)) { return; }
                    // Forms are tried in a fixed order: a SL_2JB_2ZJ that reports isMethod, then a
                    // JB_2ZJ whose ZJ1 is nonzero, then a bare positive number. 修改直径数量_Click
                    // repeats the same order to choose its handler, so the two must change
                    // together.
                    SL_2JB_2ZJ sl = new SL_2JB_2ZJ(value);
                    if (sl.isMethod)
                    {
                        Grand.ConfigKeeper.SetValue<string>("XuGaiControl_ZJ", sl.ToString());
                    }
                    else
                    {
                        // Reached only when the SL_2JB_2ZJ parse did not report isMethod; a ZJ1 of
                        // zero sends the text on to the bare-number case.
                        JB_2ZJ jbzj = (JB_2ZJ)value;
                        if (jbzj.ZJ1 != 0)
                        {
                            Grand.ConfigKeeper.SetValue<string>("XuGaiControl_ZJ", jbzj.ToString());
                        }
                        else
                        {
                            // Last resort: the digits UtilityB.Extract returns for the pattern \d+
                            // are stored alone, only when they are nonempty and their value is
                            // above zero; any other input is dropped.
                            string sls = UtilityB.Extract(ref value, @"\d+", "");
                            if (sls != "" && (int)Grand.Text.Val(sls) > 0)
                            {
                                Grand.ConfigKeeper.SetValue<string>("XuGaiControl_ZJ", sls);
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// The hook is saved as the text from SteelEnd.GetString and rebuilt with
            /// SteelEnd.NewEnd from that text on each read; a null hook is saved as an empty
            /// string.
            /// </summary>
            [Editor(typeof(WanGouEditorUI), typeof(UITypeEditor))]

            [DisplayName("弯钩")]
            public SteelEnd LEnd
            {
                get
                {
                    return SteelEnd.NewEnd(Grand.ConfigKeeper.GetValue<string>("XuGaiControl_LEnd", ""));
                }
                set
                {
                    Grand.ConfigKeeper.SetValue<string>("XuGaiControl_LEnd", value == null ? "" : value.GetString());
                }
            }


            [DisplayName("接头类型")]
            public ChineJointType JeTou
            {
                get
                {
                    // The default 无 makes the three joint handlers return without doing anything
                    // until a joint type is chosen.
                    return Grand.ConfigKeeper.GetValue<ChineJointType>("XuGaiControl_JeTou", ChineJointType.无);
                }
                set
                {
                    Grand.ConfigKeeper.SetValue<ChineJointType>("XuGaiControl_JeTou", value);
                }
            }
            [DisplayName("接头长度")]
            public string JeTouLong
            {
                get
                {
                    // Kept as text and handed as a string to the joint classes' SetJoint; the
                    // default is "1000".
                    return Grand.ConfigKeeper.GetValue<string>("XuGaiControl_JeTouLong", "1000");
                }
                set
                {
                    Grand.ConfigKeeper.SetValue<string>("XuGaiControl_JeTouLong", value.Trim());
                }
            }
        }
        /// <summary>
        /// Created in the constructor and distinct from the object shown in propertyGrid1, but
        /// because XuGaiData reads ConfigKeeper on every access, edits made in the grid are visible
        /// here.
        /// </summary>
        public XuGaiData Setup;
        public XuGaiControl()
        {
            InitializeComponent();


            Setup = new XuGaiData();
          
            // These are static members of EntityPropertyControl, so every construction of this
            // control reassigns them, for all users of that class, to the SL_2JB_2ZJ_Helper
            // routines.
            EntityPropertyControl.EntityPiPenTool_SetValue = SL_2JB_2ZJ_Helper.AddSL_2JB_2ZJColumn;
            EntityPropertyControl.EntityPiPenTool_Draw = SL_2JB_2ZJ_Helper.Draw; ;
            
        }

        private void XuGaiControl_Load(object sender, EventArgs e)
        {
            // A fresh XuGaiData is enough for the grid: the values it shows come from
            // ConfigKeeper, not from the instance.
            this.propertyGrid1.SelectedObject = new XuGaiData();
        }
        /// <summary>
        /// Reads the grid's current object, which shares its stored values with Setup.
        /// </summary>
        public XuGaiData Setup2
        {
            get
            {
                return (XuGaiData)this.propertyGrid1.SelectedObject;
            }
        }
        /// <summary>
        /// The three mark handlers differ only in the array handler they register before starting
        /// EntityClickCommand.Run. The choices are one mark per entity, one mark for the whole
        /// pick, or one mark per group of identical bars.
        /// </summary>
        public void 修改编号_Click(object sender, EventArgs e)
        {
            // A null result from Snow.SnowAttribute.Command stops the action before any handler is
            // registered; every handler below follows this rule.
            var doc = (SnowDraw)Snow.SnowAttribute.Command("商务命令.留心钢筋的序号");
            if (doc == null) { return; }
            EntityClickCommand.SetHandler(修改编号_JZ, null);
            doc.Command(EntityClickCommand.Run, true);
        }
        public void 修改编号2_Click(object sender, EventArgs e)
        {
            var doc = (SnowDraw)Snow.SnowAttribute.Command("商务命令.粗钢的编号");
            if (doc == null) { return; }
            EntityClickCommand.SetHandler(修改编号_JZ2, null);
            doc.Command(EntityClickCommand.Run, true);

        }        
        public void 修改编号3_Click(object sender, EventArgs e)
        {
            var doc = (SnowDraw)Snow.SnowAttribute.Command("电力命令.优惠的梯子筋");
            if (doc == null) { return; }
            EntityClickCommand.SetHandler(修改编号_JZ3, null);
            doc.Command(EntityClickCommand.Run, true);

        }


        public void 修改直径数量_Click(object sender, EventArgs e)
        {
            var doc = (SnowDraw)Snow.SnowAttribute.Command("商务命令.发给锁的喷变relay");
            if (doc == null) { return; }
            // Parses the spec in the same three-step order as the ZJ setter and registers the
            // matching handler; if no form matches, nothing runs.
            string s = Setup.ZJ;
            if (string.IsNullOrWhiteSpace(s)) { return; }

            SL_2JB_2ZJ sl = new SL_2JB_2ZJ(s);
            if (sl.isMethod)
            {
                EntityClickCommand.SetHandler(修改SL_2JB_2ZJ, null);
                doc.Command(EntityClickCommand.Run, true);
                return;
            }

            JB_2ZJ jbzj = (JB_2ZJ)s;
            if (jbzj.ZJ1 != 0)
            {
                EntityClickCommand.SetHandler(修改JB_2ZJ, null);
                doc.Command(EntityClickCommand.Run, true);
                return;
            }
            // A bare positive number changes only the bar count, through 修改数量.
            string sls = UtilityB.Extract(ref s, @"\d+", "");
            if (sls != "" && (int)Grand.Text.Val(sls) > 0)
            {
                EntityClickCommand.SetHandler(修改数量, null);
                doc.Command(EntityClickCommand.Run, true);
            }
        }
        public void 修改弯钩_Click(object sender, EventArgs e)
        {
            var doc = (SnowDraw)Snow.SnowAttribute.Command("商务命令.搜索喷变尸体绿");
            if (doc == null) { return; }

            // The hook is taken from Setup at click time and left in the static _Data, which
            // 修改端头来钩 reads at the start of each pick round.
            _Data = this.Setup.LEnd;
            // False makes 直改长 put the chosen hook in place as it is.
            _ZhiGaiChang = false;

            doc.Command(修改端头来钩, true);

        }

        /// <summary>
        /// Same as 修改弯钩_Click except that _ZhiGaiChang is true, so 直改长 carries each bar's current
        /// isUP over to the new hook.
        /// </summary>
        public void 修改弯钩_Click2(object sender, EventArgs e)
        {
            var doc = (SnowDraw)Snow.SnowAttribute.Command("商务命令.切换钢筋的位置");
            if (doc == null) { return; }

            _Data = this.Setup.LEnd;
            _ZhiGaiChang = true;

            doc.Command(修改端头来钩, true);

        }
        /// <summary>
        /// 修改端头反 flips the isUP flag on hooks already present on the picked bars.
        /// </summary>
        public void 弯钩反向_Click(object sender, EventArgs e)
        {
            var doc = (SnowDraw)Snow.SnowAttribute.Command("商务命令.数数尾巴够长了没");
            if (doc == null) { return; }

            _Data = this.Setup.LEnd;

            doc.Command(修改端头反, true);

        }

        /// <summary>
        /// The three joint handlers share one pattern: return if there is no SnowDraw or JeTou is
        /// still 无, hand the type and length to a static SetJoint, then run the matching routine
        /// through doc.Command.
        /// </summary>
        public void 放接头_Click(object sender, EventArgs e)
        {
            SnowDraw doc = (SnowDraw)Snow.SnowAttribute.Command("商务命令.计算机的尸体");
            if (doc == null || Setup.JeTou == ChineJointType.无) { return; }
            // ChineJointType is cast to JointType by underlying value, so the two enums' values
            // must line up for the cast to name the intended joint.
            SL_NullJoint_Optimizer_Entity.SetJoint((JointType)Setup.JeTou, Setup.JeTouLong);
            doc.Command(SL_NullJoint_Optimizer_Entity.JointLodTemp, true);
        }
        public void 重算接头_Click(object sender, EventArgs e)
        {
            SnowDraw doc = (SnowDraw)Snow.SnowAttribute.Command("商务命令.发送喷变返回值");
            if (doc == null || Setup.JeTou == ChineJointType.无) { return; }
            SL_NullJoint_Optimizer.SetJoint((JointType)Setup.JeTou, Setup.JeTouLong);
            doc.Command(SL_NullJoint_Optimizer.JointOptimizer, true);
        }
        public void 修改接头_Click(object sender, EventArgs e)
        {
            SnowDraw doc = (SnowDraw)Snow.SnowAttribute.Command("商务命令.输入错误");
            if (doc == null || Setup.JeTou == ChineJointType.无) { return; }
            SL_Joint_Changer.SetJoint((JointType)Setup.JeTou, Setup.JeTouLong);
            doc.Command(SL_Joint_Changer.JointChange, true);
        }
        /// <summary>
        /// Runs DecentUItity.箍筋取整 directly through doc.Command; no pick handler is set up here.
        /// </summary>
        public void button1_Click(object sender, EventArgs e)
        {
            var doc = (SnowDraw)Snow.SnowAttribute.Command("商务命令.硬编码黑龙可爱");
            if (doc == null) { return; }
            doc.Command(DecentUItity.箍筋取整, true);
        }

        public void button2_Click(object sender, EventArgs e)
        {
            var doc = (SnowDraw)Snow.SnowAttribute.Command("商务命令.留心钢筋的位置");
            if (doc == null) { return; }
            // SetHandler's second slot takes a point handler, called with the clicked entity and
            // point. The first slot, used by the other handlers here, takes an entity-array
            // handler, and each call fills one slot and passes null for the other.
            EntityClickCommand.SetHandler(null, 反向钢筋方向);
            doc.Command(EntityClickCommand.Run, true);
        }



        /// <summary>
        /// Runs labelWall.WallLB_Click directly through doc.Command.
        /// </summary>
        public void button3_Click(object sender, EventArgs e)
        {
            var doc = (SnowDraw)Snow.SnowAttribute.Command("商务命令.从喷变文件读取回车");
            if (doc == null) { return; }
            doc.Command(labelWall.WallLB_Click, true);
        }

        /// <summary>
        /// Returns the current mark and writes the next one back to Setup.BHao. The first run of
        /// digits is read with Grand.Text.Val, raised by one and substituted for the first match.
        /// So "A9" is returned as "A9" and stored as "A10", and "3-2" is stored as "4-2". A mark
        /// with no digits is returned unchanged and never advances, so every entity gets the same
        /// mark.
        /// </summary>
        private string NextBH()
        {
            string TempBH = this.Setup.BHao;
            string bhao = TempBH;
            // A blank mark yields an empty string and leaves the setting as it was.
            if (string.IsNullOrWhiteSpace(TempBH))
            {
                return "";
            }
            string FMT = @"\d+";
            if (System.Text.RegularExpressions.Regex.IsMatch(TempBH, FMT))
            {
                System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(TempBH, FMT);
                string sl = m.Groups[0].Value;
                bhao = new System.Text.RegularExpressions.Regex(FMT).Replace(TempBH, sl, 1);
                int sln = (int)(Grand.Text.Val(sl)) + 1;
                TempBH = new System.Text.RegularExpressions.Regex(FMT).Replace(TempBH, sln.ToString() + m.Groups[2].Value, 1);

                this.Setup.BHao = TempBH;
                // Reassigning the grid's own object refreshes the mark shown in the grid.
                propertyGrid1.SelectedObject = propertyGrid1.SelectedObject;
            }
            return bhao.Trim();
        }
         


        /// <summary>
        /// Rebuilt on every opening from the grid's selected row, keyed by PropertyDescriptor.Name,
        /// so each property gets its own actions.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // The cast relies on the strip being attached only to propertyGrid1, as set in
            // InitializeComponent.
            PropertyGrid p = (PropertyGrid)contextMenuStrip1.SourceControl;
            GridItem g = p.SelectedGridItem;
            string s = g.PropertyDescriptor.Name;
            // Clearing first drops the designer's placeholder item and any items added on an
            // earlier opening.
            contextMenuStrip1.Items.Clear();
            if (s == "JeTou" || s == "接头类型")
            {
                var 修改 = new ToolStripMenuItem("修改接头");
                var 放置 = new ToolStripMenuItem("放置接头");
                var 优化 = new ToolStripMenuItem("重算接头");
                 
                修改.Click += this.修改接头_Click;
                放置.Click += this.放接头_Click;
                优化.Click += this.重算接头_Click;
                contextMenuStrip1.Items.Add(修改);
                contextMenuStrip1.Items.Add(放置);
                contextMenuStrip1.Items.Add(优化);
            }
            else if (s == "BHao")
            {
                var a = new ToolStripMenuItem("修改编号");
                var b = new ToolStripMenuItem("修改编号(批量)");
                var c = new ToolStripMenuItem("修改编号(梯子筋)");
                a.Click += this.修改编号_Click;
                b.Click += this.修改编号2_Click;
                c.Click += this.修改编号3_Click;

                contextMenuStrip1.Items.Add(a);
                contextMenuStrip1.Items.Add(b);
                contextMenuStrip1.Items.Add(c);
            }
            else if (s == "LEnd")
            {
                var a = new ToolStripMenuItem("修改弯钩");
                var b = new ToolStripMenuItem("修改弯钩长");
                var c = new ToolStripMenuItem("弯钩反向");
                a.Click += this.修改弯钩_Click;
                b.Click += this.修改弯钩_Click2;
                c.Click += this.弯钩反向_Click;
                contextMenuStrip1.Items.Add(a);
                contextMenuStrip1.Items.Add(b);
                contextMenuStrip1.Items.Add(c);
            }
            else
            {
                // ZJ gets a single action; for any other property the placeholder is added and the
                // opening is cancelled, so no menu appears.
                var a = new ToolStripMenuItem("无");
                if (s == "ZJ")
                {

                    a.Text = "修改箍筋直径数量";
                    a.Click += this.修改直径数量_Click;

                }
                else
                {
                    contextMenuStrip1.Items.Add(a);
                    e.Cancel = true;
                    return;
                }
               
                contextMenuStrip1.Items.Add(a);
            
            }


        }
        /// <summary>
        /// 修改编号
        /// </summary>
        private bool 修改编号_JZ(Entity[] a, Editor b)
        {
            PropertyInfo p;
            // NextBH runs once for each entity that has a NumString property, so each gets its own
            // consecutive mark.
            foreach (var item in a)
            {

                p = item.GetType().GetProperty("NumString");
                if (p != null)
                {
                    // Only entities that expose a NumString property are changed; other entities
                    // are skipped with no record and no call to NextBH.
                    b.AddRecord(new RevokeModify(item));
                    p.SetValue(item, NextBH(), null);
                    item.Created();
                }
            }
            return false;
        }
        /// <summary>
        /// 修改编号2
        /// </summary>
        private bool 修改编号_JZ2(Entity[] a, Editor b)
        {
            // An empty selection returns before NextBH, so the mark advances only when there is
            // something to number.
            if (a.Length == 0) { return false; }

            // NextBH is called once here, so the whole pick shares one mark and the setting
            // advances by one.
            string n = NextBH();

            PropertyInfo p;
            foreach (var item in a)
            {

                p = item.GetType().GetProperty("NumString");
                if (p != null)
                {
                    b.AddRecord(new RevokeModify(item));
                    p.SetValue(item, n, null);
                    item.Created();
                }
            }
            return true;

        }
        /// <summary>
        /// 修改编号3
        /// </summary>
        private bool 修改编号_JZ3(Entity[] a, Editor b)
        {
            // Types are numbered in a fixed sequence (SteelLine, SteelFenBu, SpecialLine, then
            // WallGrap), so marks run in that order across the pick.
            if (a.Length == 0) { return false; }

            // Local helper used by every group below: adds the record, sets NumString and calls
            // Created, and does nothing for types without NumString.
            void fz(Entity e, string n)
            {
                PropertyInfo p = e.GetType().GetProperty("NumString");
                if (p != null)
                {
                    b.AddRecord(new RevokeModify(e));
                    p.SetValue(e, n, null);
                    e.Created();
                }
            }
            // Bars are sorted longest first by OrderBy followed by Reverse. Each round gives the
            // head a fresh mark and also gives it to every remaining bar that Identical reports
            // equal, removing them. The i-- keeps the index on the element that slid into the
            // removed slot. For example, lengths 300, 200 and another 300 identical to the first
            // give both 300s one mark and the 200 the next.
            List<SteelLine> ls = a.Where((e) => e is SteelLine).Select((e) => (SteelLine)e).ToList();
            ls = ls.OrderBy((e) => e.Length).ToList();
            ls.Reverse();
            while (ls.Count > 0)
            {
                string n = NextBH();
                SteelLine ss = ls[0]; fz(ss, n); ls.RemoveAt(0);
                for (int i = 0; i < ls.Count; i++)
                {
                    if (ls[i].Identical(ss))
                    {
                        fz(ls[i], n); ls.RemoveAt(i--);
                    }
                }
            }

            // SteelFenBu uses the same grouping, but in pick order rather than by length.
            List<SteelFenBu> fs = a.Where((e) => e is SteelFenBu).Select((e) => (SteelFenBu)e).ToList();
            while (fs.Count > 0)
            {
                string n = NextBH();
                SteelFenBu ss = fs[0]; fz(ss, n); fs.RemoveAt(0);
                for (int i = 0; i < fs.Count; i++)
                {
                    if (fs[i].Identical(ss))
                    {
                        fz(fs[i], n); fs.RemoveAt(i--);
                    }
                }
            }

            // Each SpecialLine gets its own mark, with no grouping.
            List<SpecialLine> ws = a.Where((e) => e is SpecialLine).Select((e) => (SpecialLine)e).ToList();
            for (int i = 0; i < ws.Count; i++)
            {
                fz(ws[i], NextBH());
            }

            // WallGrap groups are found by setting handled entries to null instead of removing
            // them, so i and j keep their positions; null slots are skipped in both loops.
            List<WallGrap> whs = a.Where((e) => e is WallGrap).Select((e) => (WallGrap)e).ToList();
            string str = "";
            for (int i = 0; i < whs.Count; i++)
            {

                if (whs[i] != null)
                {
                    str = NextBH();
                    WallGrap w1 = whs[i]; whs[i] = null; fz(w1, str);
                    for (int j = i + 1; j < whs.Count; j++)
                    {
                        if (whs[j] != null && w1.Identical(whs[j]))
                        {
                            fz(whs[j], str);
                            whs[j] = null;
                        }
                    }
                }
            }



            return false;
        }
        /// <summary>
        /// 修改数量
        /// </summary>
        private bool 修改数量(Entity[] a, Editor b)
        {
            // The count is the digit run extracted from the ZJ setting; a value below one stops
            // the change.
            if (a.Length == 0) { return false; }
            string s = Setup.ZJ;
            s = UtilityB.Extract(ref s, @"\d+", "");
            int sl = (int)Grand.Text.Val(s);
            if (sl < 1) { return false; }
            foreach (var item in a)
            {
                // Only SteelLine counts are changed; other picked types are ignored.
                if (item is SteelLine)
                {
                    SteelLine ss = (SteelLine)item;
                    // Bars that already have this count are left alone and get no record and no
                    // Created call.
                    if (ss.SL != sl)
                    {
                        b.AddRecord(new RevokeModify(item));
                        ss.SL = sl;
                        item.Created();
                    }
                }

            }
            return false;
        }
        /// <summary>
        /// 修改直径数量
        /// </summary>
        private bool 修改SL_2JB_2ZJ(Entity[] a, Editor b)
        {
            if (a.Length == 0) { return false; }

            // The spec is parsed again from Setup.ZJ when the handler runs, not when it was
            // registered; a spec that no longer reports isMethod changes nothing.
            SL_2JB_2ZJ jbzj = new SL_2JB_2ZJ(Setup.ZJ);
            if (!jbzj.isMethod) { return false; }

            foreach (var item in a)
            {
                if (item is SteelLine)
                {
                    SteelLine ss = (SteelLine)item;
                    // A bar whose SL, JB1, ZJ1, JB2 and ZJ2 all match is skipped without a record.
                    if (ss.JBZJ.SL == jbzj.SL
                        && ss.JBZJ.JB1 == jbzj.JB1
                        && ss.JBZJ.ZJ1 == jbzj.ZJ1
                        && ss.JBZJ.JB2 == jbzj.JB2
                        && ss.JBZJ.ZJ2 == jbzj.ZJ2)
                    {
                        continue;
                    }
                    b.AddRecord(new RevokeModify(item));
                    ss.JBZJ = jbzj;

                    item.Created();

                }
            }
            return false;
        }

        /// <summary>
        /// 修改直径数量
        /// </summary>
        private bool 修改JB_2ZJ(Entity[] a, Editor b)
        {
            if (a.Length == 0) { return false; }
            // The spec is parsed again on each run, as in 修改SL_2JB_2ZJ; a ZJ1 of zero means the
            // setting is not in this form, and nothing changes.
            JB_2ZJ jbzj = (JB_2ZJ)(Setup.ZJ);
            if (jbzj.ZJ1 == 0) { return false; }

            // Unlike the other array handlers here, this one brackets its edits with StartRecord
            // and EndRecord.
            b.StartRecord();
            foreach (var item in a)
            {
                if (item is SteelLine)
                {
                    SteelLine ss = (SteelLine)item;
                    if (ss.JBZJ.JB1 == jbzj.JB1
                        && ss.JBZJ.ZJ1 == jbzj.ZJ1
                        && ss.JBZJ.JB2 == jbzj.JB2
                        && ss.JBZJ.ZJ2 == jbzj.ZJ2)
                    {
                        continue;
                    }
                    b.AddRecord(new RevokeModify(item));
                    // The bar's existing count SL is kept and placed before the new
                    // grade-and-diameter text, which is also why the check above ignores the
                    // count; SL2 is kept too.
                    ss.JBZJ = new SL_2JB_2ZJ(ss.JBZJ.SL + jbzj.ToString()) { SL2 = ss.JBZJ.SL2 };

                    item.Created();

                }
                else if (item is SpecialLine)
                {
                    SpecialLine ss = (SpecialLine)item;
                    if (ss.JBZJ.JB1 == jbzj.JB1
                        && ss.JBZJ.ZJ1 == jbzj.ZJ1
                        && ss.JBZJ.JB2 == jbzj.JB2
                        && ss.JBZJ.ZJ2 == jbzj.ZJ2)
                    {
                        continue;
                    }

                    b.AddRecord(new RevokeModify(item));
                    // A SpecialLine keeps its spacing: the new spec text and the existing JJ are
                    // joined with "@" and parsed as a JB_2ZJ_JJ.
                    ss.JBZJ = new JB_2ZJ_JJ(jbzj + "@" + ss.JBZJ.JJ);

                    item.Created();

                }
            }
            b.EndRecord();
            return false;
        }


        /// <summary>
        /// The hook to apply, set from Setup.LEnd by the hook click handlers before their routine
        /// runs. It is static because 修改端头来钩 and 修改端头反 are static and receive only an Editor.
        /// </summary>
        public static SteelEnd _Data;
        /// <summary>
        /// When true, 直改长 copies the old hook's isUP onto the new one; only the two hook-changing
        /// handlers set it.
        /// </summary>
        public static bool _ZhiGaiChang;
        /// <summary>
        /// 修改钢筋弯钩
        /// </summary>
        internal static void 修改端头来钩(Editor doc)
        {
            // Repeats pick rounds until PickEntityS returns a status other than OK; each round is
            // bracketed by StartRecord and EndRecord.
            while (true)
            {
                // Only these four entity types can be picked; the selection's Bound and its Core
                // point decide which end of each bar is changed.
                var xz = doc.PickEntityS("请选择钢筋", (e) => { return e is SteelLine || e is SpecialLine || e is SteelFenBu || e is WallGrap; });
                if (xz.Status != PromptStatus.OK) { return; }

                Bound2d bd = xz.Bound;
                Point2d core = bd.Core;

                // Read at the start of each round, so all bars in one round get the same hook.
                SteelEnd se = _Data;
                doc.StartRecord();
                foreach (var item in xz.Value)
                {
                    if (item is SteelLine)
                    {
                        SteelLine ss = (SteelLine)item;
                        // l and r tell whether the start hook (LEnd) and the end hook (REnd)
                        // change.
                        修改了端头_Check(xz.Bound, core, ss, se, out bool l, out bool r);


                        if (l || r)
                        {
                            doc.AddRecord(new RevokeModify(item));
                        }
                        if (l)
                        {
                            ss.LEnd = 直改长(ss.LEnd, se);
                        }
                        if (r)
                        { ss.REnd = 直改长(ss.REnd, se); }

                        if (l || r)
                        {
                            item.Created();
                        }
                    }
                    else if (item is WallGrap)
                    {
                        // A WallGrap is edited through the sub-bars that GetSelects returns for
                        // the box. The whole WallGrap is recorded and recreated once if any
                        // sub-bar changed; a null result leaves it alone.
                        bool changed = false;
                        WallGrap ss = (WallGrap)item;
                        var una = ss.GetSelects(doc, xz.Bound);
                        if (una != null)
                        {
                            for (int i = 0; i < una.Length; i++)
                            {

                                修改了端头_Check(xz.Bound, core, una[i], se, out bool l, out bool r);
                                if (l || r)
                                {
                                    changed = true;
                                }


                                if (l)
                                {
                                    una[i].LEnd = 直改长(una[i].LEnd, se);

                                }
                                if (r)
                                { una[i].REnd = 直改长(una[i].REnd, se); }
                            }
                        }
                        if (changed)
                        {
                            doc.AddRecord(new RevokeModify(item));
                            item.Created();
                        }

                    }
                    else if (item is SpecialLine)
                    {
                        SpecialLine ss = (SpecialLine)item;
                        // A SpecialLine whose colour is exactly (255, 0, 0) is skipped and keeps
                        // its hooks.
                        if (ss.Color.R == 0xff && ss.Color.G == 0 && ss.Color.B == 0)
                        {
                            continue;
                        }

                        Point2d s = default(Point2d);
                        Point2d e = default(Point2d);
                        ss.GetGeometry(ref s, ref e);
                        bool l = xz.Bound.Contain(s);
                        bool r = xz.Bound.Contain(e);
                        // Uses the same end choice as 修改了端头_Check, with the start and end points
                        // taken from GetGeometry.
                        if (!l && !r)
                        {
                            double len = (e - s).Length();
                            double dis = (e - s).Normal() * (core - s);
                            l = dis < len / 2;
                            r = !l;
                        }
                        {
                            l = l && SteelEnd.Identical(se, ss.LEnd) == false;
                            r = r && SteelEnd.Identical(se, ss.REnd) == false;

                            if (l || r)
                            {
                                doc.AddRecord(new RevokeModify(item));
                            }


                            if (l)
                            {
                                ss.LEnd = 直改长(ss.LEnd, se);
                            }
                            if (r)
                            { ss.REnd = 直改长(ss.REnd, se); }

                            if (l || r)
                            {
                                item.Created();
                            }
                        }

                    }
                }
                doc.EndRecord();
            }
        }

        /// <summary>
        /// Returns the hook to assign. When _ZhiGaiChang is false, or the bar had no hook, b is
        /// returned as it is. Otherwise b takes the isUP of the old hook a before it is returned.
        /// </summary>
        static SteelEnd 直改长(SteelEnd a, SteelEnd b)
        {

            if (a == null || _ZhiGaiChang == false)
            {
                return b;
            }
            else
            {
                if (b != null)
                {
                    b.isUP = a.isUP;
                }
                return b;
            }
        }
        /// <summary>
        /// Decides which ends of a SteelLine to change. An end whose point lies in the box is
        /// chosen. If neither does, dis (Normal() of the bar vector times b minus the start point)
        /// is compared with half the bar length. For a bar 100 long, a dis of 30 picks the start
        /// and 70 the end. Each chosen end is then dropped if SteelEnd.Identical says it already
        /// matches d.
        /// </summary>
        static void 修改了端头_Check(Bound2d a, Point2d b, SteelLine c, SteelEnd d, out bool l, out bool r)
        {
            l = a.Contain(c.StartPoint);
            r = a.Contain(c.EndPoint);
            if (!l && !r)
            {
                double len = c.Vector.Length();
                double dis = c.Vector.Normal() * (b - c.StartPoint);
                l = dis < len / 2;
                r = !l;
            }
            l = l && SteelEnd.Identical(d, c.LEnd) == false;
            r = r && SteelEnd.Identical(d, c.REnd) == false;
        }

        /// <summary>
        /// 修改钢筋弯钩方向
        /// </summary>
        internal static void 修改端头反(Editor doc)
        {
            // Same pick loop as 修改端头来钩, but each chosen end has its isUP flag flipped instead of
            // being replaced.
            while (true)
            {
                var xz = doc.PickEntityS("请选择钢筋", (e) => { return e is SteelLine || e is SpecialLine || e is SteelFenBu || e is WallGrap; });
                if (xz.Status != PromptStatus.OK) { return; }

                Bound2d bd = xz.Bound;
                Point2d core = bd.Core;

                SteelEnd se = _Data;
                doc.StartRecord();
                foreach (var item in xz.Value)
                {
                    if (item is SteelLine)
                    {
                        SteelLine ss = (SteelLine)item;
                        修改端头反_Check(xz.Bound, core, ss,  out bool l, out bool r);


                        if (l || r)
                        {
                            doc.AddRecord(new RevokeModify(item));
                        }
                        if (l)
                        {
                            // LEnd is not null here, because 修改端头反_Check clears l whenever LEnd is
                            // null.
                            ss.LEnd.isUP = !ss.LEnd.isUP;
                        }
                        if (r)
                        { ss.REnd.isUP = !ss.REnd.isUP; }

                        if (l || r)
                        {
                            item.Created();
                        }
                    }
                    else if (item is WallGrap)
                    {
                        bool changed = false;
                        WallGrap ss = (WallGrap)item;
                        var una = ss.GetSelects(doc, xz.Bound);
                        if (una != null)
                        {
                            for (int i = 0; i < una.Length; i++)
                            {

                                修改端头反_Check(xz.Bound, core, una[i],  out bool l, out bool r);
                                if (l || r)
                                {
                                    changed = true;
                                }


                                if (l)
                                {
                                    una[i].LEnd.isUP = !una[i].LEnd.isUP;

                                }
                                if (r)
                                { una[i].REnd.isUP = !una[i].REnd.isUP; }
                            }
                        }
                        if (changed)
                        {
                            doc.AddRecord(new RevokeModify(item));
                            item.Created();
                        }

                    }
                    else if (item is SpecialLine)
                    {
                        SpecialLine ss = (SpecialLine)item;
                        if (ss.Color.R == 0xff && ss.Color.G == 0 && ss.Color.B == 0)
                        {
                            continue;
                        }

                        Point2d s = default(Point2d);
                        Point2d e = default(Point2d);
                        ss.GetGeometry(ref s, ref e);
                        bool l = xz.Bound.Contain(s);
                        bool r = xz.Bound.Contain(e);
                        if (!l && !r)
                        {
                            // When the box misses both ends and only one end has a hook, that end
                            // is chosen; otherwise the box centre decides by the half-length test.
                            if (ss.LEnd != null && ss.REnd == null)
                            {
                                l = true;
                            }
                            else if (ss.LEnd == null && ss.REnd != null)
                            {
                                r = true;
                            }
                            else
                            {
                                double len = (e - s).Length();
                                double dis = (e - s).Normal() * (core - s);
                                l = dis < len / 2;
                                r = !l;
                            }
                        }

                        // Ends without a hook are dropped, so the isUP toggles below touch only
                        // existing hooks.
                        if (l && ss.LEnd == null)
                        {
                            l = false;
                        }
                        if (r && ss.REnd == null)
                        {
                            r = false;
                        }

                        if (l || r)
                        {
                            doc.AddRecord(new RevokeModify(item));
                        }
                        if (l)
                        {
                            ss.LEnd.isUP = !ss.LEnd.isUP;
                        }
                        if (r)
                        {
                            ss.REnd.isUP = !ss.REnd.isUP;
                        }

                        if (l || r)
                        {
                            item.Created();
                        }


                    }
                }
                doc.EndRecord();
            }
        }

        /// <summary>
        /// Picks ends for flipping, and an end inside the box wins. With neither end inside, a bar
        /// hooked at one end only uses that end. A bar hooked at both ends or at neither falls back
        /// to the half-length test on the box centre. A side whose hook is null is then cleared, so
        /// a bar with no hooks yields false for both l and r.
        /// </summary>
        static void 修改端头反_Check(Bound2d a, Point2d b, SteelLine c, out bool l, out bool r)
        {
            l = a.Contain(c.StartPoint);
            r = a.Contain(c.EndPoint);
            if (!l && !r)
            {
                if (c.LEnd != null && c.REnd == null)
                {
                    l = true;
                }
                else if (c.LEnd == null && c.REnd != null)
                {
                    r = true;
                }
                else
                {
                    double len = c.Vector.Length();
                    double dis = c.Vector.Normal() * (b - c.StartPoint);
                    l = dis < len / 2;
                    r = !l;
                }
            }
            if (l && c.LEnd == null)
            {
                l = false;
            }
            if (r && c.REnd == null)
            {
                r = false;
            }
        }
        /// <summary>
        /// Point handler for button2: calls FanXiang on the sub-bar that GetSelect finds at the
        /// clicked point c of a WallGrap, or on a picked SteelLine itself. Returns true only when
        /// such a bar was found; other types and a null sub-bar return false with no record.
        /// </summary>
        bool 反向钢筋方向(Entity a, Editor b, Grand.Point3d c)
        {
            SteelLine ss = null;
            if (a is WallGrap)
            {
                WallGrap w = (WallGrap)a;
                ss = w.GetSelect(b,c);
            }
            else if (a is SteelLine)
            {
                ss = (SteelLine)a;
            }


            if (ss != null)
            {
                // The record is made for the picked entity a, so a WallGrap is recorded whole even
                // though only one sub-bar is reversed.
                b.AddRecord(new RevokeModify(a));
                ss.FanXiang();
                return true;
            }

            return false;
        }
    }
}
