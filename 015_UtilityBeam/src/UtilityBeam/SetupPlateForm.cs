/*
 * A settings dialog that copies the shared RooBuJinData values into its controls on Load and lets
 * the user edit them. It writes them back only when the confirm button is pressed; Button3 is
 * wired to Button2_Click. Both combo boxes drive a read-only masked box, whose text is looked up
 * through DataGridHelper.GetLab whenever either selection changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Etable;

namespace UtilityBeam
{
    public class SetupPlateForm : Form
    {
        private IContainer components;
        public ComboBox ComboBox_tong;
        /// <summary>
        /// The handler passes this box's 1-based selected index to GetLab as the method argument,
        /// not its text.
        /// </summary>
        public ComboBox ComboBox_kz;
        public Label Label56;
        public Label Label58;
        private Button Button3;
        /// <summary>
        /// Disabled, so it only shows the GetLab result and is never read back into RooBuJinData.
        /// </summary>
        public MaskedTextBox textBox_lae_lb;
        private TextBox textBox4;
        private TextBox textBox3;
        private Label Label85;
        private Label Label87;
        private Label Label80;
        private TextBox textBox97;
        private TextBox textBox96;
        private TextBox textBox95;
        private Label Label88;
        private Label Label81;
        private TextBox textBox94;
        private Label Label82;
        private TextBox textBox93;
        private Label Label79;
        private Button Button1;
        private Label Label86;
        private TextBox textBox2;
        private Label Label84;
        private TextBox textBox1;

        public SetupPlateForm()
        {
            this.components = null;
            this.InitializeComponent();
        }

        private void Button2_Click(object sender, EventArgs e)
        {
            // String settings are copied back as they are, so a box left empty stores an empty
            // string.
            RooBuJinData.SetKzSetting(this.ComboBox_kz.Text);
            RooBuJinData.SetTqkSetting(this.ComboBox_tong.Text);
            RooBuJinData.SlabStartOffset = this.textBox96.Text;
            RooBuJinData.BottomReinforcement = this.textBox97.Text;
            RooBuJinData.FabricationNote = this.textBox94.Text;
            RooBuJinData.BanZhongWG = this.textBox4.Text;
            RooBuJinData.HookNote = this.textBox95.Text;
            RooBuJinData.ReverseHookNote = this.textBox3.Text;
            // Each numeric setting is stored only when its box parses as an int; otherwise the
            // value already in RooBuJinData is kept.
            int supportCount1 = 0;
            if (int.TryParse(this.textBox93.Text, out supportCount1))
                RooBuJinData.DuanBuBHC = supportCount1;
            int supportCount2 = 300;
            if (int.TryParse(this.textBox2.Text, out supportCount2))
                RooBuJinData.SetMinSegmentLength(supportCount2);
            int supportCount3 = 25;
            if (int.TryParse(this.textBox1.Text, out supportCount3))
                RooBuJinData.SetSectionGap(supportCount3);
            // On a form shown with ShowDialog, setting DialogResult closes it and reports OK to
            // the caller.
            this.DialogResult = DialogResult.OK;
        }

        private void SetupPlateForm_Load(object sender, EventArgs e)
        {
            this.ComboBox_kz.Text = RooBuJinData.GetKzSetting();
            this.ComboBox_tong.Text = RooBuJinData.GetTqkSetting();
            // The handlers are attached only after the combo texts are restored, so restoring them
            // does not trigger a lookup. The handler is instead called once by hand at the end of
            // Load to fill the masked box.
            this.ComboBox_kz.SelectedIndexChanged += new EventHandler(this.ComboBox_tong_SelectedIndexChanged);
            this.ComboBox_tong.SelectedIndexChanged += new EventHandler(this.ComboBox_tong_SelectedIndexChanged);
            this.textBox96.Text = RooBuJinData.SlabStartOffset;
            this.textBox97.Text = RooBuJinData.BottomReinforcement;
            this.textBox94.Text = RooBuJinData.FabricationNote;
            this.textBox4.Text = RooBuJinData.BanZhongWG;
            this.textBox95.Text = RooBuJinData.HookNote;
            this.textBox3.Text = RooBuJinData.ReverseHookNote;
            this.textBox93.Text = RooBuJinData.DuanBuBHC.ToString();
            this.textBox2.Text = RooBuJinData.GetMinSegmentLength().ToString();
            this.textBox1.Text = RooBuJinData.GetSectionGap().ToString();
            this.ComboBox_tong_SelectedIndexChanged(sender, e);
        }

        private void ComboBox_tong_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With either list unselected, the lookup is skipped and the masked box keeps its
            // previous text.
            if (this.ComboBox_kz.SelectedIndex == -1 || this.ComboBox_tong.SelectedIndex == -1)
                return;
            // Example: the second ComboBox_kz item with "M20" selected gives GetLab("2", "M20").
            string method = (this.ComboBox_kz.SelectedIndex + 1).ToString();
            string text = this.ComboBox_tong.SelectedItem.ToString();
            this.textBox_lae_lb.Text = DataGridHelper.GetLab(method, text);
        }

        private void Button1_Click(object sender, EventArgs e)
        {
            // Closes without touching RooBuJinData, so any edits are discarded.
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Text values set here are only initial contents; Load overwrites them from
        /// RooBuJinData before the form appears.
        /// </summary>
        private void InitializeComponent()
        {
            this.ComboBox_tong = new ComboBox();
            this.ComboBox_kz = new ComboBox();
            this.Label56 = new Label();
            this.Label58 = new Label();
            this.Button3 = new Button();
            this.textBox_lae_lb = new MaskedTextBox();
            this.textBox4 = new TextBox();
            this.textBox3 = new TextBox();
            this.Label85 = new Label();
            this.Label87 = new Label();
            this.Label80 = new Label();
            this.textBox97 = new TextBox();
            this.textBox96 = new TextBox();
            this.textBox95 = new TextBox();
            this.Label88 = new Label();
            this.Label81 = new Label();
            this.textBox94 = new TextBox();
            this.Label82 = new Label();
            this.textBox93 = new TextBox();
            this.Label79 = new Label();
            this.Button1 = new Button();
            this.Label86 = new Label();
            this.textBox2 = new TextBox();
            this.Label84 = new Label();
            this.textBox1 = new TextBox();
            this.SuspendLayout();
            this.ComboBox_tong.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ComboBox_tong.Font = new Font("Microsoft Sans Serif", 9f);
            this.ComboBox_tong.FormattingEnabled = true;
            this.ComboBox_tong.Items.AddRange(new object[9]
            {
        "M16",
        "M20",
        "M22",
        "M24",
        "M27",
        "1#",
        "7#",
        "8#",
        "M30"
            });
            this.ComboBox_tong.Location = new Point(97, 60);
            this.ComboBox_tong.Name = "ComboBox_tong";
            this.ComboBox_tong.Size = new Size(45, 20);
            this.ComboBox_tong.TabIndex = 4;
            this.ComboBox_kz.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ComboBox_kz.Font = new Font("Microsoft Sans Serif", 9f);
            this.ComboBox_kz.FormattingEnabled = true;
            this.ComboBox_kz.Items.AddRange(new object[4]
            {
        "梅花式",
        "平面式",
        "横梯式",
        "外贴式"
            });
            this.ComboBox_kz.Location = new Point(97, 36);
            this.ComboBox_kz.Name = "ComboBox_kz";
            this.ComboBox_kz.Size = new Size(45, 20);
            this.ComboBox_kz.TabIndex = 3;
            this.Label56.AutoSize = true;
            this.Label56.Font = new Font("Microsoft Sans Serif", 9f);
            this.Label56.Location = new Point(50, 64);
            this.Label56.Name = "Label56";
            this.Label56.Size = new Size(41, 12);
            this.Label56.TabIndex = 7;
            this.Label56.Text = "螺栓：";
            this.Label58.AutoSize = true;
            this.Label58.Font = new Font("Microsoft Sans Serif", 9f);
            this.Label58.Location = new Point(38, 40);
            this.Label58.Name = "Label58";
            this.Label58.Size = new Size(53, 12);
            this.Label58.TabIndex = 6;
            this.Label58.Text = "拼接形式：";
            this.Button3.BackColor = SystemColors.ButtonFace;
            this.Button3.Font = new Font("Microsoft Sans Serif", 10f);
            this.Button3.ForeColor = SystemColors.ActiveCaptionText;
            this.Button3.Location = new Point(63, 156);
            this.Button3.Name = "Button3";
            this.Button3.Size = new Size(75, 25);
            this.Button3.TabIndex = 9;
            this.Button3.Text = "确认(&E)";
            this.Button3.UseVisualStyleBackColor = false;
            this.Button3.Click += new EventHandler(this.Button2_Click);
            this.textBox_lae_lb.Enabled = false;
            this.textBox_lae_lb.Font = new Font("Microsoft Sans Serif", 9f);
            this.textBox_lae_lb.Location = new Point(22, 11);
            this.textBox_lae_lb.Mask = "上拉螺柱 (099) 杯口深度 000mm";
            this.textBox_lae_lb.Name = "textBox_lae_lb";
            this.textBox_lae_lb.PromptChar = ' ';
            this.textBox_lae_lb.Size = new Size(120, 21);
            this.textBox_lae_lb.TabIndex = 72;
            this.textBox_lae_lb.TextAlign = HorizontalAlignment.Center;
            this.textBox4.Location = new Point(217, 84);
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new Size(64, 21);
            this.textBox4.TabIndex = 77;
            this.textBox4.Text = "1.0";
            this.textBox4.TextAlign = HorizontalAlignment.Center;
            this.textBox3.Location = new Point(217, 36);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new Size(64, 21);
            this.textBox3.TabIndex = 79;
            this.textBox3.Text = "10";
            this.textBox3.TextAlign = HorizontalAlignment.Center;
            this.Label85.AutoSize = true;
            this.Label85.Location = new Point(161, 64);
            this.Label85.Name = "Label85";
            this.Label85.Size = new Size(53, 12);
            this.Label85.TabIndex = 85;
            this.Label85.Text = "底腳螺栓：";
            this.Label87.AutoSize = true;
            this.Label87.Location = new Point(50, 112);
            this.Label87.Name = "Label87";
            this.Label87.Size = new Size(41, 12);
            this.Label87.TabIndex = 73;
            this.Label87.Text = "LAE：";
            this.Label80.AutoSize = true;
            this.Label80.Location = new Point(161, 88);
            this.Label80.Name = "Label80";
            this.Label80.Size = new Size(53, 12);
            this.Label80.TabIndex = 86;
            this.Label80.Text = "下加勁板：";
            this.textBox97.Location = new Point(217, 108);
            this.textBox97.Name = "textBox97";
            this.textBox97.Size = new Size(64, 21);
            this.textBox97.TabIndex = 75;
            this.textBox97.Text = "向内20";
            this.textBox97.TextAlign = HorizontalAlignment.Center;
            this.textBox96.Location = new Point(97, 108);
            this.textBox96.Name = "textBox96";
            this.textBox96.Size = new Size(45, 21);
            this.textBox96.TabIndex = 74;
            this.textBox96.Text = "38";
            this.textBox96.TextAlign = HorizontalAlignment.Center;
            this.textBox95.Location = new Point(217, 11);
            this.textBox95.Name = "textBox95";
            this.textBox95.Size = new Size(64, 21);
            this.textBox95.TabIndex = 78;
            this.textBox95.Text = "5";
            this.textBox95.TextAlign = HorizontalAlignment.Center;
            this.Label88.AutoSize = true;
            this.Label88.Location = new Point(148, 138);
            this.Label88.Name = "Label88";
            this.Label88.Size = new Size(65, 12);
            this.Label88.TabIndex = 84;
            this.Label88.Text = "板桿與杵高：";
            this.Label81.AutoSize = true;
            this.Label81.Location = new Point(161, 112);
            this.Label81.Name = "Label81";
            this.Label81.Size = new Size(53, 12);
            this.Label81.TabIndex = 83;
            this.Label81.Text = "面板厚度：";
            this.textBox94.Location = new Point(217, 60);
            this.textBox94.Name = "textBox94";
            this.textBox94.Size = new Size(64, 21);
            this.textBox94.TabIndex = 76;
            this.textBox94.Text = "0.5";
            this.textBox94.TextAlign = HorizontalAlignment.Center;
            this.Label82.AutoSize = true;
            this.Label82.Location = new Point(161, 40);
            this.Label82.Name = "Label82";
            this.Label82.Size = new Size(53, 12);
            this.Label82.TabIndex = 82;
            this.Label82.Text = "螺栓件數：";
            this.textBox93.Location = new Point(217, 134);
            this.textBox93.Name = "textBox93";
            this.textBox93.Size = new Size(64, 21);
            this.textBox93.TabIndex = 81;
            this.textBox93.Text = "50";
            this.textBox93.TextAlign = HorizontalAlignment.Center;
            this.Label79.AutoSize = true;
            this.Label79.Location = new Point(161, 15);
            this.Label79.Name = "Label79";
            this.Label79.Size = new Size(53, 12);
            this.Label79.TabIndex = 80;
            this.Label79.Text = "斷面補償：";
            this.Button1.BackColor = SystemColors.ScrollBar;
            this.Button1.Font = new Font("Microsoft Sans Serif", 10f);
            this.Button1.ForeColor = SystemColors.ActiveCaptionText;
            this.Button1.Location = new Point(158, 156);
            this.Button1.Name = "Button1";
            this.Button1.Size = new Size(75, 25);
            this.Button1.TabIndex = 9;
            this.Button1.Text = "取消(&F)";
            this.Button1.UseVisualStyleBackColor = false;
            this.Button1.Click += new EventHandler(this.Button1_Click);
            this.Label86.AutoSize = true;
            this.Label86.Location = new Point(38, 138);
            this.Label86.Name = "Label86";
            this.Label86.Size = new Size(53, 12);
            this.Label86.TabIndex = 87;
            this.Label86.Text = "上螺柱L：";
            this.textBox2.Location = new Point(97, 134);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new Size(45, 21);
            this.textBox2.TabIndex = 88;
            this.textBox2.Text = "300";
            this.textBox2.TextAlign = HorizontalAlignment.Center;
            this.Label84.AutoSize = true;
            this.Label84.Location = new Point(50, 88);
            this.Label84.Name = "Label84";
            this.Label84.Size = new Size(41, 12);
            this.Label84.TabIndex = 89;
            this.Label84.Text = "WPA：";
            this.textBox1.Location = new Point(97, 84);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(45, 21);
            this.textBox1.TabIndex = 90;
            this.textBox1.Text = "25";
            this.textBox1.TextAlign = HorizontalAlignment.Center;
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(314, 186);
            this.Controls.Add(this.Label84);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.Label86);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.textBox4);
            this.Controls.Add(this.textBox3);
            this.Controls.Add(this.Label85);
            this.Controls.Add(this.Label87);
            this.Controls.Add(this.Label80);
            this.Controls.Add(this.textBox97);
            this.Controls.Add(this.textBox96);
            this.Controls.Add(this.textBox95);
            this.Controls.Add(this.Label88);
            this.Controls.Add(this.Label81);
            this.Controls.Add(this.textBox94);
            this.Controls.Add(this.Label82);
            this.Controls.Add(this.textBox93);
            this.Controls.Add(this.Label79);
            this.Controls.Add(this.textBox_lae_lb);
            this.Controls.Add(this.Button1);
            this.Controls.Add(this.Button3);
            this.Controls.Add(this.Label56);
            this.Controls.Add(this.Label58);
            this.Controls.Add(this.ComboBox_tong);
            this.Controls.Add(this.ComboBox_kz);
            this.MaximizeBox = false;
            this.MaximumSize = new Size(330, 225);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(330, 225);
            this.Name = nameof(SetupPlateForm);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "建立栓接清單";
            this.Load += new EventHandler(this.SetupPlateForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
