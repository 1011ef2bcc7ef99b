/*
 * A small dialog for editing multi-line text. It holds the text in the \P-separated form used by
 * the caller and shows it with real line breaks while editing. The OK button closes it with
 * DialogResult.OK.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UtilityBeam
{
    public class SetupFormPai : Form
    {
        private IContainer components;

        public Button button_shili;

        private Button button_OK;

        private TextBox textBox2;

        public SetupFormPai()
        {
            this.components = null;
            this.InitializeComponent();
        }


        public string GetText
        {
            get
            {
                // Trims the text and turns each CRLF back into a literal \P marker, the reverse of
                // the constructor.
                return this.textBox2.Text.Trim().Replace("\r\n","\\P");
            }
        }

        public SetupFormPai(string TxtName, string txt)
        {
            this.components = null;
            this.InitializeComponent();
            this.Text = TxtName;
            // Each literal \P marker becomes a CRLF so the text box shows separate lines.
            this.textBox2.Text = txt.Replace("\\P", "\r\n");
        }

        private void Button_shili_Click(object sender, System.EventArgs e)
        {
            this.textBox2.Text = "";
            string[] texts = { "多排长桁底腹筋：", 
                 "上排:\\P底筋:4-D25\\P腹筋:2-D25-2排\\P下排:\\P底筋:\\P腹筋:2-D25-2排", 
                 "箱内底筋：" ,
            "横向:4-D25"
            };
            // The sample strings are appended one after another as they stand, with no separators
            // added and their \P markers left as text.
            foreach (string t in texts) this.textBox2.AppendText(t);
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.button_shili = new Button();
            this.button_OK = new Button();
            this.textBox2 = new TextBox();

            this.SuspendLayout();

            // button_shili

            this.button_shili.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.button_shili.BackColor = Color.DarkGray;
            this.button_shili.ForeColor = Color.White;

            this.button_shili.Location = new Point(366, 149);
            this.button_shili.Name = "button_1";
            this.button_shili.Size = new System.Drawing.Size(45, 22);
            this.button_shili.TabIndex = 90;
            this.button_shili.Text = "示例";
            this.button_shili.UseVisualStyleBackColor = false;
            this.button_shili.Click += new System.EventHandler(this.Button_shili_Click);
            // button_OK

            this.button_OK.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.button_OK.DialogResult = DialogResult.OK;
            this.button_OK.Location = new System.Drawing.Point(417, 149);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(54, 23);
            this.button_OK.TabIndex = 89;
            this.button_OK.Text = "确定";
            this.button_OK.UseVisualStyleBackColor = true;
            // textBox2

            this.textBox2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            this.textBox2.Location = new Point(5, 7);
            this.textBox2.Multiline = true;
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(484, 140);
            this.textBox2.TabIndex = 86;
            // SetupFormPai
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(494, 174);
            this.Controls.Add(this.button_shili);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.textBox2);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(800, 350);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(300, 150);
            this.Name = "SetupForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "布置穿箱内钢筋";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
