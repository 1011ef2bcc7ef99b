using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace CADDraw.Control
{
    public partial class ToolCenter : UserControl
    {
        static ToolCenter()
        {
            PrefixStr = StringLookup.StringCatalog.GetString(89620);
            ExtraStr = StringLookup.StringCatalog.GetString(89630);
            int yccd = CADDraw.Attributes.EMenu.Current.Yccd;
            CSCD = yccd.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            // The handlers of button24..button70 and label60 are lost (their texts are hidden strings and no
            // ToolCenter command matches them), so those controls are left unwired.
            components = new System.ComponentModel.Container();
            button34 = new System.Windows.Forms.Button();
            button33 = new System.Windows.Forms.Button();
            button26 = new System.Windows.Forms.Button();
            button30 = new System.Windows.Forms.Button();
            button25 = new System.Windows.Forms.Button();
            button31 = new System.Windows.Forms.Button();
            button24 = new System.Windows.Forms.Button();
            button32 = new System.Windows.Forms.Button();
            button27 = new System.Windows.Forms.Button();
            button29 = new System.Windows.Forms.Button();
            button28 = new System.Windows.Forms.Button();
            button35 = new System.Windows.Forms.Button();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            button51 = new System.Windows.Forms.Button();
            button63 = new System.Windows.Forms.Button();
            button65 = new System.Windows.Forms.Button();
            button66 = new System.Windows.Forms.Button();
            tb_GSLZJ = new System.Windows.Forms.TextBox();
            button61 = new System.Windows.Forms.Button();
            button59 = new System.Windows.Forms.Button();
            button39 = new System.Windows.Forms.Button();
            cb_JTLX = new System.Windows.Forms.ComboBox();
            tb_JTCD = new System.Windows.Forms.TextBox();
            cb_YCCD = new System.Windows.Forms.ComboBox();
            button57 = new System.Windows.Forms.Button();
            label60 = new System.Windows.Forms.Label();
            button67 = new System.Windows.Forms.Button();
            button69 = new System.Windows.Forms.Button();
            button70 = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // button34
            // 
            button34.Location = new System.Drawing.Point(86, 6);
            button34.Name = StringLookup.StringCatalog.GetString(88174);
            button34.Size = new System.Drawing.Size(78, 25);
            button34.TabIndex = 34;
            button34.Text = StringLookup.StringCatalog.GetString(88194);
            button34.UseVisualStyleBackColor = true;
            // 
            // button33
            // 
            button33.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
            button33.Location = new System.Drawing.Point(59, 397);
            button33.Name = StringLookup.StringCatalog.GetString(88206);
            button33.Size = new System.Drawing.Size(48, 25);
            button33.TabIndex = 33;
            button33.Text = StringLookup.StringCatalog.GetString(88236);
            button33.UseVisualStyleBackColor = false;
            // 
            // button26
            // 
            button26.Location = new System.Drawing.Point(112, 397);
            button26.Name = StringLookup.StringCatalog.GetString(88244);
            button26.Size = new System.Drawing.Size(48, 25);
            button26.TabIndex = 26;
            button26.Text = StringLookup.StringCatalog.GetString(88270);
            button26.UseVisualStyleBackColor = true;
            // 
            // button30
            // 
            button30.Location = new System.Drawing.Point(86, 163);
            button30.Name = StringLookup.StringCatalog.GetString(88278);
            button30.Size = new System.Drawing.Size(78, 25);
            button30.TabIndex = 30;
            button30.Text = StringLookup.StringCatalog.GetString(88308);
            button30.UseVisualStyleBackColor = true;
            // 
            // button25
            // 
            button25.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
            button25.Location = new System.Drawing.Point(5, 397);
            button25.Name = StringLookup.StringCatalog.GetString(88316);
            button25.Size = new System.Drawing.Size(48, 25);
            button25.TabIndex = 25;
            button25.Text = StringLookup.StringCatalog.GetString(88350);
            button25.UseVisualStyleBackColor = false;
            // 
            // button31
            // 
            button31.Location = new System.Drawing.Point(86, 37);
            button31.Name = StringLookup.StringCatalog.GetString(88358);
            button31.Size = new System.Drawing.Size(78, 25);
            button31.TabIndex = 31;
            button31.Text = StringLookup.StringCatalog.GetString(88384);
            button31.UseVisualStyleBackColor = true;
            // 
            // button24
            // 
            button24.Location = new System.Drawing.Point(3, 163);
            button24.Name = StringLookup.StringCatalog.GetString(88392);
            button24.Size = new System.Drawing.Size(78, 25);
            button24.TabIndex = 24;
            button24.Text = StringLookup.StringCatalog.GetString(88418);
            button24.UseVisualStyleBackColor = true;
            // 
            // button32
            // 
            button32.Location = new System.Drawing.Point(3, 6);
            button32.Name = StringLookup.StringCatalog.GetString(88426);
            button32.Size = new System.Drawing.Size(78, 25);
            button32.TabIndex = 32;
            button32.Text = StringLookup.StringCatalog.GetString(88456);
            button32.UseVisualStyleBackColor = true;
            // 
            // button27
            // 
            button27.Location = new System.Drawing.Point(3, 68);
            button27.Name = StringLookup.StringCatalog.GetString(88464);
            button27.Size = new System.Drawing.Size(78, 25);
            button27.TabIndex = 27;
            button27.Text = StringLookup.StringCatalog.GetString(88492);
            button27.UseVisualStyleBackColor = true;
            // 
            // button29
            // 
            button29.Location = new System.Drawing.Point(3, 37);
            button29.Name = StringLookup.StringCatalog.GetString(88500);
            button29.Size = new System.Drawing.Size(78, 25);
            button29.TabIndex = 29;
            button29.Text = StringLookup.StringCatalog.GetString(88524);
            button29.UseVisualStyleBackColor = true;
            // 
            // button28
            // 
            button28.BackColor = System.Drawing.Color.FromArgb(255, 224, 192);
            button28.Location = new System.Drawing.Point(86, 100);
            button28.Name = StringLookup.StringCatalog.GetString(88532);
            button28.Size = new System.Drawing.Size(78, 25);
            button28.TabIndex = 28;
            button28.Text = StringLookup.StringCatalog.GetString(88554);
            toolTip1.SetToolTip(button28, StringLookup.StringCatalog.GetString(88568));
            button28.UseVisualStyleBackColor = false;
            // 
            // button35
            // 
            button35.Location = new System.Drawing.Point(3, 256);
            button35.Name = StringLookup.StringCatalog.GetString(88600);
            button35.Size = new System.Drawing.Size(78, 25);
            button35.TabIndex = 35;
            button35.Text = StringLookup.StringCatalog.GetString(88620);
            button35.UseVisualStyleBackColor = true;
            // 
            // button51
            // 
            button51.Location = new System.Drawing.Point(86, 194);
            button51.Name = StringLookup.StringCatalog.GetString(88632);
            button51.Size = new System.Drawing.Size(78, 25);
            button51.TabIndex = 51;
            button51.Text = StringLookup.StringCatalog.GetString(88652);
            toolTip1.SetToolTip(button51, StringLookup.StringCatalog.GetString(88666));
            button51.UseVisualStyleBackColor = true;
            // 
            // button63
            // 
            button63.BackColor = System.Drawing.Color.FromArgb(255, 192, 255);
            button63.Location = new System.Drawing.Point(86, 287);
            button63.Name = StringLookup.StringCatalog.GetString(88696);
            button63.Size = new System.Drawing.Size(78, 25);
            button63.TabIndex = 63;
            button63.Text = StringLookup.StringCatalog.GetString(88710);
            toolTip1.SetToolTip(button63, StringLookup.StringCatalog.GetString(88724));
            button63.UseVisualStyleBackColor = false;
            button63.Click += new System.EventHandler(OnCommandButtonClick);
            // 
            // button65
            // 
            button65.Location = new System.Drawing.Point(86, 69);
            button65.Name = StringLookup.StringCatalog.GetString(88804);
            button65.Size = new System.Drawing.Size(78, 25);
            button65.TabIndex = 65;
            button65.Text = StringLookup.StringCatalog.GetString(88834);
            toolTip1.SetToolTip(button65, StringLookup.StringCatalog.GetString(88842));
            button65.UseVisualStyleBackColor = true;
            // 
            // button66
            // 
            button66.Location = new System.Drawing.Point(3, 225);
            button66.Name = StringLookup.StringCatalog.GetString(88882);
            button66.Size = new System.Drawing.Size(78, 25);
            button66.TabIndex = 66;
            button66.Text = StringLookup.StringCatalog.GetString(88896);
            toolTip1.SetToolTip(button66, StringLookup.StringCatalog.GetString(88910));
            button66.UseVisualStyleBackColor = true;
            // 
            // tb_GSLZJ
            // 
            tb_GSLZJ.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            tb_GSLZJ.Location = new System.Drawing.Point(3, 195);
            tb_GSLZJ.Name = StringLookup.StringCatalog.GetString(89002);
            tb_GSLZJ.Size = new System.Drawing.Size(78, 21);
            tb_GSLZJ.TabIndex = 52;
            tb_GSLZJ.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            toolTip1.SetToolTip(tb_GSLZJ, StringLookup.StringCatalog.GetString(89020));
            tb_GSLZJ.TextChanged += new System.EventHandler(tb_GSLZJ_TextChanged);
            // 
            // button61
            // 
            button61.Location = new System.Drawing.Point(3, 287);
            button61.Name = StringLookup.StringCatalog.GetString(89226);
            button61.Size = new System.Drawing.Size(78, 25);
            button61.TabIndex = 61;
            button61.Text = StringLookup.StringCatalog.GetString(89246);
            toolTip1.SetToolTip(button61, StringLookup.StringCatalog.GetString(89260));
            button61.UseVisualStyleBackColor = true;
            button61.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseUpSendCommand);
            // 
            // button59
            // 
            button59.Location = new System.Drawing.Point(86, 225);
            button59.Name = StringLookup.StringCatalog.GetString(89286);
            button59.Size = new System.Drawing.Size(78, 25);
            button59.TabIndex = 59;
            button59.Text = StringLookup.StringCatalog.GetString(89316);
            button59.UseVisualStyleBackColor = true;
            // 
            // button39
            // 
            button39.Location = new System.Drawing.Point(86, 256);
            button39.Name = StringLookup.StringCatalog.GetString(89326);
            button39.Size = new System.Drawing.Size(78, 25);
            button39.TabIndex = 39;
            button39.Text = StringLookup.StringCatalog.GetString(89344);
            button39.UseVisualStyleBackColor = true;
            // 
            // cb_JTLX
            // 
            cb_JTLX.FormattingEnabled = true;
            cb_JTLX.Location = new System.Drawing.Point(62, 134);
            cb_JTLX.Name = StringLookup.StringCatalog.GetString(89356);
            cb_JTLX.Size = new System.Drawing.Size(55, 20);
            cb_JTLX.TabIndex = 53;
            cb_JTLX.TextChanged += new System.EventHandler(cb_JTLX_TextChanged);
            // 
            // tb_JTCD
            // 
            tb_JTCD.Location = new System.Drawing.Point(118, 134);
            tb_JTCD.Name = StringLookup.StringCatalog.GetString(89374);
            tb_JTCD.Size = new System.Drawing.Size(46, 21);
            tb_JTCD.TabIndex = 55;
            tb_JTCD.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            tb_JTCD.TextChanged += new System.EventHandler(tb_JTCD_TextChanged);
            // 
            // cb_YCCD
            // 
            cb_YCCD.FormattingEnabled = true;
            cb_YCCD.Items.AddRange(new object[] {StringLookup.StringCatalog.GetString(89392),StringLookup.StringCatalog.GetString(89404)});
            cb_YCCD.Location = new System.Drawing.Point(3, 134);
            cb_YCCD.Name = StringLookup.StringCatalog.GetString(89418);
            cb_YCCD.Size = new System.Drawing.Size(58, 20);
            cb_YCCD.TabIndex = 56;
            cb_YCCD.Text = StringLookup.StringCatalog.GetString(89436);
            cb_YCCD.TextChanged += new System.EventHandler(cb_YCCD_TextChanged);
            // 
            // button57
            // 
            button57.Location = new System.Drawing.Point(3, 100);
            button57.Name = StringLookup.StringCatalog.GetString(89448);
            button57.Size = new System.Drawing.Size(78, 25);
            button57.TabIndex = 57;
            button57.Text = StringLookup.StringCatalog.GetString(89472);
            button57.UseVisualStyleBackColor = true;
            // 
            // label60
            // 
            label60.AutoSize = true;
            label60.Location = new System.Drawing.Point(162, 105);
            label60.Name = StringLookup.StringCatalog.GetString(89480);
            label60.Size = new System.Drawing.Size(17, 12);
            label60.TabIndex = 60;
            label60.Text = StringLookup.StringCatalog.GetString(89504);
            // 
            // button67
            // 
            button67.Location = new System.Drawing.Point(158, 349);
            button67.Name = StringLookup.StringCatalog.GetString(89512);
            button67.Size = new System.Drawing.Size(75, 25);
            button67.TabIndex = 67;
            button67.Text = StringLookup.StringCatalog.GetString(89526);
            button67.Visible = false;
            // 
            // button69
            // 
            button69.Location = new System.Drawing.Point(87, 318);
            button69.Name = StringLookup.StringCatalog.GetString(89540);
            button69.Size = new System.Drawing.Size(78, 25);
            button69.TabIndex = 69;
            button69.Text = StringLookup.StringCatalog.GetString(89554);
            button69.UseVisualStyleBackColor = true;
            // 
            // button70
            // 
            button70.Location = new System.Drawing.Point(3, 318);
            button70.Name = StringLookup.StringCatalog.GetString(89568);
            button70.Size = new System.Drawing.Size(78, 25);
            button70.TabIndex = 70;
            button70.Text = StringLookup.StringCatalog.GetString(89582);
            button70.UseVisualStyleBackColor = true;
            // 
            // ToolCenter
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            AutoSize = true;
            Controls.Add(button70);
            Controls.Add(button69);
            Controls.Add(button67);
            Controls.Add(button66);
            Controls.Add(button65);
            Controls.Add(button63);
            Controls.Add(button61);
            Controls.Add(label60);
            Controls.Add(button59);
            Controls.Add(button57);
            Controls.Add(cb_YCCD);
            Controls.Add(tb_JTCD);
            Controls.Add(cb_JTLX);
            Controls.Add(tb_GSLZJ);
            Controls.Add(button51);
            Controls.Add(button39);
            Controls.Add(button35);
            Controls.Add(button34);
            Controls.Add(button33);
            Controls.Add(button26);
            Controls.Add(button30);
            Controls.Add(button25);
            Controls.Add(button31);
            Controls.Add(button24);
            Controls.Add(button32);
            Controls.Add(button27);
            Controls.Add(button29);
            Controls.Add(button28);
            Name = StringLookup.StringCatalog.GetString(89596);
            Size = new System.Drawing.Size(236, 428);
            Load += new System.EventHandler(ToolCenter_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
