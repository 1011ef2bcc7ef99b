using System;
using System.Windows.Forms;

namespace PillarProject
{
    /// <summary>
    /// Dialog of the project's wall starter-bar settings (墙柱插筋设置, FloorGridView.mWallSetting):
    /// the two staggered end offsets and the top and bottom hook lengths. OK writes the four values
    /// into the setting; walls drawn afterwards take them (PillarForm.HuiZhiQiang2). The setting is
    /// the project's, so the floor current when the dialog opens changes nothing in it.
    /// </summary>
    internal class WallSettingForm : Form
    {
        private readonly WallSetting mSetting;
        private NumericUpDown numericUpDown1;
        private NumericUpDown numericUpDown2;
        private NumericUpDown numericUpDown3;
        private NumericUpDown numericUpDown4;
        private Button button1;
        private Button button2;

        internal WallSettingForm(WallSetting setting, PillarFloor floor)
        {
            InitializeComponent();
            mSetting = setting;
            SetValue(numericUpDown1, setting.mGaoZhuang);
            SetValue(numericUpDown2, setting.mDiZhuang);
            SetValue(numericUpDown3, setting.mTopGou);
            SetValue(numericUpDown4, setting.mBotGou);
        }

        private static void SetValue(NumericUpDown box, int value)
        {
            box.Value = Math.Max(box.Minimum, Math.Min(box.Maximum, value));
        }

        private void button1_Click(object sender, EventArgs e)
        {
            mSetting.mGaoZhuang = (int)numericUpDown1.Value;
            mSetting.mDiZhuang = (int)numericUpDown2.Value;
            mSetting.mTopGou = (int)numericUpDown3.Value;
            mSetting.mBotGou = (int)numericUpDown4.Value;
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            // The keys the setting is saved under (WallSetting.WriteXml) name the boxes. Hook
            // lengths may be negative (bent the other way); VertSteelWall keeps 14 bits of them.
            string[] names = { "高桩", "低桩", "上弯钩", "下弯钩" };
            NumericUpDown[] boxes = new NumericUpDown[4];
            for (int i = 0; i < 4; i++)
            {
                Controls.Add(new Label { Text = names[i], AutoSize = true, Location = new System.Drawing.Point(10, 14 + 30 * i) });
                boxes[i] = new NumericUpDown { Location = new System.Drawing.Point(80, 10 + 30 * i), Size = new System.Drawing.Size(100, 25), Minimum = i < 2 ? -100000 : -16383, Maximum = i < 2 ? 100000 : 16383 };
                Controls.Add(boxes[i]);
            }
            numericUpDown1 = boxes[0];
            numericUpDown2 = boxes[1];
            numericUpDown3 = boxes[2];
            numericUpDown4 = boxes[3];
            button1 = new Button { Text = "确定", Location = new System.Drawing.Point(10, 132), Size = new System.Drawing.Size(80, 26) };
            button2 = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(100, 132), Size = new System.Drawing.Size(80, 26) };
            button1.Click += button1_Click;
            Controls.AddRange(new Control[] { button1, button2 });
            AcceptButton = button1;
            CancelButton = button2;
            ClientSize = new System.Drawing.Size(194, 170);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "墙柱插筋设置";
        }
    }
}
