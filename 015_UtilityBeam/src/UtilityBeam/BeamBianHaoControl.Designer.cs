using System;
using System.Windows.Forms;

namespace UtilityBeam
{
    partial class BeamBianHaoControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            beamNumberGroupBox = new GroupBox();
            numberBeamsButton = new Button();
            beamPrefixComboBox = new ComboBox();
            beamPrefixLabel = new Label();
            beamOrderComboBox = new ComboBox();
            beamPositionHeightTextBox = new TextBox();
            beamOrderLabel = new Label();
            beamStartNumberTextBox = new TextBox();
            beamPositionHeightLabel = new Label();
            beamStartNumberLabel = new Label();
            columnNumberGroupBox = new GroupBox();
            columnAngleComboBox = new ComboBox();
            columnHeightTextBox = new TextBox();
            numberColumnsButton = new Button();
            columnAngleLabel = new Label();
            columnCountTextBox = new TextBox();
            columnSuffixTextBox = new TextBox();
            columnHeightLabel = new Label();
            columnEndNumberTextBox = new TextBox();
            columnStartNumberTextBox = new TextBox();
            columnCountLabel = new Label();
            columnEndNumberLabel = new Label();
            columnPrefixTextBox = new TextBox();
            columnStartNumberLabel = new Label();
            columnSuffixLabel = new Label();
            columnPrefixLabel = new Label();
            beamNumberGroupBox.SuspendLayout();
            columnNumberGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // beamNumberGroupBox
            // 
            beamNumberGroupBox.Controls.Add(numberBeamsButton);
            beamNumberGroupBox.Controls.Add(beamPrefixComboBox);
            beamNumberGroupBox.Controls.Add(beamPrefixLabel);
            beamNumberGroupBox.Controls.Add(beamOrderComboBox);
            beamNumberGroupBox.Controls.Add(beamPositionHeightTextBox);
            beamNumberGroupBox.Controls.Add(beamOrderLabel);
            beamNumberGroupBox.Controls.Add(beamStartNumberTextBox);
            beamNumberGroupBox.Controls.Add(beamPositionHeightLabel);
            beamNumberGroupBox.Controls.Add(beamStartNumberLabel);
            beamNumberGroupBox.Location = new System.Drawing.Point(17, 14);
            beamNumberGroupBox.Name = StringResources.StringTable.GetString2(8780);
            beamNumberGroupBox.Size = new System.Drawing.Size(326, 131);
            beamNumberGroupBox.TabIndex = 0;
            beamNumberGroupBox.TabStop = false;
            beamNumberGroupBox.Text = StringResources.StringTable.GetString2(8802);
            // 
            // numberBeamsButton
            // 
            numberBeamsButton.Image = UtilityBeam.Properties.Resources.编号;
            numberBeamsButton.Location = new System.Drawing.Point(257, 10);
            numberBeamsButton.Name = StringResources.StringTable.GetString2(8810);
            numberBeamsButton.Size = new System.Drawing.Size(64, 58);
            numberBeamsButton.TabIndex = 4;
            numberBeamsButton.Text = StringResources.StringTable.GetString2(8824);
            numberBeamsButton.UseVisualStyleBackColor = true;
            numberBeamsButton.Click += new EventHandler(OnNumberBeamsClick);
            // 
            // beamPrefixComboBox
            // 
            beamPrefixComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            beamPrefixComboBox.FormattingEnabled = true;
            beamPrefixComboBox.Items.AddRange(new object[] {
                StringResources.StringTable.GetString2(8836),
                StringResources.StringTable.GetString2(8846),
                StringResources.StringTable.GetString2(8854),
                StringResources.StringTable.GetString2(8862),
                StringResources.StringTable.GetString2(8872),
                StringResources.StringTable.GetString2(8880)});
            beamPrefixComboBox.Location = new System.Drawing.Point(69, 15);
            beamPrefixComboBox.Name = StringResources.StringTable.GetString2(8888);
            beamPrefixComboBox.Size = new System.Drawing.Size(66, 20);
            beamPrefixComboBox.TabIndex = 1;
            // 
            // beamPrefixLabel
            // 
            beamPrefixLabel.AutoSize = true;
            beamPrefixLabel.Location = new System.Drawing.Point(8, 18);
            beamPrefixLabel.Name = StringResources.StringTable.GetString2(8916);
            beamPrefixLabel.Size = new System.Drawing.Size(59, 12);
            beamPrefixLabel.TabIndex = 0;
            beamPrefixLabel.Text = StringResources.StringTable.GetString2(8932);
            // 
            // beamOrderComboBox
            // 
            beamOrderComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            beamOrderComboBox.FormattingEnabled = true;
            beamOrderComboBox.Items.AddRange(new object[] {
                StringResources.StringTable.GetString2(8946),
                StringResources.StringTable.GetString2(8954),
                StringResources.StringTable.GetString2(8962)});
            beamOrderComboBox.Location = new System.Drawing.Point(69, 41);
            beamOrderComboBox.Name = StringResources.StringTable.GetString2(8970);
            beamOrderComboBox.Size = new System.Drawing.Size(66, 20);
            beamOrderComboBox.TabIndex = 1;
            // 
            // beamPositionHeightTextBox
            // 
            beamPositionHeightTextBox.Location = new System.Drawing.Point(188, 41);
            beamPositionHeightTextBox.Name = StringResources.StringTable.GetString2(8996);
            beamPositionHeightTextBox.Size = new System.Drawing.Size(62, 21);
            beamPositionHeightTextBox.TabIndex = 3;
            beamPositionHeightTextBox.Text = StringResources.StringTable.GetString2(9012);
            beamPositionHeightTextBox.TextAlign = HorizontalAlignment.Center;
            // 
            // beamOrderLabel
            // 
            beamOrderLabel.AutoSize = true;
            beamOrderLabel.Location = new System.Drawing.Point(8, 44);
            beamOrderLabel.Name = StringResources.StringTable.GetString2(9022);
            beamOrderLabel.Size = new System.Drawing.Size(59, 12);
            beamOrderLabel.TabIndex = 0;
            beamOrderLabel.Text = StringResources.StringTable.GetString2(9038);
            // 
            // beamStartNumberTextBox
            // 
            beamStartNumberTextBox.Location = new System.Drawing.Point(188, 14);
            beamStartNumberTextBox.Name = StringResources.StringTable.GetString2(9052);
            beamStartNumberTextBox.Size = new System.Drawing.Size(62, 21);
            beamStartNumberTextBox.TabIndex = 2;
            beamStartNumberTextBox.Text = StringResources.StringTable.GetString2(9068);
            beamStartNumberTextBox.TextAlign = HorizontalAlignment.Center;
            // 
            // beamPositionHeightLabel
            // 
            beamPositionHeightLabel.AutoSize = true;
            beamPositionHeightLabel.Location = new System.Drawing.Point(142, 45);
            beamPositionHeightLabel.Name = StringResources.StringTable.GetString2(9074);
            beamPositionHeightLabel.Size = new System.Drawing.Size(47, 12);
            beamPositionHeightLabel.TabIndex = 0;
            beamPositionHeightLabel.Text = StringResources.StringTable.GetString2(9090);
            // 
            // beamStartNumberLabel
            // 
            beamStartNumberLabel.AutoSize = true;
            beamStartNumberLabel.Location = new System.Drawing.Point(142, 19);
            beamStartNumberLabel.Name = StringResources.StringTable.GetString2(9102);
            beamStartNumberLabel.Size = new System.Drawing.Size(47, 12);
            beamStartNumberLabel.TabIndex = 0;
            beamStartNumberLabel.Text = StringResources.StringTable.GetString2(9118);
            // 
            // columnNumberGroupBox
            // 
            columnNumberGroupBox.Controls.Add(columnAngleComboBox);
            columnNumberGroupBox.Controls.Add(columnHeightTextBox);
            columnNumberGroupBox.Controls.Add(numberColumnsButton);
            columnNumberGroupBox.Controls.Add(columnAngleLabel);
            columnNumberGroupBox.Controls.Add(columnCountTextBox);
            columnNumberGroupBox.Controls.Add(columnSuffixTextBox);
            columnNumberGroupBox.Controls.Add(columnHeightLabel);
            columnNumberGroupBox.Controls.Add(columnEndNumberTextBox);
            columnNumberGroupBox.Controls.Add(columnStartNumberTextBox);
            columnNumberGroupBox.Controls.Add(columnCountLabel);
            columnNumberGroupBox.Controls.Add(columnEndNumberLabel);
            columnNumberGroupBox.Controls.Add(columnPrefixTextBox);
            columnNumberGroupBox.Controls.Add(columnStartNumberLabel);
            columnNumberGroupBox.Controls.Add(columnSuffixLabel);
            columnNumberGroupBox.Controls.Add(columnPrefixLabel);
            columnNumberGroupBox.Location = new System.Drawing.Point(365, 14);
            columnNumberGroupBox.Name = StringResources.StringTable.GetString2(9130);
            columnNumberGroupBox.Size = new System.Drawing.Size(468, 131);
            columnNumberGroupBox.TabIndex = 0;
            columnNumberGroupBox.TabStop = false;
            columnNumberGroupBox.Text = StringResources.StringTable.GetString2(9152);
            // 
            // columnAngleComboBox
            // 
            columnAngleComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            columnAngleComboBox.FormattingEnabled = true;
            columnAngleComboBox.Items.AddRange(new object[] {
                StringResources.StringTable.GetString2(9164),
                StringResources.StringTable.GetString2(9170),
                StringResources.StringTable.GetString2(9178),
                StringResources.StringTable.GetString2(9186),
                StringResources.StringTable.GetString2(9194)});
            columnAngleComboBox.Location = new System.Drawing.Point(67, 16);
            columnAngleComboBox.Name = StringResources.StringTable.GetString2(9202);
            columnAngleComboBox.Size = new System.Drawing.Size(66, 20);
            columnAngleComboBox.TabIndex = 5;
            // 
            // columnHeightTextBox
            // 
            columnHeightTextBox.Location = new System.Drawing.Point(67, 41);
            columnHeightTextBox.Name = StringResources.StringTable.GetString2(9222);
            columnHeightTextBox.Size = new System.Drawing.Size(66, 21);
            columnHeightTextBox.TabIndex = 6;
            columnHeightTextBox.TextAlign = HorizontalAlignment.Center;
            // 
            // numberColumnsButton
            // 
            numberColumnsButton.Image = UtilityBeam.Properties.Resources.编号;
            numberColumnsButton.Location = new System.Drawing.Point(355, 38);
            numberColumnsButton.Name = StringResources.StringTable.GetString2(9240);
            numberColumnsButton.Size = new System.Drawing.Size(86, 27);
            numberColumnsButton.TabIndex = 4;
            numberColumnsButton.Text = StringResources.StringTable.GetString2(9258);
            numberColumnsButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            numberColumnsButton.UseVisualStyleBackColor = true;
            numberColumnsButton.Click += new EventHandler(OnNumberColumnsClick);
            // 
            // columnAngleLabel
            // 
            columnAngleLabel.AutoSize = true;
            columnAngleLabel.Location = new System.Drawing.Point(8, 18);
            columnAngleLabel.Name = StringResources.StringTable.GetString2(9270);
            columnAngleLabel.Size = new System.Drawing.Size(59, 12);
            columnAngleLabel.TabIndex = 0;
            columnAngleLabel.Text = StringResources.StringTable.GetString2(9286);
            // 
            // columnCountTextBox
            // 
            columnCountTextBox.Location = new System.Drawing.Point(306, 43);
            columnCountTextBox.Name = StringResources.StringTable.GetString2(9300);
            columnCountTextBox.Size = new System.Drawing.Size(43, 21);
            columnCountTextBox.TabIndex = 3;
            columnCountTextBox.TextAlign = HorizontalAlignment.Center;
            // 
            // columnSuffixTextBox
            // 
            columnSuffixTextBox.Location = new System.Drawing.Point(201, 41);
            columnSuffixTextBox.Name = StringResources.StringTable.GetString2(9314);
            columnSuffixTextBox.Size = new System.Drawing.Size(43, 21);
            columnSuffixTextBox.TabIndex = 3;
            columnSuffixTextBox.TextAlign = HorizontalAlignment.Center;
            // 
            // columnHeightLabel
            // 
            columnHeightLabel.AutoSize = true;
            columnHeightLabel.Location = new System.Drawing.Point(8, 44);
            columnHeightLabel.Name = StringResources.StringTable.GetString2(9328);
            columnHeightLabel.Size = new System.Drawing.Size(59, 12);
            columnHeightLabel.TabIndex = 0;
            columnHeightLabel.Text = StringResources.StringTable.GetString2(9344);
            // 
            // columnEndNumberTextBox
            // 
            columnEndNumberTextBox.Enabled = false;
            columnEndNumberTextBox.Location = new System.Drawing.Point(412, 15);
            columnEndNumberTextBox.Name = StringResources.StringTable.GetString2(9358);
            columnEndNumberTextBox.Size = new System.Drawing.Size(29, 21);
            columnEndNumberTextBox.TabIndex = 2;
            columnEndNumberTextBox.TextAlign = HorizontalAlignment.Center;
            // 
            // columnStartNumberTextBox
            // 
            columnStartNumberTextBox.Location = new System.Drawing.Point(306, 16);
            columnStartNumberTextBox.Name = StringResources.StringTable.GetString2(9372);
            columnStartNumberTextBox.Size = new System.Drawing.Size(43, 21);
            columnStartNumberTextBox.TabIndex = 2;
            columnStartNumberTextBox.TextAlign = HorizontalAlignment.Center;
            // 
            // columnCountLabel
            // 
            columnCountLabel.AutoSize = true;
            columnCountLabel.Location = new System.Drawing.Point(247, 47);
            columnCountLabel.Name = StringResources.StringTable.GetString2(9390);
            columnCountLabel.Size = new System.Drawing.Size(59, 12);
            columnCountLabel.TabIndex = 0;
            columnCountLabel.Text = StringResources.StringTable.GetString2(9408);
            // 
            // columnEndNumberLabel
            // 
            columnEndNumberLabel.AutoSize = true;
            columnEndNumberLabel.Location = new System.Drawing.Point(355, 19);
            columnEndNumberLabel.Name = StringResources.StringTable.GetString2(9424);
            columnEndNumberLabel.Size = new System.Drawing.Size(59, 12);
            columnEndNumberLabel.TabIndex = 0;
            columnEndNumberLabel.Text = StringResources.StringTable.GetString2(9442);
            // 
            // columnPrefixTextBox
            // 
            columnPrefixTextBox.Location = new System.Drawing.Point(201, 14);
            columnPrefixTextBox.Name = StringResources.StringTable.GetString2(9456);
            columnPrefixTextBox.Size = new System.Drawing.Size(43, 21);
            columnPrefixTextBox.TabIndex = 2;
            columnPrefixTextBox.TextAlign = HorizontalAlignment.Center;
            // 
            // columnStartNumberLabel
            // 
            columnStartNumberLabel.AutoSize = true;
            columnStartNumberLabel.Location = new System.Drawing.Point(247, 21);
            columnStartNumberLabel.Name = StringResources.StringTable.GetString2(9470);
            columnStartNumberLabel.Size = new System.Drawing.Size(59, 12);
            columnStartNumberLabel.TabIndex = 0;
            columnStartNumberLabel.Text = StringResources.StringTable.GetString2(9486);
            // 
            // columnSuffixLabel
            // 
            columnSuffixLabel.AutoSize = true;
            columnSuffixLabel.Location = new System.Drawing.Point(142, 45);
            columnSuffixLabel.Name = StringResources.StringTable.GetString2(9500);
            columnSuffixLabel.Size = new System.Drawing.Size(59, 12);
            columnSuffixLabel.TabIndex = 0;
            columnSuffixLabel.Text = StringResources.StringTable.GetString2(9516);
            // 
            // columnPrefixLabel
            // 
            columnPrefixLabel.AutoSize = true;
            columnPrefixLabel.Location = new System.Drawing.Point(142, 19);
            columnPrefixLabel.Name = StringResources.StringTable.GetString2(9530);
            columnPrefixLabel.Size = new System.Drawing.Size(59, 12);
            columnPrefixLabel.TabIndex = 0;
            columnPrefixLabel.Text = StringResources.StringTable.GetString2(9546);
            // 
            // BeamBianHaoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(columnNumberGroupBox);
            this.Controls.Add(beamNumberGroupBox);
            this.Name = StringResources.StringTable.GetString2(9560);
            this.Size = new System.Drawing.Size(1315, 176);
            beamNumberGroupBox.ResumeLayout(false);
            beamNumberGroupBox.PerformLayout();
            columnNumberGroupBox.ResumeLayout(false);
            columnNumberGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        private GroupBox beamNumberGroupBox;
        private Label beamPrefixLabel;
        private ComboBox beamOrderComboBox;
        private Label beamOrderLabel;
        private ComboBox beamPrefixComboBox;
        private Label beamPositionHeightLabel;
        private Label beamStartNumberLabel;
        private TextBox beamPositionHeightTextBox;
        private TextBox beamStartNumberTextBox;
        private Button numberBeamsButton;
        private GroupBox columnNumberGroupBox;
        private Button numberColumnsButton;
        private Label columnAngleLabel;
        private TextBox columnSuffixTextBox;
        private Label columnHeightLabel;
        private TextBox columnPrefixTextBox;
        private Label columnSuffixLabel;
        private Label columnPrefixLabel;
        private ComboBox columnAngleComboBox;
        private TextBox columnHeightTextBox;
        private TextBox columnCountTextBox;
        private TextBox columnEndNumberTextBox;
        private TextBox columnStartNumberTextBox;
        private Label columnCountLabel;
        private Label columnEndNumberLabel;
        private Label columnStartNumberLabel;
    }
}
