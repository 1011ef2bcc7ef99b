using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace CADDraw.Tool
{
    /// <summary>
    /// A single-line text of the drawing clean-up with the place and extents it had when it was
    /// read, so duplicates can be found and a text moved by a font change can be put back.
    /// </summary>
    public class CADText
    {
        /// <summary>The text; null once it has been deleted as a duplicate.</summary>
        public DBText E;

        private readonly Point3d position;

        private readonly Extents3d extents;

        public CADText(DBText text, Extents3d ext)
        {
            E = text;
            position = text.Position;
            extents = ext;
        }

        /// <summary>
        /// True when the other text has the same string and lies on this one: both corners of the
        /// extents within half a text height.
        /// </summary>
        public bool Coincide(CADText other)
        {
            if (E == null || other.E == null || E.TextString != other.E.TextString)
            {
                return false;
            }
            double tol = E.Height / 2;
            return extents.MinPoint.DistanceTo(other.extents.MinPoint) <= tol
                && extents.MaxPoint.DistanceTo(other.extents.MaxPoint) <= tol;
        }

        /// <summary>Erases the text and forgets it.</summary>
        public void Dele()
        {
            if (!E.IsWriteEnabled)
            {
                E.UpgradeOpen();
            }
            E.Erase();
            E = null;
        }

        /// <summary>True when the text no longer stands where it was read.</summary>
        public bool IsMove => E != null && E.Position != position;

        /// <summary>A copy of the text at the place it was read.</summary>
        public DBText Copy()
        {
            DBText t = new DBText();
            t.Position = position;
            t.Height = E.Height;
            t.TextString = E.TextString;
            t.Rotation = E.Rotation;
            t.WidthFactor = E.WidthFactor;
            t.TextStyleId = E.TextStyleId;
            t.Color = E.Color;
            return t;
        }
    }
}
