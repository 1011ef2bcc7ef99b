/*
 * Passes all Solid3d drawing to the default implementation and adds no custom display.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;

namespace CADDraw.DrawRule
{
    public class DrawRuleSolid3D : DrawableOverrule
    {
        public override bool WorldDraw(Drawable drawable, WorldDraw wd)
        {
            return base.WorldDraw(drawable, wd);
        }
    }
}
