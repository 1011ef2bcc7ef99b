/*
 * Drawable overrule whose WorldDraw passes straight to the base behaviour, changing nothing.
 */
using Autodesk.AutoCAD.GraphicsInterface;

namespace CADDraw.DrawRule
{
    public class DrawRuleBrer : DrawableOverrule
    {
        public override bool WorldDraw(Drawable drawable, WorldDraw wd)
        {
            return base.WorldDraw(drawable, wd);
        }
    }
}
