using Grand;
using Snow;
using System.Drawing;

namespace Grips.Labels
{
    class ValueLabelGrip : Grip
    {
        internal int LabelValue;
        Point3d origin;
        int[] textSettings;
        /// <summary>
        /// An edge label at point (relative to origin); settings are the edit tag {side, 6, edge, width},
        /// the shown value is the width.
        /// </summary>
        internal ValueLabelGrip(Point2d point, int[] settings, Point3d origin) : base(point.To3d(), settings)
        {
            textSettings = settings;
            LabelValue = settings[3];
            this.origin = origin;
        }
        /// <summary>
        /// No Scaled call here, so the text size follows drawing units rather than screen size.
        /// </summary>
        public override void Draw(Geometry geometry, double scale)
        {
            geometry.PushMatrix();
            geometry.Translated(origin);
            geometry.SetColor(Color.Green);
            // Text settings are applied before DrawString so the label uses them.
            geometry.EditText(textSettings);
            geometry.DrawString(LabelValue + "", Point, 40, 0, 0.7, 5);
            geometry.PopMatrix();
        }
    }
}
