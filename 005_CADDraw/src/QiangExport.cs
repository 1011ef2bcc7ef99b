using System.Drawing;
using System.Windows.Forms;

namespace CADDraw
{
    /// <summary>
    /// Options of the wall bar export (ExportToLb), read after OK: Text1 a length handed to the
    /// tie-bar rows (blank or not a number counts as 0), Text2 the cover taken off the wall thickness
    /// for the tie size, SJGJ whether the upper-section bars are listed, IsKouJian whether the
    /// lower-section bars are listed with their deduction.
    /// </summary>
    public class QiangExport : Form
    {
        private readonly TextBox text1Box = new TextBox { Bounds = new Rectangle(100, 12, 120, 21) };
        private readonly TextBox text2Box = new TextBox { Bounds = new Rectangle(100, 40, 120, 21), Text = "40" };
        private readonly CheckBox sjgjBox = new CheckBox { Text = "上节钢筋", Bounds = new Rectangle(12, 70, 100, 20) };
        private readonly CheckBox kouJianBox = new CheckBox { Text = "扣减", Bounds = new Rectangle(120, 70, 100, 20) };

        public QiangExport()
        {
            Text = "导出";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(236, 130);
            Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Bounds = new Rectangle(40, 98, 75, 24) };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(125, 98, 75, 24) };
            Controls.AddRange(new System.Windows.Forms.Control[]
            {
                new Label { Text = "长度", Bounds = new Rectangle(12, 15, 85, 18) }, text1Box,
                new Label { Text = "保护层", Bounds = new Rectangle(12, 43, 85, 18) }, text2Box,
                sjgjBox, kouJianBox, ok, cancel
            });
            AcceptButton = ok;
            CancelButton = cancel;
            // The tie size is computed from Text2, so OK is refused while it is not a whole number.
            FormClosing += (s, e) =>
            {
                if (DialogResult == DialogResult.OK && !int.TryParse(Text2, out _))
                {
                    e.Cancel = true;
                    text2Box.Focus();
                }
            };
        }

        public string Text1 => text1Box.Text.Trim();

        public string Text2 => text2Box.Text.Trim();

        public bool SJGJ => sjgjBox.Checked;

        public bool IsKouJian => kouJianBox.Checked;
    }
}
