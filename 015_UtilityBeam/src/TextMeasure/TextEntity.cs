/*
 * Holds the measured geometry of a drawing text: height, X scale, a width measured from the
 * string, the angle with its direction vector, and an anchor point. ApplyText fills these from an
 * IText and moves the insertion point by its alignment code to a common anchor, from which Center
 * and EndPoint are derived. Subclasses override Draw and keep their own placement results in
 * Offset.
 */
using System;
using System.Drawing;

using Snow;
using Grand;
using SegmentModel;
using StringResources;

namespace TextMeasure
{
    internal class TextEntity
    {
        internal double Angle;
        internal double Height;
        internal double Width;
        internal double Scale;
        /// <summary>
        /// ApplyText sets this to the unit vector (cos Angle, sin Angle); the setter accepts any
        /// vector.
        /// </summary>
        Grand.Vector2d direction;

        internal Grand.Vector2d Direction
        {
            get
            {
                return direction;
            }
            set
            {
                direction = value;
            }
        }

        internal double Offset;
        internal Grand.Point2d Anchor;

        internal Grand.Point2d Center
        {
            get
            {
                // Half the width along the text plus half the height along its rotated direction.
                return Anchor + direction * Width * 0.5 +
                    direction.Rotate90() * Height * 0.5;
            }
        }

        internal Grand.Point2d EndPoint
        {
            get
            {
                return Anchor + Direction * Width;
            }
        }

        internal TextEntity()
        {
            Offset = 0.0;
        }

        internal TextEntity(
            IText text)
        {
            Offset = 0.0;

            ApplyText(text);
        }

        internal void ApplyText(
            IText text)
        {
            Height = text.Height;
            Scale = text.Xscale;
            // Width is measured once at this height and X scale, so later changes to either field
            // do not update it.
            Width = Snow.Geometry.GetStringWidth(
                text.Text,
                Height,
                Scale);
            Angle = text.Angle;
            direction = new Grand.Vector2d(
                Math.Cos(Angle),
                Math.Sin(Angle));

            Grand.Vector2d axis;
            axis = direction;

            Grand.Point2d point;
            point = text.Point.To2d();

            // Codes 1, 5 and 9 shift back 0.48 of the width and 2, 6 and 10 shift back 0.96; 4 to
            // 6 shift about half the height across the text and 8 to 10 the full height; any other
            // code, such as 0, keeps the inserted point.
            switch (text.Alignment)
            {
                case 1:
                    point = point - axis * (Width * 0.48);
                    break;
                case 2:
                    point = point - axis * Width * 0.96;
                    break;
                case 4:
                    axis = axis.Rotate90();
                    point = point - axis * (Height * 0.48);
                    break;
                case 5:
                    // The shift along the text must use axis before it is rotated: with Width 200
                    // and Height 50 the point moves 96 back along the text, then 25 across it.
                    point = point - axis * (Width * 0.48);
                    axis = axis.Rotate90();
                    point = point - axis * (Height * 0.5);
                    break;
                case 6:
                    point = point - axis * Width * 0.96;
                    axis = axis.Rotate90();
                    point = point - axis * (Height * 0.5);
                    break;
                case 8:
                    axis = axis.Rotate90();
                    point = point - axis * (Height * 1.0);
                    break;
                case 9:
                    point = point - axis * (Width * 0.48);
                    axis = axis.Rotate90();
                    point = point - axis * (Height * 1.0);
                    break;
                case 10:
                    point = point - axis * Width * 0.96;
                    axis = axis.Rotate90();
                    point = point - axis * (Height * 1.0);
                    break;
            }

            Anchor = point;
        }

        internal virtual TextEntity Clone()
        {
            TextEntity copy;
            // The copy is always a plain TextEntity, and Scale is not copied, so it stays 0.
            copy = new TextEntity();
            copy.Direction = Direction;
            copy.Angle = Angle;
            copy.Height = Height;
            copy.Width = Width;
            copy.Offset = Offset;
            copy.Anchor = Anchor;

            return copy;
        }

        /// <summary>
        /// Draws nothing here; Label2 overrides it to add text and a marker.
        /// </summary>
        internal virtual void Draw(
            Editor E,
            Color C)
        {
        }

        public override string ToString()
        {
            return StringTable.GetString2(81288) +
                Height.ToString() +
                StringTable.GetString2(81304) +
                Width.ToString();
        }
    }
}
