using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using CADDraw.Shape;

namespace CADDraw.DrawRule
{
    /// <summary>
    /// Jig of a straight bar: from a first point, the bar's line follows the cursor to its end point (Value); for an
    /// existing bar, the bar follows the cursor square to itself (Value is where the cursor was taken, the caller
    /// moves the bar by the square part of Value less the bar's middle). Enter or a cancel ends it (Cancel).
    /// </summary>
    public class SteelShape_Jig : DrawJig
    {
        readonly Point3d basePoint;
        readonly SteelShape steel;
        public Point3d Value;

        public SteelShape_Jig(Point3d basePoint)
        {
            this.basePoint = basePoint;
            Value = basePoint;
        }

        public SteelShape_Jig(SteelShape steel)
        {
            this.steel = steel;
            basePoint = CADDraw.Tool.Tools.MidPoint(steel.StartPt, steel.EndPt);
            Value = basePoint;
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            var options = new JigPromptPointOptions("\n" + nameof(SteelShape_Jig)) { BasePoint = basePoint, UseBasePoint = true };
            PromptPointResult result = prompts.AcquirePoint(options);
            if (result.Status != PromptStatus.OK)
                return SamplerStatus.Cancel;
            if (result.Value.IsEqualTo(Value))
                return SamplerStatus.NoChange;
            Value = result.Value;
            return SamplerStatus.OK;
        }

        protected override bool WorldDraw(WorldDraw draw)
        {
            if (steel == null)
                return draw.Geometry.WorldLine(basePoint, Value);
            Vector3d side = steel.Normal.RotateBy(System.Math.PI / 2, Vector3d.ZAxis);
            Vector3d move = side * (Value - basePoint).DotProduct(side);
            return draw.Geometry.WorldLine(steel.StartPt + move, steel.EndPt + move);
        }
    }
}
