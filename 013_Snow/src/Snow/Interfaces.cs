using Grand;

namespace Snow
{
    /// <summary>A single-line text entity; Alignment uses Geometry.DrawString's codes.</summary>
    public interface IText
    {
        string Text { get; set; }
        Point3d Point { get; set; }
        double Height { get; set; }
        /// <summary>In radians.</summary>
        double Angle { get; set; }
        double Xscale { get; set; }
        int Alignment { get; set; }
        /// <summary>The centre of the text's box.</summary>
        Point2d MidPoint();
    }

    /// <summary>A straight segment entity.</summary>
    public interface ISegment2D
    {
        Point2d Start { get; }
        Point2d End { get; }
    }

    /// <summary>A polyline entity: vertices, per-vertex bulges (see PolyPoint.C), width and closure.</summary>
    public interface IPolyline2D
    {
        int Count { get; }
        Point2d this[int index] { get; }
        double GetBulge(int index);
        /// <summary>True when the last vertex joins back to the first (the name is the callers' spelling).</summary>
        bool Colsed { get; }
        double Width { get; }
    }

    /// <summary>A corner handed to MeshSub.Subdivision; the triangles keep these same objects.</summary>
    public interface IMeshPoint
    {
        Point3d GetPoint();
    }
}
