/*
 * Models a plate as an oriented rectangle: an origin corner, a unit direction, and integer length
 * and width, plus two flag bytes that hold a bend sign and an angle code for each end. Corners are
 * derived from these fields, and MoveCorner rebuilds them when a corner is dragged through the
 * PointSlot adapters that Collect hands out. Label placement runs through GetBounds,
 * GetDimensionLine, AlignLabel and FindNearestCrossing, which fill labelShift, Offset and
 * FacesRight. BuildOutline, ComputeProfilePoints and UpdateSection turn the rectangle and its
 * bends into polylines. WriteTo and ReadFrom read and write the same field order, and Clone
 * depends on that order.
 */
namespace PlateProfiles {
    [System.Reflection.DefaultMember("Item")]
    internal class PlateProfile : Persistence.IPointCollector, Shapes.IStreamSerializer {
        /// <summary>
        /// Corner 0 of the rectangle; every other corner is computed from it.
        /// </summary>
        private Grand.Pointf origin;
        /// <summary>
        /// Unit vector along the length edge; its R90 gives the width axis.
        /// </summary>
        private Grand.Vectorf direction;
        private int length;
        private int width;
        /// <summary>
        /// Bits 0-1 hold the start bend (1 means -1, 2 means +1) and bits 2-5 hold a one-hot angle
        /// code; the setters keep only these six bits.
        /// </summary>
        private byte startFlags;
        private byte endFlags;
        internal string Label;
        internal GalriLio.StructModel Model;
        internal FigureLayouts.FigureModel Section;
        /// <summary>
        /// Added to the bounds midpoint by GetLabelAnchor; AlignLabel sets it so the anchor lands
        /// on the outline crossing it finds.
        /// </summary>
        internal Grand.Vector2d Offset;
        /// <summary>
        /// Offset of the dimension line's start from the bounds midpoint, set by SetLabelShift.
        /// </summary>
        private Grand.Vector2d labelShift;
        /// <summary>
        /// Chooses which end of the dimension line the leader attaches to and which way the leader
        /// runs.
        /// </summary>
        internal bool FacesRight;
        /// <summary>
        /// Filled by BuildOutline; starts empty.
        /// </summary>
        internal System.Collections.Generic.List<Snow.PolyPoint> OutlinePoints;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal Grand.Pointf GetOrigin() {
            return origin;
        }
        /// <summary>
        /// Moves corner 0 while corner 2 stays fixed, so length and width change. The rectangle is
        /// not translated.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal void SetOrigin(Grand.Pointf point) {
            MoveCorner(0, point);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal Grand.Pointf GetCorner(int index) {
            // Negative indices wrap once, so -2 gives corner 2 and -1 gives corner 3. The default
            // branch returns corner 3 for any index of 3 or more.
            if (index < 0)
                index += 4;
            switch (index) {
            case 0:
                return origin;
            case 1:
                return origin + direction * (float)length;
            case 2:
                // Far corner: the length along direction plus the width along direction.R90.
                return origin + direction * (float)length + direction.R90 * (float)width;
            default:
                return origin + direction.R90 * (float)width;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal void MoveCorner(int index, Grand.Pointf point) {
            // The dragged point and the diagonally opposite corner (index-2, wrapped by GetCorner)
            // together set the new extent.
            Grand.Pointf[] pts = new Grand.Pointf[]{point, GetCorner(index - 2)};
            float minSide = float.MaxValue;
            float maxSide = float.MinValue;
            float minAlong = float.MaxValue;
            float maxAlong = float.MinValue;
            for (int j = 0; j < 2; j++) {
                // Coordinates are taken in the current frame, with direction.R90 as the side axis
                // and direction as the along axis. The min and max on each axis give the new box.
                // Each value is computed twice but stays the same.
                float value = direction.R90 * (pts[j] - origin);
                if (minSide > value)
                    minSide = value;
                value = direction.R90 * (pts[j] - origin);
                if (maxSide < value)
                    maxSide = value;
                value = direction * (pts[j] - origin);
                if (minAlong > value)
                    minAlong = value;
                value = direction * (pts[j] - origin);
                if (maxAlong < value)
                    maxAlong = value;
            }
            // Direction never changes here. Example: origin (0,0), length 10, width 5, corner 0
            // dragged to along 2, side -1. Corner 2 sits at along 10, side 5, so the new origin is
            // shifted by 2 along and -1 side, length becomes 8 and width becomes 6.
            origin = origin + direction * minAlong + direction.R90 * minSide;
            // The int casts truncate the fractional parts of the extents.
            width = (int)(maxSide - minSide);
            length = (int)(maxAlong - minAlong);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal Grand.Pointf[] Corners() {
            return new Grand.Pointf[]{GetCorner(0), GetCorner(1), GetCorner(2), GetCorner(3)};
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        private void SetFromPoints(Grand.Pointf[] points) {
            // Only points 0, 1 and 2 are read. Length is the 0→1 edge, width is the 1→2 edge, and
            // both are truncated through short, which matches the Int16 fields written by
            // ReadFrom.
            origin = points[0];
            direction = points[1] - points[0];
            length = (short)direction.Length();
            // Normalised after the length is taken, so direction stays a unit vector.
            direction = direction.Normal();
            width = (short)(points[1] - points[2]).Length();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal int GetStartBend() {
            // If both bend bits are set, +1 wins.
            if ((startFlags & 2) == 2)
                return 1;
            else if ((startFlags & 1) == 1)
                return -1;
            else
                return 0;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal void SetStartBend(int bend) {
            // Mask 60 keeps the angle bits and clears both bend bits. Any bend other than -1 or 1
            // leaves the bend at 0. Example: startFlags 10 (angle 8, bend bit 2) with
            // SetStartBend(-1) gives 8|1 = 9.
            int flags = startFlags & 60;
            if (bend == -1)
                flags |= 1;
            else if (bend == 1)
                flags |= 2;
            startFlags = (byte)flags;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal int GetEndBend() {
            // Same encoding as GetStartBend, read from endFlags.
            if ((endFlags & 2) == 2)
                return 1;
            else if ((endFlags & 1) == 1)
                return -1;
            else
                return 0;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal void SetEndBend(int bend) {
            // Same masking as SetStartBend, applied to endFlags.
            int flags = endFlags & 60;
            if (bend == -1)
                flags |= 1;
            else if (bend == 1)
                flags |= 2;
            endFlags = (byte)flags;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal GalriLio.NDuanType GetStartAngle() {
            // The angle bits must hold exactly one of 4, 8, 16 or 32. A combined or empty value
            // gives UnKnown.
            int flags = startFlags & 60;
            if (flags == 4)
                return GalriLio.NDuanType.Degrees45;
            else if (flags == 8)
                return GalriLio.NDuanType.Degrees90;
            else if (flags == 16)
                return GalriLio.NDuanType.Degrees135;
            else if (flags == 32)
                return GalriLio.NDuanType.Degrees180;
            else
                return GalriLio.NDuanType.UnKnown;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal void SetStartAngle(GalriLio.NDuanType angle) {
            // Mask 3 keeps the bend bits. An angle with no matching code leaves the angle bits
            // clear, which reads back as UnKnown.
            int flags = startFlags & 3;
            if (angle == GalriLio.NDuanType.Degrees45)
                flags |= 4;
            if (angle == GalriLio.NDuanType.Degrees90)
                flags |= 8;
            if (angle == GalriLio.NDuanType.Degrees135)
                flags |= 16;
            if (angle == GalriLio.NDuanType.Degrees180)
                flags |= 32;
            startFlags = (byte)flags;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal GalriLio.NDuanType GetEndAngle() {
            // Same decoding as GetStartAngle, read from endFlags.
            int flags = endFlags & 60;
            if (flags == 4)
                return GalriLio.NDuanType.Degrees45;
            else if (flags == 8)
                return GalriLio.NDuanType.Degrees90;
            else if (flags == 16)
                return GalriLio.NDuanType.Degrees135;
            else if (flags == 32)
                return GalriLio.NDuanType.Degrees180;
            else
                return GalriLio.NDuanType.UnKnown;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal void SetEndAngle(GalriLio.NDuanType angle) {
            // Same encoding as SetStartAngle, written to endFlags.
            int flags = endFlags & 3;
            if (angle == GalriLio.NDuanType.Degrees45)
                flags |= 4;
            if (angle == GalriLio.NDuanType.Degrees90)
                flags |= 8;
            if (angle == GalriLio.NDuanType.Degrees135)
                flags |= 16;
            if (angle == GalriLio.NDuanType.Degrees180)
                flags |= 32;
            endFlags = (byte)flags;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal string GetLabelText() {
            // The text shown in the label comes from the model, not from the Label field.
            return Model.RepString;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal void SetModelText(string text) {
            // Parses with the current model's DefaultValue, so the current Model must not be null.
            // Count is then forced back to its default.
            Model = GalriLio.StructModel.Parse(text, Model.DefaultValue);
            if (Model.Count != default(Grand.ZJ))
                Model.Count = default(Grand.ZJ);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal Grand.Bound2d GetBounds() {
            // Axis-aligned box around the four corners, converted to Point2d.
            return new Grand.Bound2d(System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(Corners(), App.Geometry.Extensions.GeometryHelpers.ToPoint2dExact)));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal Grand.VertexF[] GetOutlineVertices() {
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Corners(), F => new Grand.VertexF(F.X, F.Y)));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal Grand.Point2d GetLabelAnchor() {
            // Midpoint of the bounds shifted by Offset.
            return GetBounds().MPoint + Offset;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal Grand.Point2d[] GetDimensionLine() {
            // The line starts at center plus labelShift and runs along +X. Its length is the
            // label's character count times DefaultTextSize.
            var center = GetBounds().MPoint;
            var p0 = center + labelShift;
            var p1 = p0 + Grand.Vector2d.XAxis * (double)GetLabelText().Length * (double)GalriLio.VerClass.DefaultTextSize;
            return new[] {p0, p1};
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        internal Grand.Point2d[] GetLeaderLine() {
            // Anchors at the dimension line's start when facing right and at its end otherwise.
            // Example: a 3-character label gives a 120-unit leader. The pair is returned with the
            // left point first.
            Grand.Point2d[] line = GetDimensionLine();
            Grand.Vector2d dir = FacesRight ? Grand.Vector2d.XAxis : new Grand.Vector2d(-1d, 0d);
            Grand.Point2d anchor = line[FacesRight ? 0 : 1];
            double len = 40 * GetLabelText().Length;
            Grand.Point2d end = anchor + dir * len;
            if (FacesRight)
                return new[] {anchor, end};
            else
                return new[] {end, anchor};
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PlateProfile() {
            // A new profile is a zero-sized rectangle at the default point pointing along +Y, with
            // no bends and no angle codes.
            origin = default(Grand.Pointf);
            direction = Grand.Vectorf.YAxis;
            length = 0;
            width = 0;
            startFlags = 0;
            endFlags = 0;
            // Fixed default label text, serialised with the rest of the fields.
            Label = "业主加建";
            Model = new GalriLio.StructModel();
            Section = null;
            Offset = default(Grand.Vector2d);
            labelShift = default(Grand.Vector2d);
            FacesRight = true;
            OutlinePoints = new System.Collections.Generic.List<Snow.PolyPoint>();
        }
        /// <summary>
        /// Resets the same defaults as the parameterless constructor, then derives the geometry
        /// from points[0..2].
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal PlateProfile(Grand.Pointf[] points, GalriLio.StructModel model) {
            origin = default(Grand.Pointf);
            direction = Grand.Vectorf.YAxis;
            length = 0;
            width = 0;
            startFlags = 0;
            endFlags = 0;
            Label = "业主加建";
            Model = new GalriLio.StructModel();
            Section = null;
            Offset = default(Grand.Vector2d);
            labelShift = default(Grand.Vector2d);
            FacesRight = true;
            OutlinePoints = new System.Collections.Generic.List<Snow.PolyPoint>();
            SetFromPoints(points);
            // The model is copied so the profile does not share it. With a null model, the fresh
            // empty model stays.
            if (model != null)
                Model = (GalriLio.StructModel)model.Copy();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void AlignLabel(bool resetShift = false) {
            Grand.Bound2d bounds = GetBounds();
            if (bounds.IsEmpty)
                return;
            // The reset places the dimension line start at fixed offsets from the bounds' upper
            // corner (X2, Y2). SetLabelShift stores this relative to the bounds midpoint.
            if (resetShift)
                SetLabelShift(bounds.X2 + 165.9588, bounds.Y2 + 255.27105712890625);
            Grand.Point2d[] line = GetDimensionLine();
            Grand.Point2d center = bounds.MPoint;
            Grand.Point2d mid = line[0].Mid(line[1]);
            // The label faces right when the dimension line's midpoint is right of the shape's
            // center. The end nearer the shape is then used as the target.
            FacesRight = mid.X > center.X;
            mid = FacesRight ? line[0] : line[1];
            Grand.Point2d nearest = FindNearestCrossing(App.Geometry.Extensions.GeometryHelpers.ToPointf(center), App.Geometry.Extensions.GeometryHelpers.ToPointf(mid));
            // Storing the difference makes GetLabelAnchor return the crossing point itself.
            Offset = nearest - center;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Grand.Point2d FindNearestCrossing(Grand.Pointf from, Grand.Pointf to) {
            Grand.Pointf pt = to;
            Grand.Vectorf n = (from - pt).Normal();
            Grand.Vectorf N = n.R90;
            Grand.Pointf latPt = default(Grand.Pointf);
            // -1 marks "no hit yet". If the callback never records one, latPt stays at its default
            // value.
            double latLen = -1d;
            System.Action<Grand.Pointf, Grand.Pointf> seg = delegate (Grand.Pointf sv, Grand.Pointf ev) {
                // Signed distances of the segment ends from the line through pt along n, measured
                // on N.
                float svT = N * (sv - pt);
                float evT = N * (ev - pt);
                // Equal distances mean the segment is parallel to the line, so it is skipped,
                // which also avoids a zero divisor.
                if (svT == evT)
                    return;
                // Fraction along the segment where it meets the line. Outside 0..1 the nearer end
                // is used: sv below 0, ev above 1.
                float segT = svT / (svT - evT);
                Grand.Pointf spt = ev;
                if (segT >= 0f && segT <= 1f)
                    spt = sv + (ev - sv) * segT;
                else if (segT < 0f)
                    spt = sv;
                var len = (spt - pt).Length();
                // Keeps the candidate closest to pt.
                if (latLen == -1d || latLen > len) {
                    latLen = len;
                    latPt = spt;
                }
            };
            // Outline segments reach the callback only through Forming.Around, built on the four
            // corner vertices. The Draw argument comes to 4.
            var ar = new Forming.Around(GetOutlineVertices(), 0, 0, seg);
            ar.Draw(0.2f * 20f);
            return App.Geometry.Extensions.GeometryHelpers.ToPoint2dExact(latPt);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetLabelShift(double x, double y) {
            // Stores the given point relative to the current bounds midpoint, so the label moves
            // with later geometry changes only through this shift.
            labelShift = new Grand.Point2d(x, y) - GetBounds().MPoint;
        }
        /// <summary>
        /// Restores every field by reading from the stream, in the exact order ReadFrom writes
        /// them. The leading byte is read and discarded. The stream must be a Grand.ArrayStream or
        /// the casts fail.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WriteTo(Grand.FStream stream) {
            ((Grand.ArrayStream)stream).ReadByte();
            Model = stream.ReadObject<GalriLio.StructModel>();
            origin = stream.ReadPointf();
            direction = stream.ReadVectorf();
            // Length and width come back as Int16 and widen to int.
            length = stream.ReadInt16();
            width = stream.ReadInt16();
            startFlags = (byte)((Grand.ArrayStream)stream).ReadByte();
            endFlags = (byte)((Grand.ArrayStream)stream).ReadByte();
            Label = stream.ReadText(GalriLio.VerClass.TextEncoding);
            FacesRight = stream.ReadBool();
            labelShift = stream.ReadVector2d();
            Offset = stream.ReadVector2d();
        }
        /// <summary>
        /// Writes a zero byte, then the model, geometry, flags, label text, facing and both label
        /// offsets. Any change to this order must be mirrored in WriteTo.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ReadFrom(Grand.FStream stream) {
            ((Grand.ArrayStream)stream).WriteByte(0);
            stream.WriteObject<GalriLio.StructModel>(Model);
            stream.WritePointf(origin);
            stream.WriteVectorf(direction);
            stream.WriteInt16((short)length);
            stream.WriteInt16((short)width);
            ((Grand.ArrayStream)stream).WriteByte(startFlags);
            ((Grand.ArrayStream)stream).WriteByte(endFlags);
            stream.WriteText(Label, GalriLio.VerClass.TextEncoding);
            stream.WriteBool(FacesRight);
            stream.WriteVector2d(labelShift);
            stream.WriteVector2d(Offset);
        }

        /// <summary>
        /// Drops the model reference. Methods that read Model, such as GetLabelText, SetModelText
        /// and UpdateSection, will then fail.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Clear() {
            Model = null;
        }

        /// <summary>
        /// Fills OutlinePoints from the offset corners. Bends trim one end by 20 units and add
        /// 300-unit legs at the bent ends.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void BuildOutline() {
            // Each corner is paired with -15 before the skeleton builder computes the offset
            // corners.
            var ps = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(Corners(), F => new GalriLio.BPoint(F, -15)));
            var npts = StraightSkeleton.SkeletonBuilder.ComputeOffsetCorners(ps);
            int count = npts.Length;
            int neps = 20;
            // sd points from the second point to the first and ed from the second-to-last point to
            // the last. Subtracting them pulls an end point inward along its edge.
            var sd = (npts[0] - npts[1]).Normal();
            var ed = (npts[count - 1] - npts[count - 2]).Normal();
            // Start bends of +1 or -1, each with an end bend of -1, trim the start. The -1/+1 case
            // trims the end. Other combinations trim nothing.
            if (GetStartBend() == 1 && GetEndBend() == -1 || GetStartBend() == -1 && GetEndBend() == -1) {
                npts[0] -= neps * sd;
            } else if (GetStartBend() == -1 && GetEndBend() == 1) {
                npts[count - 1] -= neps * ed;
            }
            sd = sd.R90;
            ed = ed.R90;
            if (GetStartBend() != 0) {
                // Inserts a 300-unit leg before the start, perpendicular to the first edge, on the
                // side given by the bend sign.
                App.Geometry.Extensions.GeometryHelpers.InsertAtIndex(ref npts, 0, npts[0] + sd * GetStartBend() * 300f);
                // The count is bumped so that npts[count - 1] below still refers to the old last
                // point after the insertion.
                count += 1;
            }
            if (GetEndBend() != 0) {
                App.Geometry.Extensions.GeometryHelpers.AppendItem(ref npts, npts[count - 1] - ed * GetEndBend() * 300f);
            }
            OutlinePoints = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(npts, F => new Snow.PolyPoint(App.Geometry.Extensions.GeometryHelpers.ToPoint2dExact(F))));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal System.Collections.Generic.IList<Grand.Pointf> ComputeProfilePoints(Grand.Pointf[] points = null) {
            var ps = points == null ? System.Linq.Enumerable.ToArray(Corners()) : System.Linq.Enumerable.ToArray(points);
            int count = ps.Length;
            int neps = 20;
            // Both directions are taken before any vertex moves, so the later trims use the
            // original edge directions.
            var sd = (ps[0] - ps[1]).Normal();
            var ed = (ps[count - 1] - ps[count - 2]).Normal();
            // With a start bend of +1, every vertex is shifted 30 units using Vector2d.OffSet of
            // its reversed incoming edge and its outgoing edge. The closing edge from last to
            // first serves as incoming for vertex 0 and outgoing for the last vertex.
            if (GetStartBend() == 1) {
                var p0 = (ps[0] - ps[count - 1]).Normal();
                var LN = -p0;
                for (int i = 0; i < count; i++) {
                    var p1 = i == count - 1 ? p0 : (ps[i + 1] - ps[i]).Normal();
                    var offs = (Grand.Vectorf)Grand.Vector2d.OffSet(new Grand.Vector2d(LN.X, LN.Y), new Grand.Vector2d(p1.X, p1.Y)) * -30f;
                    ps[i] = ps[i] + offs;
                    LN = -p1;
                }
                // After the shift both ends are pulled 30 inward, and the trim below grows from 20
                // to 30.
                ps[0] -= sd * 30f;
                ps[count - 1] -= ed * 30f;
                neps += 10;
            }
            // Example: start bend +1, end bend -1. The start moves 30 + 30 = 60 toward the second
            // point, while the end's -30 and +30 along ed cancel.
            if (GetStartBend() == 1 && GetEndBend() == -1) {
                ps[0] -= neps * sd;
                ps[count - 1] += neps * ed;
            } else if (GetStartBend() == -1 && GetEndBend() == -1) {
                ps[0] -= neps * sd;
            }
            sd = sd.R90;
            ed = ed.R90;
            if (GetStartBend() != 0) {
                // Same 300-unit legs as BuildOutline. The count is bumped so the appended leg
                // starts from the old last point.
                App.Geometry.Extensions.GeometryHelpers.InsertAtIndex(ref ps, 0, ps[0] + sd * GetStartBend() * 300f);
                count += 1;
            }
            if (GetEndBend() != 0) {
                App.Geometry.Extensions.GeometryHelpers.AppendItem(ref ps, ps[count - 1] - ed * GetEndBend() * 300f);
            }
            return ps;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal PlateProfile Clone() {
            var sm = new Snow.SnowFile();
            ReadFrom(sm);
            sm.Position = 0;
            var result = new PlateProfile();
            result.WriteTo(sm);
            sm.Close();
            return result;
        }

        /// <summary>
        /// Builds a profile from offset corners by casting rays between offset points 5 and 6 and
        /// between the first and last offset points. At least seven offset points are needed.
        /// Returns null when any ray finds no hit.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static PlateProfile FromSixPoints(System.Collections.Generic.IList<GalriLio.BPoint> points,
            GalriLio.MenKanType type) {
            if (points.Count == 6)
                return null;
            var npts = StraightSkeleton.SkeletonBuilder.ComputeOffsetCorners(points);
            // Intersects the ray from s toward e with the line of each consecutive offset-point
            // segment; segT is not clamped. Near-parallel segments (|T| below 0.001) are skipped.
            // Hits behind s are dropped and the nearest forward hit is kept.
            System.Func<Grand.Pointf, Grand.Pointf, Grand.Pointf?> findHit = (s, e) => {
                Grand.Vectorf D = e - s;
                Grand.Vectorf N = D.Normal();
                Grand.Pointf? result = null;
                for (int i = 1; i < npts.Length; i++) {
                    Grand.Pointf sv = npts[i - 1];
                    Grand.Pointf ev = npts[i];
                    float svT = D.R90 * (sv - s);
                    float evT = D.R90 * (ev - s);
                    float T = svT - evT;
                    if (System.Math.Abs(T) < 0.001) {
                        continue;
                    }
                    float segT = svT / T;
                    Grand.Pointf spt = sv + (ev - sv) * segT;
                    double len = (spt - s) * N;
                    if (len <= 0d)
                        continue;
                    if (result != null && (result.Value - s) * N < len)
                        continue;
                    result = spt;
                }
                return result;
            };
            var i1 = System.Linq.Enumerable.Last(npts);
            var i2 = npts[0];
            var cpt0 = findHit(npts[6], npts[5]);
            if (cpt0 == null)
                return null;
            var cpt1 = findHit(npts[5], npts[6]);
            if (cpt1 == null)
                return null;
            var pewLs = findHit(i2, i1);
            if (pewLs == null)
                return null;
            var pewLe = findHit(i1, i2);
            if (pewLe == null)
                return null;
            // The four hits give origin cpt0, length |cpt1 - cpt0| and width |cpt1 - pewLs|. The
            // model gets a fixed default value, and both ends bend -1.
            var profile = new PlateProfile(new[] {cpt0.Value, cpt1.Value, pewLs.Value, pewLe.Value}, new GalriLio.StructModel {DefaultValue = "玻璃幕墙"});
            profile.SetStartBend(-1);
            profile.SetEndBend(-1);
            return profile;
        }

        /// <summary>
        /// Needs exactly four points and returns null otherwise. The points are rotated so that the
        /// edge picked by type becomes the 0→1 length edge.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static PlateProfile FromFourPoints(System.Collections.Generic.IList<Grand.Pointf> points,
            GalriLio.MenKanType type) {
            if (points.Count != 4)
                return null;
            var npts = System.Linq.Enumerable.ToArray(points);
            switch (type) {
            // Bottom rotates by two, Left by one and Right by three. Top and any other type keep
            // the given order. Example: Left gives origin p1, length |p2 - p1| and width |p2 -
            // p3|.
            case GalriLio.MenKanType.Bottom:
                npts[0] = points[2];
                npts[1] = points[3];
                npts[2] = points[0];
                npts[3] = points[1];
                break;
            case GalriLio.MenKanType.Left:
                npts[0] = points[1];
                npts[1] = points[2];
                npts[2] = points[3];
                npts[3] = points[0];
                break;
            case GalriLio.MenKanType.Right:
                npts[0] = points[3];
                npts[1] = points[0];
                npts[2] = points[1];
                npts[3] = points[2];
                break;
            }
            var result = new PlateProfile(npts, null);
            // Top and Bottom get bends -1 and +1, Left and Right get +1 at both ends, and any
            // other type keeps no bends.
            switch (type) {
            case GalriLio.MenKanType.Top:
            case GalriLio.MenKanType.Bottom:
                result.SetStartBend(-1);
                result.SetEndBend(1);
                break;
            case GalriLio.MenKanType.Left:
            case GalriLio.MenKanType.Right:
                result.SetStartBend(1);
                result.SetEndBend(1);
                break;
            }
            return result;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FlipAcross(Grand.Pointf point, Grand.Vectorf axis) {
            // Reflects the origin across the line through point along axis. The origin then moves
            // across the width and the direction turns 180 degrees, so the former width-side
            // corner becomes the new origin.
            origin = App.Geometry.Extensions.GeometryHelpers.ReflectAcrossLine(origin, point, axis);
            origin += direction.R90 * (float)width;
            direction = direction.Rotate(System.Math.PI);
            // Equal bends are left as they are. Two different nonzero bends are both negated,
            // which swaps +1/-1. A single bend moves to the other end.
            if (GetStartBend() != GetEndBend()) {
                if (GetStartBend() != 0 && GetEndBend() != 0) {
                    SetStartBend(-GetStartBend());
                    SetEndBend(-GetEndBend());
                } else if (GetStartBend() == 0) {
                    SetStartBend(GetEndBend());
                    SetEndBend(0);
                } else {
                    SetEndBend(GetStartBend());
                    SetStartBend(0);
                }
            }
            // Passing true recomputes labelShift from the new bounds before re-aligning.
            AlignLabel(true);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Grand.Bound2d GetBoundsWithLabel() {
            var result = GetBounds();
            result.Add(GetDimensionLine()[0]);
            result.Add(GetDimensionLine()[1]);
            return result;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void UpdateSection(int[] indices, bool flag, Grand.Line2d cutLine, int cutLength) {
            System.Collections.Generic.List<Grand.Point2d> ps = null;
            int startIndex, endIndex;
            if (Model.Count.ToInt32() > 0) {
                ps = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(Corners(), F => App.Geometry.Extensions.GeometryHelpers.ToPoint2dExact(F)));
                // The first edge (corner 0 → 1) is the line the cut is measured along.
                var cline = new Grand.Line2d(ps[0], ps[1]);
                var pt = cutLine.Intersect(cline);
                var t0 = Settings.UserSettings.EvaluateBaseLength(Label, Model.ToKey());
                int t1 = t0;
                // The cut applies only when cutLine meets the edge's line ahead of the line's
                // point along its vector. Corner 0 moves to the hit, and corner 3 is rebuilt from
                // corner 2 so the opposite edge keeps the same length.
                if (pt != null && (pt.Value - cline.Point) * cline.Vector > 0d) {
                    ps[0] = pt.Value;
                    ps[3] = ps[2] - cline.Vector * (ps[1] - ps[0]).Length();
                    // Example: base 500 with cutLength 200 gives t0 200 and t1 300. With cutLength
                    // 700, t0 becomes 700 and t1 stays 500. Equal values leave both unchanged.
                    if (cutLength > t0) {
                        t0 = cutLength;
                    } else if (t0 > cutLength) {
                        t1 = t0 - cutLength;
                        t0 = cutLength;
                    }
                    int neps = 15;
                    // t1 is raised to at least 15 times the key's ZJ value, so with ZJ 30 a t1 of
                    // 300 becomes 450.
                    var plus = (neps * Model.ToKey().ZJ.ToInt32());
                    t1 = System.Math.Max(plus, t1);
                    // Both corners on the cut side are pushed back by t0 along the edge.
                    ps[0] = ps[0] - cline.Vector * t0;
                    ps[3] = ps[3] - cline.Vector * t0;
                }
                // Legs are added only for a positive t1. They run perpendicular to the first edge,
                // with their side and length set by each bend sign and t1.
                if (t1 > 0) {
                    var sn = cline.Vector.R().Rotate90();
                    if (GetStartBend() != 0) {
                        ps.Insert(0, ps[0] + sn * GetStartBend() * t1);
                    }
                    if (GetEndBend() != 0) {
                        ps.Add(ps[ps.Count - 1] - sn * GetEndBend() * t1);
                    }
                }
            } else {
                ps = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(ComputeProfilePoints(), F => App.Geometry.Extensions.GeometryHelpers.ToPoint2dExact(F)));
            }
            startIndex = indices[0];
            endIndex = indices[1];
            // A four-entry indices array uses its last two entries in place of the first two.
            if (indices.Length == 4) {
                startIndex = indices[2];
                endIndex = indices[3];
            }
            Section = new FigureLayouts.FigureModel(ps, Model.ToKey(), flag, startIndex, endIndex, GetStartBend(), GetEndBend());
        }
        /// <summary>
        /// Exposes one corner to the point solver. The solver reads the current corner, and a
        /// placed point is passed to MoveCorner, so the opposite corner stays fixed.
        /// </summary>
        private class PointSlot : Points.OffsetPointSolver {
            private PlateProfile owner;
            private int index;
            internal PointSlot(PlateProfile owner, int index) {
                this.owner = owner;
                this.index = index;
            }
            internal override Grand.Pointf ComputeTargetDistance() {
                return owner.GetCorner(index);
            }

            internal override void OnPointPlaced(Grand.Pointf point) {
                owner.MoveCorner(index, point);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Collect(System.Collections.Generic.List<Points.OffsetPointSolver> points) {
            for (int index = 0; index < 4; index++) {
                points.Add(new PointSlot(this, index));
            }
        }
    }
}
