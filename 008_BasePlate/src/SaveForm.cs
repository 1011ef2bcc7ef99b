using System;
using System.Drawing;
using System.Windows.Forms;

namespace BasePlate
{
    /// <summary>
    /// The backup (auto-save) window: the host's timer opens it every interval and the ribbon button on demand.
    /// It sets the timer's interval in minutes and whether it runs, and saves the scheme through the host's save.
    /// </summary>
    public class SaveForm : Form
    {
        private readonly Timer timer;
        private readonly Action save;
        private readonly NumericUpDown minutes = new NumericUpDown { Minimum = 3, Maximum = 60, Location = new Point(150, 12), Width = 60 };
        private readonly CheckBox enabled = new CheckBox { Text = "定时备份", Location = new Point(12, 42), AutoSize = true };

        public SaveForm(Timer timer, Action save)
        {
            this.timer = timer;
            this.save = save;
            Text = "软件备份设置";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(230, 110);
            minutes.Value = Math.Max(minutes.Minimum, Math.Min(minutes.Maximum, timer.Interval / 60000));
            enabled.Checked = timer.Enabled;
            Button ok = new Button { Text = "保存", Location = new Point(40, 72) };
            Button cancel = new Button { Text = "取消", Location = new Point(130, 72) };
            ok.Click += (s, e) => { Apply(); save(); Close(); };
            cancel.Click += (s, e) => Close();
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { new Label { Text = "备份间隔（分钟）", Location = new Point(12, 15), AutoSize = true }, minutes, enabled, ok, cancel });
        }

        /// <summary>Puts the chosen interval and on/off state on the host's timer.</summary>
        internal void Apply()
        {
            timer.Interval = (int)minutes.Value * 60000;
            timer.Enabled = enabled.Checked;
        }
    }
}
