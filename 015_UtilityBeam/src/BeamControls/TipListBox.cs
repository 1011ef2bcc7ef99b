/*
 * Owner-draws a list box whose items are Garvoria3dListBoxItem objects, and shows each item's
 * ShowTip text as a tooltip while the mouse is over that row. OnDrawItem paints each row white, or
 * yellow-green with a 13-point font when selected, then draws the item's text 5 pixels in from the
 * left. OnMouseMove and OnMouseLeave share lastSelectedIndex so that the tooltip changes only when
 * the hovered row changes.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Drawing;
using UtilityBeam;


namespace BeamControls
{
    class TipListBox : ListBox
    {
        public TipListBox()
        {
            lastSelectedIndex = -1;
            toolTip = new ToolTip();
            // Without OwnerDrawFixed, OnDrawItem is never raised and the default rendering is
            // used.
            this.DrawMode = DrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (this.Items == null || this.Items.Count == 0) { return; }

            e.DrawBackground();
            e.DrawFocusRectangle();

            // An index of -1 gets only the background and focus rectangle.
            if (e.Index == -1) { return; }

            Graphics g = e.Graphics;
            System.Drawing.Rectangle rect = e.Bounds;

            // Every item must be a Garvoria3dListBoxItem, or this cast throws.
            Garvoria3dListBoxItem myItem = (Garvoria3dListBoxItem)this.Items[e.Index];
            string targetStr = myItem.ToString();
            Font font = new Font(StringResources.StringTable.GetString2(32014), 12.0f);

            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected) {
                g.DrawRectangle(System.Drawing.Pens.Black, rect.Left, rect.Top, rect.Width-1, rect.Height-1);
                Rectangle rect1 = new Rectangle(rect.Left, rect.Top, rect.Width, rect.Height);
                g.FillRectangle(System.Drawing.Brushes.YellowGreen, rect1);
                font = new Font(StringResources.StringTable.GetString2(32022), 13.0f);
            }
            else {
                Rectangle rect1 = new Rectangle(rect.Left, rect.Top, rect.Width, rect.Height);
                g.FillRectangle(System.Drawing.Brushes.White, rect1);
            }
            TextRenderer.DrawText(g, targetStr, font, new Rectangle(rect.Left+5,rect.Top,rect.Width,rect.Height),
                Color.Black, TextFormatFlags.VerticalCenter);
        }

        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseMove(e);

            int newIndex = IndexFromPoint(e.Location);
            // Moving within the same row leaves the current tooltip alone.
            if (newIndex == lastSelectedIndex) return;

            lastSelectedIndex = newIndex;
            if (newIndex == -1) {               // leave list
                // Off any row, an empty string clears the tooltip.
                this.toolTip.SetToolTip(this, "");
            }
            else {                              // in list
                Garvoria3dListBoxItem myItem = (Garvoria3dListBoxItem)this.Items[newIndex];
                this.toolTip.SetToolTip(this, myItem.ShowTip);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Resetting here makes re-entering over the same row set its tooltip again.
            lastSelectedIndex = -1;
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Row last seen under the mouse, or -1 for none.
        /// </summary>
        private int lastSelectedIndex;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
