namespace CADTool
{
    partial class CageForm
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
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CageForm));
            this.textBox_lxg2 = new System.Windows.Forms.TextBox();
            this.textBox_pzd = new System.Windows.Forms.TextBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.textBox_jmq = new System.Windows.Forms.TextBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.textBox_dwz = new System.Windows.Forms.TextBox();
            this.textBox_ftccc = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_ftcj = new System.Windows.Forms.TextBox();
            this.textBox_bhc = new System.Windows.Forms.TextBox();
            this.textBox_mcsl = new System.Windows.Forms.TextBox();
            this.生成料表 = new System.Windows.Forms.Button();
            this.textBox_Lae = new System.Windows.Forms.TextBox();
            this.textBox_zjc = new System.Windows.Forms.TextBox();
            this.textBox_zhuj = new System.Windows.Forms.TextBox();
            this.textBox_lxg1 = new System.Windows.Forms.TextBox();
            this.textBox_jjg = new System.Windows.Forms.TextBox();
            this.textBox_zzj = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.zx_la = new System.Windows.Forms.ComboBox();
            this.zx_pj = new System.Windows.Forms.TextBox();
            this.zx_hc = new System.Windows.Forms.TextBox();
            this.zx_guj = new System.Windows.Forms.TextBox();
            this.zx_nj = new System.Windows.Forms.TextBox();
            this.zx_cd = new System.Windows.Forms.TextBox();
            this.textBox_zxbhc = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.桩芯生成料表 = new System.Windows.Forms.Button();
            this.textBox_sl = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBox_mc = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox_lxg2
            // 
            this.textBox_lxg2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox_lxg2.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textBox_lxg2.Font = new System.Drawing.Font("微软雅黑", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_lxg2.ForeColor = System.Drawing.Color.Blue;
            this.textBox_lxg2.Location = new System.Drawing.Point(57, 184);
            this.textBox_lxg2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_lxg2.Name = "textBox_lxg2";
            this.textBox_lxg2.Size = new System.Drawing.Size(125, 17);
            this.textBox_lxg2.TabIndex = 43;
            this.textBox_lxg2.Text = "T8@100";
            this.textBox_lxg2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_pzd
            // 
            this.textBox_pzd.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_pzd.ForeColor = System.Drawing.Color.Blue;
            this.textBox_pzd.Location = new System.Drawing.Point(28, 395);
            this.textBox_pzd.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_pzd.Name = "textBox_pzd";
            this.textBox_pzd.Size = new System.Drawing.Size(40, 24);
            this.textBox_pzd.TabIndex = 38;
            this.textBox_pzd.Text = "400";
            this.textBox_pzd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.BackColor = System.Drawing.Color.Transparent;
            this.checkBox2.Location = new System.Drawing.Point(98, 400);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(48, 16);
            this.checkBox2.TabIndex = 42;
            this.checkBox2.Text = "U型箍";
            this.checkBox2.UseVisualStyleBackColor = false;
            // 
            // textBox_jmq
            // 
            this.textBox_jmq.Font = new System.Drawing.Font("微软雅黑", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_jmq.ForeColor = System.Drawing.Color.Blue;
            this.textBox_jmq.Location = new System.Drawing.Point(329, 99);
            this.textBox_jmq.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_jmq.Name = "textBox_jmq";
            this.textBox_jmq.Size = new System.Drawing.Size(60, 24);
            this.textBox_jmq.TabIndex = 41;
            this.textBox_jmq.Text = "500";
            this.textBox_jmq.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.BackColor = System.Drawing.Color.Transparent;
            this.checkBox1.Location = new System.Drawing.Point(73, 259);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(84, 16);
            this.checkBox1.TabIndex = 40;
            this.checkBox1.Text = "弯钩拉筋";
            this.checkBox1.UseVisualStyleBackColor = false;
            // 
            // textBox_dwz
            // 
            this.textBox_dwz.CharacterCasing = System.Windows.Forms.CharacterCasing.Lower;
            this.textBox_dwz.Font = new System.Drawing.Font("微软雅黑", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox_dwz.ForeColor = System.Drawing.Color.Blue;
            this.textBox_dwz.Location = new System.Drawing.Point(142, 18);
            this.textBox_dwz.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_dwz.Name = "textBox_dwz";
            this.textBox_dwz.Size = new System.Drawing.Size(45, 24);
            this.textBox_dwz.TabIndex = 36;
            this.textBox_dwz.Text = "34*d";
            this.textBox_dwz.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_ftccc
            // 
            this.textBox_ftccc.Font = new System.Drawing.Font("微软雅黑", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_ftccc.ForeColor = System.Drawing.Color.Blue;
            this.textBox_ftccc.Location = new System.Drawing.Point(299, 330);
            this.textBox_ftccc.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_ftccc.Name = "textBox_ftccc";
            this.textBox_ftccc.Size = new System.Drawing.Size(90, 24);
            this.textBox_ftccc.TabIndex = 32;
            this.textBox_ftccc.Text = "7.40";
            this.textBox_ftccc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(290, 29);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(23, 12);
            this.label3.TabIndex = 37;
            this.label3.Text = "Lae";
            // 
            // textBox_ftcj
            // 
            this.textBox_ftcj.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textBox_ftcj.Font = new System.Drawing.Font("微软雅黑", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_ftcj.ForeColor = System.Drawing.Color.Blue;
            this.textBox_ftcj.Location = new System.Drawing.Point(299, 298);
            this.textBox_ftcj.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_ftcj.Name = "textBox_ftcj";
            this.textBox_ftcj.Size = new System.Drawing.Size(90, 24);
            this.textBox_ftcj.TabIndex = 34;
            this.textBox_ftcj.Text = "HRB400";
            this.textBox_ftcj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_bhc
            // 
            this.textBox_bhc.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_bhc.ForeColor = System.Drawing.Color.Blue;
            this.textBox_bhc.Location = new System.Drawing.Point(102, 491);
            this.textBox_bhc.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_bhc.Name = "textBox_bhc";
            this.textBox_bhc.Size = new System.Drawing.Size(49, 24);
            this.textBox_bhc.TabIndex = 31;
            this.textBox_bhc.Text = "30";
            this.textBox_bhc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_mcsl
            // 
            this.textBox_mcsl.Font = new System.Drawing.Font("微软雅黑", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox_mcsl.ForeColor = System.Drawing.Color.Blue;
            this.textBox_mcsl.Location = new System.Drawing.Point(299, 188);
            this.textBox_mcsl.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_mcsl.Name = "textBox_mcsl";
            this.textBox_mcsl.Size = new System.Drawing.Size(90, 24);
            this.textBox_mcsl.TabIndex = 23;
            this.textBox_mcsl.Text = "框架梁*1";
            this.textBox_mcsl.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // 生成料表
            // 
            this.生成料表.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.生成料表.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.生成料表.ForeColor = System.Drawing.Color.Blue;
            this.生成料表.Location = new System.Drawing.Point(299, 440);
            this.生成料表.Margin = new System.Windows.Forms.Padding(4);
            this.生成料表.Name = "生成料表";
            this.生成料表.Size = new System.Drawing.Size(90, 33);
            this.生成料表.TabIndex = 24;
            this.生成料表.Text = "生成料表";
            this.生成料表.UseVisualStyleBackColor = false;
            this.生成料表.Click += new System.EventHandler(this.生成料表_Click);
            // 
            // textBox_Lae
            // 
            this.textBox_Lae.CharacterCasing = System.Windows.Forms.CharacterCasing.Lower;
            this.textBox_Lae.Font = new System.Drawing.Font("微软雅黑", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox_Lae.ForeColor = System.Drawing.Color.Blue;
            this.textBox_Lae.Location = new System.Drawing.Point(326, 24);
            this.textBox_Lae.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_Lae.Name = "textBox_Lae";
            this.textBox_Lae.Size = new System.Drawing.Size(63, 24);
            this.textBox_Lae.TabIndex = 35;
            this.textBox_Lae.Text = "31*d";
            this.textBox_Lae.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_zjc
            // 
            this.textBox_zjc.Font = new System.Drawing.Font("微软雅黑", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_zjc.ForeColor = System.Drawing.Color.Blue;
            this.textBox_zjc.Location = new System.Drawing.Point(299, 241);
            this.textBox_zjc.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_zjc.Name = "textBox_zjc";
            this.textBox_zjc.Size = new System.Drawing.Size(90, 24);
            this.textBox_zjc.TabIndex = 25;
            this.textBox_zjc.Text = "15.75";
            this.textBox_zjc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_zhuj
            // 
            this.textBox_zhuj.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textBox_zhuj.Font = new System.Drawing.Font("微软雅黑", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_zhuj.ForeColor = System.Drawing.Color.Blue;
            this.textBox_zhuj.Location = new System.Drawing.Point(299, 395);
            this.textBox_zhuj.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_zhuj.Name = "textBox_zhuj";
            this.textBox_zhuj.Size = new System.Drawing.Size(90, 24);
            this.textBox_zhuj.TabIndex = 27;
            this.textBox_zhuj.Text = "HRB400";
            this.textBox_zhuj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_lxg1
            // 
            this.textBox_lxg1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox_lxg1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textBox_lxg1.Font = new System.Drawing.Font("微软雅黑", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_lxg1.ForeColor = System.Drawing.Color.Blue;
            this.textBox_lxg1.Location = new System.Drawing.Point(57, 160);
            this.textBox_lxg1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_lxg1.Name = "textBox_lxg1";
            this.textBox_lxg1.Size = new System.Drawing.Size(125, 17);
            this.textBox_lxg1.TabIndex = 28;
            this.textBox_lxg1.Text = "A8@150";
            this.textBox_lxg1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_jjg
            // 
            this.textBox_jjg.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox_jjg.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textBox_jjg.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_jjg.ForeColor = System.Drawing.Color.Blue;
            this.textBox_jjg.Location = new System.Drawing.Point(59, 233);
            this.textBox_jjg.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_jjg.Name = "textBox_jjg";
            this.textBox_jjg.Size = new System.Drawing.Size(100, 17);
            this.textBox_jjg.TabIndex = 29;
            this.textBox_jjg.Text = "16C16@150/22";
            this.textBox_jjg.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_zzj
            // 
            this.textBox_zzj.Font = new System.Drawing.Font("微软雅黑", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_zzj.ForeColor = System.Drawing.Color.Blue;
            this.textBox_zzj.Location = new System.Drawing.Point(204, 505);
            this.textBox_zzj.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.textBox_zzj.Name = "textBox_zzj";
            this.textBox_zzj.Size = new System.Drawing.Size(60, 24);
            this.textBox_zzj.TabIndex = 26;
            this.textBox_zzj.Text = "500";
            this.textBox_zzj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(296, 222);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 12);
            this.label4.TabIndex = 39;
            this.label4.Text = "剪腰筋";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(296, 171);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 30;
            this.label1.Text = "拉钩2";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(50, 496);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 33;
            this.label2.Text = "箍直径";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(420, 565);
            this.tabControl1.TabIndex = 44;
            // 
            // tabPage1
            // 
            this.tabPage1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPage1.BackgroundImage")));
            this.tabPage1.Controls.Add(this.textBox_dwz);
            this.tabPage1.Controls.Add(this.textBox_lxg2);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.textBox_pzd);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.checkBox2);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.textBox_jmq);
            this.tabPage1.Controls.Add(this.textBox_zzj);
            this.tabPage1.Controls.Add(this.checkBox1);
            this.tabPage1.Controls.Add(this.textBox_jjg);
            this.tabPage1.Controls.Add(this.textBox_lxg1);
            this.tabPage1.Controls.Add(this.textBox_ftccc);
            this.tabPage1.Controls.Add(this.textBox_zhuj);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.textBox_zjc);
            this.tabPage1.Controls.Add(this.textBox_ftcj);
            this.tabPage1.Controls.Add(this.textBox_Lae);
            this.tabPage1.Controls.Add(this.textBox_bhc);
            this.tabPage1.Controls.Add(this.生成料表);
            this.tabPage1.Controls.Add(this.textBox_mcsl);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(412, 539);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "梁柱表";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPage2.BackgroundImage")));
            this.tabPage2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.tabPage2.Controls.Add(this.textBox_zxbhc);
            this.tabPage2.Controls.Add(this.label5);
            this.tabPage2.Controls.Add(this.桩芯生成料表);
            this.tabPage2.Controls.Add(this.textBox_sl);
            this.tabPage2.Controls.Add(this.label6);
            this.tabPage2.Controls.Add(this.textBox_mc);
            this.tabPage2.Controls.Add(this.label7);
            this.tabPage2.Controls.Add(this.zx_la);
            this.tabPage2.Controls.Add(this.zx_pj);
            this.tabPage2.Controls.Add(this.zx_hc);
            this.tabPage2.Controls.Add(this.zx_guj);
            this.tabPage2.Controls.Add(this.zx_nj);
            this.tabPage2.Controls.Add(this.zx_cd);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(412, 539);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "桩芯";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // zx_la
            // 
            this.zx_la.ForeColor = System.Drawing.Color.Blue;
            this.zx_la.FormattingEnabled = true;
            this.zx_la.Items.AddRange(new object[] {
            "35d",
            "800"});
            this.zx_la.Location = new System.Drawing.Point(212, 115);
            this.zx_la.Name = "zx_la";
            this.zx_la.Size = new System.Drawing.Size(50, 20);
            this.zx_la.TabIndex = 17;
            this.zx_la.Text = "35d";
            // 
            // zx_pj
            // 
            this.zx_pj.BackColor = System.Drawing.Color.White;
            this.zx_pj.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.zx_pj.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.zx_pj.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.zx_pj.ForeColor = System.Drawing.Color.Blue;
            this.zx_pj.Location = new System.Drawing.Point(63, 115);
            this.zx_pj.Name = "zx_pj";
            this.zx_pj.Size = new System.Drawing.Size(60, 17);
            this.zx_pj.TabIndex = 16;
            this.zx_pj.Text = "HRB400";
            this.zx_pj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // zx_hc
            // 
            this.zx_hc.BackColor = System.Drawing.Color.White;
            this.zx_hc.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.zx_hc.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.zx_hc.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.zx_hc.ForeColor = System.Drawing.Color.Blue;
            this.zx_hc.Location = new System.Drawing.Point(63, 138);
            this.zx_hc.Name = "zx_hc";
            this.zx_hc.Size = new System.Drawing.Size(60, 17);
            this.zx_hc.TabIndex = 15;
            this.zx_hc.Text = "HPB300";
            this.zx_hc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // zx_guj
            // 
            this.zx_guj.BackColor = System.Drawing.Color.White;
            this.zx_guj.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.zx_guj.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.zx_guj.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.zx_guj.ForeColor = System.Drawing.Color.Blue;
            this.zx_guj.Location = new System.Drawing.Point(63, 162);
            this.zx_guj.Name = "zx_guj";
            this.zx_guj.Size = new System.Drawing.Size(60, 17);
            this.zx_guj.TabIndex = 14;
            this.zx_guj.Text = "HPB300";
            this.zx_guj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // zx_nj
            // 
            this.zx_nj.BackColor = System.Drawing.Color.White;
            this.zx_nj.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.zx_nj.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.zx_nj.ForeColor = System.Drawing.Color.Blue;
            this.zx_nj.Location = new System.Drawing.Point(192, 432);
            this.zx_nj.Name = "zx_nj";
            this.zx_nj.Size = new System.Drawing.Size(35, 19);
            this.zx_nj.TabIndex = 13;
            this.zx_nj.Text = "800";
            this.zx_nj.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // zx_cd
            // 
            this.zx_cd.BackColor = System.Drawing.Color.White;
            this.zx_cd.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.zx_cd.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.zx_cd.ForeColor = System.Drawing.Color.Blue;
            this.zx_cd.Location = new System.Drawing.Point(297, 243);
            this.zx_cd.Name = "zx_cd";
            this.zx_cd.Size = new System.Drawing.Size(50, 19);
            this.zx_cd.TabIndex = 12;
            this.zx_cd.Text = "15060";
            this.zx_cd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_zxbhc
            // 
            this.textBox_zxbhc.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox_zxbhc.ForeColor = System.Drawing.Color.Blue;
            this.textBox_zxbhc.Location = new System.Drawing.Point(253, 477);
            this.textBox_zxbhc.Name = "textBox_zxbhc";
            this.textBox_zxbhc.Size = new System.Drawing.Size(30, 23);
            this.textBox_zxbhc.TabIndex = 24;
            this.textBox_zxbhc.Text = "20";
            this.textBox_zxbhc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(209, 482);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(41, 12);
            this.label5.TabIndex = 23;
            this.label5.Text = "保护层";
            // 
            // 桩芯生成料表
            // 
            this.桩芯生成料表.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.桩芯生成料表.ForeColor = System.Drawing.Color.Blue;
            this.桩芯生成料表.Location = new System.Drawing.Point(293, 473);
            this.桩芯生成料表.Name = "桩芯生成料表";
            this.桩芯生成料表.Size = new System.Drawing.Size(83, 30);
            this.桩芯生成料表.TabIndex = 22;
            this.桩芯生成料表.Text = "生成料表";
            this.桩芯生成料表.UseVisualStyleBackColor = false;
            this.桩芯生成料表.Click += new System.EventHandler(this.桩芯生成料表_Click);
            // 
            // textBox_sl
            // 
            this.textBox_sl.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox_sl.ForeColor = System.Drawing.Color.Blue;
            this.textBox_sl.Location = new System.Drawing.Point(173, 477);
            this.textBox_sl.Name = "textBox_sl";
            this.textBox_sl.Size = new System.Drawing.Size(30, 23);
            this.textBox_sl.TabIndex = 19;
            this.textBox_sl.Text = "1";
            this.textBox_sl.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(142, 482);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(29, 12);
            this.label6.TabIndex = 21;
            this.label6.Text = "数量";
            // 
            // textBox_mc
            // 
            this.textBox_mc.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox_mc.ForeColor = System.Drawing.Color.Blue;
            this.textBox_mc.Location = new System.Drawing.Point(77, 477);
            this.textBox_mc.Name = "textBox_mc";
            this.textBox_mc.Size = new System.Drawing.Size(60, 23);
            this.textBox_mc.TabIndex = 18;
            this.textBox_mc.Text = "灌注桩";
            this.textBox_mc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(45, 482);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(29, 12);
            this.label7.TabIndex = 20;
            this.label7.Text = "构件";
            // 
            // CageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 588);
            this.Controls.Add(this.tabControl1);
            this.Name = "CageForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "CageForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CageForm_FormClosing);
            this.Load += new System.EventHandler(this.CageForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        
    }
}
