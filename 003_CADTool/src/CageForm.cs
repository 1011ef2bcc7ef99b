/*
 * Collects rebar parameters for a beam/column schedule (梁柱表) and a bored-pile cage schedule (桩芯),
 * turns them into Hashtable rows appended to Common.arrL after a section-name string, then calls
 * Common.写入料表2020 to write them out. On load, text values are restored from 料表setup.ini and every
 * TextBox inside the tab pages gets MouseDown and Validating handlers; on closing, they are saved
 * back to the same file. MouseDown records the box's text in oriV so Validating can put it back
 * after a rejected entry. The beam button fills the shared fields below before calling either
 * jisuangujin overload, and those overloads read the fields, so that order must be kept.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using ToCAD;
namespace CADTool
{
    public partial class CageForm : Form
    {
        /// <summary>
        /// Count suffix such as "*3" appended to every quantity string; empty when the count part
        /// is missing or "1".
        /// </summary>
        string js;
        /// <summary>
        /// Length in mm: the textBox_zjc number times 1000, cut to int.
        /// </summary>
        int zjc;
        int zzj;
        int bhc;
        float jmq;
        /// <summary>
        /// Stirrup layout range in mm, set as zjc - bhc - 60 (15750 - 30 - 60 = 15660 with the
        /// defaults).
        /// </summary>
        float bjfw;
        /// <summary>
        /// Stirrup size as text, zzj - 2 * bhc (500 - 60 = "440").
        /// </summary>
        string gjcc;
        /// <summary>
        /// Text a box held at its last mouse press, restored by textBox_Validating on a failed
        /// pattern.
        /// </summary>
        string oriV;
        private TextBox textBox_lxg2;
        private TextBox textBox_pzd;
        private CheckBox checkBox2;
        private TextBox textBox_jmq;
        private CheckBox checkBox1;
        private TextBox textBox_dwz;
        private TextBox textBox_ftccc;
        private Label label3;
        private TextBox textBox_ftcj;
        private TextBox textBox_bhc;
        private TextBox textBox_mcsl;
        private Button 生成料表;
        private TextBox textBox_Lae;
        private TextBox textBox_zjc;
        private TextBox textBox_zhuj;
        private TextBox textBox_lxg1;
        private TextBox textBox_jjg;
        private TextBox textBox_zzj;
        private Label label4;
        private Label label1;
        private Label label2;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private ComboBox zx_la;
        private TextBox zx_pj;
        private TextBox zx_hc;
        private TextBox zx_guj;
        private TextBox zx_nj;
        private TextBox zx_cd;
        private TextBox textBox_zxbhc;
        private Label label5;
        private Button 桩芯生成料表;
        private TextBox textBox_sl;
        private Label label6;
        private TextBox textBox_mc;
        private Label label7;
        public CageForm()
        {
            this.js = "";
            this.zjc = 0;
            this.zzj = 0;
            this.bhc = 0;
            this.jmq = 0;
            this.bjfw = 0;
            this.gjcc = "";
            this.oriV = "";
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }
        private void CageForm_Load(object sender, EventArgs e)
        {
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Text = "箍筋长计算";
            if (File.Exists(Application.StartupPath + "\\CAD工具.ico"))
                this.Icon = new Icon(Application.StartupPath + "\\CAD工具.ico");
            this.TopMost = true;
            // Restores saved control values before the handlers are attached below.
            Common.ReadSetup(this.Controls, Application.StartupPath + "\\料表setup.ini");
            //初始化函数
            this.ControlSetEvent(this.Controls);
            ToolTip toolTip = new ToolTip();
            toolTip.SetToolTip(this.textBox_ftccc, "输入分肢加强筋的有效锚固长度即可");
            toolTip.SetToolTip(this.textBox_zjc, "长度最好用表达式。如：15.75/0.2+13.85/0.3，表示长度15.75米每隔0.2米布一根，长度13.85米每隔0.3米一根。");
            toolTip.SetToolTip(this.textBox_lxg1, "用字母表示筋，如：A8@150；其中的150表示每150毫米布置1根。它会自动计算根数");
            toolTip.SetToolTip(this.textBox_lxg2, "用字母表示筋，如：T10@150；其中的150表示每150毫米布置1根。它会自动计算根数");
            toolTip.SetToolTip(this.textBox_jjg, "用字母表示筋，如：20C10@150/10C20; 梁高净尺寸在0-900，布置间距为150荆棘；超过900后，布置间距为200荆棘");
        }
        /// <summary>
        /// Descends only into TabControl, GroupBox and TabPage. All text boxes here sit on tab
        /// pages inside tabControl1, so without the recursion none would get handlers. The ComboBox
        /// zx_la is not a TextBox and gets none.
        /// </summary>
        private void ControlSetEvent(Control.ControlCollection Controls)
        {
            foreach (Control con in Controls)
            {
                if (con is TabControl || con is GroupBox || con is TabPage) this.ControlSetEvent(con.Controls);
                else if (con is TextBox)
                {
                    (con as TextBox).MouseDown += new MouseEventHandler(this.textBox_MouseDown);
                    (con as TextBox).Validating += textBox_Validating;
                }
            }
        }
        private void CageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Same path that CageForm_Load reads, so values entered now come back on the next
            // open.
            Common.SaveSetup(this.Controls, Application.StartupPath + "\\料表setup.ini");
        }
        private void 生成料表_Click(object sender, EventArgs e)
        {
            ColumnRebar zj = new ColumnRebar(this.textBox_zhuj.Text);
            ColumnRebar zj_ftc = new ColumnRebar(this.textBox_ftcj.Text);
            string[] sl = this.textBox_mcsl.Text.Split('*');
            float Lae = (float)Common.TextToInt(this.textBox_Lae.Text);
            float Lae_ftc = Lae;
            // "框架梁*1" splits into ["框架梁","1"], giving "*1", which the next line clears; with no
            // "*" the suffix is empty.
            this.js = sl.Length > 1 ? "*" + sl[1] : "";
            if (this.js == "*1") this.js = "";
            // The stored value is assumed to be in metres: 15.75 becomes 15750.
            this.zjc = (int)(Common.TextToNum(this.textBox_zjc.Text, 0) * 1000f);
            this.zzj = Common.TextToInt(this.textBox_zzj.Text);
            this.bhc = Common.TextToInt(this.textBox_bhc.Text);
            this.jmq = Common.TextToNum(this.textBox_jmq.Text, 0) * 1000f;
            this.bjfw = zjc - bhc - 60;
            this.gjcc = (zzj - bhc * 2).ToString();
            // A value below 100 is taken as a multiple of bar diameter: 31 with a 20 bar gives
            // 620. The side-bar value scales by its own bar diameter.
            if (Lae < 100)
            {
                Lae = Lae * zj.zj;
                Lae_ftc = Lae_ftc * zj_ftc.zj;
            }
            int dwz = Common.TextToInt(this.textBox_dwz.Text);
            HoopRebar lxg1 = new HoopRebar(this.textBox_lxg1.Text);
            HoopRebar lxg2 = this.textBox_lxg2.TextLength > 1 ? new HoopRebar(this.textBox_lxg2.Text) : null;
            Common.arrL.Add("梁柱表");
            Hashtable ht = new Hashtable();
            ht.Add("3Type", sl[0]);
            ht.Add("4Grade", zj.jb + zj.zj.ToString());
            // As with Lae, a value below 100 is multiplied by the bar diameter; the row stores a
            // two-element array whose first entry is "*".
            if (dwz > 0) ht.Add("5Length", new string[] { "*", (dwz < 100 ? dwz * zj.zj : dwz).ToString() });
            else ht.Add("5Length", "7343");
            ht.Add("8Length", (this.zjc + Lae - this.bhc).ToString());
            ht.Add("10Length", zj.gs + this.js);
            ht.Add("22Remark", this.textBox_zjc.Text + "-(C30、C50两个等级Ⅰ级抗震取" + Lae.ToString() + ",C35、C45两个等级Ⅰ级抗震取具体计算弯折)。");
            Common.arrL.Add(ht);
            // The second row is written only when both side-bar boxes hold more than one
            // character.
            if (this.textBox_ftccc.TextLength > 1 && this.textBox_ftcj.TextLength > 1)
            {
                ht = new Hashtable();
                ht.Add("4Grade", zj_ftc.jb + zj_ftc.zj.ToString());
                if (dwz > 0) ht.Add("5Length", new string[] { "*", (dwz < 100 ? dwz * zj_ftc.zj : dwz).ToString() });
                else ht.Add("5Length", "7343");
                ht.Add("8Length", (Common.TextToNum(this.textBox_ftccc.Text, 0) * 1000f + Lae_ftc).ToString());
                ht.Add("10Length", zj_ftc.gs + this.js);
                ht.Add("22Remark", "7343*构造钢筋[梁宽-2*25-2d-2d]*8。");
                Common.arrL.Add(ht);
            }
            if (lxg2 == null) this.jisuangujin(lxg1);
            else this.jisuangujin(lxg1, lxg2);
            ht = new Hashtable();
            HoopRebar jjg = new HoopRebar(this.textBox_jjg.Text); //加腰筋
            // Count of tie bars over bjfw: 15660 / 150 = 104.4, +0.2 = 104.6, rounds to 105, plus
            // the extra count fjgs. Math.Round uses banker's rounding at exact .5.
            double jjggs = Math.Round((this.bjfw) / jjg.jj1 + 0.2) + jjg.fjgs;
            // Deducts cover, main bar and hoop diameters on both sides, rounded to a multiple of
            // 5: (30+20+8)*2/5 = 23.2 → 23*5 = 115, so L1 = 500 - 115 = 385.
            double L1 = this.zzj - Math.Round((float)(this.bhc + zj.zj + lxg1.zj) * 2 / 5) * 5;
            ht.Add("4Grade", jjg.jb + jjg.zj.ToString());
            // Unchecked gives a plain tie with a 10d hook; checked adds the pzd length and L1 +
            // pzd to the length array.
            if (!this.checkBox2.Checked)
            {
                ht.Add("5Length", "拉钩");
                ht.Add("8Length", new string[] { L1.ToString(), (jjg.zj * 10).ToString() });
            }
            else
            {
                ht.Add("5Length", "拉钩或U型箍");
                ht.Add("8Length", new string[] { L1.ToString(), this.textBox_pzd.Text, (jjg.zj * 10).ToString(), (L1 + Common.TextToInt(this.textBox_pzd.Text)).ToString() });
            }
            ht.Add("10Length", jjggs.ToString() + this.js);
            ht.Add("22Remark", "肢(" + (jjg.jj1 / 1000).ToString() + "间距@" + (jjg.fjgs > 0 ? "+" + jjg.fjgs.ToString() + "根非加密区" : ""));
            Common.arrL.Add(ht);
            if (this.checkBox1.Checked || this.checkBox2.Checked)
            {
                ht = new Hashtable();
                ht.Add("4Grade", jjg.jb + jjg.zj.ToString());
                // When both boxes are checked, the U-hoop branch wins and the hooked-tie row is
                // not written.
                if (this.checkBox2.Checked)
                {
                    ht.Add("5Length", "U型箍筋");
                    ht.Add("8Length", new string[] { L1.ToString() });
                    ht.Add("10Length", (jjggs * 2).ToString() + this.js);
                }
                else if (this.checkBox1.Checked)
                {
                    ht.Add("5Length", "弯钩拉筋");
                    // The L1 terms cancel inside the sine, leaving sin(π/3) ≈ 0.866; 385 * 0.866 =
                    // 333.4 → 66.7 → 67 * 5 = 335.
                    string tmpstr = (Math.Round(L1 * Math.Sin(L1 * 3.14159 / 3 / (L1 / 2) / 2) / 5) * 5d).ToString();
                    ht.Add("8Length", new string[] { tmpstr, tmpstr, tmpstr });
                    ht.Add("10Length", jjggs.ToString() + this.js);
                }
                ht.Add("22Remark", "肢(间距@);");
                Common.arrL.Add(ht);
            }
            //料表 数据传输
            Common.写入料表2020();
        }
        /// <summary>
        /// Hoop row for a single spec. When jj2 is larger than jj1, the dense zone jmq uses jj1 and
        /// the rest of bjfw uses jj2: (15660-2500)/200 + 2500/100 + 4.35 = 95.15 → 95. Otherwise
        /// bjfw / jj1 + 4.35 is used.
        /// </summary>
        private void jisuangujin(HoopRebar lxg1)
        {
            Hashtable ht = new Hashtable();
            ht.Add("4Grade", lxg1.jb + lxg1.zj.ToString());
            int ggs = 0;
            if (lxg1.jj2 > lxg1.jj1)
            {
                ggs = (int)Math.Round((bjfw - jmq) / lxg1.jj2 + jmq / lxg1.jj1 + 4.35);
                ht.Add("22Remark", "拉钩(2@" + (this.jmq / 1000).ToString() + ";" + lxg1.jj1.ToString() + "/" + lxg1.jj2.ToString());
            }
            else
            {
                ggs = (int)Math.Round((bjfw) / lxg1.jj1 + 4.35);
                ht.Add("22Remark", "拉钩(" + lxg1.jj1.ToString());
            }
            ggs = ggs + lxg1.fjgs;
            if (!this.checkBox2.Checked)
            {
                ht.Add("5Length", "箍筋");
                // The middle entry is the average spacing, bjfw / ggs (15660 / 95 ≈ 165).
                ht.Add("6Length", new string[] { gjcc, Math.Round((float)(this.bjfw / ggs)).ToString(), ggs.ToString() });
            }
            else
            {
                ht.Add("5Length", "U型箍筋");
                ht.Add("6Length", new string[] { gjcc, Math.Round((float)(this.bjfw / ggs)).ToString(), this.textBox_pzd.Text, ggs.ToString() });
            }
            ht.Add("10Length", "1" + this.js);
            Common.arrL.Add(ht);
        }
        /// <summary>
        /// Writes two hoop rows: lxg1 over the dense zone jmq, with 2500/100 + 2.85 → 28, and lxg2
        /// over bjfw - jmq, with 13160/100 + 1.85 = 133.45 → 133. Each row then adds its own fjgs.
        /// </summary>
        private void jisuangujin(HoopRebar lxg1, HoopRebar lxg2)
        {
            Hashtable ht = new Hashtable();
            ht.Add("4Grade", lxg1.jb + lxg1.zj.ToString());
            int ggs = (int)Math.Round(this.jmq / lxg1.jj1 + 2.85);
            ggs = ggs + lxg1.fjgs;
            ht.Add("22Remark", "拉钩(2@" + (this.jmq / 1000).ToString() + ";" + lxg1.jj1.ToString());
            if (!this.checkBox2.Checked)
            {
                ht.Add("5Length", "箍筋");
                ht.Add("6Length", new string[] { this.gjcc, Math.Round((float)(this.jmq / ggs)).ToString(), ggs.ToString() });
            }
            else
            {
                ht.Add("5Length", "U型箍筋");
                ht.Add("6Length", new string[] { this.gjcc, Math.Round((float)(this.jmq / ggs)).ToString(), this.textBox_pzd.Text, ggs.ToString() });
            }
            ht.Add("10Length", "1" + this.js);
            Common.arrL.Add(ht);
            //-----------------------------加密区2
            ht = new Hashtable();
            ht.Add("4Grade", lxg2.jb + lxg2.zj.ToString());
            ggs = (int)Math.Round((this.bjfw - jmq) / lxg2.jj1 + 1.85);
            ggs = ggs + lxg2.fjgs;
            ht.Add("22Remark", "拉钩(" + lxg2.jj1.ToString());
            if (!this.checkBox2.Checked)
            {
                ht.Add("5Length", "箍筋");
                ht.Add("6Length", new string[] { this.gjcc, Math.Round((float)((this.bjfw - jmq) / ggs)).ToString(), ggs.ToString() });
            }
            else
            {
                ht.Add("5Length", "U型箍筋");
                ht.Add("6Length", new string[] { this.gjcc, Math.Round((float)((this.bjfw - jmq) / ggs)).ToString(), this.textBox_pzd.Text, ggs.ToString() });
            }
            ht.Add("10Length", "1" + this.js);
            Common.arrL.Add(ht);
        }
        /// <summary>
        /// Entries in tag, exp and text line up by index. A tag matches when it contains the box
        /// name as a substring. The empty patterns for textBox_bhc and textBox_jjg accept any text.
        /// </summary>
        private void textBox_Validating(object sender, CancelEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            string[] tag = { "textBox_dgjcd", "textBox_zjc", "textBox_zzj", "textBox_jmq", "textBox_bhc", "textBox_jjg" };
            string[] exp = { @"^[\-]{0,1}\d{1,4}(\.{0,1}\d{0,12}?(\/{0,1}[0-9.+*/-]{0,12})?)$",
                         @"^[\-]{0,1}\d+(\.\d+)?([+*/-]\d+(\.\d+)?)*$",
                         @"^[a-zA-Z][1-9 ][0-9]{1,4}[@][0-9]{1,4}$",
                         @"^[\-]{0,1}\d+(\.\d+)?([+*/-]\d+(\.\d+)?)*$",
                         "",
                         ""
             };
            string[] text = { "第三个输入框", "第四个输入框", "第五个输入框",
                        "第六个输入框",  "第七个输入框","第九个输入框" };
            for (int i = 0; i < tag.Length; i++)
            {
                // On a failed match, the box text goes back to oriV and e is not cancelled, so
                // focus still moves on.
                if (tag[i].Contains(textBox.Name) && !Regex.IsMatch(textBox.Text, exp[i]))
                {
                    MessageBox.Show("格式输入错误！！" + text[i] + "请检查格式规范性！", "注意:输入可能有误!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    textBox.Text = this.oriV;
                    return;
                }
                else if (textBox.Name == "textBox_zzj")
                {
                    this.textBox_jmq.Text = (Common.TextToInt(this.textBox_zzj.Text) * 0.005).ToString();
                    return;
                }
            }
        }
        private void textBox_MouseDown(object sender, MouseEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            this.oriV = tb.Text;
        }
        private void 桩芯生成料表_Click(object sender, EventArgs e)
        {
            ColumnRebar zj = new ColumnRebar(this.zx_pj.Text);
            ColumnRebar zj_hc = new ColumnRebar(this.zx_hc.Text);
            GangJinS gj = new GangJinS(this.zx_guj.Text);
            // A local that hides the js field; a count of exactly "1" gives no suffix.
            string js = this.textBox_sl.Text != "1" ? "*" + this.textBox_sl.Text : "";
            Common.arrL.Add("灌注桩表");
            Hashtable ht = new Hashtable();
            ht.Add("3Type", this.textBox_mc.Text);
            ht.Add("4Grade", zj.jb + zj.zj.ToString());
            ht.Add("5Length", "直筋");
            int L = Common.TextToInt(this.zx_la.Text);
            // As for Lae, a value below 100 ("35d") is multiplied by the bar diameter, then passed
            // through Common.Round with 10.
            if (L < 100) L = Common.Round(zj.zj * L, 10);
            ht.Add("8Length", (Common.TextToInt(this.zx_cd.Text) + L).ToString());
            ht.Add("10Length", zj.gs + js);
            Common.arrL.Add(ht);
            ht = new Hashtable();
            ht.Add("4Grade", zj_hc.jb + zj_hc.zj.ToString());
            ht.Add("5Length", "螺旋箍筋");
            ht.Add("8Length", (Common.TextToInt(this.zx_nj.Text) + 150).ToString());
            ht.Add("10Length", zj_hc.gs + js);
            ht.Add("22Remark", "节点长度超过300mm加 直筋长度-150");
            Common.arrL.Add(ht);
            ht = new Hashtable();
            ht.Add("4Grade", gj.jb + gj.zj.ToString());
            ht.Add("5Length", "焊筋");
            // Ring count is (cd - 150) / spacing + 1, rounded by Common.Round with 1; the row
            // shows it plus 3.
            int ggs = Common.Round((Common.TextToNum(this.zx_cd.Text, 0) - 150f) / gj.jj1 + 1, 1);
            ht.Add("8Length", new string[] {
                (Common.TextToInt(this.zx_nj.Text)-Common.TextToInt(textBox_zxbhc.Text)*2).ToString(),
                gj.jj1.ToString(),
                (ggs+3).ToString()});
            ht.Add("10Length", "每侧*" + js);
            ht.Add("22Remark", "桩芯钢筋笼螺旋箍筋每侧" + gj.jj1.ToString());
            Common.arrL.Add(ht);
            Common.写入料表2020();
        }
    }
}
