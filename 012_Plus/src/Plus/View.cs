/*
 * Drives the current AutoCAD editor view: the routines read the current view record, change its
 * direction, target, center and size, and write it back with SetCurrentView. Several of them first
 * force a plan view (Z-axis direction, target at the origin) so centers and sizes can be given as
 * world XY values. Zoom is the general routine, fitting either given corners or the drawing
 * extents to the window's aspect ratio. ViewManage uses it to zoom to a rectangle on construction
 * and to zoom back to the saved view on Dispose.
 */
using System;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Bounds2;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Plus
{
    public static class View
    {
        public static int CurVport
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // CVPORT holds the number of the active viewport; Zoom treats a value of 1 in a
                // layout as paper space.
                return Convert.ToInt32(Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("CVPORT"));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetCenterPoint(Point2d pt)
        {
            using (var view = Desk.Editor.GetCurrentView())
            {
                // Resetting direction and target to plan view makes the Point2d center a world XY
                // point; the view's width and height stay unchanged.
                view.ViewDirection = Vector3d.ZAxis;
                view.Target = Point3d.Origin;
                view.CenterPoint = pt;
                Desk.Editor.SetCurrentView(view);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetView(Point2d pt1, Point2d pt2)
        {
            var newExt = new BoundingBox2d(pt1, pt2);
            // A rectangle smaller than 100 units in both width and height leaves the view as it
            // is; one large side is enough to proceed.
            if (newExt.Width < 100 && newExt.Height < 100)
                return;

            using var view = Desk.Editor.GetCurrentView();
            var aspect = view.Width / view.Height;
            var w2 = newExt.Width;
            var h2 = newExt.Height;
            // Grow the side that is short for the window's aspect ratio so the whole rectangle
            // fits; e.g. a 400x100 rectangle in a 2:1 window becomes 400x200.
            if (w2 > h2 * aspect) h2 = w2 / aspect; else w2 = h2 * aspect;
            view.ViewDirection = Vector3d.ZAxis;
            view.Target = Point3d.Origin;
            view.CenterPoint = newExt.Center();
            view.Width = w2;
            view.Height = h2;
            Desk.Editor.SetCurrentView(view);
        }

        /// <summary>
        /// Zooms to the rectangle only when it is not already fully inside the visible window. It
        /// returns the window as it was before any change, because winMin and winMax are taken from
        /// the old center and size.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static BoundingBox2d ClampViewToRect(Point2d corner1, Point2d corner2)
        {
            var ext = new BoundingBox2d(corner1, corner2);
            var w2 = ext.Width;
            var h2 = ext.Height;
            using var tr = Desk.Transaction();
            using (var view = Desk.Editor.GetCurrentView())
            {
                var viewCenter = view.CenterPoint;
                var winWidth = view.Width;
                var winHeight = view.Height;
                var winMin = new Point2d(viewCenter.X - winWidth / 2, viewCenter.Y - winHeight / 2);
                var winMax = new Point2d(viewCenter.X + winWidth / 2, viewCenter.Y + winHeight / 2);
                // The containment test uses the old window, so a rectangle that is already visible
                // leaves the view untouched.
                if (!(ext.MinX >= winMin.X && ext.MaxX <= winMax.X && ext.MinY >= winMin.Y && ext.MaxY <= winMax.Y))
                {
                    var aspect = winWidth / winHeight;
                    if (w2 > h2 * aspect) h2 = w2 / aspect;
                    else w2 = h2 * aspect;
                    if (view.ViewDirection != Vector3d.ZAxis || view.Target != Point3d.Origin)
                    {
                        viewCenter = ext.Center();
                        winWidth = w2;
                        winHeight = h2;
                    }
                    view.ViewDirection = Vector3d.ZAxis;
                    view.Target = Point3d.Origin;
                    view.CenterPoint = ext.Center();
                    view.Width = w2;
                    view.Height = h2;
                    Desk.Editor.SetCurrentView(view);
                }
                ext = new BoundingBox2d(winMin, winMax);
            }
            tr.Commit();
            return ext;
        }

        /// <summary>
        /// Sets the view exactly to the box, without widening either side to the window's aspect
        /// ratio as SetView does.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyViewBounds(BoundingBox2d bounds)
        {
            using var tr = Desk.Transaction();
            using (var view = Desk.Editor.GetCurrentView())
            {
                view.ViewDirection = Vector3d.ZAxis;
                view.Target = Point3d.Origin;
                view.CenterPoint = bounds.Center();
                view.Width = bounds.Width;
                view.Height = bounds.Height;
                Desk.Editor.SetCurrentView(view);
            }
            tr.Commit();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Zoom(Point3d pMin, Point3d pMax, Point3d pCenter, double dFactor)
        {
            // Two default (origin) corners mean zoom to extents: model space extents, or paper
            // space extents when a layout is active and CVPORT is 1.
            if (pMin.Equals(new Point3d()) && pMax.Equals(new Point3d()))
            {
                pMin = Desk.Database.Extmin;
                pMax = Desk.Database.Extmax;
                if (!Desk.Database.TileMode && CurVport == 1)
                {
                    pMin = Desk.Database.Pextmin;
                    pMax = Desk.Database.Pextmax;
                }
            }
            using var tr = Desk.Transaction();
            using (var view = Desk.Editor.GetCurrentView())
            {
                var viewMode = view.ViewDirection;
                // Builds the view-to-world transform from the view direction, target and twist; it
                // is inverted below so world corners can be expressed in view coordinates.
                var matMode = Matrix3d.PlaneToWorld(viewMode);
                matMode = Matrix3d.Displacement(view.Target - Point3d.Origin) * matMode;
                matMode = Matrix3d.Rotation(-view.ViewTwist, viewMode, view.Target) * matMode;
                // A non-origin center replaces the corners with a window of the current view size
                // around it; a center exactly at the origin counts as no center, and the corners
                // are used.
                if (pCenter.DistanceTo(Point3d.Origin) != 0)
                {
                    pMin = new Point3d(pCenter.X - view.Width / 2, pCenter.Y - view.Height / 2, 0);
                    pMax = new Point3d(pCenter.X + view.Width / 2, pCenter.Y + view.Height / 2, 0);
                }
                Extents3d ext;
                // A temporary Line's bounds give the min and max of the two corners whatever their
                // order.
                using (var line = new Line(pMin, pMax))
                    ext = new Extents3d(line.Bounds.Value.MinPoint, line.Bounds.Value.MaxPoint);

                var viewAsp = view.Width / view.Height;
                matMode = matMode.Inverse();
                ext.TransformBy(matMode);
                double winsizeX;
                double winsizeY;
                Point2d winCenterPt;
                if (pCenter.DistanceTo(Point3d.Origin) != 0)
                {
                    winsizeX = view.Width;
                    winsizeY = view.Height;
                    // With no factor the center is also mapped into view coordinates; with a
                    // factor it is used as given.
                    if (dFactor == 0)
                        pCenter = pCenter.TransformBy(matMode);
                    winCenterPt = new Point2d(pCenter.X, pCenter.Y);
                }
                else
                {
                    winsizeX = ext.MaxPoint.X - ext.MinPoint.X;
                    winsizeY = ext.MaxPoint.Y - ext.MinPoint.Y;
                    winCenterPt = new Point2d((ext.MaxPoint.X + ext.MinPoint.X) / 2,
                            (ext.MaxPoint.Y + ext.MinPoint.Y) / 2);
                }
                // Only the height grows to match the aspect ratio; e.g. extents of 400x100 in a
                // 2:1 view give 400x200, while 100x400 stays as is.
                if (winsizeX > winsizeY * viewAsp)
                    winsizeY = winsizeX / viewAsp;

                // A factor of zero keeps the current size and only recenters; otherwise the fitted
                // size is multiplied, so 1 fits exactly and 2 shows twice the span on each axis.
                if (dFactor != 0)
                {
                    view.Height = winsizeY * dFactor;
                    view.Width = winsizeX * dFactor;
                }
                view.CenterPoint = winCenterPt;
                Desk.Editor.SetCurrentView(view);
            }
            tr.Commit();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ZoomScaled(double scale)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ZoomWindow(this Autodesk.AutoCAD.EditorInput.Editor ed, Point3d pt1, Point3d pt2)
        {
            var minX = pt1.X;
            var minY = pt1.Y;
            var minZ = pt1.Z;
            var maxX = pt2.X;
            var maxY = pt2.Y;
            var maxZ = pt2.Z;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ZoomExtens(this Autodesk.AutoCAD.EditorInput.Editor ed)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ZoomObject(this Autodesk.AutoCAD.EditorInput.Editor editor, ObjectId objectId)
        {
            var db = editor.Document.Database;
            using Transaction tr = db.TransactionManager.StartTransaction();
            if (tr.GetObject(objectId, OpenMode.ForRead) is Entity obj)
            {

            }
        }
    }

    /// <summary>
    /// Zooms to a rectangle when constructed with corners and returns to the earlier view on
    /// Dispose, so a using block shows the rectangle for its duration and then restores the view.
    /// </summary>
    public class ViewManage : IDisposable
    {
        /// <summary>
        /// Center and size of the view before the zoom; they stay zero with the parameterless
        /// constructor.
        /// </summary>
        Point2d savedCenter;
        double savedWidth;
        double savedHeight;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ViewManage()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ViewManage(Point2d pMin, Point2d pMax)
        {
            var view = Desk.Editor.GetCurrentView();
            savedCenter = view.CenterPoint;
            savedWidth = view.Width;
            savedHeight = view.Height;
            
            var pt1 = new Point3d(pMin.X, pMin.Y, 0);
            var pt2 = new Point3d(pMax.X, pMax.Y, 0);
            var ext = new BoundingBox2d(pMin, pMax).Center();
            var pt0 = Extend.ToPoint3d(ext);
            // The factor is the rectangle's size relative to the current view on the tighter axis;
            // e.g. a 200x200 rectangle in a 1000x500 view gives max(0.2, 0.4) = 0.4, so Zoom shows
            // 400x200 around the rectangle's center.
            var scale = Math.Max(Math.Abs(pt2.X - pt1.X) / savedWidth, Math.Abs(pt2.Y - pt1.Y) / savedHeight);
            View.Zoom(pt1, pt2, pt0, scale);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            var view = Desk.Editor.GetCurrentView();
            var w = savedWidth / 2;
            var h = savedHeight / 2;
            var pmin = new Point3d(savedCenter.X - w, savedCenter.Y - h, 0);
            var pmax = new Point3d(savedCenter.X + w, savedCenter.Y + h, 0);
            var dCenter = Extend.ToPoint3d(savedCenter);
            // Zoom scales the current size by this factor, which brings it back toward the saved
            // size; e.g. after zooming 1000x500 to 400x200, max(2.5, 2.5) gives 1000x500 again
            // around the saved center.
            var ddd = Math.Max(savedWidth/ view.Width, savedHeight/view.Height);
            View.Zoom(pmin, pmax, dCenter, ddd);
        }
    }
}
