/*
 * Dialog that edits the static Modify value and the Mod bit flags, which are shared by every
 * instance of the form. Te_Validating parses the typed text, records which parts were given in Mod
 * and normalizes the text. WallModifyForm_Load turns Modify and Mod back into text the next time
 * the form opens. Two optional end settings are read through Modify_TSL and Modify_TZJ, each only
 * while its check box is ticked.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace EvroZo
{
    using System;
    using System.Drawing;
    using EControls;
    using Grand;
    using System.Text.RegularExpressions;
    

    public class WallModifyForm : Form
    {
        private IContainer components;
        private TextBox Te;
        private Label label2;
        private GroupBox gBWall;
        private TextBox tBfz;
        private CheckBox cBfz;
        private TextBox tBfz_z;
        private CheckBox cBfz_z;
        private Button button1;
        /// <summary>
        /// Static, so a value set in one opening of the form is still there in the next; Load reads
        /// it and Te_Validating writes it.
        /// </summary>
        public static SL_2JB_2ZJ Modify = (SL_2JB_2ZJ)"1-J";
        /// <summary>
        /// Bit flags for the parts of Modify the user gave: 1 is SL, 2 is the JB_2ZJ part and 4 is
        /// SL2; 7 is the whole value and 5 is 1 plus 4.
        /// </summary>
        public static int Mod = 0;

        public WallModifyForm()
        {
            this.InitializeComponent();
        }

        public int? Modify_TSL
        {
            get
            {
                // Null when the box is unticked or when the text gives zero or less.
                if (!this.cBfz.Checked) return null;

                int ts = (int)Grand.Text.Val(tBfz.Text);
                return (ts>0) ? (int?)ts : (int?)null;
            }
        }

        public JB_2ZJ? Modify_TZJ
        {
            get
            {
                if (!this.cBfz_z.Checked) return null;

                string sz = tBfz_z.Text;
                JB_2ZJ? szj = (JB_2ZJ?)sz;
                if(szj==null)return null;

                return szj;
            }
        }


        private void WallModifyForm_Load(object sender, EventArgs e)
        {
            // 7 is tested before the single bits because it also has bits 1 and 2 set; with Mod 5,
            // SL is shown and bit 4 then adds "*SL2mm".
            if (Mod == 7)
                Te.Text = Modify.ToString();
            else if ((Mod & 1) == 1)
                Te.Text = Modify.SL.ToString();
            else if ((Mod & 2) == 2)
                Te.Text = ((JB_2ZJ)Modify.ToString().Replace('|', '/')).ToString();
            else
                Te.Text = "";

            if ((Mod & 4) == 4)
                Te.Text += "*" + Modify.SL2.ToString() + "mm";
        }

        private void Te_Validating(object sender, CancelEventArgs e)
        {
            // Mod is reset first so that each exit leaves only the flags of the branch that
            // matched; blank text leaves 0.
            Mod = 0;
            string te = Te.Text;

            if (string.IsNullOrWhiteSpace(te)) return;

            // Forms are tried in this order, and the first match wins: the whole value, the JB_2ZJ
            // part, "a*b", "*b", then a plain number.
            var mn = SL_2JB_2ZJ.Create(ref te, "MNHP");
            if (mn != null)
            {
                Mod = 7;
                Modify = mn.Value;
                Te.Text = Modify.ToString();
                return;
            }

            var jh = JB_2ZJ.Extract(ref te, false);
            if (jh != null)
            {
                Mod = 2;
                // The part gets a "1-" prefix so it converts through the same string form as the
                // initial "1-J".
                Modify = (SL_2JB_2ZJ)("1-" + jh);
                Te.Text = jh.ToString();
                return;
            }

            // For example, "600*120" sets SL to 600 and SL2 to 120, gives Mod 5, and cuts the text
            // down to the matched "600*120".
            if (Regex.IsMatch(te, @"(\d+)\*(\d+)"))
            {
                Mod = 5;
                var mc = Regex.Match(te, @"(?<a>\d+)\*(?<b>\d+)");
                Modify.SL = (int)Grand.Text.Val(mc.Groups["a"].Value);
                Modify.SL2 = (int)Grand.Text.Val(mc.Groups["b"].Value);
                Te.Text = mc.Value;
                return;
            }

            // For example, "*120" sets only SL2 to 120 and leaves SL unchanged.
            if (Regex.IsMatch(te, @"\*(\d+)"))
            {
                Mod = 4;
                var mc = Regex.Match(te, @"\*(?<b>\d+)");
                Modify.SL2 = (int)Grand.Text.Val(mc.Groups["b"].Value);
                Te.Text = mc.Value;
                return;
            }

            // A plain number above zero sets SL only; anything else clears the box.
            int tl = (int)Grand.Text.Val(te);
            if (tl > 0)
            {
                Mod = 1;
                Modify.SL = tl;
                Te.Text = tl.ToString();
            }
            else
            {
                Mod = 0;
                Te.Text = "";
            }
        }

        private void tBfz_z_Validating(object sender, CancelEventArgs e)
        {
            string ssz0 = tBfz_z.Text;
            var szj = (JB_2ZJ?)ssz0;
            // Text that does not convert is cleared.
            tBfz_z.Text = (szj == null) ? "" : szj.ToString();
        }

        private void tBfz_Validating(object sender, CancelEventArgs e)
        {
            int tzl = (int)Grand.Text.Val(tBfz.Text);
            tBfz.Text = (tzl > 0) ? tzl.ToString() : "";
        }

        /// <summary>
        /// Empty, because the button's DialogResult of OK is what closes the dialog.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
        }


        #region Windows Form Designer generated code

        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Te = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.gBWall = new System.Windows.Forms.GroupBox();
            this.tBfz = new System.Windows.Forms.TextBox();
            this.cBfz = new System.Windows.Forms.CheckBox();
            this.tBfz_z = new System.Windows.Forms.TextBox();
            this.cBfz_z = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.gBWall.SuspendLayout();
            this.SuspendLayout();
            // 
            // Te
            // 
            this.Te.Location = new System.Drawing.Point(59, 12);
            this.Te.Name = "Te";
            this.Te.Size = new System.Drawing.Size(100, 21);
            this.Te.TabIndex = 0;
            this.Te.Text = "MNHP";
            this.Te.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Te.Validating += new System.ComponentModel.CancelEventHandler(this.Te_Validating);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "型  号";
            // 
            // gBWall
            // 
            this.gBWall.Controls.Add(this.tBfz);
            this.gBWall.Controls.Add(this.cBfz);
            this.gBWall.Controls.Add(this.tBfz_z);
            this.gBWall.Controls.Add(this.cBfz_z);
            this.gBWall.Location = new System.Drawing.Point(17, 51);
            this.gBWall.Name = "gBWall";
            this.gBWall.Size = new System.Drawing.Size(142, 92);
            this.gBWall.TabIndex = 2;
            this.gBWall.TabStop = false;
            this.gBWall.Text = "梁端";
            // 
            // tBfz
            // 
            this.tBfz.Location = new System.Drawing.Point(79, 60);
            this.tBfz.Name = "tBfz";
            this.tBfz.Size = new System.Drawing.Size(36, 21);
            this.tBfz.TabIndex = 3;
            this.tBfz.Text = "120";
            this.tBfz.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tBfz.Validating += new System.ComponentModel.CancelEventHandler(this.tBfz_Validating);
            // 
            // cBfz
            // 
            this.cBfz.AutoSize = true;
            this.cBfz.Location = new System.Drawing.Point(27, 63);
            this.cBfz.Name = "cBfz";
            this.cBfz.Size = new System.Drawing.Size(48, 16);
            this.cBfz.TabIndex = 2;
            this.cBfz.Text = "长度";
            this.cBfz.UseVisualStyleBackColor = true;
            // 
            // tBfz_z
            // 
            this.tBfz_z.Location = new System.Drawing.Point(79, 26);
            this.tBfz_z.Name = "tBfz_z";
            this.tBfz_z.Size = new System.Drawing.Size(36, 21);
            this.tBfz_z.TabIndex = 1;
            this.tBfz_z.Text = "J";
            this.tBfz_z.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tBfz_z.Validating += new System.ComponentModel.CancelEventHandler(this.tBfz_z_Validating);
            // 
            // cBfz_z
            // 
            this.cBfz_z.AutoSize = true;
            this.cBfz_z.Location = new System.Drawing.Point(27, 29);
            this.cBfz_z.Name = "cBfz_z";
            this.cBfz_z.Size = new System.Drawing.Size(48, 16);
            this.cBfz_z.TabIndex = 0;
            this.cBfz_z.Text = "种类";
            this.cBfz_z.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(45, 159);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(88, 23);
            this.button1.TabIndex = 3;
            this.button1.Text = "确  定";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // WallModifyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(177, 194);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.gBWall);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.Te);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WallModifyForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "造型设置";
            this.Load += new System.EventHandler(this.WallModifyForm_Load);
            this.gBWall.ResumeLayout(false);
            this.gBWall.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
