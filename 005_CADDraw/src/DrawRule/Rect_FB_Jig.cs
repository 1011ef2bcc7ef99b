using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;

namespace CADDraw.DrawRule
{
    /// <summary>
    /// Jig of a rectangle from a first corner to the cursor (XGDBWG's window): Pts holds its four corners, the first
    /// corner first and then counter-clockwise for a window dragged up and to the right. Enter or a cancel ends it (Cancel).
    /// </summary>
    public class Rect_FB_Jig : DrawJig
    {
        readonly Point3d corner;
        public Point3dCollection Pts = new Point3dCollection();
        /// <summary>Width the rectangle is shown with while dragging.</summary>
        public double LineWidth;

        public Rect_FB_Jig(Point3d corner)
        {
            this.corner = corner;
            SetCorners(corner);
        }

        void SetCorners(Point3d other)
        {
            Pts.Clear();
            Pts.Add(corner);
            Pts.Add(new Point3d(other.X, corner.Y, corner.Z));
            Pts.Add(new Point3d(other.X, other.Y, corner.Z));
            Pts.Add(new Point3d(corner.X, other.Y, corner.Z));
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            var options = new JigPromptPointOptions("\n" + nameof(Rect_FB_Jig)) { BasePoint = corner, UseBasePoint = true };
            PromptPointResult result = prompts.AcquirePoint(options);
            if (result.Status != PromptStatus.OK)
                return SamplerStatus.Cancel;
            if (result.Value.IsEqualTo(Pts[2]))
                return SamplerStatus.NoChange;
            SetCorners(result.Value);
            return SamplerStatus.OK;
        }

        protected override bool WorldDraw(WorldDraw draw)
        {
            var outline = new Polyline();
            for (int i = 0; i < Pts.Count; i++)
                outline.AddVertexAt(i, new Point2d(Pts[i].X, Pts[i].Y), 0, LineWidth, LineWidth);
            outline.Closed = true;
            return draw.Geometry.Polyline(outline, 0, outline.NumberOfVertices);
        }
    }
}
