using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using CADDraw.Attributes;

namespace CADDraw.DrawRule
{
    /// <summary>
    /// Display overrule for texts: a distribution or temperature bar text (type codes 15, 16, as
    /// SteelDistribution writes them) is drawn with a frame when the 显示方式 setting is 文字框;
    /// other texts keep the standard display.
    /// </summary>
    public class DrawRuleText : DrawableOverrule
    {
        public override bool WorldDraw(Drawable drawable, WorldDraw wd)
        {
            var text = drawable as DBText;
            TypedValue[] xd = text?.GetXDataForApplication(AutoDraw.AppName)?.AsArray();
            if (xd != null && xd.Length > 1 && xd[1].Value is short code && (code == 15 || code == 16))
            {
                return DrawText(text, wd, null);
            }
            return base.WorldDraw(drawable, wd);
        }

        /// <summary>
        /// Draws the text (on screen with wd, else as entities into set) and, for 文字框, a frame a
        /// quarter of the text height outside its extents.
        /// </summary>
        public static bool DrawText(DBText text, WorldDraw wd, DBObjectCollection set)
        {
            if (set != null)
            {
                var copy = (DBText)text.Clone();
                copy.XData = null;
                set.Add(copy);
            }
            else
            {
                var style = new TextStyle { TextSize = text.Height, XScale = text.WidthFactor };
                wd.Geometry.Text(text.Position, Vector3d.ZAxis, Vector3d.XAxis.RotateBy(text.Rotation, Vector3d.ZAxis), text.TextString, true, style);
            }
            if (EBan.Current.XSFS_FBJ == XSFS_FBJ.文字框)
            {
                var ext = text.GeometricExtents;
                double m = text.Height / 4;
                var frame = new Polyline();
                frame.AddVertexAt(0, new Point2d(ext.MinPoint.X - m, ext.MinPoint.Y - m), 0, 0, 0);
                frame.AddVertexAt(1, new Point2d(ext.MaxPoint.X + m, ext.MinPoint.Y - m), 0, 0, 0);
                frame.AddVertexAt(2, new Point2d(ext.MaxPoint.X + m, ext.MaxPoint.Y + m), 0, 0, 0);
                frame.AddVertexAt(3, new Point2d(ext.MinPoint.X - m, ext.MaxPoint.Y + m), 0, 0, 0);
                frame.Closed = true;
                if (set != null)
                    set.Add(frame);
                else
                    wd.Geometry.Polyline(frame, 0, 4);
            }
            return true;
        }
    }
}
