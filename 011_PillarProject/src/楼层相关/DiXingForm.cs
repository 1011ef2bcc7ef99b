using System;
using System.Drawing;
using System.Windows.Forms;

namespace PillarProject.楼层相关
{
    /// <summary>
    /// Terrain (底形) dialog of the main window: the kind of shape to draw (trapezoid pit by
    /// window, polygon cut by a slope, or a rotated platform/trench) and its sizes. OK keeps the
    /// values in the fields that HuiZhiDiXing reads; the polygon choice is kept static.
    /// </summary>
    internal class DiXingForm : Form
    {
        internal static bool fPolygonStum;
        // The caller makes a new dialog each time; the last values entered are offered again.
        private static readonly int[] sLast = new int[5];

        internal bool fFrustrum = true;
        internal int mFruLevel;
        internal int mFruBanHou;
        internal int mFruOff;
        internal int mFruHei;
        internal int mFruAng;

        private readonly RadioButton[] mKinds;
        private readonly NumericUpDown[] mNums;

        internal DiXingForm()
        {
            Text = "底形";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(300, 250);

            string[] kinds = { "梯形", "多边形", "平台" };
            mKinds = new RadioButton[kinds.Length];
            for (int i = 0; i < kinds.Length; i++)
            {
                mKinds[i] = new RadioButton { Text = kinds[i], Location = new Point(12 + 90 * i, 10), AutoSize = true };
                Controls.Add(mKinds[i]);
            }
            mKinds[fPolygonStum ? 1 : 0].Checked = true;

            // Heights and offsets in mm; the slope is an angle in degrees, or above 90 its length.
            string[] names = { "顶标高", "板厚", "偏移", "高度", "坡度" };
            mNums = new NumericUpDown[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                Controls.Add(new Label { Text = names[i], Location = new Point(12, 44 + 30 * i), AutoSize = true });
                mNums[i] = new NumericUpDown { Location = new Point(100, 40 + 30 * i), Width = 180, Minimum = -100000, Maximum = 100000, Value = sLast[i] };
                Controls.Add(mNums[i]);
            }

            var ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Location = new Point(120, 205) };
            var cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new Point(205, 205) };
            ok.Click += delegate
            {
                fFrustrum = mKinds[0].Checked;
                fPolygonStum = mKinds[1].Checked;
                mFruLevel = (int)mNums[0].Value;
                mFruBanHou = (int)mNums[1].Value;
                mFruOff = (int)mNums[2].Value;
                mFruHei = (int)mNums[3].Value;
                mFruAng = (int)mNums[4].Value;
                for (int i = 0; i < sLast.Length; i++)
                    sLast[i] = (int)mNums[i].Value;
            };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
