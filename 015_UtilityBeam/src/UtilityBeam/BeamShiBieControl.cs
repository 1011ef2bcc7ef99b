/*
 * A ribbon panel control for beam picking: its buttons start CAD pick commands through
 * CadPickCommands and beam tools through BeamControl. Statics hold the last built panel's mode
 * box, the beam list window and the recognition flag, so other code can read them without an
 * instance. Clicking 集中标注 runs a pick chain in order: 集中标注, 尺寸点取, 支座原位, 下部原位, 上中原位, 吊筋位置, 吊筋标注.
 * Each later step is reached by passing a null sender, which both skips steps turned off in
 * GeometryHelpers.Setup and moves on to the next one. A direct click on any step's own button runs
 * just that pick and then restores the CAD window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Grand;
using System.Drawing;
using Etable;
using System.ComponentModel;
using System.Speech.Synthesis;
using System.Drawing.Drawing2D;
using BeamSettings;
using CadDimensionTools;

namespace UtilityBeam
{
    [RibbonPanel("梁拾取", "梁拾取", 2)]
    public class BeamShiBieControl : UserControl
    {
        /// <summary>
        /// One beam list window is shared by all panels; 查看梁列表 reuses it and builds a new one only
        /// once the old one is disposed.
        /// </summary>
        internal static EGarvoriaList frmEGarvoriaList = null;

        /// <summary>
        /// Points to the mode box of the most recently built panel and stays null until a panel
        /// exists; the static mode queries read it.
        /// </summary>
        static ComboBox com轴号显示方式 = null;

        /// <summary>
        /// Only consulted by PD_爆炸梁 while VerClass.ActiveForm is non-null.
        /// </summary>
        internal static bool PD_表格爆炸梁 { get; set; } = false;

        /// <summary>
        /// While a beam form is active this returns the stored table flag; otherwise it is true
        /// only when the mode box shows the text "简洁".
        /// </summary>
        internal static bool PD_爆炸梁 {
            get
            {
                if (VerClass.ActiveForm != null) return PD_表格爆炸梁;

                else return com轴号显示方式.Text == "简洁";
            }
        }

        /// <summary>
        /// Starts false and changes only through SetSmartRecognition.
        /// </summary>
        static bool smartRecognition = false;

        /// <summary>
        /// Whether picks come from a running AutoCAD (the panel's mode box on its first item, as
        /// the panel starts) or from the canvas (any other item, or no panel built yet).
        /// </summary>
        internal static bool IsCadMode()
        {
            return com轴号显示方式 != null && com轴号显示方式.SelectedIndex == 0;
        }

        /// <summary>
        /// The beam window's recognition mode; set from its mode box and shown there again.
        /// </summary>
        internal static bool IsSmartRecognition()
        {
            return smartRecognition;
        }

        internal static void SetSmartRecognition(bool value)
        {
            smartRecognition = value;
        }

        private IContainer components = null;
        private GroupBox group梁拾取;
        private Button bt表格梁;
        private GroupBox group轴号显示;
        private ComboBox cbo轴号显示方式;
        private Button bt集中标注;
        private Button bt尺寸点取;
        private Button bt支座原位;
        private Button bt下部原位;
        private Button bt上中原位;
        private GroupBox group辅助拾取;
        private GroupBox group吊筋;
        private Button bt吊筋位置;
        private Button bt吊筋标注;
        private GroupBox group线段拾取;
        private Button bt单跨线;
        private Button bt框选原位;
        private GroupBox group轴号拾取;
        private Button bt拾取轴号;
        private Button bt一键平面复制;
        private GroupBox group表格;
        private GroupBox group表格读取;
        private Button bt读取表格数据;
        private Button bt删除标注;
        private GroupBox group标注表格;
        private Button btHSBZ;
        private Button btSQBZ;
        private GroupBox group工具;
        private Button bt显示表格梁线;
        private Button bt指标转换;
        private Button bt识别;
        private Button bt显示梁转换;
        private Button bt记录批量识别;
        private Button bt标高;
        private Button bt查看梁列表;
        private Button bt查看数据;

        /// <summary>
        /// Index 0 puts the panel in CAD mode at start. The static is assigned last, so the statics
        /// pick up the box only after it has been filled and set.
        /// </summary>
        public BeamShiBieControl()
        {
            InitializeComponent();
            cbo轴号显示方式.Tag = HorizontalAlignment.Center;
            cbo轴号显示方式.SelectedIndex = 0;
            com轴号显示方式 = this.cbo轴号显示方式;
        }

        /// <summary>
        /// Opens a table beam form with an empty focus tag, seeded with the three ButtonMain marks
        /// for the ButMain, TopMain and Twist slots.
        /// </summary>
        private void bt表格梁_Click(object sender, EventArgs e)
        {
            RooGarvoria form = new RooGarvoria();
            form.FouceTag = "";
            form.beamFocus.SetFocusData(ButtonMain.梁配筋, SetFoucsType.ButMain);
            form.beamFocus.SetFocusData(ButtonMain.梁支座, SetFoucsType.TopMain);
            form.beamFocus.SetFocusData(ButtonMain.梁跨线, SetFoucsType.Twist);
            VerClass.OpenBeamForm(form, 0, null);
        }

        /// <summary>
        /// Starts the chain. It moves on to dimension picking only when this pick returns true and
        /// Setup.SizeCheck is on; otherwise it restores the CAD window and stops.
        /// </summary>
        private void 拾取集中标注_Click(object sender, EventArgs e)
        {
            if (CadPickCommands.PickEntitiesForType(ShiQuType.集中标注) && GeometryHelpers.Setup.SizeCheck)
            {
                bt尺寸点取_Click(null, null);
            }
            else CadPickCommands.RestoreCadWindow();
        }
        /// <summary>
        /// A null sender means a chained call. It is only reached that way with SizeCheck on, so
        /// the polyline pick runs; on a direct click it always runs.
        /// </summary>
        private void bt尺寸点取_Click(object a, EventArgs e)
        {
            bool state = false;
            if (a == null && !GeometryHelpers.Setup.SizeCheck)
            {

            }
            else state = CadPickCommands.PickPolylinePoints();

            // The chain goes on only when the polyline pick succeeded. A direct click, or a failed
            // pick, restores the window instead.
            if (a == null && state)
            {
                bt支座原位_Click(null, null);
            }
            else CadPickCommands.RestoreCadWindow();
        }

        /// <summary>
        /// From here on the result of each pick is ignored: a chained call always moves to the next
        /// step, even when its own Setup flag skipped the pick.
        /// </summary>
        private void bt支座原位_Click(object a, EventArgs e)
        {
            if (a == null && !GeometryHelpers.Setup.ZzywEnabled)
            {
            }
            else CadPickCommands.PickEntitiesForType(ShiQuType.支座原位);

            if (a == null)
            {
                bt下部原位_Click(null, null);
            }
            else CadPickCommands.RestoreCadWindow();
        }

        /// <summary>
        /// Same pattern as 支座原位, gated by Setup.XbywEnabled.
        /// </summary>
        private void bt下部原位_Click(object a, EventArgs e)
        {
            if (a == null && !GeometryHelpers.Setup.XbywEnabled)
            {
            }
            else CadPickCommands.PickEntitiesForType(ShiQuType.下部原位);

            if (a == null) bt上中原位_Click(null, null);
            else CadPickCommands.RestoreCadWindow();
        }

        /// <summary>
        /// Gated by Setup.SzywEnabled, then hands over to the hanger position step.
        /// </summary>
        private void bt上中原位_Click(object a, EventArgs e)
        {
            if (a == null && !GeometryHelpers.Setup.SzywEnabled)
            {
            }
            else CadPickCommands.PickEntitiesForType(ShiQuType.上中原位);

            if (a == null)
            {
                local吊筋位置_Click(null, null);
            }
            else CadPickCommands.RestoreCadWindow();
        }


        private void bt查看数据_Click(object a, EventArgs e)
        {
            CadPickCommands.StartCentralLabelling();
        }

        /// <summary>
        /// Picks labelled points, not entities, gated by Setup.DjwzEnabled.
        /// </summary>
        private void local吊筋位置_Click(object a, EventArgs e)
        {
            if (a == null && !GeometryHelpers.Setup.DjwzEnabled)
            {
            }
            else CadPickCommands.PickLabeledPoints(ShiQuType.吊筋位置);

            if (a == null)
            {
                吊筋标注_Click(null, null);
            }
            else CadPickCommands.RestoreCadWindow();
        }

        /// <summary>
        /// Last step of the chain. It restores the CAD window on both chained and direct calls.
        /// </summary>
        private void 吊筋标注_Click(object a, EventArgs e)
        {
            if (a == null && !GeometryHelpers.Setup.DjbzEnabled)
            {
            }
            else CadPickCommands.PickEntitiesForType(ShiQuType.吊筋标注);

            CadPickCommands.RestoreCadWindow();
        }

        /// <summary>
        /// The standalone picks below run one CadPickCommands call and then give the CAD window
        /// back.
        /// </summary>
        private void but一键平面复制_Click(object sender, EventArgs e)
        {
            CadPickCommands.PickLinePairs();
            CadPickCommands.RestoreCadWindow();
        }

        private void but拾取轴号_Click(object a, EventArgs e)
        {
            CadPickCommands.PickEntitiesForType(ShiQuType.拾取轴号);
            CadPickCommands.RestoreCadWindow();
        }

        private void but框选原位识别_Click(object a, EventArgs e)
        {
            CadPickCommands.PickTypedLines();
            CadPickCommands.RestoreCadWindow();
        }

        private void but单跨线_Click(object a, EventArgs e)
        {
            CadPickCommands.PickPointSequence();
            CadPickCommands.RestoreCadWindow();
        }

        /// <summary>
        /// SQBZ and HSBZ share ExtractDimensionTable and differ only in the flag passed: true here,
        /// false in butHSBZ_Click.
        /// </summary>
        private void butSQBZ_Click(object a, EventArgs e)
        {
            CadPickCommands.ExtractDimensionTable(true);
        }

        private void butHSBZ_Click(object a, EventArgs e)
        {
            CadPickCommands.ExtractDimensionTable(false);
        }

        private void bt删除标注_Click(object a, EventArgs e)
        {
            CadPickCommands.ExtractTextTable();
        }

        private void bt读取表格数据_Click(object a, EventArgs e)
        {
            CadPickCommands.ShowTableDialog(GeometryHelpers.Setup.LL_Table);
        }

        private void bt显示表格梁线_Click(object a, EventArgs e)
        {
            BeamControl.ShowSetupDialog();
        }

        private void 显示梁转换_Click(object a, EventArgs e)
        {
            // A right mouse click opens the test form only when it has records and disposes it
            // otherwise. Any other click, including one without mouse data, runs the table
            // command.
            MouseEventArgs me = e as MouseEventArgs;
            if (me != null && me.Button == MouseButtons.Right)
            {
                var frm = new A常规梁.GarvoriaTestForm();
                if (frm.Records != null && frm.Records.Count > 0)
                {
                    frm.Show();
                }
                else frm.Dispose();
            }
            else
                BeamControl.RunTableCommand();

        }

        private void bt指标转换_Click(object sender, EventArgs e)
        {
            BeamControl.RunPartDialog();
        }

        private void bt识别_Click(object sender, EventArgs e)
        {
            BeamControl.ShowCalcPanel();
        }
        private void bt记录批量识别_Click(object sender, EventArgs e)
        {
            BeamControl.RunDrawTool();
        }

        private void bt标高_Click(object sender, EventArgs e)
        {
            BeamControl.MarkElevation();
        }


        private void 查看梁列表_Click(object sender, EventArgs e)
        {
            // Keeps one window alive across clicks: a closed, disposed form is replaced, while an
            // open one is just shown again.
            if(frmEGarvoriaList==null || frmEGarvoriaList.IsDisposed) frmEGarvoriaList = new EGarvoriaList();
            frmEGarvoriaList.Show();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the four groups and their buttons. Names, captions and mode box items come from
        /// StringResources by numeric id, and layout is suspended until every child has been added.
        /// </summary>
        private void InitializeComponent()
        {
            this.group梁拾取 = new GroupBox();
            this.bt查看数据 = new Button();
            this.bt尺寸点取 = new Button();
            this.bt表格梁 = new Button();
            this.bt支座原位 = new Button();
            this.bt下部原位 = new Button();
            this.bt上中原位 = new Button();
            this.bt集中标注 = new Button();
            this.group轴号显示 = new GroupBox();
            this.bt查看梁列表 = new Button();
            this.cbo轴号显示方式 = new ComboBox();
            this.group辅助拾取 = new GroupBox();
            this.group线段拾取 = new GroupBox();
            this.bt单跨线 = new Button();
            this.bt框选原位 = new Button();
            this.group轴号拾取 = new GroupBox();
            this.bt拾取轴号 = new Button();
            this.bt一键平面复制 = new Button();
            this.group吊筋 = new GroupBox();
            this.bt吊筋标注 = new Button();
            this.bt吊筋位置 = new Button();
            this.group表格 = new GroupBox();
            this.group表格读取 = new GroupBox();
            this.bt读取表格数据 = new Button();
            this.bt删除标注 = new Button();
            this.group标注表格 = new GroupBox();
            this.btHSBZ = new Button();
            this.btSQBZ = new Button();
            this.group工具 = new GroupBox();
            this.bt标高 = new Button();
            this.bt记录批量识别 = new Button();
            this.bt显示表格梁线 = new Button();
            this.bt指标转换 = new Button();
            this.bt识别 = new Button();
            this.bt显示梁转换 = new Button();
            this.group梁拾取.SuspendLayout();
            this.group轴号显示.SuspendLayout();
            this.group辅助拾取.SuspendLayout();
            this.group线段拾取.SuspendLayout();
            this.group轴号拾取.SuspendLayout();
            this.group吊筋.SuspendLayout();
            this.group表格.SuspendLayout();
            this.group表格读取.SuspendLayout();
            this.group标注表格.SuspendLayout();
            this.group工具.SuspendLayout();
            this.SuspendLayout();
            // 
            // group梁拾取
            // 
            this.group梁拾取.Controls.Add(this.bt查看数据);
            this.group梁拾取.Controls.Add(this.bt尺寸点取);
            this.group梁拾取.Controls.Add(this.bt表格梁);
            this.group梁拾取.Controls.Add(this.bt支座原位);
            this.group梁拾取.Controls.Add(this.bt下部原位);
            this.group梁拾取.Controls.Add(this.bt上中原位);
            this.group梁拾取.Controls.Add(this.bt集中标注);
            this.group梁拾取.Controls.Add(this.group轴号显示);
            this.group梁拾取.Location = new Point(3, 15);
            this.group梁拾取.Name = StringResources.StringTable.GetString2(12828);
            this.group梁拾取.Size = new Size(384, 133);
            this.group梁拾取.TabIndex = 0;
            this.group梁拾取.TabStop = false;
            this.group梁拾取.Text = StringResources.StringTable.GetString2(12850);
            // 
            // bt查看数据
            // 
            this.bt查看数据.Image = Properties.Resources.图标_查看数据;
            this.bt查看数据.Location = new Point(336, 22);
            this.bt查看数据.Name = StringResources.StringTable.GetString2(12862);
            this.bt查看数据.Size = new Size(40, 69);
            this.bt查看数据.TabIndex = 7;
            this.bt查看数据.Tag = StringResources.StringTable.GetString2(12890);
            this.bt查看数据.Text = StringResources.StringTable.GetString2(12914);
            this.bt查看数据.UseVisualStyleBackColor = true;
            this.bt查看数据.Click += new EventHandler(this.bt查看数据_Click);
            // 
            // bt尺寸点取
            // 
            this.bt尺寸点取.Image = Properties.Resources.尺寸点取;
            this.bt尺寸点取.Location = new Point(176, 21);
            this.bt尺寸点取.Name = StringResources.StringTable.GetString2(12926);
            this.bt尺寸点取.Size = new Size(40, 69);
            this.bt尺寸点取.TabIndex = 6;
            this.bt尺寸点取.Text = StringResources.StringTable.GetString2(12944);
            this.bt尺寸点取.UseVisualStyleBackColor = true;
            this.bt尺寸点取.Click += new EventHandler(this.bt尺寸点取_Click);
            // 
            // bt表格梁
            // 
            this.bt表格梁.Image = Properties.Resources.图标_表格梁;
            this.bt表格梁.Location = new Point(6, 21);
            this.bt表格梁.Name = StringResources.StringTable.GetString2(12956);
            this.bt表格梁.Size = new Size(40, 69);
            this.bt表格梁.TabIndex = 0;
            this.bt表格梁.Text = StringResources.StringTable.GetString2(12984);
            this.bt表格梁.UseVisualStyleBackColor = true;
            this.bt表格梁.Click += new EventHandler(this.bt表格梁_Click);
            // 
            // bt支座原位
            // 
            this.bt支座原位.Image = Properties.Resources.支座原位;
            this.bt支座原位.Location = new Point(216, 21);
            this.bt支座原位.Name = StringResources.StringTable.GetString2(12994);
            this.bt支座原位.Size = new Size(40, 69);
            this.bt支座原位.TabIndex = 5;
            this.bt支座原位.Text = StringResources.StringTable.GetString2(13012);
            this.bt支座原位.UseVisualStyleBackColor = true;
            this.bt支座原位.Click += new EventHandler(this.bt支座原位_Click);
            // 
            // bt下部原位
            // 
            this.bt下部原位.Image = Properties.Resources.下部原位;
            this.bt下部原位.Location = new Point(256, 21);
            this.bt下部原位.Name = StringResources.StringTable.GetString2(13024);
            this.bt下部原位.Size = new Size(40, 69);
            this.bt下部原位.TabIndex = 4;
            this.bt下部原位.Text = StringResources.StringTable.GetString2(13042);
            this.bt下部原位.UseVisualStyleBackColor = true;
            this.bt下部原位.Click += new EventHandler(this.bt下部原位_Click);
            // 
            // bt上中原位
            // 
            this.bt上中原位.Image = Properties.Resources.上中原位;
            this.bt上中原位.Location = new Point(296, 22);
            this.bt上中原位.Name = StringResources.StringTable.GetString2(13054);
            this.bt上中原位.Size = new Size(40, 69);
            this.bt上中原位.TabIndex = 3;
            this.bt上中原位.Text = StringResources.StringTable.GetString2(13072);
            this.bt上中原位.UseVisualStyleBackColor = true;
            this.bt上中原位.Click += new EventHandler(this.bt上中原位_Click);
            // 
            // bt集中标注
            // 
            this.bt集中标注.Image = Properties.Resources.图标_集中标注;
            this.bt集中标注.Location = new Point(136, 21);
            this.bt集中标注.Name = StringResources.StringTable.GetString2(13084);
            this.bt集中标注.Size = new Size(40, 69);
            this.bt集中标注.TabIndex = 2;
            this.bt集中标注.Text = StringResources.StringTable.GetString2(13102);
            this.bt集中标注.UseVisualStyleBackColor = true;
            this.bt集中标注.Click += new EventHandler(this.拾取集中标注_Click);
            // 
            // group轴号显示
            // 
            this.group轴号显示.Controls.Add(this.bt查看梁列表);
            this.group轴号显示.Controls.Add(this.cbo轴号显示方式);
            this.group轴号显示.Location = new Point(47, 21);
            this.group轴号显示.Name = StringResources.StringTable.GetString2(13114);
            this.group轴号显示.Size = new Size(83, 69);
            this.group轴号显示.TabIndex = 1;
            this.group轴号显示.TabStop = false;
            // 
            // bt查看梁列表
            // 
            this.bt查看梁列表.Image = Properties.Resources.图标_梁列表;
            this.bt查看梁列表.Location = new Point(6, 10);
            this.bt查看梁列表.Name = StringResources.StringTable.GetString2(13136);
            this.bt查看梁列表.Size = new Size(68, 23);
            this.bt查看梁列表.TabIndex = 7;
            this.bt查看梁列表.Text = StringResources.StringTable.GetString2(13154);
            this.bt查看梁列表.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.bt查看梁列表.UseVisualStyleBackColor = true;
            this.bt查看梁列表.Click += new EventHandler(this.查看梁列表_Click);
            // 
            // cbo轴号显示方式
            // 
            this.cbo轴号显示方式.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbo轴号显示方式.FormattingEnabled = true;
            this.cbo轴号显示方式.Items.AddRange(new object[] {
                StringResources.StringTable.GetString2(13164),
                StringResources.StringTable.GetString2(13174)});
            this.cbo轴号显示方式.Location = new Point(7, 39);
            this.cbo轴号显示方式.Name = StringResources.StringTable.GetString2(13182);
            this.cbo轴号显示方式.Size = new Size(67, 20);
            this.cbo轴号显示方式.TabIndex = 1;
            // 
            // group辅助拾取
            // 
            this.group辅助拾取.Controls.Add(this.group线段拾取);
            this.group辅助拾取.Controls.Add(this.group轴号拾取);
            this.group辅助拾取.Controls.Add(this.group吊筋);
            this.group辅助拾取.Location = new Point(393, 15);
            this.group辅助拾取.Name = StringResources.StringTable.GetString2(13196);
            this.group辅助拾取.Size = new Size(310, 133);
            this.group辅助拾取.TabIndex = 7;
            this.group辅助拾取.TabStop = false;
            this.group辅助拾取.Text = StringResources.StringTable.GetString2(13218);
            // 
            // group线段拾取
            // 
            this.group线段拾取.Controls.Add(this.bt单跨线);
            this.group线段拾取.Controls.Add(this.bt框选原位);
            this.group线段拾取.Location = new Point(204, 12);
            this.group线段拾取.Name = StringResources.StringTable.GetString2(13226);
            this.group线段拾取.Size = new Size(96, 69);
            this.group线段拾取.TabIndex = 2;
            this.group线段拾取.TabStop = false;
            // 
            // bt单跨线
            // 
            this.bt单跨线.Image = Properties.Resources.弧;
            this.bt单跨线.Location = new Point(6, 36);
            this.bt单跨线.Name = StringResources.StringTable.GetString2(13248);
            this.bt单跨线.Size = new Size(84, 23);
            this.bt单跨线.TabIndex = 1;
            this.bt单跨线.Text = StringResources.StringTable.GetString2(13262);
            this.bt单跨线.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.bt单跨线.UseVisualStyleBackColor = true;
            this.bt单跨线.Click += new EventHandler(this.but单跨线_Click);
            // 
            // bt框选原位
            // 
            this.bt框选原位.Image = Properties.Resources.图标_框选原位;
            this.bt框选原位.Location = new Point(6, 10);
            this.bt框选原位.Name = StringResources.StringTable.GetString2(13268);
            this.bt框选原位.Size = new Size(84, 23);
            this.bt框选原位.TabIndex = 0;
            this.bt框选原位.Text = StringResources.StringTable.GetString2(13284);
            this.bt框选原位.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.bt框选原位.UseVisualStyleBackColor = true;
            this.bt框选原位.Click += new EventHandler(this.but框选原位识别_Click);
            // 
            // group轴号拾取
            // 
            this.group轴号拾取.Controls.Add(this.bt拾取轴号);
            this.group轴号拾取.Controls.Add(this.bt一键平面复制);
            this.group轴号拾取.Location = new Point(102, 12);
            this.group轴号拾取.Name = StringResources.StringTable.GetString2(13294);
            this.group轴号拾取.Size = new Size(96, 69);
            this.group轴号拾取.TabIndex = 2;
            this.group轴号拾取.TabStop = false;
            // 
            // bt拾取轴号
            // 
            this.bt拾取轴号.Image = Properties.Resources.图标_拾取轴号;
            this.bt拾取轴号.Location = new Point(6, 36);
            this.bt拾取轴号.Name = StringResources.StringTable.GetString2(13316);
            this.bt拾取轴号.Size = new Size(84, 23);
            this.bt拾取轴号.TabIndex = 1;
            this.bt拾取轴号.Text = StringResources.StringTable.GetString2(13334);
            this.bt拾取轴号.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.bt拾取轴号.UseVisualStyleBackColor = true;
            this.bt拾取轴号.Click += new EventHandler(this.but拾取轴号_Click);
            // 
            // bt一键平面复制
            // 
            this.bt一键平面复制.Image = Properties.Resources.图标_平面复制;
            this.bt一键平面复制.Location = new Point(6, 10);
            this.bt一键平面复制.Name = StringResources.StringTable.GetString2(13346);
            this.bt一键平面复制.Size = new Size(84, 23);
            this.bt一键平面复制.TabIndex = 0;
            this.bt一键平面复制.Text = StringResources.StringTable.GetString2(13364);
            this.bt一键平面复制.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.bt一键平面复制.UseVisualStyleBackColor = true;
            this.bt一键平面复制.Click += new EventHandler(this.but一键平面复制_Click);
            // 
            // group吊筋
            // 
            this.group吊筋.Controls.Add(this.bt吊筋标注);
            this.group吊筋.Controls.Add(this.bt吊筋位置);
            this.group吊筋.Location = new Point(6, 12);
            this.group吊筋.Name = StringResources.StringTable.GetString2(13376);
            this.group吊筋.Size = new Size(96, 69);
            this.group吊筋.TabIndex = 1;
            this.group吊筋.TabStop = false;
            // 
            // bt吊筋标注
            // 
            this.bt吊筋标注.Image = Properties.Resources.图标_吊筋标注;
            this.bt吊筋标注.Location = new Point(6, 36);
            this.bt吊筋标注.Name = StringResources.StringTable.GetString2(13398);
            this.bt吊筋标注.Size = new Size(84, 23);
            this.bt吊筋标注.TabIndex = 1;
            this.bt吊筋标注.Text = StringResources.StringTable.GetString2(13416);
            this.bt吊筋标注.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.bt吊筋标注.UseVisualStyleBackColor = true;
            this.bt吊筋标注.Click += new EventHandler(this.吊筋标注_Click);
            // 
            // bt吊筋位置
            // 
            this.bt吊筋位置.Image = Properties.Resources.图标_吊筋位置;
            this.bt吊筋位置.Location = new Point(6, 10);
            this.bt吊筋位置.Name = StringResources.StringTable.GetString2(13428);
            this.bt吊筋位置.Size = new Size(84, 23);
            this.bt吊筋位置.TabIndex = 0;
            this.bt吊筋位置.Text = StringResources.StringTable.GetString2(13446);
            this.bt吊筋位置.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.bt吊筋位置.UseVisualStyleBackColor = true;
            this.bt吊筋位置.Click += new EventHandler(this.local吊筋位置_Click);
            // 
            // group表格
            // 
            this.group表格.Controls.Add(this.group表格读取);
            this.group表格.Controls.Add(this.group标注表格);
            this.group表格.Location = new Point(709, 15);
            this.group表格.Name = StringResources.StringTable.GetString2(13458);
            this.group表格.Size = new Size(170, 133);
            this.group表格.TabIndex = 7;
            this.group表格.TabStop = false;
            this.group表格.Text = StringResources.StringTable.GetString2(13480);
            // 
            // group表格读取
            // 
            this.group表格读取.Controls.Add(this.bt读取表格数据);
            this.group表格读取.Controls.Add(this.bt删除标注);
            this.group表格读取.Location = new Point(85, 17);
            this.group表格读取.Name = StringResources.StringTable.GetString2(13486);
            this.group表格读取.Size = new Size(79, 69);
            this.group表格读取.TabIndex = 2;
            this.group表格读取.TabStop = false;
            // 
            // bt读取表格数据
            // 
            this.bt读取表格数据.Image = Properties.Resources.图标_读取表格;
            this.bt读取表格数据.Location = new Point(6, 36);
            this.bt读取表格数据.Name = StringResources.StringTable.GetString2(13508);
            this.bt读取表格数据.Size = new Size(70, 23);
            this.bt读取表格数据.TabIndex = 1;
            this.bt读取表格数据.Text = StringResources.StringTable.GetString2(13522);
            this.bt读取表格数据.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.bt读取表格数据.UseVisualStyleBackColor = true;
            this.bt读取表格数据.Click += new EventHandler(this.bt读取表格数据_Click);
            // 
            // bt删除标注
            // 
            this.bt删除标注.Image = Properties.Resources.拾取;
            this.bt删除标注.Location = new Point(6, 10);
            this.bt删除标注.Name = StringResources.StringTable.GetString2(13530);
            this.bt删除标注.Size = new Size(70, 23);
            this.bt删除标注.TabIndex = 0;
            this.bt删除标注.Text = StringResources.StringTable.GetString2(13546);
            this.bt删除标注.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.bt删除标注.UseVisualStyleBackColor = true;
            this.bt删除标注.Click += new EventHandler(this.bt删除标注_Click);
            // 
            // group标注表格
            // 
            this.group标注表格.Controls.Add(this.btHSBZ);
            this.group标注表格.Controls.Add(this.btSQBZ);
            this.group标注表格.Location = new Point(6, 17);
            this.group标注表格.Name = StringResources.StringTable.GetString2(13556);
            this.group标注表格.Size = new Size(79, 69);
            this.group标注表格.TabIndex = 1;
            this.group标注表格.TabStop = false;
            // 
            // btHSBZ
            // 
            this.btHSBZ.Image = Properties.Resources.拾取;
            this.btHSBZ.Location = new Point(6, 36);
            this.btHSBZ.Name = StringResources.StringTable.GetString2(13580);
            this.btHSBZ.Size = new Size(67, 23);
            this.btHSBZ.TabIndex = 1;
            this.btHSBZ.Text = StringResources.StringTable.GetString2(13596);
            this.btHSBZ.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btHSBZ.UseVisualStyleBackColor = true;
            this.btHSBZ.Click += new EventHandler(this.butHSBZ_Click);
            // 
            // btSQBZ
            // 
            this.btSQBZ.Image = Properties.Resources.拾取;
            this.btSQBZ.Location = new Point(6, 10);
            this.btSQBZ.Name = StringResources.StringTable.GetString2(13606);
            this.btSQBZ.Size = new Size(67, 23);
            this.btSQBZ.TabIndex = 0;
            this.btSQBZ.Text = StringResources.StringTable.GetString2(13622);
            this.btSQBZ.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btSQBZ.UseVisualStyleBackColor = true;
            this.btSQBZ.Click += new EventHandler(this.butSQBZ_Click);
            // 
            // group工具
            // 
            this.group工具.Controls.Add(this.bt标高);
            this.group工具.Controls.Add(this.bt记录批量识别);
            this.group工具.Controls.Add(this.bt显示表格梁线);
            this.group工具.Controls.Add(this.bt指标转换);
            this.group工具.Controls.Add(this.bt识别);
            this.group工具.Controls.Add(this.bt显示梁转换);
            this.group工具.Location = new Point(885, 15);
            this.group工具.Name = StringResources.StringTable.GetString2(13632);
            this.group工具.Size = new Size(247, 133);
            this.group工具.TabIndex = 8;
            this.group工具.TabStop = false;
            this.group工具.Text = StringResources.StringTable.GetString2(13654);
            // 
            // bt标高
            // 
            this.bt标高.Image = Properties.Resources.图标_标高;
            this.bt标高.Location = new Point(123, 18);
            this.bt标高.Name = StringResources.StringTable.GetString2(13662);
            this.bt标高.Size = new Size(40, 69);
            this.bt标高.TabIndex = 8;
            this.bt标高.Text = StringResources.StringTable.GetString2(13682);
            this.bt标高.UseVisualStyleBackColor = true;
            this.bt标高.Click += new EventHandler(this.bt标高_Click);
            // 
            // bt记录批量识别
            // 
            this.bt记录批量识别.Image = Properties.Resources.图标_批量识别;
            this.bt记录批量识别.Location = new Point(203, 18);
            this.bt记录批量识别.Name = StringResources.StringTable.GetString2(13692);
            this.bt记录批量识别.Size = new Size(40, 69);
            this.bt记录批量识别.TabIndex = 6;
            this.bt记录批量识别.Text = StringResources.StringTable.GetString2(13706);
            this.bt记录批量识别.UseVisualStyleBackColor = true;
            this.bt记录批量识别.Click += new EventHandler(this.bt记录批量识别_Click);
            // 
            // bt显示表格梁线
            // 
            this.bt显示表格梁线.Image = Properties.Resources.图标_表格梁线;
            this.bt显示表格梁线.Location = new Point(3, 18);
            this.bt显示表格梁线.Name = StringResources.StringTable.GetString2(13718);
            this.bt显示表格梁线.Size = new Size(40, 69);
            this.bt显示表格梁线.TabIndex = 3;
            this.bt显示表格梁线.Text = StringResources.StringTable.GetString2(13732);
            this.bt显示表格梁线.UseVisualStyleBackColor = true;
            this.bt显示表格梁线.Click += new EventHandler(this.bt显示表格梁线_Click);
            // 
            // bt指标转换
            // 
            this.bt指标转换.Image = Properties.Resources.图标_指标转换;
            this.bt指标转换.Location = new Point(83, 18);
            this.bt指标转换.Name = StringResources.StringTable.GetString2(13740);
            this.bt指标转换.Size = new Size(40, 69);
            this.bt指标转换.TabIndex = 5;
            this.bt指标转换.Text = StringResources.StringTable.GetString2(13754);
            this.bt指标转换.UseVisualStyleBackColor = true;
            this.bt指标转换.Click += new EventHandler(this.bt指标转换_Click);
            // 
            // bt识别
            // 
            this.bt识别.Image = Properties.Resources.图标_识别;
            this.bt识别.Location = new Point(163, 18);
            this.bt识别.Name = StringResources.StringTable.GetString2(13762);
            this.bt识别.Size = new Size(40, 69);
            this.bt识别.TabIndex = 4;
            this.bt识别.Text = StringResources.StringTable.GetString2(13776);
            this.bt识别.UseVisualStyleBackColor = true;
            this.bt识别.Click += new EventHandler(this.bt识别_Click);
            // 
            // bt显示梁转换
            // 
            this.bt显示梁转换.Image = Properties.Resources.图标_梁转换;
            this.bt显示梁转换.Location = new Point(43, 18);
            this.bt显示梁转换.Name = StringResources.StringTable.GetString2(13788);
            this.bt显示梁转换.Size = new Size(40, 69);
            this.bt显示梁转换.TabIndex = 3;
            this.bt显示梁转换.Text = StringResources.StringTable.GetString2(13806);
            this.bt显示梁转换.UseVisualStyleBackColor = true;
            this.bt显示梁转换.Click += new EventHandler(this.显示梁转换_Click);
            // 
            // BeamShiBieControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.group工具);
            this.Controls.Add(this.group表格);
            this.Controls.Add(this.group辅助拾取);
            this.Controls.Add(this.group梁拾取);
            this.Name = StringResources.StringTable.GetString2(13818);
            this.Size = new Size(1659, 294);
            this.group梁拾取.ResumeLayout(false);
            this.group轴号显示.ResumeLayout(false);
            this.group辅助拾取.ResumeLayout(false);
            this.group线段拾取.ResumeLayout(false);
            this.group轴号拾取.ResumeLayout(false);
            this.group吊筋.ResumeLayout(false);
            this.group表格.ResumeLayout(false);
            this.group表格读取.ResumeLayout(false);
            this.group标注表格.ResumeLayout(false);
            this.group工具.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// The marks a table beam (bt表格梁) starts with: bottom bars, top (support) bars and side bars,
    /// in the notation BeamFocus and BeamTwist read.
    /// </summary>
    internal static class ButtonMain
    {
        /// <summary>
        /// 梁配筋 and 梁支座 hold the same value, so a new table beam starts with equal bottom and top
        /// marks; changing one constant leaves the other untouched.
        /// </summary>
        internal const string 梁配筋 = "2C20";
        internal const string 梁支座 = "2C20";
        internal const string 梁跨线 = "G2C12";
    }
}
