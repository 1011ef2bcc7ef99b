/*
 * Provides a compact combo-style field for rebar specifications: a borderless text box inside a
 * panel whose right strip shows a drop-down arrow. Pressing the panel opens a ToolStripDropDown
 * hosting a DiamListControl, and the list's pick comes back through SeleFF, which rewrites the
 * text and closes the drop-down. ShowControl records whether the drop-down counts as open; the
 * Closed handler and panel1_MouseDown share it so a second press on the panel closes the list
 * instead of reopening it. Text typed by hand is normalised by Helper.GetJbZj on validation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Grand;
using System.Windows.Forms;

namespace PillarOper
{
    /// <summary>
    /// 钢筋筛选下拉列表框
    /// </summary>
    public partial class DiamComBox : UserControl
    {
        DiamListControl diamListControl;
        ToolStripControlHost toolStripControlHost;
        ToolStripDropDown toolStripDropDown;
        bool ShowControl;

        public DiamComBox ()
        {
            InitializeComponent ();
            panel1.Location = new Point (1, 1);
            textBox1.Location = new Point (1, 1);
            // The panel is the text box plus half its height as a strip for the arrow drawn in
            // panel1_Paint, and the control leaves a small border around the panel.
            panel1.Size = new Size (textBox1.Width + textBox1.Height / 2 + 2, textBox1.Height + 2);
            Size = new Size (panel1.Width + 1, panel1.Height + 2);

            // 绘制时客户端的组件
            panel1.Paint += new PaintEventHandler (panel1_Paint);
            textBox1.GotFocus += new EventHandler (textBox1_Focus);
            textBox1.LostFocus += new EventHandler (textBox1_Focus);
            textBox1.Validating += new CancelEventHandler (textBox1_Validating);
            panel1.MouseDown += new MouseEventHandler (panel1_MouseDown);

            // The list is built once and reused on every opening; because AutoSize is off, its
            // size fixes the drop-down size.
            diamListControl = new DiamListControl (SeleFF);
            toolStripControlHost = new ToolStripControlHost (diamListControl);
            toolStripDropDown = new ToolStripDropDown ();
            toolStripDropDown.AutoSize = false;
            toolStripDropDown.Items.Add (toolStripControlHost);
            toolStripDropDown.Size = diamListControl.Size;
            toolStripDropDown.Closed += new ToolStripDropDownClosedEventHandler (toolStripDropDown_Closed);
        }

        void toolStripDropDown_Closed (object sender, ToolStripDropDownClosedEventArgs e)
        {
            // A press that closes the drop-down from inside the panel leaves ShowControl true, so
            // the MouseDown that follows reads it, clears it and does not show the list again.
            if (e.CloseReason == ToolStripDropDownCloseReason.AppClicked) {
                var rtPanel = panel1.ClientRectangle;
                var pCur = Cursor.Position;
                pCur = panel1.PointToClient (pCur);
                if (!rtPanel.Contains (pCur))
                    ShowControl = false;
            }
            else {
                ShowControl = false;
            }
            this.Invalidate ();
        }

        public new string Text { get => textBox1.Text; set => textBox1.Text = value; }

        void textBox1_Validating (object sender, System.ComponentModel.CancelEventArgs e)
        {
            var str = Helper.GetJbZj (textBox1.Text);
            if (str == "")
                textBox1.Text = "";
            else
                textBox1.Text = str;
        }

        void SeleFF (int a, int b)
        {
            var t = textBox1.Text;
            // Extract works on a copy of the text; when it finds a count, that count is kept in
            // front of the newly picked grade and diameter, otherwise only grade and diameter are
            // written.
            var sl = SL_JB_ZJ.Extract (ref t, false);
            if (!sl.HasValue)
                textBox1.Text = new JB_ZJ ((JB)a, (ZJ)b).ToString ();
            else
                textBox1.Text = new SL_JB_ZJ (sl.Value.SL, (JB)a, (ZJ)b).ToString ();
            toolStripDropDown.Close ();
        }

        void panel1_MouseDown (object sender, MouseEventArgs e)
        {
            Focus ();
            panel1.Invalidate ();
            if (ShowControl) {
                ShowControl = false;
            }
            else {
                ShowControl = true;
                // 弹出式窗体点坐标换算
                var pParent = Parent.PointToScreen (new Point (Left, Bottom));
                toolStripDropDown.Show (pParent);
            }
        }

        protected override void OnSizeChanged (EventArgs e)
        {
            base.OnSizeChanged (e);
            panel1.Top = (Height - panel1.Height) / 2;
        }

        void textBox1_Focus (object sender, EventArgs e)
        {
            panel1.Invalidate ();
        }

        void panel1_Paint (object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int x = textBox1.Right;
            int y = textBox1.Height;
            int width = panel1.Width - x;

            if (Focused || textBox1.Focused) {
                var bsh = new SolidBrush (Color.FromArgb (179, 215, 243));
                g.FillRectangle (bsh, panel1.ClientRectangle);
                bsh.Dispose ();
            }

            // 画三角形
            Point[] p = new Point[3];
            // The arrow points down: its tip sits in the middle of the strip right of the text
            // box, and the other two corners lie 4 pixels up and 4 to each side.
            p[0] = new Point (x + width / 2, y / 2 + 3);
            p[1] = new Point (p[0].X - 4, p[0].Y - 4);
            p[2] = new Point (p[0].X + 4, p[1].Y);
            g.FillPolygon (Brushes.Black, p);
        }

        void panel1_MouseEnter (object sender, EventArgs e)
        {
        }
    }
}
