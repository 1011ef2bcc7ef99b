using System;
using System.Windows.Forms;

namespace PillarProject
{
    /// <summary>
    /// The popup of the main window's 其他 box: extra steps applied to columns placed while the box
    /// is checked (starters straight to the top, top closure), and whether the box unchecks itself
    /// after one placement. The choices are static, so they hold for every floor.
    /// </summary>
    internal class OtherSetControl : UserControl
    {
        internal static bool fChaJinDaoDing;
        internal static bool fFengDing;
        internal static bool fOnlyOnce;

        private readonly CheckBox mChaJin = new CheckBox();
        private readonly CheckBox mFengDing = new CheckBox();
        private readonly CheckBox mOnce = new CheckBox();

        internal OtherSetControl(PillarFloor floor)
        {
            Label title = new Label { Text = floor.Name, AutoSize = true, Location = new System.Drawing.Point(6, 6) };
            Add(mChaJin, "插筋一次到顶", fChaJinDaoDing, 28, (b) => fChaJinDaoDing = b);
            Add(mFengDing, "封顶", fFengDing, 52, (b) => fFengDing = b);
            Add(mOnce, "仅用一次", fOnlyOnce, 76, (b) => fOnlyOnce = b);
            Controls.Add(title);
            Size = new System.Drawing.Size(140, 102);
        }

        private void Add(CheckBox box, string text, bool value, int top, Action<bool> set)
        {
            box.Text = text;
            box.Checked = value;
            box.AutoSize = true;
            box.Location = new System.Drawing.Point(6, top);
            box.CheckedChanged += (s, e) => set(box.Checked);
            Controls.Add(box);
        }
    }
}
