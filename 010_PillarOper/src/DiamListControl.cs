/*
 * Draws a 3-by-6 grid of 40×25 cells starting at (2, 2): the first column holds the grade letters
 * A to F, the other two hold the twelve diameters in DS1 and DS2. panel1_MouseMove finds the cell
 * under the pointer and SetColRow stores it in Col and Row, repainting only the old and new cells;
 * panel1_MouseDown then acts on that stored cell. A press in the first column changes Level, which
 * is static and so shared by every instance, and saves it through ConfigKeeper; a press on a
 * diameter calls the callback given to the constructor with the grade and the diameter.
 */
using System;
using System.Windows.Forms;
using Grand;
using System.Drawing;

namespace PillarOper
{
    /// <summary>
    /// 桩钢筋级别，直径列表控制
    /// </summary>
    public partial class DiamListControl : UserControl
    {
        Action<int, int> SeleAction;

        static int Level;

        int Row;
        int Col;
        int[] DS1 = new int[] { 10, 12, 14, 16, 18, 20 };
        int[] DS2 = new int[] { 22, 25, 28, 32, 36, 40 };

        public DiamListControl ()
        {
            Row = Col = -1;     // 清除记录
            InitializeComponent ();
            Site = panel1.Site;
            // Every new instance reloads Level from configuration, with 2 as the default, which
            // paints as C.
            Level = ConfigKeeper.GetValue<int> ("桩钢筋级别列表控制", 2);
            panel1.Paint += new PaintEventHandler (panel1_Paint);
            panel1.MouseMove += new MouseEventHandler (panel1_MouseMove);
            panel1.MouseDown += new MouseEventHandler (panel1_MouseDown);
        }

        public DiamListControl (Action<int, int> f)
            : this ()
        {
            SeleAction = f;
        }

        void panel1_MouseDown (object sender, MouseEventArgs e)
        {
            if (Col == 0) {
                // Only the old grade cell needs repainting so its teal mark clears, since the
                // newly chosen cell is the hovered one and is already tan; moving from 2 to 4
                // repaints (2, 52, 40, 25).
                var flag = Level != Row;
                var oldLevel = Level;
                Level = Row;
                ConfigKeeper.SetValue ("桩钢筋级别列表控制", Level);
                if (flag)
                    panel1.Invalidate (new Rectangle (2, 2 + oldLevel * 25, 40, 25));
            }
            else if (Col > 0 && SeleAction != null) {
                // The grade is passed one-based: with Level 2 and the pointer on column 2, row 1,
                // the callback receives (3, 25).
                SeleAction (Level + 1, Col == 1 ? DS1[Row] : DS2[Row]);
            }
        }

        void SetColRow (int col, int row)
        {
            // Staying in the same cell causes no repaint; on a change the previous cell, if one
            // was set, and the new one are invalidated, e.g. column 1, row 3 is (42, 77, 40, 25).
            if (Row == row && Col == col)
                return;
            var width = 40;
            var height = 25;
            if (Row != -1 && Col != -1) {
                var xx = 2 + width * Col;
                var yy = 2 + height * Row;
                panel1.Invalidate (new Rectangle (xx, yy, width, height));
            }

            Row = row;
            Col = col;

            var x = 2 + width * Col;
            var y = 2 + height * Row;
            panel1.Invalidate (new Rectangle (x, y, width, height));
        }

        void panel1_MouseMove (object sender, MouseEventArgs e)
        {
            var width = 40;
            var height = 25;
            var xx = 2;
            var yy = 2;
            // Each column strip is scanned top to bottom, left strip first; a pointer outside all
            // 18 cells leaves Col and Row as they were.
            for (int i = 0; i < 6; i++) {
                if (e.X >= xx && e.X < xx + width && e.Y >= yy && e.Y < yy + height) {
                    SetColRow (0, i);
                    return;
                }
                yy += height;
            }

            xx += width;
            yy = 2;
            for (int i = 0; i < 6; i++) {
                if (e.X >= xx && e.X < xx + width && e.Y >= yy && e.Y < yy + height) {
                    SetColRow (1, i);
                    return;
                }
                yy += height;
            }

            xx += width;
            yy = 2;
            for (int i = 0; i < 6; i++) {
                if (e.X >= xx && e.X < xx + width && e.Y >= yy && e.Y < yy + height) {
                    SetColRow (2, i);
                    return;
                }
                yy += height;
            }
        }

        void panel1_Paint (object sender, PaintEventArgs e)
        {
            var g = e.Graphics;
            int width = 40;
            int height = 25;
            int x = 2;
            int y = 2;
            var sf = new StringFormat ();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            int i;
            // In the grade column the hovered cell's tan takes precedence over the teal that marks
            // the current Level.
            for (i = 0; i < 6; i++) {
                // 始终显示当前级别
                if (Col == 0 && Row == i)
                    g.FillRectangle (Brushes.Tan, new Rectangle (x, y, width, height));
                else if (Level == i)
                    g.FillRectangle (Brushes.Teal, new Rectangle (x, y, width, height));

                g.DrawString (((char)('A' + i)).ToString (), Font, Brushes.Black,
                    new Rectangle (x, y, width, height), sf);
                y += height;
            }

            x += width;
            y = 2;
            for (i = 0; i < 6; i++) {
                if (Col == 1 && Row == i)
                    g.FillRectangle (Brushes.Tan, new Rectangle (x, y, width, height));
                g.DrawString (DS1[i].ToString (), Font, Brushes.Black,
                    new Rectangle (x, y, width, height), sf);
                y += height;
            }

            x += width;
            y = 2;
            for (i = 0; i < 6; i++) {
                if (Col == 2 && Row == i)
                    g.FillRectangle (Brushes.Tan, new Rectangle (x, y, width, height));
                g.DrawString (DS2[i].ToString (), Font, Brushes.Black,
                    new Rectangle (x, y, width, height), sf);
                y += height;
            }

            sf.Dispose ();
        }
    }
}
