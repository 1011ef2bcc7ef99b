using System.Drawing;
using System.Windows.Forms;

namespace CADTool
{
    /// <summary>
    /// 文本框: shows picked data (table rows, lengths, sums) as text that the user can edit and copy.
    /// </summary>
    public class wenbenkuangForm : Form
    {
        private TextBox textBox1;

        public wenbenkuangForm(string text)
        {
            this.textBox1 = new TextBox();
            this.textBox1.Multiline = true;
            this.textBox1.ScrollBars = ScrollBars.Both;
            this.textBox1.WordWrap = false;
            this.textBox1.Dock = DockStyle.Fill;
            this.textBox1.Text = text;
            this.Controls.Add(this.textBox1);
            this.ClientSize = new Size(480, 320);
            this.Text = "文本框";
            this.TopMost = true;
            this.StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
