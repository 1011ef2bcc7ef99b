using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;

namespace CADDraw.DrawRule
{
    /// <summary>
    /// Jig of an outline picked point by point (the formwork page's CreateRegionPolyline): Pts holds the points
    /// taken and, last, the point that follows the cursor (TemPoint); the caller adds TemPoint after each pick
    /// and drops the last point at the end. Enter, a right click or a cancel ends the picking (isUndoing).
    /// </summary>
    public class PolyLine_FB_Jig : DrawJig
    {
        public Point3dCollection Pts = new Point3dCollection();
        public Point3d TemPoint;
        public bool isUndoing;
        /// <summary>Width the outline is shown with while picking.</summary>
        public double LineWidth;

        public PolyLine_FB_Jig(Point3d basePoint)
        {
            TemPoint = basePoint;
            Pts.Add(basePoint);
            Pts.Add(basePoint);
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            var options = new JigPromptPointOptions("\n" + nameof(PolyLine_FB_Jig))
            {
                UserInputControls = UserInputControls.NullResponseAccepted,
                BasePoint = Pts[Pts.Count - 2],
                UseBasePoint = true
            };
            return Take(prompts.AcquirePoint(options));
        }

        /// <summary>The picked point becomes TemPoint (the last of Pts); anything but a point ends the picking.</summary>
        protected SamplerStatus Take(PromptPointResult result)
        {
            if (result.Status != PromptStatus.OK)
            {
                isUndoing = true;
                return SamplerStatus.Cancel;
            }
            if (result.Value.IsEqualTo(TemPoint))
                return SamplerStatus.NoChange;
            TemPoint = result.Value;
            Pts[Pts.Count - 1] = TemPoint;
            return SamplerStatus.OK;
        }

        /// <summary>The bulge the outline is shown with from point i on (0: straight).</summary>
        protected virtual double BulgeAt(int i) => 0;

        protected override bool WorldDraw(WorldDraw draw)
        {
            var outline = new Polyline();
            for (int i = 0; i < Pts.Count; i++)
                outline.AddVertexAt(i, new Point2d(Pts[i].X, Pts[i].Y), BulgeAt(i), LineWidth, LineWidth);
            return draw.Geometry.Polyline(outline, 0, outline.NumberOfVertices - 1);
        }
    }
}
