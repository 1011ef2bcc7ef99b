namespace BasePlate
{
    partial class EForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private OfficeToolStrip.Ribbon ribbon1;
        private OfficeToolStrip.RibbonTab ribbonTab_start;
        private OfficeToolStrip.RibbonPanel ribbonPanel1;
        private OfficeToolStrip.RibbonButton Button_OpenFile;
        private OfficeToolStrip.RibbonButton Button_SaveFile;
        private OfficeToolStrip.RibbonPanel ribbonPanel2;
        private OfficeToolStrip.RibbonButton Button_undo;
        private OfficeToolStrip.RibbonButton Button_redo;
        private OfficeToolStrip.RibbonSeparator ribbonSeparator1;
        private OfficeToolStrip.RibbonButton Button_copy;
        private OfficeToolStrip.RibbonButton Button_paste;
        private OfficeToolStrip.RibbonSeparator ribbonSeparator2;
        private OfficeToolStrip.RibbonButton Button_print;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private XPanel.PushPanel pushPanel1;
        private XPanel.PushPanelItem PanelItem目录;
        private XPanel.PushPanelItem PanelItem图形属性;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private EControls.EFormMDI eFormMDI1;
        private OfficeToolStrip.RibbonButton Button_OpenDWG;
        private OfficeToolStrip.RibbonButton Button_SaveAsDwg;
        private System.Windows.Forms.Timer timer1;
        private OfficeToolStrip.RibbonButton Button_toCAD;
        private OfficeToolStrip.RibbonSeparator ribbonSeparator6;
        private OfficeToolStrip.RibbonButton Button_search;
        private System.Windows.Forms.ToolStripStatusLabel toolStripLabel_fold;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private OfficeToolStrip.RibbonTab ribbonTab_qt;
        private OfficeToolStrip.RibbonPanel ribbonPanel21;
        private OfficeToolStrip.RibbonButton Button_help;
        private OfficeToolStrip.RibbonButton Button_video;
        private OfficeToolStrip.RibbonButton Button_xiaoE;
        private OfficeToolStrip.RibbonButton Button_about;
        private OfficeToolStrip.RibbonButton ribbonButton48;
        private OfficeToolStrip.RibbonButton ribbonButton49;
        private OfficeToolStrip.RibbonButton ribbonButton50;
        private OfficeToolStrip.RibbonSeparator ribbonSeparator9;
        private OfficeToolStrip.RibbonButton Button_saveSetting;
        private OfficeToolStrip.RibbonSeparator ribbonSeparator10;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.PictureBox pictureBox_min;
        private System.Windows.Forms.PictureBox pictureBox_max;
        private System.Windows.Forms.PictureBox pictureBox_redo;
        private System.Windows.Forms.PictureBox pictureBox_undo;
        private System.Windows.Forms.PictureBox pictureBox_save;
        private System.Windows.Forms.PictureBox pictureBox_close;
        private System.Windows.Forms.Label label1;
        private OfficeToolStrip.RibbonButton Button_toTable;
        private System.Windows.Forms.PictureBox pictureBox_toTable;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 悬浮属性栏ToolStripMenuItem;




        #region 系统生成
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pushPanel1 = new XPanel.PushPanel();
            this.PanelItem目录 = new XPanel.PushPanelItem();
            this.PanelItem图形属性 = new XPanel.PushPanelItem();
            this.eFormMDI1 = new EControls.EFormMDI();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripLabel_fold = new System.Windows.Forms.ToolStripStatusLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.ribbon1 = new OfficeToolStrip.Ribbon();
            this.ribbonTab_start = new OfficeToolStrip.RibbonTab();
            this.ribbonPanel1 = new OfficeToolStrip.RibbonPanel();
            this.Button_OpenFile = new OfficeToolStrip.RibbonButton();
            this.Button_search = new OfficeToolStrip.RibbonButton();
            this.Button_SaveFile = new OfficeToolStrip.RibbonButton();
            this.ribbonSeparator6 = new OfficeToolStrip.RibbonSeparator();
            this.Button_OpenDWG = new OfficeToolStrip.RibbonButton();
            this.Button_SaveAsDwg = new OfficeToolStrip.RibbonButton();
            this.ribbonPanel2 = new OfficeToolStrip.RibbonPanel();
            this.Button_undo = new OfficeToolStrip.RibbonButton();
            this.Button_redo = new OfficeToolStrip.RibbonButton();
            this.ribbonSeparator1 = new OfficeToolStrip.RibbonSeparator();
            this.Button_copy = new OfficeToolStrip.RibbonButton();
            this.Button_paste = new OfficeToolStrip.RibbonButton();
            this.ribbonSeparator2 = new OfficeToolStrip.RibbonSeparator();
            this.Button_print = new OfficeToolStrip.RibbonButton();
            this.Button_toCAD = new OfficeToolStrip.RibbonButton();
            this.Button_toTable = new OfficeToolStrip.RibbonButton();
            this.ribbonTab_qt = new OfficeToolStrip.RibbonTab();
            this.ribbonPanel21 = new OfficeToolStrip.RibbonPanel();
            this.Button_saveSetting = new OfficeToolStrip.RibbonButton();
            this.ribbonSeparator10 = new OfficeToolStrip.RibbonSeparator();
            this.Button_help = new OfficeToolStrip.RibbonButton();
            this.Button_xiaoE = new OfficeToolStrip.RibbonButton();
            this.Button_video = new OfficeToolStrip.RibbonButton();
            this.Button_about = new OfficeToolStrip.RibbonButton();
            this.ribbonButton48 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton49 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton50 = new OfficeToolStrip.RibbonButton();
            this.ribbonSeparator9 = new OfficeToolStrip.RibbonSeparator();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pictureBox_toTable = new System.Windows.Forms.PictureBox();
            this.pictureBox_min = new System.Windows.Forms.PictureBox();
            this.pictureBox_max = new System.Windows.Forms.PictureBox();
            this.pictureBox_redo = new System.Windows.Forms.PictureBox();
            this.pictureBox_undo = new System.Windows.Forms.PictureBox();
            this.pictureBox_save = new System.Windows.Forms.PictureBox();
            this.pictureBox_close = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.悬浮属性栏ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pushPanel1)).BeginInit();
            this.pushPanel1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_toTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_redo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_undo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_save)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_close)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 107);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.pushPanel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.eFormMDI1);
            this.splitContainer1.Size = new System.Drawing.Size(1359, 527);
            this.splitContainer1.SplitterDistance = 211;
            this.splitContainer1.TabIndex = 1;
            // 
            // pushPanel1
            // 
            this.pushPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pushPanel1.Items.AddRange(new XPanel.PushPanelItem[] {
            this.PanelItem目录,
            this.PanelItem图形属性});
            this.pushPanel1.Location = new System.Drawing.Point(0, 0);
            this.pushPanel1.Name = "pushPanel1";
            this.pushPanel1.Size = new System.Drawing.Size(211, 527);
            this.pushPanel1.TabIndex = 0;
            // 
            // PanelItem目录
            // 
            this.PanelItem目录.CaptionFont = new System.Drawing.Font("微软雅黑", 9F);
            this.PanelItem目录.ImageA = ((System.Drawing.Image)(resources.GetObject("PanelItem目录.ImageA")));
            this.PanelItem目录.Name = "PanelItem目录";
            this.PanelItem目录.PanelHeight = 180;
            this.PanelItem目录.Text = "文件目录";
            this.PanelItem目录.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PanelItem图形属性
            // 
            this.PanelItem图形属性.CaptionFont = new System.Drawing.Font("微软雅黑", 9F);
            this.PanelItem图形属性.ImageA = ((System.Drawing.Image)(resources.GetObject("PanelItem图形属性.ImageA")));
            this.PanelItem图形属性.Name = "PanelItem图形属性";
            this.PanelItem图形属性.PanelHeight = 150;
            this.PanelItem图形属性.Text = "图形属性(右键悬浮)";
            this.PanelItem图形属性.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.PanelItem图形属性.MouseClick += new System.Windows.Forms.MouseEventHandler(this.PanelItem图形属性_MouseClick);
            // 
            // eFormMDI1
            // 
            this.eFormMDI1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.eFormMDI1.Location = new System.Drawing.Point(0, 0);
            this.eFormMDI1.Name = "eFormMDI1";
            this.eFormMDI1.Size = new System.Drawing.Size(1144, 527);
            this.eFormMDI1.TabIndex = 0;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel_fold});
            this.statusStrip1.Location = new System.Drawing.Point(0, 610);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1359, 24);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripLabel_fold
            // 
            this.toolStripLabel_fold.ForeColor = System.Drawing.Color.Gray;
            this.toolStripLabel_fold.Image = global::BasePlate.Properties.Resources.left;
            this.toolStripLabel_fold.Margin = new System.Windows.Forms.Padding(5, 3, 0, 2);
            this.toolStripLabel_fold.Name = "toolStripLabel_fold";
            this.toolStripLabel_fold.Size = new System.Drawing.Size(51, 19);
            this.toolStripLabel_fold.Text = "折叠";
            this.toolStripLabel_fold.Click += new System.EventHandler(this.toolStripLabel_fold_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ribbon1
            // 
            this.ribbon1.CaptionBarVisible = false;
            this.ribbon1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ribbon1.Location = new System.Drawing.Point(0, 0);
            this.ribbon1.Minimized = false;
            this.ribbon1.Name = "ribbon1";
            // 
            // 
            // 
            this.ribbon1.OrbDropDown.BorderRoundness = 8;
            this.ribbon1.OrbDropDown.Location = new System.Drawing.Point(0, 0);
            this.ribbon1.OrbDropDown.Name = "";
            this.ribbon1.OrbDropDown.Size = new System.Drawing.Size(527, 72);
            this.ribbon1.OrbDropDown.TabIndex = 0;
            this.ribbon1.OrbImage = null;
            this.ribbon1.OrbStyle = OfficeToolStrip.RibbonOrbStyle.Office_2010;
            this.ribbon1.OrbVisible = false;
            this.ribbon1.QuickAcessToolbar.Text = null;
            this.ribbon1.Size = new System.Drawing.Size(1359, 107);
            this.ribbon1.TabIndex = 0;
            this.ribbon1.Tabs.Add(this.ribbonTab_start);
            this.ribbon1.Tabs.Add(this.ribbonTab_qt);
            this.ribbon1.TabsMargin = new System.Windows.Forms.Padding(12, 2, 20, 0);
            this.ribbon1.Text = "ribbon1";
            // 
            // ribbonTab_start
            // 
            this.ribbonTab_start.Panels.Add(this.ribbonPanel1);
            this.ribbonTab_start.Panels.Add(this.ribbonPanel2);
            this.ribbonTab_start.Text = "操作";
            // 
            // ribbonPanel1
            // 
            this.ribbonPanel1.Color = System.Drawing.Color.Empty;
            this.ribbonPanel1.Items.Add(this.Button_OpenFile);
            this.ribbonPanel1.Items.Add(this.Button_SaveFile);
            this.ribbonPanel1.Items.Add(this.ribbonSeparator6);
            this.ribbonPanel1.Items.Add(this.Button_OpenDWG);
            this.ribbonPanel1.Items.Add(this.Button_SaveAsDwg);
            this.ribbonPanel1.Text = "打开/保存";
            // 
            // Button_OpenFile
            // 
            this.Button_OpenFile.DropDownItems.Add(this.Button_search);
            this.Button_OpenFile.Image = global::BasePlate.Properties.Resources.open;
            this.Button_OpenFile.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_OpenFile.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_OpenFile.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_OpenFile.SmallImage")));
            this.Button_OpenFile.Style = OfficeToolStrip.RibbonButtonStyle.SplitDropDown;
            this.Button_OpenFile.Text = "打开方案";
            this.Button_OpenFile.ToolTip = "Windows窗口默认支持Ctrl、Shift、Alt快捷键";
            this.Button_OpenFile.Click += new System.EventHandler(this.Button_OpenFile_Click);
            // 
            // Button_search
            // 
            this.Button_search.DropDownArrowDirection = OfficeToolStrip.RibbonArrowDirection.Left;
            this.Button_search.Image = ((System.Drawing.Image)(resources.GetObject("Button_search.Image")));
            this.Button_search.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_search.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_search.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_search.SmallImage")));
            this.Button_search.Text = "打开方案...";
            this.Button_search.Click += new System.EventHandler(this.Button_search_Click);
            // 
            // Button_SaveFile
            // 
            this.Button_SaveFile.Image = global::BasePlate.Properties.Resources.save1;
            this.Button_SaveFile.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_SaveFile.MinimumSize = new System.Drawing.Size(45, 0);
            this.Button_SaveFile.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_SaveFile.SmallImage")));
            this.Button_SaveFile.Text = "保存方案";
            this.Button_SaveFile.Click += new System.EventHandler(this.Button_SaveFile_Click);
            // 
            // ribbonSeparator6
            // 
            this.ribbonSeparator6.Text = null;
            // 
            // Button_OpenDWG
            // 
            this.Button_OpenDWG.Image = ((System.Drawing.Image)(resources.GetObject("Button_OpenDWG.Image")));
            this.Button_OpenDWG.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_OpenDWG.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Medium;
            this.Button_OpenDWG.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_OpenDWG.SmallImage = global::BasePlate.Properties.Resources.cad;
            this.Button_OpenDWG.Text = "打开DWG";
            this.Button_OpenDWG.ToolTip = "打开CAD图纸";
            this.Button_OpenDWG.Click += new System.EventHandler(this.Button_OpenDWG_Click);
            // 
            // Button_SaveAsDwg
            // 
            this.Button_SaveAsDwg.Image = ((System.Drawing.Image)(resources.GetObject("Button_SaveAsDwg.Image")));
            this.Button_SaveAsDwg.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_SaveAsDwg.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Medium;
            this.Button_SaveAsDwg.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_SaveAsDwg.SmallImage = global::BasePlate.Properties.Resources.cad;
            this.Button_SaveAsDwg.Text = "保存DWG";
            this.Button_SaveAsDwg.ToolTip = "保存为CAD图纸";
            this.Button_SaveAsDwg.Click += new System.EventHandler(this.Button_SaveAsDwg_Click);
            // 
            // ribbonPanel2
            // 
            this.ribbonPanel2.Color = System.Drawing.Color.Empty;
            this.ribbonPanel2.Items.Add(this.Button_undo);
            this.ribbonPanel2.Items.Add(this.Button_redo);
            this.ribbonPanel2.Items.Add(this.ribbonSeparator1);
            this.ribbonPanel2.Items.Add(this.Button_copy);
            this.ribbonPanel2.Items.Add(this.Button_paste);
            this.ribbonPanel2.Items.Add(this.ribbonSeparator2);
            this.ribbonPanel2.Items.Add(this.Button_print);
            this.ribbonPanel2.Items.Add(this.Button_toCAD);
            this.ribbonPanel2.Items.Add(this.Button_toTable);
            this.ribbonPanel2.Text = "编辑TODO";
            // 
            // Button_undo
            // 
            this.Button_undo.Image = global::BasePlate.Properties.Resources.undo;
            this.Button_undo.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_undo.MinimumSize = new System.Drawing.Size(45, 0);
            this.Button_undo.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_undo.SmallImage")));
            this.Button_undo.Text = "撤销";
            this.Button_undo.Click += new System.EventHandler(this.Button_undo_Click);
            // 
            // Button_redo
            // 
            this.Button_redo.Image = global::BasePlate.Properties.Resources.redo;
            this.Button_redo.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_redo.MinimumSize = new System.Drawing.Size(45, 0);
            this.Button_redo.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_redo.SmallImage")));
            this.Button_redo.Text = "重做";
            this.Button_redo.Click += new System.EventHandler(this.Button_redo_Click);
            // 
            // ribbonSeparator1
            // 
            this.ribbonSeparator1.Text = null;
            // 
            // Button_copy
            // 
            this.Button_copy.Image = global::BasePlate.Properties.Resources.copy;
            this.Button_copy.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_copy.MinimumSize = new System.Drawing.Size(45, 0);
            this.Button_copy.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_copy.SmallImage")));
            this.Button_copy.Text = "复制";
            this.Button_copy.Click += new System.EventHandler(this.Button_copy_Click);
            // 
            // Button_paste
            // 
            this.Button_paste.Image = global::BasePlate.Properties.Resources.paste;
            this.Button_paste.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_paste.MinimumSize = new System.Drawing.Size(45, 0);
            this.Button_paste.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_paste.SmallImage")));
            this.Button_paste.Text = "粘贴";
            this.Button_paste.Click += new System.EventHandler(this.Button_paste_Click);
            // 
            // ribbonSeparator2
            // 
            this.ribbonSeparator2.Text = null;
            // 
            // Button_print
            // 
            this.Button_print.Image = global::BasePlate.Properties.Resources.print1;
            this.Button_print.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_print.MinimumSize = new System.Drawing.Size(45, 0);
            this.Button_print.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_print.SmallImage")));
            this.Button_print.Text = "方案打印";
            this.Button_print.Click += new System.EventHandler(this.Button_print_Click);
            // 
            // Button_toCAD
            // 
            this.Button_toCAD.Image = ((System.Drawing.Image)(resources.GetObject("Button_toCAD.Image")));
            this.Button_toCAD.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_toCAD.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_toCAD.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_toCAD.SmallImage")));
            this.Button_toCAD.Text = "转T或D图层";
            this.Button_toCAD.Click += new System.EventHandler(this.Button_toCAD_Click);
            // 
            // Button_toTable
            // 
            this.Button_toTable.Image = global::BasePlate.Properties.Resources.tableto;
            this.Button_toTable.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_toTable.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_toTable.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_toTable.SmallImage")));
            this.Button_toTable.Text = "生成四线表";
            this.Button_toTable.Click += new System.EventHandler(this.Button_toTable_Click_1);
            // 
            // ribbonTab_qt
            // 
            this.ribbonTab_qt.Panels.Add(this.ribbonPanel21);
            this.ribbonTab_qt.Text = "其他";
            // 
            // ribbonPanel21
            // 
            this.ribbonPanel21.Color = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(233)))), ((int)(((byte)(220)))));
            this.ribbonPanel21.Items.Add(this.Button_saveSetting);
            this.ribbonPanel21.Items.Add(this.ribbonSeparator10);
            this.ribbonPanel21.Items.Add(this.Button_help);
            this.ribbonPanel21.Items.Add(this.Button_xiaoE);
            this.ribbonPanel21.Items.Add(this.Button_video);
            this.ribbonPanel21.Items.Add(this.Button_about);
            this.ribbonPanel21.Text = "其他";
            // 
            // Button_saveSetting
            // 
            this.Button_saveSetting.Image = global::BasePlate.Properties.Resources.s7;
            this.Button_saveSetting.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_saveSetting.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_saveSetting.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_saveSetting.SmallImage")));
            this.Button_saveSetting.Text = "软件备份设置";
            this.Button_saveSetting.Click += new System.EventHandler(this.Button_saveSetting_Click_1);
            // 
            // ribbonSeparator10
            // 
            this.ribbonSeparator10.Text = null;
            // 
            // Button_help
            // 
            this.Button_help.Image = ((System.Drawing.Image)(resources.GetObject("Button_help.Image")));
            this.Button_help.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_help.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_help.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_help.SmallImage")));
            this.Button_help.Text = "软件使用说明";
            this.Button_help.Click += new System.EventHandler(this.Button_help_Click);
            // 
            // Button_xiaoE
            // 
            this.Button_xiaoE.Image = ((System.Drawing.Image)(resources.GetObject("Button_xiaoE.Image")));
            this.Button_xiaoE.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_xiaoE.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_xiaoE.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_xiaoE.SmallImage")));
            this.Button_xiaoE.Text = "升级小E管家";
            this.Button_xiaoE.Visible = false;
            this.Button_xiaoE.Click += new System.EventHandler(this.Button_xiaoE_Click);
            // 
            // Button_video
            // 
            this.Button_video.Image = ((System.Drawing.Image)(resources.GetObject("Button_video.Image")));
            this.Button_video.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_video.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_video.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_video.SmallImage")));
            this.Button_video.Text = "软件视频";
            this.Button_video.Click += new System.EventHandler(this.Button_video_Click);
            // 
            // Button_about
            // 
            this.Button_about.Image = ((System.Drawing.Image)(resources.GetObject("Button_about.Image")));
            this.Button_about.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_about.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_about.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_about.SmallImage")));
            this.Button_about.Text = "问题反馈";
            this.Button_about.Click += new System.EventHandler(this.Button_about_Click);
            // 
            // ribbonButton48
            // 
            this.ribbonButton48.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton48.Image")));
            this.ribbonButton48.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton48.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton48.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton48.SmallImage")));
            this.ribbonButton48.Text = "修订记录";
            // 
            // ribbonButton49
            // 
            this.ribbonButton49.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton49.Image")));
            this.ribbonButton49.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton49.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton49.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton49.SmallImage")));
            this.ribbonButton49.Text = "软件备份设置";
            // 
            // ribbonButton50
            // 
            this.ribbonButton50.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton50.Image")));
            this.ribbonButton50.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton50.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton50.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton50.SmallImage")));
            this.ribbonButton50.Text = "检查更新";
            // 
            // ribbonSeparator9
            // 
            this.ribbonSeparator9.Text = null;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.statusStrip1);
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Controls.Add(this.ribbon1);
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1359, 634);
            this.panel1.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(228)))), ((int)(((byte)(238)))));
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panel2.Controls.Add(this.pictureBox_toTable);
            this.panel2.Controls.Add(this.pictureBox_min);
            this.panel2.Controls.Add(this.pictureBox_max);
            this.panel2.Controls.Add(this.pictureBox_redo);
            this.panel2.Controls.Add(this.pictureBox_undo);
            this.panel2.Controls.Add(this.pictureBox_save);
            this.panel2.Controls.Add(this.pictureBox_close);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Location = new System.Drawing.Point(1, 1);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1358, 25);
            this.panel2.TabIndex = 3;
            // 
            // pictureBox_toTable
            // 
            this.pictureBox_toTable.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_toTable.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_toTable.BackgroundImage")));
            this.pictureBox_toTable.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox_toTable.Location = new System.Drawing.Point(102, 1);
            this.pictureBox_toTable.Name = "pictureBox_toTable";
            this.pictureBox_toTable.Size = new System.Drawing.Size(28, 24);
            this.pictureBox_toTable.TabIndex = 7;
            this.pictureBox_toTable.TabStop = false;
            // 
            // pictureBox_min
            // 
            this.pictureBox_min.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox_min.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_min.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_min.BackgroundImage")));
            this.pictureBox_min.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox_min.Location = new System.Drawing.Point(1261, 0);
            this.pictureBox_min.Name = "pictureBox_min";
            this.pictureBox_min.Size = new System.Drawing.Size(25, 25);
            this.pictureBox_min.TabIndex = 6;
            this.pictureBox_min.TabStop = false;
            // 
            // pictureBox_max
            // 
            this.pictureBox_max.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox_max.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_max.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_max.BackgroundImage")));
            this.pictureBox_max.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox_max.Location = new System.Drawing.Point(1292, 0);
            this.pictureBox_max.Name = "pictureBox_max";
            this.pictureBox_max.Size = new System.Drawing.Size(25, 25);
            this.pictureBox_max.TabIndex = 5;
            this.pictureBox_max.TabStop = false;
            // 
            // pictureBox_redo
            // 
            this.pictureBox_redo.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_redo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_redo.BackgroundImage")));
            this.pictureBox_redo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox_redo.Location = new System.Drawing.Point(72, 1);
            this.pictureBox_redo.Name = "pictureBox_redo";
            this.pictureBox_redo.Size = new System.Drawing.Size(26, 24);
            this.pictureBox_redo.TabIndex = 4;
            this.pictureBox_redo.TabStop = false;
            // 
            // pictureBox_undo
            // 
            this.pictureBox_undo.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_undo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_undo.BackgroundImage")));
            this.pictureBox_undo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox_undo.Location = new System.Drawing.Point(42, 1);
            this.pictureBox_undo.Name = "pictureBox_undo";
            this.pictureBox_undo.Size = new System.Drawing.Size(26, 24);
            this.pictureBox_undo.TabIndex = 3;
            this.pictureBox_undo.TabStop = false;
            // 
            // pictureBox_save
            // 
            this.pictureBox_save.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_save.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_save.BackgroundImage")));
            this.pictureBox_save.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox_save.Location = new System.Drawing.Point(12, 1);
            this.pictureBox_save.Name = "pictureBox_save";
            this.pictureBox_save.Size = new System.Drawing.Size(26, 24);
            this.pictureBox_save.TabIndex = 2;
            this.pictureBox_save.TabStop = false;
            // 
            // pictureBox_close
            // 
            this.pictureBox_close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox_close.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_close.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_close.BackgroundImage")));
            this.pictureBox_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox_close.Location = new System.Drawing.Point(1323, 0);
            this.pictureBox_close.Name = "pictureBox_close";
            this.pictureBox_close.Size = new System.Drawing.Size(25, 25);
            this.pictureBox_close.TabIndex = 1;
            this.pictureBox_close.TabStop = false;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("宋体", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(174, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(1007, 19);
            this.label1.TabIndex = 0;
            this.label1.Text = "施工图CAD";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.悬浮属性栏ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(144, 28);
            // 
            // 悬浮属性栏ToolStripMenuItem
            // 
            this.悬浮属性栏ToolStripMenuItem.Name = "悬浮属性栏ToolStripMenuItem";
            this.悬浮属性栏ToolStripMenuItem.Size = new System.Drawing.Size(143, 24);
            this.悬浮属性栏ToolStripMenuItem.Text = "悬浮属性栏";
            this.悬浮属性栏ToolStripMenuItem.Click += new System.EventHandler(this.悬浮属性栏ToolStripMenuItem_Click);
            // 
            // EForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(1360, 661);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "EForm";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "施工图CAD";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EForm_FormClosing);
            this.Load += new System.EventHandler(this.EForm_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pushPanel1)).EndInit();
            this.pushPanel1.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_toTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_redo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_undo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_save)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_close)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
