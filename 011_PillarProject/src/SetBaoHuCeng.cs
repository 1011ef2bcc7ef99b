/*
 * Shows five top-closure values and writes them back on OK to the place they were read from: the
 * static defaults, or one column editor's fields. Only whether mEditForm was set decides which, so
 * the constructor used fixes the mode for the life of the window.
 */
using System;
using System.Windows.Forms;

namespace PillarProject
{
    /// <summary>
    /// Top closure (封顶) options: no closure where a bar above links on, straight anchorage inside
    /// the column above, straight anchorage of non-corner bars, the hook text and the cover.
    /// As a dialog (main window's 封顶) OK keeps the choices in the static fields. Opened from the
    /// column editor's 抱弯 button it edits that editor's values, and OK posts message 1034 there,
    /// which starts the editor's FengDing command.
    /// </summary>
    internal class SetBaoHuCeng : Form
    {
        /// <summary>
        /// These defaults are shared by every dialog-mode instance for the whole process. Editor
        /// mode never writes them and reads only mWanGou, as the fallback when the editor's hook
        /// text is null.
        /// </summary>
        internal static bool mZhiFengNoLink = true;
        internal static bool mNeiBuZhiMao = true;
        internal static bool mFeiJiaoZhiMao = true;
        internal static string mWanGou = "12d";
        internal static int mBaoHu = 50;

        private readonly StickEditForm mEditForm;
        private CheckBox checkBox1;
        private CheckBox checkBox2;
        private CheckBox checkBox3;
        private TextBox textBox1;
        private NumericUpDown numericUpDown1;
        private Button button1;
        private Button button2;

        internal SetBaoHuCeng()
        {
            InitializeComponent();
            SetValues(mZhiFengNoLink, mNeiBuZhiMao, mFeiJiaoZhiMao, mWanGou, mBaoHu);
        }

        internal SetBaoHuCeng(StickEditForm form)
        {
            InitializeComponent();
            mEditForm = form;
            SetValues(form._fZhiFengNoLink, form._fNeiBuZhiMao, form._fFeiJiaoZhiMao, form._fWanGou ?? mWanGou, form._fBaoHu);
        }

        private void SetValues(bool noLink, bool neiBu, bool feiJiao, string wanGou, int baoHu)
        {
            checkBox1.Checked = noLink;
            checkBox2.Checked = neiBu;
            checkBox3.Checked = feiJiao;
            textBox1.Text = wanGou;
            // NumericUpDown.Value throws outside Minimum..Maximum (0..500 here), so the stored
            // cover is clamped first: 600 shows as 500 and -5 as 0.
            numericUpDown1.Value = Math.Max(numericUpDown1.Minimum, Math.Min(numericUpDown1.Maximum, baoHu));
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (mEditForm == null)
            {
                mZhiFengNoLink = checkBox1.Checked;
                mNeiBuZhiMao = checkBox2.Checked;
                mFeiJiaoZhiMao = checkBox3.Checked;
                // Surrounding spaces are dropped, and an empty box is stored as an empty string
                // rather than replaced by the default.
                mWanGou = textBox1.Text.Trim();
                mBaoHu = (int)numericUpDown1.Value;
                // Setting DialogResult is what ends the modal dialog. Editor mode sets none and
                // relies on closing the drop-down host instead.
                DialogResult = DialogResult.OK;
                return;
            }
            mEditForm._fZhiFengNoLink = checkBox1.Checked;
            mEditForm._fNeiBuZhiMao = checkBox2.Checked;
            mEditForm._fFeiJiaoZhiMao = checkBox3.Checked;
            mEditForm._fWanGou = textBox1.Text.Trim();
            mEditForm._fBaoHu = (int)numericUpDown1.Value;
            (Parent as ToolStripDropDown)?.Close();
            // All editor fields are written above before this message is posted, so whatever
            // handles 1034 reads the new values. The drop-down host, if there is one, has already
            // been asked to close.
            Grand.API.PostMessage(mEditForm.Handle, 1034, 0, 0);
        }

        private void InitializeComponent()
        {
            checkBox1 = new CheckBox { Text = "有上层连接不封顶", AutoSize = true, Location = new System.Drawing.Point(10, 10) };
            checkBox2 = new CheckBox { Text = "内部直锚", AutoSize = true, Location = new System.Drawing.Point(10, 34) };
            checkBox3 = new CheckBox { Text = "非角筋直锚", AutoSize = true, Location = new System.Drawing.Point(10, 58) };
            Label label1 = new Label { Text = "弯钩", AutoSize = true, Location = new System.Drawing.Point(10, 88) };
            textBox1 = new TextBox { Location = new System.Drawing.Point(70, 84), Size = new System.Drawing.Size(90, 25) };
            Label label2 = new Label { Text = "保护层", AutoSize = true, Location = new System.Drawing.Point(10, 118) };
            numericUpDown1 = new NumericUpDown { Location = new System.Drawing.Point(70, 114), Size = new System.Drawing.Size(90, 25), Maximum = 500 };
            button1 = new Button { Text = "确定", Location = new System.Drawing.Point(10, 148), Size = new System.Drawing.Size(72, 26) };
            button2 = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(88, 148), Size = new System.Drawing.Size(72, 26) };
            button1.Click += button1_Click;
            button2.Click += (s, e) => (Parent as ToolStripDropDown)?.Close();
            AcceptButton = button1;
            CancelButton = button2;
            ClientSize = new System.Drawing.Size(172, 184);
            Controls.AddRange(new Control[] { checkBox1, checkBox2, checkBox3, label1, textBox1, label2, numericUpDown1, button1, button2 });
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
