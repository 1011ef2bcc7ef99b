/*
 * Draws polylines tagged with this application's xdata through the helper selected by their type
 * code. These are the same helpers and codes the grip overrule uses for polylines, and all other
 * tagged polylines draw normally.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using System;

namespace CADDraw.DrawRule
{
    public class DrawRulePolyline : DrawableOverrule
    {
        public override bool WorldDraw(Drawable drawable, WorldDraw wd)
        {
            Polyline polyline = drawable as Polyline;

            TypedValue[] typedValue = polyline.GetXDataForApplication(AutoDraw.AppName)?.AsArray();
            // Untagged polylines return false without drawing anything here.
            if (typedValue == null)
            {
                return false;
            }
            int Type = (Int16)typedValue[1].Value;
            if (Type == CommandEnum.剖立面图)
            {
                return new Shape.PolyLineShape(polyline, typedValue).WorldDraw(wd);
            }
            if (Type == CommandEnum.拉钩)
            {
                return new Shape.LaGou(polyline, typedValue).WorldDraw(wd);
            }
            if (Type == CommandEnum.板平台面图1 || Type == CommandEnum.板平台面图2)
            {
                return new MoBan.MuBanPolyline(polyline, typedValue).WorldDraw(wd);
            }
            else
            {
                return base.WorldDraw(drawable, wd);
            }
        }
    }
}
