/*
 * Windows form that turns pile-cap and pile-core dimensions and bar notations into rows of a rebar
 * schedule, one tab page per shape. 生成料表_Click reads the shared name, quantity and cover boxes
 * into mc, sl and bhc, then dispatches on the selected tab's Name to one calculation method. Each
 * calculation parses bar notations through GangJinS, HoopRebar or ColumnRebar, adds seven-string
 * rows to the shared Common.arrL and then calls Common.写入料表2020. In each row, column 0 holds the
 * name (first row only), column 1 a shape code or label, column 2 a length expression, column 3
 * the spec, column 4 the count and column 5 a note. Two pick buttons fill inputs from CAD
 * selection sets, and control values are read from and written to elementSettings.txt at load and
 * close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.IO;
using Microsoft.VisualBasic;
using ToCAD;

namespace CADTool
{
    public class CushionCapForm : Form
    {
        /// <summary>
        /// Defaults for name, quantity and cover; 生成料表_Click overwrites all three from the text
        /// boxes on every run, so these matter only before the first run.
        /// </summary>
        public CushionCapForm()
        {
            InitializeComponent();
            mc = "";
            sl = 1;
            bhc = 50;
        }


        #region 程序变量
        /// <summary>
        /// Row name, written into column 0 of the first row each calculation adds; later rows leave
        /// that column empty.
        /// </summary>
        string mc;
        /// <summary>
        /// Member quantity; when it is above 1, every count cell becomes "count*sl", so 13 bars
        /// with sl 2 give "13*2".
        /// </summary>
        int sl;
        /// <summary>
        /// Cover in millimetres, taken off each side of most bar lengths, so a 2400 dimension with
        /// 50 cover gives 2300.
        /// </summary>
        int bhc;
        #endregion
        private IContainer components = null;


        #region 事件处理程序
        private void CushionCapForm_Load(object sender, EventArgs e)
        {
            //读取设置
            this.MaximizeBox = false;//取消放大化按钮
            this.MinimizeBox = false;
            this.Text = "承台料表";

            // The icon is replaced only when the file exists; otherwise the form keeps its default
            // icon.
            if (System.IO.File.Exists(Application.StartupPath + @"\file\Asteroids.ico")) this.Icon = new Icon(Application.StartupPath + @"\file\Asteroids.ico");

            // Pins the form's right edge to the right edge of the primary monitor, 30 pixels from
            // the top: on a 1920-wide screen, a form 380 wide lands at x 1540.
            Location = new Point(SystemInformation.PrimaryMonitorSize.Width - Width, 30);
            TopMost = true;

            // Restores saved control values; CushionCapForm_FormClosing writes them back to the
            // same file, so both calls must use the same path.
            Common.ReadSetup(this.Controls, Application.StartupPath + @"\file\elementSettings.txt");

            this.ControlSetEvent(this.Controls);
            Common.VoicePlayback();//读语音设置


            // Runs after ReadSetup, so checkBox1 starts checked whatever the settings file held.
            checkBox1.Checked = true;

            ToolTip cishapi = new ToolTip();
            cishapi.SetToolTip(this.拾取二桩承台数据, "请按CAD顺序选择标注（厚度、桩距两尺寸、钢筋两条）");
            cishapi.SetToolTip(this.ez_swz, @"宽度方向钢筋为一排时，不填入数据");
            cishapi.SetToolTip(this.ez_ngtgs, "桩距钢筋对根数，热轧钢筋为正常，冷加工钢筋根数x2");
            
        }
       
        /// <summary>
        /// Recurses into TabControl, GroupBox and TabPage children so controls on every tab page
        /// are reached, not only those placed directly on the form.
        /// </summary>
        private void ControlSetEvent(Control.ControlCollection Controls)
        {
            foreach (Control control in Controls)
            {
                if (control is TabControl || control is System.Windows.Forms.GroupBox || control is TabPage) this.ControlSetEvent(control.Controls);
                else if (control is TextBox)
                {
                }
            }
        }

        /// <summary>
        /// Saving on close is what lets the next CushionCapForm_Load restore the same inputs.
        /// </summary>
        private void CushionCapForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            //保存设置
            Common.SaveSetup(this.Controls, Application.StartupPath + @"\file\elementSettings.txt");
        }
        //生成料表
        private void 生成料表_Click(object sender, EventArgs e)
        {

            DataTable dt = new DataTable();
            for (int i = 0; i < 7; i++)
            {
                dt.Columns.Add("JXChengTai" + i);
            }

            // jiaoyan reports format problems in message boxes and returns no result.
            jiaoyan(tabControl1.SelectedTab.Name);

            mc = textBox_mc.Text;
            sl = Common.TextToInt(textBox_sl.Text);

            bhc = Common.TextToInt(textBox_bhc.Text);
            // Dispatch compares TabPage.Name, which InitializeComponent sets to the same Chinese
            // strings; renaming a tab page without changing these literals means no calculation
            // runs.
            if (tabControl1.SelectedTab.Name == "矩形承台")
            {
                juxingchengtai();
            }
            else if (tabControl1.SelectedTab.Name == "单桩承台")
            {
                danzhuangchengtai();
            }
            else if (tabControl1.SelectedTab.Name == "三桩承台")
            {
                sanzhuangchengtai();
            }
            else if (tabControl1.SelectedTab.Name == "二桩承台")
            {
                erzhuangchengtai();
            }
            else if (tabControl1.SelectedTab.Name == "桩芯")
            {
                zhuangxin();
            }



        }

        #endregion

        #region 自定义过程或功能

        //正则表达式验证
        private void jiaoyan(string xm)
        {
            // Matches a three-digit number from 100 to 990 that ends in 0, such as 200.
            string shazisjzz = @"^[1-9]\d{1}0$";
            // Accepts 0, a one- or two-digit count, or count@spacing where the spacing is 0 or one
            // to two digits, e.g. "16@10" or "4@0".
            string gjsl = @"^0$|^[1-9]\d{0,1}$|^[1-9]\d{0,1}@0$|^[1-9]\d{0,1}@[1-9]\d{0,1}$";
            // Accepts two to five digits, one or two digits with a decimal part, or one or two
            // digits followed by %.
            string mytext = @"^\d{2,5}$|^\d{1,2}\.\d{1,}$|^\d{1,2}\%$";
            // Accepts one or two digits, optionally preceded by another one- or two-digit value
            // and '-', e.g. "16" or "2-16".
            string jinban = @"^([1-9]\d{0,1}-|)[1-9]\d{0,1}$";
            // Accepts two to four digits.
            string shuzi = @"^\d{2,4}$";

            if (xm == "JXChengTai")
            {
                if (!Regex.IsMatch(jx_xcc.Text, @"^\d{2,4}$")) MessageBox.Show("承台宽度输入格式有误\r\n宽度请用纯数字表达\r\n单位为毫米\r\n如350即为宽度0.35米", "输入格式有误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                if (!Regex.IsMatch(jx_ycc.Text, @"^\d{2,4}$")) MessageBox.Show("承台长度输入格式有误\r\n长度请用纯数字表达\r\n单位为毫米\r\n如2400即为宽度2.4米", "输入格式有误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                if (!Regex.IsMatch(jx_xpj.Text, shazisjzz)) MessageBox.Show("X向钢筋输入格式有误\r\n单键X向钢筋请用“6@100”表达\r\n\r\n双键X向钢筋请用“332@100”表达", "输入格式有误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                if (!Regex.IsMatch(jx_ypj.Text, shazisjzz)) MessageBox.Show("Y向钢筋输入格式有误\r\n单键Y向钢筋请用“6@100”表达\r\n\r\n双键Y向钢筋请用“32@100”表达", "输入格式有误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else if (xm == "单桩承台")
            {
                // Each of the four inputs is checked separately, so several boxes can appear in
                // one run, each numbered from 1.
                string[] arr_dz = new string[4] { sz_pj1.Text, sz_pj2.Text, sz_pj3.Text, sz_pj4.Text };
                for (int i = 0; i < arr_dz.Length; i++)
                {
                    //判断桩配筋及内部钢筋输入格式
                    if (!Regex.IsMatch(arr_dz[i], gjsl)) MessageBox.Show(((i + 1).ToString() + "号钢筋输入格式有误\r\n\r\n单桩承台一网钢筋不小于4根请用“16@100”表达\r\n\r\n单桩承台一网钢筋小于4根请用“4@0”表达\r\n\r\n钢筋信息1必须有"), "输入格式有误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else if (xm == "桩承台")
            {
                // The three inputs come first, then their display names, so index ii + 3 gives the
                // name for input ii.
                string[] cast = { ez_mj.Text, ez_yj.Text, ez_dj.Text, "面筋", "腰筋", "底筋" };
                for (int ii = 0; ii < 3; ii++)
                {
                    if (!Regex.IsMatch(cast[ii], mytext))
                    {
                        string aaa = cast[ii + 3] + "输入格式有误\r\n钢筋可以为金标钢筋：如“20”\r\n也可以为热轧钢筋：如“12@100”";
                        // A blank field fails mytext; its message then also says the field may be
                        // left empty.
                        if (cast[ii] == "") aaa = aaa + "或不输入";

                        MessageBox.Show(aaa, "输入格式有误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                string[] cast2 = { ez_kd.Text, ez_cd.Text, ez_gd.Text, "承台宽度", "承台长度", "承台高度" };
                for (int ii = 0; ii < 3; ii++)
                {
                    if (!Regex.IsMatch(cast2[ii], @"^\d{2,4}$")) MessageBox.Show(cast2[ii + 3] + "\r\n输入格式有误 \r\n纯数字、不允许小数\r\n举例：如1.8就为1800", "输入格式有误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                if (ez_swz.TextLength > 0 && !Regex.IsMatch(ez_swz.Text, shuzi)) MessageBox.Show("承台碎石直径格式有误\r\n碎石只允许有两位（如30是沙子）\r\n举例：\r\n碎石直径40\r\n尺寸可在“40-50”或“40”此种格式下拾取", "输入格式有误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                if (ez_xwz.TextLength > 0 && !Regex.IsMatch(ez_xwz.Text, shuzi)) MessageBox.Show("垫层碎石直径格式有误\r\n碎石只允许有两位（如30是沙子）\r\n举例：\r\n碎石直径40\r\n尺寸可在“40-50”或“40”此种格式下拾取", "输入格式有误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                // Rewrites the control's own text, removing 钢管桩 and 圆桩, so the default "钢管桩28圆桩"
                // becomes "28" in the box itself.
                ez_guj.Text = ez_guj.Text.Replace("钢管桩", "").Replace("圆桩", "");
                if (!Regex.IsMatch(ez_guj.Text, @"^0$|^[1-9]\d{0,1}$|^[1-9]\d{0,1}@0$|^[1-9]\d{0,1}@[1-9]\d{0,1}$")) MessageBox.Show("桩内钢筋输入格式有误\r\n\r\n当桩内钢筋大于4根时\r\n单键用6@100表达\r\n\r\n当桩内钢筋不大于4根时\r\n单键用20@0表达\r\n\r\n不管桩内钢筋大于4根还是小于4根\r\n双键都是用332@100表达", "输入格式有误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                // The leading one or two digits are taken as a bar count; only above 3 is ez_ngtgs
                // checked, and checkBox_dxg allows any positive integer instead of one or two
                // digits.
                Match plmatch = Regex.Match(ez_guj.Text, @"^\d{1,2}");
                if (Common.TextToInt(plmatch.Value) > 3)
                {
                    if (checkBox_dxg.Checked)
                    {
                        if (!Regex.IsMatch(ez_ngtgs.Text, @"^0$|^[1-9]\d{0,}$")) MessageBox.Show("桩距钢筋输入格式有误\r\n\r\n当桩距钢筋对数为0或直接回车时\r\n则不进行桩距等分\r\n\r\n当桩距钢筋对数为整数时\r\n则等分一段桩距为整数\r\n桩距的两端无钢筋\r\n\r\n当桩距钢筋对数为小数（X.5）时\r\n则等分一段桩距为小数\r\n桩距的两端均有钢筋", "输入格式有误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        if (!Regex.IsMatch(ez_ngtgs.Text, @"^0$|^[1-9]\d{0,1}$")) MessageBox.Show("桩距钢筋输入格式有误\r\n\r\n当桩距钢筋对数为0时或直接回车时\r\n则不进行桩距等分\r\n\r\n当桩距钢筋对数不是0时\r\n则按输入数字将桩距进行等分", "输入格式有误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                }

                if (!Regex.IsMatch(ez_lg.Text, shazisjzz)) MessageBox.Show("拉筋输入格式有误\r\n\r\n当不需要考虑拉筋时\r\n请留空或输入0@0\r\n\r\n当拉筋将承台长度划分为整数段时\r\n请输入12@50、6@100、20@150的格式表达\r\n\r\n当拉筋在沿长度上的两端与桩无间隙时\r\n请输入4@0的格式表达", "输入格式有误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            }
            else if (xm == "二柱承台")
            {
                // Same layout as cast: three inputs, then their names at index + 3.
                string[] cast3 = { dz_xpj.Text, dz_spj.Text, dz_ypj.Text, "面筋", "腰筋", "底筋" };
                for (int ii = 0; ii < 3; ii++)
                {
                    if (!Regex.IsMatch(cast3[ii], jinban)) MessageBox.Show(cast3[ii + 3] + "钢筋输入格式有误\r\n\r\n请用“16@100”表达\r\n\r\n或留空", "输入格式有误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }


        /// <summary>
        /// Builds X rows, then Y rows. Each direction gets hooked ends when jx_wg has a value;
        /// otherwise, if jx_jd names a fold threshold, it gets a shortened main row plus a two-bar
        /// folded row.
        /// </summary>
        private void juxingchengtai()
        {
            int gj1 = 0, gj2 = 0;
            int ijkxz1 = 0, ijkxz2 = 0;
            float ixcc = Common.TextToInt(jx_xcc.Text);
            float iycc = Common.TextToInt(jx_ycc.Text);
            float ibjqd = Common.TextToInt(jx_bjqd.Text);
            int sl1;

            GangJinS g1 = new GangJinS(jx_xpj.Text);
            GangJinS g2 = new GangJinS(jx_ypj.Text);

            // A count of 0 means derive it. X bars are counted across the Y length: (2400 -
            // 2*50)/200 + 1.3 = 12.8, which Math.Round makes 13.
            if (g1.gs == 0) g1.gs = (int)Math.Round((iycc - ibjqd * 2) / g1.jj1 + 1.3);
            if (g2.gs == 0) g2.gs = (int)Math.Round((ixcc - ibjqd * 2) / g2.jj1 + 1.3);

            if (jx_wg.Text != "")
            {
                // Conversion.Val reads the leading number; values below 80 are multiples of bar
                // diameter, so 10 with a 32 bar gives 320 before Common.Round with 5.
                gj1 = (int)(Conversion.Val(jx_wg.Text));
                if (gj1 < 80) gj1 = Common.Round(g1.zj * gj1, 5);
                gj2 = (int)(Conversion.Val(jx_wg.Text));
                if (gj2 < 80) gj2 = Common.Round(g2.zj * gj2, 5);
            }
            else if (jx_jd.Text.Contains("折弯"))
            {
                // The lazy match takes the text before 折弯 and TextToInt turns it into the
                // threshold. Only a dimension at or above it gets a fold allowance of 10% of
                // itself, so 2400 gives 240.
                Match mych = Regex.Match(jx_jd.Text, @".*?(?=折弯)");
                int zwch = Common.TextToInt(mych.Value);
                if (ixcc >= zwch) ijkxz1 = Common.Round(ixcc * 0.1, 5);
                if (iycc >= zwch) ijkxz2 = Common.Round(iycc * 0.1, 5);
            }

            //一、计算X向钢筋  
            string[] dt = new string[7] { "", "", "", "", "", "", "" };

            dt[0] = mc;

            // With hooks, the length cell reads "hook+straight+hook", e.g. "320+2300+320" for 2400
            // with 50 cover; the shape code pair depends on jb being 热轧.
            if (gj1 > 0)
            {
                dt[1] = (g1.jb == "热轧" ? 32424 : 30202).ToString();
                dt[2] = gj1 + "+" + Common.Round((ixcc - bhc * 2), 10) + "+" + gj1;
            }
            else
            {
                // Folded main bars lose the fold allowance instead of two covers, so 2400 - 240 =
                // 2160 before Common.Round with 10.
                if (ijkxz1 > 0) dt[2] = Common.Round((ixcc - ijkxz1), 10).ToString();
                else dt[2] = Common.Round((ixcc - bhc * 2), 10).ToString();

                dt[1] = (g1.jb == "热轧" ? 12222 : 10000).ToString();
            }

            dt[3] = g1.gg;

            // Two bars move to the folded row added below, so the two rows together still total
            // g1.gs.
            if (ijkxz1 > 0) sl1 = g1.gs - 2;
            else sl1 = g1.gs;

            if (sl > 1) dt[4] = sl1.ToString() + "*" + sl.ToString();
            else dt[4] = sl1.ToString();

            dt[5] = "间距" + g1.jj1.ToString();


            Common.arrL.Add(dt);

            // Folded row: 2 bars (times sl) at full length less cover, with the note 折弯钢筋.
            if (ijkxz1 > 0)
            {
                dt = new string[7] { "", "", "", "", "", "", "" };
                dt[1] = (g1.jb == "热轧" ? 12222 : 10000).ToString();
                dt[2] = Common.Round((ixcc - bhc * 2), 10).ToString();
                dt[3] = g1.gg;

                if (sl > 1) dt[4] = 2.ToString() + "*" + sl.ToString();
                else dt[4] = 2.ToString();
                dt[5] = "折弯钢筋";

                Common.arrL.Add(dt);
            }



            //二、计算Y向钢筋
            dt = new string[7] { "", "", "", "", "", "", "" };

            // Y rows mirror the X rows, using g2, the X dimension and ijkxz2.
            if (gj2 > 0)
            {
                dt[1] = (g2.jb == "热轧" ? 32424 : 30202).ToString();
                dt[2] = gj2 + "+" + Common.Round((iycc - bhc * 2), 10) + "+" + gj2;
            }
            else
            {
                dt[1] = (g2.jb == "热轧" ? 12222 : 10000).ToString();

                if (ijkxz2 > 0) dt[2] = Common.Round((iycc - ijkxz2), 10).ToString();
                else dt[2] = Common.Round((iycc - bhc * 2), 10).ToString();
            }


            dt[3] = g2.gg;

            // As for X, two bars go to the folded Y row when a fold allowance applies.
            if (ijkxz2 > 0) sl1 = g2.gs - 2;
            else sl1 = g2.gs;

            if (sl > 1) dt[4] = sl1.ToString() + "*" + sl.ToString();
            else dt[4] = sl1.ToString();

            dt[5] = "间距" + g2.jj1.ToString();

            Common.arrL.Add(dt);

            if (ijkxz2 > 0)
            {
                dt = new string[7] { "", "", "", "", "", "", "" };
                dt[1] = (g2.jb == "热轧" ? 12222 : 10000).ToString();
                dt[2] = Common.Round((iycc - bhc * 2), 10).ToString();
                dt[3] = g2.gg;

                if (sl > 1) dt[4] = 2.ToString() + "*" + sl.ToString();
                else dt[4] = 2.ToString();

                dt[5] = "折弯钢筋";

                Common.arrL.Add(dt);
            }
            // Called only after every row for this cap has been added to Common.arrL.
            Common.写入料表2020();

        }

        /// <summary>
        /// Single-pile cap rows carry a direction label in column 1 and two dimensions "a*b" in
        /// column 2. checkBox1 decides which bars are inset by the diameters of neighbouring bars.
        /// </summary>
        private void danzhuangchengtai()
        {
            float ixcc = Common.TextToInt(dz_xcc.Text);
            float iycc = Common.TextToInt(dz_ycc.Text);
            float igcc = Common.TextToInt(dz_gcc.Text);
            float iztcc = Common.TextToInt(dz_ztcc.Text);

            HoopRebar g1 = new HoopRebar(dz_xpj.Text);
            HoopRebar g2 = new HoopRebar(dz_ypj.Text);
            HoopRebar g3 = new HoopRebar(dz_spj.Text);
            // Default counts: X bars across Y give (2300 - 100)/200 + 1 = 12; side bars over the
            // net height give (1100 - 400 - 50)/200 = 3.25 before Common.Round with 1.
            if (g1.gs == 0) g1.gs = Common.Round((iycc - bhc * 2) / g1.jj1 + 1, 1);
            if (g2.gs == 0) g2.gs = Common.Round((ixcc - bhc * 2) / g2.jj1 + 1, 1);
            if (g3.gs == 0) g3.gs = Common.Round((igcc - iztcc - bhc) / g3.jj1, 1);

            string[] dt = { "", "X向", "", "", "", "", "" };

            // Checked: X and Y bars take plan size less cover, and side bars are inset by cover
            // plus the X or Y diameter. Unchecked: X and Y bars are inset by the side-bar
            // diameter, and side bars take plan size less cover.
            if (checkBox1.Checked)
            {

                //X向
                dt[0] = mc;
                // With the defaults this gives "2200*650": 2300 less two covers, by 1100 less 400
                // less one cover.
                dt[2] = Common.Round(ixcc - bhc * 2, 10) + "*" + Common.Round(igcc - iztcc - bhc, 10);
                dt[3] = g1.gg;
                if (sl > 1) dt[4] = g1.gs + "*" + sl;
                else dt[4] = g1.gs.ToString();

                dt[5] = "间距" + g1.jj1;


                Common.arrL.Add(dt);


                //Y向

                dt = new string[7] { "", "Y向", "", "", "", "", "" };
                // The Y second dimension drops two X-bar diameters so the layers nest; with a 20
                // bar, 650 becomes 610.
                dt[2] = Common.Round(iycc - bhc * 2, 10) + "*" + Common.Round(igcc - iztcc - bhc - g1.zj * 2, 10);
                dt[3] = g2.gg;
                if (sl > 1) dt[4] = g2.gs + "*" + sl;
                else dt[4] = g2.gs.ToString();

                dt[5] = "间距" + g2.jj1;
                Common.arrL.Add(dt);

                //腰筋
                dt = new string[7] { "", "腰筋", "", "", "", "", "" };
                dt[2] = Common.Round(iycc - (bhc + g1.zj) * 2, 10) + "*" + Common.Round(ixcc - (bhc + g2.zj) * 2, 10);
                dt[3] = g3.gg;
                if (sl > 1) dt[4] = g3.gs + "*" + sl;
                else dt[4] = g3.gs.ToString();

                dt[5] = "间距" + g3.jj1;

                Common.arrL.Add(dt);
            }
            else
            {

                //X向

                dt[0] = mc;
                // The unchecked layout mirrors the checked one, with g3.zj in place of cover
                // growth on X and Y.
                dt[2] = Common.Round(ixcc - (bhc + g3.zj) * 2, 10) + "*" + Common.Round(igcc - iztcc - bhc, 10);
                dt[3] = g1.gg;
                if (sl > 1) dt[4] = g1.gs + "*" + sl;
                else dt[4] = g1.gs.ToString();

                dt[5] = "间距" + g1.jj1;

                Common.arrL.Add(dt);


                //Y向

                dt = new string[7] { "", "Y向", "", "", "", "", "" };
                dt[2] = Common.Round(iycc - (bhc + g3.zj) * 2, 10) + "*" + Common.Round(igcc - iztcc - bhc - g1.zj * 2, 10);
                dt[3] = g2.gg;
                if (sl > 1) dt[4] = g2.gs + "*" + sl;
                else dt[4] = g2.gs.ToString();

                dt[5] = "间距" + g2.jj1;
                Common.arrL.Add(dt);

                //腰筋
                dt = new string[7] { "", "腰筋", "", "", "", "", "" };
                dt[2] = Common.Round(iycc - bhc * 2, 10) + "*" + Common.Round(ixcc - bhc * 2, 10);
                dt[3] = g3.gg;
                if (sl > 1) dt[4] = g3.gs + "*" + sl;
                else dt[4] = g3.gs.ToString();

                dt[5] = "间距" + g3.jj1;
                Common.arrL.Add(dt);
            }


            Common.写入料表2020();


        }
        /// <summary>
        /// Three-pile cap: X bars come from sz_pj1 and Y bars from sz_pj2, each as a central row
        /// plus paired rows that shorten step by step; sz_pj3 and sz_pj4 add extra rows only when
        /// filled.
        /// </summary>
        private void sanzhuangchengtai()
        {
            float ixcc = Common.TextToInt(sz_xcc.Text);
            float iycc = Common.TextToInt(sz_ycc.Text);
            float iacc = Common.TextToInt(sz_acc.Text);
            float iy1cc = Common.TextToInt(sz_y1cc.Text);
            GangJinS gs1 = new GangJinS(sz_pj1.Text);
            GangJinS gs2 = new GangJinS(sz_pj2.Text);
            GangJinS gs3 = null;
            GangJinS gs4 = null;
            // gs3 and gs4 stay null when their box is empty; the extra rows below test the same
            // text before using them.
            if (sz_pj3.Text != "")
            {
                gs3 = new GangJinS(sz_pj3.Text);
            }
            if (sz_pj4.Text != "") gs4 = new GangJinS(sz_pj4.Text);
            //计算钢筋间距
            double bi = Math.Sqrt(ixcc / 2 * (ixcc / 2) + iycc * iycc) / iycc;
            double bi2 = ixcc / iycc;

            // Central bar count: 1 for an odd total, 2 for an even one.
            int js = 1;


            //础石长度
            int x_cs_cc = Common.Round((ixcc + (iy1cc - bhc) * bi * 2), 5);
            //计算础石宽度
            int x_cs_kd = Common.Round((iycc + iacc + iy1cc) * bi - bhc * bi * 2, 5);

            // An even X count takes 50 off both lengths and makes the central row 2 bars.
            if (gs1.gs % 2 == 0)
            {
                x_cs_cc = x_cs_cc - 50;
                x_cs_kd = x_cs_kd - 50;
                js = 2;
            }

            int gj_wg = 0;
            //判断外钢赋值
            if (!string.IsNullOrEmpty(sz_wg.Text))
            {
                gj_wg = (int)Conversion.Val(sz_wg.Text);
                // As in the rectangular cap, values below 80 are multiples of the X-bar diameter.
                if (gj_wg < 80) gj_wg = Common.Round(gs1.zj * gj_wg, 5);
            }
            //加工X向
            string[] dt = new string[7] { "", "", "", "", "", "", "" };

            dt[0] = mc;

            if (gj_wg > 0)
            {
                dt[1] = "30101";
                dt[2] = gj_wg + "+" + x_cs_cc + "+" + gj_wg;
            }
            else
            {
                dt[1] = "10000";
                dt[2] = x_cs_cc.ToString();
            }
            dt[3] = gs1.gg;

            if (sl > 1) dt[4] = js + "*" + sl;
            else dt[4] = js.ToString();

            dt[5] = "间距" + gs1.jj1;

            Common.arrL.Add(dt);

            //另增加拍钢筋

            for (int i = 1; i < (gs1.gs - js) / 2 + 1; i++)
            {
                dt = new string[7] { "", "", "", "", "", "", "" };
                if (gj_wg > 0)
                {
                    dt[1] = "30101";
                    dt[2] = gj_wg + "+" + Common.Round(x_cs_cc - gs1.jj1 * bi2 * i, 10) + "+" + gj_wg;
                }
                else
                {
                    dt[1] = "10000";
                    dt[2] = Common.Round(x_cs_cc - gs1.jj1 * bi2 * i, 10).ToString();
                }

                dt[3] = gs1.gg;
                if (sl > 1) dt[4] = 2 + "*" + sl;
                else dt[4] = 2.ToString();
                dt[5] = "拍" + i + ",间距" + gs1.jj1;

                Common.arrL.Add(dt);
            }

            //加工Y向
            js = 1;
            // The even/odd test is repeated for Y, but the lengths keep only the X-side 50
            // reduction.
            if (gs2.gs % 2 == 0) js = 2;

            dt = new string[7] { "", "", "", "", "", "", "" };
            // The hook is recomputed from the Y-bar diameter only when an X hook exists; Y rows
            // use twice the X counts, js * 2 centrally and 4 per further row.
            if (gj_wg > 0)
            {
                gj_wg = (int)Conversion.Val(sz_wg.Text);
                if (gj_wg < 80) gj_wg = Common.Round(gs2.zj * gj_wg, 5);

                dt[1] = "30101";
                dt[2] = gj_wg + "+" + x_cs_kd + "+" + gj_wg;
            }
            else
            {
                dt[1] = "10000";
                dt[2] = x_cs_kd.ToString();
            }
            dt[3] = gs2.gg;

            if (sl > 1) dt[4] = (js * 2) + "*" + sl;
            else dt[4] = (js * 2).ToString();

            dt[5] = "间距" + gs2.jj1;

            Common.arrL.Add(dt);

            //另增加拍钢筋

            for (int i = 1; i < (gs2.gs - js) / 2 + 1; i++)
            {
                dt = new string[7] { "", "", "", "", "", "", "" };
                if (gj_wg > 0)
                {
                    dt[1] = "30101";
                    dt[2] = gj_wg + "+" + Common.Round(x_cs_kd - gs2.jj1 * bi2 * i, 10) + "+" + gj_wg;
                }
                else
                {
                    dt[1] = "10000";
                    dt[2] = Common.Round(x_cs_kd - gs2.jj1 * bi2 * i, 10).ToString();
                }
                dt[3] = gs2.gg;

                if (sl > 1) dt[4] = 4 + "*" + sl;
                else dt[4] = 4.ToString();

                dt[5] = "拍" + i + "间距" + gs2.jj1;

                Common.arrL.Add(dt);
            }
            //加工x ,y 附加
            if (sz_pj3.Text != "")
            {
                dt = new string[7] { "", "", "", "", "", "", "" };
                dt[1] = "10000";
                // Extra bars span the bar field plus 100: 9 bars at 200 give 8 * 200 + 100 = 1700
                // before Common.Round with 10.
                dt[2] = Common.Round((gs1.gs - 1) * gs1.jj1 + 100, 10).ToString();
                dt[3] = gs3.gg;

                if (sl > 1) dt[4] = gs3.gs + "*" + sl;
                else dt[4] = gs3.gs.ToString();

                dt[5] = "间距" + gs3.jj1;

                Common.arrL.Add(dt);
            }

            if (sz_pj4.Text != "")
            {
                dt = new string[7] { "", "", "", "", "", "", "" };
                dt[1] = "10000";
                dt[2] = Common.Round((gs2.gs - 1) * gs2.jj1 + 100, 10).ToString();
                dt[3] = gs4.gg;

                // Extra Y bars are counted twice, matching the doubled Y rows.
                if (sl > 1) dt[4] = (gs4.gs * 2) + "*" + sl;
                else dt[4] = (gs4.gs * 2).ToString();

                dt[5] = "间距" + gs4.jj1;

                Common.arrL.Add(dt);
            }

            Common.写入料表2020();
        }
        /// <summary>
        /// Two-pile cap: rows for top, side, bottom, pile hoop, optional rings, middle pile bars
        /// and ties. Any exception shows the message in the catch with this class and method name;
        /// rows added before it stay in Common.arrL and are still written afterwards.
        /// </summary>
        private void erzhuangchengtai()
        {
            try
            {
                int ichangdu = Common.TextToInt(ez_cd.Text);//长度
                int ikuandu = Common.TextToInt(ez_kd.Text);//宽度
                int igaodu = Common.TextToInt(ez_gd.Text);//高度

                int ilagj = Common.TextToInt(ez_lgkj.Text);//拉筋宽
                int ichangkj = Common.TextToInt(ez_ckj.Text);//长度宽
                int ikuankj = Common.TextToInt(ez_kkj.Text);//宽度宽
                int igaokj = Common.TextToInt(ez_gkj.Text);//高度宽

                int isuishi = Common.TextToInt(ez_swz.Text);//碎石厚度
                int ixushi = Common.TextToInt(ez_xwz.Text);//砂子厚度
                int ijinbanghd = Common.TextToInt(ez_yjwz.Text);//几飘高度

                GangJinS g1 = new GangJinS(ez_mj.Text);//面筋
                GangJinS g2 = null;
                // Side bars are parsed only for text longer than two characters; otherwise g2
                // stays null and both the side-bar and tie rows are skipped.
                if (ez_yj.TextLength > 2) g2 = new GangJinS(ez_yj.Text);//腰筋若有
                GangJinS g3 = new GangJinS(ez_dj.Text);//底筋
                GangJinS g4 = new GangJinS(ez_guj.Text);//桩筋
                GangJinS g5 = new GangJinS(ez_lg.Text);//拉筋

                // The pile hoop count is always recomputed: (4100 - 200 - 100)/100 + 1.3 = 39.3 at
                // 100 spacing, before Common.Round with 1.
                g4.gs = Common.Round((ichangdu - ichangkj - 100) / g4.jj1 + 1.3, 1);
                // Ties are counted only when both the side-bar and tie boxes exceed two characters
                // and the tie spacing is above 10.
                if (ez_yj.TextLength > 2 && ez_lg.TextLength > 2 && g5.jj1 > 10) g5.gs = Common.Round((ichangdu - ichangkj - 100) / g5.jj1 + 0.3, 1);

                //一、面筋
                string[] dt = new string[7] { "", "", "", "", "", "", "" };

                dt[0] = mc;

                // Values below 100 are multiples of the top-bar diameter, so 40 with a 16 bar
                // gives 640 before Common.Round with 5; 0 gives a plain bar with shape code 10000.
                isuishi = isuishi < 100 ? Common.Round(g1.zj * isuishi, 5) : isuishi;//面筋碎石间隔

                dt[1] = (isuishi > 0 ? 30101 : 10000).ToString();
                // For length 4100, end clearance 200 and hook 640, this reads "640+3900+640".
                dt[2] = (isuishi > 0 ? isuishi + "+" : "") + (ichangdu - ichangkj) + (isuishi > 0 ? "+" + isuishi : "");
                dt[3] = g1.gg;

                // The count spans the width less clearance, two pile-bar diameters and one top-bar
                // diameter; it is derived only when the parsed count is 0 and the spacing is above
                // 50.
                if (g1.gs == 0 && g1.jj1 > 50) g1.gs = Common.Round((ikuandu - ikuankj - g4.zj * 2 - g1.zj) / g1.jj1 + 1.3, 1);
                if (sl > 1) dt[4] = g1.gs + "*" + sl;
                else dt[4] = g1.gs.ToString();

                dt[5] = "面筋";
                Common.arrL.Add(dt);
                //二、腰筋
                if (g2 != null && (g2.gs > 1 || (g2.gs == 0 && g2.jj1 > 50)))
                {
                    dt = new string[7] { "", "", "", "", "", "", "" };
                    int ijinban = ijinbanghd < 100 ? Common.Round(g2.zj * ijinbanghd, 5) : ijinbanghd;//腰筋上是否有间板

                    dt[1] = (ijinban > 0 ? 30101 : 10000).ToString();
                    dt[2] = (ijinban > 0 ? ijinban + "+" : "") + (ichangdu - ichangkj) + (ijinban > 0 ? "+" + ijinban : "");
                    dt[3] = g2.gg;

                    // Per-face count over the net height, less 0.7, then doubled for both faces;
                    // the tie count below halves it again.
                    if (g2.gs == 0 && g2.jj1 > 50) g2.gs = Common.Round((igaodu - igaokj - g4.zj * 2 - g1.zj) / g2.jj1 - 0.7, 1) * 2;
                    if (sl > 1) dt[4] = g2.gs + "*" + sl;
                    else dt[4] = g2.gs.ToString();

                    dt[5] = "腰筋" + (g2.jj1 > 50 ? "，间距" + g2.jj1 : "");
                    Common.arrL.Add(dt);
                }

                //三、底筋
                dt = new string[7] { "", "", "", "", "", "", "" };

                // Bottom bars follow the top-bar rule with their own diameter, using shape code
                // 30202 when a gap is set.
                ixushi = ixushi < 100 ? Common.Round(g3.zj * ixushi, 5) : ixushi;//底筋砂间隔

                dt[1] = (ixushi > 0 ? 30202 : 10000).ToString();
                dt[2] = (ixushi > 0 ? ixushi + "+" : "") + (ichangdu - ichangkj) + (ixushi > 0 ? "+" + ixushi : "");
                dt[3] = g3.gg;

                if (g3.gs == 0 && g3.jj1 > 50) g3.gs = Common.Round((ikuandu - ikuankj - g4.zj * 2 - g3.zj) / g3.jj1 + 1.3, 1);
                if (sl > 1) dt[4] = g3.gs + "*" + sl;
                else dt[4] = g3.gs.ToString();

                dt[5] = "底筋";
                Common.arrL.Add(dt);

                //四、桩筋，两种形式

                dt = new string[7] { "", "腰筋", "", "", "", "", "" };

                // Pile hoop size is width and height less their clearances: "2100*970" for 2300 by
                // 1120 with 200 and 150.
                dt[2] = (ikuandu - ikuankj).ToString() + "*" + (igaodu - igaokj).ToString();
                dt[3] = g4.gg;
                if (sl > 1) dt[4] = g4.gs + "*" + sl;
                else dt[4] = g4.gs.ToString();
                dt[5] = "间距" + g4.jj1;

                Common.arrL.Add(dt);


                // With more than 3 pile bars, iwz_kj is the top-bar spacing: width 2300, clearance
                // 200, pile bar 28, top bar 16 and 20 top bars give 2028 divided by 19.
                if (g4.zhishu > 3)
                {
                    float iwz_kj = (ikuandu - ikuankj - g4.zj * 2 - g1.zj) / (g1.gs - 1);

                    // The single-ring form runs unless checkBox_dxg is checked, ez_ngtgs has '/'
                    // and the pile has 6 or 10 bars. iwlg is raised to at least 2.
                    if (!checkBox_dxg.Checked || (checkBox_dxg.Checked && !ez_ngtgs.Text.Contains("/")) || (checkBox_dxg.Checked && g4.zhishu != 6 && g4.zhishu != 10))
                    {
                        int iwlg = Common.TextToInt(ez_ngtgs.Text);
                        if (iwlg < 2) iwlg = 2;

                        dt = new string[7] { "", "放射状", "", "", "", "", "" };

                        // The ring spans iwlg - 1 top-bar spacings plus one top-bar diameter, two
                        // pile-bar diameters and 10.
                        int cdcd_dxg = Common.Round(iwz_kj * (iwlg - 1) + g1.zj + g4.zj * 2 + 10, 10);

                        dt[2] = cdcd_dxg + "*" + (igaodu - igaokj);
                        dt[3] = g4.gg;

                        // The count multiplies g4.gs by Common.Round of zhishu/2 - 1.1.
                        if (sl > 1) dt[4] = (g4.gs * Common.Round(g4.zhishu / 2 - 1.1, 1)) + "*" + sl;
                        else dt[4] = (g4.gs * Common.Round(g4.zhishu / 2 - 1.1, 1)).ToString();

                        dt[5] = "等间距钢圈，根数" + iwlg + "圈";

                        Common.arrL.Add(dt);
                    }
                    else
                    {
                        // The two-ring form takes two values separated by '/', such as "8/4" or
                        // "16.5/8".
                        if (checkBox_dxg.Checked && ez_ngtgs.Text.Contains("/"))
                        {
                            // Each part sets the spacing count of its own ring; each ring's count
                            // is doubled when the pile has 10 bars.
                            string[] kkk = ez_ngtgs.Text.Split('/');
                            //第一个圆圈
                            dt = new string[7] { "", "放射状", "", "", "", "", "" };

                            dt[2] = Common.Round(iwz_kj * (Common.TextToInt(kkk[0]) - 1) + g1.zj + g4.zj * 2 + 10, 10) + "*" + (igaodu - igaokj);
                            dt[3] = g4.gg;

                            int gs_fs = g4.zhishu == 10 ? g4.gs * 2 : g4.gs;

                            if (sl > 1) dt[4] = gs_fs + "*" + sl;
                            else dt[4] = gs_fs.ToString();

                            dt[5] = "放射状钢圈1圈，钢圈间距" + kkk[0] + "，根数根数按不出头、较长尺寸3700计印";



                            Common.arrL.Add(dt);

                            dt = new string[7] { "", "放射状", "", "", "", "", "" };

                            dt[2] = Common.Round(iwz_kj * (Common.TextToInt(kkk[1]) - 1) + g1.zj + g4.zj * 2 + 10, 10) + "*" + (igaodu - igaokj);
                            dt[3] = g4.gg;
                            if (sl > 1) dt[4] = gs_fs + "*" + sl;
                            else dt[4] = gs_fs.ToString();

                            dt[5] = "放射状钢圈2圈，钢圈间距" + kkk[1] + "，根数根数按不出头、较长尺寸3700计印";

                            Common.arrL.Add(dt);

                        }
                    }
                }


                // An odd pile bar count above 2 adds a straight middle row, net height long, with
                // g4.gs bars.
                if (g4.zhishu > 2 && g4.zhishu % 2 > 0)
                {
                    dt = new string[7] { "", "放射性中间钢筋", "", "", "", "", "" };
                    dt[2] = (igaodu - igaokj).ToString();
                    dt[3] = g4.gg;

                    if (sl > 1) dt[4] = g4.gs + "*" + sl;
                    else dt[4] = g4.gs.ToString();
                    Common.arrL.Add(dt);
                }

                //五、拉筋
                if (g2 != null && g2.gs > 0 && g5.gs > 0)
                {
                    dt = new string[7] { "", "拉筋", "", "", "", "", "" };
                    dt[2] = (ikuandu - ilagj).ToString();
                    dt[3] = g5.gg;

                    if (sl > 1) dt[4] = (g5.gs * (g2.gs / 2)) + "*" + sl;
                    else dt[4] = (g5.gs * (g2.gs / 2)).ToString();
                    dt[5] = "间距" + g5.jj1;

                    Common.arrL.Add(dt);
                }
            }
            catch (Exception ex)

            {

                MessageBox.Show("输入的数据错误。\r\n" + ex.Message + "\r\n\r\n出错位置：" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "\r\n" + System.Reflection.MethodBase.GetCurrentMethod().Name);


            }

            // Outside the try, so it runs after an exception as well.
            Common.写入料表2020();

        }
        /// <summary>
        /// Pile core rows: main pile bars with anchorage, a spiral bar, and a radial set whose
        /// count comes from the core length.
        /// </summary>
        private void zhuangxin()
        {
            ColumnRebar zj1 = new ColumnRebar(zx_pj.Text);//桩筋
            ColumnRebar zj2 = new ColumnRebar(zx_hc.Text);//螺旋筋
            HoopRebar g1 = new HoopRebar(zx_guj.Text);

            string[] dt = new string[7] { "", "桩筋", "", "", "", "", "" };
            dt[0] = mc;
            // The value TextToInt gets from the zx_la text is taken as a multiple of pile-bar
            // diameter when below 100.
            float fkd_la = Common.TextToInt(zx_la.Text);
            if (fkd_la < 100) fkd_la = zj1.zj * fkd_la;
            // Core length plus anchorage: with 40 and a 20 bar, 8600 + 800 = 9400 before
            // Common.Round with 10.
            dt[2] = Common.Round(Common.TextToInt(zx_cd.Text) + fkd_la, 10).ToString();
            dt[3] = zj1.gg;
            if (sl > 1) dt[4] = zj1.gs + "*" + sl;
            else dt[4] = zj1.gs.ToString();
            Common.arrL.Add(dt);


            dt = new string[7] { "", "螺旋筋", "", "", "", "", "" };
            // Spiral length is the zx_nj value plus 150, with the note 付筋.
            dt[2] = (Common.TextToInt(zx_nj.Text) + 150).ToString();
            dt[3] = zj2.gg;
            if (sl > 1) dt[4] = zj2.gs + "*" + sl;
            else dt[4] = zj2.gs.ToString();
            dt[5] = "付筋";
            Common.arrL.Add(dt);


            dt = new string[7] { "", "辐筋", "", "", "", "", "" };
            // (8600 - 150)/50 + 1.3 = 170.3 at 50 spacing, before Common.Round with 1.
            int fjgd = Common.Round(((Common.TextToNum(zx_cd.Text, 0) - 150) / g1.jj1 + 1.3), 1);

            // Three parts: zx_nj less two covers, (length - 150)/(fjgd - 1), and fjgd + 2. The
            // cover comes from textBox_bhc even though that box is hidden on this tab.
            dt[2] = (Common.TextToInt(zx_nj.Text) - bhc * 2).ToString() + "*" + Common.Round((Common.TextToInt(zx_cd.Text) - 150) / (fjgd - 1), 1).ToString() + "*" + (fjgd + 2).ToString();

            dt[3] = g1.gg;
            if (sl > 1) dt[4] = 1 + "*" + sl;
            else dt[4] = "1";
            dt[5] = "间距" + g1.jj1;
            Common.arrL.Add(dt);



            Common.写入料表2020();

        }
        #endregion

        #region(拾取)
        private void 拾取矩形承台数据_Click(object sender, EventArgs e)
        {
            // Nothing is picked unless Apption.Connect1 succeeds; the lime background marks the
            // picking phase and is reset at the end.
            if (!Apption.Connect1(true, true)) return;
            this.BackColor = Color.Lime;
            string[] arrydt = shiquchengtaishuju();

            // The lazy digits still extend until "->" follows, so "Z12->..." yields "Z12"; no
            // match gives an empty name.
            Match mcstr = Regex.Match(arrydt[0], @"Z\d+?(?=->)"); //先行后行 
            textBox_mc.Text = mcstr.Value;
            jx_xpj.Text = arrydt[1];
            jx_ypj.Text = arrydt[2];
            jx_xcc.Text = arrydt[3];
            jx_ycc.Text = arrydt[4];
            this.BackColor = System.Drawing.SystemColors.Control;
        }

        
        //拾取承台
        private void 拾取二桩承台数据_Click(object sender, EventArgs e)
        {
            if (!Apption.Connect1(true, true)) return;
            this.BackColor = Color.Lime;
            string[] arry = shiquerzhuangchengtaishuju();
            textBox_mc.Text = arry[0];
            ez_mj.Text = arry[1];
            ez_yj.Text = arry[2];
            ez_dj.Text = arry[3];
            ez_guj.Text = arry[4];
            ez_lg.Text = arry[5];
            ez_cd.Text = arry[6];
            ez_kd.Text = arry[7];
            ez_gd.Text = arry[8];
            this.BackColor = System.Drawing.SystemColors.Control;
        }
        /// <summary>
        /// Three prompted selections in order: texts, count texts, then dimensions; slots 3 and 4
        /// are overwritten by the sums.
        /// </summary>
        private string[] shiquchengtaishuju()
        {
            string[] arry = { "", "", "", "", "" };


            Common.VoicePlayback("选择承台标记");
            SelectionSet ss = Common.mySelectionSets("MTEXT,TEXT", "");


            int icount = ss.Count;

            // At most five texts are taken, in selection-set order; extra picks are ignored.
            for (int i = 0; i < Math.Min(icount, arry.Length); i++)
            {
                string MyText = "";

                // For MText, only the part after the last ';' is kept, which drops inline
                // formatting codes placed before it.
                if (ss[i].ObjectName == "AcDbMText")
                {
                    Entity aaa = ss[i];  
                    string[] fggs = aaa.TextString.Split(';');
                    MyText = fggs[fggs.Length - 1];    
                }
                else
                {
                    Entity aaa = ss[i];
                    MyText = aaa.TextString.Trim();
                }

                // Slot 0 is the mark and stays raw; the other texts are normalized through
                // ReplaceGJFH and then ExtractCountSpecParts.
                if (i > 0)
                {
                    MyText = Common.ReplaceGJFH(MyText);
                    MyText = Common.ExtractCountSpecParts(MyText);
                }
                arry[i] = MyText;       
            }

            Common.VoicePlayback("选择承台数量标记");


            ss = Common.mySelectionSets("MTEXT,TEXT", "");
            int isum = 0;
            for (int i = 0; i < ss.Count; i++)
            {
                // Each Common.GetNumeric value is rounded before summing, so picks of 2 and 3 give
                // 5; an empty selection gives 0.
                isum = isum + (int)Math.Round(Common.GetNumeric(ss[i]));
            }
            arry[3] = isum.ToString() + "";





            Common.VoicePlayback("选择承台宽度和长度");

            ss = Common.mySelectionSets("DIMENSION", "");

            isum = 0;
            for (int i = 0; i < ss.Count; i++)
            {
                isum = isum + (int)Math.Round(Common.GetNumeric(ss[i]));
            }
            arry[4] = isum.ToString() + "";


            return arry;
        }

        /// <summary>
        /// Up to six texts fill slots 0–5; the count sum goes to slot 6, the first dimension sum to
        /// 7 and the second to 8.
        /// </summary>
        public string[] shiquerzhuangchengtaishuju()
        {
            //承台顺序：标记、厚度标注、长度标注、宽度标注、面筋、腰筋、底筋、长度钢筋、宽度钢筋
            string[] arry = { "", "", "", "", "", "", "", "", "" };
            Common.VoicePlayback("选择承台标记");
            SelectionSet ss = Common.mySelectionSets("MTEXT,TEXT", "");
            int icount = ss.Count;

            for (int i = 0; i < Math.Min(icount, 6); i++)
            {
                string MyText = "";

                if (ss[i].ObjectName == "AcDbMText")
                {
                    Entity aaa = ss[i];
                    string[] fggs = aaa.TextString.Split(';');
                    MyText = fggs[fggs.Length - 1];
                }
                else
                {
                    Entity aaa = ss[i];
                    MyText = aaa.TextString.Trim();
                }

                if (i > 0)
                {
                    MyText = Common.ReplaceGJFH(MyText);
                    MyText = Common.ExtractCountSpecParts(MyText);
                }
                arry[i] = MyText;
            }
            Common.VoicePlayback("选择承台数量标记");

            ss = Common.mySelectionSets("MTEXT,TEXT", "");
            int isum = 0;
            for (int i = 0; i < ss.Count; i++)
            {
                isum = isum + (int)Math.Round(Common.GetNumeric(ss[i]));
            }
            arry[6] = isum.ToString() + "";

            Common.VoicePlayback("选择承台长度");

            ss = Common.mySelectionSets("DIMENSION", "");

            isum = 0;
            for (int i = 0; i < ss.Count; i++)
            {
                isum = isum + (int)Math.Round(Common.GetNumeric(ss[i]));
            }
            arry[7] = isum.ToString() + "";

            Common.VoicePlayback("选择承台宽度");

            ss = Common.mySelectionSets("DIMENSION", "");

            isum = 0;
            for (int i = 0; i < ss.Count; i++)
            {
                isum = isum + (int)Math.Round(Common.GetNumeric(ss[i]));
            }
            arry[8] = isum.ToString() + "";

            return arry;
        }


        #endregion

        #region(选项切换)


        /// <summary>
        /// Setting the other box fires its handler, which finds a consistent pair; CheckedChanged
        /// fires only on an actual change, so the exchange stops after one round.
        /// </summary>
        private void checkBox_dxg_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_dxg.Checked) checkBox_fhg.Checked = false;
            else checkBox_fhg.Checked = true;
        }
        private void checkBox_fhg_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_fhg.Checked) checkBox_dxg.Checked = false;
            else checkBox_dxg.Checked = true;
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cover box is only hidden on this tab; 生成料表_Click still reads its value.
            if (tabControl1.SelectedTab.Name == "桩芯")
            {
                label3.Visible = false;
                textBox_bhc.Visible = false;
            }
            else
            {
                label3.Visible = true;
                textBox_bhc.Visible = true;
            }
        }




        #endregion
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components only on explicit disposal, then lets the base Form
            // clean up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CushionCapForm));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.矩形承台 = new System.Windows.Forms.TabPage();
            this.jx_bjqd = new System.Windows.Forms.TextBox();
            this.拾取矩形承台数据 = new System.Windows.Forms.Button();
            this.jx_jd = new System.Windows.Forms.ComboBox();
            this.jx_wg = new System.Windows.Forms.TextBox();
            this.jx_xcc = new System.Windows.Forms.TextBox();
            this.jx_ycc = new System.Windows.Forms.TextBox();
            this.jx_ypj = new System.Windows.Forms.TextBox();
            this.jx_xpj = new System.Windows.Forms.TextBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.三桩承台 = new System.Windows.Forms.TabPage();
            this.sz_wg = new System.Windows.Forms.TextBox();
            this.sz_y1cc = new System.Windows.Forms.TextBox();
            this.sz_acc = new System.Windows.Forms.TextBox();
            this.sz_ycc = new System.Windows.Forms.TextBox();
            this.sz_xcc = new System.Windows.Forms.TextBox();
            this.sz_pj4 = new System.Windows.Forms.TextBox();
            this.sz_pj3 = new System.Windows.Forms.TextBox();
            this.sz_pj2 = new System.Windows.Forms.TextBox();
            this.sz_pj1 = new System.Windows.Forms.TextBox();
            this.二桩承台 = new System.Windows.Forms.TabPage();
            this.ez_lgkj = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.ez_xwz = new System.Windows.Forms.TextBox();
            this.拾取二桩承台数据 = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.ez_ngtgs = new System.Windows.Forms.TextBox();
            this.ez_yjwz = new System.Windows.Forms.TextBox();
            this.ez_swz = new System.Windows.Forms.TextBox();
            this.ez_gkj = new System.Windows.Forms.TextBox();
            this.ez_kkj = new System.Windows.Forms.TextBox();
            this.ez_ckj = new System.Windows.Forms.TextBox();
            this.ez_lg = new System.Windows.Forms.TextBox();
            this.ez_guj = new System.Windows.Forms.TextBox();
            this.ez_dj = new System.Windows.Forms.TextBox();
            this.ez_yj = new System.Windows.Forms.TextBox();
            this.ez_mj = new System.Windows.Forms.TextBox();
            this.checkBox_fhg = new System.Windows.Forms.CheckBox();
            this.checkBox_dxg = new System.Windows.Forms.CheckBox();
            this.ez_gd = new System.Windows.Forms.TextBox();
            this.ez_cd = new System.Windows.Forms.TextBox();
            this.ez_kd = new System.Windows.Forms.TextBox();
            this.单桩承台 = new System.Windows.Forms.TabPage();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.dz_ypj = new System.Windows.Forms.TextBox();
            this.dz_spj = new System.Windows.Forms.TextBox();
            this.dz_xpj = new System.Windows.Forms.TextBox();
            this.dz_ztcc = new System.Windows.Forms.TextBox();
            this.dz_gcc = new System.Windows.Forms.TextBox();
            this.dz_xcc = new System.Windows.Forms.TextBox();
            this.dz_ycc = new System.Windows.Forms.TextBox();
            this.桩芯 = new System.Windows.Forms.TabPage();
            this.zx_la = new System.Windows.Forms.ComboBox();
            this.zx_pj = new System.Windows.Forms.TextBox();
            this.zx_hc = new System.Windows.Forms.TextBox();
            this.zx_guj = new System.Windows.Forms.TextBox();
            this.zx_nj = new System.Windows.Forms.TextBox();
            this.zx_cd = new System.Windows.Forms.TextBox();
            this.textBox_sl = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_mc = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.生成料表 = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_bhc = new System.Windows.Forms.TextBox();
            this.tabControl1.SuspendLayout();
            this.矩形承台.SuspendLayout();
            this.三桩承台.SuspendLayout();
            this.二桩承台.SuspendLayout();
            this.单桩承台.SuspendLayout();
            this.桩芯.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.矩形承台);
            this.tabControl1.Controls.Add(this.三桩承台);
            this.tabControl1.Controls.Add(this.二桩承台);
            this.tabControl1.Controls.Add(this.单桩承台);
            this.tabControl1.Controls.Add(this.桩芯);
            this.tabControl1.Location = new System.Drawing.Point(29, 16);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(311, 430);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // 矩形承台
            // 
            this.矩形承台.BackColor = System.Drawing.Color.White;
            this.矩形承台.BackgroundImage =  ((System.Drawing.Image)(resources.GetObject("矩形承台.BackgroundImage")));
            this.矩形承台.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.矩形承台.Controls.Add(this.jx_bjqd);
            this.矩形承台.Controls.Add(this.拾取矩形承台数据);
            this.矩形承台.Controls.Add(this.jx_jd);
            this.矩形承台.Controls.Add(this.jx_wg);
            this.矩形承台.Controls.Add(this.jx_xcc);
            this.矩形承台.Controls.Add(this.jx_ycc);
            this.矩形承台.Controls.Add(this.jx_ypj);
            this.矩形承台.Controls.Add(this.jx_xpj);
            this.矩形承台.Controls.Add(this.textBox1);
            this.矩形承台.Location = new System.Drawing.Point(4, 22);
            this.矩形承台.Name = "矩形承台";
            this.矩形承台.Padding = new System.Windows.Forms.Padding(3);
            this.矩形承台.Size = new System.Drawing.Size(303, 404);
            this.矩形承台.TabIndex = 0;
            this.矩形承台.Text = "矩形承台";
            // 
            // jx_bjqd
            // 
            this.jx_bjqd.BackColor = System.Drawing.Color.White;
            this.jx_bjqd.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.jx_bjqd.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.jx_bjqd.ForeColor = System.Drawing.Color.Magenta;
            this.jx_bjqd.Location = new System.Drawing.Point(2, 328);
            this.jx_bjqd.Name = "jx_bjqd";
            this.jx_bjqd.Size = new System.Drawing.Size(27, 19);
            this.jx_bjqd.TabIndex = 19;
            this.jx_bjqd.Text = "50";
            this.jx_bjqd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // 拾取矩形承台数据
            // 
            this.拾取矩形承台数据.Location = new System.Drawing.Point(12, 381);
            this.拾取矩形承台数据.Name = "拾取矩形承台数据";
            this.拾取矩形承台数据.Size = new System.Drawing.Size(82, 23);
            this.拾取矩形承台数据.TabIndex = 15;
            this.拾取矩形承台数据.Text = "拾取承台数据";
            this.拾取矩形承台数据.UseVisualStyleBackColor = true;
            this.拾取矩形承台数据.Click += new System.EventHandler(this.拾取矩形承台数据_Click);
            // 
            // jx_jd
            // 
            this.jx_jd.BackColor = System.Drawing.Color.White;
            this.jx_jd.FormattingEnabled = true;
            this.jx_jd.Items.AddRange(new object[] {
            "2000以上小于等于2700折弯",
            "2500以上小于等于2700折弯",
            "2500以上小于等于3200折弯"});
            this.jx_jd.Location = new System.Drawing.Point(196, 384);
            this.jx_jd.Name = "jx_jd";
            this.jx_jd.Size = new System.Drawing.Size(104, 20);
            this.jx_jd.TabIndex = 18;
            this.jx_jd.Text = "2500以上小于等于2700折弯";
            // 
            // jx_wg
            // 
            this.jx_wg.BackColor = System.Drawing.Color.White;
            this.jx_wg.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.jx_wg.ForeColor = System.Drawing.Color.Magenta;
            this.jx_wg.Location = new System.Drawing.Point(253, 98);
            this.jx_wg.Name = "jx_wg";
            this.jx_wg.Size = new System.Drawing.Size(38, 26);
            this.jx_wg.TabIndex = 17;
            this.jx_wg.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // jx_xcc
            // 
            this.jx_xcc.BackColor = System.Drawing.Color.White;
            this.jx_xcc.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.jx_xcc.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.jx_xcc.ForeColor = System.Drawing.Color.Magenta;
            this.jx_xcc.Location = new System.Drawing.Point(118, 375);
            this.jx_xcc.Name = "jx_xcc";
            this.jx_xcc.Size = new System.Drawing.Size(45, 19);
            this.jx_xcc.TabIndex = 16;
            this.jx_xcc.Text = "2400";
            this.jx_xcc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // jx_ycc
            // 
            this.jx_ycc.BackColor = System.Drawing.Color.White;
            this.jx_ycc.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.jx_ycc.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.jx_ycc.ForeColor = System.Drawing.Color.Magenta;
            this.jx_ycc.Location = new System.Drawing.Point(250, 239);
            this.jx_ycc.Name = "jx_ycc";
            this.jx_ycc.Size = new System.Drawing.Size(45, 19);
            this.jx_ycc.TabIndex = 15;
            this.jx_ycc.Text = "2400";
            this.jx_ycc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // jx_ypj
            // 
            this.jx_ypj.BackColor = System.Drawing.Color.Gainsboro;
            this.jx_ypj.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.jx_ypj.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.jx_ypj.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jx_ypj.ForeColor = System.Drawing.Color.Magenta;
            this.jx_ypj.Location = new System.Drawing.Point(142, 286);
            this.jx_ypj.Name = "jx_ypj";
            this.jx_ypj.Size = new System.Drawing.Size(75, 19);
            this.jx_ypj.TabIndex = 14;
            this.jx_ypj.Text = " 32^200";
            this.jx_ypj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // jx_xpj
            // 
            this.jx_xpj.BackColor = System.Drawing.Color.White;
            this.jx_xpj.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.jx_xpj.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.jx_xpj.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jx_xpj.ForeColor = System.Drawing.Color.Magenta;
            this.jx_xpj.Location = new System.Drawing.Point(129, 347);
            this.jx_xpj.Name = "jx_xpj";
            this.jx_xpj.Size = new System.Drawing.Size(75, 19);
            this.jx_xpj.TabIndex = 13;
            this.jx_xpj.Text = "32^200";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(305, 51);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(65, 21);
            this.textBox1.TabIndex = 0;
            // 
            // 三桩承台
            // 
            this.三桩承台.BackColor = System.Drawing.Color.White;
            this.三桩承台.BackgroundImage =  ((System.Drawing.Image)(resources.GetObject("三桩承台.BackgroundImage")));
            this.三桩承台.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.三桩承台.Controls.Add(this.sz_wg);
            this.三桩承台.Controls.Add(this.sz_y1cc);
            this.三桩承台.Controls.Add(this.sz_acc);
            this.三桩承台.Controls.Add(this.sz_ycc);
            this.三桩承台.Controls.Add(this.sz_xcc);
            this.三桩承台.Controls.Add(this.sz_pj4);
            this.三桩承台.Controls.Add(this.sz_pj3);
            this.三桩承台.Controls.Add(this.sz_pj2);
            this.三桩承台.Controls.Add(this.sz_pj1);
            this.三桩承台.Location = new System.Drawing.Point(4, 22);
            this.三桩承台.Name = "三桩承台";
            this.三桩承台.Padding = new System.Windows.Forms.Padding(3);
            this.三桩承台.Size = new System.Drawing.Size(303, 404);
            this.三桩承台.TabIndex = 1;
            this.三桩承台.Text = "三桩承台";
            // 
            // sz_wg
            // 
            this.sz_wg.BackColor = System.Drawing.Color.White;
            this.sz_wg.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sz_wg.ForeColor = System.Drawing.Color.Magenta;
            this.sz_wg.Location = new System.Drawing.Point(250, 64);
            this.sz_wg.Name = "sz_wg";
            this.sz_wg.Size = new System.Drawing.Size(41, 26);
            this.sz_wg.TabIndex = 22;
            this.sz_wg.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // sz_y1cc
            // 
            this.sz_y1cc.BackColor = System.Drawing.Color.White;
            this.sz_y1cc.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.sz_y1cc.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sz_y1cc.ForeColor = System.Drawing.Color.Magenta;
            this.sz_y1cc.Location = new System.Drawing.Point(255, 291);
            this.sz_y1cc.Name = "sz_y1cc";
            this.sz_y1cc.Size = new System.Drawing.Size(40, 19);
            this.sz_y1cc.TabIndex = 21;
            this.sz_y1cc.Text = "2000";
            this.sz_y1cc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // sz_acc
            // 
            this.sz_acc.BackColor = System.Drawing.Color.White;
            this.sz_acc.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.sz_acc.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sz_acc.ForeColor = System.Drawing.Color.Magenta;
            this.sz_acc.Location = new System.Drawing.Point(255, 150);
            this.sz_acc.Name = "sz_acc";
            this.sz_acc.Size = new System.Drawing.Size(40, 19);
            this.sz_acc.TabIndex = 20;
            this.sz_acc.Text = "2000";
            this.sz_acc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // sz_ycc
            // 
            this.sz_ycc.BackColor = System.Drawing.Color.White;
            this.sz_ycc.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.sz_ycc.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sz_ycc.ForeColor = System.Drawing.Color.Magenta;
            this.sz_ycc.Location = new System.Drawing.Point(256, 218);
            this.sz_ycc.Name = "sz_ycc";
            this.sz_ycc.Size = new System.Drawing.Size(45, 19);
            this.sz_ycc.TabIndex = 19;
            this.sz_ycc.Text = "2400";
            this.sz_ycc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // sz_xcc
            // 
            this.sz_xcc.BackColor = System.Drawing.Color.White;
            this.sz_xcc.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.sz_xcc.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sz_xcc.ForeColor = System.Drawing.Color.Magenta;
            this.sz_xcc.Location = new System.Drawing.Point(115, 344);
            this.sz_xcc.Name = "sz_xcc";
            this.sz_xcc.Size = new System.Drawing.Size(45, 19);
            this.sz_xcc.TabIndex = 18;
            this.sz_xcc.Text = "2400";
            this.sz_xcc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // sz_pj4
            // 
            this.sz_pj4.BackColor = System.Drawing.Color.White;
            this.sz_pj4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.sz_pj4.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.sz_pj4.Font = new System.Drawing.Font("Times New Roman", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sz_pj4.ForeColor = System.Drawing.Color.Magenta;
            this.sz_pj4.Location = new System.Drawing.Point(224, 386);
            this.sz_pj4.Name = "sz_pj4";
            this.sz_pj4.Size = new System.Drawing.Size(70, 17);
            this.sz_pj4.TabIndex = 17;
            this.sz_pj4.Text = "8^200";
            this.sz_pj4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // sz_pj3
            // 
            this.sz_pj3.BackColor = System.Drawing.Color.White;
            this.sz_pj3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.sz_pj3.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.sz_pj3.Font = new System.Drawing.Font("Times New Roman", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sz_pj3.ForeColor = System.Drawing.Color.Magenta;
            this.sz_pj3.Location = new System.Drawing.Point(224, 355);
            this.sz_pj3.Name = "sz_pj3";
            this.sz_pj3.Size = new System.Drawing.Size(70, 17);
            this.sz_pj3.TabIndex = 16;
            this.sz_pj3.Text = " 8^200";
            this.sz_pj3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // sz_pj2
            // 
            this.sz_pj2.BackColor = System.Drawing.Color.White;
            this.sz_pj2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.sz_pj2.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.sz_pj2.Font = new System.Drawing.Font("Times New Roman", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sz_pj2.ForeColor = System.Drawing.Color.Magenta;
            this.sz_pj2.Location = new System.Drawing.Point(137, 370);
            this.sz_pj2.Name = "sz_pj2";
            this.sz_pj2.Size = new System.Drawing.Size(70, 17);
            this.sz_pj2.TabIndex = 15;
            this.sz_pj2.Text = "8^200";
            this.sz_pj2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // sz_pj1
            //
            this.sz_pj1.BackColor = System.Drawing.Color.White;
            this.sz_pj1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.sz_pj1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.sz_pj1.Font = new System.Drawing.Font("Times New Roman", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sz_pj1.ForeColor = System.Drawing.Color.Magenta;
            this.sz_pj1.Location = new System.Drawing.Point(43, 370);
            this.sz_pj1.Name = "sz_pj1";
            this.sz_pj1.Size = new System.Drawing.Size(70, 17);
            this.sz_pj1.TabIndex = 14;
            this.sz_pj1.Text = "20^200";
            this.sz_pj1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // 二桩承台
            //   
            this.二桩承台.BackgroundImage =  ((System.Drawing.Image)(resources.GetObject("二桩承台.BackgroundImage")));
            this.二桩承台.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.二桩承台.Controls.Add(this.ez_lgkj);
            this.二桩承台.Controls.Add(this.label16);
            this.二桩承台.Controls.Add(this.label15);
            this.二桩承台.Controls.Add(this.ez_xwz);
            this.二桩承台.Controls.Add(this.拾取二桩承台数据);
            this.二桩承台.Controls.Add(this.label8);
            this.二桩承台.Controls.Add(this.label7);
            this.二桩承台.Controls.Add(this.label6);
            this.二桩承台.Controls.Add(this.label5);
            this.二桩承台.Controls.Add(this.label4);
            this.二桩承台.Controls.Add(this.label14);
            this.二桩承台.Controls.Add(this.label13);
            this.二桩承台.Controls.Add(this.label12);
            this.二桩承台.Controls.Add(this.label11);
            this.二桩承台.Controls.Add(this.label10);
            this.二桩承台.Controls.Add(this.label9);
            this.二桩承台.Controls.Add(this.ez_ngtgs);
            this.二桩承台.Controls.Add(this.ez_yjwz);
            this.二桩承台.Controls.Add(this.ez_swz);
            this.二桩承台.Controls.Add(this.ez_gkj);
            this.二桩承台.Controls.Add(this.ez_kkj);
            this.二桩承台.Controls.Add(this.ez_ckj);
            this.二桩承台.Controls.Add(this.ez_lg);
            this.二桩承台.Controls.Add(this.ez_guj);
            this.二桩承台.Controls.Add(this.ez_dj);
            this.二桩承台.Controls.Add(this.ez_yj);
            this.二桩承台.Controls.Add(this.ez_mj);
            this.二桩承台.Controls.Add(this.checkBox_fhg);
            this.二桩承台.Controls.Add(this.checkBox_dxg);
            this.二桩承台.Controls.Add(this.ez_gd);
            this.二桩承台.Controls.Add(this.ez_cd);
            this.二桩承台.Controls.Add(this.ez_kd);
            this.二桩承台.Location = new System.Drawing.Point(4, 22);
            this.二桩承台.Name = "二桩承台";
            this.二桩承台.Size = new System.Drawing.Size(303, 404);
            this.二桩承台.TabIndex = 3;
            this.二桩承台.Text = "二桩承台";
            this.二桩承台.UseVisualStyleBackColor = true;
            // 
            // ez_lgkj
            // 
            this.ez_lgkj.BackColor = System.Drawing.Color.White;
            this.ez_lgkj.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ez_lgkj.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ez_lgkj.ForeColor = System.Drawing.Color.Magenta;
            this.ez_lgkj.Location = new System.Drawing.Point(251, 358);
            this.ez_lgkj.Name = "ez_lgkj";
            this.ez_lgkj.Size = new System.Drawing.Size(30, 19);
            this.ez_lgkj.TabIndex = 51;
            this.ez_lgkj.Text = "150";
            this.ez_lgkj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(198, 362);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(53, 12);
            this.label16.TabIndex = 50;
            this.label16.Text = "拉筋宽度";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(129, 342);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(41, 12);
            this.label15.TabIndex = 49;
            this.label15.Text = "垫层宽";
            // 
            // ez_xwz
            // 
            this.ez_xwz.BackColor = System.Drawing.Color.White;
            this.ez_xwz.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ez_xwz.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ez_xwz.ForeColor = System.Drawing.Color.Magenta;
            this.ez_xwz.Location = new System.Drawing.Point(166, 339);
            this.ez_xwz.Name = "ez_xwz";
            this.ez_xwz.Size = new System.Drawing.Size(30, 19);
            this.ez_xwz.TabIndex = 12;
            this.ez_xwz.Text = "30";
            this.ez_xwz.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // 拾取二桩承台数据
            // 
            this.拾取二桩承台数据.Location = new System.Drawing.Point(200, 378);
            this.拾取二桩承台数据.Name = "拾取二桩承台数据";
            this.拾取二桩承台数据.Size = new System.Drawing.Size(72, 22);
            this.拾取二桩承台数据.TabIndex = 47;
            this.拾取二桩承台数据.Text = "拾取承台数据";
            this.拾取二桩承台数据.UseVisualStyleBackColor = true;
            this.拾取二桩承台数据.Click += new System.EventHandler(this.拾取二桩承台数据_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(198, 342);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(29, 12);
            this.label8.TabIndex = 34;
            this.label8.Text = "长度";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(198, 323);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(29, 12);
            this.label7.TabIndex = 32;
            this.label7.Text = "长度";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(198, 305);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(29, 12);
            this.label6.TabIndex = 30;
            this.label6.Text = "长度";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(198, 285);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(29, 12);
            this.label5.TabIndex = 28;
            this.label5.Text = "长度";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(198, 266);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(29, 12);
            this.label4.TabIndex = 26;
            this.label4.Text = "长度";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(104, 380);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(65, 12);
            this.label14.TabIndex = 46;
            this.label14.Text = "两桩间碎石";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(116, 362);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(53, 12);
            this.label13.TabIndex = 43;
            this.label13.Text = "垫层砂子";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(128, 323);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(41, 12);
            this.label12.TabIndex = 42;
            this.label12.Text = "底筋间";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(129, 305);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(41, 12);
            this.label11.TabIndex = 38;
            this.label11.Text = "腰筋间";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(128, 285);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(41, 12);
            this.label10.TabIndex = 37;
            this.label10.Text = "面筋间";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(128, 266);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(41, 12);
            this.label9.TabIndex = 36;
            this.label9.Text = "砂浆间";
            // 
            // ez_ngtgs
            // 
            this.ez_ngtgs.BackColor = System.Drawing.Color.White;
            this.ez_ngtgs.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ez_ngtgs.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ez_ngtgs.ForeColor = System.Drawing.Color.Magenta;
            this.ez_ngtgs.Location = new System.Drawing.Point(166, 378);
            this.ez_ngtgs.Name = "ez_ngtgs";
            this.ez_ngtgs.Size = new System.Drawing.Size(30, 19);
            this.ez_ngtgs.TabIndex = 14;
            this.ez_ngtgs.Text = "16.5/8";
            this.ez_ngtgs.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ez_yjwz
            // 
            this.ez_yjwz.BackColor = System.Drawing.Color.White;
            this.ez_yjwz.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ez_yjwz.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ez_yjwz.ForeColor = System.Drawing.Color.Magenta;
            this.ez_yjwz.Location = new System.Drawing.Point(166, 358);
            this.ez_yjwz.Name = "ez_yjwz";
            this.ez_yjwz.Size = new System.Drawing.Size(30, 19);
            this.ez_yjwz.TabIndex = 13;
            this.ez_yjwz.Text = "32";
            this.ez_yjwz.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ez_swz
            // 
            this.ez_swz.BackColor = System.Drawing.Color.White;
            this.ez_swz.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ez_swz.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ez_swz.ForeColor = System.Drawing.Color.Magenta;
            this.ez_swz.Location = new System.Drawing.Point(166, 320);
            this.ez_swz.Name = "ez_swz";
            this.ez_swz.Size = new System.Drawing.Size(30, 19);
            this.ez_swz.TabIndex = 11;
            this.ez_swz.Text = "40";
            this.ez_swz.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ez_gkj
            // 
            this.ez_gkj.BackColor = System.Drawing.Color.White;
            this.ez_gkj.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ez_gkj.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ez_gkj.ForeColor = System.Drawing.Color.Magenta;
            this.ez_gkj.Location = new System.Drawing.Point(166, 302);
            this.ez_gkj.Name = "ez_gkj";
            this.ez_gkj.Size = new System.Drawing.Size(30, 19);
            this.ez_gkj.TabIndex = 10;
            this.ez_gkj.Text = "150";
            this.ez_gkj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ez_kkj
            // 
            this.ez_kkj.BackColor = System.Drawing.Color.White;
            this.ez_kkj.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ez_kkj.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ez_kkj.ForeColor = System.Drawing.Color.Magenta;
            this.ez_kkj.Location = new System.Drawing.Point(166, 282);
            this.ez_kkj.Name = "ez_kkj";
            this.ez_kkj.Size = new System.Drawing.Size(30, 19);
            this.ez_kkj.TabIndex = 9;
            this.ez_kkj.Text = "200";
            this.ez_kkj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ez_ckj
            // 
            this.ez_ckj.BackColor = System.Drawing.Color.White;
            this.ez_ckj.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ez_ckj.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ez_ckj.ForeColor = System.Drawing.Color.Magenta;
            this.ez_ckj.Location = new System.Drawing.Point(166, 263);
            this.ez_ckj.Name = "ez_ckj";
            this.ez_ckj.Size = new System.Drawing.Size(30, 19);
            this.ez_ckj.TabIndex = 8;
            this.ez_ckj.Text = "200";
            this.ez_ckj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ez_lg
            // 
            this.ez_lg.BackColor = System.Drawing.Color.White;
            this.ez_lg.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ez_lg.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.ez_lg.Font = new System.Drawing.Font("Times New Roman", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ez_lg.ForeColor = System.Drawing.Color.Magenta;
            this.ez_lg.Location = new System.Drawing.Point(224, 341);
            this.ez_lg.Name = "ez_lg";
            this.ez_lg.Size = new System.Drawing.Size(60, 17);
            this.ez_lg.TabIndex = 7;
            this.ez_lg.Text = "12^30+f100";
            this.ez_lg.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ez_guj
            // 
            this.ez_guj.BackColor = System.Drawing.Color.White;
            this.ez_guj.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ez_guj.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.ez_guj.Font = new System.Drawing.Font("Times New Roman", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ez_guj.ForeColor = System.Drawing.Color.Magenta;
            this.ez_guj.Location = new System.Drawing.Point(224, 321);
            this.ez_guj.Name = "ez_guj";
            this.ez_guj.Size = new System.Drawing.Size(80, 17);
            this.ez_guj.TabIndex = 6;
            this.ez_guj.Text = "钢管桩28圆桩";
            this.ez_guj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ez_dj
            // 
            this.ez_dj.BackColor = System.Drawing.Color.White;
            this.ez_dj.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ez_dj.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.ez_dj.Font = new System.Drawing.Font("Times New Roman", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ez_dj.ForeColor = System.Drawing.Color.Magenta;
            this.ez_dj.Location = new System.Drawing.Point(224, 302);
            this.ez_dj.Name = "ez_dj";
            this.ez_dj.Size = new System.Drawing.Size(60, 17);
            this.ez_dj.TabIndex = 5;
            this.ez_dj.Text = "16@100";
            this.ez_dj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ez_yj
            // 
            this.ez_yj.BackColor = System.Drawing.Color.White;
            this.ez_yj.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ez_yj.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.ez_yj.Font = new System.Drawing.Font("Times New Roman", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ez_yj.ForeColor = System.Drawing.Color.Magenta;
            this.ez_yj.Location = new System.Drawing.Point(224, 283);
            this.ez_yj.Name = "ez_yj";
            this.ez_yj.Size = new System.Drawing.Size(60, 17);
            this.ez_yj.TabIndex = 4;
            this.ez_yj.Text = "16@100";
            this.ez_yj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ez_mj
            // 
            this.ez_mj.BackColor = System.Drawing.Color.White;
            this.ez_mj.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ez_mj.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.ez_mj.Font = new System.Drawing.Font("Times New Roman", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ez_mj.ForeColor = System.Drawing.Color.Magenta;
            this.ez_mj.Location = new System.Drawing.Point(224, 264);
            this.ez_mj.Name = "ez_mj";
            this.ez_mj.Size = new System.Drawing.Size(60, 17);
            this.ez_mj.TabIndex = 3;
            this.ez_mj.Text = "16@100";
            this.ez_mj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // checkBox_fhg
            // 
            this.checkBox_fhg.AutoSize = true;
            this.checkBox_fhg.Checked = true;
            this.checkBox_fhg.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_fhg.Location = new System.Drawing.Point(33, 235);
            this.checkBox_fhg.Name = "checkBox_fhg";
            this.checkBox_fhg.Size = new System.Drawing.Size(15, 14);
            this.checkBox_fhg.TabIndex = 25;
            this.checkBox_fhg.UseVisualStyleBackColor = true;
            this.checkBox_fhg.CheckedChanged += new System.EventHandler(this.checkBox_fhg_CheckedChanged);
            // 
            // checkBox_dxg
            // 
            this.checkBox_dxg.AutoSize = true;
            this.checkBox_dxg.Location = new System.Drawing.Point(33, 164);
            this.checkBox_dxg.Name = "checkBox_dxg";
            this.checkBox_dxg.Size = new System.Drawing.Size(15, 14);
            this.checkBox_dxg.TabIndex = 24;
            this.checkBox_dxg.UseVisualStyleBackColor = true;
            this.checkBox_dxg.CheckedChanged += new System.EventHandler(this.checkBox_dxg_CheckedChanged);
            // 
            // ez_gd
            // 
            this.ez_gd.BackColor = System.Drawing.Color.White;
            this.ez_gd.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ez_gd.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ez_gd.ForeColor = System.Drawing.Color.Magenta;
            this.ez_gd.Location = new System.Drawing.Point(91, 284);
            this.ez_gd.Name = "ez_gd";
            this.ez_gd.Size = new System.Drawing.Size(35, 19);
            this.ez_gd.TabIndex = 2;
            this.ez_gd.Text = "1120";
            this.ez_gd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ez_cd
            // 
            this.ez_cd.BackColor = System.Drawing.Color.White;
            this.ez_cd.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ez_cd.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ez_cd.ForeColor = System.Drawing.Color.Magenta;
            this.ez_cd.Location = new System.Drawing.Point(147, 117);
            this.ez_cd.Name = "ez_cd";
            this.ez_cd.Size = new System.Drawing.Size(50, 19);
            this.ez_cd.TabIndex = 0;
            this.ez_cd.Text = "4100";
            this.ez_cd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ez_kd
            // 
            this.ez_kd.BackColor = System.Drawing.Color.White;
            this.ez_kd.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ez_kd.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ez_kd.ForeColor = System.Drawing.Color.Magenta;
            this.ez_kd.Location = new System.Drawing.Point(16, 54);
            this.ez_kd.Name = "ez_kd";
            this.ez_kd.Size = new System.Drawing.Size(40, 19);
            this.ez_kd.TabIndex = 1;
            this.ez_kd.Text = "2300";
            this.ez_kd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // 单桩承台
            // 
            this.单桩承台.BackColor = System.Drawing.Color.White;
            this.单桩承台.BackgroundImage =  ((System.Drawing.Image)(resources.GetObject("单桩承台.BackgroundImage")));
            this.单桩承台.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.单桩承台.Controls.Add(this.checkBox1);
            this.单桩承台.Controls.Add(this.dz_ypj);
            this.单桩承台.Controls.Add(this.dz_spj);
            this.单桩承台.Controls.Add(this.dz_xpj);
            this.单桩承台.Controls.Add(this.dz_ztcc);
            this.单桩承台.Controls.Add(this.dz_gcc);
            this.单桩承台.Controls.Add(this.dz_xcc);
            this.单桩承台.Controls.Add(this.dz_ycc);
            this.单桩承台.Location = new System.Drawing.Point(4, 22);
            this.单桩承台.Name = "单桩承台";
            this.单桩承台.Padding = new System.Windows.Forms.Padding(3);
            this.单桩承台.Size = new System.Drawing.Size(303, 404);
            this.单桩承台.TabIndex = 2;
            this.单桩承台.Text = "单桩承台";
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(106, 249);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(84, 16);
            this.checkBox1.TabIndex = 27;
            this.checkBox1.Text = "外大趴外点";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // dz_ypj
            // 
            this.dz_ypj.BackColor = System.Drawing.Color.White;
            this.dz_ypj.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dz_ypj.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.dz_ypj.Font = new System.Drawing.Font("Times New Roman", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dz_ypj.ForeColor = System.Drawing.Color.Magenta;
            this.dz_ypj.Location = new System.Drawing.Point(218, 326);
            this.dz_ypj.Name = "dz_ypj";
            this.dz_ypj.Size = new System.Drawing.Size(70, 17);
            this.dz_ypj.TabIndex = 26;
            this.dz_ypj.Text = " 32^200";
            this.dz_ypj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // dz_spj
            // 
            this.dz_spj.BackColor = System.Drawing.Color.White;
            this.dz_spj.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dz_spj.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.dz_spj.Font = new System.Drawing.Font("Times New Roman", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dz_spj.ForeColor = System.Drawing.Color.Magenta;
            this.dz_spj.Location = new System.Drawing.Point(218, 281);
            this.dz_spj.Name = "dz_spj";
            this.dz_spj.Size = new System.Drawing.Size(70, 17);
            this.dz_spj.TabIndex = 25;
            this.dz_spj.Text = "20^200";
            this.dz_spj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // dz_xpj
            // 
            this.dz_xpj.BackColor = System.Drawing.Color.White;
            this.dz_xpj.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dz_xpj.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.dz_xpj.Font = new System.Drawing.Font("Times New Roman", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dz_xpj.ForeColor = System.Drawing.Color.Magenta;
            this.dz_xpj.Location = new System.Drawing.Point(218, 230);
            this.dz_xpj.Name = "dz_xpj";
            this.dz_xpj.Size = new System.Drawing.Size(70, 17);
            this.dz_xpj.TabIndex = 24;
            this.dz_xpj.Text = "20^200";
            this.dz_xpj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // dz_ztcc
            // 
            this.dz_ztcc.BackColor = System.Drawing.Color.White;
            this.dz_ztcc.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dz_ztcc.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dz_ztcc.ForeColor = System.Drawing.Color.Magenta;
            this.dz_ztcc.Location = new System.Drawing.Point(41, 328);
            this.dz_ztcc.Name = "dz_ztcc";
            this.dz_ztcc.Size = new System.Drawing.Size(35, 19);
            this.dz_ztcc.TabIndex = 23;
            this.dz_ztcc.Text = "400";
            this.dz_ztcc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // dz_gcc
            // 
            this.dz_gcc.BackColor = System.Drawing.Color.White;
            this.dz_gcc.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dz_gcc.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dz_gcc.ForeColor = System.Drawing.Color.Magenta;
            this.dz_gcc.Location = new System.Drawing.Point(25, 270);
            this.dz_gcc.Name = "dz_gcc";
            this.dz_gcc.Size = new System.Drawing.Size(40, 19);
            this.dz_gcc.TabIndex = 22;
            this.dz_gcc.Text = "1100";
            this.dz_gcc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // dz_xcc
            // 
            this.dz_xcc.BackColor = System.Drawing.Color.White;
            this.dz_xcc.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dz_xcc.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dz_xcc.ForeColor = System.Drawing.Color.Magenta;
            this.dz_xcc.Location = new System.Drawing.Point(124, 162);
            this.dz_xcc.Name = "dz_xcc";
            this.dz_xcc.Size = new System.Drawing.Size(40, 19);
            this.dz_xcc.TabIndex = 21;
            this.dz_xcc.Text = "2300";
            this.dz_xcc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // dz_ycc
            // 
            this.dz_ycc.BackColor = System.Drawing.Color.White;
            this.dz_ycc.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dz_ycc.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dz_ycc.ForeColor = System.Drawing.Color.Magenta;
            this.dz_ycc.Location = new System.Drawing.Point(25, 72);
            this.dz_ycc.Name = "dz_ycc";
            this.dz_ycc.Size = new System.Drawing.Size(40, 19);
            this.dz_ycc.TabIndex = 20;
            this.dz_ycc.Text = "2300";
            this.dz_ycc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // 桩芯
            // 
            this.桩芯.BackgroundImage =  ((System.Drawing.Image)(resources.GetObject("桩芯.BackgroundImage")));
            this.桩芯.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.桩芯.Controls.Add(this.zx_la);
            this.桩芯.Controls.Add(this.zx_pj);
            this.桩芯.Controls.Add(this.zx_hc);
            this.桩芯.Controls.Add(this.zx_guj);
            this.桩芯.Controls.Add(this.zx_nj);
            this.桩芯.Controls.Add(this.zx_cd);
            this.桩芯.Location = new System.Drawing.Point(4, 22);
            this.桩芯.Name = "桩芯";
            this.桩芯.Padding = new System.Windows.Forms.Padding(3);
            this.桩芯.Size = new System.Drawing.Size(303, 404);
            this.桩芯.TabIndex = 4;
            this.桩芯.Text = "桩芯";
            this.桩芯.UseVisualStyleBackColor = true;
            // 
            // zx_la
            // 
            this.zx_la.FormattingEnabled = true;
            this.zx_la.Items.AddRange(new object[] {
            "钢筋桩",
            "钢管桩"});
            this.zx_la.Location = new System.Drawing.Point(158, 46);
            this.zx_la.Name = "zx_la";
            this.zx_la.Size = new System.Drawing.Size(50, 20);
            this.zx_la.TabIndex = 11;
            this.zx_la.Text = "钢筋桩";
            // 
            // zx_pj
            // 
            this.zx_pj.BackColor = System.Drawing.Color.White;
            this.zx_pj.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.zx_pj.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.zx_pj.Font = new System.Drawing.Font("Times New Roman", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.zx_pj.ForeColor = System.Drawing.Color.Magenta;
            this.zx_pj.Location = new System.Drawing.Point(9, 46);
            this.zx_pj.Name = "zx_pj";
            this.zx_pj.Size = new System.Drawing.Size(60, 17);
            this.zx_pj.TabIndex = 10;
            this.zx_pj.Text = "8@100";
            this.zx_pj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // zx_hc
            // 
            this.zx_hc.BackColor = System.Drawing.Color.White;
            this.zx_hc.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.zx_hc.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.zx_hc.Font = new System.Drawing.Font("Times New Roman", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.zx_hc.ForeColor = System.Drawing.Color.Magenta;
            this.zx_hc.Location = new System.Drawing.Point(9, 69);
            this.zx_hc.Name = "zx_hc";
            this.zx_hc.Size = new System.Drawing.Size(60, 17);
            this.zx_hc.TabIndex = 9;
            this.zx_hc.Text = "8@100/200";
            this.zx_hc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // zx_guj
            // 
            this.zx_guj.BackColor = System.Drawing.Color.White;
            this.zx_guj.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.zx_guj.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.zx_guj.Font = new System.Drawing.Font("Times New Roman", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.zx_guj.ForeColor = System.Drawing.Color.Magenta;
            this.zx_guj.Location = new System.Drawing.Point(9, 93);
            this.zx_guj.Name = "zx_guj";
            this.zx_guj.Size = new System.Drawing.Size(60, 17);
            this.zx_guj.TabIndex = 8;
            this.zx_guj.Text = "20@50";
            this.zx_guj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // zx_nj
            // 
            this.zx_nj.BackColor = System.Drawing.Color.White;
            this.zx_nj.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.zx_nj.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.zx_nj.ForeColor = System.Drawing.Color.Magenta;
            this.zx_nj.Location = new System.Drawing.Point(138, 363);
            this.zx_nj.Name = "zx_nj";
            this.zx_nj.Size = new System.Drawing.Size(35, 19);
            this.zx_nj.TabIndex = 3;
            this.zx_nj.Text = "1150";
            this.zx_nj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // zx_cd
            // 
            this.zx_cd.BackColor = System.Drawing.Color.White;
            this.zx_cd.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.zx_cd.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.zx_cd.ForeColor = System.Drawing.Color.Magenta;
            this.zx_cd.Location = new System.Drawing.Point(243, 174);
            this.zx_cd.Name = "zx_cd";
            this.zx_cd.Size = new System.Drawing.Size(50, 19);
            this.zx_cd.TabIndex = 1;
            this.zx_cd.Text = "8600";
            this.zx_cd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_sl
            // 
            this.textBox_sl.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox_sl.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textBox_sl.Location = new System.Drawing.Point(148, 454);
            this.textBox_sl.Name = "textBox_sl";
            this.textBox_sl.Size = new System.Drawing.Size(30, 23);
            this.textBox_sl.TabIndex = 9;
            this.textBox_sl.Text = "1";
            this.textBox_sl.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(117, 459);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 11;
            this.label2.Text = "数量";
            // 
            // textBox_mc
            // 
            this.textBox_mc.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox_mc.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textBox_mc.Location = new System.Drawing.Point(52, 454);
            this.textBox_mc.Name = "textBox_mc";
            this.textBox_mc.Size = new System.Drawing.Size(60, 23);
            this.textBox_mc.TabIndex = 8;
            this.textBox_mc.Text = "Z1";
            this.textBox_mc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 459);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 10;
            this.label1.Text = "标记";
            // 
            // 生成料表
            // 
            this.生成料表.Location = new System.Drawing.Point(268, 450);
            this.生成料表.Name = "生成料表";
            this.生成料表.Size = new System.Drawing.Size(70, 30);
            this.生成料表.TabIndex = 12;
            this.生成料表.Text = "生成料表";
            this.生成料表.UseVisualStyleBackColor = true;
            this.生成料表.Click += new System.EventHandler(this.生成料表_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(184, 459);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 13;
            this.label3.Text = "保护层";
            // 
            // textBox_bhc
            // 
            this.textBox_bhc.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox_bhc.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textBox_bhc.Location = new System.Drawing.Point(228, 454);
            this.textBox_bhc.Name = "textBox_bhc";
            this.textBox_bhc.Size = new System.Drawing.Size(30, 23);
            this.textBox_bhc.TabIndex = 14;
            this.textBox_bhc.Text = "50";
            this.textBox_bhc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // CushionCapForm
            //  
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 492);
            this.Controls.Add(this.textBox_bhc);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.生成料表);
            this.Controls.Add(this.textBox_sl);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox_mc);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tabControl1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CushionCapForm";
            this.Text = "承台料表";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CushionCapForm_FormClosing);
            this.Load += new System.EventHandler(this.CushionCapForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.矩形承台.ResumeLayout(false);
            this.矩形承台.PerformLayout();
            this.三桩承台.ResumeLayout(false);
            this.三桩承台.PerformLayout();
            this.二桩承台.ResumeLayout(false);
            this.二桩承台.PerformLayout();
            this.单桩承台.ResumeLayout(false);
            this.单桩承台.PerformLayout();
            this.桩芯.ResumeLayout(false);
            this.桩芯.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Its SelectedTab.Name drives both dispatch in 生成料表_Click and the cover box's visibility.
        /// </summary>
        private TabControl tabControl1;
        /// <summary>
        /// The Name of each tab page must equal the literal tested in 生成料表_Click.
        /// </summary>
        private TabPage 矩形承台;
        private TabPage 三桩承台;
        private TabPage 单桩承台;
        private TextBox textBox1;
        /// <summary>
        /// Quantity parsed into sl on each generate run.
        /// </summary>
        private TextBox textBox_sl;
        private Label label2;
        private TextBox textBox_mc;
        private Label label1;
        private Button 生成料表;
        private TextBox jx_ypj;
        private TextBox jx_xpj;
        private Label label3;
        /// <summary>
        /// Cover parsed into bhc on each generate run, whichever tab is selected.
        /// </summary>
        private TextBox textBox_bhc;
        private TextBox jx_wg;
        private TextBox jx_xcc;
        private TextBox jx_ycc;
        private TextBox sz_pj1;
        private TextBox sz_wg;
        private TextBox sz_y1cc;
        private TextBox sz_acc;
        private TextBox sz_ycc;
        private TextBox sz_xcc;
        private TextBox sz_pj4;
        private TextBox sz_pj3;
        private TextBox sz_pj2;
        private TextBox dz_ztcc;
        private TextBox dz_gcc;
        private TextBox dz_xcc;
        private TextBox dz_ycc;
        private CheckBox checkBox1;
        private TextBox dz_ypj;
        private TextBox dz_spj;
        private TextBox dz_xpj;
        /// <summary>
        /// Each item ends in 折弯; the text before that word gives the fold threshold.
        /// </summary>
        private ComboBox jx_jd;
        private Button 拾取矩形承台数据;
        private TextBox jx_bjqd;
        private TabPage 二桩承台;
        private TextBox ez_gd;
        private TextBox ez_cd;
        private TextBox ez_kd;
        private CheckBox checkBox_fhg;
        private CheckBox checkBox_dxg;
        /// <summary>
        /// Holds either a ring spacing count or two counts separated by '/', with "16.5/8" as the
        /// default.
        /// </summary>
        private TextBox ez_ngtgs;
        private Label label14;
        private TextBox ez_yjwz;
        private TextBox ez_swz;
        private Label label13;
        private Label label12;
        private TextBox ez_gkj;
        private TextBox ez_kkj;
        private TextBox ez_ckj;
        private Label label11;
        private Label label10;
        private Label label9;
        private TextBox ez_lg;
        private Label label8;
        /// <summary>
        /// jiaoyan strips the 钢管桩 and 圆桩 words from this box's own text.
        /// </summary>
        private TextBox ez_guj;
        private Label label7;
        private TextBox ez_dj;
        private Label label6;
        private TextBox ez_yj;
        private Label label5;
        private TextBox ez_mj;
        private Label label4;
        private Button 拾取二桩承台数据;
        private Label label15;
        private TextBox ez_xwz;
        private TabPage 桩芯;
        private TextBox zx_pj;
        private TextBox zx_hc;
        private TextBox zx_guj;
        private TextBox zx_nj;
        private TextBox zx_cd;
        /// <summary>
        /// Its text goes through Common.TextToInt for the anchorage value in zhuangxin.
        /// </summary>
        private ComboBox zx_la;
        private Label label16;
        private TextBox ez_lgkj;
    }
}
