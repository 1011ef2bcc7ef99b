/*
 * Runs a tabbed tool window in which most buttons start one interactive drawing command. Such a
 * handler calls Apption.Connect1 and returns if it reports false, tints the form lime, and gets
 * entities through mySelectionSets or points through Utility.GetPoint. It then reads, edits,
 * deletes or adds text, lines, circles and polylines through Document and Layers, and resets the
 * colour at the end. Control values are read from Setup.ini on load and saved there on closing.
 * The numbering commands write their next start number back into textBox_qsh, so the next click
 * continues the sequence. The fields c_Text, c_PLine, c_Line and c_Arc are scratch handles that
 * handlers overwrite freely; list results open in a wenbenkuangForm, and grouped counts are built
 * in DataTables sorted through DefaultView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using CADTool;
using System.Threading;
using ToCAD;

namespace CADTool
{
    /// <summary>
    /// The hover handler matches buttons by their Name string, so renaming a button in
    /// InitializeComponent also means changing the matching string in 鼠标进入_MouseMove.
    /// </summary>
    public class SyntheticalForm : Form
    {
        /// <summary>
        /// Scratch handle for text entities, reassigned for each item handled. 删除重叠文字_Click reads
        /// its Height after its loop, so that value comes from the last text it read.
        /// </summary>
        private Entity c_Text;
        /// <summary>
        /// Scratch handle for polylines, reused by PickTool, 梁支座布筋-style drawing, the result frame
        /// in 数量统计_Click and the segment labels in 标注钢筋尺寸_Click.
        /// </summary>
        private Entity c_PLine;
        /// <summary>
        /// Scratch handle for lines, used by PickTableData, PickTool and 标注钢筋尺寸_Click.
        /// </summary>
        private Entity c_Line;
        /// <summary>
        /// Scratch handle for arcs, used only by PickTool's mode 4.
        /// </summary>
        private Entity c_Arc;
        /// <summary>
        /// Stays null unless something assigns it, which is why Dispose checks it before disposing.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.Button 替换钢筋符号;
        /// <summary>
        /// Holds a find=replacement pair. 替换钢筋符号_Click splits it on '=' and uses only the first two
        /// parts.
        /// </summary>
        private System.Windows.Forms.TextBox textBox_gjfh;
        private System.Windows.Forms.GroupBox groupBox5;
        /// <summary>
        /// Turns on a second label per measured bar and a grouped summary in 计算钢筋数量_Click. This
        /// needs more than five characters and a match for the pattern tested there.
        /// </summary>
        private System.Windows.Forms.TextBox textBox_fbj;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Button 拾取钢筋数据;
        private System.Windows.Forms.Button 计算钢筋数量;
        private System.Windows.Forms.Button 标注钢筋尺寸;
        private System.Windows.Forms.Label label16;
        /// <summary>
        /// Bar expression that 计算钢筋数量_Click checks with a regular expression before connecting.
        /// Common.ParseBarCount turns it into the divisor of the count.
        /// </summary>
        private System.Windows.Forms.TextBox textBox_pj;
        private System.Windows.Forms.Label label17;
        /// <summary>
        /// Read with Common.TextToInt and subtracted twice, once for each end, from every measured
        /// length before dividing.
        /// </summary>
        private System.Windows.Forms.TextBox textBox_qbj;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label8;
        /// <summary>
        /// Text height for the numbering commands. 梁编号_Click and 逐个编号_Click read it with int.Parse,
        /// which throws on non-integer text; 柱编号_Click reads it through Common.TextToInt.
        /// </summary>
        private System.Windows.Forms.TextBox textBox_zg;
        private System.Windows.Forms.Label label11;
        /// <summary>
        /// Start number for the numbering commands. Each one writes the next unused number back
        /// here, so repeated clicks continue one sequence.
        /// </summary>
        private System.Windows.Forms.TextBox textBox_qsh;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label14;
        /// <summary>
        /// Rotation in degrees for 逐个编号_Click. It is read with float.Parse and converted to
        /// radians.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBox_jd;
        /// <summary>
        /// Prefix placed before each number by 逐个编号_Click; textBox_hz supplies the suffix.
        /// </summary>
        private System.Windows.Forms.TextBox textBox_qz;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        /// <summary>
        /// Receives how many numbers 逐个编号_Click placed in its last run.
        /// </summary>
        private System.Windows.Forms.TextBox textBox_bcjs;
        private System.Windows.Forms.Label label10;
        /// <summary>
        /// Step between consecutive numbers in 逐个编号_Click, read through Common.IsNumeric.
        /// </summary>
        private System.Windows.Forms.TextBox textBox_dzl;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox textBox_hz;
        private System.Windows.Forms.Button 逐个编号;
        private System.Windows.Forms.Button 柱编号;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label15;
        /// <summary>
        /// 梁编号_Click compares its text with fixed strings twice: to route each text into one of two
        /// tables, and to pick which tables get numbered.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBox_bhsx;
        /// <summary>
        /// Its text gives the substring that a text's first token must contain in 梁编号_Click and
        /// 柱编号_Click. Some item values are first swapped for fixed codes.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBox_xdzf;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Button 梁编号;
        private System.Windows.Forms.TabPage tabPage2;
        /// <summary>
        /// When checked, 拉勾马凳_Click also draws a radius-10 circle at every counted position,
        /// besides the total label.
        /// </summary>
        internal System.Windows.Forms.CheckBox checkBox4;
        internal System.Windows.Forms.Button 拉勾马凳;
        /// <summary>
        /// At least one of CheckBox1 to CheckBox3 must be checked, or 拉勾马凳_Click stops with a
        /// message before connecting.
        /// </summary>
        internal System.Windows.Forms.CheckBox CheckBox3;
        internal System.Windows.Forms.CheckBox CheckBox2;
        internal System.Windows.Forms.CheckBox CheckBox1;
        /// <summary>
        /// TextBox_d1 to TextBox_d5 fill, in that order, the five placeholders of the description
        /// string used when CheckBox3 decides.
        /// </summary>
        internal System.Windows.Forms.TextBox TextBox_d3;
        internal System.Windows.Forms.TextBox TextBox_d2;
        internal System.Windows.Forms.TextBox TextBox_d5;
        internal System.Windows.Forms.TextBox TextBox_d4;
        internal System.Windows.Forms.TextBox TextBox_d1;
        /// <summary>
        /// TextBox_m1 to TextBox_m4 fill, in that order, the four placeholders of the description
        /// string used when CheckBox2 decides.
        /// </summary>
        internal System.Windows.Forms.TextBox TextBox_m4;
        internal System.Windows.Forms.TextBox TextBox_m3;
        internal System.Windows.Forms.TextBox TextBox_m2;
        internal System.Windows.Forms.TextBox TextBox_m1;
        /// <summary>
        /// Becomes the third field of the row added to Common.arrL when CheckBox1 decides.
        /// </summary>
        internal System.Windows.Forms.TextBox TextBox_lgcd;
        /// <summary>
        /// First field of every row that 拉勾马凳_Click adds to Common.arrL.
        /// </summary>
        internal System.Windows.Forms.TextBox TextBox1;
        internal System.Windows.Forms.PictureBox PictureBox1;
        internal System.Windows.Forms.Label Label7;
        /// <summary>
        /// Sets H in 拉勾马凳_Click, the allowance taken off the picked height; the rules are the same
        /// as for ComboBox3 but based on g.jj2.
        /// </summary>
        internal System.Windows.Forms.ComboBox ComboBox4;
        internal System.Windows.Forms.Label Label6;
        /// <summary>
        /// Read with Common.TextToNum, falling back to 0, and subtracted from 0.51 to give the
        /// offset added to each count before rounding.
        /// </summary>
        internal System.Windows.Forms.ComboBox ComboBox5;
        /// <summary>
        /// Sets Q in 拉勾马凳_Click, the allowance taken off the picked width.
        /// </summary>
        internal System.Windows.Forms.ComboBox ComboBox3;
        /// <summary>
        /// Picks the straight grid count when its text is 正选马凳; any other text takes the
        /// half-spacing branch.
        /// </summary>
        internal System.Windows.Forms.ComboBox ComboBox2;
        internal System.Windows.Forms.Label Label4;
        internal System.Windows.Forms.Label Label3;
        internal System.Windows.Forms.Label Label2;
        /// <summary>
        /// Parsed into a GangJinS by 拉勾马凳_Click, which supplies the spacings and two more fields of
        /// the list row.
        /// </summary>
        internal System.Windows.Forms.ComboBox ComboBox1;
        internal System.Windows.Forms.Label label5;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox groupBox4;
        /// <summary>
        /// Status label. zhixing hides it, and 不伸入支座_Click writes its replacement count into it.
        /// </summary>
        private System.Windows.Forms.Label label_hbts;
        /// <summary>
        /// Progress for the merge commands. gangjinbiaozhuhebing sets Maximum to the number of
        /// first-pattern texts, and zhixing resets it to 0 afterwards.
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar2;
        private System.Windows.Forms.Button 两行合并;
        private System.Windows.Forms.Button 前后合并;
        private System.Windows.Forms.Button 根数和规格合并;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Button 数量统计;
        private System.Windows.Forms.Button 删除重叠文字;
        private System.Windows.Forms.Button 梁标注分层;
        private System.Windows.Forms.Button 柱筋根数核对;
        private System.Windows.Forms.Button 梁支座布筋;
        private System.Windows.Forms.Button 拾取表数据;
        /// <summary>
        /// Hint line outside the tab control. The hover handler and the merge progress both write
        /// to it, and the hover handler re-centres it.
        /// </summary>
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button 拾取数据综合;
        private System.Windows.Forms.Button 拾取长度数据;
        private System.Windows.Forms.Button 标注跨数三分线;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox textBox_mc;
        /// <summary>
        /// Filter for 数量统计_Click: only texts whose first token contains this text are counted, or
        /// all texts when it is empty.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBox_tjzf;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Button 不伸入支座;
        /// <summary>
        /// Chooses between the two second-field texts of the list row when CheckBox1 decides.
        /// </summary>
        internal System.Windows.Forms.CheckBox checkBox_fx;

        /// <summary>
        /// components is cleared before InitializeComponent builds every control and wires the Load
        /// and FormClosing handlers.
        /// </summary>
        public SyntheticalForm()
        {
            components = null;
            InitializeComponent();
        }

        void SyntheticalForm_Load(object sender, EventArgs e)
        {
            MaximizeBox = false;
            MinimizeBox = false;
            Text = "CAD编辑工具_v1.15 ";
            // The icon is optional; without the file next to the executable, the default form icon
            // stays.
            if (System.IO.File.Exists(Application.StartupPath + "\\shortcuticon.ico"))
                this.Icon = new Icon(Application.StartupPath + "\\shortcuticon.ico");
            // Centres the window horizontally on the primary monitor and pins it to the top edge.
            // TopMost then keeps it above non-topmost windows while the user picks in the drawing.
            Location = new Point((SystemInformation.PrimaryMonitorSize.Width - this.Width) / 2, 0);
            TopMost = true;
            // Reads Setup.ini from the startup folder, the same path that
            // SyntheticalForm_FormClosing passes to Common.SaveSetup, so the two calls pair up.
            Common.ReadSetup(Controls, Application.StartupPath + "\\Setup.ini");
            // Runs once per load. Calling it again would subscribe each button's hover handlers a
            // second time.
            ControlSetEvent(Controls);
            Common.VoicePlayback();
        }

        /// <summary>
        /// Walks the control tree depth first and recurses only into TabControl, TabPage and
        /// GroupBox. A Button inside any other container type gets no hover hint.
        /// </summary>
        void ControlSetEvent(System.Windows.Forms.Control.ControlCollection Controls)
        {
            foreach (Control c in Controls)
            {
                if (c is TabControl || c is GroupBox || c is TabPage)
                    this.ControlSetEvent(c.Controls);
                else
                {
                    if (c is Button)
                    {
                        c.MouseMove += 鼠标进入_MouseMove;
                        c.MouseLeave += 鼠标离开_MouseLeave;
                    }
                }
            }
        }

        void SyntheticalForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Common.SaveSetup(Controls, Application.StartupPath + "\\Setup.ini");
        }
        /// <summary>
        /// Picks the hint by the sender's Name. A button that is not listed leaves label1 as it
        /// was, which after a MouseLeave is empty.
        /// </summary>
        void 鼠标进入_MouseMove(object sender, MouseEventArgs e)
        {
            Button btn = (Button)sender;
            String name = btn.Name;
            if (name == "计算钢筋数量") label1.Text = "按住【Shift】键复制多个";
            else if (name == "标注钢筋尺寸") label1.Text = "按住【Shift】键复制多个";
            else if (name == "拾取钢筋数据") label1.Text = "拾取对象并插入到波打线上方";
            else if (name == "替换钢筋符号") label1.Text = "拾取文字对象，钢筋符号替换";
            else if (name == "计算数量") label1.Text = "框选表达式相同的，再次统计";
            else if (name == "梁标注分层") label1.Text = "按提示挑选梁编号上下参照线，文字分层";
            else if (name == "删除重叠文字") label1.Text = "删除时，请仔细查看不要误删";
            else if (name == "梁编号") label1.Text = "TCAD梁配筋编号";
            else if (name == "柱编号") label1.Text = "CAD梁配筋编号";
            else if (name == "逐个编号") label1.Text = "手工逐个指定配筋编号";
            else if (name == "柱筋根数核对") label1.Text = "NXY返料生成柱断面后使用";
            // Centres the hint by assuming 26 characters fill the line at 13 pixels each; integer
            // division makes the step coarse. For an 11-character hint, (26 - 11) / 2 = 7 and x =
            // 35 + 91 = 126. A hint longer than 26 characters moves left of 35.
            label1.Location = new System.Drawing.Point(35 + (26 - label1.Text.Length) / 2 * 13, 264);
        }
        void 鼠标离开_MouseLeave(object sender, EventArgs e)
        {
            label1.Text = "";
        }

        /// <summary>
        /// Builds a DXF-style filter. Group code 0 carries the comma-separated entity type list,
        /// and group code 8 carries the layer name only when layer is non-empty. The two arrays are
        /// sized to match because SelectOnScreen takes them as parallel type and value lists.
        /// </summary>
        static SelectionSet mySelectionSets(string entity, string layer)//选择对象
        {
            var ss = new SelectionSet();
            int count = 1; if (layer != "") count = 2;
            short[] ssType = new short[count];
            object[] ssValue = new object[count];
            ssType[0] = 0;
            ssValue[0] = entity;
            if (layer != "") { ssType[1] = 8; ssValue[1] = layer; }
            ss.SelectOnScreen(ssType, ssValue);
            return ss;
        }

        /// <summary>
        /// Repeats up to 100 selection rounds, and an empty selection ends the command. Each round
        /// compares the count parsed from the selected texts with the number of selected polylines
        /// of a fitting area.
        /// </summary>
        void 柱筋根数核对_Click(object sender, EventArgs e)
        {
            if (!Apption.Connect1(true, true)) return;
            this.BackColor = System.Drawing.Color.Lime;
            for (int i = 0; i < 100; i++)
            {
                SelectionSet ss = mySelectionSets("text,mtext,lwpolyline,INSERT", "");
                if (ss.Count == 0) return;
                String str = "";
                int count = 0;
                for (int j = 0; j < ss.Count; j++)
                {
                    if (ss[j].ObjectName == "AcDbText")
                    {
                        c_Text = ss[j];
                        String txt = c_Text.TextString.Trim();
                        // Texts are joined without separators after Common.ReplaceGJFH, and the
                        // whole string is parsed once by Common.SumCountValues.
                        str += Common.ReplaceGJFH(txt);
                    }
                    else if (ss[j].ObjectName == "AcDbPolyline")
                    {
                        Entity obj = ss[j];
                        // Only polylines with an area strictly between 500 and 3000 square drawing
                        // units are counted.
                        if (obj.Area < 3000 && obj.Area > 500)
                        {
                            count++;
                        }
                    }
                }
                try
                {
                    int count1 = Common.SumCountValues(str);
                    // The mismatch text is passed as the prompt of Utility.GetInteger and the
                    // return value is discarded. Any exception from parsing or prompting is
                    // swallowed, and the next round starts.
                    if (count != count1) Utility.GetInteger("提取钢筋根数为" + count1.ToString() + ",与统计到的" + count.ToString() + "不符");
                }
                catch { }
            }
            this.BackColor = System.Drawing.SystemColors.Control;
        }
        /// <summary>
        /// Shows the picked table in a wenbenkuangForm as comma-separated lines, one per row.
        /// </summary>
        void 拾取表数据_Click(object sender, EventArgs e)
        {
            if (!Apption.Connect1(true, true)) return;
            this.BackColor = System.Drawing.Color.Lime;
            DataTable dt = PickTableData();
            this.BackColor = System.Drawing.SystemColors.Control;
            // PickTableData returns no columns when fewer than two vertical lines survive, and no
            // rows when fewer than two horizontal ones survive. Either case ends in this message
            // box.
            if (dt.Rows.Count < 1 || dt.Columns.Count < 1)
                System.Windows.Forms.MessageBox.Show("没有拾取到有效的数据!", "没有拾取到表！", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            else
            {
                String str = "";
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // A cell never filled holds DBNull, whose ToString is empty, so empty cells
                    // show as adjacent commas.
                    str += dt.Rows[i][0]?.ToString();
                    for (int j = 1; j < dt.Columns.Count; j++)
                    {
                        str += "," + dt.Rows[i][j]?.ToString();
                    }
                    str += "\r\n";
                }
                wenbenkuangForm f = new wenbenkuangForm(str);
                f.Show();
            }
        }
        /// <summary>
        /// Rebuilds a table from loose geometry. Vertical lines become column borders and
        /// horizontal lines row borders, and each single-line text goes into the cell whose borders
        /// enclose its insertion point. Returns an empty DataTable when nothing is selected.
        /// </summary>
        public DataTable PickTableData()
        {
            DataTable dt = new DataTable();
            // Other types pass the filter, but only AcDbText and AcDbLine entries are used below.
            SelectionSet ss = mySelectionSets("text,mtext,dimension,line,multileader,lwpolyline", "");
            int Count = ss.Count;
            if (Count > 0)
            {
                Common.VoicePlayback("请逐个拾取表格文字（Ctrl+a或tab对当前页所有文字对象）、标注，按回车结束!");
                // The first text's height is also the tolerance for merging close border lines.
                // With no text it stays 0 and no lines merge.
                double textSize = 0;//文字大小
                List<String[]> listText = new List<string[]>();
                for (int i = 0; i < Count; i++)
                {
                    if (ss[i].ObjectName == "AcDbText")
                    {
                        c_Text = ss[i];
                        String str = Common.ReplaceGJFH(c_Text.TextString);
                        // Full-width '＠' and lowercase 'φ' are normalised so that equal notations
                        // fill cells the same way.
                        str = str.Replace("＠", "@"); str = str.Replace("φ", "Φ");
                        double[] dPt = c_Text.InsertionPoint;
                        // Coordinates are kept as two-decimal strings and parsed back when the
                        // text is placed.
                        String[] txt = { str, dPt[0].ToString("F2"), dPt[1].ToString("F2") };
                        listText.Add(txt);
                        if (textSize == 0) textSize = c_Text.Height;//拾取第一个批注文字的大小
                    }
                }
                List<int> X = new List<int>();
                List<int> Y = new List<int>();
                for (int i = 0; i < Count; i++)
                {
                    if (ss[i].ObjectName == "AcDbLine")
                    {
                        c_Line = ss[i];
                        // A line counts as vertical when its x extent is smaller than its y
                        // extent. Equal extents, including a zero-length line, go to the
                        // horizontal list. Only the start point is kept, truncated to int.
                        if (Math.Abs(c_Line.StartPoint[0] - c_Line.EndPoint[0]) < Math.Abs(c_Line.StartPoint[1] - c_Line.EndPoint[1]))
                        {
                            X.Add((int)c_Line.StartPoint[0]);
                        }
                        else
                        {
                            Y.Add((int)c_Line.StartPoint[1]);
                        }
                    }
                }
                X.Sort();
                // Walking back from the second-last entry, a border closer than textSize to the
                // next one is removed, so the larger coordinate of each close pair survives. With
                // X = 0, 3, 100 and textSize 5, 100 - 3 keeps 3, then 3 - 0 < 5 removes 0, leaving
                // 3 and 100.
                for (int i = X.Count - 2; i >= 0; i--)
                {
                    if (X[i + 1] - X[i] < textSize) { X.RemoveAt(i); }
                }
                Y.Sort();
                for (int i = Y.Count - 2; i >= 0; i--)
                {
                    if (Y[i + 1] - Y[i] < textSize) { Y.RemoveAt(i); }
                }
                // Rows run top to bottom, so Y is put into descending order. Row j then lies
                // between Y[j] above and Y[j + 1] below.
                Y.Reverse();

                // n borders bound n - 1 cells, hence the minus one for both columns and rows.
                for (int i = 0; i < X.Count - 1; i++)
                {
                    dt.Columns.Add("X" + i.ToString());
                }
                for (int i = 0; i < Y.Count - 1; i++)
                {
                    DataRow dr = dt.NewRow();
                    dt.Rows.Add(dr);
                }

                for (int i = 0; i < listText.Count; i++)
                {
                    String txt = listText[i][0];
                    double x = double.Parse(listText[i][1]);
                    double y = double.Parse(listText[i][2]);
                    // Searches rows from the bottom up and takes the first row whose upper border
                    // lies above the text. With Y = 300, 200, 100 and y = 250, j = 1 fails (250 <
                    // 200 is false) and j = 0 succeeds, so the text lands in row 0. Text below the
                    // lowest border still lands in the bottom row; text above Y[0] is dropped.
                    for (int j = Y.Count - 2; j >= 0; j--)
                    {
                        if (y < Y[j])
                        {
                            // Columns are searched left to right, and the first border to the
                            // right of the text closes its cell k - 1. Text left of X[0] goes to
                            // column 0; text right of the last border is dropped.
                            for (int k = 1; k < X.Count; k++)
                            {
                                if (x < X[k])
                                {
                                    // A further text is appended after '_' only when the cell
                                    // already holds more than one character. Shorter content is
                                    // overwritten.
                                    if (dt.Rows[j][k - 1].ToString().Length > 1) dt.Rows[j][k - 1] = dt.Rows[j][k - 1]?.ToString() + "_" + txt;
                                    else dt.Rows[j][k - 1] = txt;
                                    break;
                                }
                            }
                            // Stops after the first matching row, so each text is placed at most
                            // once.
                            break;
                        }
                    }
                }
            }
            return dt;
        }
        /// <summary>
        /// 30 becomes the width of the mode 3 path polyline and 250 the height of every text
        /// PickTool adds.
        /// </summary>
        void 拾取数据综合_Click(object sender, EventArgs e)
        {
            if (!Apption.Connect1(true, true)) return;
            this.BackColor = System.Drawing.Color.Lime;
            List<String> list = PickTool(30, 250);
            this.BackColor = System.Drawing.SystemColors.Control;
            if (list.Count > 0)
            {
                wenbenkuangForm f = new wenbenkuangForm(string.Join("\r\n", list));
                f.Show();
            }
        }
        /// <summary>
        /// Asks for a mode number and runs one of six collectors, each returning its values as
        /// strings in pick order. Any exception outside the inner try blocks is shown in a message
        /// box and ends collection, but the partial list is still returned.
        /// </summary>
        public List<String> PickTool(double hxxk, double bzzg)
        {
            List<String> list = new List<String>();
            try
            {
                double[] ptSt = new double[3], ptEd = new double[3], ptAdd = new double[3];
                double dX, dY, length;
                String[] bhsx = { "计算钢筋根数", "直线计算长度", "折线计算长度", "配筋修改尺寸", "插入其他标注", "插入相应长度文字", "拾取的面积" };

                // Defaults to mode 1 when the prompt throws. A number outside 1 to 6 matches no
                // branch and returns an empty list.
                int its1 = 1;
                try { its1 = Utility.GetInteger("1." + bhsx[1] + "\r\n2." + bhsx[2] + "\r\n3." + bhsx[3] + "\r\n4." + bhsx[4] + "\r\n5." + bhsx[5] + "\r\n6." + bhsx[6] + "\r\n" + bhsx[0]); }
                catch { }
                // Layer 9 is created and coloured here but not made active.
                Layer layer = Layers.Add("9");
                layer.Color = 3;
                // Mode 1 only collects the trimmed text content of the selection.
                if (its1 == 1)
                {
                    SelectionSet ss = mySelectionSets("text,mtext,dimension,multileader", "");
                    if (ss.Count > 0) Common.VoicePlayback("请框选直线计算长度图元");
                    for (int i = 0; i < ss.Count; i++)
                    {
                        c_Text = ss[i];
                        list.Add(c_Text.TextString.Trim());
                    }
                }
                else if (its1 == 2)
                {
                    // Mode 2 measures up to 100 separate point pairs, labels each with
                    // BiaoZhuChiCun and draws the segment. The first exception in a pass ends the
                    // loop.
                    int nSt = 0;
                    while (nSt < 100)
                    {
                        try
                        {
                            ptSt = Utility.GetPoint("请选择起始点");
                            ptEd = Utility.GetPoint(ptSt, "");
                            dX = Math.Abs(ptSt[0] - ptEd[0]);
                            dY = Math.Abs(ptSt[1] - ptEd[1]);
                            // Straight distance between the two picks, passed through Common.Round
                            // with 5 before it is labelled and stored.
                            length = Common.Round(Math.Sqrt(dX * dX + dY * dY), 5);
                            list.Add(length.ToString() + "");
                            BiaoZhuChiCun(length.ToString(), ptSt, ptEd, bzzg);
                            c_Line = Document.AddLine(ptSt, ptEd);
                        }
                        catch { break; }
                        nSt++;
                    }
                }
                else if (its1 == 3)
                {
                    // Mode 3 chains the picks: each end point becomes the next start, and ZhiJing
                    // collects the x, y pairs for one polyline through all picked points.
                    List<double> ZhiJing = new List<double>();
                    try
                    {
                        ptSt = Utility.GetPoint("请选择起始点");
                        ZhiJing.Add(ptSt[0]); ZhiJing.Add(ptSt[1]);
                        Common.VoicePlayback("点击鼠标取点，按Tab改为终点");
                        for (int i = 0; i < 100; i++)
                        {
                            ptEd = Utility.GetPoint(ptSt, "");
                            Common.VoicePlayback("点击鼠标取点，按Tab改为终点");
                            dX = Math.Abs(ptSt[0] - ptEd[0]);
                            dY = Math.Abs(ptSt[1] - ptEd[1]);
                            length = Common.Round(Math.Sqrt(dX * dX + dY * dY), 5);
                            list.Add(length.ToString() + "");
                            BiaoZhuChiCun(length.ToString(), ptSt, ptEd, bzzg);
                            ptSt = ptEd;
                            ZhiJing.Add(ptSt[0]); ZhiJing.Add(ptSt[1]);
                        }
                    }
                    catch { }
                    // More than three values means at least two points. The path is drawn once,
                    // after the picks end, with width hxxk.
                    if (ZhiJing.Count > 3)
                    {
                        double[] pt = new double[ZhiJing.Count]; ZhiJing.CopyTo(pt);
                        c_PLine = Document.AddLightWeightPolyline(pt);
                        c_PLine.ConstantWidth = hxxk;
                    }
                }
                else if (its1 == 4)
                {
                    // Mode 4 measures existing geometry: lines by Length, arcs by ArcLength with a
                    // separately picked label point, and polylines by Length labelled along the
                    // chord from the first to the last vertex.
                    SelectionSet ss = mySelectionSets("line,arc,lwpolyline", "");
                    Common.VoicePlayback("请逐个拾取对象，回车结束!");
                    for (int i = 0; i < ss.Count; i++)
                    {
                        if (ss[i].ObjectName == "AcDbLine")
                        {
                            c_Line = ss[i];
                            length = Common.Round(c_Line.Length, 5);
                            ptSt[0] = c_Line.StartPoint[0]; ptSt[1] = c_Line.StartPoint[1];
                            ptEd[0] = c_Line.EndPoint[0]; ptEd[1] = c_Line.EndPoint[1];
                            list.Add(length.ToString() + "");
                            BiaoZhuChiCun(length.ToString(), ptSt, ptEd, bzzg);
                        }
                        else if (ss[i].ObjectName == "AcDbArc")
                        {
                            c_Arc = ss[i];
                            length = Common.Round(c_Arc.ArcLength, 5);
                            ptSt[0] = c_Arc.StartPoint[0]; ptSt[1] = c_Arc.StartPoint[1];
                            ptEd[0] = c_Arc.EndPoint[0]; ptEd[1] = c_Arc.EndPoint[1];
                            list.Add(length.ToString() + "");
                            ptAdd = Utility.GetPoint("请取弧线标注插入点");
                            Document.AddText("13 " + length.ToString(), ptAdd, bzzg);
                        }
                        else if (ss[i].ObjectName == "AcDbPolyline")
                        {
                            c_PLine = ss[i];
                            ptSt[0] = c_PLine.get_Coordinate(0)[0]; ptSt[1] = c_PLine.get_Coordinate(0)[1];
                            // Coordinates holds two values per vertex, so Length / 2 - 1 is the
                            // last vertex index: four vertices give eight values and index 3.
                            ptEd[0] = c_PLine.get_Coordinate(c_PLine.Coordinates.Length / 2 - 1)[0]; ptEd[1] = c_PLine.get_Coordinate(c_PLine.Coordinates.Length / 2 - 1)[1];
                            length = Common.Round(c_PLine.Length, 5);
                            list.Add(length.ToString() + "");
                            BiaoZhuChiCun(length.ToString(), ptSt, ptEd, bzzg);
                        }
                    }
                }
                else if (its1 == 5)
                {
                    // Mode 5 reads values: a text's content, the last ';'-separated part of a
                    // multileader's text, or Measurement for any other selected entity.
                    SelectionSet ss = mySelectionSets("text,mtext,dimension", "");
                    Common.VoicePlayback("分别拾取：文字、标注、多重引线");
                    for (int i = 0; i < ss.Count; i++)
                    {
                        if (ss[i].ObjectName == "AcDbText")
                        {
                            c_Text = ss[i];
                            list.Add(c_Text.TextString.Trim());
                        }
                        else if (ss[i].ObjectName == "AcDbMLeader")
                        {
                            Entity obj = ss[i];
                            String[] s = obj.TextString.Split(';');
                            list.Add(s[s.Length - 1]);
                        }
                        else
                        {
                            Entity obj = ss[i];
                            list.Add(obj.Measurement().ToString());
                        }
                    }
                }
                else if (its1 == 6)//拾取到的多段线计算面积
                {
                    // Mode 6 labels each polyline's area divided by 1,000,000 and rounded to three
                    // places. An area of 2,500,000 gives 2.5, which is square metres when drawing
                    // units are millimetres.
                    SelectionSet ss = mySelectionSets("lwpolyline", "");
                    Common.VoicePlayback("拾取多段线，图元计算，突变则清空！");
                    for (int i = 0; i < ss.Count; i++)
                    {
                        c_PLine = ss[i];
                        String txt = (Math.Round(c_PLine.Area / 1000000, 3)).ToString() + "";
                        ptAdd = Utility.GetPoint("请取标注插入点");
                        c_Text = Document.AddText(txt + "(平方米)", ptAdd, bzzg);
                        list.Add(txt);
                    }
                    // Blocks the UI thread for two seconds before returning.
                    Thread.Sleep(2000);
                }
            }
            catch (Exception e) { System.Windows.Forms.MessageBox.Show(e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk); }

            return list;
        }
        /// <summary>
        /// Places txt centred over the segment from ptSt to ptEd. It starts at the midpoint, moves
        /// a quarter text height off the line and back along it by 0.3 text heights per character,
        /// then rotates the text about that point to the segment's angle. With "1500" and bzzg 250,
        /// the shifts are 62.5 and 300.
        /// </summary>
        void BiaoZhuChiCun(String txt, double[] ptSt, double[] ptEd, double bzzg)
        {
            double[] pt = new double[3];
            double r = Utility.AngleFromXAxis(ptSt, ptEd);
            int n = txt.ToString().Length;
            pt[0] = (ptSt[0] + ptEd[0]) / 2;
            pt[1] = (ptSt[1] + ptEd[1]) / 2;
            pt = CalTranslatedPoint(pt, r, bzzg * 0.25, n * bzzg * 0.3);
            c_Text = Document.AddText(txt + "", pt, bzzg);
            c_Text.Rotate(pt, r);
        }
        /// <summary>
        /// Returns a new point shifted by up_l across a direction of angle r and by left_l back
        /// along it; its third coordinate is 0. Angles of π or more are folded down by π, so both
        /// directions of one line give the same shift. With r = 0 the result is (x - left_l, y +
        /// up_l).
        /// </summary>
        double[] CalTranslatedPoint(double[] point1, double r, double up_l, double left_l)
        {
            double[] point2 = new double[3];
            // Only exact vertical angles take these two branches; an angle merely near π/2 goes
            // through the general formulas.
            if (r == Math.PI / 2)
            {
                point2[0] = point1[0] - up_l;
                point2[1] = point1[1] - left_l;
            }
            else if (r == Math.PI / 2 * 3)
            {
                point2[0] = point1[0] + up_l;
                point2[1] = point1[1] + left_l;
            }
            else
            {
                if (r >= Math.PI) r -= Math.PI;
                if (r < Math.PI / 2)
                {
                    point2[0] = point1[0] - up_l * Math.Sin(r) - left_l * Math.Cos(r);
                    point2[1] = point1[1] + up_l * Math.Cos(r) - left_l * Math.Sin(r);
                }
                else
                {
                    // Angles between π/2 and π work with the supplementary angle, which flips the
                    // sign of the x shift from up_l compared with the branch above.
                    r = Math.PI - r;
                    point2[0] = point1[0] + up_l * Math.Sin(r) - left_l * Math.Cos(r);
                    point2[1] = point1[1] + up_l * Math.Cos(r) + left_l * Math.Sin(r);
                }
            }
            return point2;
        }

        /// <summary>
        /// For each span, two picks along it give its length, and the larger of the x and y extents
        /// fixes its direction. Lines at the third points go on layer 20_1 with a numbered label,
        /// and lines at the quarter points on 20_2; each line runs 1000 either side of the span.
        /// Any exception ends the loop silently.
        /// </summary>
        void 标注跨数三分线_Click(object sender, EventArgs e)
        {
            if (!Apption.Connect1(true, true)) return;
            this.BackColor = System.Drawing.Color.Lime;

            int txt_size = 250;//标注大小
            //添加图层
            Layer layer = Layers.Add("20_1");
            layer.Color = 6;
            layer = Layers.Add("20_2");
            layer.Color = 4;

            double[] ptadd = new double[3];
            double[] ptSt = new double[3];
            double[] ptEd = new double[3];
            double[] ptt1 = new double[2];
            double[] ptt2 = new double[2];

            int i_xy = 0, i_ch = 0;
            try
            {
                for (int i = 1; i < 100; i++)
                {
                    ptt1 = Utility.GetPoint("请拾取跨数编号，示意图：-" + i.ToString() + "-");
                    ptt2 = Utility.GetPoint(ptt1, "");
                    // The extents are truncated to int, so i_ch / 3, i_ch / 2 and i_ch / 4 below
                    // are integer divisions.
                    int X = (int)Math.Abs(ptt1[0] - ptt2[0]); int Y = (int)Math.Abs(ptt1[1] - ptt2[1]);
                    // i_xy is 0 for a mostly horizontal span and 1 for a vertical one. It indexes
                    // the coordinate along the span, and 1 - i_xy the coordinate across it.
                    if (X < Y) { i_ch = Y; i_xy = 1; }
                    else { i_ch = X; i_xy = 0; }
                    // Offsets always go in the positive direction from the first pick, so the span
                    // is measured from its left or lower end. For a horizontal span from x = 0 to
                    // 9000, lines fall at 3000 and 6000 and quarter lines at 2250 and 6750.
                    ptEd[i_xy] = ptt1[i_xy] + i_ch / 3;
                    ptSt[i_xy] = ptEd[i_xy];
                    ptEd[1 - i_xy] = ptt1[1 - i_xy] - 1000;
                    ptSt[1 - i_xy] = ptt1[1 - i_xy] + 1000;
                    Document.ActiveLayer("20_1");
                    Document.AddLine(ptEd, ptSt);

                    ptEd[i_xy] = ptt1[i_xy] + i_ch / 3 * 2;
                    ptSt[i_xy] = ptEd[i_xy];
                    Document.AddLine(ptEd, ptSt);

                    // The label starts 1.05 text heights left of the span middle and 50 units off
                    // the first pick: 4500 - 262.5 = 4237.5 for the span above.
                    ptadd[i_xy] = ptt1[i_xy] + i_ch / 2 - txt_size * 1.5 * 0.7;
                    ptadd[1 - i_xy] = ptt1[1 - i_xy] + 50;
                    Entity ent = Document.AddText("<1一" + i.ToString() + ">", ptadd, txt_size);
                    // 1.571 × i_xy turns labels on vertical spans by about a quarter turn.
                    ent.Rotation = 1.571 * i_xy;

                    ptEd[i_xy] = ptt1[i_xy] + i_ch / 4;
                    ptSt[i_xy] = ptEd[i_xy];
                    Document.ActiveLayer("20_2");
                    Document.AddLine(ptEd, ptSt);

                    ptEd[i_xy] = ptt1[i_xy] + i_ch / 4 * 3;
                    ptSt[i_xy] = ptEd[i_xy];
                    Document.AddLine(ptEd, ptSt);
                }
            }
            catch { }
            this.BackColor = System.Drawing.SystemColors.Control;
        }
        /// <summary>
        /// Records up to 99 lengths, each the larger of a pick pair's x and y extents plus 2,
        /// passed through Common.Round with 10. They are shown joined with '+', and the window
        /// opens even when nothing was recorded.
        /// </summary>
        void 拾取长度数据_Click(object sender, EventArgs e)
        {
            if (!Apption.Connect1(true, true)) return;
            this.BackColor = System.Drawing.Color.Lime;

            double[] ptSt = new double[2];
            double[] ptEd = new double[2];
            List<int> list = new List<int>();
            try
            {
                for (int i = 1; i < 100; i++)
                {
                    ptSt = Utility.GetPoint("请拾取第" + i.ToString() + "根钢筋，用于记录钢筋长度");
                    ptEd = Utility.GetPoint(ptSt, "");
                    double X = Math.Abs(ptSt[0] - ptEd[0]); double Y = Math.Abs(ptSt[1] - ptEd[1]);
                    list.Add(Common.Round(Math.Max(X, Y) + 2, 10));
                }
            }
            catch { }
            this.BackColor = System.Drawing.SystemColors.Control;
            wenbenkuangForm f = new wenbenkuangForm(string.Join("+", list));
            f.Show();
        }
        /// <summary>
        /// Draws bars across a support. The scale value sets the cover at both ends, then each
        /// round asks for the top and bottom bar ranges, reads diameter and count from a picked
        /// text, and draws each bar as a three-vertex polyline. Any exception returns from inside
        /// the loop.
        /// </summary>
        void 梁支座布筋_Click(object sender, EventArgs e)
        {
            if (!Apption.Connect1(true, true)) return;
            this.BackColor = System.Drawing.Color.Lime;

            double[] ptSt = new double[3];
            double[] ptEd = new double[3];
            double[] ptt = new double[6];
            String[] gj = { "上部通筋", "下部钢筋" };
            int cd = Utility.GetInteger("请输入做图比例(1:30或35或40...):");
            // Values below 10 fall back to 35, the cover used at both ends of every range.
            if (cd < 10) cd = 35;
            for (int i = 1; i < 100; i++)
            {
                try
                {
                    for (int j = 0; j < 2; j++)
                    {
                        ptSt = Utility.GetPoint("用于布筋范围，请选择" + gj[j] + "起始点");
                        ptEd = Utility.GetPoint(ptSt, "");
                        double dX = Math.Abs(ptEd[0] - ptSt[0]);
                        double dY = Math.Abs(ptEd[1] - ptSt[1]);
                        double L = 0;//长轴计算
                        int Dd = 0;
                        // Dd = 1 marks a mostly horizontal range, whose bars are drawn as vertical
                        // marks spaced along x. Otherwise the marks are horizontal and spaced
                        // along y.
                        if (dX > dY) { L = dX; Dd = 1; }
                        else L = dY;
                        Entity ent = Utility.GetEntity("请拾取" + gj[j] + "直径和根数文字");
                        String txt = ent.TextString;
                        // Empty picked text falls back to typed input, and typed input shorter
                        // than three characters becomes 32.
                        if (txt == "") { txt = Utility.GetString(false, "请手工输入" + gj[j] + "钢筋直径和根数 (如:4B25+2B22意思4B25加2B22,当然直接输入32)"); if (txt.Length < 3) txt = "32"; }
                        else txt = Common.ReplaceGJFH(txt);
                        float zj = Common.ExtractSpacingValue(txt);
                        int gs = Lmj1pgs(txt);
                        double intervalDistance;// 两根简筋中心线之间的距离
                        // Spaces gs bar centres evenly inside the covers. With L 1000, cover 35,
                        // zj 25 and four bars, (1000 - 70 - 25) / 3 = 301.67, so the centres fall
                        // at 47.5, 349.2, 650.8 and 952.5 from the start. The last one is exactly
                        // cover plus half a bar from the far end.
                        intervalDistance = (L - cd * 2 - zj) / (gs - 1);

                        for (int k = 0; k < gs; k++)
                        {
                            if (Dd == 0)
                            {
                                // Each mark runs 500 either side of the start pick across the
                                // range, with the start coordinate as its middle vertex.
                                ptt[0] = ptSt[0] - 500;
                                ptt[1] = ptSt[1] + (cd + zj / 2 + intervalDistance * k);
                                ptt[2] = ptSt[0];
                                ptt[3] = ptt[1];
                                ptt[4] = ptSt[0] + 500;
                                ptt[5] = ptt[1];
                            }
                            else
                            {
                                ptt[0] = ptSt[0] + (cd + zj / 2 + intervalDistance * k);
                                ptt[1] = ptSt[1] - 500;
                                ptt[2] = ptt[0];
                                ptt[3] = ptSt[1];
                                ptt[4] = ptt[0];
                                ptt[5] = ptSt[1] + 500;
                            }
                            Entity pl = Document.AddLightWeightPolyline(ptt);
                            // The width is the parsed value zj; the colour is 5 for the first
                            // range of a round and 6 for the second.
                            pl.ConstantWidth = zj;
                            pl.Color = j + 5;
                        }
                    }
                }
                catch
                {
                    return;
                }
            }
        }
        /// <summary>
        /// Reads a bar count from a text. The digits just before Φ or HRB win; otherwise everything
        /// after the first '@' goes to Common.SumCountValues; with neither, the count is 2. For
        /// example, 4Φ25 gives 4.
        /// </summary>
        int Lmj1pgs(String pj)
        {
            int zs = 2;
            String pat_gs = @"(\d+)(?:Φ|HRB)";
            if (Regex.IsMatch(pj, pat_gs))
            {
                Match mt1 = Regex.Match(pj, pat_gs);
                zs = Int32.Parse(mt1.Groups[1].Value);
            }
            else
            {
                pat_gs = @"(?<=@).*";
                if (Regex.IsMatch(pj, pat_gs))
                {
                    Match mt1 = Regex.Match(pj, pat_gs);
                    zs = Common.SumCountValues(mt1.Value);
                }
            }
            return zs;
        }
        /// <summary>
        /// Asks for a reference entity until its layer reads non-empty and swallows pick errors, so
        /// the prompt repeats until a pick succeeds. Only texts on that layer are then selected and
        /// sorted onto two layers by rotation.
        /// </summary>
        void 梁标注分层_Click(object sender, EventArgs e)
        {
            if (!Apption.Connect1(true, true)) return;
            this.BackColor = System.Drawing.Color.Lime;
            String cc = "";
            do
            {
                try
                {
                    c_Text = Utility.GetEntity("请拾取任一水平或垂直的标高标注标准线，同图层分离");
                    cc = c_Text.Layer.ToString();
                }
                catch { }
            } while (cc == "");
            Common.VoicePlayback("请框选批注等全部标注内容");
            SelectionSet ss = mySelectionSets("text,mtext,multileader", cc);
            if (ss != null)
            {
                Layer layer = Layers.Add("21_1");
                layer.Color = 2;
                layer = Layers.Add("21_2");
                layer.Color = 3;
                for (int i = 0; i < ss.Count; i++)
                {
                    c_Text = ss[i];
                    // Rotations from 1.5 to 1.571, about a quarter turn, go to layer 21_2; every
                    // other rotation goes to 21_1.
                    if (c_Text.Rotation < 1.5 || c_Text.Rotation > 1.571)
                    {
                        c_Text.Layer = "21_1";
                    }
                    else
                    {
                        c_Text.Layer = "21_2";
                    }
                }
            }
            this.BackColor = System.Drawing.SystemColors.Control;
        }
        /// <summary>
        /// Deletes one text from each pair with identical content whose insertion points nearly
        /// coincide, then shows how many were deleted.
        /// </summary>
        void 删除重叠文字_Click(object sender, EventArgs e)
        {
            label21.Text = "";
            if (!Apption.Connect1(true, true)) return;
            this.BackColor = System.Drawing.Color.Lime;
            int n = 0;
            DataTable dt = new DataTable();
            dt.Columns.Add("表达式", typeof(string));
            dt.Columns.Add("X", typeof(int));
            dt.Columns.Add("Y", typeof(int));
            dt.Columns.Add("ID", typeof(int));
            SelectionSet ss = mySelectionSets("text,mtext", "");
            int Count = ss.Count;
            for (int i = 0; i < Count; i++)
            {
                c_Text = ss[i];
                DataRow dr = dt.NewRow();
                dr["表达式"] = c_Text.TextString.Trim();
                double[] Position = c_Text.InsertionPoint;
                dr["X"] = Position[0];
                dr["Y"] = Position[1];
                // ID keeps the selection index, so a row can still reach its entity in ss after
                // sorting.
                dr["ID"] = i;
                dt.Rows.Add(dr);
            }
            // Half the height of the last text read in the loop is the overlap tolerance for every
            // pair.
            int sw = (int)c_Text.Height / 2;
            dt.DefaultView.Sort = "表达式";
            DataTable dt1 = dt.DefaultView.ToTable();
            // Sorting by content makes identical strings adjacent. Walking backwards, row i's
            // entity is deleted when row i - 1's point lies in the square of side 2 × sw centred
            // on row i. With height 250, sw is 125, so texts at (1000, 1000) and (1100, 1050)
            // count as overlapping.
            for (int i = dt1.Rows.Count - 1; i > 0; i--)
            {
                if (String.Equals(dt1.Rows[i]["表达式"].ToString(), dt1.Rows[i - 1]["表达式"].ToString()))
                {
                    Rectangle myRectangle = new System.Drawing.Rectangle((int)dt1.Rows[i]["X"] - sw, (int)dt1.Rows[i]["Y"] - sw, sw * 2, sw * 2);
                    if (myRectangle.Contains((int)dt1.Rows[i - 1]["X"], (int)dt1.Rows[i - 1]["Y"]))
                    {
                        ss[(int)dt1.Rows[i]["ID"]].Delete();
                        n++;
                    }
                }
            }
            this.BackColor = System.Drawing.SystemColors.Control;
            label21.Text = "清理重叠:" + n.ToString() + "个";
            label21.Location = new System.Drawing.Point(207, 207);
        }
        /// <summary>
        /// Counts identical first tokens among the selected texts, filtered by comboBox_tjzf, and
        /// writes a framed summary: one line per distinct token, then a total.
        /// </summary>
        void 数量统计_Click(object sender, EventArgs e)
        {
            if (!Apption.Connect1(true, true)) return;
            this.BackColor = System.Drawing.Color.Lime;

            DataTable dt = new DataTable();
            dt.Columns.Add("表达式", typeof(string));
            dt.Columns.Add("X", typeof(double));
            dt.Columns.Add("Y", typeof(double));
            dt.Columns.Add("所属图层", typeof(string));
            dt.Columns.Add("几何标注", typeof(int));
            dt.Columns.Add("根数", typeof(int));

            String zt = comboBox_tjzf.Text;
            int txt_size = 250;
            Common.VoicePlayback("请框选表达式文件，开始统计");
            SelectionSet ss = mySelectionSets("Text,Mtext,Mleader", "");
            if (ss != null)
            {
                for (int i = 0; i < ss.Count; i++)
                {
                    c_Text = ss[i];
                    String txt = c_Text.TextString.Trim();
                    // Only the part before the first space is counted, so trailing notes after a
                    // space do not split groups.
                    String[] txts = txt.Split(' ');
                    if (txts[0].Contains(zt) || zt == "")
                    {
                        DataRow dr = dt.NewRow();
                        dr["表达式"] = txts[0].Trim();
                        double[] Position = c_Text.InsertionPoint;
                        dr["X"] = Position[0];
                        dr["Y"] = Position[1];
                        String zz = "@";
                        Match mt = Regex.Match(txts[0], zz);
                        dr["所属图层"] = mt.Groups[1].Value;
                        if (String.IsNullOrEmpty(mt.Groups[2].Value)) dr[4] = 0;
                        else dr["几何标注"] = mt.Groups[2].Value;
                        dr["根数"] = 1;
                        dt.Rows.Add(dr);
                    }
                }
                dt.DefaultView.Sort = "表达式";
                DataTable dt1 = dt.DefaultView.ToTable();
                // After sorting, equal tokens are adjacent. Walking backwards, each duplicate
                // passes its count plus one into its predecessor and is removed, so tokens A, A,
                // A, B end as A with 3 and B with 1.
                for (int i = dt1.Rows.Count - 1; i > 0; i--)
                {
                    if (String.Equals(dt1.Rows[i]["表达式"].ToString(), dt1.Rows[i - 1]["表达式"].ToString()))
                    {
                        dt1.Rows[i - 1]["根数"] = (int)dt1.Rows[i]["根数"] + 1;
                        dt1.Rows.RemoveAt(i);
                    }
                }
                dt1.DefaultView.Sort = "表达式";
                dt = dt1.DefaultView.ToTable();
            }
            // The insertion point is asked for even when nothing matched, so an empty run still
            // writes the heading and a zero total.
            double[] ptadd = Utility.GetPoint("请取插入点，尽量不要与其他标注靠近!");
            Document.AddText("统计结果：", ptadd, txt_size * 1.2);
            double y1 = ptadd[1];
            int a = 0, sum = 0;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                String txt1 = dt.Rows[i]["表达式"]?.ToString() + "数量：" + dt.Rows[i]["根数"]?.ToString();
                sum += Common.TextToInt(dt.Rows[i]["根数"]?.ToString() ?? "");
                // Each line sits 1.5 text heights below the previous one, and a tracks the longest
                // line for the frame width.
                ptadd[1] -= txt_size * 1.5;
                if (txt1.Length > a) a = txt1.Length;
                Document.AddText(txt1, ptadd, (double)txt_size);
            }
            ptadd[1] -= txt_size * 1.5;
            Document.AddText("总数量：" + sum.ToString(), ptadd, (double)txt_size);
            // The frame is one character wider than the longest line, at 0.7 text heights per
            // character.
            a++;
            double[] pt = new double[10];
            // Five vertices, the last repeating the first, draw a closed frame. It starts 0.7
            // heights left of the text and 0.2 heights above the heading, and reaches 0.3 heights
            // below the total.
            pt[0] = ptadd[0] - txt_size * 0.7; pt[1] = y1 - txt_size * 0.2;
            pt[2] = pt[0]; pt[3] = ptadd[1] - txt_size * 0.3;
            pt[4] = pt[0] + a * txt_size * 0.7; pt[5] = pt[3];
            pt[6] = pt[4]; pt[7] = pt[1];
            pt[8] = pt[0]; pt[9] = pt[1];
            c_PLine = Document.AddLightWeightPolyline(pt);
            c_PLine.ConstantWidth = 0.25;
            this.BackColor = System.Drawing.SystemColors.Control;
        }
        /// <summary>
        /// Collects texts whose first token contains the chosen code but neither exclusion, splits
        /// them into two tables by rotation, and numbers them through EditNumber. The next free
        /// number goes back into textBox_qsh.
        /// </summary>
        void 梁编号_Click(object sender, EventArgs e)
        {
            if (!Apption.Connect1(true, true)) return;
            this.BackColor = System.Drawing.Color.Lime;
            Common.VoicePlayback("请框选需要编号的图层的对象！");
            SelectionSet ss = mySelectionSets("text,mtext,multileader", "");
            // int.Parse throws on a non-integer height or start number, outside any try block.
            int zg = int.Parse(textBox_zg.Text); int qsh = int.Parse(textBox_qsh.Text);
            if (ss != null)
            {
                String xd = comboBox_xdzf.Text;
                String xd1 = "XL-"; String xd2 = "JZ";
                // For this item value, the include code and both exclusions are replaced together.
                if (comboBox_xdzf.Text == "上柱")
                {
                    xd = "SZ"; xd1 = "1层"; xd2 = "XZ";
                }
                DataTable dt = NewDataTable();
                DataTable dtXL = dt.Clone();//新表2
                double dzl = 0;
                for (int i = 0; i < ss.Count; i++)
                {
                    c_Text = ss[i];
                    String txt = c_Text.TextString.Trim();
                    String[] txts = txt.Split(' ');
                    if (txts[0].Contains(xd) && !txts[0].Contains(xd1) && !txts[0].Contains(xd2))
                    {
                        // Near-horizontal texts (rotation below 0.7854 or above 5.5) go to dt only
                        // for the first two item values, and other texts go to dtXL only for the
                        // next two. The band columns hold the coordinates divided by 1000 and
                        // truncated, so texts in the same 1000-unit band sort together.
                        if ((comboBox_bhsx.Text == "右上" || comboBox_bhsx.Text == "右左") && (c_Text.Rotation < 0.7854 || c_Text.Rotation > 5.5))
                        {
                            DataRow dr = dt.NewRow();
                            dr[0] = txts[0].Trim();
                            double[] Position = c_Text.InsertionPoint;
                            dr[1] = Position[0];
                            dr[2] = Position[1];
                            dr[3] = c_Text.Rotation;
                            dr[4] = (int)(Position[0] / 1000);
                            dr[5] = (int)(Position[1] / 1000);
                            dr[6] = 0;
                            dr[7] = 1;
                            dt.Rows.Add(dr);
                            // The first kept text's height becomes the offset of the numbers
                            // placed by EditNumber.
                            if (dzl == 0) dzl = c_Text.Height;
                        }
                        else if ((comboBox_bhsx.Text == "右下" || comboBox_bhsx.Text == "左下") && (c_Text.Rotation >= 0.7854 && c_Text.Rotation <= 5.5))
                        {
                            DataRow dr = dtXL.NewRow();
                            dr[0] = txts[0].Trim();
                            double[] Position = c_Text.InsertionPoint;
                            dr[1] = Position[0];
                            dr[2] = Position[1];
                            dr[3] = c_Text.Rotation;
                            dr[4] = (int)(Position[0] / 1000);
                            dr[5] = (int)(Position[1] / 1000);
                            dr[6] = 0;
                            dr[7] = 1;
                            dtXL.Rows.Add(dr);
                            if (dzl == 0) dzl = c_Text.Height;
                        }
                    }
                }
                // Which tables get numbered depends on three other item values. When both are
                // numbered, the second continues from the number the first returned.
                if (comboBox_bhsx.Text == "自动排序")
                {
                    if (dt.Rows.Count > 0) qsh = EditNumber(dt, "按上右排序", qsh, zg, dzl);
                }
                else if (comboBox_bhsx.Text == "仅下左")
                {
                    if (dtXL.Rows.Count > 0) qsh = EditNumber(dtXL, "按下左排序", qsh, zg, dzl);
                }
                else if (comboBox_bhsx.Text == "仅同图")
                {
                    if (dt.Rows.Count > 0) qsh = EditNumber(dt, "按上右排序", qsh, zg, dzl);
                    if (dtXL.Rows.Count > 0) qsh = EditNumber(dtXL, "按下左排序", qsh, zg, dzl);
                }
            }
            textBox_qsh.Text = qsh.ToString();
            this.BackColor = System.Drawing.SystemColors.Control;
        }
        /// <summary>
        /// Gives every distinct text one number and writes it, with its occurrence count in
        /// brackets, next to each occurrence. Numbers follow the order of each text's first
        /// occurrence in the band sort, descending for 按上右排序 and ascending otherwise, on layer 9A
        /// or 9B. Returns the number after the last one assigned; the table must have at least one
        /// row.
        /// </summary>
        int EditNumber(DataTable dt, String bhsx, int id, int bzzg, double fontH)
        {
            String pxsj = "排序B ASC";
            String pxff = "排序A ASC";
            if (bhsx == "按上右排序")
            {
                Layer layer2 = Layers.Add("9A");
                layer2.Color = 1;
                Document.ActiveLayer("9A");
                pxsj = "排序B DESC";
                pxff = "排序A DESC";
            }
            else
            {
                Layer layer2 = Layers.Add("9B");
                layer2.Color = 4;
                Document.ActiveLayer("9B");
            }
            // Text comes first, so occurrences of one text are adjacent, and the first row of each
            // group in band order is marked with 10000 in column 6.
            dt.DefaultView.Sort = "表达式," + pxsj + "," + pxff;
            DataTable dt1 = dt.DefaultView.ToTable();
            String old = dt1.Rows[0][0].ToString();
            dt1.Rows[0][6] = 10000;
            dt1.Rows[0][7] = 1;
            int M = 1;
            // Column 7 counts up within a group and zeroes the row before, so only a group's last
            // row holds its size: three equal texts give 0, 0, 3. A group of one keeps the 1 set
            // by the caller.
            for (int i = 1; i < dt1.Rows.Count; i++)
            {
                if (old.Equals(dt1.Rows[i][0].ToString()))
                {
                    M++;
                    dt1.Rows[i][7] = M;
                    dt1.Rows[i - 1][7] = 0;
                }
                else
                {
                    old = dt1.Rows[i][0].ToString();
                    dt1.Rows[i][6] = 10000;
                    M = 1;
                }
            }
            //这个for是给上一个for语句的索引编号:0的下一个非0数
            for (int i = dt1.Rows.Count - 1; i >= 0; i--)
            {
                // For a group of three, 0, 0, 3 becomes 3, 3, 3.
                if ((int)dt1.Rows[i][7] > 0)
                {
                    M = (int)dt1.Rows[i][7];
                }
                else
                {
                    dt1.Rows[i][7] = M;
                }
            }
            // Sorted by bands alone, the marked rows take consecutive numbers from id in spatial
            // order.
            dt1.DefaultView.Sort = pxsj + "," + pxff;
            DataTable dt2 = dt1.DefaultView.ToTable();
            for (int i = 0; i < dt2.Rows.Count; i++)
            {
                if ((int)dt2.Rows[i][6] == 10000)
                {
                    dt2.Rows[i][6] = id;
                    id++;
                }
            }

            // id2 saves the next free number for the caller before id is reused below.
            int id2 = id;
            dt2.DefaultView.Sort = "表达式," + pxsj + "," + pxff;
            DataTable dt3 = dt2.DefaultView.ToTable();
            double[] pt = new double[3];
            // Back in text order, each group's marked row loads its number into id, and the
            // group's other rows take that same id.
            for (int i = 0; i < dt3.Rows.Count; i++)
            {
                if ((int)dt1.Rows[i][6] > 0)
                {
                    id = (int)dt3.Rows[i][6];
                }
                else
                {
                    dt3.Rows[i][6] = id;
                }
                double dtx = (double)dt3.Rows[i]["X"];
                double dty = (double)dt3.Rows[i]["Y"];
                double dRt = (double)dt3.Rows[i]["角度"];
                double Rt2 = dRt;
                // Texts turned past a quarter turn, up to three quarters, are flipped by π so the
                // perpendicular offset lands on the same reading side. The 0.01 margin leaves
                // angles just over π/2 unflipped.
                if (dRt - 0.01 > Math.PI / 2 && dRt <= Math.PI / 2 * 3)//0.01表0.00-0.01的都向上倒置不合理
                {
                    Rt2 -= Math.PI;
                }
                Rt2 += Math.PI / 2;//绕,正值逆,负值顺
                // The number sits one fontH away from the insertion point along that
                // perpendicular.
                pt[0] = dtx + Math.Cos(Rt2) * fontH;
                pt[1] = dty + Math.Sin(Rt2) * fontH;
                c_Text = Document.AddText(id.ToString() + "", pt, bzzg);
                c_Text.Rotation = dRt;
                // The bracketed count follows the number along the text direction by (digits + 1)
                // × int(bzzg / 1.7). Number 12 at height 250 gives 3 × 147 = 441.
                int offset2 = (id.ToString().Length + 1) * (int)(bzzg / 1.7);
                pt[0] += Math.Cos(dRt) * offset2;
                pt[1] += Math.Sin(dRt) * offset2;
                c_Text = Document.AddText("(" + dt3.Rows[i][7].ToString() + ")", pt, bzzg);
                c_Text.Rotation = dRt;
                c_Text.Color = 6;
            }
            return id2;
        }
        /// <summary>
        /// Creates text style tiem08 and activates it through Document.ActiveTextStyle as a side
        /// effect on every call. Callers fill rows by index, so the column order matters: 柱编号_Click
        /// stores the height in column 4 and its bands in columns 5 and 6.
        /// </summary>
        DataTable NewDataTable()
        {
            TextStyle style1 = Document.AddTextStyle("tiem08");
            style1.Font = new FontType("simplex.shx");
            style1.Width = 0.8f;
            Document.ActiveTextStyle("tiem08");
            DataTable dt = new DataTable();
            dt.Columns.Add("表达式", typeof(string));
            dt.Columns.Add("X", typeof(double));
            dt.Columns.Add("Y", typeof(double));
            dt.Columns.Add("角度", typeof(double));
            dt.Columns.Add("排序A", typeof(double));
            dt.Columns.Add("排序B", typeof(double));
            dt.Columns.Add("ID", typeof(int));
            dt.Columns.Add("M", typeof(int));
            dt.Columns.Add("Z", typeof(double));
            return dt;
        }
        /// <summary>
        /// Places one number per pick, counting from textBox_qsh in steps of textBox_dzl, as prefix
        /// + number + suffix at the chosen angle. The first exception writes the next unused number
        /// and the count placed back to the form. From 5 in steps of 2, three picks place 5, 7 and
        /// 9 and leave 11 and 3.
        /// </summary>
        void 逐个编号_Click(object sender, EventArgs e)
        {
            if (!Apption.Connect1(true, true)) return;
            this.BackColor = System.Drawing.Color.Lime;
            // float.Parse throws on empty or non-numeric angle text, before any layer is made.
            double rota = float.Parse(comboBox_jd.Text) * Math.PI / 180;
            String Qian = textBox_qz.Text, Hou = textBox_hz.Text;
            Layer layer = Layers.Add("B2F");
            layer.Color = 6;
            Document.ActiveLayer("B2F");
            int sum = 0;
            for (int i = int.Parse(textBox_qsh.Text); i < 10000; i = i + Common.IsNumeric(textBox_dzl.Text))
            {
                try
                {
                    double[] pt = Utility.GetPoint("请拾取一个插入位置");
                    c_Text = Document.AddText(Qian + i + Hou, pt, (double)int.Parse(textBox_zg.Text));
                    c_Text.Rotation = rota;
                    sum++;
                }
                catch
                {
                    textBox_qsh.Text = i.ToString();
                    textBox_bcjs.Text = sum.ToString();
                    break;
                }
            }
            this.BackColor = System.Drawing.SystemColors.Control;
        }
        /// <summary>
        /// Numbers the selected single-line texts in rotation order, each as start number plus #,
        /// offset across the text. The next start goes back to textBox_qsh.
        /// </summary>
        void 柱编号_Click(object sender, EventArgs e)
        {
            if (!Apption.Connect1(true, true)) return;
            this.BackColor = System.Drawing.Color.Lime;
            Common.VoicePlayback("请框选需要编号的文字序列！");
            SelectionSet ss = mySelectionSets("text", "");
            if (ss != null)
            {
                String xd = comboBox_xdzf.Text;
                String xd1 = "23";
                // Two item values map to fixed include and exclude codes. Any other text is itself
                // the include code, with 23 as the exclusion.
                if (xd == "柱子")
                {
                    xd = "KZ"; xd1 = "QZ字";
                }
                else if (xd == "墙齿")
                {
                    xd = "SH"; xd1 = "KJZ";
                }
                int startNum = Common.TextToInt(textBox_qsh.Text);
                int txtSize = Common.TextToInt(textBox_zg.Text);//柱编号字高
                Layer layer = Layers.Add("B2C");
                layer.Color = 3;
                Document.ActiveLayer("B2C");
                int cou = ss.Count;
                DataTable dt = NewDataTable();
                for (int i = 0; i < cou; i++)
                {
                    c_Text = ss[i];
                    String txt = c_Text.TextString.Trim();
                    String[] txts = txt.Split(' ');
                    if (txts[0].Contains(xd) && !txts[0].Contains(xd1))
                    {
                        DataRow dr = dt.NewRow();
                        dr[0] = txts[0].Trim();
                        double[] Position = c_Text.InsertionPoint;
                        dr[1] = Position[0];
                        dr[2] = Position[1];
                        dr[3] = c_Text.Rotation;
                        dr[4] = c_Text.Height;
                        dr[5] = (int)(Position[0] / 1000);
                        dr[6] = (int)(Position[1] / 1000);
                        dt.Rows.Add(dr);
                    }
                }
                // Numbering follows rotation only; positions play no part in the order.
                dt.DefaultView.Sort = "角度";
                DataTable dt1 = dt.DefaultView.ToTable();
                double[] pt = new double[3];
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    double dtx = (double)dt1.Rows[i][1];
                    double dty = (double)dt1.Rows[i][2];
                    double dRt = (double)dt1.Rows[i][3];
                    // Every label uses the height of the first row in angle order, placed 1.3
                    // times that height along the perpendicular.
                    double dFont = (double)dt1.Rows[0][4];
                    if (dRt - 0.01 > Math.PI / 2 && dRt <= Math.PI / 2 * 3)//0.01表0.00-0.01的都向上倒置不合理
                    {
                        dRt -= Math.PI;
                    }
                    dRt += Math.PI / 2;//绕,正值逆,负值顺
                    pt[0] = dtx + Math.Cos(dRt) * dFont * 1.3;
                    pt[1] = dty + Math.Sin(dRt) * dFont * 1.3;
                    c_Text = Document.AddText(startNum + "#", pt, (double)txtSize);
                    c_Text.Rotation = (double)dt1.Rows[i][3];
                    c_Text.Color = 6;
                    startNum++;
                }
                textBox_qsh.Text = startNum.ToString();
            }
            this.BackColor = System.Drawing.SystemColors.Control;
        }

        /// <summary>
        /// All three merge buttons pass [a-zA-Z]+ as juxing, which equals none of the case labels
        /// in gangjinbiaozhuhebing, so its default search rectangles apply. With JJK the
        /// second-pattern text survives and holds its own text followed by the first text.
        /// </summary>
        void 两行合并_Click(object sender, EventArgs e)
        {
            zhixing(@"\@.*|EL.*|FL.*|@.*|JG.*", @"\d*[.]?\d*[a-zA-Z]+.*", "[a-zA-Z]+", "JJK");
        }
        /// <summary>
        /// Same merge as 两行合并_Click, with its own pair of patterns deciding which texts are first
        /// and second.
        /// </summary>
        void 前后合并_Click(object sender, EventArgs e)
        {
            zhixing("(?<!中|边)跨|悬跨|架立[筋区]|.N.Φ.*", "(^[1-9])|Φ", "[a-zA-Z]+", "JJK");
        }
        /// <summary>
        /// Same merge again, with a third pair of patterns.
        /// </summary>
        void 根数和规格合并_Click(object sender, EventArgs e)
        {
            zhixing("侧面(?!筋|抗扭筋)", "N.Φ", "[a-zA-Z]+", "JJK");
        }
        /// <summary>
        /// Shared driver for the merge buttons. It hides label_hbts, connects, runs the merge with
        /// label1 as the progress line, and clears progressBar2's Maximum afterwards.
        /// </summary>
        void zhixing(String reg1, String reg2, String juxing, String geshi)
        {
            label_hbts.Visible = false;
            if (!Apption.Connect1(true, true)) return;
            this.BackColor = System.Drawing.Color.Lime;
            TopMost = true;
            gangjinbiaozhuhebing(progressBar2, label1, reg1, reg2, juxing, geshi);
            progressBar2.Maximum = 0;
            this.BackColor = System.Drawing.SystemColors.Control;
        }
        /// <summary>
        /// 二次渲染文字对象，固定的上下左右，不固定的根据位置上下/左右
        /// </summary>
        /// <param name="progressBar1"></param>
        /// <param name="label1"></param>
        /// <param name="reg1">第一个（筋符号）正则表达式</param>
        /// <param name="reg2">第二个正则表达式</param>
        /// <param name="juxing">确定两个合并的间距，确定所在象限</param>
        /// <param name="geshi">合并后新表达式</param>
        public void gangjinbiaozhuhebing(ProgressBar progressBar1, Label label1, String reg1, String reg2, String juxing, String geshi)
        {
            Common.VoicePlayback("需要合并的图元选择要快点，不能停留时间太长。");
            SelectionSet ss = mySelectionSets("text,Mtext,Mleader", "");
            ArrayList list1 = new ArrayList();
            ArrayList list2 = new ArrayList();
            // A text matching reg1 goes only to list1, even when it also matches reg2.
            for (int i = 0; i < ss.Count; i++)
            {
                c_Text = ss[i];
                if (Regex.IsMatch(c_Text.TextString, reg1))
                {
                    list1.Add(ss[i]);
                }
                else if (Regex.IsMatch(c_Text.TextString, reg2))
                {
                    list2.Add(ss[i]);
                }
            }
            // The first character of geshi picks the surviving text: K keeps the list1 text,
            // anything else keeps the list2 text. The rest is the template, in which K stands for
            // the list1 text and J for the list2 text.
            String pos = geshi.Substring(0, 1);
            geshi = geshi.Substring(1);
            progressBar1.Maximum = list1.Count;
            progressBar1.Value = 0;
            Rectangle sChunk = new Rectangle();
            for (int i = 0; i < list1.Count; i++)
            {
                try
                {
                    Entity obj1 = new Entity(list1[i]);
                    double dW = obj1.Height;
                    // Rotations are truncated to whole radians, so two texts pair only when their
                    // angles fall in the same one-radian bucket.
                    int dR = (int)obj1.Rotation;
                    double[] dP1 = obj1.InsertionPoint;
                    for (int j = 0; j < list2.Count; j++)
                    {
                        Entity obj2 = (Entity)list2[j];
                        int dR2 = (int)obj2.Rotation;
                        if (dR2 == dR)
                        {
                            // With an integer angle this holds for 0 and 6, the near-horizontal
                            // buckets. Every other bucket uses the vertical rectangles.
                            if (dR < Math.PI / 4 || dR > 5.497787143782138)
                            {
                                switch (juxing)
                                {
                                    case "后迁": sChunk.X = (int)(dP1[0] - dW * 1);
                                        sChunk.Y = (int)(dP1[1]);
                                        sChunk.Width = (int)dW * 3;
                                        sChunk.Height = (int)dW * 2;
                                        break;
                                    case "上下": sChunk.X = (int)(dP1[0]);
                                        sChunk.Y = (int)(dP1[1] - dW / 2);
                                        sChunk.Width = (int)dW * 2;
                                        sChunk.Height = (int)(dW);
                                        break;
                                    // The default horizontal search runs six text heights left of
                                    // the list1 text and half a height above and below it. At
                                    // height 250 and point (10000, 5000), the rectangle covers x
                                    // 8500 to 9999 and y 4875 to 5124.
                                    default: sChunk.X = (int)(dP1[0] - dW * 6);
                                        sChunk.Y = (int)(dP1[1] - dW / 2);
                                        sChunk.Width = (int)(dW * 6);
                                        sChunk.Height = (int)(dW);
                                        break;
                                }

                            }
                            else
                            {
                                switch (juxing)
                                {
                                    case "前后": sChunk.X = (int)(dP1[0] - dW * 2);
                                        sChunk.Y = (int)(dP1[1] - dW * 1);
                                        sChunk.Width = (int)dW * 2;
                                        sChunk.Height = (int)dW * 3;
                                        break;
                                    case "左右": sChunk.X = (int)(dP1[0] - dW / 2);
                                        sChunk.Y = (int)(dP1[1]);
                                        sChunk.Width = (int)(dW);
                                        sChunk.Height = (int)(dW * 2);
                                        break;
                                    // The default vertical search runs six heights below the list1
                                    // text and half a height either side of it.
                                    default: sChunk.X = (int)(dP1[0] - dW / 2);
                                        sChunk.Y = (int)(dP1[1] - dW * 6);
                                        sChunk.Width = (int)(dW);
                                        sChunk.Height = (int)(dW * 6);
                                        break;
                                }
                            }
                            if (sChunk.Contains((int)obj2.InsertionPoint[0], (int)obj2.InsertionPoint[1]))
                            {
                                // One pass, so a "J" or "K" in the texts themselves stays as it is.
                                String aaa = Regex.Replace(geshi.Replace("_", ""), "[KJ]", m => m.Value == "K" ? obj1.TextString : obj2.TextString);
                                if (pos == "K")
                                {
                                    obj1.TextString = aaa;
                                    obj2.Delete();
                                }
                                else
                                {
                                    obj2.TextString = aaa;
                                    obj1.Delete();
                                }
                                // A merged list2 text is removed so it cannot join a second list1
                                // text, and the search moves on to the next list1 text.
                                list2.RemoveAt(j);
                                break;
                            }
                        }
                    }
                }
                catch (Exception e) { System.Windows.Forms.MessageBox.Show(e.Message); }
                // Shows the total and the completed count before the bar advances.
                label1.Text = "合并" + progressBar1.Maximum.ToString() + "/" + progressBar1.Value.ToString();
                progressBar1.Value += 1;
            }
            label1.Text = "请最后拾取跨号或墙号重新编号";
        }
        /// <summary>
        /// Counts positions on a spacing grid inside repeatedly picked rectangles, labels each
        /// count at the rectangle's centre and can mark every position. After the last rectangle it
        /// adds one row with the grand total to Common.arrL and calls Common.写入料表2020.
        /// </summary>
        void 拉勾马凳_Click(object sender, EventArgs e)
        {
            if (!CheckBox1.Checked && !CheckBox2.Checked && !CheckBox3.Checked)
            {
                System.Windows.Forms.MessageBox.Show("请选择某一种马凳筋形式?", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                if (!Apption.Connect1(true, true)) return;
                this.BackColor = System.Drawing.Color.Lime;
                Layer layer = Layers.Add("马凳");
                layer.Color = 2;
                Document.ActiveLayer("马凳");
                GangJinS g = new GangJinS(this.ComboBox1.Text);
                // A zero g.jj2 takes g.jj1's value, so both directions then use one spacing.
                if (g.jj2 == 0) g.jj2 = g.jj1;

                int Q, H;
                int n = Common.IsNumeric(ComboBox3.Text);
                // A numeric entry n gives 2n, so 50 gives 100. The item 间距 gives twice g.jj1, and
                // anything else gives one g.jj1.
                if (n > 0) Q = n * 2;
                else if (ComboBox3.Text == "间距") Q = g.jj1 * 2;
                else Q = g.jj1;
                n = Common.IsNumeric(ComboBox4.Text);
                if (n > 0) H = n * 2;
                else if (ComboBox4.Text == "间距") H = g.jj2 * 2;
                else H = g.jj2;
                // The offset shifts where each count rounds; with ComboBox5 empty it is 0.51.
                float offset = 0.51f - Common.TextToNum(ComboBox5.Text, 0);
                int sums = 0;
                bool isok = true;
                do
                {
                    try
                    {
                        double[] dP1 = Utility.GetPoint("选第一点:");
                        double[] dP2 = Utility.GetPoint(dP1, "选中间的钢筋：");
                        // A null pick ends the loop without a message.
                        if (dP1 == null || dP2 == null)
                        {
                            isok = false;
                            break;
                        }
                        double dW = Math.Abs(dP2[0] - dP1[0]);
                        double dH = Math.Abs(dP2[1] - dP1[1]);
                        int mNum = 0, mNum2 = 0;
                        int sum = 0;
                        int sum2 = 0;
                        if (ComboBox2.Text == "正选马凳")
                        {
                            // Positions per row are the width less Q, divided by the spacing, plus
                            // one and the offset, then passed to Common.Round with 1. Width 3000,
                            // Q 400 and spacing 200 give 2600 / 200 + 1 + 0.51 = 14.51 before
                            // rounding.
                            mNum = Common.Round((dW - Q) / g.jj1 + 1 + offset, 1);
                            mNum2 = Common.Round((dH - H) / g.jj2 + 1 + offset, 1);
                        }
                        else
                        {
                            // Works in half spacings. X half-steps give sum = X / 2 positions in
                            // the offset grid and mNum = sum, or sum + 1 when X is odd, in the
                            // main grid. X = 7 gives sum 3 and mNum 4. If X or Y is 1 or less,
                            // both counts stay 0.
                            int X = Common.Round((dW - Q) / ((g.jj1) / 2) + 1 + offset, 1);
                            int Y = Common.Round((dH - H) / ((g.jj2) / 2) + 1 + offset, 1);
                            if (X > 1 && Y > 1)
                            {
                                sum = X / 2;
                                mNum = sum;
                                if (X % 2 > 0) mNum++;
                                sum2 = Y / 2;
                                mNum2 = sum2;
                                if (Y % 2 > 0) mNum2++;
                            }
                        }
                        if (checkBox4.Checked)
                        {
                            // Marks start Q / 2 and H / 2 in from the first pick and step in the
                            // positive directions, so the first pick is taken as the lower-left
                            // corner.
                            double MX = dP1[0] + Q / 2;
                            double MY = dP1[1] + H / 2;
                            for (int j = 0; j < mNum2; j++)
                            {
                                for (int i = 0; i < mNum; i++)
                                    Document.AddCircle(MX + i * g.jj1, MY + j * g.jj2, 10);
                            }
                            if (ComboBox2.Text == "斜选马凳" && sum > 0 && sum2 > 0)
                            {
                                // The offset grid sits half a spacing further in along both axes.
                                MX += g.jj1 / 2;
                                MY += g.jj2 / 2;
                                for (int j = 0; j < sum2; j++)
                                {
                                    for (int i = 0; i < sum; i++)
                                        Document.AddCircle(MX + i * g.jj1, MY + j * g.jj2, 10);
                                }
                            }
                        }
                        // The main grid plus the offset grid; the second term is zero in straight
                        // mode.
                        int totalCount1 = mNum * mNum2 + (sum > 0 ? sum * sum2 : 0);
                        String text = totalCount1.ToString();
                        double[] dPs = new double[3];
                        // Roughly centres the count in the rectangle: 80 units left per digit and
                        // 150 down, with a circle of radius 320 around the text centre.
                        dPs[0] = (dP2[0] + dP1[0]) / 2 - text.Length * 80;
                        dPs[1] = (dP2[1] + dP1[1]) / 2 - 150;
                        dPs[2] = 0;
                        Document.AddText(text, dPs, 300);
                        Document.AddCircle(dPs[0] + text.Length * 80, dPs[1] + 150, 320);
                        sums += totalCount1;
                    }
                    catch (Exception e1) { System.Windows.Forms.MessageBox.Show(e1.Message); isok = false; }
                } while (isok);//isok循环要求当鼠标点击空白处,强制退出,跳出循环
                // Only a run that counted something writes the list row. The first checked of
                // CheckBox1, CheckBox2 and CheckBox3 decides its second and third fields.
                if (sums > 0)
                {
                    String[] csyq = null;
                    if (CheckBox1.Checked) csyq = new String[] { checkBox_fx.Checked ? "换位续接" : "不需出图", TextBox_lgcd.Text };
                    else if (CheckBox2.Checked) csyq = new String[] { "丰楷4", String.Format("LS={0}&{1}-({2}X-{3})≥200，跨设计图上所标示的板筋出图", TextBox_m1.Text, TextBox_m2.Text, TextBox_m3.Text, TextBox_m4.Text) };
                    else if (CheckBox3.Checked) csyq = new String[] { "装配马凳", String.Format("LS={0}&H-35-2X-{1}-{2}-2X-{3}-{4}-(20)X≥1500，具体高度详见设计图上所标示的板筋，跨设计图上所标示的板筋出图", TextBox_d1.Text, TextBox_d2.Text, TextBox_d3.Text, TextBox_d4.Text, TextBox_d5.Text) };
                    Common.arrL.Add(new String[] { TextBox1.Text, csyq[0], csyq[1], g.jb + g.zj.ToString(), sums.ToString(), ComboBox2.Text + "间距:" + g.jj1.ToString() + "×" + g.jj1.ToString() + "", "" });
                    Common.写入料表2020();
                }
                this.BackColor = System.Drawing.SystemColors.Control;
            }
        }
        /// <summary>
        /// Replaces a substring in the selected texts and sets each changed text's style to
        /// DimTextStyle. The replacement side must pass the character check below and is then
        /// converted by Common.ReplaceGJFH_ before anything is selected.
        /// </summary>
        void 替换钢筋符号_Click(object sender, EventArgs e)
        {
            try
            {
                String[] strs = textBox_gjfh.Text.Split('=');
                // Both sides of the '=' must be non-empty; otherwise the click does nothing.
                if (strs.Length >= 2 && strs[0].Length > 0 && strs[1].Length > 0)
                {
                    if (strs[1][0] < 64 || strs[1][0] > 73) //如果不在@ABCDEFGHI范围内
                    {
                        System.Windows.Forms.MessageBox.Show("需要反替换的字符，请手动输入");
                        return;
                    }
                    strs[1] = Common.ReplaceGJFH_(strs[1]);
                    if (!Apption.Connect1(true, true)) return;
                    this.BackColor = System.Drawing.Color.Lime;
                    Common.CreateTextStyle();
                    Common.VoicePlayback("请框选需要替换的对象！");
                    SelectionSet ss = mySelectionSets("text,mtext,multileader", "");
                    int n = 0;
                    for (int i = 0; i < ss.Count; i++)
                    {
                        c_Text = ss[i];
                        if (c_Text.TextString.Contains(strs[0]))
                        {
                            // String.Replace changes every occurrence within a text, while n
                            // counts changed texts, not occurrences.
                            c_Text.TextString = c_Text.TextString.Replace(strs[0], strs[1]);
                            c_Text.StyleName = "DimTextStyle";
                            n++;
                        }
                    }
                    label22.Text = "替换" + n.ToString() + "个字符格式";
                    label22.Location = new System.Drawing.Point(207, 72);
                }
            }
            catch { }
            this.BackColor = System.Drawing.SystemColors.Control;
        }
        /// <summary>
        /// Counts bars over measured lengths. Each pick pair gives (length - 2 × edge) / divisor +
        /// 1, rounded after adding 0.35, written as a rotated label, and a total label follows.
        /// With a valid second spec in textBox_fbj, each pick also adds a label carrying the
        /// length, and a grouped summary goes under the total.
        /// </summary>
        void 计算钢筋数量_Click(object sender, EventArgs e)
        {
            String pj = textBox_pj.Text;
            String A = @"(([1-9])(?=#))?(?:([2Φ HRB]+)([0-9]{1,2}))([@]([1-6]|[1-5][02468][05]))";
            // An empty or non-matching expression shows the help text and returns before
            // connecting.
            if (pj == "" || !Regex.IsMatch(pj, A))
            {
                System.Windows.Forms.MessageBox.Show("1、表达式的基本要求：非表达式图纸请修改基本参数,如表达式可放未含#，@，#之前为0；批量处理识别文字0-9正则表达式确为[0-9]放需要的位置。【例如：6#2₂Φ32：表达式 6#2₂Φ32@100(150或200余类推)】; 二次设计6Φ25(6)；现浇板2EL18...(如不知道请参考标注输出检验程序的字符串是否存在)\r\n2、数量：是按图纸模比例(如1:30输入30;可0开始)标注，与比例相关数值软件自动除比例，关配置2012以修改识别比例大小，请告知，若要软件编辑表达式请先框选再输入内容。\r\n3、起始数：第一个标注数字(如插入数字为0一般1-N!)+1，如第一个是1，则为2。\r\n4、正负公差：根据自己需求调整公差范围，绝对值的大小，如第一个是1，老插入数为2+1(左右)-2(左右)=1!\r\n5、字高：标注字高(统一大小)可根据图纸方案编号；如下未曾说明！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (!Apption.Connect1(true, true)) return;
            this.BackColor = System.Drawing.Color.Lime;
            int txt_size = 250;
            Layer layer = Layers.Add("标数量");
            layer.Color = 4;
            Document.ActiveLayer("标数量");
            Common.CreateTextStyle();
            int sum = 0;
            DataTable dt = new DataTable();
            int NJID = 0; String PJWZ = "";
            GangJinS g;
            // The second spec must be over five characters long and match its own pattern.
            // GangJinS parses it into NJID and the summary text PJWZ.
            if (textBox_fbj.Text.Length > 5 && Regex.IsMatch(textBox_fbj.Text, @"(2₂|3₃|4₄)*Φ(\d{0,3})[-](\d{0,3})[@](\d{2})"))
            {
                dt.Columns.Add("ID", typeof(int));
                dt.Columns.Add("表达式", typeof(string));
                dt.Columns.Add("数量", typeof(int));
                g = new GangJinS(textBox_fbj.Text);
                NJID = g.gs;
                PJWZ = g.jb + g.zj.ToString() + (g.jj1 > 0 ? "@" + g.jj1.ToString() : "");
            }
            for (int i = 1; i < 100; i++)
            {
                try
                {
                    double[] Loc = MeasuringLength("请拾取钢筋，用于记录钢筋长度", true);
                    int Inflation = Common.TextToInt(textBox_qbj.Text);
                    // Math.Round rounds half to even. With length 3000, edge 50 and a divisor of
                    // 200 from Common.ParseBarCount, 2900 / 200 + 1 + 0.35 = 15.85, which gives
                    // 16.
                    int Num = (int)(Math.Round((Loc[0] - Inflation * 2) / Common.ParseBarCount(pj) + 1 + 0.35));
                    double[] pt = Utility.GetPoint("请拾取个标有钢筋线段区域文字起点位置");
                    c_Text = Document.AddText(textBox_mc.Text + ":" + Num.ToString() + Common.ReplaceGJFH_(pj), pt, (double)txt_size);//6Φ25(3)
                    // Angles above π are folded down by π, so the label angle stays within 0 to π.
                    double Rt = Loc[1] > Math.PI ? Loc[1] - Math.PI : Loc[1];
                    c_Text.Rotation = Rt; c_Text.StyleName = "DimTextStyle";
                    if (NJID > 0)
                    {
                        double rt = Rt;
                        if (Rt - 0.01 > Math.PI / 2 && Rt <= Math.PI / 2 * 3)//0.01表0.00-0.01的都向上倒置不合理
                        {
                            rt -= Math.PI;
                        }
                        rt += Math.PI / 2;//绕,正值逆,负值顺
                        // The second label moves 1.2 text heights against the flipped
                        // perpendicular, away from the side the numbering commands use.
                        pt[0] -= Math.Cos(rt) * txt_size * 1.2;
                        pt[1] -= Math.Sin(rt) * txt_size * 1.2;
                        // The length less 50, passed through Common.Round with 50, is both printed
                        // and stored as the row's 数量.
                        int csyq = Common.Round(Loc[0] - 50, 50);
                        c_Text = Document.AddText(Common.ReplaceGJFH_(textBox_fbj.Text) + "-" + csyq.ToString(), pt, (double)txt_size);
                        c_Text.Rotation = Rt; c_Text.StyleName = "DimTextStyle";
                        dt.Rows.Add(NJID, PJWZ, csyq);
                    }
                    sum += Num;
                }
                catch { break; }
            }
            // The total and the summary are skipped silently if the final pick throws.
            try
            {
                double[] pt = Utility.GetPoint("请拾取总数标注插入点");
                c_Text = Document.AddText(textBox_mc.Text + ":" + sum.ToString() + Common.ReplaceGJFH_(pj), pt, (double)txt_size);
                c_Text.StyleName = "DimTextStyle";
                if (dt.Rows.Count > 0)
                {
                    // Every row in one run carries the same PJWZ, so this grouping folds them into
                    // one line whose 数量 is the sum of the stored lengths.
                    dt.DefaultView.Sort = "表达式";
                    DataTable dt1 = dt.DefaultView.ToTable();
                    for (int i = dt1.Rows.Count - 1; i > 0; i--)
                    {
                        if (String.Equals(dt1.Rows[i]["表达式"].ToString(), dt1.Rows[i - 1]["表达式"].ToString()))
                        {
                            dt1.Rows[i - 1]["数量"] = Common.TextToInt(dt1.Rows[i - 1]["数量"]) + Common.TextToInt(dt1.Rows[i]["数量"]);
                            dt1.Rows.RemoveAt(i);
                        }
                    }
                    for (int i = 0; i < dt1.Rows.Count; i++)
                    {
                        pt[1] -= txt_size * 1.2;
                        c_Text = Document.AddText(dt1.Rows[i]["ID"].ToString() + Common.ReplaceGJFH_(dt1.Rows[i]["表达式"]?.ToString() ?? "") + " 数量:" + dt1.Rows[i]["数量"]?.ToString(), pt, (double)txt_size);
                        c_Text.StyleName = "DimTextStyle";
                    }
                }
            }
            catch
            {
            }
            this.BackColor = System.Drawing.SystemColors.Control;
        }
        /// <summary>
        /// Returns the length, the angle and the start point's x and y. With fzjb, the length is
        /// the straight distance and the angle comes from Utility.AngleFromXAxis; without it, the
        /// longer axis extent and 0 or 1.571. Picks at (0, 0) and (300, 400) give 500, or 400 with
        /// 1.571.
        /// </summary>
        double[] MeasuringLength(String info, bool fzjb)
        {
            double[] loc = new double[4];
            double[] ptSt = Utility.GetPoint(info);
            Common.VoicePlayback("请拾取终点位置！");
            double[] ptEd = Utility.GetPoint(ptSt, "");
            Common.VoicePlayback("读取长度成功！");
            double dX = Math.Abs(ptSt[0] - ptEd[0]);
            double dY = Math.Abs(ptSt[1] - ptEd[1]);
            if (fzjb)
            {
                loc[0] = Math.Sqrt(dX * dX + dY * dY);
                loc[1] = Utility.AngleFromXAxis(ptSt, ptEd);
            }
            else
            {
                loc[0] = Math.Max(dX, dY);
                loc[1] = (dX > dY) ? 0 : 1.571;
            }
            loc[2] = ptSt[0];
            loc[3] = ptSt[1];
            return loc;
        }
        /// <summary>
        /// Labels each selected line with its length at its midpoint, unrotated, and each
        /// lightweight polyline segment by segment. An error on one entity is shown, and the
        /// remaining entities still get labels.
        /// </summary>
        void 标注钢筋尺寸_Click(object sender, EventArgs e)
        {
            if (!Apption.Connect1(true, true)) return;
            this.BackColor = System.Drawing.Color.Lime;

            int txt_size = 200;//插入的文字高度
            Common.VoicePlayback("请框选需要标注钢筋长度的两点或多段线！");
            SelectionSet ss = mySelectionSets("Line,LwPolyline", "");
            for (int i = 0; i < ss.Count; i++)
            {
                try
                {
                    if (ss[i].ObjectName == "AcDbLine")
                    {
                        c_Line = ss[i];
                        double[] ppt = new double[3];
                        ppt[0] = (c_Line.StartPoint[0] + c_Line.EndPoint[0]) / 2;
                        ppt[1] = (c_Line.StartPoint[1] + c_Line.EndPoint[1]) / 2;
                        c_Text = Document.AddText(Common.Round(c_Line.Length, 5).ToString(), ppt, (double)txt_size);
                    }
                    else if (ss[i].ObjectName == "AcDbPolyline")
                    {
                        c_PLine = ss[i];
                        DimensionLineSize1(c_PLine, txt_size);
                    }
                }
                catch (Exception e1)
                {
                    System.Windows.Forms.MessageBox.Show(e1.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            this.BackColor = System.Drawing.SystemColors.Control;
        }
        /// <summary>
        /// Labels every straight segment between consecutive vertices; a closed polyline is closed
        /// by repeating the first vertex. Three vertices, closed, give four points, eight values
        /// and segments at i = 0, 2 and 4. Each label is placed as in BiaoZhuChiCun: midpoint,
        /// CalTranslatedPoint shift, then rotation about that point.
        /// </summary>
        void DimensionLineSize1(Entity c_PLine, float bzzg)
        {
            double[] pt = new double[3];
            double[] zb = null;
            if (c_PLine.Closed)
            {
                double[] zb1 = c_PLine.Coordinates;
                zb = new double[zb1.Length + 2];
                zb1.CopyTo(zb, 0); zb[zb1.Length] = zb1[0]; zb[zb1.Length + 1] = zb1[1];
            }
            else zb = c_PLine.Coordinates;
            double[] X = new double[zb.Length / 2]; double[] Y = new double[zb.Length / 2];
            for (int i = 0; i < zb.Length / 2; i++) { X[i] = zb[i * 2]; Y[i] = zb[i * 2 + 1]; }
            Array.Sort(X); Array.Sort(Y);
            double qs1x = (X[0] + X[X.Length - 1]) / 2; double qs1y = (Y[0] + Y[Y.Length - 1]) / 2;
            double x = 0, y = 0;
            // i < zb.Length - 3 keeps zb[i + 3] in range, so the last segment starts at the
            // second-last point.
            for (int i = 0; i < zb.Length - 3; i = i + 2)
            {
                x = Math.Abs(zb[i + 2] - zb[i]);
                y = Math.Abs(zb[i + 3] - zb[i + 1]);
                double s1 = Math.Sqrt(x * x + y * y);
                String bz1 = Common.Round(s1, 5).ToString();
                double tLength = bz1.Length * bzzg * 0.7;
                pt[0] = (zb[i] + zb[i + 2]) / 2;
                pt[1] = (zb[i + 1] + zb[i + 3]) / 2;
                double[] ptSt = new double[3] { zb[i], zb[i + 1], 0 };
                double[] ptEd = new double[3] { zb[i + 2], zb[i + 3], 0 };
                double rt1 = Utility.AngleFromXAxis(ptSt, ptEd);
                int n = bz1.Length;
                pt[0] = (ptSt[0] + ptEd[0]) / 2;
                pt[1] = (ptSt[1] + ptEd[1]) / 2;
                pt = CalTranslatedPoint(pt, rt1, bzzg * 0.25, n * bzzg * 0.3);
                c_Text = Document.AddText(bz1, pt, (double)bzzg);
                c_Text.Rotate(pt, rt1);
            }
        }
        /// <summary>
        /// Leaves the whole pick to Common.PickShape_Info, between the usual connect check and the
        /// colour reset.
        /// </summary>
        void 拾取钢筋数据_Click(object sender, EventArgs e)
        {
            if (!Apption.Connect1(true, true)) return;
            this.BackColor = System.Drawing.Color.Lime;
            Common.PickShape_Info();
            this.BackColor = System.Drawing.SystemColors.Control;
        }
        /// <summary>
        /// Rewrites the part of each matching text made of two signed tokens before a fixed phrase,
        /// keyed on the first '/' in that part. n1 is the character just before that '/'. The
        /// matched part becomes +, n1, 1/4-, n1 and &gt;, followed by the match from that '/'
        /// onward.
        /// </summary>
        void 不伸入支座_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Apption.Connect1(true, true)) return;
                this.BackColor = System.Drawing.Color.Lime;
                Common.VoicePlayback("请框选需要替换的对象！");
                SelectionSet ss = mySelectionSets("text,mtext,multileader", "");
                int n = 0;
                for (int i = 0; i < ss.Count; i++)
                {
                    c_Text = ss[i];
                    if (Regex.IsMatch(c_Text.TextString, "伸至梁端部"))
                    {
                        Match mt = Regex.Match(c_Text.TextString, @"[+-][\w:%%124/-]*\s*[+-][\w:%%124/-]*\s*伸至梁端部");
                        // Without a '/', IndexOf returns -1 and Substring throws. The outer catch
                        // then ends the command, leaving the remaining texts and the label
                        // unchanged.
                        int id = mt.Value.IndexOf('/');
                        String n1 = mt.Value.Substring(id - 1, 1);
                        String n2 = "+" + n1 + "1/4-" + n1 + ">" + mt.Value.Substring(id);
                        c_Text.TextString = c_Text.TextString.Replace(mt.Value, n2);
                        n++;
                    }
                }
                label_hbts.Text = "替换" + n.ToString() + "个字符格式";
            }
            catch { }
            this.BackColor = System.Drawing.SystemColors.Control;
        }

        /// <summary>
        /// Disposes the designer components together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. tabPage5 is added to tabControl1 first and so shows first; label1 sits
        /// outside the tabs at y 264, where the hover handler keeps it; and each button's Name
        /// equals the string the hover handler compares. The Click, Load and FormClosing handlers
        /// are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyntheticalForm));
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.comboBox_tjzf = new System.Windows.Forms.ComboBox();
            this.删除重叠文字 = new System.Windows.Forms.Button();
            this.梁标注分层 = new System.Windows.Forms.Button();
            this.数量统计 = new System.Windows.Forms.Button();
            this.替换钢筋符号 = new System.Windows.Forms.Button();
            this.label20 = new System.Windows.Forms.Label();
            this.textBox_gjfh = new System.Windows.Forms.TextBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label19 = new System.Windows.Forms.Label();
            this.textBox_mc = new System.Windows.Forms.TextBox();
            this.textBox_fbj = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.拾取钢筋数据 = new System.Windows.Forms.Button();
            this.计算钢筋数量 = new System.Windows.Forms.Button();
            this.标注钢筋尺寸 = new System.Windows.Forms.Button();
            this.label16 = new System.Windows.Forms.Label();
            this.textBox_pj = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.textBox_qbj = new System.Windows.Forms.TextBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBox_zg = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.textBox_qsh = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.comboBox_jd = new System.Windows.Forms.ComboBox();
            this.textBox_qz = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.textBox_bcjs = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.textBox_dzl = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textBox_hz = new System.Windows.Forms.TextBox();
            this.逐个编号 = new System.Windows.Forms.Button();
            this.柱编号 = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label15 = new System.Windows.Forms.Label();
            this.comboBox_bhsx = new System.Windows.Forms.ComboBox();
            this.comboBox_xdzf = new System.Windows.Forms.ComboBox();
            this.label18 = new System.Windows.Forms.Label();
            this.梁编号 = new System.Windows.Forms.Button();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.checkBox_fx = new System.Windows.Forms.CheckBox();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.拉勾马凳 = new System.Windows.Forms.Button();
            this.CheckBox3 = new System.Windows.Forms.CheckBox();
            this.CheckBox2 = new System.Windows.Forms.CheckBox();
            this.CheckBox1 = new System.Windows.Forms.CheckBox();
            this.TextBox_d3 = new System.Windows.Forms.TextBox();
            this.TextBox_d2 = new System.Windows.Forms.TextBox();
            this.TextBox_d5 = new System.Windows.Forms.TextBox();
            this.TextBox_d4 = new System.Windows.Forms.TextBox();
            this.TextBox_d1 = new System.Windows.Forms.TextBox();
            this.TextBox_m4 = new System.Windows.Forms.TextBox();
            this.TextBox_m3 = new System.Windows.Forms.TextBox();
            this.TextBox_m2 = new System.Windows.Forms.TextBox();
            this.TextBox_m1 = new System.Windows.Forms.TextBox();
            this.TextBox_lgcd = new System.Windows.Forms.TextBox();
            this.TextBox1 = new System.Windows.Forms.TextBox();
            this.PictureBox1 = new System.Windows.Forms.PictureBox();
            this.Label7 = new System.Windows.Forms.Label();
            this.ComboBox4 = new System.Windows.Forms.ComboBox();
            this.Label6 = new System.Windows.Forms.Label();
            this.ComboBox5 = new System.Windows.Forms.ComboBox();
            this.ComboBox3 = new System.Windows.Forms.ComboBox();
            this.ComboBox2 = new System.Windows.Forms.ComboBox();
            this.Label4 = new System.Windows.Forms.Label();
            this.Label3 = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            this.ComboBox1 = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.不伸入支座 = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label_hbts = new System.Windows.Forms.Label();
            this.progressBar2 = new System.Windows.Forms.ProgressBar();
            this.两行合并 = new System.Windows.Forms.Button();
            this.前后合并 = new System.Windows.Forms.Button();
            this.根数和规格合并 = new System.Windows.Forms.Button();
            this.label26 = new System.Windows.Forms.Label();
            this.柱筋根数核对 = new System.Windows.Forms.Button();
            this.梁支座布筋 = new System.Windows.Forms.Button();
            this.拾取表数据 = new System.Windows.Forms.Button();
            this.拾取数据综合 = new System.Windows.Forms.Button();
            this.拾取长度数据 = new System.Windows.Forms.Button();
            this.标注跨数三分线 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage5.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).BeginInit();
            this.tabPage1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPage5
            // 
            this.tabPage5.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage5.Controls.Add(this.label22);
            this.tabPage5.Controls.Add(this.label21);
            this.tabPage5.Controls.Add(this.comboBox_tjzf);
            this.tabPage5.Controls.Add(this.删除重叠文字);
            this.tabPage5.Controls.Add(this.梁标注分层);
            this.tabPage5.Controls.Add(this.数量统计);
            this.tabPage5.Controls.Add(this.替换钢筋符号);
            this.tabPage5.Controls.Add(this.label20);
            this.tabPage5.Controls.Add(this.textBox_gjfh);
            this.tabPage5.Controls.Add(this.groupBox5);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(348, 223);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.ForeColor = System.Drawing.Color.Gray;
            this.label22.Location = new System.Drawing.Point(207, 72);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(23, 12);
            this.label22.TabIndex = 43;
            this.label22.Text = "";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.ForeColor = System.Drawing.Color.Gray;
            this.label21.Location = new System.Drawing.Point(207, 207);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(23, 12);
            this.label21.TabIndex = 21;
            this.label21.Text = "";
            // 
            // comboBox_tjzf
            // 
            this.comboBox_tjzf.FormattingEnabled = true;
            this.comboBox_tjzf.Items.AddRange(new object[] {
            "",
            "",
            "",
            "",
            "",
            "",
            ""});
            this.comboBox_tjzf.Location = new System.Drawing.Point(264, 86);
            this.comboBox_tjzf.Name = "comboBox_tjzf";
            this.comboBox_tjzf.Size = new System.Drawing.Size(45, 20);
            this.comboBox_tjzf.TabIndex = 42;
            // 
            // 删除重叠文字
            // 
            this.删除重叠文字.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.删除重叠文字.ForeColor = System.Drawing.SystemColors.ControlText;
            this.删除重叠文字.Location = new System.Drawing.Point(209, 179);
            this.删除重叠文字.Name = "删除重叠文字";
            this.删除重叠文字.Size = new System.Drawing.Size(100, 26);
            this.删除重叠文字.TabIndex = 21;
            this.删除重叠文字.Text = "删除重叠文字";
            this.删除重叠文字.UseVisualStyleBackColor = false;
            this.删除重叠文字.Click += new System.EventHandler(this.删除重叠文字_Click);
            // 
            // 梁标注分层
            // 
            this.梁标注分层.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.梁标注分层.ForeColor = System.Drawing.SystemColors.ControlText;
            this.梁标注分层.Location = new System.Drawing.Point(209, 149);
            this.梁标注分层.Name = "梁标注分层";
            this.梁标注分层.Size = new System.Drawing.Size(100, 26);
            this.梁标注分层.TabIndex = 20;
            this.梁标注分层.Text = "梁标注分层";
            this.梁标注分层.UseVisualStyleBackColor = false;
            this.梁标注分层.Click += new System.EventHandler(this.梁标注分层_Click);
            // 
            // 数量统计
            // 
            this.数量统计.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.数量统计.ForeColor = System.Drawing.SystemColors.ControlText;
            this.数量统计.Location = new System.Drawing.Point(209, 110);
            this.数量统计.Name = "数量统计";
            this.数量统计.Size = new System.Drawing.Size(100, 26);
            this.数量统计.TabIndex = 22;
            this.数量统计.Text = "数量统计";
            this.数量统计.UseVisualStyleBackColor = false;
            this.数量统计.Click += new System.EventHandler(this.数量统计_Click);
            // 
            // 替换钢筋符号
            // 
            this.替换钢筋符号.BackColor = System.Drawing.Color.WhiteSmoke;
            this.替换钢筋符号.Location = new System.Drawing.Point(209, 44);
            this.替换钢筋符号.Name = "替换钢筋符号";
            this.替换钢筋符号.Size = new System.Drawing.Size(103, 26);
            this.替换钢筋符号.TabIndex = 19;
            this.替换钢筋符号.Text = "替换钢筋符号";
            this.替换钢筋符号.UseVisualStyleBackColor = false;
            this.替换钢筋符号.Click += new System.EventHandler(this.替换钢筋符号_Click);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(205, 89);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(53, 12);
            this.label20.TabIndex = 41;
            this.label20.Text = "";
            // 
            // textBox_gjfh
            // 
            this.textBox_gjfh.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_gjfh.Location = new System.Drawing.Point(209, 17);
            this.textBox_gjfh.Name = "textBox_gjfh";
            this.textBox_gjfh.Size = new System.Drawing.Size(103, 24);
            this.textBox_gjfh.TabIndex = 15;
            this.textBox_gjfh.Text = "";
            this.textBox_gjfh.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label19);
            this.groupBox5.Controls.Add(this.textBox_mc);
            this.groupBox5.Controls.Add(this.textBox_fbj);
            this.groupBox5.Controls.Add(this.label25);
            this.groupBox5.Controls.Add(this.拾取钢筋数据);
            this.groupBox5.Controls.Add(this.计算钢筋数量);
            this.groupBox5.Controls.Add(this.标注钢筋尺寸);
            this.groupBox5.Controls.Add(this.label16);
            this.groupBox5.Controls.Add(this.textBox_pj);
            this.groupBox5.Controls.Add(this.label17);
            this.groupBox5.Controls.Add(this.textBox_qbj);
            this.groupBox5.Location = new System.Drawing.Point(19, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(149, 212);
            this.groupBox5.TabIndex = 14;
            this.groupBox5.TabStop = false;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(12, 19);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(41, 12);
            this.label19.TabIndex = 19;
            this.label19.Text = "";
            // 
            // textBox_mc
            // 
            this.textBox_mc.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textBox_mc.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_mc.Location = new System.Drawing.Point(59, 15);
            this.textBox_mc.Name = "textBox_mc";
            this.textBox_mc.Size = new System.Drawing.Size(70, 21);
            this.textBox_mc.TabIndex = 20;
            this.textBox_mc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_fbj
            // 
            this.textBox_fbj.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textBox_fbj.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_fbj.Location = new System.Drawing.Point(59, 93);
            this.textBox_fbj.Name = "textBox_fbj";
            this.textBox_fbj.Size = new System.Drawing.Size(70, 21);
            this.textBox_fbj.TabIndex = 18;
            this.textBox_fbj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(12, 96);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(41, 12);
            this.label25.TabIndex = 17;
            this.label25.Text = "";
            // 
            // 拾取钢筋数据
            // 
            this.拾取钢筋数据.BackColor = System.Drawing.Color.WhiteSmoke;
            this.拾取钢筋数据.Location = new System.Drawing.Point(23, 178);
            this.拾取钢筋数据.Name = "拾取钢筋数据";
            this.拾取钢筋数据.Size = new System.Drawing.Size(105, 26);
            this.拾取钢筋数据.TabIndex = 16;
            this.拾取钢筋数据.Text = "拾取钢筋数据";
            this.拾取钢筋数据.UseVisualStyleBackColor = false;
            this.拾取钢筋数据.Click += new System.EventHandler(this.拾取钢筋数据_Click);
            // 
            // 计算钢筋数量
            // 
            this.计算钢筋数量.BackColor = System.Drawing.Color.WhiteSmoke;
            this.计算钢筋数量.Location = new System.Drawing.Point(23, 120);
            this.计算钢筋数量.Name = "计算钢筋数量";
            this.计算钢筋数量.Size = new System.Drawing.Size(105, 26);
            this.计算钢筋数量.TabIndex = 8;
            this.计算钢筋数量.Text = "计算钢筋数量";
            this.计算钢筋数量.UseVisualStyleBackColor = false;
            this.计算钢筋数量.Click += new System.EventHandler(this.计算钢筋数量_Click);
            // 
            // 标注钢筋尺寸
            // 
            this.标注钢筋尺寸.BackColor = System.Drawing.Color.WhiteSmoke;
            this.标注钢筋尺寸.Location = new System.Drawing.Point(23, 149);
            this.标注钢筋尺寸.Name = "标注钢筋尺寸";
            this.标注钢筋尺寸.Size = new System.Drawing.Size(105, 26);
            this.标注钢筋尺寸.TabIndex = 15;
            this.标注钢筋尺寸.Text = "标注钢筋尺寸";
            this.标注钢筋尺寸.UseVisualStyleBackColor = false;
            this.标注钢筋尺寸.Click += new System.EventHandler(this.标注钢筋尺寸_Click);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(12, 45);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(41, 12);
            this.label16.TabIndex = 8;
            this.label16.Text = "";
            // 
            // textBox_pj
            // 
            this.textBox_pj.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textBox_pj.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_pj.Location = new System.Drawing.Point(59, 41);
            this.textBox_pj.Name = "textBox_pj";
            this.textBox_pj.Size = new System.Drawing.Size(70, 21);
            this.textBox_pj.TabIndex = 9;
            this.textBox_pj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(12, 70);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(41, 12);
            this.label17.TabIndex = 11;
            this.label17.Text = "";
            // 
            // textBox_qbj
            // 
            this.textBox_qbj.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textBox_qbj.Location = new System.Drawing.Point(59, 67);
            this.textBox_qbj.Name = "textBox_qbj";
            this.textBox_qbj.Size = new System.Drawing.Size(70, 21);
            this.textBox_qbj.TabIndex = 10;
            this.textBox_qbj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage3.Controls.Add(this.groupBox3);
            this.tabPage3.Controls.Add(this.groupBox2);
            this.tabPage3.Controls.Add(this.逐个编号);
            this.tabPage3.Controls.Add(this.柱编号);
            this.tabPage3.Controls.Add(this.groupBox1);
            this.tabPage3.Controls.Add(this.梁编号);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(348, 223);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.textBox_zg);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.textBox_qsh);
            this.groupBox3.Location = new System.Drawing.Point(25, 13);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(141, 75);
            this.groupBox3.TabIndex = 35;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(19, 19);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(41, 12);
            this.label8.TabIndex = 29;
            this.label8.Text = "";
            // 
            // textBox_zg
            // 
            this.textBox_zg.Location = new System.Drawing.Point(66, 16);
            this.textBox_zg.Name = "textBox_zg";
            this.textBox_zg.Size = new System.Drawing.Size(53, 21);
            this.textBox_zg.TabIndex = 28;
            this.textBox_zg.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(19, 47);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(41, 12);
            this.label11.TabIndex = 21;
            this.label11.Text = "";
            // 
            // textBox_qsh
            // 
            this.textBox_qsh.Location = new System.Drawing.Point(66, 44);
            this.textBox_qsh.Name = "textBox_qsh";
            this.textBox_qsh.Size = new System.Drawing.Size(53, 21);
            this.textBox_qsh.TabIndex = 25;
            this.textBox_qsh.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.comboBox_jd);
            this.groupBox2.Controls.Add(this.textBox_qz);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.textBox_bcjs);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.textBox_dzl);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.textBox_hz);
            this.groupBox2.Location = new System.Drawing.Point(185, 13);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(139, 166);
            this.groupBox2.TabIndex = 34;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(9, 25);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(53, 12);
            this.label14.TabIndex = 16;
            this.label14.Text = "";
            // 
            // comboBox_jd
            // 
            this.comboBox_jd.FormattingEnabled = true;
            this.comboBox_jd.Items.AddRange(new object[] {
            "",
            "",
            ""});
            this.comboBox_jd.Location = new System.Drawing.Point(68, 21);
            this.comboBox_jd.Name = "comboBox_jd";
            this.comboBox_jd.Size = new System.Drawing.Size(53, 20);
            this.comboBox_jd.TabIndex = 17;
            // 
            // textBox_qz
            // 
            this.textBox_qz.Location = new System.Drawing.Point(68, 48);
            this.textBox_qz.Name = "textBox_qz";
            this.textBox_qz.Size = new System.Drawing.Size(53, 21);
            this.textBox_qz.TabIndex = 18;
            this.textBox_qz.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(9, 53);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(53, 12);
            this.label13.TabIndex = 19;
            this.label13.Text = "";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(9, 81);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(53, 12);
            this.label12.TabIndex = 20;
            this.label12.Text = "";
            // 
            // textBox_bcjs
            // 
            this.textBox_bcjs.Location = new System.Drawing.Point(68, 132);
            this.textBox_bcjs.Name = "textBox_bcjs";
            this.textBox_bcjs.Size = new System.Drawing.Size(53, 21);
            this.textBox_bcjs.TabIndex = 27;
            this.textBox_bcjs.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(16, 109);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(41, 12);
            this.label10.TabIndex = 22;
            this.label10.Text = "";
            // 
            // textBox_dzl
            // 
            this.textBox_dzl.Location = new System.Drawing.Point(68, 104);
            this.textBox_dzl.Name = "textBox_dzl";
            this.textBox_dzl.Size = new System.Drawing.Size(53, 21);
            this.textBox_dzl.TabIndex = 26;
            this.textBox_dzl.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(9, 137);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(53, 12);
            this.label9.TabIndex = 23;
            this.label9.Text = "";
            // 
            // textBox_hz
            // 
            this.textBox_hz.Location = new System.Drawing.Point(68, 76);
            this.textBox_hz.Name = "textBox_hz";
            this.textBox_hz.Size = new System.Drawing.Size(53, 21);
            this.textBox_hz.TabIndex = 24;
            this.textBox_hz.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // 逐个编号
            // 
            this.逐个编号.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.逐个编号.Location = new System.Drawing.Point(214, 185);
            this.逐个编号.Name = "逐个编号";
            this.逐个编号.Size = new System.Drawing.Size(80, 26);
            this.逐个编号.TabIndex = 15;
            this.逐个编号.Text = "逐个编号";
            this.逐个编号.UseVisualStyleBackColor = false;
            this.逐个编号.Click += new System.EventHandler(this.逐个编号_Click);
            // 
            // 柱编号
            // 
            this.柱编号.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.柱编号.Location = new System.Drawing.Point(94, 185);
            this.柱编号.Name = "柱编号";
            this.柱编号.Size = new System.Drawing.Size(70, 26);
            this.柱编号.TabIndex = 33;
            this.柱编号.Text = "柱编号";
            this.柱编号.UseVisualStyleBackColor = false;
            this.柱编号.Click += new System.EventHandler(this.柱编号_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.comboBox_bhsx);
            this.groupBox1.Controls.Add(this.comboBox_xdzf);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Location = new System.Drawing.Point(25, 97);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(141, 82);
            this.groupBox1.TabIndex = 30;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(10, 52);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(53, 12);
            this.label15.TabIndex = 40;
            this.label15.Text = "";
            // 
            // comboBox_bhsx
            // 
            this.comboBox_bhsx.FormattingEnabled = true;
            this.comboBox_bhsx.Items.AddRange(new object[] {
            "",
            "",
            ""});
            this.comboBox_bhsx.Location = new System.Drawing.Point(69, 49);
            this.comboBox_bhsx.Name = "comboBox_bhsx";
            this.comboBox_bhsx.Size = new System.Drawing.Size(53, 20);
            this.comboBox_bhsx.TabIndex = 39;
            // 
            // comboBox_xdzf
            // 
            this.comboBox_xdzf.FormattingEnabled = true;
            this.comboBox_xdzf.Items.AddRange(new object[] {
            "",
            "",
            "",
            "",
            "",
            "",
            ""});
            this.comboBox_xdzf.Location = new System.Drawing.Point(69, 23);
            this.comboBox_xdzf.Name = "comboBox_xdzf";
            this.comboBox_xdzf.Size = new System.Drawing.Size(53, 20);
            this.comboBox_xdzf.TabIndex = 34;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(10, 26);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(53, 12);
            this.label18.TabIndex = 33;
            this.label18.Text = "";
            // 
            // 梁编号
            // 
            this.梁编号.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.梁编号.Location = new System.Drawing.Point(27, 185);
            this.梁编号.Name = "梁编号";
            this.梁编号.Size = new System.Drawing.Size(60, 26);
            this.梁编号.TabIndex = 32;
            this.梁编号.Text = "梁编号";
            this.梁编号.UseVisualStyleBackColor = false;
            this.梁编号.Click += new System.EventHandler(this.梁编号_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.checkBox_fx);
            this.tabPage2.Controls.Add(this.checkBox4);
            this.tabPage2.Controls.Add(this.拉勾马凳);
            this.tabPage2.Controls.Add(this.CheckBox3);
            this.tabPage2.Controls.Add(this.CheckBox2);
            this.tabPage2.Controls.Add(this.CheckBox1);
            this.tabPage2.Controls.Add(this.TextBox_d3);
            this.tabPage2.Controls.Add(this.TextBox_d2);
            this.tabPage2.Controls.Add(this.TextBox_d5);
            this.tabPage2.Controls.Add(this.TextBox_d4);
            this.tabPage2.Controls.Add(this.TextBox_d1);
            this.tabPage2.Controls.Add(this.TextBox_m4);
            this.tabPage2.Controls.Add(this.TextBox_m3);
            this.tabPage2.Controls.Add(this.TextBox_m2);
            this.tabPage2.Controls.Add(this.TextBox_m1);
            this.tabPage2.Controls.Add(this.TextBox_lgcd);
            this.tabPage2.Controls.Add(this.TextBox1);
            this.tabPage2.Controls.Add(this.PictureBox1);
            this.tabPage2.Controls.Add(this.Label7);
            this.tabPage2.Controls.Add(this.ComboBox4);
            this.tabPage2.Controls.Add(this.Label6);
            this.tabPage2.Controls.Add(this.ComboBox5);
            this.tabPage2.Controls.Add(this.ComboBox3);
            this.tabPage2.Controls.Add(this.ComboBox2);
            this.tabPage2.Controls.Add(this.Label4);
            this.tabPage2.Controls.Add(this.Label3);
            this.tabPage2.Controls.Add(this.Label2);
            this.tabPage2.Controls.Add(this.ComboBox1);
            this.tabPage2.Controls.Add(this.label5);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(348, 223);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "";
            // 
            // checkBox_fx
            // 
            this.checkBox_fx.AutoSize = true;
            this.checkBox_fx.BackColor = System.Drawing.Color.White;
            this.checkBox_fx.Location = new System.Drawing.Point(290, 26);
            this.checkBox_fx.Name = "checkBox_fx";
            this.checkBox_fx.Size = new System.Drawing.Size(36, 28);
            this.checkBox_fx.TabIndex = 81;
            this.checkBox_fx.Text = "";
            this.checkBox_fx.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.checkBox_fx.UseVisualStyleBackColor = false;
            // 
            // checkBox4
            // 
            this.checkBox4.AutoSize = true;
            this.checkBox4.Location = new System.Drawing.Point(78, 192);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new System.Drawing.Size(72, 16);
            this.checkBox4.TabIndex = 80;
            this.checkBox4.Text = "";
            this.checkBox4.UseVisualStyleBackColor = true;
            // 
            // 拉勾马凳
            // 
            this.拉勾马凳.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.拉勾马凳.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.拉勾马凳.Location = new System.Drawing.Point(204, 183);
            this.拉勾马凳.Name = "拉勾马凳";
            this.拉勾马凳.Size = new System.Drawing.Size(85, 28);
            this.拉勾马凳.TabIndex = 79;
            this.拉勾马凳.Text = "拉勾马凳";
            this.拉勾马凳.UseVisualStyleBackColor = false;
            this.拉勾马凳.Click += new System.EventHandler(this.拉勾马凳_Click);
            // 
            // CheckBox3
            // 
            this.CheckBox3.AutoSize = true;
            this.CheckBox3.Location = new System.Drawing.Point(180, 123);
            this.CheckBox3.Name = "CheckBox3";
            this.CheckBox3.Size = new System.Drawing.Size(15, 14);
            this.CheckBox3.TabIndex = 78;
            this.CheckBox3.UseVisualStyleBackColor = true;
            // 
            // CheckBox2
            // 
            this.CheckBox2.AutoSize = true;
            this.CheckBox2.Location = new System.Drawing.Point(180, 79);
            this.CheckBox2.Name = "CheckBox2";
            this.CheckBox2.Size = new System.Drawing.Size(15, 14);
            this.CheckBox2.TabIndex = 77;
            this.CheckBox2.UseVisualStyleBackColor = true;
            // 
            // CheckBox1
            // 
            this.CheckBox1.AutoSize = true;
            this.CheckBox1.Location = new System.Drawing.Point(180, 35);
            this.CheckBox1.Name = "CheckBox1";
            this.CheckBox1.Size = new System.Drawing.Size(15, 14);
            this.CheckBox1.TabIndex = 75;
            this.CheckBox1.UseVisualStyleBackColor = true;
            // 
            // TextBox_d3
            // 
            this.TextBox_d3.BackColor = System.Drawing.Color.White;
            this.TextBox_d3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TextBox_d3.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TextBox_d3.Location = new System.Drawing.Point(237, 117);
            this.TextBox_d3.Name = "TextBox_d3";
            this.TextBox_d3.Size = new System.Drawing.Size(30, 16);
            this.TextBox_d3.TabIndex = 72;
            this.TextBox_d3.Text = "";
            this.TextBox_d3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // TextBox_d2
            // 
            this.TextBox_d2.BackColor = System.Drawing.Color.White;
            this.TextBox_d2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TextBox_d2.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TextBox_d2.Location = new System.Drawing.Point(230, 153);
            this.TextBox_d2.Name = "TextBox_d2";
            this.TextBox_d2.Size = new System.Drawing.Size(30, 16);
            this.TextBox_d2.TabIndex = 71;
            this.TextBox_d2.Text = "";
            // 
            // TextBox_d5
            // 
            this.TextBox_d5.BackColor = System.Drawing.Color.White;
            this.TextBox_d5.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TextBox_d5.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TextBox_d5.Location = new System.Drawing.Point(292, 153);
            this.TextBox_d5.Name = "TextBox_d5";
            this.TextBox_d5.Size = new System.Drawing.Size(30, 16);
            this.TextBox_d5.TabIndex = 74;
            this.TextBox_d5.Text = "";
            // 
            // TextBox_d4
            // 
            this.TextBox_d4.BackColor = System.Drawing.Color.White;
            this.TextBox_d4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TextBox_d4.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TextBox_d4.Location = new System.Drawing.Point(248, 139);
            this.TextBox_d4.Name = "TextBox_d4";
            this.TextBox_d4.Size = new System.Drawing.Size(30, 16);
            this.TextBox_d4.TabIndex = 73;
            this.TextBox_d4.Text = "";
            this.TextBox_d4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // TextBox_d1
            // 
            this.TextBox_d1.BackColor = System.Drawing.Color.White;
            this.TextBox_d1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TextBox_d1.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TextBox_d1.Location = new System.Drawing.Point(186, 139);
            this.TextBox_d1.Name = "TextBox_d1";
            this.TextBox_d1.Size = new System.Drawing.Size(30, 16);
            this.TextBox_d1.TabIndex = 70;
            this.TextBox_d1.Text = "";
            this.TextBox_d1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // TextBox_m4
            // 
            this.TextBox_m4.BackColor = System.Drawing.Color.White;
            this.TextBox_m4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TextBox_m4.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TextBox_m4.Location = new System.Drawing.Point(279, 95);
            this.TextBox_m4.Name = "TextBox_m4";
            this.TextBox_m4.Size = new System.Drawing.Size(30, 16);
            this.TextBox_m4.TabIndex = 69;
            this.TextBox_m4.Text = "";
            // 
            // TextBox_m3
            // 
            this.TextBox_m3.BackColor = System.Drawing.Color.White;
            this.TextBox_m3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TextBox_m3.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TextBox_m3.Location = new System.Drawing.Point(267, 79);
            this.TextBox_m3.Name = "TextBox_m3";
            this.TextBox_m3.Size = new System.Drawing.Size(30, 16);
            this.TextBox_m3.TabIndex = 68;
            this.TextBox_m3.Text = "";
            // 
            // TextBox_m2
            // 
            this.TextBox_m2.BackColor = System.Drawing.Color.White;
            this.TextBox_m2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TextBox_m2.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TextBox_m2.Location = new System.Drawing.Point(236, 60);
            this.TextBox_m2.Name = "TextBox_m2";
            this.TextBox_m2.Size = new System.Drawing.Size(30, 16);
            this.TextBox_m2.TabIndex = 67;
            this.TextBox_m2.Text = "";
            this.TextBox_m2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // TextBox_m1
            // 
            this.TextBox_m1.BackColor = System.Drawing.Color.White;
            this.TextBox_m1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TextBox_m1.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TextBox_m1.Location = new System.Drawing.Point(200, 89);
            this.TextBox_m1.Name = "TextBox_m1";
            this.TextBox_m1.Size = new System.Drawing.Size(30, 16);
            this.TextBox_m1.TabIndex = 66;
            this.TextBox_m1.Text = "";
            this.TextBox_m1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // TextBox_lgcd
            // 
            this.TextBox_lgcd.BackColor = System.Drawing.Color.White;
            this.TextBox_lgcd.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TextBox_lgcd.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TextBox_lgcd.Location = new System.Drawing.Point(237, 38);
            this.TextBox_lgcd.Name = "TextBox_lgcd";
            this.TextBox_lgcd.Size = new System.Drawing.Size(30, 16);
            this.TextBox_lgcd.TabIndex = 65;
            this.TextBox_lgcd.Text = "";
            this.TextBox_lgcd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // TextBox1
            // 
            this.TextBox1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TextBox1.Location = new System.Drawing.Point(72, 14);
            this.TextBox1.Name = "TextBox1";
            this.TextBox1.Size = new System.Drawing.Size(90, 21);
            this.TextBox1.TabIndex = 53;
            this.TextBox1.Text = "";
            this.TextBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // PictureBox1
            // 
            this.PictureBox1.BackColor = System.Drawing.Color.White;
            this.PictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("PictureBox1.Image")));
            this.PictureBox1.Location = new System.Drawing.Point(171, 14);
            this.PictureBox1.Name = "PictureBox1";
            this.PictureBox1.Size = new System.Drawing.Size(160, 160);
            this.PictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.PictureBox1.TabIndex = 76;
            this.PictureBox1.TabStop = false;
            // 
            // Label7
            // 
            this.Label7.AutoSize = true;
            this.Label7.Location = new System.Drawing.Point(15, 133);
            this.Label7.Name = "Label7";
            this.Label7.Size = new System.Drawing.Size(53, 12);
            this.Label7.TabIndex = 63;
            this.Label7.Text = "";
            // 
            // ComboBox4
            // 
            this.ComboBox4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ComboBox4.FormattingEnabled = true;
            this.ComboBox4.Items.AddRange(new object[] {
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            ""});
            this.ComboBox4.Location = new System.Drawing.Point(72, 128);
            this.ComboBox4.Name = "ComboBox4";
            this.ComboBox4.Size = new System.Drawing.Size(90, 20);
            this.ComboBox4.TabIndex = 57;
            this.ComboBox4.Text = "";
            // 
            // Label6
            // 
            this.Label6.AutoSize = true;
            this.Label6.Location = new System.Drawing.Point(15, 161);
            this.Label6.Name = "Label6";
            this.Label6.Size = new System.Drawing.Size(53, 12);
            this.Label6.TabIndex = 64;
            this.Label6.Text = "";
            // 
            // ComboBox5
            // 
            this.ComboBox5.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ComboBox5.FormattingEnabled = true;
            this.ComboBox5.Items.AddRange(new object[] {
            "",
            "",
            ""});
            this.ComboBox5.Location = new System.Drawing.Point(72, 156);
            this.ComboBox5.Name = "ComboBox5";
            this.ComboBox5.Size = new System.Drawing.Size(90, 20);
            this.ComboBox5.TabIndex = 58;
            this.ComboBox5.Text = "";
            // 
            // ComboBox3
            // 
            this.ComboBox3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ComboBox3.FormattingEnabled = true;
            this.ComboBox3.Items.AddRange(new object[] {
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            ""});
            this.ComboBox3.Location = new System.Drawing.Point(72, 100);
            this.ComboBox3.Name = "ComboBox3";
            this.ComboBox3.Size = new System.Drawing.Size(90, 20);
            this.ComboBox3.TabIndex = 56;
            this.ComboBox3.Text = "";
            // 
            // ComboBox2
            // 
            this.ComboBox2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ComboBox2.FormattingEnabled = true;
            this.ComboBox2.Items.AddRange(new object[] {
            "正选马凳",
            "斜选马凳"});
            this.ComboBox2.Location = new System.Drawing.Point(72, 72);
            this.ComboBox2.Name = "ComboBox2";
            this.ComboBox2.Size = new System.Drawing.Size(90, 20);
            this.ComboBox2.TabIndex = 55;
            this.ComboBox2.Text = "";
            // 
            // Label4
            // 
            this.Label4.AutoSize = true;
            this.Label4.Location = new System.Drawing.Point(15, 105);
            this.Label4.Name = "Label4";
            this.Label4.Size = new System.Drawing.Size(53, 12);
            this.Label4.TabIndex = 62;
            this.Label4.Text = "";
            // 
            // Label3
            // 
            this.Label3.AutoSize = true;
            this.Label3.Location = new System.Drawing.Point(15, 77);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(53, 12);
            this.Label3.TabIndex = 61;
            this.Label3.Text = "";
            // 
            // Label2
            // 
            this.Label2.AutoSize = true;
            this.Label2.Location = new System.Drawing.Point(15, 48);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(53, 12);
            this.Label2.TabIndex = 60;
            this.Label2.Text = "";
            // 
            // ComboBox1
            // 
            this.ComboBox1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ComboBox1.FormattingEnabled = true;
            this.ComboBox1.Items.AddRange(new object[] {
            "",
            "",
            "",
            "",
            ""});
            this.ComboBox1.Location = new System.Drawing.Point(72, 43);
            this.ComboBox1.Name = "ComboBox1";
            this.ComboBox1.Size = new System.Drawing.Size(90, 22);
            this.ComboBox1.TabIndex = 54;
            this.ComboBox1.Text = "";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(15, 19);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 59;
            this.label5.Text = "";
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.不伸入支座);
            this.tabPage1.Controls.Add(this.groupBox4);
            this.tabPage1.Controls.Add(this.label26);
            this.tabPage1.Controls.Add(this.柱筋根数核对);
            this.tabPage1.Controls.Add(this.梁支座布筋);
            this.tabPage1.Controls.Add(this.拾取表数据);
            this.tabPage1.Controls.Add(this.拾取数据综合);
            this.tabPage1.Controls.Add(this.拾取长度数据);
            this.tabPage1.Controls.Add(this.标注跨数三分线);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(348, 223);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "";
            // 
            // 不伸入支座
            // 
            this.不伸入支座.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.不伸入支座.ForeColor = System.Drawing.SystemColors.ControlText;
            this.不伸入支座.Location = new System.Drawing.Point(15, 186);
            this.不伸入支座.Name = "不伸入支座";
            this.不伸入支座.Size = new System.Drawing.Size(100, 28);
            this.不伸入支座.TabIndex = 31;
            this.不伸入支座.Text = "不伸入支座";
            this.不伸入支座.UseVisualStyleBackColor = false;
            this.不伸入支座.Click += new System.EventHandler(this.不伸入支座_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label_hbts);
            this.groupBox4.Controls.Add(this.progressBar2);
            this.groupBox4.Controls.Add(this.两行合并);
            this.groupBox4.Controls.Add(this.前后合并);
            this.groupBox4.Controls.Add(this.根数和规格合并);
            this.groupBox4.Location = new System.Drawing.Point(9, 6);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(325, 100);
            this.groupBox4.TabIndex = 30;
            this.groupBox4.TabStop = false;
            // 
            // label_hbts
            // 
            this.label_hbts.AutoSize = true;
            this.label_hbts.ForeColor = System.Drawing.Color.Gray;
            this.label_hbts.Location = new System.Drawing.Point(59, 42);
            this.label_hbts.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label_hbts.Name = "label_hbts";
            this.label_hbts.Size = new System.Drawing.Size(233, 12);
            this.label_hbts.TabIndex = 28;
            this.label_hbts.Text = "";
            // 
            // progressBar2
            // 
            this.progressBar2.Location = new System.Drawing.Point(7, 21);
            this.progressBar2.Name = "progressBar2";
            this.progressBar2.Size = new System.Drawing.Size(309, 18);
            this.progressBar2.TabIndex = 23;
            // 
            // 两行合并
            // 
            this.两行合并.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.两行合并.Location = new System.Drawing.Point(218, 57);
            this.两行合并.Name = "两行合并";
            this.两行合并.Size = new System.Drawing.Size(100, 26);
            this.两行合并.TabIndex = 27;
            this.两行合并.Text = "两行合并";
            this.两行合并.UseVisualStyleBackColor = false;
            this.两行合并.Click += new System.EventHandler(this.两行合并_Click);
            // 
            // 前后合并
            // 
            this.前后合并.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.前后合并.Location = new System.Drawing.Point(6, 58);
            this.前后合并.Name = "前后合并";
            this.前后合并.Size = new System.Drawing.Size(100, 26);
            this.前后合并.TabIndex = 24;
            this.前后合并.Text = "前后合并";
            this.前后合并.UseVisualStyleBackColor = false;
            this.前后合并.Click += new System.EventHandler(this.前后合并_Click);
            // 
            // 根数和规格合并
            // 
            this.根数和规格合并.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.根数和规格合并.Location = new System.Drawing.Point(112, 58);
            this.根数和规格合并.Name = "根数和规格合并";
            this.根数和规格合并.Size = new System.Drawing.Size(100, 26);
            this.根数和规格合并.TabIndex = 26;
            this.根数和规格合并.Text = "根数和规格合并";
            this.根数和规格合并.UseVisualStyleBackColor = false;
            this.根数和规格合并.Click += new System.EventHandler(this.根数和规格合并_Click);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(12, 27);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(0, 12);
            this.label26.TabIndex = 25;
            // 
            // 柱筋根数核对
            // 
            this.柱筋根数核对.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.柱筋根数核对.ForeColor = System.Drawing.SystemColors.ControlText;
            this.柱筋根数核对.Location = new System.Drawing.Point(15, 118);
            this.柱筋根数核对.Name = "柱筋根数核对";
            this.柱筋根数核对.Size = new System.Drawing.Size(100, 28);
            this.柱筋根数核对.TabIndex = 11;
            this.柱筋根数核对.Text = "柱筋根数核对";
            this.柱筋根数核对.UseVisualStyleBackColor = false;
            this.柱筋根数核对.Click += new System.EventHandler(this.柱筋根数核对_Click);
            // 
            // 梁支座布筋
            // 
            this.梁支座布筋.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.梁支座布筋.ForeColor = System.Drawing.SystemColors.ControlText;
            this.梁支座布筋.Location = new System.Drawing.Point(15, 152);
            this.梁支座布筋.Name = "梁支座布筋";
            this.梁支座布筋.Size = new System.Drawing.Size(100, 28);
            this.梁支座布筋.TabIndex = 19;
            this.梁支座布筋.Text = "梁支座布筋";
            this.梁支座布筋.UseVisualStyleBackColor = false;
            this.梁支座布筋.Click += new System.EventHandler(this.梁支座布筋_Click);
            // 
            // 拾取表数据
            // 
            this.拾取表数据.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.拾取表数据.ForeColor = System.Drawing.SystemColors.ControlText;
            this.拾取表数据.Location = new System.Drawing.Point(121, 118);
            this.拾取表数据.Name = "拾取表数据";
            this.拾取表数据.Size = new System.Drawing.Size(100, 28);
            this.拾取表数据.TabIndex = 12;
            this.拾取表数据.Text = "拾取表数据";
            this.拾取表数据.UseVisualStyleBackColor = false;
            this.拾取表数据.Click += new System.EventHandler(this.拾取表数据_Click);
            // 
            // 拾取数据综合
            // 
            this.拾取数据综合.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.拾取数据综合.ForeColor = System.Drawing.SystemColors.ControlText;
            this.拾取数据综合.Location = new System.Drawing.Point(227, 118);
            this.拾取数据综合.Name = "拾取数据综合";
            this.拾取数据综合.Size = new System.Drawing.Size(100, 28);
            this.拾取数据综合.TabIndex = 13;
            this.拾取数据综合.Text = "拾取数据综合";
            this.拾取数据综合.UseVisualStyleBackColor = false;
            this.拾取数据综合.Click += new System.EventHandler(this.拾取数据综合_Click);
            // 
            // 拾取长度数据
            // 
            this.拾取长度数据.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.拾取长度数据.ForeColor = System.Drawing.SystemColors.ControlText;
            this.拾取长度数据.Location = new System.Drawing.Point(227, 152);
            this.拾取长度数据.Name = "拾取长度数据";
            this.拾取长度数据.Size = new System.Drawing.Size(100, 28);
            this.拾取长度数据.TabIndex = 16;
            this.拾取长度数据.Text = "拾取长度数据";
            this.拾取长度数据.UseVisualStyleBackColor = false;
            this.拾取长度数据.Click += new System.EventHandler(this.拾取长度数据_Click);
            // 
            // 标注跨数三分线
            // 
            this.标注跨数三分线.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.标注跨数三分线.ForeColor = System.Drawing.SystemColors.ControlText;
            this.标注跨数三分线.Location = new System.Drawing.Point(121, 152);
            this.标注跨数三分线.Name = "标注跨数三分线";
            this.标注跨数三分线.Size = new System.Drawing.Size(100, 28);
            this.标注跨数三分线.TabIndex = 15;
            this.标注跨数三分线.Text = "标注跨数三分线";
            this.标注跨数三分线.UseVisualStyleBackColor = false;
            this.标注跨数三分线.Click += new System.EventHandler(this.标注跨数三分线_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Gray;
            this.label1.Location = new System.Drawing.Point(34, 264);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(23, 12);
            this.label1.TabIndex = 17;
            this.label1.Text = "";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(356, 249);
            this.tabControl1.TabIndex = 20;
            // 
            // SyntheticalForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(381, 284);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.label1);
            this.Name = "SyntheticalForm";
            this.Text = "";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SyntheticalForm_FormClosing);
            this.Load += new System.EventHandler(this.SyntheticalForm_Load);
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).EndInit();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
