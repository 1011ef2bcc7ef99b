/*
 * A property-grid type editor that edits a SteelEnd value through a drop-down SteelEndControl and
 * draws a small thumbnail beside the value. The property grid first asks GetEditStyle and
 * GetPaintValueSupported, then calls EditValue when the user opens the drop-down and PaintValue
 * whenever the cell is redrawn. Thumbnails come from sprite-strip resources where each picture is
 * a 20×14 cell placed side by side, so a cell's source x is its zero-based index times 20.
 * PaintValue picks the cell from the value's runtime type and from its isUP, Angle and isFan
 * fields.
 */
using System;
using System.Drawing.Design;

namespace EvroZo
{
    /// <summary>
    /// Holds no state, so one instance can serve every property it is attached to.
    /// </summary>
    public class WanGouEditorUI : System.Drawing.Design.UITypeEditor
    {
        public WanGouEditorUI() 
        {

        }
        /// <summary>
        /// Returning DropDown makes the grid show an arrow button and host the editor in a
        /// drop-down area rather than a modal dialog.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Returns either a new value built from the control's result or the original value, so
        /// cancelling or a missing service leaves the property unchanged.
        /// </summary>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The editor service is only available inside a design or property-grid host, and the
            // `as` cast yields null when the provider does not supply it.
            System.Windows.Forms.Design.IWindowsFormsEditorService service = provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService)) as System.Windows.Forms.Design.IWindowsFormsEditorService;
            // Without the service there is no way to show the drop-down, so control falls through
            // to returning the old value.
            if (service != null)
            {
                // A value that is not a SteelEnd, including null, reaches the control as null, and
                // the control receives the service so it can close the drop-down itself.
                SteelEndControl contorl = new SteelEndControl(value as SteelEnd, service);
                // DropDownControl blocks until the drop-down closes, so DialogResult is only read
                // after the user has finished.
                service.DropDownControl(contorl);
                // Any result other than OK, including the drop-down losing focus, keeps the old
                // value.
                if (contorl.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // The returned object comes from SteelEnd.Copy rather than being the control's
                    // SEnd itself.
                    return SteelEnd.Copy(contorl.SEnd);
                }
            }
            // Reached on cancel or when no editor service is available.
            return value;
        }

        /// <summary>
        /// The first type test that matches wins, so if one of these types derives from another,
        /// reordering the branches changes which thumbnail is drawn. A non-null value of any type
        /// not listed here draws nothing.
        /// </summary>
        public override void PaintValue(PaintValueEventArgs e)
        {
            // Null draws cell 0 (x = 0) of the N strip.
            if (e.Value == null)
            {
                e.Graphics.DrawImage(Properties.Resources.N, e.Bounds, new System.Drawing.Rectangle(0, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
            }
            else if (e.Value is SteelEnd_1)
            {
                // SteelEnd_1 uses four cells: isUP selects cells 0–1 or 2–3, and Angle chooses
                // within the pair.
                SteelEnd_1 se = e.Value as SteelEnd_1;
                if (se.isUP)
                {
                    // Angle is compared for exact equality with 90; any other value, for example
                    // 45, takes the else branch and the next cell.
                    if (se.Angle == 90)
                    {
                        e.Graphics.DrawImage(Properties.Resources.SteelEnd_1, e.Bounds, new System.Drawing.Rectangle(0, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
                    }
                    else
                    {
                        e.Graphics.DrawImage(Properties.Resources.SteelEnd_1, e.Bounds, new System.Drawing.Rectangle(20, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
                    }
                }
                else
                {
                    if (se.Angle == 90)
                    {
                        e.Graphics.DrawImage(Properties.Resources.SteelEnd_1, e.Bounds, new System.Drawing.Rectangle(40, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
                    }
                    else
                    {
                        e.Graphics.DrawImage(Properties.Resources.SteelEnd_1, e.Bounds, new System.Drawing.Rectangle(60, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
                    }
                }
            }
            else if (e.Value is SteelEnd_2)
            {
                // For SteelEnd_2, isFan only matters when Angle is 90. Example: isUP false, Angle
                // 90, isFan true draws x = 80, cell 4, while Angle 45 with isUP false draws cell 5
                // (x = 100) whatever isFan holds.
                SteelEnd_2 se = e.Value as SteelEnd_2;
                if (se.isUP)
                {
                    if (se.Angle == 90)
                    {
                        // With isUP true, cells 0, 1 and 2 are used, and isFan picks cell 1 over
                        // cell 0.
                        if (se.isFan)
                        {
                            e.Graphics.DrawImage(Properties.Resources.SteelEnd_2, e.Bounds, new System.Drawing.Rectangle(20, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
                        }
                        else
                        {
                            e.Graphics.DrawImage(Properties.Resources.SteelEnd_2, e.Bounds, new System.Drawing.Rectangle(0, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
                        }
                    }
                    else
                    {
                        e.Graphics.DrawImage(Properties.Resources.SteelEnd_2, e.Bounds, new System.Drawing.Rectangle(40, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
                    }
                }
                else
                {
                    if (se.Angle == 90)
                    {
                        if (se.isFan)
                        {
                            e.Graphics.DrawImage(Properties.Resources.SteelEnd_2, e.Bounds, new System.Drawing.Rectangle(80, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
                        }
                        else
                        {
                            e.Graphics.DrawImage(Properties.Resources.SteelEnd_2, e.Bounds, new System.Drawing.Rectangle(60, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
                        }
                    }
                    else
                    {
                        e.Graphics.DrawImage(Properties.Resources.SteelEnd_2, e.Bounds, new System.Drawing.Rectangle(100, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
                    }
                }
            }
            else if (e.Value is SteelEnd_3)
            {
                // SteelEnd_3 and SteelEnd_4 share the SteelEnd_3 strip: SteelEnd_3 uses cells 0–1
                // and SteelEnd_4 uses cells 2–5.
                SteelEnd_3 se = e.Value as SteelEnd_3;
                if (se.isUP)
                {
                    e.Graphics.DrawImage(Properties.Resources.SteelEnd_3, e.Bounds, new System.Drawing.Rectangle(0, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
                }
                else
                {
                    e.Graphics.DrawImage(Properties.Resources.SteelEnd_3, e.Bounds, new System.Drawing.Rectangle(20, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
                }
            }
            else if (e.Value is SteelEnd_4)
            {
                // For SteelEnd_4, isUP selects cells 2–3 or 4–5, and isFan picks the higher cell
                // of each pair.
                SteelEnd_4 se = e.Value as SteelEnd_4;
                if (se.isUP)
                {
                    if (se.isFan)
                    {
                        e.Graphics.DrawImage(Properties.Resources.SteelEnd_3, e.Bounds, new System.Drawing.Rectangle(60, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
                    }
                    else
                    {
                        e.Graphics.DrawImage(Properties.Resources.SteelEnd_3, e.Bounds, new System.Drawing.Rectangle(40, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
                    }

                }
                else
                {
                    if (se.isFan)
                    {
                        e.Graphics.DrawImage(Properties.Resources.SteelEnd_3, e.Bounds, new System.Drawing.Rectangle(100, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
                    }
                    else
                    {
                        e.Graphics.DrawImage(Properties.Resources.SteelEnd_3, e.Bounds, new System.Drawing.Rectangle(80, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
                    }
                }
            }
            else if (e.Value is SteelEnd_5)
            {
                // SteelEnd_5 to SteelEnd_8 ignore their fields and each take a fixed cell, 1 to 4,
                // of the N strip after the null picture in cell 0.
                e.Graphics.DrawImage(Properties.Resources.N, e.Bounds, new System.Drawing.Rectangle(20, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
            }
            else if (e.Value is SteelEnd_6)
            {
                e.Graphics.DrawImage(Properties.Resources.N, e.Bounds, new System.Drawing.Rectangle(40, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
            }
            else if (e.Value is SteelEnd_7)
            {
                e.Graphics.DrawImage(Properties.Resources.N, e.Bounds, new System.Drawing.Rectangle(60, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
            }
            else if (e.Value is SteelEnd_8)
            {
                e.Graphics.DrawImage(Properties.Resources.N, e.Bounds, new System.Drawing.Rectangle(80, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
            }
            else if (e.Value is SteelEnd_9)
            {
                // SteelEnd_9 takes cell 5 or 6 of the N strip, and SteelEnd_10 below takes cells 7
                // or 8.
                if ((e.Value as SteelEnd_9).isUP)
                {
                    e.Graphics.DrawImage(Properties.Resources.N, e.Bounds, new System.Drawing.Rectangle(100, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
                }
                else
                {
                    e.Graphics.DrawImage(Properties.Resources.N, e.Bounds, new System.Drawing.Rectangle(120, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
                }
            }
            else if (e.Value is SteelEnd_10)
            {
                if ((e.Value as SteelEnd_10).isUP)
                {
                    e.Graphics.DrawImage(Properties.Resources.N, e.Bounds, new System.Drawing.Rectangle(140, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
                }
                else
                {
                    e.Graphics.DrawImage(Properties.Resources.N, e.Bounds, new System.Drawing.Rectangle(160, 0, 20, 14), System.Drawing.GraphicsUnit.Pixel);
                }
            }
        }

        /// <summary>
        /// Returning true makes the grid call PaintValue for every value, including null.
        /// </summary>
        public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
