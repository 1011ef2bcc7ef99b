namespace EvroZo
{
    public partial class FaBanControl
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.straightGroupBox = new System.Windows.Forms.GroupBox();
            this.straightEndControl = new EndControl();
            this.countLabel = new System.Windows.Forms.Label();
            this.countTextBox = new System.Windows.Forms.TextBox();
            this.autoSplitLabel = new System.Windows.Forms.Label();
            this.singlePadButton = new System.Windows.Forms.Button();
            this.autoSplitTextBox = new System.Windows.Forms.TextBox();
            this.lapLabel = new System.Windows.Forms.Label();
            this.lapTextBox = new System.Windows.Forms.TextBox();
            this.straightTypeLabel = new System.Windows.Forms.Label();
            this.slantGroupBox = new System.Windows.Forms.GroupBox();
            this.slantEndControl = new EndControl();
            this.slantRightButton = new System.Windows.Forms.Button();
            this.slantLeftButton = new System.Windows.Forms.Button();
            this.slantCenterButton = new System.Windows.Forms.Button();
            this.angleLabel = new System.Windows.Forms.Label();
            this.angleTextBox = new System.Windows.Forms.TextBox();
            this.slantTypeLabel = new System.Windows.Forms.Label();
            this.parallelGroupBox = new System.Windows.Forms.GroupBox();
            this.finishEndControl = new EndControl();
            this.startEndControl = new EndControl();
            this.endLabel = new System.Windows.Forms.Label();
            this.startLabel = new System.Windows.Forms.Label();
            this.showDimensionCheckBox = new System.Windows.Forms.CheckBox();
            this.generateBarButton = new System.Windows.Forms.Button();
            this.lengthLabel = new System.Windows.Forms.Label();
            this.lengthTextBox = new System.Windows.Forms.TextBox();
            this.jointLengthTextBox = new System.Windows.Forms.TextBox();
            this.jointTypeComboBox = new System.Windows.Forms.ComboBox();
            this.jointLabel = new System.Windows.Forms.Label();
            this.mainTabControl = new System.Windows.Forms.TabControl();
            this.straightTabPage = new System.Windows.Forms.TabPage();
            this.slantTabPage = new System.Windows.Forms.TabPage();
            this.markPointButton = new System.Windows.Forms.Button();
            this.offsetTabPage = new System.Windows.Forms.TabPage();
            this.raftTabPage = new System.Windows.Forms.TabPage();
            this.openingButton = new System.Windows.Forms.Button();
            this.openingGroupBox = new System.Windows.Forms.GroupBox();
            this.chamferTextBox = new System.Windows.Forms.TextBox();
            this.chamferLabel = new System.Windows.Forms.Label();
            this.coverTextBox = new System.Windows.Forms.TextBox();
            this.coverLabel = new System.Windows.Forms.Label();
            this.bDirectionTextBox = new System.Windows.Forms.TextBox();
            this.openingLengthTextBox = new System.Windows.Forms.TextBox();
            this.openingHeightTextBox = new System.Windows.Forms.TextBox();
            this.generateOpeningBarButton = new System.Windows.Forms.Button();
            this.bDirectionLabel = new System.Windows.Forms.Label();
            this.openingLengthLabel = new System.Windows.Forms.Label();
            this.openingHeightLabel = new System.Windows.Forms.Label();
            this.eraseButton = new System.Windows.Forms.Button();
            this.puddleGroupBox = new System.Windows.Forms.GroupBox();
            this.dtTextBox = new System.Windows.Forms.TextBox();
            this.dcTextBox = new System.Windows.Forms.TextBox();
            this.ddTextBox = new System.Windows.Forms.TextBox();
            this.dtLabel = new System.Windows.Forms.Label();
            this.addBarButton = new System.Windows.Forms.Button();
            this.dcLabel = new System.Windows.Forms.Label();
            this.ddLabel = new System.Windows.Forms.Label();
            this.straightGroupBox.SuspendLayout();
            this.slantGroupBox.SuspendLayout();
            this.parallelGroupBox.SuspendLayout();
            this.mainTabControl.SuspendLayout();
            this.straightTabPage.SuspendLayout();
            this.slantTabPage.SuspendLayout();
            this.offsetTabPage.SuspendLayout();
            this.raftTabPage.SuspendLayout();
            this.openingGroupBox.SuspendLayout();
            this.puddleGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // straightGroupBox
            // 
            this.straightGroupBox.Controls.Add(this.straightEndControl);
            this.straightGroupBox.Controls.Add(this.countLabel);
            this.straightGroupBox.Controls.Add(this.countTextBox);
            this.straightGroupBox.Controls.Add(this.autoSplitLabel);
            this.straightGroupBox.Controls.Add(this.singlePadButton);
            this.straightGroupBox.Controls.Add(this.autoSplitTextBox);
            this.straightGroupBox.Controls.Add(this.lapLabel);
            this.straightGroupBox.Controls.Add(this.lapTextBox);
            this.straightGroupBox.Controls.Add(this.straightTypeLabel);
            this.straightGroupBox.Font = new System.Drawing.Font("굴림", 9F);
            this.straightGroupBox.Location = new System.Drawing.Point(6, 6);
            this.straightGroupBox.Name = "straightGroupBox";
            this.straightGroupBox.Size = new System.Drawing.Size(225, 152);
            this.straightGroupBox.TabIndex = 2;
            this.straightGroupBox.TabStop = false;
            this.straightGroupBox.Text = "直行";
            // 
            // straightEndControl
            // 
            this.straightEndControl.Items.AddRange(new object[] {
            "Plate_W",
            "Plate_D",
            "Plate_DD",
            "Plate_NDD",
            "Plate_45D",
            "Plate_45DD",
            "EOP_W",
            "EOP_D",
            "EOP_DD",
            "EOP_NDD",
            "EOP_45DD"});
            this.straightEndControl.Lenght = "";
            this.straightEndControl.Location = new System.Drawing.Point(56, 17);
            this.straightEndControl.Name = "straightEndControl";
            this.straightEndControl.SelectedIndex = 0;
            this.straightEndControl.Size = new System.Drawing.Size(145, 31);
            this.straightEndControl.TabIndex = 14;
            // 
            // countLabel
            // 
            this.countLabel.AutoSize = true;
            this.countLabel.BackColor = System.Drawing.Color.Transparent;
            this.countLabel.Location = new System.Drawing.Point(6, 127);
            this.countLabel.Name = "countLabel";
            this.countLabel.Size = new System.Drawing.Size(41, 12);
            this.countLabel.TabIndex = 13;
            this.countLabel.Text = "数量：";
            // 
            // countTextBox
            // 
            this.countTextBox.Font = new System.Drawing.Font("굴림", 12F);
            this.countTextBox.Location = new System.Drawing.Point(59, 119);
            this.countTextBox.Name = "countTextBox";
            this.countTextBox.Size = new System.Drawing.Size(49, 26);
            this.countTextBox.TabIndex = 12;
            this.countTextBox.Text = "10";
            this.countTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.countTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.CountTextBox_Validating);
            // 
            // autoSplitLabel
            // 
            this.autoSplitLabel.AutoSize = true;
            this.autoSplitLabel.BackColor = System.Drawing.Color.Transparent;
            this.autoSplitLabel.Location = new System.Drawing.Point(6, 91);
            this.autoSplitLabel.Name = "autoSplitLabel";
            this.autoSplitLabel.Size = new System.Drawing.Size(47, 12);
            this.autoSplitLabel.TabIndex = 11;
            this.autoSplitLabel.Text = "自动拆：";
            // 
            // singlePadButton
            // 
            this.singlePadButton.Location = new System.Drawing.Point(114, 119);
            this.singlePadButton.Name = "singlePadButton";
            this.singlePadButton.Size = new System.Drawing.Size(80, 28);
            this.singlePadButton.TabIndex = 0;
            this.singlePadButton.Text = "单打垫";
            this.singlePadButton.UseVisualStyleBackColor = true;
            this.singlePadButton.Click += new System.EventHandler(this.button1_Click);
            // 
            // autoSplitTextBox
            // 
            this.autoSplitTextBox.Font = new System.Drawing.Font("굴림", 12F);
            this.autoSplitTextBox.Location = new System.Drawing.Point(59, 86);
            this.autoSplitTextBox.Name = "autoSplitTextBox";
            this.autoSplitTextBox.Size = new System.Drawing.Size(135, 26);
            this.autoSplitTextBox.TabIndex = 10;
            this.autoSplitTextBox.Text = "500";
            this.autoSplitTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lapLabel
            // 
            this.lapLabel.AutoSize = true;
            this.lapLabel.BackColor = System.Drawing.Color.Transparent;
            this.lapLabel.Location = new System.Drawing.Point(6, 60);
            this.lapLabel.Name = "lapLabel";
            this.lapLabel.Size = new System.Drawing.Size(47, 12);
            this.lapLabel.TabIndex = 9;
            this.lapLabel.Text = "搭接：";
            // 
            // lapTextBox
            // 
            this.lapTextBox.Font = new System.Drawing.Font("굴림", 12F);
            this.lapTextBox.Location = new System.Drawing.Point(59, 54);
            this.lapTextBox.Name = "lapTextBox";
            this.lapTextBox.Size = new System.Drawing.Size(135, 26);
            this.lapTextBox.TabIndex = 8;
            this.lapTextBox.Text = "500";
            this.lapTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // straightTypeLabel
            // 
            this.straightTypeLabel.AutoSize = true;
            this.straightTypeLabel.Location = new System.Drawing.Point(17, 29);
            this.straightTypeLabel.Name = "straightTypeLabel";
            this.straightTypeLabel.Size = new System.Drawing.Size(29, 12);
            this.straightTypeLabel.TabIndex = 0;
            this.straightTypeLabel.Text = "类型";
            // 
            // slantGroupBox
            // 
            this.slantGroupBox.Controls.Add(this.slantEndControl);
            this.slantGroupBox.Controls.Add(this.slantRightButton);
            this.slantGroupBox.Controls.Add(this.slantLeftButton);
            this.slantGroupBox.Controls.Add(this.slantCenterButton);
            this.slantGroupBox.Controls.Add(this.angleLabel);
            this.slantGroupBox.Controls.Add(this.angleTextBox);
            this.slantGroupBox.Controls.Add(this.slantTypeLabel);
            this.slantGroupBox.Font = new System.Drawing.Font("굴림", 9F);
            this.slantGroupBox.Location = new System.Drawing.Point(6, 6);
            this.slantGroupBox.Name = "slantGroupBox";
            this.slantGroupBox.Size = new System.Drawing.Size(225, 122);
            this.slantGroupBox.TabIndex = 3;
            this.slantGroupBox.TabStop = false;
            this.slantGroupBox.Text = "斜打垫";
            // 
            // slantEndControl
            // 
            this.slantEndControl.Items.AddRange(new object[] {
            "Plate_W",
            "Plate_D",
            "Plate_DD",
            "Plate_NDD",
            "Plate_45D",
            "Plate_45DD",
            "EOP_W",
            "EOP_D",
            "EOP_DD",
            "EOP_NDD",
            "EOP_45DD"});
            this.slantEndControl.Lenght = "";
            this.slantEndControl.Location = new System.Drawing.Point(59, 20);
            this.slantEndControl.Name = "slantEndControl";
            this.slantEndControl.SelectedIndex = 0;
            this.slantEndControl.Size = new System.Drawing.Size(145, 31);
            this.slantEndControl.TabIndex = 15;
            // 
            // slantRightButton
            // 
            this.slantRightButton.Location = new System.Drawing.Point(141, 86);
            this.slantRightButton.Name = "slantRightButton";
            this.slantRightButton.Size = new System.Drawing.Size(50, 28);
            this.slantRightButton.TabIndex = 11;
            this.slantRightButton.Text = "右";
            this.slantRightButton.UseVisualStyleBackColor = true;
            this.slantRightButton.Click += new System.EventHandler(this.button4_Click);
            // 
            // slantLeftButton
            // 
            this.slantLeftButton.Location = new System.Drawing.Point(73, 86);
            this.slantLeftButton.Name = "slantLeftButton";
            this.slantLeftButton.Size = new System.Drawing.Size(50, 28);
            this.slantLeftButton.TabIndex = 10;
            this.slantLeftButton.Text = "左";
            this.slantLeftButton.UseVisualStyleBackColor = true;
            this.slantLeftButton.Click += new System.EventHandler(this.button3_Click);
            // 
            // slantCenterButton
            // 
            this.slantCenterButton.Location = new System.Drawing.Point(6, 86);
            this.slantCenterButton.Name = "slantCenterButton";
            this.slantCenterButton.Size = new System.Drawing.Size(50, 28);
            this.slantCenterButton.TabIndex = 0;
            this.slantCenterButton.Text = "中";
            this.slantCenterButton.UseVisualStyleBackColor = true;
            this.slantCenterButton.Click += new System.EventHandler(this.button2_Click);
            // 
            // angleLabel
            // 
            this.angleLabel.AutoSize = true;
            this.angleLabel.BackColor = System.Drawing.Color.Transparent;
            this.angleLabel.Location = new System.Drawing.Point(3, 61);
            this.angleLabel.Name = "angleLabel";
            this.angleLabel.Size = new System.Drawing.Size(53, 12);
            this.angleLabel.TabIndex = 9;
            this.angleLabel.Text = "夹角(°)：";
            // 
            // angleTextBox
            // 
            this.angleTextBox.Font = new System.Drawing.Font("굴림", 12F);
            this.angleTextBox.Location = new System.Drawing.Point(59, 54);
            this.angleTextBox.Name = "angleTextBox";
            this.angleTextBox.Size = new System.Drawing.Size(140, 26);
            this.angleTextBox.TabIndex = 8;
            this.angleTextBox.Text = "0.707106781186547";
            this.angleTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.angleTextBox.Validated += new System.EventHandler(this.AngleTextBox_Validated);
            // 
            // slantTypeLabel
            // 
            this.slantTypeLabel.AutoSize = true;
            this.slantTypeLabel.Location = new System.Drawing.Point(17, 29);
            this.slantTypeLabel.Name = "slantTypeLabel";
            this.slantTypeLabel.Size = new System.Drawing.Size(29, 12);
            this.slantTypeLabel.TabIndex = 0;
            this.slantTypeLabel.Text = "类型";
            // 
            // parallelGroupBox
            // 
            this.parallelGroupBox.Controls.Add(this.finishEndControl);
            this.parallelGroupBox.Controls.Add(this.startEndControl);
            this.parallelGroupBox.Controls.Add(this.endLabel);
            this.parallelGroupBox.Controls.Add(this.startLabel);
            this.parallelGroupBox.Controls.Add(this.showDimensionCheckBox);
            this.parallelGroupBox.Controls.Add(this.generateBarButton);
            this.parallelGroupBox.Controls.Add(this.lengthLabel);
            this.parallelGroupBox.Controls.Add(this.lengthTextBox);
            this.parallelGroupBox.Controls.Add(this.jointLengthTextBox);
            this.parallelGroupBox.Controls.Add(this.jointTypeComboBox);
            this.parallelGroupBox.Controls.Add(this.jointLabel);
            this.parallelGroupBox.Font = new System.Drawing.Font("굴림", 9F);
            this.parallelGroupBox.Location = new System.Drawing.Point(6, 6);
            this.parallelGroupBox.Name = "parallelGroupBox";
            this.parallelGroupBox.Size = new System.Drawing.Size(228, 181);
            this.parallelGroupBox.TabIndex = 4;
            this.parallelGroupBox.TabStop = false;
            this.parallelGroupBox.Text = "平行段";
            // 
            // finishEndControl
            // 
            this.finishEndControl.Items.AddRange(new object[] {
            "IIa",
            "Plate_W",
            "Plate_D",
            "Plate_DD",
            "Plate_NDD",
            "Plate_45D",
            "Plate_45DD",
            "EOP_W",
            "EOP_D",
            "EOP_DD",
            "EOP_NDD",
            "EOP_45DD"});
            this.finishEndControl.Lenght = "";
            this.finishEndControl.Location = new System.Drawing.Point(59, 116);
            this.finishEndControl.Name = "finishEndControl";
            this.finishEndControl.SelectedIndex = -1;
            this.finishEndControl.Size = new System.Drawing.Size(145, 28);
            this.finishEndControl.TabIndex = 16;
            // 
            // startEndControl
            // 
            this.startEndControl.Items.AddRange(new object[] {
            "IIa",
            "Plate_W",
            "Plate_D",
            "Plate_DD",
            "Plate_NDD",
            "Plate_45D",
            "Plate_45DD",
            "EOP_W",
            "EOP_D",
            "EOP_DD",
            "EOP_NDD",
            "EOP_45DD"});
            this.startEndControl.Lenght = "";
            this.startEndControl.Location = new System.Drawing.Point(59, 86);
            this.startEndControl.Name = "startEndControl";
            this.startEndControl.SelectedIndex = -1;
            this.startEndControl.Size = new System.Drawing.Size(145, 28);
            this.startEndControl.TabIndex = 15;
            // 
            // endLabel
            // 
            this.endLabel.AutoSize = true;
            this.endLabel.Location = new System.Drawing.Point(6, 124);
            this.endLabel.Name = "endLabel";
            this.endLabel.Size = new System.Drawing.Size(41, 12);
            this.endLabel.TabIndex = 14;
            this.endLabel.Text = "终端：";
            // 
            // startLabel
            // 
            this.startLabel.AutoSize = true;
            this.startLabel.Location = new System.Drawing.Point(6, 97);
            this.startLabel.Name = "startLabel";
            this.startLabel.Size = new System.Drawing.Size(41, 12);
            this.startLabel.TabIndex = 11;
            this.startLabel.Text = "起端：";
            // 
            // showDimensionCheckBox
            // 
            this.showDimensionCheckBox.AutoSize = true;
            this.showDimensionCheckBox.Checked = true;
            this.showDimensionCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showDimensionCheckBox.Location = new System.Drawing.Point(125, 61);
            this.showDimensionCheckBox.Name = "showDimensionCheckBox";
            this.showDimensionCheckBox.Size = new System.Drawing.Size(84, 16);
            this.showDimensionCheckBox.TabIndex = 10;
            this.showDimensionCheckBox.Text = "显示标注：";
            this.showDimensionCheckBox.UseVisualStyleBackColor = true;
            // 
            // generateBarButton
            // 
            this.generateBarButton.Location = new System.Drawing.Point(59, 148);
            this.generateBarButton.Name = "generateBarButton";
            this.generateBarButton.Size = new System.Drawing.Size(135, 28);
            this.generateBarButton.TabIndex = 0;
            this.generateBarButton.Text = "生成钢筋";
            this.generateBarButton.UseVisualStyleBackColor = true;
            this.generateBarButton.Click += new System.EventHandler(this.button7_Click);
            // 
            // lengthLabel
            // 
            this.lengthLabel.AutoSize = true;
            this.lengthLabel.BackColor = System.Drawing.Color.Transparent;
            this.lengthLabel.Location = new System.Drawing.Point(6, 61);
            this.lengthLabel.Name = "lengthLabel";
            this.lengthLabel.Size = new System.Drawing.Size(41, 12);
            this.lengthLabel.TabIndex = 9;
            this.lengthLabel.Text = "长度：";
            // 
            // lengthTextBox
            // 
            this.lengthTextBox.Font = new System.Drawing.Font("굴림", 12F);
            this.lengthTextBox.Location = new System.Drawing.Point(59, 54);
            this.lengthTextBox.Name = "lengthTextBox";
            this.lengthTextBox.Size = new System.Drawing.Size(60, 26);
            this.lengthTextBox.TabIndex = 8;
            this.lengthTextBox.Text = "6000";
            this.lengthTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // jointLengthTextBox
            // 
            this.jointLengthTextBox.Font = new System.Drawing.Font("굴림", 12F);
            this.jointLengthTextBox.Location = new System.Drawing.Point(125, 22);
            this.jointLengthTextBox.Name = "jointLengthTextBox";
            this.jointLengthTextBox.Size = new System.Drawing.Size(69, 26);
            this.jointLengthTextBox.TabIndex = 7;
            this.jointLengthTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // jointTypeComboBox
            // 
            this.jointTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.jointTypeComboBox.Font = new System.Drawing.Font("굴림", 12F);
            this.jointTypeComboBox.Items.AddRange(new object[] {
            "搭接",
            "套筒",
            "对焊",
            "单面焊",
            "双面焊",
            "无"});
            this.jointTypeComboBox.Location = new System.Drawing.Point(59, 23);
            this.jointTypeComboBox.Name = "jointTypeComboBox";
            this.jointTypeComboBox.Size = new System.Drawing.Size(60, 24);
            this.jointTypeComboBox.TabIndex = 6;
            // 
            // jointLabel
            // 
            this.jointLabel.AutoSize = true;
            this.jointLabel.Location = new System.Drawing.Point(17, 29);
            this.jointLabel.Name = "jointLabel";
            this.jointLabel.Size = new System.Drawing.Size(29, 12);
            this.jointLabel.TabIndex = 0;
            this.jointLabel.Text = "接头";
            // 
            // mainTabControl
            // 
            this.mainTabControl.Controls.Add(this.straightTabPage);
            this.mainTabControl.Controls.Add(this.slantTabPage);
            this.mainTabControl.Controls.Add(this.offsetTabPage);
            this.mainTabControl.Controls.Add(this.raftTabPage);
            this.mainTabControl.Location = new System.Drawing.Point(3, 3);
            this.mainTabControl.Name = "mainTabControl";
            this.mainTabControl.SelectedIndex = 0;
            this.mainTabControl.Size = new System.Drawing.Size(245, 216);
            this.mainTabControl.TabIndex = 5;
            // 
            // straightTabPage
            // 
            this.straightTabPage.Controls.Add(this.straightGroupBox);
            this.straightTabPage.Location = new System.Drawing.Point(4, 22);
            this.straightTabPage.Name = "straightTabPage";
            this.straightTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.straightTabPage.Size = new System.Drawing.Size(237, 190);
            this.straightTabPage.TabIndex = 0;
            this.straightTabPage.Text = "直打垫";
            this.straightTabPage.UseVisualStyleBackColor = true;
            // 
            // slantTabPage
            // 
            this.slantTabPage.Controls.Add(this.markPointButton);
            this.slantTabPage.Controls.Add(this.slantGroupBox);
            this.slantTabPage.Location = new System.Drawing.Point(4, 22);
            this.slantTabPage.Name = "slantTabPage";
            this.slantTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.slantTabPage.Size = new System.Drawing.Size(237, 190);
            this.slantTabPage.TabIndex = 1;
            this.slantTabPage.Text = "斜打垫";
            this.slantTabPage.UseVisualStyleBackColor = true;
            // 
            // markPointButton
            // 
            this.markPointButton.Location = new System.Drawing.Point(11, 134);
            this.markPointButton.Name = "markPointButton";
            this.markPointButton.Size = new System.Drawing.Size(51, 25);
            this.markPointButton.TabIndex = 4;
            this.markPointButton.Text = "打点";
            this.markPointButton.UseVisualStyleBackColor = true;
            this.markPointButton.Click += new System.EventHandler(this.button5_Click);
            // 
            // offsetTabPage
            // 
            this.offsetTabPage.Controls.Add(this.parallelGroupBox);
            this.offsetTabPage.Location = new System.Drawing.Point(4, 22);
            this.offsetTabPage.Name = "offsetTabPage";
            this.offsetTabPage.Size = new System.Drawing.Size(237, 190);
            this.offsetTabPage.TabIndex = 2;
            this.offsetTabPage.Text = "偏移加筋";
            this.offsetTabPage.UseVisualStyleBackColor = true;
            // 
            // raftTabPage
            // 
            this.raftTabPage.Controls.Add(this.openingButton);
            this.raftTabPage.Controls.Add(this.openingGroupBox);
            this.raftTabPage.Controls.Add(this.eraseButton);
            this.raftTabPage.Controls.Add(this.puddleGroupBox);
            this.raftTabPage.Location = new System.Drawing.Point(4, 22);
            this.raftTabPage.Name = "raftTabPage";
            this.raftTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.raftTabPage.Size = new System.Drawing.Size(237, 190);
            this.raftTabPage.TabIndex = 3;
            this.raftTabPage.Text = "筏板钢筋";
            this.raftTabPage.UseVisualStyleBackColor = true;
            // 
            // openingButton
            // 
            this.openingButton.Location = new System.Drawing.Point(14, 136);
            this.openingButton.Name = "openingButton";
            this.openingButton.Size = new System.Drawing.Size(70, 23);
            this.openingButton.TabIndex = 1;
            this.openingButton.Text = "打洞筋";
            this.openingButton.UseVisualStyleBackColor = true;
            this.openingButton.Click += new System.EventHandler(this.button8_Click);
            // 
            // openingGroupBox
            // 
            this.openingGroupBox.Controls.Add(this.chamferTextBox);
            this.openingGroupBox.Controls.Add(this.chamferLabel);
            this.openingGroupBox.Controls.Add(this.coverTextBox);
            this.openingGroupBox.Controls.Add(this.coverLabel);
            this.openingGroupBox.Controls.Add(this.bDirectionTextBox);
            this.openingGroupBox.Controls.Add(this.openingLengthTextBox);
            this.openingGroupBox.Controls.Add(this.openingHeightTextBox);
            this.openingGroupBox.Controls.Add(this.generateOpeningBarButton);
            this.openingGroupBox.Controls.Add(this.bDirectionLabel);
            this.openingGroupBox.Controls.Add(this.openingLengthLabel);
            this.openingGroupBox.Controls.Add(this.openingHeightLabel);
            this.openingGroupBox.Location = new System.Drawing.Point(100, 6);
            this.openingGroupBox.Name = "openingGroupBox";
            this.openingGroupBox.Size = new System.Drawing.Size(131, 179);
            this.openingGroupBox.TabIndex = 5;
            this.openingGroupBox.TabStop = false;
            // 
            // chamferTextBox
            // 
            this.chamferTextBox.Location = new System.Drawing.Point(61, 119);
            this.chamferTextBox.Name = "chamferTextBox";
            this.chamferTextBox.Size = new System.Drawing.Size(64, 21);
            this.chamferTextBox.TabIndex = 9;
            this.chamferTextBox.Text = "120";
            this.chamferTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // chamferLabel
            // 
            this.chamferLabel.AutoSize = true;
            this.chamferLabel.Location = new System.Drawing.Point(14, 122);
            this.chamferLabel.Name = "chamferLabel";
            this.chamferLabel.Size = new System.Drawing.Size(41, 12);
            this.chamferLabel.TabIndex = 8;
            this.chamferLabel.Text = "倒角：";
            // 
            // coverTextBox
            // 
            this.coverTextBox.Location = new System.Drawing.Point(61, 92);
            this.coverTextBox.Name = "coverTextBox";
            this.coverTextBox.Size = new System.Drawing.Size(64, 21);
            this.coverTextBox.TabIndex = 7;
            this.coverTextBox.Text = "120";
            this.coverTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // coverLabel
            // 
            this.coverLabel.AutoSize = true;
            this.coverLabel.Location = new System.Drawing.Point(3, 95);
            this.coverLabel.Name = "coverLabel";
            this.coverLabel.Size = new System.Drawing.Size(53, 12);
            this.coverLabel.TabIndex = 6;
            this.coverLabel.Text = "保护层：";
            // 
            // bDirectionTextBox
            // 
            this.bDirectionTextBox.Location = new System.Drawing.Point(61, 65);
            this.bDirectionTextBox.Name = "bDirectionTextBox";
            this.bDirectionTextBox.Size = new System.Drawing.Size(64, 21);
            this.bDirectionTextBox.TabIndex = 5;
            this.bDirectionTextBox.Text = "2000";
            this.bDirectionTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // openingLengthTextBox
            // 
            this.openingLengthTextBox.Location = new System.Drawing.Point(61, 38);
            this.openingLengthTextBox.Name = "openingLengthTextBox";
            this.openingLengthTextBox.Size = new System.Drawing.Size(64, 21);
            this.openingLengthTextBox.TabIndex = 4;
            this.openingLengthTextBox.Text = "3";
            this.openingLengthTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // openingHeightTextBox
            // 
            this.openingHeightTextBox.Location = new System.Drawing.Point(61, 14);
            this.openingHeightTextBox.Name = "openingHeightTextBox";
            this.openingHeightTextBox.Size = new System.Drawing.Size(64, 21);
            this.openingHeightTextBox.TabIndex = 3;
            this.openingHeightTextBox.Text = "3";
            this.openingHeightTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // generateOpeningBarButton
            // 
            this.generateOpeningBarButton.Location = new System.Drawing.Point(10, 150);
            this.generateOpeningBarButton.Name = "generateOpeningBarButton";
            this.generateOpeningBarButton.Size = new System.Drawing.Size(115, 23);
            this.generateOpeningBarButton.TabIndex = 2;
            this.generateOpeningBarButton.Text = "生成打洞筋";
            this.generateOpeningBarButton.UseVisualStyleBackColor = true;
            this.generateOpeningBarButton.Click += new System.EventHandler(this.button9_Click);
            // 
            // bDirectionLabel
            // 
            this.bDirectionLabel.AutoSize = true;
            this.bDirectionLabel.Location = new System.Drawing.Point(26, 68);
            this.bDirectionLabel.Name = "bDirectionLabel";
            this.bDirectionLabel.Size = new System.Drawing.Size(29, 12);
            this.bDirectionLabel.TabIndex = 2;
            this.bDirectionLabel.Text = "B向";
            // 
            // openingLengthLabel
            // 
            this.openingLengthLabel.AutoSize = true;
            this.openingLengthLabel.Location = new System.Drawing.Point(8, 41);
            this.openingLengthLabel.Name = "openingLengthLabel";
            this.openingLengthLabel.Size = new System.Drawing.Size(47, 12);
            this.openingLengthLabel.TabIndex = 1;
            this.openingLengthLabel.Text = "L(mm)：";
            // 
            // openingHeightLabel
            // 
            this.openingHeightLabel.AutoSize = true;
            this.openingHeightLabel.Location = new System.Drawing.Point(8, 17);
            this.openingHeightLabel.Name = "openingHeightLabel";
            this.openingHeightLabel.Size = new System.Drawing.Size(47, 12);
            this.openingHeightLabel.TabIndex = 0;
            this.openingHeightLabel.Text = "H(mm)：";
            // 
            // eraseButton
            // 
            this.eraseButton.Location = new System.Drawing.Point(14, 162);
            this.eraseButton.Name = "eraseButton";
            this.eraseButton.Size = new System.Drawing.Size(70, 23);
            this.eraseButton.TabIndex = 3;
            this.eraseButton.Text = "擦除";
            this.eraseButton.UseVisualStyleBackColor = true;
            this.eraseButton.Click += new System.EventHandler(this.button10_Click);
            // 
            // puddleGroupBox
            // 
            this.puddleGroupBox.Controls.Add(this.dtTextBox);
            this.puddleGroupBox.Controls.Add(this.dcTextBox);
            this.puddleGroupBox.Controls.Add(this.ddTextBox);
            this.puddleGroupBox.Controls.Add(this.dtLabel);
            this.puddleGroupBox.Controls.Add(this.addBarButton);
            this.puddleGroupBox.Controls.Add(this.dcLabel);
            this.puddleGroupBox.Controls.Add(this.ddLabel);
            this.puddleGroupBox.Location = new System.Drawing.Point(6, 6);
            this.puddleGroupBox.Name = "puddleGroupBox";
            this.puddleGroupBox.Size = new System.Drawing.Size(88, 124);
            this.puddleGroupBox.TabIndex = 4;
            this.puddleGroupBox.TabStop = false;
            // 
            // dtTextBox
            // 
            this.dtTextBox.Location = new System.Drawing.Point(37, 65);
            this.dtTextBox.Name = "dtTextBox";
            this.dtTextBox.Size = new System.Drawing.Size(41, 21);
            this.dtTextBox.TabIndex = 5;
            this.dtTextBox.Text = "18";
            this.dtTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // dcTextBox
            // 
            this.dcTextBox.Location = new System.Drawing.Point(37, 38);
            this.dcTextBox.Name = "dcTextBox";
            this.dcTextBox.Size = new System.Drawing.Size(41, 21);
            this.dcTextBox.TabIndex = 4;
            this.dcTextBox.Text = "12";
            this.dcTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ddTextBox
            // 
            this.ddTextBox.Location = new System.Drawing.Point(37, 14);
            this.ddTextBox.Name = "ddTextBox";
            this.ddTextBox.Size = new System.Drawing.Size(41, 21);
            this.ddTextBox.TabIndex = 3;
            this.ddTextBox.Text = "25";
            this.ddTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ddTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.PositiveInteger_Validating);
            // 
            // dtLabel
            // 
            this.dtLabel.AutoSize = true;
            this.dtLabel.Location = new System.Drawing.Point(6, 68);
            this.dtLabel.Name = "dtLabel";
            this.dtLabel.Size = new System.Drawing.Size(29, 12);
            this.dtLabel.TabIndex = 2;
            this.dtLabel.Text = "DT：";
            // 
            // addBarButton
            // 
            this.addBarButton.Location = new System.Drawing.Point(8, 95);
            this.addBarButton.Name = "addBarButton";
            this.addBarButton.Size = new System.Drawing.Size(70, 23);
            this.addBarButton.TabIndex = 0;
            this.addBarButton.Text = "加筋";
            this.addBarButton.UseVisualStyleBackColor = true;
            this.addBarButton.Click += new System.EventHandler(this.button6_Click);
            // 
            // dcLabel
            // 
            this.dcLabel.AutoSize = true;
            this.dcLabel.Location = new System.Drawing.Point(6, 41);
            this.dcLabel.Name = "dcLabel";
            this.dcLabel.Size = new System.Drawing.Size(29, 12);
            this.dcLabel.TabIndex = 1;
            this.dcLabel.Text = "DC：";
            // 
            // ddLabel
            // 
            this.ddLabel.AutoSize = true;
            this.ddLabel.Location = new System.Drawing.Point(6, 17);
            this.ddLabel.Name = "ddLabel";
            this.ddLabel.Size = new System.Drawing.Size(29, 12);
            this.ddLabel.TabIndex = 0;
            this.ddLabel.Text = "DD：";
            // 
            // FaBanControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.mainTabControl);
            this.Name = "FaBanControl";
            this.Size = new System.Drawing.Size(251, 222);
            this.Load += new System.EventHandler(this.OnControlLoad);
            this.straightGroupBox.ResumeLayout(false);
            this.straightGroupBox.PerformLayout();
            this.slantGroupBox.ResumeLayout(false);
            this.slantGroupBox.PerformLayout();
            this.parallelGroupBox.ResumeLayout(false);
            this.parallelGroupBox.PerformLayout();
            this.mainTabControl.ResumeLayout(false);
            this.straightTabPage.ResumeLayout(false);
            this.slantTabPage.ResumeLayout(false);
            this.offsetTabPage.ResumeLayout(false);
            this.raftTabPage.ResumeLayout(false);
            this.openingGroupBox.ResumeLayout(false);
            this.openingGroupBox.PerformLayout();
            this.puddleGroupBox.ResumeLayout(false);
            this.puddleGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox straightGroupBox;
        private System.Windows.Forms.Label autoSplitLabel;
        private System.Windows.Forms.Button singlePadButton;
        private System.Windows.Forms.TextBox autoSplitTextBox;
        private System.Windows.Forms.Label lapLabel;
        private System.Windows.Forms.TextBox lapTextBox;
        private System.Windows.Forms.Label straightTypeLabel;
        private System.Windows.Forms.GroupBox slantGroupBox;
        private System.Windows.Forms.Button slantRightButton;
        private System.Windows.Forms.Button slantLeftButton;
        private System.Windows.Forms.Button slantCenterButton;
        private System.Windows.Forms.Label angleLabel;
        private System.Windows.Forms.TextBox angleTextBox;
        private System.Windows.Forms.Label slantTypeLabel;
        private System.Windows.Forms.GroupBox parallelGroupBox;
        private System.Windows.Forms.Button generateBarButton;
        private System.Windows.Forms.Label lengthLabel;
        private System.Windows.Forms.TextBox lengthTextBox;
        private System.Windows.Forms.TextBox jointLengthTextBox;
        internal System.Windows.Forms.ComboBox jointTypeComboBox;
        private System.Windows.Forms.Label jointLabel;
        private System.Windows.Forms.TabControl mainTabControl;
        private System.Windows.Forms.TabPage straightTabPage;
        private System.Windows.Forms.TabPage slantTabPage;
        private System.Windows.Forms.TabPage offsetTabPage;
        private System.Windows.Forms.Label countLabel;
        private System.Windows.Forms.TextBox countTextBox;
        private System.Windows.Forms.Button markPointButton;
        private System.Windows.Forms.TabPage raftTabPage;
        private System.Windows.Forms.Button eraseButton;
        private System.Windows.Forms.Button generateOpeningBarButton;
        private System.Windows.Forms.Button openingButton;
        private System.Windows.Forms.GroupBox openingGroupBox;
        private System.Windows.Forms.TextBox chamferTextBox;
        private System.Windows.Forms.Label chamferLabel;
        private System.Windows.Forms.TextBox coverTextBox;
        private System.Windows.Forms.Label coverLabel;
        private System.Windows.Forms.TextBox bDirectionTextBox;
        private System.Windows.Forms.TextBox openingLengthTextBox;
        private System.Windows.Forms.TextBox openingHeightTextBox;
        private System.Windows.Forms.Label bDirectionLabel;
        private System.Windows.Forms.Label openingLengthLabel;
        private System.Windows.Forms.Label openingHeightLabel;
        private System.Windows.Forms.GroupBox puddleGroupBox;
        private System.Windows.Forms.TextBox dtTextBox;
        private System.Windows.Forms.TextBox dcTextBox;
        private System.Windows.Forms.TextBox ddTextBox;
        private System.Windows.Forms.Label dtLabel;
        private System.Windows.Forms.Button addBarButton;
        private System.Windows.Forms.Label dcLabel;
        private System.Windows.Forms.Label ddLabel;
        private System.Windows.Forms.CheckBox showDimensionCheckBox;
        private System.Windows.Forms.Label endLabel;
        private System.Windows.Forms.Label startLabel;
        private EndControl startEndControl;
        private EndControl finishEndControl;
        private EndControl straightEndControl;
        private EndControl slantEndControl;
    }
}
