/*
 * Shows a reporter's log buffers as rows in an owner-drawn list and, when enabled, lets a
 * double-click pan and zoom the current drawing onto a row's model. LoadLog fills the list and
 * records the hash code and parent title of the current drawing. this_Jump later asks
 * getCanShowEntity for the current drawing again and animates the view only if that hash still
 * matches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Logging.Buffers;
using App.Logging.Model;
using App.Logging.Reporting;
using BeamSettings;
using LogViewer;

namespace UtilityBeam
{
    public class errorMsg : Form
    {
        /// <summary>
        /// Hash code of the drawing captured at load; -1 disables jumping.
        /// </summary>
        private int mHashCode = -1;

        /// <summary>
        /// Parent form title of that drawing, used only in the mismatch message.
        /// </summary>
        private string mParentName = "";

        public errorMsg()
        {
            this.mHashCode = -1;
            this.mParentName = "";
            this.components = null;
            this.InitializeComponent();
        }

        internal void LoadLog(string poTitle, LogReporter poItem, bool pbCanDoubleClick)
        {
            base.Text = poTitle;
            if (pbCanDoubleClick)
            {
                this.logList.DoubleClick += new EventHandler(this.this_Jump);
                Snow.SnowDraw snowDraw = null;
                // snowDraw stays null unless the current entity qualifies.
                this.mHashCode = this.getCanShowEntity(ref snowDraw);
                this.mParentName = snowDraw?.Parent?.Text ?? ""; // no canvas to jump to: mHashCode is -1
            }
            else
            {
                this.logList.DoubleClick += null;
                this.mHashCode = -1;
            }
            this.logList.ShowMarker = pbCanDoubleClick;
            this.logList.Items.Clear();
            // Each buffer yields one header row marked Success (BianHao followed by GarvoriaName),
            // then its entries; two buffers with 3 and 1 entries give 6 rows.
            foreach (LogBuffer logBuffer in poItem.Buffers)
            {
                this.logList.Items.Add(new LogListBoxItem(logBuffer.View, new LogEntry(logBuffer.View.BianHao + logBuffer.View.GarvoriaName, LogType.Success)));
                List<LogEntry> list = logBuffer.GetEntries();
                list.ForEach(delegate (LogEntry oItem)
                {
                    this.logList.Items.Add(new LogListBoxItem(null, oItem));
                });
            }
        }

        private void errorMsg_SizeChanged(object sender, EventArgs e)
        {
            this.logList.Refresh();
        }

        private void this_Jump(object sender, EventArgs e)
        {
            // Jumping was not enabled, or no qualifying drawing existed at load.
            if (this.mHashCode == -1)
            {
                return;
            }
            LogListBoxItem logListBoxItem = (LogListBoxItem)this.logList.SelectedItem;
            if (logListBoxItem == null || logListBoxItem.GarvoriaModel == null)
            {
                return;
            }
            Snow.SnowDraw snowDraw = null;
            int canShowEntity = this.getCanShowEntity(ref snowDraw);
            // A different hash means the current drawing is no longer the one loaded, so the
            // stored rows may not belong to it.
            if (this.mHashCode != canShowEntity)
            {
                MessageBox.Show("该子框体已不属于【" + this.mParentName + "】框体，请刷新后再试！");
                return;
            }
            Grand.Bound2d bound2d = GeometryHelpers.ToBound2d(logListBoxItem.GarvoriaModel.BoundingBox());
            // The beam is made visible so it shows once the view arrives.
            logListBoxItem.GarvoriaModel.Visible = true;
            Grand.Matrax3d showMatrax = snowDraw.GetShowMatrax();
            Grand.Point2d point2d = new Grand.Point2d(showMatrax.V12, showMatrax.V13);
            Grand.Point2d mPoint = bound2d.MPoint;
            // V12/V13 are moved toward the negated centre of the model's bounds, split into ten
            // equal steps along the unit direction.
            Grand.Vector2d vector2d = new Grand.Point2d(-mPoint.X, -mPoint.Y) - point2d;
            double num = vector2d.Length() / 10.0;
            vector2d = vector2d.Normal();
            // Target scale fits the bounds in the client area: a 200x100 box in an 800x400 view
            // gives max(0.25, 0.25) = 0.25; from V15 = 1.0 each step adds -0.075.
            double num2 = Math.Max(bound2d.Height / (double)snowDraw.ClientSize.Height, bound2d.Width / (double)snowDraw.ClientSize.Width);
            double num3 = (num2 - showMatrax.V15) / 10.0;
            // Ten steps with 50 ms pauses take about half a second on the calling thread.
            for (int i = 0; i < 10; i++)
            {
                point2d += vector2d * num;
                showMatrax.V12 = point2d.X;
                showMatrax.V13 = point2d.Y;
                showMatrax.V15 += num3;
                snowDraw.SetShowMatrax(showMatrax);
                System.Threading.Thread.Sleep(50);
            }
        }

        private int getCanShowEntity(ref Snow.SnowDraw poDraw)
        {
            Snow.SnowDraw snowDraw = (Snow.SnowDraw)Snow.SnowAttribute.Command("get_current_entity", null);
            // Only a SnowDraw with this exact Name counts; anything else reports -1 and leaves
            // poDraw untouched.
            if (snowDraw == null || (snowDraw != null && snowDraw.Name != "#7BLJ0HFDP6"))
            {
                return -1;
            }
            poDraw = snowDraw;
            return snowDraw.EntitySHashCode;
        }

        protected override void Dispose(bool disposing)
        {
            // components is null unless something assigns it, so only the base form is disposed
            // then.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.logList = new LogItemListBox();
            base.SuspendLayout();
            this.logList.ShowMarker = false;
            this.logList.Dock = DockStyle.Fill;
            this.logList.DrawMode = DrawMode.OwnerDrawFixed;
            this.logList.FormattingEnabled = true;
            this.logList.ItemHeight = 22;
            this.logList.Location = new Point(0, 0);
            this.logList.Name = "logList";
            this.logList.Size = new Size(542, 189);
            this.logList.TabIndex = 3;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(542, 189);
            base.Controls.Add(this.logList);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.MinimumSize = new Size(300, 200);
            base.Name = "errorMsg";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            this.Text = "断面检查提示";
            base.TopMost = true;
            base.SizeChanged += new EventHandler(this.errorMsg_SizeChanged);
            base.ResumeLayout(false);
        }

        private IContainer components;
        private LogItemListBox logList;
    }
}
