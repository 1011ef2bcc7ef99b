/*
 * Wraps an AutoCAD single-line text entity in EText, caching its trimmed string, a folded
 * rotation, its height and the centre of its extents, and moving the entity onto Z = 0 when it
 * sits elsewhere.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using CADDraw.Shape;
using CADDraw.Tool;
using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using AcAp = Autodesk.AutoCAD.ApplicationServices.Application;
using Exception = System.Exception;
using Point3d = Autodesk.AutoCAD.Geometry.Point3d;
using Point3dCollection = Autodesk.AutoCAD.Geometry.Point3dCollection;

using Autodesk.AutoCAD.Colors;

namespace CADDraw.Control
{
    public partial class ToolCenter : UserControl
    {
    }

    public class EText
    {
        public DBText Entity;
        public string Text;
        public double Rotation;
        public double Height;
        public Point3d Midpoint;
        public bool Mark;
        public EText(DBText DBText1)
        {
            Entity = DBText1;
            Text = DBText1.TextString.Trim();
            Rotation = DBText1.Rotation;
            // Folds the angle into a range around zero: above 5.49778 a full turn is removed,
            // otherwise above 2.74889 a half turn, so 3.0 becomes about -0.14.
            if (Rotation > 5.49778)
                Rotation -= Math.PI * 2;
            else if (Rotation > 2.74889)
                Rotation -= Math.PI;
            Height = DBText1.Height;
            Midpoint = new Point3d((DBText1.GeometricExtents.MinPoint.X + DBText1.GeometricExtents.MaxPoint.X) / 2,
               (DBText1.GeometricExtents.MinPoint.Y + DBText1.GeometricExtents.MaxPoint.Y) / 2, 0);
            //如果矫正标签

            if (DBText1.Position.Z != 0)
            {
                // Write access is requested only in this case, when the entity has a non-zero Z to
                // clear.
                DBText1.UpgradeOpen();
                DBText1.Position = new Point3d(DBText1.Position.X, DBText1.Position.Y, 0);
            }
        }
    }
}
