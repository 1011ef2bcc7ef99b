using System;
using System.Windows.Forms;

namespace PillarProject
{
    /// <summary>
    /// The joint type and length shown in a drop-down by the joint buttons of the column editor (target 0),
    /// the old connection diagram (1) and the new one (2). 确定 keeps them in the statics, closes the
    /// drop-down and posts 2003 to the target's window, whose WndProc starts its joint-change command;
    /// the commands read mType and evaluate mLength with their own variables.
    /// </summary>
    internal class SetJieTouControl : UserControl
    {
        /// <summary>The joint type: 1 对焊, 2 套筒, 3 搭接, 4 单面焊, 5 双面焊 (the types of LinkSetGridView's menu).</summary>
        internal static int mType = 1;
        /// <summary>The joint length expression.</summary>
        internal static string mLength = "";

        private readonly int mTarget;
        private readonly ComboBox comboBox1 = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(70, 8), Size = new System.Drawing.Size(100, 20) };
        private readonly TextBox textBox1 = new TextBox { Location = new System.Drawing.Point(70, 36), Size = new System.Drawing.Size(100, 21) };
        private readonly Button button1 = new Button { Text = "确定", Location = new System.Drawing.Point(98, 64), Size = new System.Drawing.Size(72, 26) };

        internal SetJieTouControl(int target)
        {
            mTarget = target;
            comboBox1.Items.AddRange(new object[] { "对焊", "套筒", "搭接", "单面焊", "双面焊" });
            comboBox1.SelectedIndex = Math.Max(0, Math.Min(comboBox1.Items.Count - 1, mType - 1));
            textBox1.Text = mLength;
            button1.Click += button1_Click;
            Controls.AddRange(new Control[]
            {
                new Label { Text = "接头类型", AutoSize = true, Location = new System.Drawing.Point(8, 12) }, comboBox1,
                new Label { Text = "长度", AutoSize = true, Location = new System.Drawing.Point(8, 40) }, textBox1, button1
            });
            Size = new System.Drawing.Size(180, 98);
        }

        /// <summary>The window that starts the joint change: the column editor, the old or the new connection diagram.</summary>
        private IntPtr TargetHandle
        {
            get
            {
                if (mTarget == 1) return 连接示意Form.mHwnd;
                if (mTarget == 2) return 竖向视图.连接示意图新.SignalForm.mHwnd;
                return StickEditForm.Hwnd;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            mType = comboBox1.SelectedIndex + 1;
            mLength = textBox1.Text.Trim();
            (Parent as ToolStripDropDown)?.Close();
            Grand.API.PostMessage(TargetHandle, 2003, 0, 0);
        }
    }
}
