/*
 * Wraps a Line that is already open in a transaction, together with its xdata array, so the 2D end
 * points on the entity and the 3D points in xdata slots 5 and 6 can be changed separately. Entity
 * edits take effect at once. Xdata edits stay in the array until WriteXData puts it back on the
 * line. OpenForWrite must come before entity edits if the line was opened for read.
 */
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Plus;
using Drawing;

namespace Editing
{
  internal class ExtendedLine
  {
    private Line line;
    private TypedValue[] xData;
    private bool swapped;

    internal ExtendedLine(Line line, TypedValue[] xData)
    {
      this.line = line;
      this.xData = xData;
    }

    internal Point2d GetStartPoint2d()
    {
      return line.StartPoint.ToPoint2d();
    }

    internal void SetStartPoint2d(Point2d point)
    {
      line.StartPoint = point.ToPoint3d();
    }

    internal Point2d GetEndPoint2d()
    {
      return line.EndPoint.ToPoint2d();
    }

    internal void SetEndPoint2d(Point2d point)
    {
      line.EndPoint = point.ToPoint3d();
    }

    internal Point3d GetStartPoint3d()
    {
      var point =
        (Point3d)xData[5].Value;
      return point;
    }

    internal void SetStartPoint3d(Point3d point)
    {
      xData[5] = new TypedValue(1010, point);
    }

    internal Point3d GetEndPoint3d()
    {
      object obj = xData[6].Value;
      var point =
        (Point3d)obj;
      return point;
    }

    internal void SetEndPoint3d(Point3d point)
    {
      xData[6] = new TypedValue(1010, point);
    }

    /// <summary>
    /// Sets the stored extension point at the line's end (slot 6), as the split bar's end
    /// meets the new piece there; the drawing gets it with WriteXData.
    /// </summary>
    internal void BlendVertexExtension(Point3d point)
    {
      SetEndPoint3d(point);
    }

    internal void OpenForWrite()
    {
      line.UpgradeOpen();
    }

    internal void OpenForRead()
    {
      line.DowngradeOpen();
    }

    /// <summary>
    /// Swaps the entity's end points and xdata slots 5 and 6 together, so each 3D point stays
    /// paired with the same end; the xdata half reaches the drawing only through WriteXData.
    /// </summary>
    internal void SwapEndpoints()
    {
      var start = GetStartPoint2d();
      SetStartPoint2d(GetEndPoint2d());
      SetEndPoint2d(start);
      var typedValue = xData[5];
      xData[5] = xData[6];
      xData[6] = typedValue;
      swapped = true;
    }

    internal LineData ToLineData()
    {
      // ToArray copies the xdata, so later edits to this wrapper and to the returned LineData
      // don't affect each other.
      return new LineData(GetStartPoint2d(), GetEndPoint2d(), xData.ToArray(), line.LayerId, line.Color);
    }

    internal void WriteXData()
    {
      line.XData = new ResultBuffer(xData);
    }
  }
}
