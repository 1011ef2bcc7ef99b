/*
 * Shows a vertical elevation of the floors in PillarForm.FloorGridView on a Forming canvas, with
 * SignalSteel figures placed left to right along X. The constructor loads the steels from
 * FloorGridView.SignalSteels, and DrawLouCeng repaints the floor lines on every redraw through
 * StartDraw. Toolbar buttons start editor commands through mForm.Command: insert, copy, ruler, and
 * joint editing, where joint editing is triggered by a window message. The static fields __Jb and
 * __Type carry the toolbar choice into the static PutGangJin. Save writes the steels back to
 * FloorGridView, and the XML buttons write or read a file. IsEdit is raised by ContentChange and
 * checked when the form closes.
 */
namespace PillarProject.竖向视图.连接示意图新
{
    using Forming;
    using Grand;
    using Grand.CAD;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>
    /// Each instance reads and writes the shared PillarForm.FloorGridView directly, so its edits
    /// only reach the model through Save.
    /// </summary>
    public class SignalForm : Form
    {
        private IContainer components = null;
        /// <summary>
        /// Static and shared by all instances; the constructor clears it each time a form is built.
        /// </summary>
        internal static Record mRecord;
        /// <summary>
        /// Static handle of the most recently constructed form; it is cleared to IntPtr.Zero only
        /// by toolStripButton11_Click.
        /// </summary>
        internal static nint mHwnd;
        /// <summary>
        /// Thickness of floor 0, read once in the constructor; when it is above zero, it is drawn
        /// as a "双切差" label below y = 0.
        /// </summary>
        private int Cha;
        /// <summary>
        /// Created in code rather than in InitializeComponent and hosted on the status strip; while
        /// checked, DrawLouCeng adds the gray JiaMi lines.
        /// </summary>
        private CheckBox JaCheckBox;
        private global::Forming.Forming mForm;
        private PillarForm Pillar;
        /// <summary>
        /// Static because PutGangJin is a static Action&lt;Editor&gt; and cannot reach instance
        /// fields; set by toolStripButton1_Click, and null when the combo text does not parse.
        /// </summary>
        private static JB_ZJ? __Jb;
        /// <summary>
        /// Set to toolStripComboBox2.SelectedIndex + 1, so the three entries give 1 to 3 and no
        /// selection gives 0; starts at 3.
        /// </summary>
        private static int __Type;
        /// <summary>
        /// Set by any ContentChange on the canvas and cleared by Save; FormClosed asks to save only
        /// while it is true.
        /// </summary>
        private bool IsEdit;
        private StatusStrip statusStrip1;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton11;
        private ToolStripButton toolStripButton2;
        private ToolStripButton toolStripButton3;
        private ToolStripButton toolStripButton4;
        private ToolStripButton toolStripButton5;
        private ToolStripButton toolStripButton6;
        private ToolStripButton toolStripButton7;
        private ToolStripComboBox toolStripComboBox1;
        private ToolStripComboBox toolStripComboBox2;
        private ToolStripLabel toolStripLabel1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator5;

        /// <summary>
        /// Runs once per process, so the __Jb and __Type values persist between forms until a new
        /// insert command overwrites them.
        /// </summary>
        static SignalForm()
        {
            mRecord = new Record();
            __Jb = null;
            __Type = 3;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SignalForm(PillarForm f)
        {
            InitializeComponent();
            this.Pillar = f;
            // Reading Handle creates the window handle here, so mHwnd holds a valid value even
            // before the form is shown.
            mHwnd = base.Handle;
            this.mForm = new global::Forming.Forming();
            this.mForm.Dock = DockStyle.Fill;
            this.mForm.EnableRevoke = true;
            base.Controls.Add(this.mForm);
            this.mForm.BringToFront();
            this.mForm.BackColor = Color.Black;
            // Hooked so the floor grid is redrawn under the figures each time the canvas paints.
            this.mForm.StartDraw += new Action<FigureCollection, Monitor>(this.DrawLouCeng);
            this.mForm.SelectOne = true;
            this.LoadSteels(PillarForm.FloorGridView.SignalSteels);
            mRecord.Clear();
            this.JaCheckBox = new CheckBox();
            this.JaCheckBox.Text = "接头加密";
            this.JaCheckBox.CheckedChanged += new EventHandler(this.JaCheckBox_CheckedChanged);
            // The checkbox is already false by default, so this assignment fires no CheckedChanged
            // event during construction.
            this.JaCheckBox.Checked = false;
            ToolStripControlHost item = new ToolStripControlHost(this.JaCheckBox);
            this.statusStrip1.Items.Add(item);
            // FormClosed stores these sizes and writes 0 for both when the window was maximized,
            // which this branch turns back into a maximized window.
            int num = ConfigKeeper.GetValue("节点形状图By窗口宽", 500);
            int num2 = ConfigKeeper.GetValue("节点形状图By窗口高", 500);
            if ((num == 0) || (num2 == 0))
            {
                base.WindowState = FormWindowState.Maximized;
            }
            else
            {
                base.WindowState = FormWindowState.Normal;
                base.Size = new Size(num, num2);
            }
            if (PillarForm.FloorGridView.Count > 0)
            {
                this.Cha = PillarForm.FloorGridView.GetFloor(0).Thick;
            }
            // Subscribed last, so content changes made during construction, such as LoadSteels, do
            // not mark the form as edited.
            this.mForm.ContentChange += new ContentEventHandler(this._ContentEventHandler);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void _ContentEventHandler(global::Forming.Forming control, MatrixF m, FigureCollection es, int cause)
        {
            this.IsEdit = true;
        }

        /// <summary>
        /// Editor command: the user picks a SignalSteel, and a clone follows the cursor through
        /// SteelJig. Only the clicked X is kept, as an int, and the clone is added and SortX is run
        /// on the editor. Cancelling either prompt leaves the drawing unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CopyGangJin(Editor e)
        {
            EntityResult result = e.SelectEntity("选择节点钢筋示意图块", se => se is SignalSteel, null);
            if (result.Status == ResultStatus.OK)
            {
                SignalSteel mSteel = ((SignalSteel) result.Value).Clone() as SignalSteel;
                PointResult result2 = e.GetPoint("输入插入点", new SteelJig(mSteel), null);
                if (result2.Status == ResultStatus.OK)
                {
                    mSteel.X = (int) result2.Value.X;
                    e.Add(mSteel);
                    SignalSteel.SortX(e);
                    e.Draw();
                }
            }
        }

        /// <summary>
        /// Draws the floor grid for CAD export and returns the smallest steel X; the caller
        /// subtracts it from monitor.X. If there are no SignalSteels, min stays at MaxValue, which
        /// is above MinValue, so it returns 0 and draws nothing. Example: steels at X 3000 and 7000
        /// return 3000, and the floor lines run from -2000 to (7000 - 3000) + 1000 = 5000. Floors
        /// stack upward from y = 0 by Height, with the name at mid-height, the height in m 250
        /// below it, and a level marker.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private float DrawLouCengToCad(Monitor g)
        {
            float x = 0f;
            float a = float.MaxValue;
            float num3 = float.MinValue;
            for (int i = 0; i < this.mForm.Entitys.Count; i++)
            {
                if (this.mForm.Entitys[i] is SignalSteel)
                {
                    SignalSteel steel = this.mForm.Entitys[i] as SignalSteel;
                    if (steel.X < a)
                    {
                        a = steel.X;
                    }
                    if (steel.X > num3)
                    {
                        num3 = steel.X;
                    }
                }
            }
            if (a > num3)
            {
                return 0f;
            }
            x = a;
            // From here on, a and num3 are reused as the left and right ends of the floor lines
            // rather than the steel X range.
            num3 = ((num3 - a) + 1000f);
            a = -2000f;
            float y = 0f;
            for (int j = 0; j < PillarForm.FloorGridView.Count; j++)
            {
                PillarFloor floor = PillarForm.FloorGridView.GetFloor(j);
                g.SetColor(Color.Chocolate);
                g.DrawLine(new Pointf(a, y), new Pointf(num3, y));
                Pointf pt = new Pointf(a + 500f, y + (floor.Height / 2));
                g.SetColor(Color.White);
                g.DrawText(floor.Name, pt, 200f, 0f, 5, 0.7f);
                string text = Utilty.FormatDouble2String(((double) floor.Height) / 1000.0) + "m";
                g.DrawText(text, pt - (Vectorf.YAxis * 250f), 200f, 0f, 5, 0.7f);
                this.DrawFloorLevelToCad(floor.Level, g, a + 500f, y);
                y += floor.Height;
            }
            g.SetColor(Color.Chocolate);
            g.DrawLine(new Pointf(a, y), new Pointf(num3, y));
            if (this.Cha > 0)
            {
                g.SetColor(Color.White);
                // Integer division places the label half the thickness below zero, e.g. Cha 250
                // gives y = -125 and Cha 251 also gives -125.
                g.DrawText("双切差：" + this.Cha, new Pointf(a + 500f, -((float) (this.Cha / 2))), 200f, 0f, 5, 0.7f);
            }
            return x;
        }

        /// <summary>
        /// Draws a level marker for the canvas at the current view's left edge plus 500, so it
        /// stays visible when panning. The marker is a downward triangle 100 high with tip at (x,
        /// y), plus a leader to the left. lev is divided by 1000 before formatting, e.g. 3500
        /// becomes 3.5, shown with "m". Each call also redraws the Cha label at the same spot.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawFloorLevel(float y, int lev, Monitor g)
        {
            Boundf bound = g.mViewBound;
            g.SetColor(Color.Magenta);
            Pointf pt = new Pointf(bound.X1 + 500f, y);
            g.DrawLine(pt - (Vectorf.XAxis * 100f), pt + (Vectorf.XAxis * 100f));
            Pointf pointf2 = pt + (Vectorf.YAxis * 100f);
            g.DrawLine(pointf2 - (Vectorf.XAxis * 80f), pt);
            g.DrawLine(pointf2 + (Vectorf.XAxis * 80f), pt);
            g.DrawLine(pointf2 - (Vectorf.XAxis * 200f), pointf2 + (Vectorf.XAxis * 80f));
            string text = Utilty.DoubleToString(((double) lev) / 1000.0);
            g.SetColor(Color.White);
            g.DrawText(text + "m", pointf2, 200f, 0f, 1, 0.7f);
            if (this.Cha > 0)
            {
                g.SetColor(Color.White);
                g.DrawText("双切差：" + this.Cha, new Pointf(bound.X1 + 500f, -((float) (this.Cha / 2))), 200f, 0f, 5, 0.7f);
            }
        }

        /// <summary>
        /// CAD version of the level marker, placed at a fixed xPos + 500 instead of the view edge,
        /// with a 300-long leader. The text is shifted 100 left and 20 up from the triangle top.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawFloorLevelToCad(int lev, Monitor g, float xPos, float yPos)
        {
            g.SetColor(Color.Magenta);
            Pointf pt = new Pointf(xPos + 500f, yPos);
            Pointf pointf2 = pt + (Vectorf.YAxis * 100f);
            g.DrawLine(pointf2 - (Vectorf.XAxis * 80f), pt);
            g.DrawLine(pointf2 + (Vectorf.XAxis * 80f), pt);
            g.DrawLine(pointf2 - (Vectorf.XAxis * 300f), pointf2 + (Vectorf.XAxis * 80f));
            string text = Utilty.DoubleToString(((double) lev) / 1000.0);
            g.SetColor(Color.White);
            pointf2.X -= 100f;
            pointf2.Y += 20f;
            g.DrawText(text + "m", pointf2, 200f, 0f, 1, 0.7f);
        }

        /// <summary>
        /// StartDraw handler; fs is not used. Every horizontal line is drawn with the overload that
        /// takes a point and Vectorf.XAxis. For each floor, num is its base, and the top line sits
        /// at num + Height. When JaCheckBox is checked, gray lines mark base + GetBotJiaMi and top
        /// - BeamHeight - GetTopJiaMi. Example: base 0, Height 3000, BeamHeight 600, top value 500
        /// gives a line at 1900. Names and heights sit at mid-floor near the view's left edge.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawLouCeng(FigureCollection fs, Monitor g)
        {
            float num = 0f;
            g.SetColor(Color.Chocolate);
            g.SetMode(8);
            g.DrawLine(new Pointf(0f, num), Vectorf.XAxis);
            for (int i = 0; i < PillarForm.FloorGridView.Count; i++)
            {
                PillarFloor floor = PillarForm.FloorGridView.GetFloor(i);
                this.DrawFloorLevel(num, floor.Level, g);
                g.SetColor(Color.Chocolate);
                g.DrawLine(new Pointf(0f, num + floor.Height), Vectorf.XAxis);
                g.SetColor(Color.Gray);
                if (this.JaCheckBox.Checked)
                {
                    int botJiaMi = this.GetBotJiaMi(floor);
                    g.DrawLine(new Pointf(0f, num + botJiaMi), Vectorf.XAxis);
                }
                num += floor.Height;
                if (this.JaCheckBox.Checked)
                {
                    int topJiaMi = this.GetTopJiaMi(floor);
                    g.DrawLine(new Pointf(0f, (num - floor.BeamHeight) - topJiaMi), Vectorf.XAxis);
                }
                Pointf pt = new Pointf(g.mViewBound.X1 + 500f, num - (floor.Height / 2));
                g.SetColor(Color.White);
                g.DrawText(floor.Name, pt, 200f, 0f, 5, 0.7f);
                string text = Utilty.FormatDouble2String(((double) floor.Height) / 1000.0) + "m";
                g.DrawText(text, pt - (Vectorf.YAxis * 250f), 200f, 0f, 5, 0.7f);
            }
            g.SetMode(8);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetDimRuler(Editor e)
        {
            string message = "选择第一点";
            PointResult result;
            do
            {
                PointResult first = e.GetPoint(message, (Pointf?) null, null);
                if (first.Status != ResultStatus.OK)
                {
                    return;
                }
                PointResult result2 = e.GetPoint("选择第二点", first.Value, null);
                if (result2.Status != ResultStatus.OK)
                {
                    return;
                }
                DimJig drawjig = new DimJig(first.Value, result2.Value);
                result = e.GetPoint("布置点", drawjig, null);
            }
            while (result.Status == ResultStatus.OK);
        }

        /// <summary>
        /// Reads floor.BotJiaMi. For text containing "max", Substring(4, Length - 5) drops four
        /// leading characters and the last one, e.g. "max(H/6,S)" becomes "H/6,S". The remaining
        /// terms are split on ',', '-', '_' and ' ', then each is evaluated with S = 500 and H =
        /// Height - 500, and the largest is kept, never below 500. Example: Height 4100 gives H =
        /// 3600, H/6 = 600, so the result is 600. Otherwise the whole text is evaluated with H, and
        /// any result not above zero, NaN included, becomes 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetBotJiaMi(PillarFloor floor)
        {
            if (floor.BotJiaMi.Contains("max"))
            {
                if (floor.BotJiaMi.Length < 5)
                {
                    return 500;
                }
                string str = floor.BotJiaMi.Substring(4, floor.BotJiaMi.Length - 5);
                string[] strArray = str.Split(new char[] { ',', '-', '_', ' ' });
                int num = 500;
                if (strArray == null)
                {
                    return 500;
                }
                int val = 500;
                double num3 = floor.Height - 500;
                for (int i = 0; i < strArray.Length; i++)
                {
                    double num4 = Exp.Eval(strArray[i], false, new object[] { "S", val, "H", num3 });
                    if (num4 > num)
                    {
                        num = (int) num4;
                    }
                }
                return num;
            }
            double x = Exp.Eval(floor.BotJiaMi, false, new object[] { "H", floor.Height - 500 });
            if (!(x > 0.0))
            {
                return 0;
            }
            return (int) x;
        }

        /// <summary>
        /// Same "max" parsing as GetBotJiaMi, but H is already (Height - 500) / 6 truncated to int,
        /// so "max(H,S)" with Height 4100 gives 600. Without "max", the text is read as a number by
        /// Grand.Text.Val rather than evaluated, and anything not above 500, NaN included, becomes
        /// 500.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetTopJiaMi(PillarFloor floor)
        {
            if (floor.TopJiaMi.Contains("max"))
            {
                if (floor.TopJiaMi.Length < 5)
                {
                    return 500;
                }
                string str = floor.TopJiaMi.Substring(4, floor.TopJiaMi.Length - 5);
                string[] strArray = str.Split(new char[] { ',', '-', '_', ' ' });
                int num = 500;
                if (strArray == null)
                {
                    return 500;
                }
                int val = 500;
                int num3 = (int) ((floor.Height - 500) / 6.0);
                for (int i = 0; i < strArray.Length; i++)
                {
                    double num4 = Exp.Eval(strArray[i], false, new object[] { "S", val, "H", num3 });
                    if (num4 > num)
                    {
                        num = (int) num4;
                    }
                }
                return num;
            }
            double x = Grand.Text.Val(floor.TopJiaMi);
            if (!(x > 500.0))
            {
                return 500;
            }
            return (int) x;
        }

        /// <summary>
        /// Builds the toolbar and status strip. Each button's Name is set to its caption rather
        /// than its field name, and each Click is wired to the matching toolStripButtonN_Click.
        /// FormClosed and Load are also hooked here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(SignalForm));
            this.toolStrip1 = new ToolStrip();
            this.toolStripComboBox1 = new ToolStripComboBox();
            this.toolStripComboBox2 = new ToolStripComboBox();
            this.toolStripButton1 = new ToolStripButton();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.toolStripButton7 = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripButton6 = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripButton4 = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.toolStripLabel1 = new ToolStripLabel();
            this.toolStripButton5 = new ToolStripButton();
            this.toolStripButton2 = new ToolStripButton();
            this.toolStripButton3 = new ToolStripButton();
            this.statusStrip1 = new StatusStrip();
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.toolStripButton11 = new ToolStripButton();
            this.toolStrip1.SuspendLayout();
            base.SuspendLayout();
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripComboBox1, this.toolStripComboBox2, this.toolStripButton1, this.toolStripSeparator4, this.toolStripButton7, this.toolStripSeparator1, this.toolStripButton6, this.toolStripSeparator2, this.toolStripButton4, this.toolStripSeparator3, this.toolStripLabel1, this.toolStripButton5, this.toolStripButton2, this.toolStripButton3, this.toolStripSeparator5, this.toolStripButton11 });
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(0x41b, 0x19);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            this.toolStripComboBox1.AutoSize = false;
            this.toolStripComboBox1.Items.AddRange(new object[] { "", "", "", "", "", "", "", "", "", "", "", "" });
            this.toolStripComboBox1.Name = "钢筋直径或接头";
            this.toolStripComboBox1.Size = new Size(60, 0x19);
            this.toolStripComboBox1.Text = "32";
            this.toolStripComboBox2.AutoSize = false;
            this.toolStripComboBox2.Items.AddRange(new object[] { "立面定位", "放射", "宽向" });
            this.toolStripComboBox2.Name = "定位类型";
            this.toolStripComboBox2.Size = new Size(60, 0x19);
            this.toolStripComboBox2.Text = "立面定位";
            this.toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButton1.Image = (Image) manager.GetObject("toolStripButton1.Image");
            this.toolStripButton1.ImageTransparentColor = Color.Magenta;
            this.toolStripButton1.Name = "插入钢筋";
            this.toolStripButton1.Size = new Size(60, 0x16);
            this.toolStripButton1.Text = "插入钢筋";
            this.toolStripButton1.Click += new EventHandler(this.toolStripButton1_Click);
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new Size(6, 0x19);
            this.toolStripButton7.Image = (Image) manager.GetObject("toolStripButton7.Image");
            this.toolStripButton7.ImageTransparentColor = Color.Magenta;
            this.toolStripButton7.Name = "拷贝钢筋";
            this.toolStripButton7.Size = new Size(0x34, 0x16);
            this.toolStripButton7.Text = "拷贝";
            this.toolStripButton7.Click += new EventHandler(this.toolStripButton7_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 0x19);
            this.toolStripButton6.Image = (Image) manager.GetObject("toolStripButton6.Image");
            this.toolStripButton6.ImageTransparentColor = Color.Magenta;
            this.toolStripButton6.Name = "修改接头类型";
            this.toolStripButton6.Size = new Size(0x4c, 0x16);
            this.toolStripButton6.Text = "设接头";
            this.toolStripButton6.Click += new EventHandler(this.toolStripButton6_Click);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 0x19);
            this.toolStripButton4.Image = (Image) manager.GetObject("toolStripButton4.Image");
            this.toolStripButton4.ImageTransparentColor = Color.Magenta;
            this.toolStripButton4.Name = "添加标尺";
            this.toolStripButton4.Size = new Size(0x34, 0x16);
            this.toolStripButton4.Text = "标尺";
            this.toolStripButton4.Click += new EventHandler(this.toolStripButton4_Click);
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 0x19);
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new Size(0, 0x16);
            this.toolStripButton5.Image = (Image) manager.GetObject("toolStripButton5.Image");
            this.toolStripButton5.ImageTransparentColor = Color.Magenta;
            this.toolStripButton5.Name = "生成到cad";
            this.toolStripButton5.Size = new Size(0x57, 0x16);
            this.toolStripButton5.Text = "生成到CAD";
            this.toolStripButton5.ToolTipText = "生成到CAD";
            this.toolStripButton5.Click += new EventHandler(this.toolStripButton5_Click);
            this.toolStripButton2.Image = (Image) manager.GetObject("toolStripButton2.Image");
            this.toolStripButton2.ImageTransparentColor = Color.Magenta;
            this.toolStripButton2.Name = "保存";
            this.toolStripButton2.Size = new Size(0x4c, 0x16);
            this.toolStripButton2.Text = "保存配置";
            this.toolStripButton2.Click += new EventHandler(this.toolStripButton2_Click);
            this.toolStripButton3.Image = (Image) manager.GetObject("toolStripButton3.Image");
            this.toolStripButton3.ImageTransparentColor = Color.Magenta;
            this.toolStripButton3.Name = "打开";
            this.toolStripButton3.Size = new Size(0x4c, 0x16);
            this.toolStripButton3.Text = "打开配置";
            this.toolStripButton3.Click += new EventHandler(this.toolStripButton3_Click);
            this.statusStrip1.Location = new Point(0, 0x225);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(0x41b, 0x16);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new Size(6, 0x19);
            this.toolStripButton11.Image = (Image) manager.GetObject("toolStripButton11.Image");
            this.toolStripButton11.ImageTransparentColor = Color.Magenta;
            this.toolStripButton11.Name = "保存并退出";
            this.toolStripButton11.Size = new Size(0x58, 0x16);
            this.toolStripButton11.Text = "保存并退出";
            this.toolStripButton11.ToolTipText = "保存并退出";
            this.toolStripButton11.Click += new EventHandler(this.toolStripButton11_Click);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x41b, 0x23b);
            base.Controls.Add(this.statusStrip1);
            base.Controls.Add(this.toolStrip1);
            base.MinimizeBox = false;
            base.Name = "SignalForm";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "连接示意图";
            base.FormClosed += new FormClosedEventHandler(this.SignalForm_FormClosed);
            base.Load += new EventHandler(this.SignalForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Only a repaint is needed, because DrawLouCeng reads Checked on every draw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void JaCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.mForm.Invalidate();
        }

        /// <summary>
        /// Replaces everything on the canvas with one SignalSteel per saved record, keeping the
        /// stored X. No SortX is run, so the order is the order of the list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadSteels(IList<FloorGridView.JB_ZJ_X> js)
        {
            this.mForm.Clear();
            for (int i = 0; i < js.Count; i++)
            {
                SignalSteel item = new SignalSteel(js[i].JB) {
                    X = js[i].X
                };
                this.mForm.Entitys.Add(item);
            }
        }

        /// <summary>
        /// Standard designer dispose; components is disposed only when it was assigned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Editor command that does nothing while __Jb is null. The preview steel is built without
        /// __Type; after the click, a fresh steel is built with __Jb and __Type and placed at the
        /// clicked X as an int, with Y ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void PutGangJin(Editor e)
        {
            if (__Jb.HasValue)
            {
                SignalSteel mSteel = new SignalSteel(__Jb.Value);
                PointResult result = e.GetPoint("输入插入点", new SteelJig(mSteel), null);
                if (result.Status == ResultStatus.OK)
                {
                    mSteel = new SignalSteel(__Jb.Value, __Type) {
                        X = (int) result.Value.X
                    };
                    e.Add(mSteel);
                    SignalSteel.SortX(e);
                    e.Draw();
                }
            }
        }

        /// <summary>
        /// Clears SignalSteels and every floor's LinkDatas first, so each steel's SaveTo writes
        /// into empty lists. The steels are then stored in X order, and IsEdit is cleared.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Save()
        {
            PillarForm.FloorGridView.SignalSteels.Clear();
            for (int i = 0; i < PillarForm.FloorGridView.Count; i++)
            {
                PillarFloor floor = PillarForm.FloorGridView.GetFloor(i);
                floor.LinkDatas.Clear();
            }
            List<SignalSteel> list = new List<SignalSteel>();
            for (int j = 0; j < this.mForm.Entitys.Count; j++)
            {
                if (this.mForm.Entitys[j] is SignalSteel)
                {
                    list.Add(this.mForm.Entitys[j] as SignalSteel);
                }
            }
            // Sorting makes SignalSteels run left to right; List.Sort does not keep the original
            // order of steels with equal X.
            list.Sort((a, b) => a.X.CompareTo(b.X));
            for (int k = 0; k < list.Count; k++)
            {
                PillarForm.FloorGridView.SignalSteels.Add(new FloorGridView.JB_ZJ_X(list[k].mJB, (int) list[k].X));
                list[k].SaveTo();
            }
            this.IsEdit = false;
        }

        /// <summary>
        /// Runs after the form is already closed, so answering No discards the edits. It then
        /// stores the window size, or 0 and 0 when maximized, for the constructor to read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SignalForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this.IsEdit && (MessageBox.Show("是否保存已经编辑的内容？", "保存", MessageBoxButtons.YesNo) == DialogResult.Yes))
            {
                this.Save();
            }
            int num = base.Width;
            int num2 = base.Height;
            if (base.WindowState == FormWindowState.Maximized)
            {
                num = num2 = 0;
            }
            ConfigKeeper.SetValue("节点形状图By窗口宽", num);
            ConfigKeeper.SetValue("节点形状图By窗口高", num2);
        }

        /// <summary>
        /// Does nothing when there are no floors. With an empty canvas, it frames a bound centred
        /// at x = 0 and half the total height, passing half the height as the second argument, e.g.
        /// floors 3000 + 3000 give centre (0, 3000) and 3000. Otherwise it fits all figures.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SignalForm_Load(object sender, EventArgs e)
        {
            if (PillarForm.FloorGridView.Count > 0)
            {
                float num = 0f;
                for (int i = 0; i < PillarForm.FloorGridView.Count; i++)
                {
                    PillarFloor floor = PillarForm.FloorGridView.GetFloor(i);
                    num += floor.Height;
                }
                if (this.mForm.Entitys.Count == 0)
                {
                    this.mForm.ShowBound(new Boundf(new Pointf(0f, num / 2f), num / 2f));
                }
                else
                {
                    this.mForm.ShowAll(0f);
                }
            }
        }

        /// <summary>
        /// Extract takes the combo text by ref, so only the local copy can be changed. Both statics
        /// must be set before Command, because PutGangJin reads them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            string str = this.toolStripComboBox1.Text;
            __Jb = JB_ZJ.Extract(ref str, false);
            __Type = this.toolStripComboBox2.SelectedIndex + 1;
            this.mForm.Command(new Action<Editor>(SignalForm.PutGangJin));
        }

        /// <summary>
        /// Save clears IsEdit before Close, so FormClosed does not prompt again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton11_Click(object sender, EventArgs e)
        {
            this.Save();
            base.Close();
            mHwnd = IntPtr.Zero;
        }

        /// <summary>
        /// Writes a fixed file named 节点形状图.xml under Pillar.PathString, overwriting it. Only the
        /// first steel found for each distinct mJB is kept, sorted by X. Each floor node gets its
        /// height plus that steel's LinkData at the floor's index when the state is not None, so
        /// mDatas must hold at least FloorGridView.Count entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            List<JB_ZJ> list = new List<JB_ZJ>();
            List<SignalSteel> list2 = new List<SignalSteel>();
            for (int i = 0; i < this.mForm.Entitys.Count; i++)
            {
                if (this.mForm.Entitys[i] is SignalSteel)
                {
                    SignalSteel item = this.mForm.Entitys[i] as SignalSteel;
                    if (!list.Contains(item.mJB))
                    {
                        list.Add(item.mJB);
                        list2.Add(item);
                    }
                }
            }
            list2.Sort((a, b) => a.X.CompareTo(b.X));
            // Layout read back by toolStripButton3_Click: 钢筋工程类型及接头类型 holds one 钢筋个数类型 per bar
            // spec, and 钢筋数据 holds one node per floor in grid order.
            XmlWriteNode writeNode = new XmlWriteNode("右侧工程钢筋接头类型");
            XmlWriteNode node2 = new XmlWriteNode("钢筋工程类型及接头类型");
            for (int j = 0; j < list2.Count; j++)
            {
                XmlWriteNode node3 = new XmlWriteNode("钢筋个数类型");
                node3.Add("钢筋信息:工程类型及数量", list2[j].mJB);
                node2.Add(node3);
            }
            writeNode.Add(node2);
            XmlWriteNode node4 = new XmlWriteNode("钢筋数据");
            for (int k = 0; k < PillarForm.FloorGridView.Count; k++)
            {
                PillarFloor floor = PillarForm.FloorGridView.GetFloor(k);
                XmlWriteNode node5 = new XmlWriteNode("钢筋层数据:" + floor.Name);
                node5.Add("层高度", floor.Height);
                foreach (SignalSteel steel3 in list2)
                {
                    LinkData data2 = steel3.mDatas[k];
                    if ((data2 != null) && (data2.GetState() != LinkData.State.None))
                    {
                        data2.WriteFile(node5);
                    }
                }
                node4.Add(node5);
            }
            writeNode.Add(node4);
            string path = this.Pillar.PathString + @"\节点形状图.xml";
            writeNode.SaveFile(path);
            MessageBox.Show("保存成功" + path, "保存");
        }

        /// <summary>
        /// Loads a file written by toolStripButton2_Click. The original X positions are not stored,
        /// so steels are laid out at X = 0, 2000, 4000 and so on in file order. The canvas is
        /// replaced only when at least one spec parses; otherwise the same message box is shown as
        /// for a file missing either section.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "图钢筋接头文件|*.xml";
            dialog.RestoreDirectory = true;
            XmlReadNode node = null;
            XmlReadNode node2 = null;
            if (Helper.ShowDialog2(dialog, this) != DialogResult.OK)
            {
                return;
            }
            XmlReadNode node3 = XmlReadNode.OpenFile(dialog.FileName);
            int index = 0;
            while (index < node3.Count)
            {
                // Only the first node of each name is used. Later duplicates are ignored. The bar
                // sizes are the 钢筋个数类型 nodes inside 钢筋工程类型及接头类型 (as 保存 writes them).
                if (node3[index].Name == "钢筋工程类型及接头类型")
                {
                    if (node == null)
                    {
                        node = node3[index];
                    }
                }
                else if ((node3[index].Name == "钢筋数据") && (node2 == null))
                {
                    node2 = node3[index];
                }
                index++;
            }
            if ((node == null) || (node2 == null))
            {
                MessageBox.Show("没有加密配置信息文件", "加密配置");
            }
            else
            {
                List<Figure> entitys = new List<Figure>();
                float num2 = 0f;
                for (int i = 0; i < node.Count; i++)
                {
                    if (node[i].Name == "钢筋个数类型")
                    {
                        string mJB = node[i].Read<string>("钢筋信息:工程类型及数量", "");
                        if (mJB != null)
                        {
                            JB_ZJ? nullable = JB_ZJ.Extract(ref mJB, false);
                            if (nullable.HasValue)
                            {
                                SignalSteel steel = new SignalSteel(nullable.Value);
                                steel.X = num2;
                                num2 += 2000f;
                                entitys.Add(steel);
                            }
                        }
                    }
                }
                if (entitys.Count == 0)
                {
                    MessageBox.Show("没有加密配置信息文件", "加密配置");
                }
                else
                {
                    // Floor nodes are matched to grid floors by position, up to the shorter of the
                    // two counts. Each LinkData goes to every steel with the same ID as a separate
                    // clone, so no two steels share one instance.
                    for (int n = 0; (n < node2.Count) && (n < PillarForm.FloorGridView.Count); n++)
                    {
                        XmlReadNode node4 = node2[n];
                        for (int num6 = 0; num6 < node4.Count; num6++)
                        {
                            if (node4[num6].Name == "钢筋接连数据")
                            {
                                LinkData data = LinkData.ReadFile(node4[num6]);
                                foreach (SignalSteel steel2 in entitys)
                                {
                                    if (steel2.ID == data.ID)
                                    {
                                        steel2.mDatas[n] = data.Clone();
                                    }
                                }
                            }
                        }
                    }
                    this.mForm.Clear();
                    this.mForm.Entitys.AddRange(entitys);
                    this.mForm.ShowAll(0f);
                }
            }
        }

        /// <summary>
        /// Starts the ruler command; it runs until one of its point prompts is cancelled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            this.mForm.Command(new Action<Editor>(this.GetDimRuler));
        }

        /// <summary>
        /// Exports to CAD over COM and returns silently when there are no floors or figures, no CAD
        /// application, or no active document. CAD is brought to the front so the user can pick the
        /// insertion point there. Example: a smallest steel X of 3000 is subtracted from monitor.X,
        /// so that steel lands at the picked point.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton5_Click(object sender, EventArgs e)
        {
            if ((PillarForm.FloorGridView.Count == 0) || (this.mForm.Entitys.Count == 0))
            {
                return;
            }
            AcadApption app = AcadApption.Connect();
            if (app == null)
            {
                return;
            }
            AcadDocument document = app.ActiveDocument;
            if ((document == null) || (document.Utility == null))
            {
                return;
            }
            app.ForegroundWindow();
            Point3d? point = document.Utility.GetPoint("输入插入点");
            if (!point.HasValue)
            {
                return;
            }
            ComOutToCad monitor = new ComOutToCad(document, point.Value.X, point.Value.Y);
            float xPos = this.DrawLouCengToCad(monitor);
            monitor.X -= xPos;
            for (int i = 0; i < this.mForm.Entitys.Count; i++)
            {
                if (this.mForm.Entitys[i] is SignalSteel)
                {
                    SignalSteel steel = this.mForm.Entitys[i] as SignalSteel;
                    monitor.SetColor(steel.Color);
                    steel.Draw2(monitor);
                }
            }
        }

        /// <summary>
        /// Shows SetJieTouControl in a drop-down under the button. The values chosen there are read
        /// as the static SetJieTouControl.mType and mLength when XiuGaiJieTou applies them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton6_Click(object sender, EventArgs e)
        {
            ToolStripDropDown dropDown = new ToolStripDropDown();
            SetJieTouControl control = new SetJieTouControl(2);
            ToolStripControlHost host = new ToolStripControlHost(control) {
                AutoSize = false
            };
            dropDown.BackColor = Color.FromArgb(0xfd, 0xfd, 0xfd);
            dropDown.Items.Add(host);
            Rectangle bounds = this.toolStripButton6.Bounds;
            Point location = this.toolStrip1.PointToScreen(new Point(bounds.Left, bounds.Bottom));
            dropDown.Show(location);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void toolStripButton7_Click(object sender, EventArgs e)
        {
            this.mForm.Command(new Action<Editor>(SignalForm.CopyGangJin));
        }

        /// <summary>
        /// Repeats until a window pick is cancelled, repainting after each pick. A joint with Item3
        /// == 0 is tested as the point (Item4, Item5). Otherwise it is treated as a vertical span
        /// from Item5 - Item3 up to Item5, and it is hit when Item4 is strictly inside the box's X
        /// range and the span overlaps the box vertically. Example: Item4 = 100, Item5 = 3000,
        /// Item3 = 500 give a span of 2500 to 3000, which hits a box with X from 0 to 200 and Y
        /// from 2800 to 3200.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void XiuGaiJieTou(Editor e)
        {
            while (true)
            {
                EntitysResult result = e.PickEntitys("框选立面图上面的接头点位", se => se is SignalSteel, null);
                if (result.Status != ResultStatus.OK)
                {
                    break;
                }
                for (int i = 0; i < result.Value.Count; i++)
                {
                    SignalSteel steel = result.Value[i] as SignalSteel;
                    for (int j = 0; j < steel.JETOUS.Count; j++)
                    {
                        Tuple<int, int, int, float, float> tuple = steel.JETOUS[j];
                        bool flag = false;
                        if (tuple.Item3 == 0)
                        {
                            flag = result.Bound.Contains(new Pointf(tuple.Item4, tuple.Item5));
                        }
                        else
                        {
                            flag = ((((result.Bound.X1 < tuple.Item4) && (tuple.Item4 < result.Bound.X2)) && (tuple.Item5 > result.Bound.Y1)) && ((tuple.Item5 - tuple.Item3) < result.Bound.Y2));
                        }
                        if (flag)
                        {
                            steel.SetJeTou(tuple.Item1, SetJieTouControl.mType, SetJieTouControl.mLength);
                        }
                    }
                }
                this.mForm.Invalidate();
            }
        }

        /// <summary>
        /// Message 0x7d3 starts the XiuGaiJieTou command; every message is still passed to the base
        /// handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x7d3)
            {
                this.mForm.Command(new Action<Editor>(this.XiuGaiJieTou));
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Preview for a ruler between two picked points, drawn as a rotated dimension. The jig
        /// switches between a horizontal measure of dx and a vertical measure of dy depending on
        /// where the cursor lies.
        /// </summary>
        private class DimJig : DrawJig
        {
            private float dx;
            private float dy;
            private Boundf mBound;
            private Pointf pEd;
            private Pointf pSt;
            private Vectorf vr;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal DimJig(Pointf p1, Pointf p2)
            {
                this.vr = Vectorf.XAxis;
                this.mBound = new Boundf(p1, p2);
                this.pSt = p1;
                this.pEd = p2;
                // Dot products with the axes give the signed X and Y offsets, e.g. p1 (0, 0) and
                // p2 (300, 400) give dx 300 and dy 400; the jig starts horizontal.
                this.dx = (p2 - p1) * Vectorf.XAxis;
                this.dy = (p2 - p1) * Vectorf.YAxis;
                this.pEd = this.pSt + (this.vr * this.dx);
            }

            /// <summary>
            /// A cursor above or below the box within its X range selects horizontal, e.g. (150,
            /// 600) gives pEd (300, 0). A cursor left or right within its Y range selects vertical,
            /// e.g. (500, 200) gives pEd (0, 400). Inside the box or in a diagonal corner region,
            /// the last direction is kept.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void WorldDraw(Pointf pt, Monitor g)
            {
                if (!this.mBound.Contains(pt))
                {
                    if ((pt.X > this.mBound.X1) && (pt.X < this.mBound.X2))
                    {
                        if ((pt.Y > this.mBound.Y2) || (pt.Y < this.mBound.Y1))
                        {
                            this.vr = Vectorf.XAxis;
                            this.pEd = this.pSt + (this.vr * this.dx);
                        }
                    }
                    else if ((pt.Y > this.mBound.Y1) && (pt.Y < this.mBound.Y2))
                    {
                        if ((pt.X > this.mBound.X2) || (pt.X < this.mBound.X1))
                        {
                            this.vr = Vectorf.YAxis;
                            this.pEd = this.pSt + (this.vr * this.dy);
                        }
                    }
                }
                Monitor.DimRotated(g, this.ViewTextStyle, this.vr, this.pSt, this.pEd, pt, "");
            }

            /// <summary>
            /// A new purple style is built on each call, with text height 100 and arrow size 40.
            /// </summary>
            private global::Forming.DimensionStyle ViewTextStyle
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return new global::Forming.DimensionStyle { TextHeight = 100f, ArrowSize = 40f, ArrowType = ArrowType.Origin, DimensionLineColor = Color.Purple, ExtensionLineColor = Color.Purple, TextColor = Color.Purple };
                }
            }
        }

        /// <summary>
        /// Moves the given steel's X to the cursor and draws it, with Y ignored. It changes the
        /// steel passed in, which PutGangJin and CopyGangJin then use or rebuild.
        /// </summary>
        private class SteelJig : DrawJig
        {
            private SignalSteel mSteel;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal SteelJig(SignalSteel steel)
            {
                this.mSteel = steel;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void WorldDraw(Pointf pt, Monitor g)
            {
                this.mSteel.X = pt.X;
                this.mSteel.Draw2(g);
            }
        }
    }
}
