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
