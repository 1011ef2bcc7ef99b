/*
 * Keeps two saved pick lists, the "Quick1" list of SL_JB_ZJ values shown in listBox1 and the
 * "Quick2" list of JB_2ZJ_2JJ values shown in listBox2, both read from and written to
 * ConfigKeeper. The static LoadA and LoadB add a value to a saved list. When the list changed and
 * the static Quick instance is live, they send message 1025 with WParam 1 or 2, and WndProc then
 * reloads that box through Load1 or Load2. Left-clicking an entry hands it to the owning
 * PatternForm, and right-clicking offers a delete that rewrites the saved list from what remains
 * in the box.
 */
using Grand;

namespace PillarOper
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    class QuickForm : Form
    {
        /// <summary>
        /// Target of the reload messages sent by LoadA and LoadB; they skip sending when it is null
        /// or disposed.
        /// </summary>
        internal static QuickForm Quick;

        /// <summary>
        /// Set true by the constructor and cleared only when the user closes the window, so a close
        /// for any other reason leaves it true.
        /// </summary>
        internal static bool IsShow;

        /// <summary>
        /// Null until the first close; after that QuickForm_Load applies it, so a new instance
        /// reopens where the last one closed during this process.
        /// </summary>
        internal static Rectangle? QRECT;

        /// <summary>
        /// Receives clicked entries; it is assigned last in the constructor, after both lists are
        /// filled.
        /// </summary>
        PatternForm mForm;

        private IContainer components;
        private ListBox listBox1;
        private TableLayoutPanel tableLayoutPanel1;
        private ListBox listBox2;
        private Label label1;
        private Label label2;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 删除ToolStripMenuItem;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem toolStripMenuItem1;

        public QuickForm(PatternForm f)
        {
            this.InitializeComponent();

            Load1();

            Load2();

            IsShow = true;

            mForm = f;
        }

        /// <summary>
        /// Rebuilds listBox1 from the saved "Quick1" array in saved order; the selection is cleared
        /// first, and a missing array leaves the box empty.
        /// </summary>
        void Load1()
        {
            this.listBox1.SelectedIndex = -1;

            this.listBox1.Items.Clear();

            var sl_jb_zj = ConfigKeeper.GetValues<SL_JB_ZJ>("Quick1", null);

            if (sl_jb_zj != null)
            {
                for (int i = 0; i < sl_jb_zj.Length; i++)
                {
                    this.listBox1.Items.Add(sl_jb_zj[i]);
                }
            }
        }

        /// <summary>
        /// Same as Load1, for listBox2 and the "Quick2" array.
        /// </summary>
        void Load2()
        {
            this.listBox2.SelectedIndex = -1;

            this.listBox2.Items.Clear();

            var jb_2zj_2jj = ConfigKeeper.GetValues<JB_2ZJ_2JJ>("Quick2", null);

            if (jb_2zj_2jj != null)
            {
                for (int i = 0; i < jb_2zj_2jj.Length; i++)
                {
                    this.listBox2.Items.Add(jb_2zj_2jj[i]);
                }
            }
        }

        /// <summary>
        /// The bounds are saved on every close, whatever the reason.
        /// </summary>
        private void QuickForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                IsShow = false;
            }

            QRECT = this.Bounds;
        }

        private void QuickForm_Load(object sender, EventArgs e)
        {
            if (QRECT.HasValue)
            {
                this.Bounds = QRECT.Value;
            }
        }

        /// <summary>
        /// Message 1025 is the reload request sent by LoadA (WParam 1) and LoadB (WParam 2); every
        /// message, this one included, still goes on to the base handler.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 1025)
            {
                if (m.WParam.ToInt32() == 1)
                {
                    Load1();
                }

                if (m.WParam.ToInt32() == 2)
                {
                    Load2();
                }
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Orders by JB as a byte, then by ZJ as an integer, then by SL, so entries with equal JB
        /// and ZJ are ranked by SL alone.
        /// </summary>
        static int CompareTo(SL_JB_ZJ a, SL_JB_ZJ b)
        {
            int x = a.JB.ToByte().CompareTo(b.JB.ToByte());

            if (x != 0)
            {
                return x;
            }

            int m = a.ZJ.ToInt32();

            x = m.CompareTo(b.ZJ.ToInt32());

            if (x != 0)
            {
                return x;
            }

            return a.SL.CompareTo(b.SL);
        }

        /// <summary>
        /// A missing list becomes [j], and a list that already contains j is left alone with no
        /// reload sent. Otherwise j goes in front of the first 29 saved entries, and the result is
        /// sorted with CompareTo before saving, so at most 30 entries are kept. For example, with
        /// 30 entries saved, the one at index 29 is dropped before sorting.
        /// </summary>
        internal static void LoadA(SL_JB_ZJ j)
        {
            var sl_jb_zj = ConfigKeeper.GetValues<SL_JB_ZJ>("Quick1", null);

            bool send = true;

            if (sl_jb_zj == null)
            {
                ConfigKeeper.SetValues<SL_JB_ZJ>("Quick1", new SL_JB_ZJ[] { j });
            }
            else if (!sl_jb_zj.Contains(j))
            {
                List<SL_JB_ZJ> list = new List<SL_JB_ZJ>();

                list.Add(j);

                for (int i = 0; i < sl_jb_zj.Length && i < 29; i++)
                {
                    list.Add(sl_jb_zj[i]);
                }

                list.Sort((a, b) => CompareTo(a, b));

                ConfigKeeper.SetValues<SL_JB_ZJ>("Quick1", list);
            }
            else
            {
                send = false;
            }


            if (send && Quick != null && !Quick.IsDisposed)
            {
                API.SendMessage(Quick.Handle, 1025, 1, 0);
            }
        }

        /// <summary>
        /// Works like LoadA for "Quick2", but without sorting: j goes first, so the list runs
        /// newest to oldest. With [A, B] saved, adding C saves [C, A, B]; with 30 saved, the last
        /// one falls off.
        /// </summary>
        internal static void LoadB(JB_2ZJ_2JJ j)
        {
            var jb_2zj_2jj = ConfigKeeper.GetValues<JB_2ZJ_2JJ>("Quick2", null);

            bool send = true;

            if (jb_2zj_2jj == null)
            {
                ConfigKeeper.SetValues<JB_2ZJ_2JJ>("Quick2", new JB_2ZJ_2JJ[] { j });
            }
            else if (!jb_2zj_2jj.Contains(j))
            {
                List<JB_2ZJ_2JJ> list = new List<JB_2ZJ_2JJ>() { j };

                int i;

                for (i = 0; i < jb_2zj_2jj.Length && i < 29; i++)
                {
                    list.Add(jb_2zj_2jj[i]);
                }

                ConfigKeeper.SetValues<JB_2ZJ_2JJ>("Quick2", list);
            }
            else
            {
                send = false;
            }

            if (send && Quick != null && !Quick.IsDisposed)
            {
                API.SendMessage(Quick.Handle, 1025, 2, 0);
            }
        }

        /// <summary>
        /// Shared by both list boxes; the sender decides which list is used and which number goes
        /// to SetSteelText, 0 for listBox1 and 1 for listBox2. A press on empty space, where
        /// IndexFromPoint gives -1, is ignored.
        /// </summary>
        private void listBox1_MouseDown(object sender, MouseEventArgs e)
        {
            var listbox = sender as ListBox;

            int i = listbox.IndexFromPoint(e.X, e.Y);

            if (i == -1)
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                if (listbox == listBox1)
                {
                    mForm.SetSteelText(listbox.Items[i], 0);
                }

                if (listbox == listBox2)
                {
                    mForm.SetSteelText(listbox.Items[i], 1);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Selecting the entry under the cursor before the menu opens is what lets the
                // Opening check pass and tells the delete handler which entry to remove.
                listbox.SelectedIndex = i;

                if (listbox == listBox1)
                {
                    contextMenuStrip1.Show(listBox1, e.X, e.Y);
                }
                else if (listbox == listBox2)
                {
                    contextMenuStrip2.Show(listBox2, e.X, e.Y);
                }
            }
        }

        /// <summary>
        /// Cancels the menu when no entry is selected, since the delete handler needs one.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            if (listBox1.SelectedItem == null)
            {
                e.Cancel = true;
            }
        }

        private void contextMenuStrip2_Opening(object sender, CancelEventArgs e)
        {
            if (listBox2.SelectedItem == null)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Removes the selected entry from listBox1 and saves the remaining entries, in the order
        /// shown, as the new "Quick1" list. Emptying the box saves null, so the next LoadA starts a
        /// fresh list. No reload message is needed because the box already shows the result.
        /// </summary>
        private void 删除ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (listBox1.SelectedItem != null)
            {
                listBox1.Items.Remove(listBox1.SelectedItem);

                if (listBox1.Items.Count == 0)
                {
                    ConfigKeeper.SetValues<SL_JB_ZJ>("Quick1", null);

                    return;
                }

                SL_JB_ZJ[] items = new SL_JB_ZJ[listBox1.Items.Count];

                for (int i = 0; i < listBox1.Items.Count; i++)
                {
                    items[i] = (SL_JB_ZJ)listBox1.Items[i];
                }

                ConfigKeeper.SetValues<SL_JB_ZJ>("Quick1", items);
            }
        }

        /// <summary>
        /// Same as the handler above, for listBox2 and "Quick2".
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (listBox2.SelectedItem != null)
            {
                listBox2.Items.Remove(listBox2.SelectedItem);

                if (listBox2.Items.Count == 0)
                {
                    ConfigKeeper.SetValues<JB_2ZJ_2JJ>("Quick2", null);

                    return;
                }

                JB_2ZJ_2JJ[] items = new JB_2ZJ_2JJ[listBox2.Items.Count];

                for (int i = 0; i < listBox2.Items.Count; i++)
                {
                    items[i] = (JB_2ZJ_2JJ)listBox2.Items[i];
                }

                ConfigKeeper.SetValues<JB_2ZJ_2JJ>("Quick2", items);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Both list boxes use listBox1_MouseDown, and the two context menus are not attached to
        /// the boxes but are shown from that handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.listBox1 = new ListBox();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.删除ToolStripMenuItem = new ToolStripMenuItem();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.listBox2 = new ListBox();
            this.label2 = new Label();
            this.label1 = new Label();
            this.contextMenuStrip2 = new ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.Dock = DockStyle.Fill;
            this.listBox1.Font = new Font("宋体", 12F);
            this.listBox1.FormattingEnabled = true;
            this.listBox1.ItemHeight = 16;
            this.listBox1.Location = new Point(3, 23);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new Size(140, 509);
            this.listBox1.TabIndex = 0;
            this.listBox1.MouseDown += new MouseEventHandler(this.listBox1_MouseDown);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] { this.删除ToolStripMenuItem });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(101, 26);
            this.contextMenuStrip1.Opening += new CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // 删除ToolStripMenuItem
            // 
            this.删除ToolStripMenuItem.Name = "删除ToolStripMenuItem";
            this.删除ToolStripMenuItem.Size = new Size(100, 22);
            this.删除ToolStripMenuItem.Text = "删除";
            this.删除ToolStripMenuItem.Click += new EventHandler(this.删除ToolStripMenuItem_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.listBox2, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.listBox1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Location = new Point(4, 12);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new Size(292, 535);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // listBox2
            // 
            this.listBox2.Dock = DockStyle.Fill;
            this.listBox2.Font = new Font("宋体", 12F);
            this.listBox2.FormattingEnabled = true;
            this.listBox2.ItemHeight = 16;
            this.listBox2.Location = new Point(149, 23);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new Size(140, 509);
            this.listBox2.TabIndex = 1;
            this.listBox2.MouseDown += new MouseEventHandler(this.listBox1_MouseDown);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(149, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(29, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "箍筋";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(29, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "纵筋";
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new ToolStripItem[] { this.toolStripMenuItem1 });
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new Size(101, 26);
            this.contextMenuStrip2.Opening += new CancelEventHandler(this.contextMenuStrip2_Opening);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(100, 22);
            this.toolStripMenuItem1.Text = "删除";
            this.toolStripMenuItem1.Click += new EventHandler(this.toolStripMenuItem1_Click);
            // 
            // QuickForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(300, 551);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuickForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "常用";
            this.FormClosing += new FormClosingEventHandler(this.QuickForm_FormClosing);
            this.Load += new EventHandler(this.QuickForm_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.contextMenuStrip2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
