/*
 * A single text label on a beam drawing: TextEntity supplies its measured geometry, and the label
 * adds its rewritten text, a status code and a lateral offset that the layout code writes and
 * reads. TryApplyStatus sets the status only when three Grand extractors find nothing in the
 * content and a fourth finds something. IsVisibleFrom and TryPlaceAlongside test the label against
 * a segment or another text, and Draw adds the text and a small marker circle to an editor.
 */
using System;
using System.Drawing;

using Snow;
using Grand;
using SegmentModel;
using Segment = SegmentModel.Segment;
using TextMeasure;
using StringResources;

namespace Annotation
{
    internal class Label2 : TextEntity
    {
        /// <summary>
        /// Read by LabelCluster to order its members and to compare their distance with the beam
        /// width.
        /// </summary>
        internal double LateralOffset;
        internal string Content;
        /// <summary>
        /// Starts at 0; ArrangeLabels writes 1 or 2 and ends its last pass at a 0, and CanFit
        /// writes 3 or 4 through TryApplyStatus.
        /// </summary>
        internal int Status;

        internal Label2()
            : base()
        {
            Content = "";
            Status = 0;
        }

        internal Label2(
            IText text)
            : base(text)
        {
            Content = "";
            Status = 0;

            // The empty default set just above is replaced by the text rewritten through
            // Grand.JB.Replace.
            Content = Grand.JB.Replace(text.Text, true);
        }

        internal bool TryApplyStatus(
            int status)
        {
            // Content is passed by ref, so each Extract call may rewrite it even when this method
            // returns false.
            if (Grand.BeamRachel.Extract(ref Content, false) != null) return false;
            if (Grand.BeamTwist.Extract(ref Content, false) != null) return false;
            if (Grand.BeamRing.Extract(ref Content, false) != null) return false;
            if (Grand.SL_JB_ZJ.Extract(ref Content, false) == null) return false;

            Status = status;
            return true;
        }

        internal bool IsVisibleFrom(
            Segment segment)
        {
            Grand.SegmentLine2d line;
            // The segment is stretched 300 units past each end, so a Length2 of 1000 gives a line
            // from 300 before the start to 1300 past it, in steps of Direction.
            line = new Grand.SegmentLine2d(
                segment.GetStart() - segment.Direction * 300.0,
                segment.GetStart() +
                segment.Direction * (300.0 + segment.Length2));

            return BeamSettings.GeometryHelpers.IsOnSegment(
                line,
                line.LatelyPoint(Anchor),
                10.0);
        }

        internal bool TryPlaceAlongside(
            Grand.Vector2d side,
            TextEntity other,
            Grand.Point2d point)
        {
            double length;

            Grand.Vector2d axis;
            axis = Direction;

            Grand.Vector2d otherAxis;
            otherAxis = other.Direction;

            if (side * otherAxis < 0.0) return false;
            // Directions built by ApplyText are unit vectors, so a dot product of 0.96 allows
            // roughly 16 degrees between the texts, facing either way.
            if (Math.Abs(axis * otherAxis) < 0.96) return false;

            length = Width * 0.5;

            Grand.Point2d start;
            // start is the midpoint of this text's baseline; otherStart is the same point on the
            // other text.
            start = Anchor + axis * length;

            Grand.Point2d otherStart;
            otherStart = other.Anchor + otherAxis *
                other.Width * 0.5;

            length = Math.Abs(axis * (otherStart - start));
            // With Width 200, midpoints 80 apart along the axis pass and 120 apart fail.
            if (length > Width * 0.5) return false;

            axis = axis.Rotate90();
            // Offset becomes the perpendicular distance of point from this text's midpoint.
            Offset = axis * (point - start);

            return true;
        }

        internal override void Draw(
            Editor E,
            Color C)
        {
            Snow.DbText dbText;
            dbText = new Snow.DbText(
                Anchor.To3d(),
                Content,
                Height,
                0,
                Angle,
                0.7);
            dbText.Color = C;
            E.AddEntity(dbText, true);

            Snow.AcCircle2D circle;
            // The radius-10 circle at Center marks the label in the same colour as its text.
            circle = new Snow.AcCircle2D(
                Center,
                10.0);
            circle.Color = C;
            E.AddEntity(circle, true);
        }

        public override string ToString()
        {
            return Offset.ToString() +
                StringTable.GetString2(81270) +
                LateralOffset.ToString() +
                StringTable.GetString2(81276) +
                Content +
                StringTable.GetString2(81282) +
                Status.ToString();
        }
    }
}
