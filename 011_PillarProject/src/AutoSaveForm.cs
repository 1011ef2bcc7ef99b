/*
 * Edits the building's prompt interval in minutes. The constructor shows FloorGridView.Internal
 * clamped to the box's 1–1440 range, and closing the form by either button writes a changed value
 * back.
 */
using System;
using System.Windows.Forms;

namespace PillarProject
{
    /// <summary>
    /// The prompt the main window's timer shows every FloorGridView.Internal minutes: OK saves the
    /// project (the caller does), Cancel skips this time. The minutes box sets the building's
    /// interval either way, which restarts the timer through FloorGridView.ChangeTimer.
    /// </summary>
    internal class 自动保存 : Form
    {
        private FloorGridView mBuilding;

        private NumericUpDown numericUpDown1;
        private Button button1;
        private Button button2;

        internal 自动保存(FloorGridView building)
        {
            InitializeComponent();
            mBuilding = building;
            // NumericUpDown throws when Value is outside its range, so the stored value is clamped
            // first: a stored 0 shows as 1.
            numericUpDown1.Value = Math.Max(numericUpDown1.Minimum, Math.Min(numericUpDown1.Maximum, building.Internal));
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // This runs on OK and Cancel alike, so a clamped value is stored as well: a stored 0
            // becomes 1 after any close.
            if ((int)numericUpDown1.Value != mBuilding.Internal)
            {
                mBuilding.Internal = (int)numericUpDown1.Value;
            }
            base.OnFormClosed(e);
        }

        private void InitializeComponent()
        {
            numericUpDown1 = new NumericUpDown();
            button1 = new Button();
            button2 = new Button();
            ((System.ComponentModel.ISupportInitialize)numericUpDown1).BeginInit();
            SuspendLayout();
            // Minutes between prompts; a timer interval must be at least one minute here.
            numericUpDown1.Location = new System.Drawing.Point(12, 12);
            numericUpDown1.Minimum = 1;
            numericUpDown1.Maximum = 1440;
            numericUpDown1.Name = "numericUpDown1";
            numericUpDown1.Size = new System.Drawing.Size(120, 25);
            numericUpDown1.TabIndex = 0;
            button1.DialogResult = DialogResult.OK;
            button1.Location = new System.Drawing.Point(12, 48);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(76, 28);
            button1.TabIndex = 1;
            button1.Text = "button1";
            button1.UseVisualStyleBackColor = true;
            button2.DialogResult = DialogResult.Cancel;
            button2.Location = new System.Drawing.Point(96, 48);
            button2.Name = "button2";
            button2.Size = new System.Drawing.Size(76, 28);
            button2.TabIndex = 2;
            button2.Text = "button2";
            button2.UseVisualStyleBackColor = true;
            AcceptButton = button1;
            CancelButton = button2;
            ClientSize = new System.Drawing.Size(184, 88);
            Controls.Add(numericUpDown1);
            Controls.Add(button1);
            Controls.Add(button2);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "自动保存";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "自动保存";
            ((System.ComponentModel.ISupportInitialize)numericUpDown1).EndInit();
            ResumeLayout(false);
        }
    }
}
