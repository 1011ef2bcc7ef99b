using System.Windows.Forms;
using EControls;
using OfficeToolStrip;
using XPanel;

namespace BasePlate
{
    partial class MForm
    {
        System.ComponentModel.IContainer components = new System.ComponentModel.Container();
        private EControls.EFormMDI eFormMDI1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripLabel_fold;
        private System.Windows.Forms.Timer timer1;
        private Panel panel1;
        private Panel panel2;
        private PictureBox pictureBox_max;
        private PictureBox pictureBox_redo;
        private PictureBox pictureBox_undo;
        private PictureBox pictureBox_save;
        private PictureBox pictureBox_close;
        private Label label1;
        private PictureBox pictureBox_min;
        private ColorDialog colorDialog1;
        private Ribbon ribbon1;
        private RibbonTab ribbonTab_ks;
        private RibbonPanel ribbonPanel1;
        private RibbonButton Button_SaveFile;
        private RibbonButton Button_NewFile;
        private RibbonSeparator ribbonSeparator6;
        private RibbonButton Button_OpenFile;
        private RibbonButton Button_OpenDWG;
        private RibbonButton Button_SaveAsDwg;
        private RibbonPanel ribbonPanel2;
        private RibbonButton Button_undo;
        private RibbonButton Button_redo;
        private RibbonSeparator ribbonSeparator1;
        private RibbonButton Button_copy;
        private RibbonButton Button_paste;
        private RibbonSeparator ribbonSeparator2;
        private RibbonButton Button_print;
        private RibbonButton Button_toCAD;
        private RibbonButton Button_search;
        private RibbonTab ribbonTab_hz;
        private RibbonPanel ribbonPanel3;
        private RibbonButton Button_yinxian;
        private RibbonButton Button_biaogao;
        private RibbonSeparator ribbonSeparator8;
        private RibbonTextBox ribbonTextBox17;
        private RibbonButton ribbonButton37;
        private RibbonButton Button_3d_all;
        private RibbonPanel ribbonPanel4;
        private RibbonButton Button_3d;
        private RibbonButton ribbonButton53l;
        private RibbonButton ribbonButton51;
        private RibbonButton ribbonButton52;
        private RibbonButton ribbonButton53;
        private RibbonButton ribbonButton29;
        private RibbonButton ribbonButton30;
        private RibbonButton ribbonButton31;
        private RibbonButton ribbonButton27;
        private RibbonButton ribbonButton28;
        private RibbonPanel ribbonPanel5;
        private RibbonTextBox ribbonTextBox4;
        private RibbonTextBox ribbonTextBox_b1;
        private RibbonSeparator ribbonSeparator7;
        private RibbonButton ribbonButton1;
        private RibbonCheckBox ribbonCheckBox1;
        private RibbonSeparator ribbonSeparator15;
        private RibbonTextBox ribbonTextBox5;
        private RibbonTextBox ribbonTextBox6;
        private RibbonSeparator ribbonSeparator20;
        private RibbonButton ribbonButton2;
        private RibbonButton ribbonButton3;
        private RibbonSeparator ribbonSeparator16;
        private RibbonButton ribbonButton4;
        private RibbonPanel ribbonPanel6;
        private RibbonTextBox ribbonTextBox7;
        private RibbonTextBox ribbonTextBox_b2;
        private RibbonSeparator ribbonSeparator14;
        private RibbonButton ribbonButton5;
        private RibbonCheckBox ribbonCheckBox2;
        private RibbonSeparator ribbonSeparator17;
        private RibbonTextBox ribbonTextBox8;
        private RibbonTextBox ribbonTextBox9;
        private RibbonSeparator ribbonSeparator18;
        private RibbonButton ribbonButton6;
        private RibbonButton ribbonButton7;
        private RibbonSeparator ribbonSeparator11;
        private RibbonButton ribbonButton8;
        private RibbonButton ribbonButton9;
        private RibbonSeparator ribbonSeparator21;
        private RibbonTextBox ribbonTextBox10;
        private RibbonPanel ribbonPanel8;
        private RibbonTextBox ribbonTextBox3;
        private RibbonTextBox ribbonTextBox_b4;
        private RibbonSeparator ribbonSeparator3;
        private RibbonButton ribbonButton13;
        private RibbonButton ribbonButton14;
        private RibbonSeparator ribbonSeparator4;
        private RibbonButton ribbonButton15;
        private RibbonButton ribbonButton16;
        private RibbonButton ribbonButton17;
        private RibbonButton ribbonButton18;
        private RibbonButton ribbonButton19;
        private RibbonButton ribbonButton20;
        private RibbonPanel ribbonPanel15;
        private RibbonTextBox ribbonTextBox11;
        private RibbonTextBox ribbonTextBox_b3;
        private RibbonSeparator ribbonSeparator12;
        private RibbonTextBox ribbonTextBox12;
        private RibbonTextBox ribbonTextBox13;
        private RibbonSeparator ribbonSeparator19;
        private RibbonButton ribbonButton10;
        private RibbonButton ribbonButton11;
        private RibbonSeparator ribbonSeparator22;
        private RibbonButton ribbonButton12;
        private RibbonTab ribbonTab_wm;
        private RibbonPanel ribbonPanel26;
        private RibbonTextBox ribbonTextBox20;
        private RibbonTextBox ribbonTextBox21;
        private RibbonSeparator ribbonSeparator26;
        private RibbonButton ribbonButton72;
        private RibbonButton ribbonButton24;
        private RibbonTab ribbonTab_xg;
        private RibbonPanel ribbonPanel11;
        private RibbonTab ribbonTab_jsb;
        private RibbonPanel ribbonPanel12;
        private RibbonSeparator ribbonSeparator5;
        private RibbonButton ribbonButton38;
        private RibbonButton ribbonButton48;
        private RibbonButton ribbonButton49;
        private RibbonButton ribbonButton50;
        private RibbonPanel ribbonPanel13;
        private RibbonButton ribbonButton32;
        private RibbonButton ribbonButton33;
        private RibbonButton ribbonButton34;
        private RibbonButton ribbonButton35;
        private RibbonButton ribbonButton36;
        private RibbonPanel ribbonPanel14;
        private RibbonButton Button_help;
        private RibbonButton Button_about;
        private RibbonButton Button_video;
        private RibbonButton Button_saveSetting;
        private RibbonSeparator ribbonSeparator10;
        private RibbonButton Button_xiaoE;
        private RibbonTab ribbonTab_qt;
        private RibbonPanel ribbonPanel21;
        private RibbonPanel ribbonPanel22;
        private PushPanel pushPanel1;
        private SplitContainer splitContainer1;
        private PushPanelItem PanelItem目录;
        private PushPanelItem PanelItem图形属性;
        private RibbonButton ribbonButton25;
        private RibbonButton ribbonButton26;
        private RibbonTab ribbonTab_sb;
        private RibbonComboBox ribbonComboBox1;
        private RibbonSeparator ribbonSeparator23;
        private RibbonButton ribbonButton57;
        private RibbonButton ribbonButton58;
        private RibbonTextBox ribbonTextBox19;
        private RibbonSeparator ribbonSeparator24;
        private RibbonButton ribbonButton64;
        private RibbonButton ribbonButton54;
        private RibbonComboBox ribbonComboBox2;
        private RibbonButton ribbonButton61;
        private RibbonButton ribbonButton62;
        private RibbonButton ribbonButton63;
        private RibbonButton ribbonButton65;
        private RibbonButton ribbonButton66;
        private RibbonTextBox ribbonTextBox18;
        private RibbonSeparator ribbonSeparator28;
        private RibbonSeparator ribbonSeparator9;
        private RibbonPanel ribbonPanel16;
        private RibbonTextBox ribbonTextBox16;
        private RibbonTextBox ribbonTextBox_b5;
        private RibbonSeparator ribbonSeparator13;
        private RibbonTextBox ribbonTextBox14;
        private RibbonTextBox ribbonTextBox15;
        private RibbonPanel ribbonPanel17;
        private RibbonButton ribbonButton22;
        private RibbonButton ribbonButton23;
        private RibbonPanel ribbonPanel18;
        private RibbonButton ribbonButton39;
        private RibbonButton ribbonButton40;
        private RibbonButton ribbonButton55;
        private RibbonButton ribbonButton56;
        private RibbonPanel ribbonPanel20;
        private RibbonButton ribbonButton68;
        private RibbonButton ribbonButton27l;
        private RibbonButton ribbonButton28l;
        private RibbonPanel ribbonPanel7;
        private RibbonTextBox ribbonTextBox1;
        private RibbonTextBox ribbonTextBox2;
        private RibbonPanel ribbonPanel9;
        private RibbonPanel ribbonPanel10;
        private RibbonPanel ribbonPanel23;
        private RibbonButton ribbonButton59;
        private RibbonButton ribbonButton60;
        private RibbonSeparator ribbonSeparator25;
        private RibbonButton ribbonButton69;
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MForm));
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
            this.ribbonTab_ks = new OfficeToolStrip.RibbonTab();
            this.ribbonPanel1 = new OfficeToolStrip.RibbonPanel();
            this.Button_OpenFile = new OfficeToolStrip.RibbonButton();
            this.Button_search = new OfficeToolStrip.RibbonButton();
            this.Button_SaveFile = new OfficeToolStrip.RibbonButton();
            this.Button_NewFile = new OfficeToolStrip.RibbonButton();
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
            this.ribbonTab_sb = new OfficeToolStrip.RibbonTab();
            this.ribbonPanel7 = new OfficeToolStrip.RibbonPanel();
            this.ribbonTextBox1 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonTextBox2 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonPanel8 = new OfficeToolStrip.RibbonPanel();
            this.ribbonTextBox3 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonTextBox_b4 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonSeparator3 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonButton13 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton14 = new OfficeToolStrip.RibbonButton();
            this.ribbonSeparator4 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonButton15 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton16 = new OfficeToolStrip.RibbonButton();
            this.ribbonPanel9 = new OfficeToolStrip.RibbonPanel();
            this.ribbonButton17 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton18 = new OfficeToolStrip.RibbonButton();
            this.ribbonPanel10 = new OfficeToolStrip.RibbonPanel();
            this.ribbonButton19 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton20 = new OfficeToolStrip.RibbonButton();
            this.ribbonPanel3 = new OfficeToolStrip.RibbonPanel();
            this.ribbonComboBox2 = new OfficeToolStrip.RibbonComboBox();
            this.ribbonButton61 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton62 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton63 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton65 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton66 = new OfficeToolStrip.RibbonButton();
            this.ribbonTextBox18 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonSeparator23 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonComboBox1 = new OfficeToolStrip.RibbonComboBox();
            this.ribbonButton57 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton58 = new OfficeToolStrip.RibbonButton();
            this.ribbonTextBox19 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonSeparator24 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonButton64 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton54 = new OfficeToolStrip.RibbonButton();
            this.ribbonTab_hz = new OfficeToolStrip.RibbonTab();
            this.ribbonPanel5 = new OfficeToolStrip.RibbonPanel();
            this.ribbonTextBox4 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonTextBox_b1 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonSeparator7 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonButton1 = new OfficeToolStrip.RibbonButton();
            this.ribbonCheckBox1 = new OfficeToolStrip.RibbonCheckBox();
            this.ribbonSeparator15 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonTextBox5 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonTextBox6 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonSeparator20 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonButton2 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton3 = new OfficeToolStrip.RibbonButton();
            this.ribbonSeparator16 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonButton4 = new OfficeToolStrip.RibbonButton();
            this.ribbonPanel6 = new OfficeToolStrip.RibbonPanel();
            this.ribbonTextBox7 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonTextBox_b2 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonSeparator14 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonButton5 = new OfficeToolStrip.RibbonButton();
            this.ribbonCheckBox2 = new OfficeToolStrip.RibbonCheckBox();
            this.ribbonSeparator17 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonTextBox8 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonTextBox9 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonSeparator18 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonButton6 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton7 = new OfficeToolStrip.RibbonButton();
            this.ribbonSeparator11 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonButton8 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton9 = new OfficeToolStrip.RibbonButton();
            this.ribbonSeparator21 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonTextBox10 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonPanel15 = new OfficeToolStrip.RibbonPanel();
            this.ribbonTextBox11 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonTextBox_b3 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonSeparator12 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonTextBox12 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonTextBox13 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonSeparator19 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonButton10 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton11 = new OfficeToolStrip.RibbonButton();
            this.ribbonSeparator22 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonButton12 = new OfficeToolStrip.RibbonButton();
            this.ribbonTab_wm = new OfficeToolStrip.RibbonTab();
            this.ribbonPanel26 = new OfficeToolStrip.RibbonPanel();
            this.ribbonTextBox20 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonTextBox21 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonSeparator26 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonButton72 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton24 = new OfficeToolStrip.RibbonButton();
            this.ribbonTab_xg = new OfficeToolStrip.RibbonTab();
            this.ribbonPanel16 = new OfficeToolStrip.RibbonPanel();
            this.ribbonTextBox16 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonTextBox_b5 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonSeparator13 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonTextBox14 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonTextBox15 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonPanel17 = new OfficeToolStrip.RibbonPanel();
            this.ribbonButton22 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton23 = new OfficeToolStrip.RibbonButton();
            this.ribbonPanel18 = new OfficeToolStrip.RibbonPanel();
            this.ribbonButton39 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton40 = new OfficeToolStrip.RibbonButton();
            this.ribbonPanel11 = new OfficeToolStrip.RibbonPanel();
            this.Button_yinxian = new OfficeToolStrip.RibbonButton();
            this.Button_biaogao = new OfficeToolStrip.RibbonButton();
            this.ribbonSeparator25 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonButton25 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton26 = new OfficeToolStrip.RibbonButton();
            this.ribbonSeparator8 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonTextBox17 = new OfficeToolStrip.RibbonTextBox();
            this.ribbonButton37 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton69 = new OfficeToolStrip.RibbonButton();
            this.ribbonPanel12 = new OfficeToolStrip.RibbonPanel();
            this.ribbonButton27 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton28 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton27l = new OfficeToolStrip.RibbonButton();
            this.ribbonButton28l = new OfficeToolStrip.RibbonButton();
            this.ribbonPanel23 = new OfficeToolStrip.RibbonPanel();
            this.ribbonButton59 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton60 = new OfficeToolStrip.RibbonButton();
            this.ribbonPanel20 = new OfficeToolStrip.RibbonPanel();
            this.ribbonButton55 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton56 = new OfficeToolStrip.RibbonButton();
            this.ribbonTab_jsb = new OfficeToolStrip.RibbonTab();
            this.ribbonPanel22 = new OfficeToolStrip.RibbonPanel();
            this.ribbonButton51 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton52 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton53 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton53l = new OfficeToolStrip.RibbonButton();
            this.ribbonPanel13 = new OfficeToolStrip.RibbonPanel();
            this.ribbonButton29 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton30 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton31 = new OfficeToolStrip.RibbonButton();
            this.ribbonPanel14 = new OfficeToolStrip.RibbonPanel();
            this.ribbonButton34 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton32 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton33 = new OfficeToolStrip.RibbonButton();
            this.ribbonSeparator5 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonButton35 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton36 = new OfficeToolStrip.RibbonButton();
            this.ribbonButton38 = new OfficeToolStrip.RibbonButton();
            this.ribbonPanel4 = new OfficeToolStrip.RibbonPanel();
            this.Button_3d = new OfficeToolStrip.RibbonButton();
            this.Button_3d_all = new OfficeToolStrip.RibbonButton();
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
            this.pictureBox_min = new System.Windows.Forms.PictureBox();
            this.pictureBox_max = new System.Windows.Forms.PictureBox();
            this.pictureBox_redo = new System.Windows.Forms.PictureBox();
            this.pictureBox_undo = new System.Windows.Forms.PictureBox();
            this.pictureBox_save = new System.Windows.Forms.PictureBox();
            this.pictureBox_close = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ribbonSeparator28 = new OfficeToolStrip.RibbonSeparator();
            this.ribbonButton68 = new OfficeToolStrip.RibbonButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pushPanel1)).BeginInit();
            this.pushPanel1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_redo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_undo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_save)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_close)).BeginInit();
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
            this.splitContainer1.Size = new System.Drawing.Size(1253, 527);
            this.splitContainer1.SplitterDistance = 195;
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
            this.pushPanel1.Size = new System.Drawing.Size(195, 527);
            this.pushPanel1.TabIndex = 0;
            // 
            // PanelItem目录
            // 
            this.PanelItem目录.CaptionFont = new System.Drawing.Font("微软雅黑", 9F);
            this.PanelItem目录.ImageA = ((System.Drawing.Image)(resources.GetObject("PanelItem目录.ImageA")));
            this.PanelItem目录.Name = "PanelItem目录";
            this.PanelItem目录.PanelHeight = 180;
            this.PanelItem目录.Text = "图层";
            this.PanelItem目录.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PanelItem图形属性
            // 
            this.PanelItem图形属性.CaptionFont = new System.Drawing.Font("微软雅黑", 9F);
            this.PanelItem图形属性.ImageA = ((System.Drawing.Image)(resources.GetObject("PanelItem图形属性.ImageA")));
            this.PanelItem图形属性.Name = "PanelItem图形属性";
            this.PanelItem图形属性.PanelHeight = 150;
            this.PanelItem图形属性.Text = "图形属性";
            this.PanelItem图形属性.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // eFormMDI1
            // 
            this.eFormMDI1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.eFormMDI1.Location = new System.Drawing.Point(0, 0);
            this.eFormMDI1.Name = "eFormMDI1";
            this.eFormMDI1.Size = new System.Drawing.Size(1054, 527);
            this.eFormMDI1.TabIndex = 0;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel_fold});
            this.statusStrip1.Location = new System.Drawing.Point(0, 610);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1253, 24);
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
            this.toolStripLabel_fold.Text = "▼媒体";
            this.toolStripLabel_fold.Click += new System.EventHandler(this.toolStripLabel_fold_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ribbon1
            // 
            this.ribbon1.CaptionBarVisible = false;
            this.ribbon1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ribbon1.Location = new System.Drawing.Point(0, 0);
            this.ribbon1.Minimized = false;
            this.ribbon1.Name = "ribbon1";
            this.ribbon1.OrbDropDown.BorderRoundness = 8;
            this.ribbon1.OrbDropDown.Location = new System.Drawing.Point(0, 0);
            this.ribbon1.OrbDropDown.Name = "";
            this.ribbon1.OrbDropDown.Size = new System.Drawing.Size(527, 72);
            this.ribbon1.OrbDropDown.TabIndex = 0;
            this.ribbon1.OrbImage = null;
            this.ribbon1.OrbStyle = OfficeToolStrip.RibbonOrbStyle.Office_2010;
            this.ribbon1.OrbVisible = false;
            this.ribbon1.QuickAcessToolbar.Text = null;
            this.ribbon1.Size = new System.Drawing.Size(1253, 107);
            this.ribbon1.TabIndex = 0;
            this.ribbon1.Tabs.Add(this.ribbonTab_ks);
            this.ribbon1.Tabs.Add(this.ribbonTab_sb);
            this.ribbon1.Tabs.Add(this.ribbonTab_hz);
            this.ribbon1.Tabs.Add(this.ribbonTab_wm);
            this.ribbon1.Tabs.Add(this.ribbonTab_xg);
            this.ribbon1.Tabs.Add(this.ribbonTab_jsb);
            this.ribbon1.Tabs.Add(this.ribbonTab_qt);
            this.ribbon1.TabsMargin = new System.Windows.Forms.Padding(12, 2, 20, 0);
            this.ribbon1.Text = "E结构T";
            // 
            // ribbonTab_ks
            // 
            this.ribbonTab_ks.Panels.Add(this.ribbonPanel1);
            this.ribbonTab_ks.Panels.Add(this.ribbonPanel2);
            this.ribbonTab_ks.Text = "文件";
            // 
            // ribbonPanel1
            // 
            this.ribbonPanel1.Color = System.Drawing.Color.Empty;
            this.ribbonPanel1.Items.Add(this.Button_OpenFile);
            this.ribbonPanel1.Items.Add(this.Button_SaveFile);
            this.ribbonPanel1.Items.Add(this.Button_NewFile);
            this.ribbonPanel1.Items.Add(this.ribbonSeparator6);
            this.ribbonPanel1.Items.Add(this.Button_OpenDWG);
            this.ribbonPanel1.Items.Add(this.Button_SaveAsDwg);
            this.ribbonPanel1.Text = "";
            // 
            // Button_OpenFile
            // 
            this.Button_OpenFile.DropDownItems.Add(this.Button_search);
            this.Button_OpenFile.Image = global::BasePlate.Properties.Resources.open;
            this.Button_OpenFile.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_OpenFile.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_OpenFile.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_OpenFile.SmallImage")));
            this.Button_OpenFile.Style = OfficeToolStrip.RibbonButtonStyle.SplitDropDown;
            this.Button_OpenFile.Text = "导入图形";
            this.Button_OpenFile.Click += new System.EventHandler(this.Button_OpenFile_Click);
            // 
            // Button_search
            // 
            this.Button_search.DropDownArrowDirection = OfficeToolStrip.RibbonArrowDirection.Left;
            this.Button_search.Image = ((System.Drawing.Image)(resources.GetObject("Button_search.Image")));
            this.Button_search.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_search.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_search.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_search.SmallImage")));
            this.Button_search.Text = "存为旧版";
            this.Button_search.Click += new System.EventHandler(this.Button_search_Click);
            // 
            // Button_SaveFile
            // 
            this.Button_SaveFile.Image = global::BasePlate.Properties.Resources.save1;
            this.Button_SaveFile.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_SaveFile.MinimumSize = new System.Drawing.Size(45, 0);
            this.Button_SaveFile.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_SaveFile.SmallImage")));
            this.Button_SaveFile.Text = "保存图形";
            this.Button_SaveFile.Click += new System.EventHandler(this.Button_SaveFile_Click);
            // 
            // Button_NewFile
            // 
            this.Button_NewFile.Image = global::BasePlate.Properties.Resources.new2;
            this.Button_NewFile.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_NewFile.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_NewFile.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_NewFile.SmallImage")));
            this.Button_NewFile.Text = "新建图形";
            this.Button_NewFile.Visible = false;
            this.Button_NewFile.Click += new System.EventHandler(this.Button_NewFile_Click);
            // 
            // ribbonSeparator6
            // 
            this.ribbonSeparator6.Text = null;
            // 
            // Button_OpenDWG
            // 
            this.Button_OpenDWG.Image = ((System.Drawing.Image)(resources.GetObject("Button_OpenDWG.Image")));
            this.Button_OpenDWG.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_OpenDWG.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.Button_OpenDWG.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_OpenDWG.SmallImage = global::BasePlate.Properties.Resources.cad;
            this.Button_OpenDWG.Text = "导入DWG";
            this.Button_OpenDWG.Click += new System.EventHandler(this.Button_OpenDWG_Click);
            // 
            // Button_SaveAsDwg
            // 
            this.Button_SaveAsDwg.Image = ((System.Drawing.Image)(resources.GetObject("Button_SaveAsDwg.Image")));
            this.Button_SaveAsDwg.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_SaveAsDwg.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.Button_SaveAsDwg.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_SaveAsDwg.SmallImage = global::BasePlate.Properties.Resources.cad;
            this.Button_SaveAsDwg.Text = "导出DWG";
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
            this.ribbonPanel2.Text = "编辑";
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
            this.Button_copy.Text = "复制图形";
            this.Button_copy.Click += new System.EventHandler(this.Button_copy_Click);
            // 
            // Button_paste
            // 
            this.Button_paste.Image = global::BasePlate.Properties.Resources.paste;
            this.Button_paste.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_paste.MinimumSize = new System.Drawing.Size(45, 0);
            this.Button_paste.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_paste.SmallImage")));
            this.Button_paste.Text = "粘贴图形";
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
            this.Button_print.Text = "打印图形";
            this.Button_print.Click += new System.EventHandler(this.Button_print_Click);
            // 
            // Button_toCAD
            // 
            this.Button_toCAD.Image = ((System.Drawing.Image)(resources.GetObject("Button_toCAD.Image")));
            this.Button_toCAD.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_toCAD.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_toCAD.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_toCAD.SmallImage")));
            this.Button_toCAD.Text = "粘贴到CAD";
            this.Button_toCAD.Click += new System.EventHandler(this.Button_toCAD_Click);
            // 
            // ribbonTab_sb
            // 
            this.ribbonTab_sb.Panels.Add(this.ribbonPanel7);
            this.ribbonTab_sb.Panels.Add(this.ribbonPanel8);
            this.ribbonTab_sb.Panels.Add(this.ribbonPanel9);
            this.ribbonTab_sb.Panels.Add(this.ribbonPanel10);
            this.ribbonTab_sb.Panels.Add(this.ribbonPanel3);
            this.ribbonTab_sb.Text = "设定";
            // 
            // ribbonPanel7
            // 
            this.ribbonPanel7.Color = System.Drawing.Color.Empty;
            this.ribbonPanel7.Items.Add(this.ribbonTextBox1);
            this.ribbonPanel7.Items.Add(this.ribbonTextBox2);
            this.ribbonPanel7.Text = "模型尺寸";
            // 
            // ribbonTextBox1
            // 
            this.ribbonTextBox1.Text = "跨";
            this.ribbonTextBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox1.TextBoxText = "";
            this.ribbonTextBox1.TextBoxWidth = 40;
            this.ribbonTextBox1.Value = "";
            // 
            // ribbonTextBox2
            // 
            this.ribbonTextBox2.Text = "高";
            this.ribbonTextBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox2.TextBoxText = "";
            this.ribbonTextBox2.TextBoxWidth = 40;
            // 
            // ribbonPanel8
            // 
            this.ribbonPanel8.Color = System.Drawing.Color.Empty;
            this.ribbonPanel8.Items.Add(this.ribbonTextBox3);
            this.ribbonPanel8.Items.Add(this.ribbonTextBox_b4);
            this.ribbonPanel8.Items.Add(this.ribbonSeparator3);
            this.ribbonPanel8.Items.Add(this.ribbonButton13);
            this.ribbonPanel8.Items.Add(this.ribbonButton14);
            this.ribbonPanel8.Items.Add(this.ribbonSeparator4);
            this.ribbonPanel8.Items.Add(this.ribbonButton15);
            this.ribbonPanel8.Items.Add(this.ribbonButton16);
            this.ribbonPanel8.Text = "柱线型";
            // 
            // ribbonTextBox3
            // 
            this.ribbonTextBox3.Text = "柱边";
            this.ribbonTextBox3.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox3.TextBoxText = "";
            this.ribbonTextBox3.TextBoxWidth = 40;
            // 
            // ribbonTextBox_b4
            // 
            this.ribbonTextBox_b4.Text = "柱布置宽度";
            this.ribbonTextBox_b4.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox_b4.TextBoxText = "";
            this.ribbonTextBox_b4.TextBoxWidth = 47;
            // 
            // ribbonSeparator3
            // 
            this.ribbonSeparator3.Text = null;
            // 
            // ribbonButton13
            // 
            this.ribbonButton13.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton13.Image")));
            this.ribbonButton13.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton13.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton13.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton13.SmallImage = global::BasePlate.Properties.Resources.柱线;
            this.ribbonButton13.Text = "柱线型";
            // 
            // ribbonButton14
            // 
            this.ribbonButton14.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton14.Image")));
            this.ribbonButton14.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton14.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton14.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton14.SmallImage = global::BasePlate.Properties.Resources.柱;
            this.ribbonButton14.Text = "柱类型";
            // 
            // ribbonSeparator4
            // 
            this.ribbonSeparator4.Text = null;
            // 
            // ribbonButton15
            // 
            this.ribbonButton15.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton15.Image")));
            this.ribbonButton15.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton15.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton15.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton15.SmallImage = global::BasePlate.Properties.Resources.墙线;
            this.ribbonButton15.Text = "墙线型";
            // 
            // ribbonButton16
            // 
            this.ribbonButton16.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton16.Image")));
            this.ribbonButton16.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton16.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton16.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton16.SmallImage = global::BasePlate.Properties.Resources.墙;
            this.ribbonButton16.Text = "墙类型";
            // 
            // ribbonPanel9
            // 
            this.ribbonPanel9.Color = System.Drawing.Color.Empty;
            this.ribbonPanel9.Items.Add(this.ribbonButton17);
            this.ribbonPanel9.Items.Add(this.ribbonButton18);
            this.ribbonPanel9.Text = "梁线型";
            // 
            // ribbonButton17
            // 
            this.ribbonButton17.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton17.Image")));
            this.ribbonButton17.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton17.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton17.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton17.SmallImage = global::BasePlate.Properties.Resources.梁线;
            this.ribbonButton17.Text = "梁线型";
            // 
            // ribbonButton18
            // 
            this.ribbonButton18.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton18.Image")));
            this.ribbonButton18.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton18.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton18.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton18.SmallImage = global::BasePlate.Properties.Resources.梁;
            this.ribbonButton18.Text = "梁类型";
            // 
            // ribbonPanel10
            // 
            this.ribbonPanel10.Color = System.Drawing.Color.Empty;
            this.ribbonPanel10.Items.Add(this.ribbonButton19);
            this.ribbonPanel10.Items.Add(this.ribbonButton20);
            this.ribbonPanel10.Text = "构件文本";
            // 
            // ribbonButton19
            // 
            this.ribbonButton19.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton19.Image")));
            this.ribbonButton19.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton19.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton19.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton19.SmallImage = global::BasePlate.Properties.Resources.拾取;
            this.ribbonButton19.Text = "构件拾取";
            // 
            // ribbonButton20
            // 
            this.ribbonButton20.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton20.Image")));
            this.ribbonButton20.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton20.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton20.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton20.SmallImage = global::BasePlate.Properties.Resources.text_dropcaps;
            this.ribbonButton20.Text = "构件文本";
            // 
            // ribbonPanel3
            // 
            this.ribbonPanel3.Color = System.Drawing.Color.Empty;
            this.ribbonPanel3.Items.Add(this.ribbonComboBox2);
            this.ribbonPanel3.Items.Add(this.ribbonTextBox18);
            this.ribbonPanel3.Items.Add(this.ribbonSeparator23);
            this.ribbonPanel3.Items.Add(this.ribbonComboBox1);
            this.ribbonPanel3.Items.Add(this.ribbonTextBox19);
            this.ribbonPanel3.Items.Add(this.ribbonSeparator24);
            this.ribbonPanel3.Items.Add(this.ribbonButton64);
            this.ribbonPanel3.Items.Add(this.ribbonButton54);
            this.ribbonPanel3.Text = "铝模";
            // 
            // ribbonComboBox2
            // 
            this.ribbonComboBox2.DropDownItems.Add(this.ribbonButton61);
            this.ribbonComboBox2.DropDownItems.Add(this.ribbonButton62);
            this.ribbonComboBox2.DropDownItems.Add(this.ribbonButton63);
            this.ribbonComboBox2.DropDownItems.Add(this.ribbonButton65);
            this.ribbonComboBox2.DropDownItems.Add(this.ribbonButton66);
            this.ribbonComboBox2.Text = "柱模板";
            this.ribbonComboBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonComboBox2.TextBoxText = "";
            // 
            // ribbonButton61
            // 
            this.ribbonButton61.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton61.Image")));
            this.ribbonButton61.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton61.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton61.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton61.SmallImage")));
            this.ribbonButton61.Text = "铝矩形柱";
            // 
            // ribbonButton62
            // 
            this.ribbonButton62.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton62.Image")));
            this.ribbonButton62.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton62.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton62.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton62.SmallImage")));
            this.ribbonButton62.Text = "L形柱";
            // 
            // ribbonButton63
            // 
            this.ribbonButton63.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton63.Image")));
            this.ribbonButton63.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton63.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton63.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton63.SmallImage")));
            this.ribbonButton63.Text = "T形柱";
            // 
            // ribbonButton65
            // 
            this.ribbonButton65.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton65.Image")));
            this.ribbonButton65.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton65.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton65.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton65.SmallImage")));
            this.ribbonButton65.Text = "圆形柱";
            // 
            // ribbonButton66
            // 
            this.ribbonButton66.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton66.Image")));
            this.ribbonButton66.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton66.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton66.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton66.SmallImage")));
            this.ribbonButton66.Text = "多边形柱";
            // 
            // ribbonTextBox18
            // 
            this.ribbonTextBox18.Text = "规格";
            this.ribbonTextBox18.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox18.TextBoxText = "";
            // 
            // ribbonSeparator23
            // 
            this.ribbonSeparator23.Text = null;
            // 
            // ribbonComboBox1
            // 
            this.ribbonComboBox1.DropDownItems.Add(this.ribbonButton57);
            this.ribbonComboBox1.DropDownItems.Add(this.ribbonButton58);
            this.ribbonComboBox1.Text = "墙模板";
            this.ribbonComboBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonComboBox1.TextBoxText = "";
            this.ribbonComboBox1.Value = "";
            // 
            // ribbonButton57
            // 
            this.ribbonButton57.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton57.Image")));
            this.ribbonButton57.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton57.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton57.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton57.SmallImage")));
            this.ribbonButton57.Text = "直墙模板";
            // 
            // ribbonButton58
            // 
            this.ribbonButton58.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton58.Image")));
            this.ribbonButton58.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton58.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton58.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton58.SmallImage")));
            this.ribbonButton58.Text = "异形模板";
            // 
            // ribbonTextBox19
            // 
            this.ribbonTextBox19.Text = "规格";
            this.ribbonTextBox19.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox19.TextBoxText = "";
            // 
            // ribbonSeparator24
            // 
            this.ribbonSeparator24.Text = null;
            // 
            // ribbonButton64
            // 
            this.ribbonButton64.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton64.Image")));
            this.ribbonButton64.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton64.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton64.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton64.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton64.SmallImage")));
            this.ribbonButton64.Text = "地模板";
            // 
            // ribbonButton54
            // 
            this.ribbonButton54.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton54.Image")));
            this.ribbonButton54.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton54.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton54.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton54.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton54.SmallImage")));
            this.ribbonButton54.Text = "飘窗";
            // 
            // ribbonTab_hz
            // 
            this.ribbonTab_hz.Panels.Add(this.ribbonPanel5);
            this.ribbonTab_hz.Panels.Add(this.ribbonPanel6);
            this.ribbonTab_hz.Panels.Add(this.ribbonPanel15);
            this.ribbonTab_hz.Text = "绘制";
            // 
            // ribbonPanel5
            // 
            this.ribbonPanel5.Color = System.Drawing.Color.Empty;
            this.ribbonPanel5.Items.Add(this.ribbonTextBox4);
            this.ribbonPanel5.Items.Add(this.ribbonTextBox_b1);
            this.ribbonPanel5.Items.Add(this.ribbonSeparator7);
            this.ribbonPanel5.Items.Add(this.ribbonButton1);
            this.ribbonPanel5.Items.Add(this.ribbonCheckBox1);
            this.ribbonPanel5.Items.Add(this.ribbonSeparator15);
            this.ribbonPanel5.Items.Add(this.ribbonTextBox5);
            this.ribbonPanel5.Items.Add(this.ribbonTextBox6);
            this.ribbonPanel5.Items.Add(this.ribbonSeparator20);
            this.ribbonPanel5.Items.Add(this.ribbonButton2);
            this.ribbonPanel5.Items.Add(this.ribbonButton3);
            this.ribbonPanel5.Items.Add(this.ribbonSeparator16);
            this.ribbonPanel5.Items.Add(this.ribbonButton4);
            this.ribbonPanel5.Text = "画线";
            // 
            // ribbonTextBox4
            // 
            this.ribbonTextBox4.Text = "偏移";
            this.ribbonTextBox4.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox4.TextBoxText = "";
            this.ribbonTextBox4.TextBoxWidth = 45;
            // 
            // ribbonTextBox_b1
            // 
            this.ribbonTextBox_b1.Text = "轴线偏移";
            this.ribbonTextBox_b1.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox_b1.TextBoxText = "";
            this.ribbonTextBox_b1.TextBoxWidth = 47;
            // 
            // ribbonSeparator7
            // 
            this.ribbonSeparator7.Text = null;
            // 
            // ribbonButton1
            // 
            this.ribbonButton1.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton1.Image")));
            this.ribbonButton1.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton1.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton1.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton1.SmallImage = global::BasePlate.Properties.Resources.拾取;
            this.ribbonButton1.Text = "拾取图形";
            // 
            // ribbonCheckBox1
            // 
            this.ribbonCheckBox1.Text = "参考";
            // 
            // ribbonSeparator15
            // 
            this.ribbonSeparator15.Text = null;
            // 
            // ribbonTextBox5
            // 
            this.ribbonTextBox5.Text = "角度";
            this.ribbonTextBox5.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox5.TextBoxText = "";
            this.ribbonTextBox5.TextBoxWidth = 35;
            // 
            // ribbonTextBox6
            // 
            this.ribbonTextBox6.Text = "距离";
            this.ribbonTextBox6.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox6.TextBoxText = "";
            this.ribbonTextBox6.TextBoxWidth = 35;
            // 
            // ribbonSeparator20
            // 
            this.ribbonSeparator20.Text = null;
            // 
            // ribbonButton2
            // 
            this.ribbonButton2.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton2.Image")));
            this.ribbonButton2.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton2.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton2.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton2.SmallImage = global::BasePlate.Properties.Resources.点布;
            this.ribbonButton2.Text = "角度布点";
            // 
            // ribbonButton3
            // 
            this.ribbonButton3.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton3.Image")));
            this.ribbonButton3.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton3.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton3.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton3.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton3.SmallImage")));
            this.ribbonButton3.Text = "单向布点连弹";
            // 
            // ribbonSeparator16
            // 
            this.ribbonSeparator16.Text = null;
            // 
            // ribbonButton4
            // 
            this.ribbonButton4.Image = global::BasePlate.Properties.Resources.圆2;
            this.ribbonButton4.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton4.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton4.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton4.SmallImage")));
            this.ribbonButton4.Text = "极坐标定点";
            // 
            // ribbonPanel6
            // 
            this.ribbonPanel6.Color = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(233)))), ((int)(((byte)(220)))));
            this.ribbonPanel6.Items.Add(this.ribbonTextBox7);
            this.ribbonPanel6.Items.Add(this.ribbonTextBox_b2);
            this.ribbonPanel6.Items.Add(this.ribbonSeparator14);
            this.ribbonPanel6.Items.Add(this.ribbonButton5);
            this.ribbonPanel6.Items.Add(this.ribbonCheckBox2);
            this.ribbonPanel6.Items.Add(this.ribbonSeparator17);
            this.ribbonPanel6.Items.Add(this.ribbonTextBox8);
            this.ribbonPanel6.Items.Add(this.ribbonTextBox9);
            this.ribbonPanel6.Items.Add(this.ribbonSeparator18);
            this.ribbonPanel6.Items.Add(this.ribbonButton6);
            this.ribbonPanel6.Items.Add(this.ribbonButton7);
            this.ribbonPanel6.Items.Add(this.ribbonSeparator11);
            this.ribbonPanel6.Items.Add(this.ribbonButton8);
            this.ribbonPanel6.Items.Add(this.ribbonButton9);
            this.ribbonPanel6.Items.Add(this.ribbonSeparator21);
            this.ribbonPanel6.Items.Add(this.ribbonTextBox10);
            this.ribbonPanel6.Text = "布点";
            // 
            // ribbonTextBox7
            // 
            this.ribbonTextBox7.Text = "偏移";
            this.ribbonTextBox7.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox7.TextBoxText = "";
            this.ribbonTextBox7.TextBoxWidth = 45;
            // 
            // ribbonTextBox_b2
            // 
            this.ribbonTextBox_b2.Text = "轴线偏移";
            this.ribbonTextBox_b2.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox_b2.TextBoxText = "";
            this.ribbonTextBox_b2.TextBoxWidth = 47;
            // 
            // ribbonSeparator14
            // 
            this.ribbonSeparator14.Text = null;
            // 
            // ribbonButton5
            // 
            this.ribbonButton5.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton5.Image")));
            this.ribbonButton5.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton5.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton5.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton5.SmallImage = global::BasePlate.Properties.Resources.拾取;
            this.ribbonButton5.Text = "选择构件";
            // 
            // ribbonCheckBox2
            // 
            this.ribbonCheckBox2.Text = "参考";
            // 
            // ribbonSeparator17
            // 
            this.ribbonSeparator17.Text = null;
            // 
            // ribbonTextBox8
            // 
            this.ribbonTextBox8.Text = "角度";
            this.ribbonTextBox8.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox8.TextBoxText = "";
            this.ribbonTextBox8.TextBoxWidth = 35;
            // 
            // ribbonTextBox9
            // 
            this.ribbonTextBox9.Text = "距离";
            this.ribbonTextBox9.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox9.TextBoxText = "";
            this.ribbonTextBox9.TextBoxWidth = 35;
            // 
            // ribbonSeparator18
            // 
            this.ribbonSeparator18.Text = null;
            // 
            // ribbonButton6
            // 
            this.ribbonButton6.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton6.Image")));
            this.ribbonButton6.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton6.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton6.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton6.SmallImage = global::BasePlate.Properties.Resources.点布;
            this.ribbonButton6.Text = "角度布置";
            // 
            // ribbonButton7
            // 
            this.ribbonButton7.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton7.Image")));
            this.ribbonButton7.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton7.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton7.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton7.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton7.SmallImage")));
            this.ribbonButton7.Text = "单向布置连弹";
            // 
            // ribbonSeparator11
            // 
            this.ribbonSeparator11.Text = null;
            // 
            // ribbonButton8
            // 
            this.ribbonButton8.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton8.Image")));
            this.ribbonButton8.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton8.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton8.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton8.SmallImage = global::BasePlate.Properties.Resources.弧2;
            this.ribbonButton8.Text = "弧心弧梁";
            this.ribbonButton8.ToolTip = "弧心弧梁";
            // 
            // ribbonButton9
            // 
            this.ribbonButton9.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton9.Image")));
            this.ribbonButton9.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton9.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton9.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton9.SmallImage = global::BasePlate.Properties.Resources.弧;
            this.ribbonButton9.Text = "弧线弧梁";
            this.ribbonButton9.ToolTip = "弧线弧梁";
            // 
            // ribbonSeparator21
            // 
            this.ribbonSeparator21.Text = null;
            // 
            // ribbonTextBox10
            // 
            this.ribbonTextBox10.LabelWidth = 58;
            this.ribbonTextBox10.Text = "他标高";
            this.ribbonTextBox10.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox10.TextBoxText = "";
            this.ribbonTextBox10.TextBoxWidth = 40;
            // 
            // ribbonPanel15
            // 
            this.ribbonPanel15.Color = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(224)))), ((int)(((byte)(235)))));
            this.ribbonPanel15.Items.Add(this.ribbonTextBox11);
            this.ribbonPanel15.Items.Add(this.ribbonTextBox_b3);
            this.ribbonPanel15.Items.Add(this.ribbonSeparator12);
            this.ribbonPanel15.Items.Add(this.ribbonTextBox12);
            this.ribbonPanel15.Items.Add(this.ribbonTextBox13);
            this.ribbonPanel15.Items.Add(this.ribbonSeparator19);
            this.ribbonPanel15.Items.Add(this.ribbonButton10);
            this.ribbonPanel15.Items.Add(this.ribbonButton11);
            this.ribbonPanel15.Items.Add(this.ribbonSeparator22);
            this.ribbonPanel15.Items.Add(this.ribbonButton12);
            this.ribbonPanel15.Text = "图块构造";
            // 
            // ribbonTextBox11
            // 
            this.ribbonTextBox11.Text = "偏移X";
            this.ribbonTextBox11.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox11.TextBoxText = "";
            this.ribbonTextBox11.TextBoxWidth = 45;
            // 
            // ribbonTextBox_b3
            // 
            this.ribbonTextBox_b3.Text = "轴线偏移";
            this.ribbonTextBox_b3.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox_b3.TextBoxText = "";
            this.ribbonTextBox_b3.TextBoxWidth = 47;
            // 
            // ribbonSeparator12
            // 
            this.ribbonSeparator12.Text = null;
            // 
            // ribbonTextBox12
            // 
            this.ribbonTextBox12.Text = "角度";
            this.ribbonTextBox12.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox12.TextBoxText = "";
            this.ribbonTextBox12.TextBoxWidth = 35;
            // 
            // ribbonTextBox13
            // 
            this.ribbonTextBox13.Text = "比例";
            this.ribbonTextBox13.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox13.TextBoxText = "";
            this.ribbonTextBox13.TextBoxWidth = 35;
            // 
            // ribbonSeparator19
            // 
            this.ribbonSeparator19.Text = null;
            // 
            // ribbonButton10
            // 
            this.ribbonButton10.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton10.Image")));
            this.ribbonButton10.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton10.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton10.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton10.SmallImage = global::BasePlate.Properties.Resources.框选;
            this.ribbonButton10.Text = "框选构件";
            // 
            // ribbonButton11
            // 
            this.ribbonButton11.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton11.Image")));
            this.ribbonButton11.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton11.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton11.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton11.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton11.SmallImage")));
            this.ribbonButton11.Text = "图框绘制";
            // 
            // ribbonSeparator22
            // 
            this.ribbonSeparator22.Text = null;
            // 
            // ribbonButton12
            // 
            this.ribbonButton12.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton12.Image")));
            this.ribbonButton12.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton12.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton12.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton12.SmallImage")));
            this.ribbonButton12.Text = "插入图块";
            // 
            // ribbonTab_wm
            // 
            this.ribbonTab_wm.Panels.Add(this.ribbonPanel26);
            this.ribbonTab_wm.Text = "外模";
            // 
            // ribbonPanel26
            // 
            this.ribbonPanel26.Color = System.Drawing.Color.Empty;
            this.ribbonPanel26.Items.Add(this.ribbonTextBox20);
            this.ribbonPanel26.Items.Add(this.ribbonTextBox21);
            this.ribbonPanel26.Items.Add(this.ribbonSeparator26);
            this.ribbonPanel26.Items.Add(this.ribbonButton72);
            this.ribbonPanel26.Items.Add(this.ribbonButton24);
            this.ribbonPanel26.Text = "构件";
            // 
            // ribbonTextBox20
            // 
            this.ribbonTextBox20.Text = "模板";
            this.ribbonTextBox20.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox20.TextBoxText = "";
            this.ribbonTextBox20.TextBoxWidth = 40;
            // 
            // ribbonTextBox21
            // 
            this.ribbonTextBox21.Text = "龙骨";
            this.ribbonTextBox21.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox21.TextBoxText = "";
            this.ribbonTextBox21.TextBoxWidth = 40;
            // 
            // ribbonSeparator26
            // 
            this.ribbonSeparator26.Text = null;
            // 
            // ribbonButton72
            // 
            this.ribbonButton72.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton72.Image")));
            this.ribbonButton72.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton72.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton72.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton72.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton72.SmallImage")));
            this.ribbonButton72.Text = "柱";
            // 
            // ribbonButton24
            // 
            this.ribbonButton24.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton24.Image")));
            this.ribbonButton24.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton24.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton24.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton24.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton24.SmallImage")));
            this.ribbonButton24.Text = "墙";
            // 
            // ribbonTab_xg
            // 
            this.ribbonTab_xg.Panels.Add(this.ribbonPanel16);
            this.ribbonTab_xg.Panels.Add(this.ribbonPanel17);
            this.ribbonTab_xg.Panels.Add(this.ribbonPanel18);
            this.ribbonTab_xg.Panels.Add(this.ribbonPanel11);
            this.ribbonTab_xg.Panels.Add(this.ribbonPanel12);
            this.ribbonTab_xg.Panels.Add(this.ribbonPanel23);
            this.ribbonTab_xg.Panels.Add(this.ribbonPanel20);
            this.ribbonTab_xg.Text = "修改";
            // 
            // ribbonPanel16
            // 
            this.ribbonPanel16.Color = System.Drawing.Color.Empty;
            this.ribbonPanel16.Items.Add(this.ribbonTextBox16);
            this.ribbonPanel16.Items.Add(this.ribbonTextBox_b5);
            this.ribbonPanel16.Items.Add(this.ribbonSeparator13);
            this.ribbonPanel16.Items.Add(this.ribbonTextBox14);
            this.ribbonPanel16.Items.Add(this.ribbonTextBox15);
            this.ribbonPanel16.Text = "整形";
            // 
            // ribbonTextBox16
            // 
            this.ribbonTextBox16.Text = "自动:";
            this.ribbonTextBox16.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox16.TextBoxText = "";
            // 
            // ribbonTextBox_b5
            // 
            this.ribbonTextBox_b5.Text = "关联";
            this.ribbonTextBox_b5.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox_b5.TextBoxText = "";
            // 
            // ribbonSeparator13
            // 
            this.ribbonSeparator13.Text = null;
            // 
            // ribbonTextBox14
            // 
            this.ribbonTextBox14.Text = "处理";
            this.ribbonTextBox14.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox14.TextBoxText = "";
            this.ribbonTextBox14.TextBoxWidth = 35;
            // 
            // ribbonTextBox15
            // 
            this.ribbonTextBox15.Text = "吸附";
            this.ribbonTextBox15.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox15.TextBoxText = "";
            this.ribbonTextBox15.TextBoxWidth = 35;
            // 
            // ribbonPanel17
            // 
            this.ribbonPanel17.Color = System.Drawing.Color.Empty;
            this.ribbonPanel17.Items.Add(this.ribbonButton22);
            this.ribbonPanel17.Items.Add(this.ribbonButton23);
            this.ribbonPanel17.Text = "插空";
            // 
            // ribbonButton22
            // 
            this.ribbonButton22.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton22.Image")));
            this.ribbonButton22.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton22.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton22.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton22.SmallImage = global::BasePlate.Properties.Resources.点布;
            this.ribbonButton22.Text = "点插构件";
            // 
            // ribbonButton23
            // 
            this.ribbonButton23.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton23.Image")));
            this.ribbonButton23.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton23.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton23.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton23.SmallImage = global::BasePlate.Properties.Resources.对角;
            this.ribbonButton23.Text = "对角取线";
            // 
            // ribbonPanel18
            // 
            this.ribbonPanel18.Color = System.Drawing.Color.Empty;
            this.ribbonPanel18.Items.Add(this.ribbonButton39);
            this.ribbonPanel18.Items.Add(this.ribbonButton40);
            this.ribbonPanel18.Text = "分格";
            // 
            // ribbonButton39
            // 
            this.ribbonButton39.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton39.Image")));
            this.ribbonButton39.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton39.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton39.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton39.SmallImage = global::BasePlate.Properties.Resources.点布;
            this.ribbonButton39.Text = "点选分格";
            // 
            // ribbonButton40
            // 
            this.ribbonButton40.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton40.Image")));
            this.ribbonButton40.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton40.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton40.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton40.SmallImage = global::BasePlate.Properties.Resources.对角;
            this.ribbonButton40.Text = "对角分格";
            // 
            // ribbonPanel11
            // 
            this.ribbonPanel11.Color = System.Drawing.Color.Empty;
            this.ribbonPanel11.Items.Add(this.Button_yinxian);
            this.ribbonPanel11.Items.Add(this.Button_biaogao);
            this.ribbonPanel11.Items.Add(this.ribbonSeparator25);
            this.ribbonPanel11.Items.Add(this.ribbonButton25);
            this.ribbonPanel11.Items.Add(this.ribbonButton26);
            this.ribbonPanel11.Items.Add(this.ribbonSeparator8);
            this.ribbonPanel11.Items.Add(this.ribbonTextBox17);
            this.ribbonPanel11.Items.Add(this.ribbonButton37);
            this.ribbonPanel11.Items.Add(this.ribbonButton69);
            this.ribbonPanel11.Text = "编辑";
            // 
            // Button_yinxian
            // 
            this.Button_yinxian.Image = ((System.Drawing.Image)(resources.GetObject("Button_yinxian.Image")));
            this.Button_yinxian.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_yinxian.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.Button_yinxian.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_yinxian.SmallImage = global::BasePlate.Properties.Resources.引线;
            this.Button_yinxian.Text = "引线";
            // 
            // Button_biaogao
            // 
            this.Button_biaogao.Image = ((System.Drawing.Image)(resources.GetObject("Button_biaogao.Image")));
            this.Button_biaogao.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_biaogao.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.Button_biaogao.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_biaogao.SmallImage = global::BasePlate.Properties.Resources.标高;
            this.Button_biaogao.Text = "标高";
            this.Button_biaogao.ToolTip = "标高";
            // 
            // ribbonSeparator25
            // 
            this.ribbonSeparator25.Text = null;
            // 
            // ribbonButton25
            // 
            this.ribbonButton25.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton25.Image")));
            this.ribbonButton25.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton25.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton25.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton25.SmallImage = global::BasePlate.Properties.Resources.弧;
            this.ribbonButton25.Text = "圆弧走向";
            // 
            // ribbonButton26
            // 
            this.ribbonButton26.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton26.Image")));
            this.ribbonButton26.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton26.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton26.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton26.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton26.SmallImage")));
            this.ribbonButton26.Text = "圆弧距离";
            // 
            // ribbonSeparator8
            // 
            this.ribbonSeparator8.Text = null;
            // 
            // ribbonTextBox17
            // 
            this.ribbonTextBox17.Text = "斜距";
            this.ribbonTextBox17.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.ribbonTextBox17.TextBoxText = "";
            this.ribbonTextBox17.TextBoxWidth = 45;
            // 
            // ribbonButton37
            // 
            this.ribbonButton37.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton37.Image")));
            this.ribbonButton37.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton37.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton37.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton37.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton37.SmallImage")));
            this.ribbonButton37.Text = "Z字";
            // 
            // ribbonButton69
            // 
            this.ribbonButton69.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton69.Image")));
            this.ribbonButton69.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton69.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Medium;
            this.ribbonButton69.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton69.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton69.SmallImage")));
            this.ribbonButton69.Text = "形心";
            this.ribbonButton69.ToolTip = "形心";
            // 
            // ribbonPanel12
            // 
            this.ribbonPanel12.Color = System.Drawing.Color.Empty;
            this.ribbonPanel12.Items.Add(this.ribbonButton27);
            this.ribbonPanel12.Items.Add(this.ribbonButton28);
            this.ribbonPanel12.Items.Add(this.ribbonButton27l);
            this.ribbonPanel12.Items.Add(this.ribbonButton28l);
            this.ribbonPanel12.Text = "连接";
            // 
            // ribbonButton27
            // 
            this.ribbonButton27.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton27.Image")));
            this.ribbonButton27.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton27.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton27.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton27.SmallImage = global::BasePlate.Properties.Resources.连接;
            this.ribbonButton27.Text = "连接墙体";
            // 
            // ribbonButton28
            // 
            this.ribbonButton28.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton28.Image")));
            this.ribbonButton28.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton28.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton28.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton28.SmallImage = global::BasePlate.Properties.Resources.打断;
            this.ribbonButton28.Text = "连接墙打断";
            // 
            // ribbonButton27l
            // 
            this.ribbonButton27l.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton27l.Image")));
            this.ribbonButton27l.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton27l.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton27l.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton27l.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton27l.SmallImage")));
            this.ribbonButton27l.Text = "连接梁墙体";
            // 
            // ribbonButton28l
            // 
            this.ribbonButton28l.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton28l.Image")));
            this.ribbonButton28l.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton28l.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton28l.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton28l.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton28l.SmallImage")));
            this.ribbonButton28l.Text = "连接梁打断";
            // 
            // ribbonPanel23
            // 
            this.ribbonPanel23.Color = System.Drawing.Color.Empty;
            this.ribbonPanel23.Items.Add(this.ribbonButton59);
            this.ribbonPanel23.Items.Add(this.ribbonButton60);
            this.ribbonPanel23.Text = "铝-连接";
            // 
            // ribbonButton59
            // 
            this.ribbonButton59.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton59.Image")));
            this.ribbonButton59.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton59.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton59.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton59.SmallImage = global::BasePlate.Properties.Resources.连接;
            this.ribbonButton59.Text = "铝连接";
            // 
            // ribbonButton60
            // 
            this.ribbonButton60.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton60.Image")));
            this.ribbonButton60.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton60.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton60.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton60.SmallImage = global::BasePlate.Properties.Resources.打断;
            this.ribbonButton60.Text = "铝连断开";
            // 
            // ribbonPanel20
            // 
            this.ribbonPanel20.Color = System.Drawing.Color.Empty;
            this.ribbonPanel20.Items.Add(this.ribbonButton55);
            this.ribbonPanel20.Items.Add(this.ribbonButton56);
            this.ribbonPanel20.Text = "铝-显前";
            // 
            // ribbonButton55
            // 
            this.ribbonButton55.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton55.Image")));
            this.ribbonButton55.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton55.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton55.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton55.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton55.SmallImage")));
            this.ribbonButton55.Text = "全部显前";
            // 
            // ribbonButton56
            // 
            this.ribbonButton56.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton56.Image")));
            this.ribbonButton56.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton56.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton56.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton56.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton56.SmallImage")));
            this.ribbonButton56.Text = "全部返回";
            // 
            // ribbonTab_jsb
            // 
            this.ribbonTab_jsb.Panels.Add(this.ribbonPanel22);
            this.ribbonTab_jsb.Panels.Add(this.ribbonPanel13);
            this.ribbonTab_jsb.Panels.Add(this.ribbonPanel14);
            this.ribbonTab_jsb.Panels.Add(this.ribbonPanel4);
            this.ribbonTab_jsb.Text = "计算版";
            // 
            // ribbonPanel22
            // 
            this.ribbonPanel22.Color = System.Drawing.Color.Empty;
            this.ribbonPanel22.Items.Add(this.ribbonButton51);
            this.ribbonPanel22.Items.Add(this.ribbonButton52);
            this.ribbonPanel22.Items.Add(this.ribbonButton53);
            this.ribbonPanel22.Items.Add(this.ribbonButton53l);
            this.ribbonPanel22.Text = "边缘计算";
            // 
            // ribbonButton51
            // 
            this.ribbonButton51.Image = global::BasePlate.Properties.Resources.chart;
            this.ribbonButton51.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton51.MinimumSize = new System.Drawing.Size(45, 0);
            this.ribbonButton51.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton51.SmallImage")));
            this.ribbonButton51.Text = "创建数据";
            // 
            // ribbonButton52
            // 
            this.ribbonButton52.Image = global::BasePlate.Properties.Resources.table2;
            this.ribbonButton52.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton52.MinimumSize = new System.Drawing.Size(45, 0);
            this.ribbonButton52.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton52.SmallImage")));
            this.ribbonButton52.Text = "显示数据";
            // 
            // ribbonButton53
            // 
            this.ribbonButton53.Image = global::BasePlate.Properties.Resources.tableto;
            this.ribbonButton53.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton53.MinimumSize = new System.Drawing.Size(45, 0);
            this.ribbonButton53.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton53.SmallImage")));
            this.ribbonButton53.Text = "导出数据GEL\r\n";
            // 
            // ribbonButton53l
            // 
            this.ribbonButton53l.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton53l.Image")));
            this.ribbonButton53l.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton53l.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton53l.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton53l.SmallImage")));
            this.ribbonButton53l.Text = "导出数据LEL";
            // 
            // ribbonPanel13
            // 
            this.ribbonPanel13.Color = System.Drawing.Color.Empty;
            this.ribbonPanel13.Items.Add(this.ribbonButton29);
            this.ribbonPanel13.Items.Add(this.ribbonButton30);
            this.ribbonPanel13.Items.Add(this.ribbonButton31);
            this.ribbonPanel13.Text = "数据处理";
            // 
            // ribbonButton29
            // 
            this.ribbonButton29.Image = global::BasePlate.Properties.Resources.save1;
            this.ribbonButton29.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton29.MinimumSize = new System.Drawing.Size(45, 0);
            this.ribbonButton29.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton29.SmallImage")));
            this.ribbonButton29.Text = "上部保存";
            // 
            // ribbonButton30
            // 
            this.ribbonButton30.Image = global::BasePlate.Properties.Resources.undo2;
            this.ribbonButton30.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton30.MinimumSize = new System.Drawing.Size(45, 0);
            this.ribbonButton30.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton30.SmallImage")));
            this.ribbonButton30.Text = "上部撤销";
            // 
            // ribbonButton31
            // 
            this.ribbonButton31.Image = global::BasePlate.Properties.Resources.redo2;
            this.ribbonButton31.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton31.MinimumSize = new System.Drawing.Size(45, 0);
            this.ribbonButton31.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton31.SmallImage")));
            this.ribbonButton31.Text = "上部重做";
            // 
            // ribbonPanel14
            // 
            this.ribbonPanel14.Color = System.Drawing.Color.Empty;
            this.ribbonPanel14.Items.Add(this.ribbonButton34);
            this.ribbonPanel14.Items.Add(this.ribbonButton32);
            this.ribbonPanel14.Items.Add(this.ribbonButton33);
            this.ribbonPanel14.Items.Add(this.ribbonSeparator5);
            this.ribbonPanel14.Items.Add(this.ribbonButton35);
            this.ribbonPanel14.Items.Add(this.ribbonButton36);
            this.ribbonPanel14.Items.Add(this.ribbonButton38);
            this.ribbonPanel14.Text = "生成表格";
            // 
            // ribbonButton34
            // 
            this.ribbonButton34.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton34.Image")));
            this.ribbonButton34.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton34.MinimumSize = new System.Drawing.Size(45, 0);
            this.ribbonButton34.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton34.SmallImage")));
            this.ribbonButton34.Text = "显示表格数据";
            // 
            // ribbonButton32
            // 
            this.ribbonButton32.Image = global::BasePlate.Properties.Resources.print1;
            this.ribbonButton32.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton32.MinimumSize = new System.Drawing.Size(45, 0);
            this.ribbonButton32.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton32.SmallImage")));
            this.ribbonButton32.Text = "打印表格";
            // 
            // ribbonButton33
            // 
            this.ribbonButton33.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton33.Image")));
            this.ribbonButton33.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton33.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton33.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton33.SmallImage")));
            this.ribbonButton33.Text = "粘贴到CAD";
            // 
            // ribbonSeparator5
            // 
            this.ribbonSeparator5.Text = null;
            // 
            // ribbonButton35
            // 
            this.ribbonButton35.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton35.Image")));
            this.ribbonButton35.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton35.MinimumSize = new System.Drawing.Size(45, 0);
            this.ribbonButton35.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton35.SmallImage")));
            this.ribbonButton35.Text = "整理表格";
            // 
            // ribbonButton36
            // 
            this.ribbonButton36.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton36.Image")));
            this.ribbonButton36.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton36.MinimumSize = new System.Drawing.Size(45, 0);
            this.ribbonButton36.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton36.SmallImage")));
            this.ribbonButton36.Text = "移动表格";
            // 
            // ribbonButton38
            // 
            this.ribbonButton38.Image = global::BasePlate.Properties.Resources.file_edit2;
            this.ribbonButton38.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton38.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton38.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton38.SmallImage")));
            this.ribbonButton38.Text = "编辑表格文字";
            this.ribbonButton38.ToolTip = "";
            // 
            // ribbonPanel4
            // 
            this.ribbonPanel4.Color = System.Drawing.Color.Empty;
            this.ribbonPanel4.Items.Add(this.Button_3d);
            this.ribbonPanel4.Items.Add(this.Button_3d_all);
            this.ribbonPanel4.Text = "数模";
            // 
            // Button_3d
            // 
            this.Button_3d.Image = global::BasePlate.Properties.Resources.cubes2;
            this.Button_3d.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_3d.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_3d.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_3d.SmallImage")));
            this.Button_3d.Text = "创建3/5维数模";
            // 
            // Button_3d_all
            // 
            this.Button_3d_all.Image = global::BasePlate.Properties.Resources.cubes1;
            this.Button_3d_all.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_3d_all.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_3d_all.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_3d_all.SmallImage")));
            this.Button_3d_all.Text = "创建所有数模";
            // 
            // ribbonTab_qt
            // 
            this.ribbonTab_qt.Panels.Add(this.ribbonPanel21);
            this.ribbonTab_qt.Text = "帮助";
            // 
            // ribbonPanel21
            // 
            this.ribbonPanel21.Color = System.Drawing.Color.Empty;
            this.ribbonPanel21.Items.Add(this.Button_saveSetting);
            this.ribbonPanel21.Items.Add(this.ribbonSeparator10);
            this.ribbonPanel21.Items.Add(this.Button_help);
            this.ribbonPanel21.Items.Add(this.Button_xiaoE);
            this.ribbonPanel21.Items.Add(this.Button_video);
            this.ribbonPanel21.Items.Add(this.Button_about);
            this.ribbonPanel21.Text = "帮助与...";
            // 
            // Button_saveSetting
            // 
            this.Button_saveSetting.Image = global::BasePlate.Properties.Resources.s7;
            this.Button_saveSetting.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_saveSetting.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_saveSetting.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_saveSetting.SmallImage")));
            this.Button_saveSetting.Text = "保存当前设置";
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
            this.Button_help.Text = "软件帮助";
            this.Button_help.Click += new System.EventHandler(this.Button_help_Click);
            // 
            // Button_xiaoE
            // 
            this.Button_xiaoE.Image = ((System.Drawing.Image)(resources.GetObject("Button_xiaoE.Image")));
            this.Button_xiaoE.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_xiaoE.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_xiaoE.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_xiaoE.SmallImage")));
            this.Button_xiaoE.Text = "联系作者";
            this.Button_xiaoE.Click += new System.EventHandler(this.Button_xiaoE_Click);
            // 
            // Button_video
            // 
            this.Button_video.Image = ((System.Drawing.Image)(resources.GetObject("Button_video.Image")));
            this.Button_video.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_video.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_video.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_video.SmallImage")));
            this.Button_video.Text = "视频教程";
            this.Button_video.Click += new System.EventHandler(this.Button_video_Click);
            // 
            // Button_about
            // 
            this.Button_about.Image = ((System.Drawing.Image)(resources.GetObject("Button_about.Image")));
            this.Button_about.MaximumSize = new System.Drawing.Size(0, 0);
            this.Button_about.MinimumSize = new System.Drawing.Size(0, 0);
            this.Button_about.SmallImage = ((System.Drawing.Image)(resources.GetObject("Button_about.SmallImage")));
            this.Button_about.Text = "关于软件";
            this.Button_about.Click += new System.EventHandler(this.Button_about_Click);
            // 
            // ribbonButton48
            // 
            this.ribbonButton48.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton48.Image")));
            this.ribbonButton48.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton48.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton48.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton48.SmallImage")));
            this.ribbonButton48.Text = "生成平面图";
            // 
            // ribbonButton49
            // 
            this.ribbonButton49.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton49.Image")));
            this.ribbonButton49.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton49.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton49.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton49.SmallImage")));
            this.ribbonButton49.Text = "导出CAD";
            // 
            // ribbonButton50
            // 
            this.ribbonButton50.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton50.Image")));
            this.ribbonButton50.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton50.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton50.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton50.SmallImage")));
            this.ribbonButton50.Text = "房屋类安全管理计划-网页";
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
            this.panel1.Size = new System.Drawing.Size(1253, 634);
            this.panel1.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(228)))), ((int)(((byte)(238)))));
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panel2.Controls.Add(this.pictureBox_min);
            this.panel2.Controls.Add(this.pictureBox_max);
            this.panel2.Controls.Add(this.pictureBox_redo);
            this.panel2.Controls.Add(this.pictureBox_undo);
            this.panel2.Controls.Add(this.pictureBox_save);
            this.panel2.Controls.Add(this.pictureBox_close);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Location = new System.Drawing.Point(1, 1);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1252, 25);
            this.panel2.TabIndex = 3;
            // 
            // pictureBox_min
            // 
            this.pictureBox_min.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox_min.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_min.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_min.BackgroundImage")));
            this.pictureBox_min.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox_min.Location = new System.Drawing.Point(1155, 0);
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
            this.pictureBox_max.Location = new System.Drawing.Point(1186, 0);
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
            this.pictureBox_redo.Location = new System.Drawing.Point(74, 0);
            this.pictureBox_redo.Name = "pictureBox_redo";
            this.pictureBox_redo.Size = new System.Drawing.Size(25, 25);
            this.pictureBox_redo.TabIndex = 4;
            this.pictureBox_redo.TabStop = false;
            // 
            // pictureBox_undo
            // 
            this.pictureBox_undo.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_undo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_undo.BackgroundImage")));
            this.pictureBox_undo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox_undo.Location = new System.Drawing.Point(43, 0);
            this.pictureBox_undo.Name = "pictureBox_undo";
            this.pictureBox_undo.Size = new System.Drawing.Size(25, 25);
            this.pictureBox_undo.TabIndex = 3;
            this.pictureBox_undo.TabStop = false;
            // 
            // pictureBox_save
            // 
            this.pictureBox_save.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_save.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_save.BackgroundImage")));
            this.pictureBox_save.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox_save.Location = new System.Drawing.Point(12, 0);
            this.pictureBox_save.Name = "pictureBox_save";
            this.pictureBox_save.Size = new System.Drawing.Size(25, 25);
            this.pictureBox_save.TabIndex = 2;
            this.pictureBox_save.TabStop = false;
            // 
            // pictureBox_close
            // 
            this.pictureBox_close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox_close.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_close.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_close.BackgroundImage")));
            this.pictureBox_close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox_close.Location = new System.Drawing.Point(1217, 0);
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
            this.label1.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(174, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(901, 19);
            this.label1.TabIndex = 0;
            this.label1.Text = "E结构T";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ribbonSeparator28
            // 
            this.ribbonSeparator28.Text = null;
            // 
            // ribbonButton68
            // 
            this.ribbonButton68.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton68.Image")));
            this.ribbonButton68.MaximumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton68.MaxSizeMode = OfficeToolStrip.RibbonElementSizeMode.Compact;
            this.ribbonButton68.MinimumSize = new System.Drawing.Size(0, 0);
            this.ribbonButton68.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton68.SmallImage")));
            this.ribbonButton68.Text = "批量比选";
            // 
            // MForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(1254, 661);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MForm";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ETopor结构排版1.4幻妙动图智慧人生";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MForm_FormClosing);
            this.Load += new System.EventHandler(this.MForm_Load);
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
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_redo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_undo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_save)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_close)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
