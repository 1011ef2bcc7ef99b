/*
 * Draw jig whose sampler reports Cancel on every sample and whose WorldDraw draws nothing yet
 * returns true, so a drag with it ends at once.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using CADDraw;

namespace CADDraw.DrawRule
{
    public class ShuiPingJin_Jig : DrawJig
    {
        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            return SamplerStatus.Cancel;
        }

        protected override bool WorldDraw(WorldDraw draw)
        {
            return true;
        }
    }
}
