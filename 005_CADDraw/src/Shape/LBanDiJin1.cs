using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using CADDraw.Tool;

namespace CADDraw.Shape
{
    /// <summary>
    /// Lets the user point at one of the regions of a crossing of bottom-bar runs (the gap, which
    /// gets no bars): the region under the cursor, or the one whose centre is nearest, is selected
    /// and drawn.
    /// </summary>
    public class LBanDiJin1 : DrawJig
    {
        readonly List<Polyline> regions;
        public int SelectedIndex;

        public LBanDiJin1(List<Polyline> regions)
        {
            this.regions = regions;
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            var r = prompts.AcquirePoint(new JigPromptPointOptions("\n指定缺口位置"));
            if (r.Status != PromptStatus.OK)
                return SamplerStatus.Cancel;
            Point2d p = Tools.ToPoint2d(r.Value);
            int best = 0;
            double bestD = double.MaxValue;
            for (int i = 0; i < regions.Count; i++)
            {
                if (Tools.PointInPolygon(p, regions[i], null) != 0)
                {
                    best = i;
                    break;
                }
                var ext = regions[i].GeometricExtents;
                double d = (Tools.ToPoint2d(Tools.Centre(ext)) - p).Length;
                if (d < bestD)
                {
                    bestD = d;
                    best = i;
                }
            }
            if (best == SelectedIndex)
                return SamplerStatus.NoChange;
            SelectedIndex = best;
            return SamplerStatus.OK;
        }

        protected override bool WorldDraw(WorldDraw draw)
        {
            if (regions.Count > 0)
                draw.Geometry.Draw(regions[SelectedIndex]);
            return true;
        }
    }
}
