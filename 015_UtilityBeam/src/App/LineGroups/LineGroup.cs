/*
 * Gathers parallel line segments that share a layer and end caps into one group, then turns the
 * group into a RooPlateGangJin model. Each candidate goes through TryAddSegment. It first applies
 * ClassifySegment's checks, and a segment of a different length may only join at an overlapping
 * end. After all groups are built, AssignReferenceSegments must run before BuildModel, because
 * BuildModel reads MidSegment for the axis points. Groups whose middle segments coincide each get
 * a different reference segment.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace App.LineGroups
{
    class LineGroup
    {
        /// <summary>
        /// Members in group order; the first one is the template every later candidate is compared
        /// against for layer, caps, direction and length.
        /// </summary>
        internal List<UtilityBeam.TempRooPlateGangJin> Segments;
        internal bool IsExtended;
        internal int BaseNumber;
        internal string LayerName;
        internal Grand.Vector3d Axis;
        /// <summary>
        /// Reference segment for the model's axis points; stays null until AssignReferenceSegments
        /// sets it, and BuildModel fails without it.
        /// </summary>
        internal UtilityBeam.TempRooPlateGangJin MidSegment;
        internal bool IsLayerMarked() => LayerName.Contains(StringResources.StringTable.GetString2(20602));
        /// <summary>
        /// Picks index floor(Count / 2), so 4 segments give index 2 and 5 give index 2; an empty
        /// list throws.
        /// </summary>
        UtilityBeam.TempRooPlateGangJin GetMiddleSegment()
        {
            if (Segments.Count == 1)
                return Segments[0];
            else
            {
                int index = (int)Math.Floor(Segments.Count / 2.0);
                return Segments[index];
            }
        }
        /// <summary>
        /// Returns 0 to reject, or 1 after appending. Returns 2 when the segment is compatible but
        /// its length differs from the first by more than 10, leaving placement to TryAddSegment.
        /// An empty group takes any segment.
        /// </summary>
        int ClassifySegment(UtilityBeam.TempRooPlateGangJin segment)
        {
            if (Segments.Count == 0)
            {

            }
            else
            {
                if (Segments[0].Layer != segment.Layer) return 0;
                if (Segments[0].startCap != null && segment.startCap == null) return 0;
                if (Segments[0].startCap == null && segment.startCap != null) return 0;
                if (Segments[0].startCap != null && segment.startCap != null && !Segments[0].startCap.Same(segment.startCap)) return 0;
                if (Segments[0].endCap != null && segment.endCap == null) return 0;
                if (Segments[0].endCap == null && segment.endCap != null) return 0;
                if (Segments[0].endCap != null && segment.endCap != null && !Segments[0].endCap.Same(segment.endCap)) return 0;
                Grand.Vector2d direction = (segment.line.EndPoint - segment.line.StartPoint).To2d().Normal();
                Grand.Vector2d firstDirection = (Segments[0].line.EndPoint - Segments[0].line.StartPoint).To2d().Normal();
                // With unit directions this passes within about 1.4 degrees; because of the
                // absolute value, segments pointing the opposite way pass too.
                if (Math.Abs(direction * firstDirection) < 0.9997) return 0;
                direction = direction.Rotate90();
                foreach (var existing in Segments)
                {
                    // Projects the gap between start points onto the perpendicular; a candidate
                    // closer than 50 to any member is treated as on the same line and rejected.
                    if (Math.Abs((existing.line.StartPoint - segment.line.StartPoint).To2d() * direction) < 50) return 0;
                }
                // Segments within 10 of the first's length are appended in arrival order; longer
                // or shorter ones must attach at an end.
                if (Math.Abs(Segments[0].line.Length - segment.line.Length) > 10)
                    return 2;
            }
            Segments.Add(segment);

            return 1;
        }

        public bool TryAddSegment(UtilityBeam.TempRooPlateGangJin segment, Grand.Vector3d direction, int mode)
        {
            int result = ClassifySegment(segment);
            if (result == 1)
                return true;
            else if (result == 0)
                return false;
            else
            {
                double firstOffset = 0, lastOffset = 0;
                // The sign of the returned offset tells which side the overlap is on and so
                // decides front or back insertion.
                bool overlapsFirst = Segments[0].line.IsOverlapping(segment.line, mode, direction, ref firstOffset);


                bool overlapsLast = false;
                // The last segment is tested only when it is a different member from the first.
                if (Segments.Count > 1 && !overlapsLast)
                    overlapsLast = Segments.Last().line.IsOverlapping(segment.line, mode, direction, ref lastOffset);


                if (Segments.Count == 1)
                {
                    if (overlapsFirst)
                    {
                        if (firstOffset < 0)
                            Segments.Add(segment);
                        else
                            Segments.Insert(0, segment);

                        IsExtended = true;
                        return true;
                    }
                    else if (overlapsLast)
                    {
                        if (lastOffset < 0)
                            Segments.Insert(0, segment);
                        else
                            Segments.Add(segment);

                        IsExtended = true;
                        return true;
                    }
                    else
                        return false;
                }
                else
                {
                    // A group of two or more must keep an even length step. With lengths 1000 and
                    // 1020 the step is 20, so a new 980 overlapping the first (step 20) goes to
                    // the front, while 900 (step 100) is refused.
                    if (overlapsFirst)
                    {
                        double newStep = Math.Abs(segment.line.Length - Segments[0].line.Length);
                        double currentStep = Math.Abs(Segments[1].line.Length - Segments[0].line.Length);
                        if (Math.Abs(newStep - currentStep) > 5)
                            return false;
                        else
                        {
                            Segments.Insert(0, segment);
                            return true;
                        }
                    }
                    else if (overlapsLast)
                    {
                        double newStep = Math.Abs(segment.line.Length - Segments.Last().line.Length);
                        double currentStep = Math.Abs(Segments[Segments.Count - 2].line.Length - Segments.Last().line.Length);
                        if (Math.Abs(newStep - currentStep) > 5)
                            return false;
                        else
                        {
                            Segments.Add(segment);
                            return true;
                        }
                    }
                    else
                        return false;



                }

            }
        }

        public void AssignReferenceSegments(List<LineGroup> data)
        {
            // Already assigned, possibly by another group's call, so the spread is not redone.
            if (MidSegment != null)
                return;
            UtilityBeam.TempRooPlateGangJin mid = GetMiddleSegment();

            // Matches are groups with the same marked state whose middle segment coincides with
            // this one's; sorting puts smaller groups first.
            List<LineGroup> matches = data.Where(group => group.IsLayerMarked() == IsLayerMarked() && group.GetMiddleSegment().line.PtSame(mid.line)).ToList();
            matches.Sort((left, right) => left.Segments.Count.CompareTo(right.Segments.Count));
            if (matches.Count == 0)
            {
                MidSegment = Segments[(int)Math.Floor(Segments.Count * 0.5)];
            }
            else
            {
                int c = matches.Count;
                for (int i = 0; i < c; i++)
                {
                    var item = matches[i];
                    // Spreads picks so coinciding groups use different segments: two matches of 6
                    // segments get indices 6/3*1 = 2 and 6/3*2 = 4.
                    double position = item.Segments.Count / (double)(c + 1) * (i + 1);
                    item.MidSegment = item.Segments[(int)Math.Floor(position)];
                }
            }
        }

        public UtilityBeam.RooPlateGangJin BuildModel(string number)
        {
            UtilityBeam.RooPlateGangJin model = new UtilityBeam.RooPlateGangJin();
            // Turns a group whose first segment is longer than its last into ascending length
            // order, so Lines run from shortest to longest.
            if (Segments.Count > 1 && Segments[0].line.Length > Segments.Last().line.Length)
            {
                Segments.Sort((left, right) => left.line.Length.CompareTo(right.line.Length));

            }
            if (Snow.Geometry.Reading(Segments[0].line.vNormal) == -1)
            {
                // Swaps end caps on every segment when the first normal reads -1; the hooks below
                // are read after this swap.
                Segments.ForEach(item => item.SwapEndCaps());
            }
            model.Lines = Segments.Select(item => item.line).ToArray();
            model.BianHao = number;
            // The first layer character gives 0 or 2, and 1 is added when the layer is not marked,
            // so the index is 0 to 3; the colour below is white for 0 and 1 and magenta for 2 and
            // 3.
            model.SetLayoutIndex((byte)((LayerName[0] == (char)38754 ? 0 : 2) + (IsLayerMarked() ? 0 : 1)));
            model.GroupNumber = BaseNumber + 1;
            model.Layer = LayerName;
            model.rebarSpec = Segments[0].Layer;
            model.startHook = Segments[0].startCap;
            model.endHook = Segments[0].endCap;
            model.Color = model.GetLayoutIndex() < 2 ? System.Drawing.Color.White : System.Drawing.Color.Magenta;
            // Needs MidSegment, which still refers to the same object after the sort above.
            model.axisPoints = new List<Grand.Point2d>()
            {
                MidSegment.line.StartPoint.To2d(),
                MidSegment.line.EndPoint.To2d()
            };
            // Missing hooks become clones of the empty model, so the result never holds null
            // hooks.
            if (model.startHook == null)
                model.startHook = UtilityBeam.TelosModel.Empty.Clone();
            if (model.endHook == null)
                model.endHook = UtilityBeam.TelosModel.Empty.Clone();
            return model;
        }

        public LineGroup()
        {

            Segments = new List<UtilityBeam.TempRooPlateGangJin>();
            IsExtended = false;
            BaseNumber = 0;
            LayerName = "";
            MidSegment = null;
        }
    }
}
