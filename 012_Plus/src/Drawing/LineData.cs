/*
 * Keeps a line's 2D end points, layer id, colour and xdata array apart from any entity, with xdata
 * slots 5 and 6 holding 3D points read and replaced by the 3d accessors. CreateLine builds a new
 * Line from these values, and HasLineMarker tests an xdata array for its marker.
 */
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Plus;

namespace Drawing
{
  internal class LineData
  {
    private Point2d startPoint;
    private Point2d endPoint;
    /// <summary>
    /// The array is kept as passed, so SetStartPoint3d and SetEndPoint3d also change the caller's
    /// array; the 3d accessors need at least seven entries.
    /// </summary>
    private TypedValue[] xData;
    private ObjectId layerId;
    private Color color;

    internal LineData(Point2d startPoint, Point2d endPoint, TypedValue[] xData, ObjectId layerId, Color color)
    {
      this.layerId = ObjectId.Null;
      this.startPoint = startPoint;
      this.endPoint = endPoint;
      this.xData = xData;
      this.color = color;
      this.layerId = layerId;
    }

    internal Point2d GetStartPoint()
    {
      return startPoint;
    }

    internal void SetStartPoint(Point2d point)
    {
      startPoint = point;
    }

    internal Point2d GetEndPoint()
    {
      return endPoint;
    }

    internal void SetEndPoint(Point2d point)
    {
      endPoint = point;
    }

    internal Point3d GetStartPoint3d()
    {
      var point =
        (Point3d) xData[5].Value;
      return point;
    }

    internal void SetStartPoint3d(Point3d point)
    {
      // Code 1010 is the xdata point type; the slot gets a new TypedValue rather than being edited
      // in place.
      xData[5] = new TypedValue(1010, point);
    }

    internal Point3d GetEndPoint3d()
    {
      var point =
        (Point3d) xData[6].Value;
      return point;
    }

    internal void SetEndPoint3d(Point3d point)
    {
      xData[6] = new TypedValue(1010, point);
    }

    internal Line CreateLine()
    {
      var line = new Line(startPoint.ToPoint3d(), endPoint.ToPoint3d());
      // With ObjectId.Null the Line keeps its default layer; the colour is always set.
      if (layerId != ObjectId.Null)
        line.LayerId = layerId;
      line.Color = color;
      line.XData = new ResultBuffer(xData);
      return line;
    }

    internal static bool HasLineMarker(TypedValue[] values)
    {
      // Only arrays of 7 or more entries whose second value has type 1070 can match; that
      // value is cast to short and compared with -11.
      if (values.Length < 7 || values[1].TypeCode != 1070)
      {
        return false;
      } 
      return (short) values[1].Value == -11;
    }
  }
}
