/*
 * Groups a label with nearly parallel neighbouring labels, then gives the members status codes
 * based on where they sit against a beam. TryAddNeighbor collects members into Labels.
 * ArrangeLabels orders them by lateral offset, chains the closely packed ones, joins their
 * contents and builds a RooBeamFocus from that string, whose twist, ring and size fields the Has
 * properties read. CanFit instead looks for the member nearest the beam whose content passes
 * TryApplyStatus. Only ArrangeLabels assigns focus, so the Has properties need that call to have
 * built it first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Snow;
using Grand;
using SegmentModel;
using Annotation;
using BeamSettings;
using BeamTracing;
using StringResources;
using UtilityBeam;

namespace Layout
{
    internal class LabelCluster : Label2
    {
        /// <summary>
        /// Null until the first AddLabel, so every reader tests for null before using Count.
        /// </summary>
        internal List<Label2> Labels;
        RooBeamFocus focus;

        internal LabelCluster()
            : base()
        {
            Labels = null;
        }

        internal LabelCluster(
            IText text)
            : base(text)
        {
            Labels = null;
        }

        internal bool HasTwist
        {
            get
            {
                Grand.BeamTwist twist = focus.Twist;
                Grand.JB_ZJ spec = twist.JZ;
                return spec.ZJ.ToInt32() > 0;
            }
        }

        internal bool HasRing
        {
            get
            {
                return focus.RingInfo.JJ1 > 0;
            }
        }

        internal bool HasSize
        {
            get
            {
                return focus.Size.Width > 0 &&
                    focus.Size.Height1 > 0;
            }
        }

        internal void AddLabel(
            Label2 label)
        {
            if (Labels == null) Labels = new List<Label2>();
            Labels.Add(label);
        }

        internal void ArrangeLabels(
            Beam beam,
            bool flipped)
        {
            if (Labels == null || Labels.Count == 0) return;

            int i;
            // The code is chosen from the first member before sorting: when not flipped, a
            // positive LateralOffset gives 1 and any other gives 2, and flipped swaps them.
            i = flipped
                ? Labels[0].LateralOffset > 0.0
                    ? 2 : 1
                : Labels[0].LateralOffset > 0.0
                    ? 1 : 2;

            if (Labels.Count > 1)
            {
                // A negative first offset sorts descending: offsets -100, 50 and -300 with -100
                // first become 50, -100, -300.
                if (Labels[0].LateralOffset < 0.0)
                {
                    Labels = Labels.OrderByDescending(
                        F => F.LateralOffset).ToList<Label2>();
                }
                else
                {
                    Labels = Labels.OrderBy(
                        F => F.LateralOffset).ToList<Label2>();
                }
            }

            // Stops when the new first member lies too far from the beam: offset -400, beam Width
            // 200 and Height 100 give 400 - 200 - 100 = 100, not above 120, so the chain goes on.
            if (Math.Abs(Labels[0].LateralOffset) -
                beam.Width -
                (Labels[0].LateralOffset < 0.0
                    ? 100 : 0) >
                Labels[0].Height * 1.2) return;

            Label2 label = Labels[0];
            string str;
            str = label.Content;
            label.Status = i;

            double limit;
            limit = label.Height * 1.5;

            // Each following member joins while it lies within 1.5 times the first member's height
            // of the previous one; it gets the same code and its content is appended.
            for (int j = 1; j < Labels.Count; j++)
            {
                Label2 next;
                next = Labels[j];

                if (Math.Abs(label.LateralOffset - next.LateralOffset) > limit)
                {
                    break;
                }

                str = str +
                    StringTable.GetString2(81258) +
                    next.Content;
                next.Status = i;
                label = next;
            }

            focus = new RooBeamFocus(str);

            // Nothing more happens unless the joined text yields a ring, twist or size value.
            if (!(HasRing ||
                HasTwist ||
                HasSize)) return;
            if (Labels[0].Status == 2) return;

            // Otherwise members are moved to code 2 in order, stopping at the first whose Status
            // is still 0.
            foreach (Label2 item in Labels)
            {
                if (item.Status == 0) break;
                item.Status = 2;
            }
        }

        internal void CanFit(
            Beam beam)
        {
            if (Labels == null || Labels.Count == 0) return;

            if (Labels.Count > 1)
            {
                Labels = Labels.OrderBy(
                    F => Math.Abs(F.LateralOffset)).ToList<Label2>();
            }

            // No member is tried when even the nearest lies more than 1.2 heights beyond the beam
            // width.
            if (Math.Abs(Labels[0].LateralOffset) - beam.Width >
                Labels[0].Height * 1.2) return;

            for (int i = 0; i < Labels.Count; i++)
            {
                Label2 label;
                label = Labels[i];

                // This test uses the signed offset, so a negative offset never ends the loop here.
                if (label.LateralOffset - beam.Width >
                    label.Height * 1.2) break;

                // The first member accepted ends the search; with Length2 1000, an Offset of 300
                // gives code 3 and 600 gives 4.
                if (label.TryApplyStatus(
                    label.Offset < beam.Length2 * 0.5 ? 3 : 4)) break;
            }
        }

        internal void TryAddNeighbor(
            Label2 other,
            int factor)
        {
            if (Math.Abs(Direction * other.Direction) < 0.97) return;

            double limit;
            limit = Height * 1.6;

            Grand.Vector2d normal;
            normal = Direction.Rotate90();

            // Offset and LateralOffset are written on the cluster itself, so each call replaces
            // the values from the previous call, whether or not it adds a member.
            Offset = normal * (other.Anchor - Anchor);

            // With Height 100 and factor 2, the perpendicular limit is 320.
            if (Math.Abs(Offset) > limit * factor) return;

            Grand.Point2d point;
            point = other.Center;

            LateralOffset = Direction * (point - Center);
            // Along the text, the centres must lie within 0.6 of the cluster width, for example
            // 300 for Width 500.
            if (Math.Abs(LateralOffset) > Width * 0.6) return;

            AddLabel(other);
        }

        public override string ToString()
        {
            string str;
            str = Content +
                StringTable.GetString2(81264);

            // Each member's content follows the cluster's own text, each with a separator after
            // it.
            if (Labels != null) Labels.ForEach(
                F => str = str +
                    F.Content +
                    StringTable.GetString2(86912));

            return str;
        }
    }
}
