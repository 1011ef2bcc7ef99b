/*
 * A ListBox that draws each entry itself: the entry's model text on a white background, or
 * yellow-green with a larger font when selected, with an 8-pixel strip at the left edge filled
 * with the model's rarity brush. It also shows a tooltip for the entry under the mouse. Both
 * drawing and the tooltip cast every entry to GarvoriaListBoxItem. The mouse handlers share
 * hoverIndex, so the tooltip text is reset only when the hovered row changes.
 */
namespace ListControls
{
    internal class OwnerDrawListBox : System.Windows.Forms.ListBox
    {

        /// <summary>
        /// Row under the pointer, or -1 for none; the mouse handlers compare against it to skip
        /// redundant tooltip updates.
        /// </summary>
        private int hoverIndex;
        private System.Windows.Forms.ToolTip toolTip;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public OwnerDrawListBox()
        {
            Startup.Bootstrapper.EnsureInitialized();

            hoverIndex = -1;

            toolTip = new System.Windows.Forms.ToolTip();
            // With OwnerDrawFixed the base ListBox calls OnDrawItem for every row, and all rows
            // share one ItemHeight.
            DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
        {
            // An empty list returns before anything, including the background, is painted.
            if (Items == null || Items.Count == 0)
                return;

            e.DrawBackground();
            e.DrawFocusRectangle();

            // Checked after the background and focus rectangle so an index of -1 still gets its
            // area painted.
            if (e.Index == -1)
                return;

            System.Drawing.Graphics graphics = e.Graphics;
            System.Drawing.Rectangle bounds = e.Bounds;
            // Every entry must be a GarvoriaListBoxItem, or this cast throws.
            UtilityBeam.GarvoriaListBoxItem item = (UtilityBeam.GarvoriaListBoxItem)Items[e.Index];
            UtilityBeam.EModel model = item.Model;

            string text = model.ToString();
            System.Drawing.Font font = new System.Drawing.Font(StringResources.StringTable.GetString2(13960), 12);

            System.Drawing.Rectangle strip;


            if ((e.State & System.Windows.Forms.DrawItemState.Selected) == System.Windows.Forms.DrawItemState.Selected)
            {
                graphics.DrawRectangle(System.Drawing.Pens.Black, bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
                System.Drawing.Rectangle selectedArea = new System.Drawing.Rectangle(bounds.Left, bounds.Top, bounds.Width, bounds.Height);
                graphics.FillRectangle(System.Drawing.Brushes.YellowGreen, selectedArea);

                font = new System.Drawing.Font(StringResources.StringTable.GetString2(13968), 13);
            }
            else
            {
                System.Drawing.Rectangle normalArea = new System.Drawing.Rectangle(bounds.Left, bounds.Top, bounds.Width, bounds.Height);
                graphics.FillRectangle(System.Drawing.Brushes.White, normalArea);
            }

            // Text starts 8 pixels in, so it clears the rarity strip drawn below.
            System.Windows.Forms.TextRenderer.DrawText(graphics, text, font, new System.Drawing.Rectangle(bounds.Left + 8, bounds.Top, bounds.Width, bounds.Height), System.Drawing.Color.Black, System.Windows.Forms.TextFormatFlags.VerticalCenter);

            // Drawn last so the strip lies on top of the background fill.
            strip = new System.Drawing.Rectangle(bounds.Left, bounds.Top, 8, bounds.Height);
            graphics.FillRectangle(model.RarityBrush(), strip);

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseMove(e);

            int index = IndexFromPoint(e.Location);

            // Moving within one row, for example row 3 to row 3, returns here without touching the
            // tooltip.
            if (index == hoverIndex)
                return;

            hoverIndex = index;

            if (index == -1)
            {
                toolTip.SetToolTip(this, "");
            }
            else
            {
                UtilityBeam.GarvoriaListBoxItem item = (UtilityBeam.GarvoriaListBoxItem)Items[index];
                toolTip.SetToolTip(this, item.ShowTip);
            }

        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnMouseLeave(System.EventArgs e)
        {
            // Resetting means re-entering onto the same row counts as a change, so its tooltip is
            // set again.
            hoverIndex = -1;
            base.OnMouseLeave(e);
        }
        
    }
}
