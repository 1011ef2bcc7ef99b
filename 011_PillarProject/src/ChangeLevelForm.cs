using System;
using System.Windows.Forms;

namespace PillarProject
{
    /// <summary>
    /// Drop-down of 改标高 (bottom, message 1034 → ChangeLevel) and 改顶标高 (top, message 1035 →
    /// ChangeLevel2). Fixed keeps the splice positions where they are; JiChuBotFix moves the
    /// starter lengths with the level. 确定 keeps the choices and starts the main window's command.
    /// </summary>
    internal class ChangeLevelForm : Form
    {
        internal static bool Fixed = true;
        internal static bool JiChuBotFix;

        private readonly bool mBottom;
        private readonly CheckBox checkBox1 = new CheckBox { Text = "接头位置不变", AutoSize = true, Location = new System.Drawing.Point(10, 10) };
        private readonly CheckBox checkBox2 = new CheckBox { Text = "插筋长度随动", AutoSize = true, Location = new System.Drawing.Point(10, 34) };
        private readonly Button button1 = new Button { Text = "确定", Location = new System.Drawing.Point(10, 62), Size = new System.Drawing.Size(72, 26) };

        internal ChangeLevelForm(bool bottom)
        {
            mBottom = bottom;
            checkBox1.Checked = Fixed;
            checkBox2.Checked = JiChuBotFix;
            button1.Click += button1_Click;
            Controls.AddRange(new Control[] { checkBox1, checkBox2, button1 });
            ClientSize = new System.Drawing.Size(150, 98);
            ShowInTaskbar = false;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Fixed = checkBox1.Checked;
            JiChuBotFix = checkBox2.Checked;
            (Parent as ToolStripDropDown)?.Close();
            Grand.API.PostMessage(PillarForm.Hwnd, mBottom ? 1034 : 1035, 0, 0);
        }
    }
}
