/*
 * Builds the form's nested panels, tabs, menus and toolbars, and wires their event handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PillarProject
{
    public partial class PillarForm : Form
    {
        /// <summary>
        /// Layout stays suspended until every control is configured, then resumes parent-last.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PillarForm));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            splitContainer1 = new SplitContainer();
            panel2 = new Panel();
            splitContainer2 = new SplitContainer();
            panel3 = new Panel();
            toolStrip1 = new ToolStrip();
            toolStripButton1 = new ToolStripButton();
            toolStripButton2 = new ToolStripButton();
            toolStripButton3 = new ToolStripButton();
            toolStripButton4 = new ToolStripButton();
            toolStripButton5 = new ToolStripButton();
            tabControl2 = new TabControl();
            tabPage3 = new TabPage();
            tabControl1 = new TabControl();
            tabPage1 = new TabPage();
            listView1 = new ListView();
            tabPage2 = new TabPage();
            treeView1 = new TreeView();
            toolStrip3 = new ToolStrip();
            toolStripSeparator3 = new ToolStripSeparator();
            toolStripButton10 = new ToolStripButton();
            toolStripButton11 = new ToolStripButton();
            toolStripButton36 = new ToolStripButton();
            toolStripButton18 = new ToolStripButton();
            toolStripButton54 = new ToolStripButton();
            tabPage4 = new TabPage();
            tabControl3 = new TabControl();
            tabPage5 = new TabPage();
            tabPage6 = new TabPage();
            propertyGrid2 = new PropertyGrid();
            groupBox1 = new GroupBox();
            button4 = new Button();
            button3 = new Button();
            button2 = new Button();
            label1 = new Label();
            button1 = new Button();
            textBox1 = new TextBox();
            tabPage7 = new TabPage();
            button5 = new Button();
            tabPage8 = new TabPage();
            toolStrip5 = new ToolStrip();
            toolStripButton21 = new ToolStripButton();
            toolStripButton22 = new ToolStripButton();
            toolStripButton46 = new ToolStripButton();
            toolStripSeparator10 = new ToolStripSeparator();
            toolStripButton49 = new ToolStripButton();
            toolStripButton51 = new ToolStripButton();
            toolStripButton53 = new ToolStripButton();
            toolStripSeparator14 = new ToolStripSeparator();
            toolStripButton7 = new ToolStripButton();
            toolStripButton23 = new ToolStripButton();
            toolStripButton26 = new ToolStripButton();
            toolStripButton19 = new ToolStripButton();
            toolStripButton24 = new ToolStripButton();
            toolStripButton25 = new ToolStripButton();
            toolStripSeparator8 = new ToolStripSeparator();
            toolStripButton27 = new ToolStripButton();
            toolStripSeparator9 = new ToolStripSeparator();
            toolStripButton34 = new ToolStripButton();
            toolStripButton48 = new ToolStripButton();
            toolStripButton28 = new ToolStripButton();
            toolStripButton20 = new ToolStripButton();
            toolStripButton32 = new ToolStripButton();
            toolStripButton30 = new ToolStripButton();
            toolStripButton33 = new ToolStripButton();
            toolStripButton31 = new ToolStripButton();
            toolStripButton29 = new ToolStripButton();
            toolStripButton37 = new ToolStripButton();
            toolStripButton38 = new ToolStripButton();
            toolStripButton39 = new ToolStripButton();
            toolStripButton44 = new ToolStripButton();
            toolStripButton50 = new ToolStripButton();
            toolStripButton47 = new ToolStripButton();
            层名 = new DataGridViewTextBoxColumn();
            标高 = new DataGridViewTextBoxColumn();
            层高 = new DataGridViewTextBoxColumn();
            contextMenuStrip2 = new ContextMenuStrip(components);
            属性ToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            添加ToolStripMenuItem = new ToolStripMenuItem();
            读取楼层表ToolStripMenuItem = new ToolStripMenuItem();
            删除ToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator2 = new ToolStripSeparator();
            切割ToolStripMenuItem = new ToolStripMenuItem();
            复制图纸ToolStripMenuItem = new ToolStripMenuItem();
            复制全部ToolStripMenuItem = new ToolStripMenuItem();
            桩高不变ToolStripMenuItem = new ToolStripMenuItem();
            柱筋长度不变ToolStripMenuItem = new ToolStripMenuItem();
            重新计算ToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem1 = new ToolStripMenuItem();
            toolStripMenuItem2 = new ToolStripMenuItem();
            另存为DWGToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator15 = new ToolStripSeparator();
            打开工程文件夹ToolStripMenuItem = new ToolStripMenuItem();
            imageList1 = new ImageList(components);
            BottomToolStripPanel = new ToolStripPanel();
            TopToolStripPanel = new ToolStripPanel();
            RightToolStripPanel = new ToolStripPanel();
            LeftToolStripPanel = new ToolStripPanel();
            ContentPanel = new ToolStripContentPanel();
            menuStrip1 = new MenuStrip();
            aaaToolStripMenuItem = new ToolStripMenuItem();
            新建ToolStripMenuItem = new ToolStripMenuItem();
            打开ToolStripMenuItem = new ToolStripMenuItem();
            保存ToolStripMenuItem = new ToolStripMenuItem();
            另存为ToolStripMenuItem = new ToolStripMenuItem();
            导出ToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem4 = new ToolStripSeparator();
            项目ToolStripMenuItem = new ToolStripMenuItem();
            设置ToolStripMenuItem2 = new ToolStripMenuItem();
            柱大样ToolStripMenuItem1 = new ToolStripMenuItem();
            导入柱大样库ToolStripMenuItem = new ToolStripMenuItem();
            改高度ToolStripMenuItem1 = new ToolStripMenuItem();
            改标高ToolStripMenuItem = new ToolStripMenuItem();
            改顶标高ToolStripMenuItem = new ToolStripMenuItem();
            修改基顶标高ToolStripMenuItem = new ToolStripMenuItem();
            改梁高ToolStripMenuItem = new ToolStripMenuItem();
            止水板高度ToolStripMenuItem = new ToolStripMenuItem();
            修改下箍筋高度或数量ToolStripMenuItem1 = new ToolStripMenuItem();
            插筋与封顶ToolStripMenuItem1 = new ToolStripMenuItem();
            封顶ToolStripMenuItem = new ToolStripMenuItem();
            插筋一次到顶ToolStripMenuItem = new ToolStripMenuItem();
            插筋非角直锚ToolStripMenuItem1 = new ToolStripMenuItem();
            改插入长度ToolStripMenuItem = new ToolStripMenuItem();
            延伸到地形ToolStripMenuItem = new ToolStripMenuItem();
            修改插筋下断长度ToolStripMenuItem = new ToolStripMenuItem();
            延伸到屋顶ToolStripMenuItem = new ToolStripMenuItem();
            其他工具ToolStripMenuItem1 = new ToolStripMenuItem();
            重连ToolStripMenuItem = new ToolStripMenuItem();
            重算ToolStripMenuItem = new ToolStripMenuItem();
            编号ToolStripMenuItem = new ToolStripMenuItem();
            自动编号ToolStripMenuItem = new ToolStripMenuItem();
            自动编号水平ToolStripMenuItem = new ToolStripMenuItem();
            手动编号ToolStripMenuItem = new ToolStripMenuItem();
            查询柱筋根数直径变化ToolStripMenuItem = new ToolStripMenuItem();
            清除标记ToolStripMenuItem = new ToolStripMenuItem();
            锁定柱ToolStripMenuItem = new ToolStripMenuItem();
            锁定ToolStripMenuItem = new ToolStripMenuItem();
            解锁ToolStripMenuItem = new ToolStripMenuItem();
            变径处理ToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator16 = new ToolStripSeparator();
            修改桩高ToolStripMenuItem = new ToolStripMenuItem();
            测量数据ToolStripMenuItem = new ToolStripMenuItem();
            导出测量表ToolStripMenuItem = new ToolStripMenuItem();
            导入测量表ToolStripMenuItem = new ToolStripMenuItem();
            说明ToolStripMenuItem = new ToolStripMenuItem();
            墙ToolStripMenuItem = new ToolStripMenuItem();
            识别墙线ToolStripMenuItem = new ToolStripMenuItem();
            识别墙ToolStripMenuItem = new ToolStripMenuItem();
            toolStrip2 = new ToolStrip();
            toolStripButton12 = new ToolStripButton();
            toolStripButton13 = new ToolStripButton();
            toolStripButton40 = new ToolStripButton();
            toolStripButton9 = new ToolStripButton();
            toolStripSeparator5 = new ToolStripSeparator();
            toolStripButton15 = new ToolStripButton();
            toolStripButton16 = new ToolStripButton();
            toolStripSeparator6 = new ToolStripSeparator();
            toolStripButton35 = new ToolStripButton();
            toolStripSeparator12 = new ToolStripSeparator();
            toolStripButton8 = new ToolStripButton();
            toolStripButton45 = new ToolStripButton();
            toolStripSeparator11 = new ToolStripSeparator();
            toolStripButton6 = new ToolStripButton();
            toolStripButton42 = new ToolStripButton();
            toolStripSeparator4 = new ToolStripSeparator();
            toolStripButton41 = new ToolStripButton();
            toolStripSeparator7 = new ToolStripSeparator();
            toolStripButton43 = new ToolStripButton();
            toolStripSeparator13 = new ToolStripSeparator();
            toolStripButton17 = new ToolStripButton();
            statusStrip1 = new StatusStrip();
            toolStrip4 = new ToolStrip();
            toolStripButton14 = new ToolStripButton();
            contextMenuStrip1 = new ContextMenuStrip(components);
            柱镜像ToolStripMenuItem = new ToolStripMenuItem();
            图纸镜像ToolStripMenuItem = new ToolStripMenuItem();
            timer1 = new Timer(components);
            ((ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            panel2.SuspendLayout();
            ((ISupportInitialize)splitContainer2).BeginInit();
            splitContainer2.Panel1.SuspendLayout();
            splitContainer2.Panel2.SuspendLayout();
            splitContainer2.SuspendLayout();
            panel3.SuspendLayout();
            toolStrip1.SuspendLayout();
            tabControl2.SuspendLayout();
            tabPage3.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            tabPage2.SuspendLayout();
            toolStrip3.SuspendLayout();
            tabPage4.SuspendLayout();
            tabControl3.SuspendLayout();
            tabPage6.SuspendLayout();
            groupBox1.SuspendLayout();
            tabPage7.SuspendLayout();
            toolStrip5.SuspendLayout();
            contextMenuStrip2.SuspendLayout();
            menuStrip1.SuspendLayout();
            toolStrip2.SuspendLayout();
            toolStrip4.SuspendLayout();
            contextMenuStrip1.SuspendLayout();
            SuspendLayout();
            // splitContainer1
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.FixedPanel = FixedPanel.Panel1;
            splitContainer1.Location = new Point(0, 97);
            splitContainer1.Margin = new Padding(4);
            splitContainer1.Name = StringPool.Reader.Get(30384);
            splitContainer1.Panel1.BackColor = SystemColors.ButtonHighlight;
            splitContainer1.Panel1.Controls.Add(panel2);
            splitContainer1.Panel2.Controls.Add(toolStrip5);
            splitContainer1.Size = new Size(1734, 739);
            splitContainer1.SplitterDistance = 275;
            splitContainer1.TabIndex = 1;
            // panel2
            panel2.Controls.Add(splitContainer2);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new Point(0, 0);
            panel2.Margin = new Padding(4);
            panel2.Name = StringPool.Reader.Get(30418);
            panel2.Size = new Size(275, 739);
            panel2.TabIndex = 0;
            // splitContainer2
            splitContainer2.Dock = DockStyle.Fill;
            splitContainer2.Location = new Point(0, 0);
            splitContainer2.Margin = new Padding(4);
            splitContainer2.Name = StringPool.Reader.Get(30434);
            splitContainer2.Orientation = Orientation.Horizontal;
            splitContainer2.Panel1.Controls.Add(panel3);
            splitContainer2.Panel2.Controls.Add(tabControl2);
            splitContainer2.Size = new Size(275, 739);
            splitContainer2.SplitterDistance = 300;
            splitContainer2.SplitterWidth = 6;
            splitContainer2.TabIndex = 0;
            splitContainer2.SplitterMoved += new SplitterEventHandler(splitContainer2_SplitterMoved);
            // panel3
            panel3.BorderStyle = BorderStyle.FixedSingle;
            panel3.Controls.Add(toolStrip1);
            panel3.Dock = DockStyle.Fill;
            panel3.Location = new Point(0, 0);
            panel3.Margin = new Padding(4);
            panel3.Name = StringPool.Reader.Get(30468);
            panel3.Size = new Size(275, 300);
            panel3.TabIndex = 1;
            panel3.Paint += new PaintEventHandler(panel3_Paint);
            // toolStrip1
            toolStrip1.ImageScalingSize = new Size(24, 24);
            toolStrip1.Items.AddRange(new ToolStripItem[] { toolStripButton1, toolStripButton2, toolStripButton3, toolStripButton4, toolStripButton5 });
            toolStrip1.Location = new Point(0, 0);
            toolStrip1.Name = StringPool.Reader.Get(30484);
            toolStrip1.Padding = new Padding(0, 0, 2, 0);
            toolStrip1.Size = new Size(410, 38);
            toolStrip1.TabIndex = 1;
            toolStrip1.Text = StringPool.Reader.Get(30508);
            toolStrip1.Visible = false;
            // toolStripButton1
            toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButton1.Image = (Image)resources.GetObject(StringPool.Reader.Get(30532));
            toolStripButton1.ImageTransparentColor = Color.Magenta;
            toolStripButton1.Name = StringPool.Reader.Get(30580);
            toolStripButton1.Size = new Size(50, 35);
            toolStripButton1.Text = StringPool.Reader.Get(30616);
            toolStripButton1.ToolTipText = StringPool.Reader.Get(30624);
            toolStripButton1.Click += new EventHandler(toolStripButton1_Click);
            // toolStripButton2
            toolStripButton2.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButton2.Image = (Image)resources.GetObject(StringPool.Reader.Get(30636));
            toolStripButton2.ImageTransparentColor = Color.Magenta;
            toolStripButton2.Name = StringPool.Reader.Get(30684);
            toolStripButton2.Size = new Size(50, 35);
            toolStripButton2.Text = StringPool.Reader.Get(30720);
            toolStripButton2.ToolTipText = StringPool.Reader.Get(30728);
            toolStripButton2.Click += new EventHandler(toolStripButton2_Click);
            // toolStripButton3
            toolStripButton3.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButton3.Image = (Image)resources.GetObject(StringPool.Reader.Get(30740));
            toolStripButton3.ImageTransparentColor = Color.Magenta;
            toolStripButton3.Name = StringPool.Reader.Get(30788);
            toolStripButton3.Size = new Size(50, 35);
            toolStripButton3.Text = StringPool.Reader.Get(30824);
            toolStripButton3.ToolTipText = StringPool.Reader.Get(30832);
            toolStripButton3.Click += new EventHandler(toolStripButton3_Click);
            // toolStripButton4
            toolStripButton4.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButton4.Image = (Image)resources.GetObject(StringPool.Reader.Get(30850));
            toolStripButton4.ImageTransparentColor = Color.Magenta;
            toolStripButton4.Name = StringPool.Reader.Get(30898);
            toolStripButton4.Size = new Size(50, 35);
            toolStripButton4.Text = StringPool.Reader.Get(30934);
            toolStripButton4.ToolTipText = StringPool.Reader.Get(30942);
            // toolStripButton5
            toolStripButton5.Name = StringPool.Reader.Get(30954);
            toolStripButton5.Size = new Size(23, 35);
            // tabControl2
            tabControl2.Controls.Add(tabPage3);
            tabControl2.Controls.Add(tabPage4);
            tabControl2.Dock = DockStyle.Fill;
            tabControl2.Location = new Point(0, 0);
            tabControl2.Margin = new Padding(4);
            tabControl2.Name = StringPool.Reader.Get(30990);
            tabControl2.SelectedIndex = 0;
            tabControl2.Size = new Size(275, 433);
            tabControl2.TabIndex = 0;
            // tabPage3
            tabPage3.Controls.Add(tabControl1);
            tabPage3.Controls.Add(toolStrip3);
            tabPage3.Location = new Point(4, 28);
            tabPage3.Margin = new Padding(4);
            tabPage3.Name = StringPool.Reader.Get(31016);
            tabPage3.Padding = new Padding(4);
            tabPage3.Size = new Size(267, 401);
            tabPage3.TabIndex = 0;
            tabPage3.Text = StringPool.Reader.Get(31036);
            tabPage3.UseVisualStyleBackColor = true;
            // tabControl1
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Dock = DockStyle.Fill;
            tabControl1.Location = new Point(4, 35);
            tabControl1.Margin = new Padding(4);
            tabControl1.Name = StringPool.Reader.Get(31042);
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(259, 362);
            tabControl1.TabIndex = 2;
            tabControl1.SelectedIndexChanged += new EventHandler(tabControl1_SelectedIndexChanged);
            // tabPage1
            tabPage1.Controls.Add(listView1);
            tabPage1.Location = new Point(4, 28);
            tabPage1.Margin = new Padding(4);
            tabPage1.Name = StringPool.Reader.Get(31068);
            tabPage1.Padding = new Padding(4);
            tabPage1.Size = new Size(251, 330);
            tabPage1.TabIndex = 0;
            tabPage1.Text = StringPool.Reader.Get(31088);
            tabPage1.UseVisualStyleBackColor = true;
            // listView1
            listView1.Dock = DockStyle.Fill;
            listView1.Font = new Font(StringPool.Reader.Get(31098), 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
            listView1.Location = new Point(4, 4);
            listView1.Margin = new Padding(4);
            listView1.MultiSelect = false;
            listView1.Name = StringPool.Reader.Get(31106);
            listView1.Size = new Size(243, 322);
            listView1.TabIndex = 0;
            listView1.UseCompatibleStateImageBehavior = false;
            listView1.View = View.List;
            listView1.MouseClick += new MouseEventHandler(listView1_MouseClick);
            // tabPage2
            tabPage2.Controls.Add(treeView1);
            tabPage2.Location = new Point(4, 28);
            tabPage2.Margin = new Padding(4);
            tabPage2.Name = StringPool.Reader.Get(31128);
            tabPage2.Padding = new Padding(4);
            tabPage2.Size = new Size(251, 330);
            tabPage2.TabIndex = 1;
            tabPage2.Text = StringPool.Reader.Get(31148);
            tabPage2.UseVisualStyleBackColor = true;
            // treeView1
            treeView1.Dock = DockStyle.Fill;
            treeView1.Font = new Font(StringPool.Reader.Get(31158), 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
            treeView1.Location = new Point(4, 4);
            treeView1.Margin = new Padding(4);
            treeView1.Name = StringPool.Reader.Get(31166);
            treeView1.ShowLines = false;
            treeView1.ShowPlusMinus = false;
            treeView1.ShowRootLines = false;
            treeView1.Size = new Size(243, 322);
            treeView1.TabIndex = 0;
            treeView1.KeyDown += new KeyEventHandler(treeView1_KeyDown);
            treeView1.MouseDoubleClick += new MouseEventHandler(treeView1_MouseDoubleClick);
            // toolStrip3
            toolStrip3.Items.AddRange(new ToolStripItem[] { toolStripSeparator3, toolStripButton10, toolStripButton11, toolStripButton36, toolStripButton18, toolStripButton54 });
            toolStrip3.Location = new Point(4, 4);
            toolStrip3.Name = StringPool.Reader.Get(31188);
            toolStrip3.Padding = new Padding(0, 0, 2, 0);
            toolStrip3.Size = new Size(259, 31);
            toolStrip3.TabIndex = 1;
            toolStrip3.Text = StringPool.Reader.Get(31212);
            // toolStripSeparator3
            toolStripSeparator3.Name = StringPool.Reader.Get(31236);
            toolStripSeparator3.Size = new Size(6, 31);
            // toolStripButton10
            toolStripButton10.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton10.Image = (Image)resources.GetObject(StringPool.Reader.Get(31278));
            toolStripButton10.ImageTransparentColor = Color.Magenta;
            toolStripButton10.Name = StringPool.Reader.Get(31328);
            toolStripButton10.Size = new Size(28, 28);
            toolStripButton10.Text = StringPool.Reader.Get(31366);
            toolStripButton10.ToolTipText = StringPool.Reader.Get(31404);
            toolStripButton10.Click += new EventHandler(toolStripButton10_Click);
            // toolStripButton11
            toolStripButton11.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton11.Image = (Image)resources.GetObject(StringPool.Reader.Get(31422));
            toolStripButton11.ImageTransparentColor = Color.Magenta;
            toolStripButton11.Name = StringPool.Reader.Get(31472);
            toolStripButton11.Size = new Size(28, 28);
            toolStripButton11.Text = StringPool.Reader.Get(31510);
            toolStripButton11.ToolTipText = StringPool.Reader.Get(31548);
            toolStripButton11.Click += new EventHandler(toolStripButton11_Click);
            // toolStripButton36
            toolStripButton36.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton36.Image = (Image)resources.GetObject(StringPool.Reader.Get(31566));
            toolStripButton36.ImageTransparentColor = Color.Magenta;
            toolStripButton36.Name = StringPool.Reader.Get(31616);
            toolStripButton36.Size = new Size(28, 28);
            toolStripButton36.Text = StringPool.Reader.Get(31654);
            toolStripButton36.ToolTipText = StringPool.Reader.Get(31692);
            toolStripButton36.Click += new EventHandler(toolStripButton36_Click);
            // toolStripButton18
            toolStripButton18.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton18.Image = (Image)resources.GetObject(StringPool.Reader.Get(31704));
            toolStripButton18.ImageTransparentColor = Color.Magenta;
            toolStripButton18.Name = StringPool.Reader.Get(31754);
            toolStripButton18.Size = new Size(28, 28);
            toolStripButton18.Text = StringPool.Reader.Get(31792);
            toolStripButton18.ToolTipText = StringPool.Reader.Get(31800);
            toolStripButton18.Visible = false;
            toolStripButton18.Click += new EventHandler(toolStripButton18_Click);
            // toolStripButton54
            toolStripButton54.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton54.Image = (Image)resources.GetObject(StringPool.Reader.Get(31812));
            toolStripButton54.ImageTransparentColor = Color.Magenta;
            toolStripButton54.Name = StringPool.Reader.Get(31862);
            toolStripButton54.Size = new Size(28, 28);
            toolStripButton54.Text = StringPool.Reader.Get(31900);
            toolStripButton54.Click += new EventHandler(toolStripButton54_Click);
            // tabPage4
            tabPage4.Controls.Add(tabControl3);
            tabPage4.Location = new Point(4, 28);
            tabPage4.Margin = new Padding(4);
            tabPage4.Name = StringPool.Reader.Get(31916);
            tabPage4.Padding = new Padding(4);
            tabPage4.Size = new Size(267, 401);
            tabPage4.TabIndex = 1;
            tabPage4.Text = StringPool.Reader.Get(31936);
            tabPage4.UseVisualStyleBackColor = true;
            // tabControl3
            tabControl3.Controls.Add(tabPage5);
            tabControl3.Controls.Add(tabPage6);
            tabControl3.Controls.Add(tabPage7);
            tabControl3.Controls.Add(tabPage8);
            tabControl3.Dock = DockStyle.Fill;
            tabControl3.Location = new Point(4, 4);
            tabControl3.Margin = new Padding(4);
            tabControl3.Name = StringPool.Reader.Get(31942);
            tabControl3.SelectedIndex = 0;
            tabControl3.Size = new Size(259, 393);
            tabControl3.TabIndex = 0;
            // tabPage5
            tabPage5.Location = new Point(4, 28);
            tabPage5.Margin = new Padding(4);
            tabPage5.Name = StringPool.Reader.Get(31968);
            tabPage5.Padding = new Padding(4);
            tabPage5.Size = new Size(251, 361);
            tabPage5.TabIndex = 0;
            tabPage5.Text = StringPool.Reader.Get(31988);
            tabPage5.UseVisualStyleBackColor = true;
            // tabPage6
            tabPage6.Controls.Add(propertyGrid2);
            tabPage6.Controls.Add(groupBox1);
            tabPage6.Location = new Point(4, 28);
            tabPage6.Margin = new Padding(4);
            tabPage6.Name = StringPool.Reader.Get(31996);
            tabPage6.Padding = new Padding(4);
            tabPage6.Size = new Size(251, 361);
            tabPage6.TabIndex = 1;
            tabPage6.Text = StringPool.Reader.Get(32016);
            tabPage6.UseVisualStyleBackColor = true;
            // propertyGrid2
            propertyGrid2.Dock = DockStyle.Fill;
            propertyGrid2.HelpVisible = false;
            propertyGrid2.Location = new Point(4, 4);
            propertyGrid2.Margin = new Padding(4);
            propertyGrid2.Name = StringPool.Reader.Get(32024);
            propertyGrid2.PropertySort = PropertySort.Categorized;
            propertyGrid2.Size = new Size(243, 259);
            propertyGrid2.TabIndex = 17;
            propertyGrid2.ToolbarVisible = false;
            // groupBox1
            groupBox1.Controls.Add(button4);
            groupBox1.Controls.Add(button3);
            groupBox1.Controls.Add(button2);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(button1);
            groupBox1.Controls.Add(textBox1);
            groupBox1.Dock = DockStyle.Bottom;
            groupBox1.Location = new Point(4, 263);
            groupBox1.Margin = new Padding(4);
            groupBox1.Name = StringPool.Reader.Get(32054);
            groupBox1.Padding = new Padding(4);
            groupBox1.Size = new Size(243, 94);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            // button4
            button4.Location = new Point(189, 18);
            button4.Margin = new Padding(4);
            button4.Name = StringPool.Reader.Get(32076);
            button4.Size = new Size(112, 34);
            button4.TabIndex = 19;
            button4.Text = StringPool.Reader.Get(32094);
            button4.UseVisualStyleBackColor = true;
            button4.Click += new EventHandler(button4_Click);
            // button3
            button3.Location = new Point(261, 56);
            button3.Margin = new Padding(4);
            button3.Name = StringPool.Reader.Get(32104);
            button3.Size = new Size(90, 34);
            button3.TabIndex = 18;
            button3.Text = StringPool.Reader.Get(32122);
            button3.UseVisualStyleBackColor = true;
            button3.Click += new EventHandler(button3_Click);
            // button2
            button2.Location = new Point(132, 56);
            button2.Margin = new Padding(4);
            button2.Name = StringPool.Reader.Get(32132);
            button2.Size = new Size(90, 34);
            button2.TabIndex = 17;
            button2.Text = StringPool.Reader.Get(32150);
            button2.UseVisualStyleBackColor = true;
            // label1
            label1.AutoSize = true;
            label1.Location = new Point(14, 26);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = StringPool.Reader.Get(32160);
            label1.Size = new Size(44, 18);
            label1.TabIndex = 0;
            label1.Text = StringPool.Reader.Get(32176);
            // button1
            button1.Location = new Point(9, 56);
            button1.Margin = new Padding(4);
            button1.Name = StringPool.Reader.Get(32184);
            button1.Size = new Size(90, 34);
            button1.TabIndex = 16;
            button1.Text = StringPool.Reader.Get(32202);
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(button1_Click);
            // textBox1
            textBox1.Location = new Point(66, 15);
            textBox1.Margin = new Padding(4);
            textBox1.Name = StringPool.Reader.Get(32212);
            textBox1.Size = new Size(91, 28);
            textBox1.TabIndex = 1;
            textBox1.Text = StringPool.Reader.Get(32232);
            // tabPage7
            tabPage7.Controls.Add(button5);
            tabPage7.Location = new Point(4, 28);
            tabPage7.Margin = new Padding(4);
            tabPage7.Name = StringPool.Reader.Get(32240);
            tabPage7.Padding = new Padding(4);
            tabPage7.Size = new Size(251, 361);
            tabPage7.TabIndex = 2;
            tabPage7.Text = StringPool.Reader.Get(32260);
            tabPage7.UseVisualStyleBackColor = true;
            // button5
            button5.Location = new Point(26, 42);
            button5.Margin = new Padding(4);
            button5.Name = StringPool.Reader.Get(32268);
            button5.Size = new Size(112, 34);
            button5.TabIndex = 0;
            button5.Text = StringPool.Reader.Get(32286);
            button5.UseVisualStyleBackColor = true;
            button5.Click += new EventHandler(button5_Click);
            // tabPage8
            tabPage8.Location = new Point(4, 28);
            tabPage8.Margin = new Padding(4);
            tabPage8.Name = StringPool.Reader.Get(32294);
            tabPage8.Padding = new Padding(4);
            tabPage8.Size = new Size(251, 361);
            tabPage8.TabIndex = 3;
            tabPage8.Text = StringPool.Reader.Get(32314);
            tabPage8.UseVisualStyleBackColor = true;
            // toolStrip5
            toolStrip5.Items.AddRange(new ToolStripItem[] { toolStripButton21, toolStripButton22, toolStripButton46, toolStripSeparator10, toolStripButton49, toolStripButton51, toolStripButton53, toolStripSeparator14, toolStripButton7, toolStripButton23, toolStripButton26, toolStripButton19, toolStripButton24, toolStripButton25, toolStripSeparator8, toolStripButton27, toolStripSeparator9, toolStripButton34, toolStripButton48, toolStripButton28, toolStripButton20, toolStripButton32, toolStripButton30, toolStripButton33, toolStripButton31, toolStripButton29, toolStripButton37, toolStripButton38, toolStripButton39, toolStripButton44, toolStripButton50, toolStripButton47 });
            toolStrip5.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            toolStrip5.Location = new Point(0, 0);
            toolStrip5.Name = StringPool.Reader.Get(32322);
            toolStrip5.Padding = new Padding(0, 0, 2, 0);
            toolStrip5.Size = new Size(1455, 31);
            toolStrip5.TabIndex = 0;
            toolStrip5.Text = StringPool.Reader.Get(32346);
            // toolStripButton21
            toolStripButton21.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton21.Image = (Image)resources.GetObject(StringPool.Reader.Get(32370));
            toolStripButton21.ImageTransparentColor = Color.Magenta;
            toolStripButton21.Name = StringPool.Reader.Get(32420);
            toolStripButton21.Size = new Size(28, 28);
            toolStripButton21.Text = StringPool.Reader.Get(32458);
            toolStripButton21.ToolTipText = StringPool.Reader.Get(32496);
            toolStripButton21.Click += new EventHandler(toolStripButton21_Click);
            // toolStripButton22
            toolStripButton22.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton22.Image = (Image)resources.GetObject(StringPool.Reader.Get(32508));
            toolStripButton22.ImageTransparentColor = Color.Magenta;
            toolStripButton22.Name = StringPool.Reader.Get(32558);
            toolStripButton22.Size = new Size(28, 28);
            toolStripButton22.Text = StringPool.Reader.Get(32596);
            toolStripButton22.ToolTipText = StringPool.Reader.Get(32634);
            toolStripButton22.Click += new EventHandler(toolStripButton22_Click);
            // toolStripButton46
            toolStripButton46.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton46.Image = (Image)resources.GetObject(StringPool.Reader.Get(32646));
            toolStripButton46.ImageTransparentColor = Color.Magenta;
            toolStripButton46.Name = StringPool.Reader.Get(32696);
            toolStripButton46.Size = new Size(28, 28);
            toolStripButton46.Text = StringPool.Reader.Get(32734);
            toolStripButton46.ToolTipText = StringPool.Reader.Get(32772);
            toolStripButton46.Click += new EventHandler(toolStripButton46_Click);
            // toolStripSeparator10
            toolStripSeparator10.Name = StringPool.Reader.Get(32784);
            toolStripSeparator10.Size = new Size(6, 31);
            // toolStripButton49
            toolStripButton49.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton49.Image = (Image)resources.GetObject(StringPool.Reader.Get(32828));
            toolStripButton49.ImageTransparentColor = Color.Magenta;
            toolStripButton49.Name = StringPool.Reader.Get(32878);
            toolStripButton49.Size = new Size(28, 28);
            toolStripButton49.Text = StringPool.Reader.Get(32916);
            toolStripButton49.ToolTipText = StringPool.Reader.Get(32954);
            toolStripButton49.Click += new EventHandler(toolStripButton49_Click_1);
            // toolStripButton51
            toolStripButton51.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton51.Image = (Image)resources.GetObject(StringPool.Reader.Get(32968));
            toolStripButton51.ImageTransparentColor = Color.Magenta;
            toolStripButton51.Name = StringPool.Reader.Get(33018);
            toolStripButton51.Size = new Size(28, 28);
            toolStripButton51.Text = StringPool.Reader.Get(33056);
            toolStripButton51.ToolTipText = StringPool.Reader.Get(33094);
            toolStripButton51.Click += new EventHandler(toolStripButton51_Click);
            // toolStripButton53
            toolStripButton53.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton53.Image = (Image)resources.GetObject(StringPool.Reader.Get(33108));
            toolStripButton53.ImageTransparentColor = Color.Magenta;
            toolStripButton53.Name = StringPool.Reader.Get(33158);
            toolStripButton53.Size = new Size(28, 28);
            toolStripButton53.Text = StringPool.Reader.Get(33196);
            toolStripButton53.ToolTipText = StringPool.Reader.Get(33234);
            toolStripButton53.Click += new EventHandler(toolStripButton53_Click);
            // toolStripSeparator14
            toolStripSeparator14.Name = StringPool.Reader.Get(33246);
            toolStripSeparator14.Size = new Size(6, 31);
            // toolStripButton7
            toolStripButton7.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton7.Image = (Image)resources.GetObject(StringPool.Reader.Get(33290));
            toolStripButton7.ImageTransparentColor = Color.Magenta;
            toolStripButton7.Name = StringPool.Reader.Get(33338);
            toolStripButton7.Size = new Size(28, 28);
            toolStripButton7.Text = StringPool.Reader.Get(33374);
            toolStripButton7.ToolTipText = StringPool.Reader.Get(33410);
            toolStripButton7.Click += new EventHandler(toolStripButton7_Click_1);
            // toolStripButton23
            toolStripButton23.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton23.Image = (Image)resources.GetObject(StringPool.Reader.Get(33418));
            toolStripButton23.ImageTransparentColor = Color.Magenta;
            toolStripButton23.Name = StringPool.Reader.Get(33468);
            toolStripButton23.Size = new Size(28, 28);
            toolStripButton23.Text = StringPool.Reader.Get(33506);
            toolStripButton23.ToolTipText = StringPool.Reader.Get(33544);
            toolStripButton23.Click += new EventHandler(toolStripButton23_Click);
            // toolStripButton26
            toolStripButton26.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton26.Image = (Image)resources.GetObject(StringPool.Reader.Get(33554));
            toolStripButton26.ImageTransparentColor = Color.Magenta;
            toolStripButton26.Name = StringPool.Reader.Get(33604);
            toolStripButton26.Size = new Size(28, 28);
            toolStripButton26.Text = StringPool.Reader.Get(33642);
            toolStripButton26.ToolTipText = StringPool.Reader.Get(33680);
            toolStripButton26.Click += new EventHandler(toolStripButton26_Click);
            // toolStripButton19
            toolStripButton19.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton19.Image = (Image)resources.GetObject(StringPool.Reader.Get(33688));
            toolStripButton19.ImageTransparentColor = Color.Magenta;
            toolStripButton19.Name = StringPool.Reader.Get(33738);
            toolStripButton19.Size = new Size(28, 28);
            toolStripButton19.Text = StringPool.Reader.Get(33776);
            toolStripButton19.ToolTipText = StringPool.Reader.Get(33814);
            toolStripButton19.Click += new EventHandler(toolStripButton19_Click);
            // toolStripButton24
            toolStripButton24.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton24.Image = (Image)resources.GetObject(StringPool.Reader.Get(33820));
            toolStripButton24.ImageTransparentColor = Color.Magenta;
            toolStripButton24.Name = StringPool.Reader.Get(33870);
            toolStripButton24.Size = new Size(28, 28);
            toolStripButton24.Text = StringPool.Reader.Get(33908);
            toolStripButton24.ToolTipText = StringPool.Reader.Get(33946);
            toolStripButton24.Click += new EventHandler(toolStripButton24_Click);
            // toolStripButton25
            toolStripButton25.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton25.Image = (Image)resources.GetObject(StringPool.Reader.Get(33958));
            toolStripButton25.ImageTransparentColor = Color.Magenta;
            toolStripButton25.Name = StringPool.Reader.Get(34008);
            toolStripButton25.Size = new Size(28, 28);
            toolStripButton25.Text = StringPool.Reader.Get(34046);
            toolStripButton25.ToolTipText = StringPool.Reader.Get(34084);
            toolStripButton25.Click += new EventHandler(toolStripButton25_Click);
            // toolStripSeparator8
            toolStripSeparator8.Name = StringPool.Reader.Get(34092);
            toolStripSeparator8.Size = new Size(6, 31);
            // toolStripButton27
            toolStripButton27.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton27.Image = (Image)resources.GetObject(StringPool.Reader.Get(34134));
            toolStripButton27.ImageTransparentColor = Color.Magenta;
            toolStripButton27.Name = StringPool.Reader.Get(34184);
            toolStripButton27.Size = new Size(28, 28);
            toolStripButton27.Text = StringPool.Reader.Get(34222);
            toolStripButton27.ToolTipText = StringPool.Reader.Get(34260);
            toolStripButton27.Click += new EventHandler(toolStripButton27_Click);
            // toolStripSeparator9
            toolStripSeparator9.Name = StringPool.Reader.Get(34268);
            toolStripSeparator9.Size = new Size(6, 31);
            // toolStripButton34
            toolStripButton34.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton34.Image = (Image)resources.GetObject(StringPool.Reader.Get(34310));
            toolStripButton34.ImageTransparentColor = Color.Magenta;
            toolStripButton34.Name = StringPool.Reader.Get(34360);
            toolStripButton34.Size = new Size(28, 28);
            toolStripButton34.Text = StringPool.Reader.Get(34398);
            toolStripButton34.ToolTipText = StringPool.Reader.Get(34436);
            toolStripButton34.Click += new EventHandler(toolStripButton34_Click);
            // toolStripButton48
            toolStripButton48.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton48.Image = (Image)resources.GetObject(StringPool.Reader.Get(34444));
            toolStripButton48.ImageTransparentColor = Color.Magenta;
            toolStripButton48.Name = StringPool.Reader.Get(34494);
            toolStripButton48.Size = new Size(28, 28);
            toolStripButton48.Text = StringPool.Reader.Get(34532);
            toolStripButton48.ToolTipText = StringPool.Reader.Get(34570);
            toolStripButton48.Click += new EventHandler(toolStripButton48_Click);
            // toolStripButton28
            toolStripButton28.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton28.Image = (Image)resources.GetObject(StringPool.Reader.Get(34578));
            toolStripButton28.ImageTransparentColor = Color.Magenta;
            toolStripButton28.Name = StringPool.Reader.Get(34628);
            toolStripButton28.Size = new Size(28, 28);
            toolStripButton28.Text = StringPool.Reader.Get(34666);
            toolStripButton28.ToolTipText = StringPool.Reader.Get(34704);
            toolStripButton28.Click += new EventHandler(toolStripButton28_Click);
            // toolStripButton20
            toolStripButton20.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton20.Image = (Image)resources.GetObject(StringPool.Reader.Get(34712));
            toolStripButton20.ImageTransparentColor = Color.Magenta;
            toolStripButton20.Name = StringPool.Reader.Get(34762);
            toolStripButton20.Size = new Size(28, 28);
            toolStripButton20.Text = StringPool.Reader.Get(34800);
            toolStripButton20.ToolTipText = StringPool.Reader.Get(34838);
            toolStripButton20.Click += new EventHandler(toolStripButton20_Click);
            // toolStripButton32
            toolStripButton32.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton32.Image = (Image)resources.GetObject(StringPool.Reader.Get(34846));
            toolStripButton32.ImageTransparentColor = Color.Magenta;
            toolStripButton32.Name = StringPool.Reader.Get(34896);
            toolStripButton32.Size = new Size(28, 28);
            toolStripButton32.Text = StringPool.Reader.Get(34934);
            toolStripButton32.ToolTipText = StringPool.Reader.Get(34972);
            toolStripButton32.Click += new EventHandler(toolStripButton32_Click);
            // toolStripButton30
            toolStripButton30.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton30.Image = (Image)resources.GetObject(StringPool.Reader.Get(34980));
            toolStripButton30.ImageTransparentColor = Color.Magenta;
            toolStripButton30.Name = StringPool.Reader.Get(35030);
            toolStripButton30.Size = new Size(28, 28);
            toolStripButton30.Text = StringPool.Reader.Get(35068);
            toolStripButton30.ToolTipText = StringPool.Reader.Get(35106);
            toolStripButton30.Click += new EventHandler(toolStripButton30_Click);
            // toolStripButton33
            toolStripButton33.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton33.Image = (Image)resources.GetObject(StringPool.Reader.Get(35114));
            toolStripButton33.ImageTransparentColor = Color.Magenta;
            toolStripButton33.Name = StringPool.Reader.Get(35164);
            toolStripButton33.Size = new Size(28, 28);
            toolStripButton33.Text = StringPool.Reader.Get(35202);
            toolStripButton33.ToolTipText = StringPool.Reader.Get(35240);
            toolStripButton33.Click += new EventHandler(toolStripButton33_Click);
            // toolStripButton31
            toolStripButton31.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton31.Image = (Image)resources.GetObject(StringPool.Reader.Get(35248));
            toolStripButton31.ImageTransparentColor = Color.Magenta;
            toolStripButton31.Name = StringPool.Reader.Get(35298);
            toolStripButton31.Size = new Size(28, 28);
            toolStripButton31.Text = StringPool.Reader.Get(35336);
            toolStripButton31.ToolTipText = StringPool.Reader.Get(35374);
            toolStripButton31.Click += new EventHandler(toolStripButton31_Click);
            // toolStripButton29
            toolStripButton29.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton29.Image = (Image)resources.GetObject(StringPool.Reader.Get(35382));
            toolStripButton29.ImageTransparentColor = Color.Magenta;
            toolStripButton29.Name = StringPool.Reader.Get(35432);
            toolStripButton29.Size = new Size(28, 28);
            toolStripButton29.Text = StringPool.Reader.Get(35470);
            toolStripButton29.ToolTipText = StringPool.Reader.Get(35508);
            toolStripButton29.Click += new EventHandler(toolStripButton29_Click);
            // toolStripButton37
            toolStripButton37.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton37.Image = (Image)resources.GetObject(StringPool.Reader.Get(35516));
            toolStripButton37.ImageTransparentColor = Color.Magenta;
            toolStripButton37.Name = StringPool.Reader.Get(35566);
            toolStripButton37.Size = new Size(28, 28);
            toolStripButton37.Text = StringPool.Reader.Get(35604);
            toolStripButton37.ToolTipText = StringPool.Reader.Get(35642);
            toolStripButton37.Click += new EventHandler(toolStripButton37_Click);
            // toolStripButton38
            toolStripButton38.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton38.Image = (Image)resources.GetObject(StringPool.Reader.Get(35650));
            toolStripButton38.ImageTransparentColor = Color.Magenta;
            toolStripButton38.Name = StringPool.Reader.Get(35700);
            toolStripButton38.Size = new Size(28, 28);
            toolStripButton38.Text = StringPool.Reader.Get(35738);
            toolStripButton38.ToolTipText = StringPool.Reader.Get(35776);
            toolStripButton38.Click += new EventHandler(toolStripButton38_Click);
            // toolStripButton39
            toolStripButton39.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton39.Image = (Image)resources.GetObject(StringPool.Reader.Get(35784));
            toolStripButton39.ImageTransparentColor = Color.Magenta;
            toolStripButton39.Name = StringPool.Reader.Get(35834);
            toolStripButton39.Size = new Size(28, 28);
            toolStripButton39.Text = StringPool.Reader.Get(35872);
            toolStripButton39.ToolTipText = StringPool.Reader.Get(35910);
            toolStripButton39.Click += new EventHandler(toolStripButton39_Click);
            // toolStripButton44
            toolStripButton44.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton44.Image = (Image)resources.GetObject(StringPool.Reader.Get(35918));
            toolStripButton44.ImageTransparentColor = Color.Magenta;
            toolStripButton44.Name = StringPool.Reader.Get(35968);
            toolStripButton44.Size = new Size(28, 28);
            toolStripButton44.Text = StringPool.Reader.Get(36006);
            toolStripButton44.ToolTipText = StringPool.Reader.Get(36044);
            toolStripButton44.Click += new EventHandler(toolStripButton44_Click);
            // toolStripButton50
            toolStripButton50.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton50.Image = (Image)resources.GetObject(StringPool.Reader.Get(36052));
            toolStripButton50.ImageTransparentColor = Color.Magenta;
            toolStripButton50.Name = StringPool.Reader.Get(36102);
            toolStripButton50.Size = new Size(28, 28);
            toolStripButton50.Text = StringPool.Reader.Get(36140);
            toolStripButton50.ToolTipText = StringPool.Reader.Get(36178);
            toolStripButton50.Click += new EventHandler(toolStripButton50_Click);
            // toolStripButton47
            toolStripButton47.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton47.Image = (Image)resources.GetObject(StringPool.Reader.Get(36190));
            toolStripButton47.ImageTransparentColor = Color.Magenta;
            toolStripButton47.Name = StringPool.Reader.Get(36240);
            toolStripButton47.Size = new Size(28, 28);
            toolStripButton47.Text = StringPool.Reader.Get(36278);
            toolStripButton47.ToolTipText = StringPool.Reader.Get(36316);
            toolStripButton47.Click += new EventHandler(toolStripButton47_Click_1);
            // 层名
            dataGridViewCellStyle1.BackColor = Color.FromArgb(128, 255, 128);
            层名.DefaultCellStyle = dataGridViewCellStyle1;
            层名.HeaderText = StringPool.Reader.Get(36328);
            层名.Name = StringPool.Reader.Get(36336);
            层名.Resizable = DataGridViewTriState.True;
            层名.SortMode = DataGridViewColumnSortMode.NotSortable;
            层名.Width = 70;
            // 标高
            标高.HeaderText = StringPool.Reader.Get(36344);
            标高.Name = StringPool.Reader.Get(36358);
            标高.Resizable = DataGridViewTriState.True;
            标高.SortMode = DataGridViewColumnSortMode.NotSortable;
            标高.Width = 70;
            // 层高
            层高.HeaderText = StringPool.Reader.Get(36366);
            层高.Name = StringPool.Reader.Get(36380);
            层高.SortMode = DataGridViewColumnSortMode.NotSortable;
            层高.Width = 70;
            // contextMenuStrip2
            contextMenuStrip2.ImageScalingSize = new Size(24, 24);
            contextMenuStrip2.Items.AddRange(new ToolStripItem[] { 属性ToolStripMenuItem, toolStripSeparator1, 添加ToolStripMenuItem, 读取楼层表ToolStripMenuItem, 删除ToolStripMenuItem, toolStripSeparator2, 切割ToolStripMenuItem, 复制图纸ToolStripMenuItem, 复制全部ToolStripMenuItem, toolStripMenuItem1, toolStripMenuItem2, 另存为DWGToolStripMenuItem, toolStripSeparator15, 打开工程文件夹ToolStripMenuItem });
            contextMenuStrip2.Name = StringPool.Reader.Get(36388);
            contextMenuStrip2.Size = new Size(215, 352);
            contextMenuStrip2.Opening += new CancelEventHandler(contextMenuStrip2_Opening);
            // 属性ToolStripMenuItem
            属性ToolStripMenuItem.Image = (Image)resources.GetObject(StringPool.Reader.Get(36426));
            属性ToolStripMenuItem.Name = StringPool.Reader.Get(36480);
            属性ToolStripMenuItem.Size = new Size(214, 30);
            属性ToolStripMenuItem.Text = StringPool.Reader.Get(36522);
            属性ToolStripMenuItem.Click += new EventHandler(属性ToolStripMenuItem_Click);
            // toolStripSeparator1
            toolStripSeparator1.Name = StringPool.Reader.Get(36530);
            toolStripSeparator1.Size = new Size(211, 6);
            // 添加ToolStripMenuItem
            添加ToolStripMenuItem.Image = (Image)resources.GetObject(StringPool.Reader.Get(36572));
            添加ToolStripMenuItem.Name = StringPool.Reader.Get(36626);
            添加ToolStripMenuItem.Size = new Size(214, 30);
            添加ToolStripMenuItem.Text = StringPool.Reader.Get(36668);
            添加ToolStripMenuItem.Click += new EventHandler(添加ToolStripMenuItem_Click);
            // 读取楼层表ToolStripMenuItem
            读取楼层表ToolStripMenuItem.Name = StringPool.Reader.Get(36676);
            读取楼层表ToolStripMenuItem.Size = new Size(214, 30);
            读取楼层表ToolStripMenuItem.Text = StringPool.Reader.Get(36724);
            读取楼层表ToolStripMenuItem.Visible = false;
            读取楼层表ToolStripMenuItem.Click += new EventHandler(读取楼层表ToolStripMenuItem_Click);
            // 删除ToolStripMenuItem
            删除ToolStripMenuItem.Image = (Image)resources.GetObject(StringPool.Reader.Get(36738));
            删除ToolStripMenuItem.Name = StringPool.Reader.Get(36792);
            删除ToolStripMenuItem.Size = new Size(214, 30);
            删除ToolStripMenuItem.Text = StringPool.Reader.Get(36834);
            删除ToolStripMenuItem.Click += new EventHandler(删除ToolStripMenuItem_Click);
            // toolStripSeparator2
            toolStripSeparator2.Name = StringPool.Reader.Get(36842);
            toolStripSeparator2.Size = new Size(211, 6);
            // 切割ToolStripMenuItem
            切割ToolStripMenuItem.Name = StringPool.Reader.Get(36884);
            切割ToolStripMenuItem.Size = new Size(214, 30);
            切割ToolStripMenuItem.Text = StringPool.Reader.Get(36926);
            切割ToolStripMenuItem.Visible = false;
            切割ToolStripMenuItem.Click += new EventHandler(切割ToolStripMenuItem_Click);
            // 复制图纸ToolStripMenuItem
            复制图纸ToolStripMenuItem.Name = StringPool.Reader.Get(36934);
            复制图纸ToolStripMenuItem.Size = new Size(214, 30);
            复制图纸ToolStripMenuItem.Text = StringPool.Reader.Get(36980);
            复制图纸ToolStripMenuItem.Click += new EventHandler(复制图纸ToolStripMenuItem_Click);
            // 复制全部ToolStripMenuItem
            复制全部ToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { 桩高不变ToolStripMenuItem, 柱筋长度不变ToolStripMenuItem, 重新计算ToolStripMenuItem });
            复制全部ToolStripMenuItem.Name = StringPool.Reader.Get(36996);
            复制全部ToolStripMenuItem.Size = new Size(214, 30);
            复制全部ToolStripMenuItem.Text = StringPool.Reader.Get(37042);
            // 桩高不变ToolStripMenuItem
            桩高不变ToolStripMenuItem.Name = StringPool.Reader.Get(37058);
            桩高不变ToolStripMenuItem.Size = new Size(200, 30);
            桩高不变ToolStripMenuItem.Text = StringPool.Reader.Get(37104);
            桩高不变ToolStripMenuItem.Click += new EventHandler(桩高不变ToolStripMenuItem_Click);
            // 柱筋长度不变ToolStripMenuItem
            柱筋长度不变ToolStripMenuItem.Name = StringPool.Reader.Get(37120);
            柱筋长度不变ToolStripMenuItem.Size = new Size(200, 30);
            柱筋长度不变ToolStripMenuItem.Text = StringPool.Reader.Get(37170);
            柱筋长度不变ToolStripMenuItem.Click += new EventHandler(柱筋长度不变ToolStripMenuItem_Click);
            // 重新计算ToolStripMenuItem
            重新计算ToolStripMenuItem.Name = StringPool.Reader.Get(37186);
            重新计算ToolStripMenuItem.Size = new Size(200, 30);
            重新计算ToolStripMenuItem.Text = StringPool.Reader.Get(37232);
            重新计算ToolStripMenuItem.Click += new EventHandler(重新计算ToolStripMenuItem_Click);
            // toolStripMenuItem1
            toolStripMenuItem1.Name = StringPool.Reader.Get(37244);
            toolStripMenuItem1.Size = new Size(214, 30);
            toolStripMenuItem1.Text = StringPool.Reader.Get(37284);
            toolStripMenuItem1.Click += new EventHandler(toolStripMenuItem1_Click);
            // toolStripMenuItem2
            toolStripMenuItem2.Name = StringPool.Reader.Get(37296);
            toolStripMenuItem2.Size = new Size(214, 30);
            toolStripMenuItem2.Text = StringPool.Reader.Get(37336);
            toolStripMenuItem2.Click += new EventHandler(toolStripMenuItem2_Click);
            // 另存为DWGToolStripMenuItem
            另存为DWGToolStripMenuItem.Name = StringPool.Reader.Get(37348);
            另存为DWGToolStripMenuItem.Size = new Size(214, 30);
            另存为DWGToolStripMenuItem.Text = StringPool.Reader.Get(37398);
            另存为DWGToolStripMenuItem.Click += new EventHandler(另存为DWGToolStripMenuItem_Click);
            // toolStripSeparator15
            toolStripSeparator15.Name = StringPool.Reader.Get(37414);
            toolStripSeparator15.Size = new Size(211, 6);
            // 打开工程文件夹ToolStripMenuItem
            打开工程文件夹ToolStripMenuItem.Image = (Image)resources.GetObject(StringPool.Reader.Get(37458));
            打开工程文件夹ToolStripMenuItem.Name = StringPool.Reader.Get(37522);
            打开工程文件夹ToolStripMenuItem.Size = new Size(214, 30);
            打开工程文件夹ToolStripMenuItem.Text = StringPool.Reader.Get(37574);
            打开工程文件夹ToolStripMenuItem.Click += new EventHandler(打开工程文件夹ToolStripMenuItem_Click);
            // imageList1
            imageList1.ImageStream = (ImageListStreamer)resources.GetObject(StringPool.Reader.Get(37592));
            imageList1.TransparentColor = Color.Transparent;
            imageList1.Images.SetKeyName(0, StringPool.Reader.Get(37640));
            imageList1.Images.SetKeyName(1, StringPool.Reader.Get(37662));
            imageList1.Images.SetKeyName(2, StringPool.Reader.Get(37686));
            imageList1.Images.SetKeyName(3, StringPool.Reader.Get(37710));
            // BottomToolStripPanel
            BottomToolStripPanel.Location = new Point(0, 0);
            BottomToolStripPanel.Name = StringPool.Reader.Get(37734);
            BottomToolStripPanel.Orientation = Orientation.Horizontal;
            BottomToolStripPanel.RowMargin = new Padding(3, 0, 0, 0);
            BottomToolStripPanel.Size = new Size(0, 0);
            // TopToolStripPanel
            TopToolStripPanel.Location = new Point(0, 0);
            TopToolStripPanel.Name = StringPool.Reader.Get(37778);
            TopToolStripPanel.Orientation = Orientation.Horizontal;
            TopToolStripPanel.RowMargin = new Padding(3, 0, 0, 0);
            TopToolStripPanel.Size = new Size(0, 0);
            // RightToolStripPanel
            RightToolStripPanel.Location = new Point(0, 0);
            RightToolStripPanel.Name = StringPool.Reader.Get(37816);
            RightToolStripPanel.Orientation = Orientation.Horizontal;
            RightToolStripPanel.RowMargin = new Padding(3, 0, 0, 0);
            RightToolStripPanel.Size = new Size(0, 0);
            // LeftToolStripPanel
            LeftToolStripPanel.Location = new Point(0, 0);
            LeftToolStripPanel.Name = StringPool.Reader.Get(37858);
            LeftToolStripPanel.Orientation = Orientation.Horizontal;
            LeftToolStripPanel.RowMargin = new Padding(3, 0, 0, 0);
            LeftToolStripPanel.Size = new Size(0, 0);
            // ContentPanel
            ContentPanel.Size = new Size(150, 0);
            // menuStrip1
            menuStrip1.GripStyle = ToolStripGripStyle.Visible;
            menuStrip1.ImageScalingSize = new Size(24, 24);
            menuStrip1.Items.AddRange(new ToolStripItem[] { aaaToolStripMenuItem, 项目ToolStripMenuItem, 改高度ToolStripMenuItem1, 插筋与封顶ToolStripMenuItem1, 其他工具ToolStripMenuItem1, 说明ToolStripMenuItem, 墙ToolStripMenuItem });
            menuStrip1.Location = new Point(0, 0);
            menuStrip1.Name = StringPool.Reader.Get(37898);
            menuStrip1.Padding = new Padding(4, 3, 0, 3);
            menuStrip1.Size = new Size(1734, 34);
            menuStrip1.TabIndex = 3;
            menuStrip1.Text = StringPool.Reader.Get(37922);
            // aaaToolStripMenuItem
            aaaToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { 新建ToolStripMenuItem, 打开ToolStripMenuItem, 保存ToolStripMenuItem, 另存为ToolStripMenuItem, 导出ToolStripMenuItem, toolStripMenuItem4 });
            aaaToolStripMenuItem.Name = StringPool.Reader.Get(37946);
            aaaToolStripMenuItem.Size = new Size(58, 28);
            aaaToolStripMenuItem.Text = StringPool.Reader.Get(37990);
            // 新建ToolStripMenuItem
            新建ToolStripMenuItem.Image = (Image)resources.GetObject(StringPool.Reader.Get(37998));
            新建ToolStripMenuItem.Name = StringPool.Reader.Get(38052);
            新建ToolStripMenuItem.Size = new Size(209, 30);
            新建ToolStripMenuItem.Text = StringPool.Reader.Get(38094);
            新建ToolStripMenuItem.Click += new EventHandler(新建ToolStripMenuItem_Click_1);
            // 打开ToolStripMenuItem
            打开ToolStripMenuItem.Image = (Image)resources.GetObject(StringPool.Reader.Get(38102));
            打开ToolStripMenuItem.Name = StringPool.Reader.Get(38156);
            打开ToolStripMenuItem.Size = new Size(209, 30);
            打开ToolStripMenuItem.Text = StringPool.Reader.Get(38198);
            打开ToolStripMenuItem.Click += new EventHandler(打开ToolStripMenuItem_Click_1);
            // 保存ToolStripMenuItem
            保存ToolStripMenuItem.Image = (Image)resources.GetObject(StringPool.Reader.Get(38206));
            保存ToolStripMenuItem.Name = StringPool.Reader.Get(38260);
            保存ToolStripMenuItem.Size = new Size(209, 30);
            保存ToolStripMenuItem.Text = StringPool.Reader.Get(38302);
            保存ToolStripMenuItem.Click += new EventHandler(保存ToolStripMenuItem_Click);
            // 另存为ToolStripMenuItem
            另存为ToolStripMenuItem.Image = (Image)resources.GetObject(StringPool.Reader.Get(38310));
            另存为ToolStripMenuItem.Name = StringPool.Reader.Get(38366);
            另存为ToolStripMenuItem.Size = new Size(209, 30);
            另存为ToolStripMenuItem.Text = StringPool.Reader.Get(38410);
            另存为ToolStripMenuItem.Click += new EventHandler(另存为ToolStripMenuItem_Click);
            // 导出ToolStripMenuItem
            导出ToolStripMenuItem.Name = StringPool.Reader.Get(38420);
            导出ToolStripMenuItem.Size = new Size(209, 30);
            导出ToolStripMenuItem.Text = StringPool.Reader.Get(38462);
            导出ToolStripMenuItem.Click += new EventHandler(打开图纸ToolStripMenuItem_Click);
            // toolStripMenuItem4
            toolStripMenuItem4.Name = StringPool.Reader.Get(38480);
            toolStripMenuItem4.Size = new Size(206, 6);
            // 项目ToolStripMenuItem
            项目ToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { 设置ToolStripMenuItem2, 柱大样ToolStripMenuItem1, 导入柱大样库ToolStripMenuItem });
            项目ToolStripMenuItem.Name = StringPool.Reader.Get(38520);
            项目ToolStripMenuItem.Size = new Size(58, 28);
            项目ToolStripMenuItem.Text = StringPool.Reader.Get(38562);
            // 设置ToolStripMenuItem2
            设置ToolStripMenuItem2.Image = (Image)resources.GetObject(StringPool.Reader.Get(38570));
            设置ToolStripMenuItem2.Name = StringPool.Reader.Get(38626);
            设置ToolStripMenuItem2.Size = new Size(200, 30);
            设置ToolStripMenuItem2.Text = StringPool.Reader.Get(38670);
            设置ToolStripMenuItem2.Click += new EventHandler(设置ToolStripMenuItem2_Click);
            // 柱大样ToolStripMenuItem1
            柱大样ToolStripMenuItem1.Image = (Image)resources.GetObject(StringPool.Reader.Get(38678));
            柱大样ToolStripMenuItem1.Name = StringPool.Reader.Get(38736);
            柱大样ToolStripMenuItem1.Size = new Size(200, 30);
            柱大样ToolStripMenuItem1.Text = StringPool.Reader.Get(38782);
            柱大样ToolStripMenuItem1.Click += new EventHandler(柱大样ToolStripMenuItem1_Click);
            // 导入柱大样库ToolStripMenuItem
            导入柱大样库ToolStripMenuItem.Name = StringPool.Reader.Get(38798);
            导入柱大样库ToolStripMenuItem.Size = new Size(200, 30);
            导入柱大样库ToolStripMenuItem.Text = StringPool.Reader.Get(38848);
            导入柱大样库ToolStripMenuItem.Click += new EventHandler(导入柱大样库ToolStripMenuItem_Click);
            // 改高度ToolStripMenuItem1
            改高度ToolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] { 改标高ToolStripMenuItem, 改顶标高ToolStripMenuItem, 修改基顶标高ToolStripMenuItem, 改梁高ToolStripMenuItem, 止水板高度ToolStripMenuItem, 修改下箍筋高度或数量ToolStripMenuItem1 });
            改高度ToolStripMenuItem1.Name = StringPool.Reader.Get(38864);
            改高度ToolStripMenuItem1.Size = new Size(58, 28);
            改高度ToolStripMenuItem1.Text = StringPool.Reader.Get(38910);
            // 改标高ToolStripMenuItem
            改标高ToolStripMenuItem.Name = StringPool.Reader.Get(38918);
            改标高ToolStripMenuItem.Size = new Size(308, 30);
            改标高ToolStripMenuItem.Text = StringPool.Reader.Get(38962);
            改标高ToolStripMenuItem.Visible = false;
            改标高ToolStripMenuItem.Click += new EventHandler(改标高ToolStripMenuItem_Click_1);
            // 改顶标高ToolStripMenuItem
            改顶标高ToolStripMenuItem.Name = StringPool.Reader.Get(38976);
            改顶标高ToolStripMenuItem.Size = new Size(308, 30);
            改顶标高ToolStripMenuItem.Text = StringPool.Reader.Get(39022);
            改顶标高ToolStripMenuItem.Visible = false;
            改顶标高ToolStripMenuItem.Click += new EventHandler(改顶标高ToolStripMenuItem_Click_1);
            // 修改基顶标高ToolStripMenuItem
            修改基顶标高ToolStripMenuItem.Name = StringPool.Reader.Get(39036);
            修改基顶标高ToolStripMenuItem.Size = new Size(308, 30);
            修改基顶标高ToolStripMenuItem.Text = StringPool.Reader.Get(39086);
            修改基顶标高ToolStripMenuItem.Visible = false;
            修改基顶标高ToolStripMenuItem.Click += new EventHandler(修改基顶标高ToolStripMenuItem_Click);
            // 改梁高ToolStripMenuItem
            改梁高ToolStripMenuItem.Name = StringPool.Reader.Get(39102);
            改梁高ToolStripMenuItem.Size = new Size(308, 30);
            改梁高ToolStripMenuItem.Text = StringPool.Reader.Get(39146);
            改梁高ToolStripMenuItem.Click += new EventHandler(改梁高ToolStripMenuItem_Click_1);
            // 止水板高度ToolStripMenuItem
            止水板高度ToolStripMenuItem.Name = StringPool.Reader.Get(39158);
            止水板高度ToolStripMenuItem.Size = new Size(308, 30);
            止水板高度ToolStripMenuItem.Text = StringPool.Reader.Get(39206);
            止水板高度ToolStripMenuItem.Click += new EventHandler(止水板高度ToolStripMenuItem_Click_1);
            // 修改下箍筋高度或数量ToolStripMenuItem1
            修改下箍筋高度或数量ToolStripMenuItem1.Name = StringPool.Reader.Get(39224);
            修改下箍筋高度或数量ToolStripMenuItem1.Size = new Size(308, 30);
            修改下箍筋高度或数量ToolStripMenuItem1.Text = StringPool.Reader.Get(39284);
            修改下箍筋高度或数量ToolStripMenuItem1.Click += new EventHandler(修改下箍筋高度或数量ToolStripMenuItem1_Click);
            // 插筋与封顶ToolStripMenuItem1
            插筋与封顶ToolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] { 封顶ToolStripMenuItem, 插筋一次到顶ToolStripMenuItem, 插筋非角直锚ToolStripMenuItem1, 改插入长度ToolStripMenuItem, 延伸到地形ToolStripMenuItem, 修改插筋下断长度ToolStripMenuItem, 延伸到屋顶ToolStripMenuItem });
            插筋与封顶ToolStripMenuItem1.Name = StringPool.Reader.Get(39312);
            插筋与封顶ToolStripMenuItem1.Size = new Size(112, 28);
            插筋与封顶ToolStripMenuItem1.Text = StringPool.Reader.Get(39362);
            // 封顶ToolStripMenuItem
            封顶ToolStripMenuItem.Name = StringPool.Reader.Get(39376);
            封顶ToolStripMenuItem.Size = new Size(236, 30);
            封顶ToolStripMenuItem.Text = StringPool.Reader.Get(39418);
            封顶ToolStripMenuItem.Click += new EventHandler(封顶ToolStripMenuItem_Click_1);
            // 插筋一次到顶ToolStripMenuItem
            插筋一次到顶ToolStripMenuItem.Name = StringPool.Reader.Get(39426);
            插筋一次到顶ToolStripMenuItem.Size = new Size(236, 30);
            插筋一次到顶ToolStripMenuItem.Text = StringPool.Reader.Get(39476);
            插筋一次到顶ToolStripMenuItem.Click += new EventHandler(插筋一次到顶ToolStripMenuItem_Click_1);
            // 插筋非角直锚ToolStripMenuItem1
            插筋非角直锚ToolStripMenuItem1.Name = StringPool.Reader.Get(39488);
            插筋非角直锚ToolStripMenuItem1.Size = new Size(236, 30);
            插筋非角直锚ToolStripMenuItem1.Text = StringPool.Reader.Get(39540);
            插筋非角直锚ToolStripMenuItem1.Click += new EventHandler(插筋非角直锚ToolStripMenuItem1_Click);
            // 改插入长度ToolStripMenuItem
            改插入长度ToolStripMenuItem.Name = StringPool.Reader.Get(39556);
            改插入长度ToolStripMenuItem.Size = new Size(236, 30);
            改插入长度ToolStripMenuItem.Text = StringPool.Reader.Get(39604);
            改插入长度ToolStripMenuItem.Click += new EventHandler(改插入长度ToolStripMenuItem_Click_1);
            // 延伸到地形ToolStripMenuItem
            延伸到地形ToolStripMenuItem.Name = StringPool.Reader.Get(39620);
            延伸到地形ToolStripMenuItem.Size = new Size(236, 30);
            延伸到地形ToolStripMenuItem.Text = StringPool.Reader.Get(39668);
            延伸到地形ToolStripMenuItem.Click += new EventHandler(延伸到地形ToolStripMenuItem_Click_1);
            // 修改插筋下断长度ToolStripMenuItem
            修改插筋下断长度ToolStripMenuItem.Name = StringPool.Reader.Get(39682);
            修改插筋下断长度ToolStripMenuItem.Size = new Size(236, 30);
            修改插筋下断长度ToolStripMenuItem.Text = StringPool.Reader.Get(39736);
            修改插筋下断长度ToolStripMenuItem.Click += new EventHandler(修改插筋下断长度ToolStripMenuItem_Click);
            // 延伸到屋顶ToolStripMenuItem
            延伸到屋顶ToolStripMenuItem.Name = StringPool.Reader.Get(39756);
            延伸到屋顶ToolStripMenuItem.Size = new Size(236, 30);
            延伸到屋顶ToolStripMenuItem.Text = StringPool.Reader.Get(39804);
            延伸到屋顶ToolStripMenuItem.Click += new EventHandler(延伸到屋顶ToolStripMenuItem_Click);
            // 其他工具ToolStripMenuItem1
            其他工具ToolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] { 重连ToolStripMenuItem, 重算ToolStripMenuItem, 编号ToolStripMenuItem, 查询柱筋根数直径变化ToolStripMenuItem, 清除标记ToolStripMenuItem, 锁定柱ToolStripMenuItem, 变径处理ToolStripMenuItem, toolStripSeparator16, 修改桩高ToolStripMenuItem, 测量数据ToolStripMenuItem });
            其他工具ToolStripMenuItem1.Name = StringPool.Reader.Get(39818);
            其他工具ToolStripMenuItem1.Size = new Size(58, 28);
            其他工具ToolStripMenuItem1.Text = StringPool.Reader.Get(39866);
            // 重连ToolStripMenuItem
            重连ToolStripMenuItem.Name = StringPool.Reader.Get(39874);
            重连ToolStripMenuItem.Size = new Size(272, 30);
            重连ToolStripMenuItem.Text = StringPool.Reader.Get(39916);
            重连ToolStripMenuItem.Click += new EventHandler(重连ToolStripMenuItem_Click_1);
            // 重算ToolStripMenuItem
            重算ToolStripMenuItem.Name = StringPool.Reader.Get(39924);
            重算ToolStripMenuItem.Size = new Size(272, 30);
            重算ToolStripMenuItem.Text = StringPool.Reader.Get(39966);
            重算ToolStripMenuItem.Click += new EventHandler(重算ToolStripMenuItem_Click_1);
            // 编号ToolStripMenuItem
            编号ToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { 自动编号ToolStripMenuItem, 自动编号水平ToolStripMenuItem, 手动编号ToolStripMenuItem });
            编号ToolStripMenuItem.Name = StringPool.Reader.Get(39974);
            编号ToolStripMenuItem.Size = new Size(272, 30);
            编号ToolStripMenuItem.Text = StringPool.Reader.Get(40016);
            // 自动编号ToolStripMenuItem
            自动编号ToolStripMenuItem.Name = StringPool.Reader.Get(40024);
            自动编号ToolStripMenuItem.Size = new Size(212, 30);
            自动编号ToolStripMenuItem.Text = StringPool.Reader.Get(40070);
            自动编号ToolStripMenuItem.Click += new EventHandler(自动编号ToolStripMenuItem_Click_1);
            // 自动编号水平ToolStripMenuItem
            自动编号水平ToolStripMenuItem.Name = StringPool.Reader.Get(40090);
            自动编号水平ToolStripMenuItem.Size = new Size(212, 30);
            自动编号水平ToolStripMenuItem.Text = StringPool.Reader.Get(40140);
            自动编号水平ToolStripMenuItem.Click += new EventHandler(自动编号水平ToolStripMenuItem_Click);
            // 手动编号ToolStripMenuItem
            手动编号ToolStripMenuItem.Name = StringPool.Reader.Get(40160);
            手动编号ToolStripMenuItem.Size = new Size(212, 30);
            手动编号ToolStripMenuItem.Text = StringPool.Reader.Get(40206);
            手动编号ToolStripMenuItem.Click += new EventHandler(手动编号ToolStripMenuItem_Click_1);
            // 查询柱筋根数直径变化ToolStripMenuItem
            查询柱筋根数直径变化ToolStripMenuItem.Name = StringPool.Reader.Get(40218);
            查询柱筋根数直径变化ToolStripMenuItem.Size = new Size(272, 30);
            查询柱筋根数直径变化ToolStripMenuItem.Text = StringPool.Reader.Get(40276);
            查询柱筋根数直径变化ToolStripMenuItem.Click += new EventHandler(查询柱筋根数直径变化ToolStripMenuItem_Click);
            // 清除标记ToolStripMenuItem
            清除标记ToolStripMenuItem.Name = StringPool.Reader.Get(40300);
            清除标记ToolStripMenuItem.Size = new Size(272, 30);
            清除标记ToolStripMenuItem.Text = StringPool.Reader.Get(40346);
            清除标记ToolStripMenuItem.Click += new EventHandler(清除标记ToolStripMenuItem_Click_1);
            // 锁定柱ToolStripMenuItem
            锁定柱ToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { 锁定ToolStripMenuItem, 解锁ToolStripMenuItem });
            锁定柱ToolStripMenuItem.Name = StringPool.Reader.Get(40358);
            锁定柱ToolStripMenuItem.Size = new Size(272, 30);
            锁定柱ToolStripMenuItem.Text = StringPool.Reader.Get(40402);
            // 锁定ToolStripMenuItem
            锁定ToolStripMenuItem.Name = StringPool.Reader.Get(40412);
            锁定ToolStripMenuItem.Size = new Size(128, 30);
            锁定ToolStripMenuItem.Text = StringPool.Reader.Get(40454);
            锁定ToolStripMenuItem.Click += new EventHandler(锁定ToolStripMenuItem_Click_1);
            // 解锁ToolStripMenuItem
            解锁ToolStripMenuItem.Name = StringPool.Reader.Get(40462);
            解锁ToolStripMenuItem.Size = new Size(128, 30);
            解锁ToolStripMenuItem.Text = StringPool.Reader.Get(40504);
            解锁ToolStripMenuItem.Click += new EventHandler(解锁ToolStripMenuItem_Click_1);
            // 变径处理ToolStripMenuItem
            变径处理ToolStripMenuItem.Name = StringPool.Reader.Get(40512);
            变径处理ToolStripMenuItem.Size = new Size(272, 30);
            变径处理ToolStripMenuItem.Text = StringPool.Reader.Get(40558);
            变径处理ToolStripMenuItem.Click += new EventHandler(变径处理ToolStripMenuItem_Click);
            // toolStripSeparator16
            toolStripSeparator16.Name = StringPool.Reader.Get(40570);
            toolStripSeparator16.Size = new Size(269, 6);
            // 修改桩高ToolStripMenuItem
            修改桩高ToolStripMenuItem.Name = StringPool.Reader.Get(40614);
            修改桩高ToolStripMenuItem.Size = new Size(272, 30);
            修改桩高ToolStripMenuItem.Text = StringPool.Reader.Get(40660);
            修改桩高ToolStripMenuItem.Click += new EventHandler(修改桩高ToolStripMenuItem_Click);
            // 测量数据ToolStripMenuItem
            测量数据ToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { 导出测量表ToolStripMenuItem, 导入测量表ToolStripMenuItem });
            测量数据ToolStripMenuItem.Name = StringPool.Reader.Get(40672);
            测量数据ToolStripMenuItem.Size = new Size(272, 30);
            测量数据ToolStripMenuItem.Text = StringPool.Reader.Get(40718);
            // 导出测量表ToolStripMenuItem
            导出测量表ToolStripMenuItem.Name = StringPool.Reader.Get(40730);
            导出测量表ToolStripMenuItem.Size = new Size(182, 30);
            导出测量表ToolStripMenuItem.Text = StringPool.Reader.Get(40778);
            导出测量表ToolStripMenuItem.Click += new EventHandler(导出测量表ToolStripMenuItem_Click);
            // 导入测量表ToolStripMenuItem
            导入测量表ToolStripMenuItem.Name = StringPool.Reader.Get(40792);
            导入测量表ToolStripMenuItem.Size = new Size(182, 30);
            导入测量表ToolStripMenuItem.Text = StringPool.Reader.Get(40840);
            导入测量表ToolStripMenuItem.Click += new EventHandler(导入测量表ToolStripMenuItem_Click);
            // 说明ToolStripMenuItem
            说明ToolStripMenuItem.Name = StringPool.Reader.Get(40854);
            说明ToolStripMenuItem.Size = new Size(58, 28);
            说明ToolStripMenuItem.Text = StringPool.Reader.Get(40896);
            说明ToolStripMenuItem.Click += new EventHandler(说明ToolStripMenuItem_Click);
            // 墙ToolStripMenuItem
            墙ToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { 识别墙线ToolStripMenuItem, 识别墙ToolStripMenuItem });
            墙ToolStripMenuItem.Name = StringPool.Reader.Get(40904);
            墙ToolStripMenuItem.Size = new Size(40, 28);
            墙ToolStripMenuItem.Text = StringPool.Reader.Get(40944);
            // 识别墙线ToolStripMenuItem
            识别墙线ToolStripMenuItem.Name = StringPool.Reader.Get(40950);
            识别墙线ToolStripMenuItem.Size = new Size(146, 30);
            识别墙线ToolStripMenuItem.Text = StringPool.Reader.Get(40996);
            // 识别墙ToolStripMenuItem
            识别墙ToolStripMenuItem.Name = StringPool.Reader.Get(41006);
            识别墙ToolStripMenuItem.Size = new Size(146, 30);
            识别墙ToolStripMenuItem.Text = StringPool.Reader.Get(41050);
            识别墙ToolStripMenuItem.Click += new EventHandler(识别墙ToolStripMenuItem_Click);
            // toolStrip2
            toolStrip2.ImageScalingSize = new Size(24, 24);
            toolStrip2.Items.AddRange(new ToolStripItem[] { toolStripButton12, toolStripButton13, toolStripButton40, toolStripButton9, toolStripSeparator5, toolStripButton15, toolStripButton16, toolStripSeparator6, toolStripButton35, toolStripSeparator12, toolStripButton8, toolStripButton45, toolStripSeparator11, toolStripButton6, toolStripButton42, toolStripSeparator4, toolStripButton41, toolStripSeparator7, toolStripButton43, toolStripSeparator13, toolStripButton17 });
            toolStrip2.Location = new Point(0, 34);
            toolStrip2.Name = StringPool.Reader.Get(41060);
            toolStrip2.Padding = new Padding(0, 0, 2, 0);
            toolStrip2.Size = new Size(1734, 63);
            toolStrip2.TabIndex = 4;
            // toolStripButton12
            toolStripButton12.Image = (Image)resources.GetObject(StringPool.Reader.Get(41084));
            toolStripButton12.ImageScaling = ToolStripItemImageScaling.None;
            toolStripButton12.ImageTransparentColor = Color.Magenta;
            toolStripButton12.Name = StringPool.Reader.Get(41134);
            toolStripButton12.Size = new Size(50, 60);
            toolStripButton12.Text = StringPool.Reader.Get(41172);
            toolStripButton12.TextImageRelation = TextImageRelation.ImageAboveText;
            toolStripButton12.ToolTipText = StringPool.Reader.Get(41180);
            toolStripButton12.Click += new EventHandler(toolStripButton12_Click);
            // toolStripButton13
            toolStripButton13.Image = (Image)resources.GetObject(StringPool.Reader.Get(41188));
            toolStripButton13.ImageScaling = ToolStripItemImageScaling.None;
            toolStripButton13.ImageTransparentColor = Color.Magenta;
            toolStripButton13.Name = StringPool.Reader.Get(41238);
            toolStripButton13.Size = new Size(50, 60);
            toolStripButton13.Text = StringPool.Reader.Get(41276);
            toolStripButton13.TextImageRelation = TextImageRelation.ImageAboveText;
            toolStripButton13.ToolTipText = StringPool.Reader.Get(41284);
            toolStripButton13.Click += new EventHandler(toolStripButton13_Click);
            // toolStripButton40
            toolStripButton40.Image = (Image)resources.GetObject(StringPool.Reader.Get(41292));
            toolStripButton40.ImageScaling = ToolStripItemImageScaling.None;
            toolStripButton40.ImageTransparentColor = Color.Magenta;
            toolStripButton40.Name = StringPool.Reader.Get(41342);
            toolStripButton40.Size = new Size(95, 60);
            toolStripButton40.Text = StringPool.Reader.Get(41380);
            toolStripButton40.TextImageRelation = TextImageRelation.ImageAboveText;
            toolStripButton40.ToolTipText = StringPool.Reader.Get(41394);
            toolStripButton40.Click += new EventHandler(toolStripButton40_Click);
            // toolStripButton9
            toolStripButton9.Image = (Image)resources.GetObject(StringPool.Reader.Get(41412));
            toolStripButton9.ImageScaling = ToolStripItemImageScaling.None;
            toolStripButton9.ImageTransparentColor = Color.Magenta;
            toolStripButton9.Name = StringPool.Reader.Get(41460);
            toolStripButton9.Size = new Size(50, 60);
            toolStripButton9.Text = StringPool.Reader.Get(41496);
            toolStripButton9.TextImageRelation = TextImageRelation.ImageAboveText;
            toolStripButton9.ToolTipText = StringPool.Reader.Get(41504);
            toolStripButton9.Click += new EventHandler(toolStripButton9_Click);
            // toolStripSeparator5
            toolStripSeparator5.Name = StringPool.Reader.Get(41512);
            toolStripSeparator5.Size = new Size(6, 63);
            // toolStripButton15
            toolStripButton15.Image = (Image)resources.GetObject(StringPool.Reader.Get(41554));
            toolStripButton15.ImageScaling = ToolStripItemImageScaling.None;
            toolStripButton15.ImageTransparentColor = Color.Magenta;
            toolStripButton15.Name = StringPool.Reader.Get(41604);
            toolStripButton15.Size = new Size(50, 60);
            toolStripButton15.Text = StringPool.Reader.Get(41642);
            toolStripButton15.TextDirection = ToolStripTextDirection.Horizontal;
            toolStripButton15.TextImageRelation = TextImageRelation.ImageAboveText;
            toolStripButton15.ToolTipText = StringPool.Reader.Get(41650);
            toolStripButton15.Click += new EventHandler(toolStripButton15_Click);
            // toolStripButton16
            toolStripButton16.Image = (Image)resources.GetObject(StringPool.Reader.Get(41658));
            toolStripButton16.ImageScaling = ToolStripItemImageScaling.None;
            toolStripButton16.ImageTransparentColor = Color.Magenta;
            toolStripButton16.Name = StringPool.Reader.Get(41708);
            toolStripButton16.Size = new Size(50, 60);
            toolStripButton16.Text = StringPool.Reader.Get(41746);
            toolStripButton16.TextImageRelation = TextImageRelation.ImageAboveText;
            toolStripButton16.ToolTipText = StringPool.Reader.Get(41754);
            toolStripButton16.Click += new EventHandler(toolStripButton16_Click);
            // toolStripSeparator6
            toolStripSeparator6.Name = StringPool.Reader.Get(41762);
            toolStripSeparator6.Size = new Size(6, 63);
            // toolStripButton35
            toolStripButton35.Image = (Image)resources.GetObject(StringPool.Reader.Get(41804));
            toolStripButton35.ImageScaling = ToolStripItemImageScaling.None;
            toolStripButton35.ImageTransparentColor = Color.Magenta;
            toolStripButton35.Name = StringPool.Reader.Get(41854);
            toolStripButton35.Size = new Size(50, 60);
            toolStripButton35.Text = StringPool.Reader.Get(41892);
            toolStripButton35.TextImageRelation = TextImageRelation.ImageAboveText;
            toolStripButton35.ToolTipText = StringPool.Reader.Get(41900);
            toolStripButton35.Click += new EventHandler(toolStripButton35_Click);
            // toolStripSeparator12
            toolStripSeparator12.Name = StringPool.Reader.Get(41908);
            toolStripSeparator12.Size = new Size(6, 63);
            // toolStripButton8
            toolStripButton8.Image = (Image)resources.GetObject(StringPool.Reader.Get(41952));
            toolStripButton8.ImageScaling = ToolStripItemImageScaling.None;
            toolStripButton8.ImageTransparentColor = Color.Magenta;
            toolStripButton8.Name = StringPool.Reader.Get(42000);
            toolStripButton8.Size = new Size(68, 60);
            toolStripButton8.Text = StringPool.Reader.Get(42036);
            toolStripButton8.TextImageRelation = TextImageRelation.ImageAboveText;
            toolStripButton8.ToolTipText = StringPool.Reader.Get(42046);
            toolStripButton8.Click += new EventHandler(toolStripButton8_Click);
            // toolStripButton45
            toolStripButton45.Image = (Image)resources.GetObject(StringPool.Reader.Get(42062));
            toolStripButton45.ImageScaling = ToolStripItemImageScaling.None;
            toolStripButton45.ImageTransparentColor = Color.Magenta;
            toolStripButton45.Name = StringPool.Reader.Get(42112);
            toolStripButton45.Size = new Size(86, 60);
            toolStripButton45.Text = StringPool.Reader.Get(42150);
            toolStripButton45.TextImageRelation = TextImageRelation.ImageAboveText;
            toolStripButton45.Click += new EventHandler(toolStripButton45_Click_1);
            // toolStripSeparator11
            toolStripSeparator11.Name = StringPool.Reader.Get(42162);
            toolStripSeparator11.Size = new Size(6, 63);
            // toolStripButton6
            toolStripButton6.Image = (Image)resources.GetObject(StringPool.Reader.Get(42206));
            toolStripButton6.ImageScaling = ToolStripItemImageScaling.None;
            toolStripButton6.ImageTransparentColor = Color.Magenta;
            toolStripButton6.Name = StringPool.Reader.Get(42254);
            toolStripButton6.Size = new Size(86, 60);
            toolStripButton6.Text = StringPool.Reader.Get(42290);
            toolStripButton6.TextImageRelation = TextImageRelation.ImageAboveText;
            toolStripButton6.ToolTipText = StringPool.Reader.Get(42302);
            toolStripButton6.Click += new EventHandler(toolStripButton6_Click_1);
            // toolStripButton42
            toolStripButton42.Image = (Image)resources.GetObject(StringPool.Reader.Get(42316));
            toolStripButton42.ImageScaling = ToolStripItemImageScaling.None;
            toolStripButton42.ImageTransparentColor = Color.Magenta;
            toolStripButton42.Name = StringPool.Reader.Get(42366);
            toolStripButton42.Size = new Size(86, 60);
            toolStripButton42.Text = StringPool.Reader.Get(42404);
            toolStripButton42.TextImageRelation = TextImageRelation.ImageAboveText;
            toolStripButton42.ToolTipText = StringPool.Reader.Get(42416);
            toolStripButton42.Click += new EventHandler(toolStripButton42_Click);
            // toolStripSeparator4
            toolStripSeparator4.Name = StringPool.Reader.Get(42430);
            toolStripSeparator4.Size = new Size(6, 63);
            // toolStripButton41
            toolStripButton41.Image = (Image)resources.GetObject(StringPool.Reader.Get(42472));
            toolStripButton41.ImageScaling = ToolStripItemImageScaling.None;
            toolStripButton41.ImageTransparentColor = Color.Magenta;
            toolStripButton41.Name = StringPool.Reader.Get(42522);
            toolStripButton41.Size = new Size(50, 60);
            toolStripButton41.Text = StringPool.Reader.Get(42560);
            toolStripButton41.TextImageRelation = TextImageRelation.ImageAboveText;
            toolStripButton41.ToolTipText = StringPool.Reader.Get(42568);
            toolStripButton41.Click += new EventHandler(toolStripButton41_Click);
            // toolStripSeparator7
            toolStripSeparator7.Name = StringPool.Reader.Get(42576);
            toolStripSeparator7.Size = new Size(6, 63);
            // toolStripButton43
            toolStripButton43.Image = (Image)resources.GetObject(StringPool.Reader.Get(42618));
            toolStripButton43.ImageScaling = ToolStripItemImageScaling.None;
            toolStripButton43.ImageTransparentColor = Color.Magenta;
            toolStripButton43.Name = StringPool.Reader.Get(42668);
            toolStripButton43.Size = new Size(50, 60);
            toolStripButton43.Text = StringPool.Reader.Get(42706);
            toolStripButton43.TextImageRelation = TextImageRelation.ImageAboveText;
            toolStripButton43.ToolTipText = StringPool.Reader.Get(42714);
            toolStripButton43.Click += new EventHandler(toolStripButton43_Click);
            // toolStripSeparator13
            toolStripSeparator13.Name = StringPool.Reader.Get(42722);
            toolStripSeparator13.Size = new Size(6, 63);
            // toolStripButton17
            toolStripButton17.Image = (Image)resources.GetObject(StringPool.Reader.Get(42766));
            toolStripButton17.ImageScaling = ToolStripItemImageScaling.None;
            toolStripButton17.ImageTransparentColor = Color.Magenta;
            toolStripButton17.Name = StringPool.Reader.Get(42816);
            toolStripButton17.Size = new Size(104, 60);
            toolStripButton17.Text = StringPool.Reader.Get(42854);
            toolStripButton17.TextImageRelation = TextImageRelation.ImageAboveText;
            toolStripButton17.ToolTipText = StringPool.Reader.Get(42868);
            toolStripButton17.Click += new EventHandler(toolStripButton17_Click);
            // statusStrip1
            statusStrip1.ImageScalingSize = new Size(24, 24);
            statusStrip1.Location = new Point(0, 836);
            statusStrip1.Name = StringPool.Reader.Get(42880);
            statusStrip1.Padding = new Padding(2, 0, 21, 0);
            statusStrip1.Size = new Size(1734, 22);
            statusStrip1.TabIndex = 5;
            statusStrip1.Text = StringPool.Reader.Get(42908);
            // toolStrip4
            toolStrip4.ImageScalingSize = new Size(24, 24);
            toolStrip4.Items.AddRange(new ToolStripItem[] { toolStripButton14 });
            toolStrip4.Location = new Point(0, 122);
            toolStrip4.Name = StringPool.Reader.Get(42936);
            toolStrip4.Padding = new Padding(0, 0, 2, 0);
            toolStrip4.Size = new Size(1734, 38);
            toolStrip4.TabIndex = 6;
            toolStrip4.Text = StringPool.Reader.Get(42960);
            toolStrip4.Visible = false;
            // toolStripButton14
            toolStripButton14.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton14.Image = (Image)resources.GetObject(StringPool.Reader.Get(42984));
            toolStripButton14.ImageTransparentColor = Color.Magenta;
            toolStripButton14.Name = StringPool.Reader.Get(43034);
            toolStripButton14.Size = new Size(28, 35);
            toolStripButton14.Text = StringPool.Reader.Get(43072);
            // contextMenuStrip1
            contextMenuStrip1.ImageScalingSize = new Size(24, 24);
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { 柱镜像ToolStripMenuItem, 图纸镜像ToolStripMenuItem });
            contextMenuStrip1.Name = StringPool.Reader.Get(43110);
            contextMenuStrip1.Size = new Size(153, 60);
            contextMenuStrip1.Closed += new ToolStripDropDownClosedEventHandler(contextMenuStrip1_Closed);
            // 柱镜像ToolStripMenuItem
            柱镜像ToolStripMenuItem.Name = StringPool.Reader.Get(43148);
            柱镜像ToolStripMenuItem.Size = new Size(152, 28);
            柱镜像ToolStripMenuItem.Text = StringPool.Reader.Get(43192);
            柱镜像ToolStripMenuItem.Click += new EventHandler(柱镜像ToolStripMenuItem_Click);
            // 图纸镜像ToolStripMenuItem
            图纸镜像ToolStripMenuItem.Name = StringPool.Reader.Get(43202);
            图纸镜像ToolStripMenuItem.Size = new Size(152, 28);
            图纸镜像ToolStripMenuItem.Text = StringPool.Reader.Get(43248);
            图纸镜像ToolStripMenuItem.Click += new EventHandler(图纸镜像ToolStripMenuItem_Click);
            // timer1
            timer1.Tick += new EventHandler(timer1_Tick);
            // PillarForm
            AutoScaleDimensions = new SizeF(144f, 144f);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(1734, 858);
            Controls.Add(splitContainer1);
            Controls.Add(statusStrip1);
            Controls.Add(toolStrip4);
            Controls.Add(toolStrip2);
            Controls.Add(menuStrip1);
            Icon = (Icon)resources.GetObject(StringPool.Reader.Get(43260));
            Margin = new Padding(4);
            Name = StringPool.Reader.Get(43284);
            StartPosition = FormStartPosition.CenterParent;
            Text = StringPool.Reader.Get(43308);
            WindowState = FormWindowState.Maximized;
            FormClosing += new FormClosingEventHandler(Form1_FormClosing);
            Load += new EventHandler(Form1_Load);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.Panel2.PerformLayout();
            ((ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            splitContainer2.Panel1.ResumeLayout(false);
            splitContainer2.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer2).EndInit();
            splitContainer2.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            tabControl2.ResumeLayout(false);
            tabPage3.ResumeLayout(false);
            tabPage3.PerformLayout();
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage2.ResumeLayout(false);
            toolStrip3.ResumeLayout(false);
            toolStrip3.PerformLayout();
            tabPage4.ResumeLayout(false);
            tabControl3.ResumeLayout(false);
            tabPage6.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tabPage7.ResumeLayout(false);
            toolStrip5.ResumeLayout(false);
            toolStrip5.PerformLayout();
            contextMenuStrip2.ResumeLayout(false);
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            toolStrip2.ResumeLayout(false);
            toolStrip2.PerformLayout();
            toolStrip4.ResumeLayout(false);
            toolStrip4.PerformLayout();
            contextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
