/*
 * Drags a rectangle from a fixed first corner to the cursor during an AutoCAD point prompt.
 * Sampler reads each cursor point, converts it to user coordinates and stores it as the moving
 * corner. WorldDraw then draws a temporary closed polyline over the box spanned by both corners.
 * EndPoint exposes the last corner once the drag ends.
 */
using System;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;


namespace RectangleDrawing
{
    /// <summary>
    /// 矩形拖动类
    /// </summary>
    internal class RectangleJig : DrawJig
    {
        /// <summary>
        /// Last point returned by the prompt, kept only to tell whether the cursor moved.
        /// </summary>
        private Point3d endPoint;
        /// <summary>
        /// Moving corner in user coordinates; this is the value EndPoint returns.
        /// </summary>
        private Point2d motienPoint;
        /// <summary>
        /// Fixed first corner, in user coordinates.
        /// </summary>
        private Point2d PointTwo;

        /// <summary>
        /// 矩形拖动类
        /// </summary>
        internal RectangleJig(Point2d point)
        {
            PointTwo = point;
            motienPoint = point;
            endPoint = Plus.Extend.ToPoint3d(point);
        }

        /// <summary>
        /// 属性：终点
        /// </summary>
        internal Point2d EndPoint
        {
            get { return motienPoint; }
        }

        /// <summary>
        /// 绘画
        /// </summary>
        protected override bool WorldDraw(WorldDraw draw)
        {
            Bounds2.BoundingBox2d extent = new Bounds2.BoundingBox2d(PointTwo, motienPoint);
            // For a flat box nothing is drawn, yet true is still returned.
            if (extent.IsFlat()) return true;

            Polyline polyline = new Polyline();
            try
            {
                polyline.AddVertexAt(0,
                    new Point2d(extent.MinX, extent.MinY), 0, 0, 0);

                polyline.AddVertexAt(1,
                    new Point2d(extent.MinX, extent.MaxY), 0, 0, 0);

                // Inserting at 0 and 1 again reorders the vertices. After four calls they run
                // (MaxX,MaxY), (MaxX,MinY), (MinX,MinY), (MinX,MaxY), which still traces the four
                // sides in turn.
                polyline.AddVertexAt(0,
                    new Point2d(extent.MaxX, extent.MaxY), 0, 0, 0);

                polyline.AddVertexAt(1,
                    new Point2d(extent.MaxX, extent.MinY), 0, 0, 0);

                polyline.Closed = true;

                // The polyline is never added to the drawing; it exists only for this draw and is
                // disposed right after.
                polyline.ColorIndex = 7;
                draw.Geometry.Draw(polyline);
            }
            finally
            {
                if (polyline != null)
                {
                    ((IDisposable)polyline).Dispose();
                }
            }

            return true;
        }

        /// <summary>
        /// 采样器
        /// </summary>
        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            Matrix3d currentUserCoordinateSystem = Plus.Desk.Editor.CurrentUserCoordinateSystem;
            JigPromptPointOptions pointOptions = new JigPromptPointOptions("点击鼠标输入点\n")
            {
                UserInputControls = UserInputControls.AcceptOtherInputString
            };

            Point3d point3d = Plus.Extend.ToPoint3d(PointTwo);
            // The base point is the first corner mapped from user to world coordinates by the
            // current UCS matrix.
            pointOptions.BasePoint = (point3d.TransformBy(currentUserCoordinateSystem));
            pointOptions.UseBasePoint = true;
            pointOptions.Cursor = CursorType.Crosshair;

            PromptPointResult promptPointResult = prompts.AcquirePoint(pointOptions);
            Point3d newPoint3d = promptPointResult.Value;
            if (promptPointResult.Status == PromptStatus.Cancel)
            {
                return SamplerStatus.Cancel;
            }

            // An unchanged point returns NoChange, so the jig skips a redraw. Every status other
            // than Cancel also reaches this comparison.
            if (endPoint != newPoint3d)
            {
                endPoint = newPoint3d;
                // The code treats the acquired point as world-based, so the inverse UCS matrix
                // brings it back to user coordinates to match PointTwo.
                motienPoint = Plus.Extend.ToPoint2d(endPoint.TransformBy(currentUserCoordinateSystem.Inverse()));
                return SamplerStatus.OK;
            }
            return SamplerStatus.NoChange;
        }
    }
}
