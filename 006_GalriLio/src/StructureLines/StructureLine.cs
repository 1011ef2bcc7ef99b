/*
 * Represents an annotated polyline. It holds float vertices, a structural label parsed from and
 * shown as text, hook kinds for both ends, and the offsets that place the label text and its
 * leader. SetTruss is the re-layout step that MoveVertex and Transform call after changing
 * vertices. It resets the text anchor and recomputes Offset from where a line through the text end
 * toward the vertex box center meets the polyline. WriteTo and ReadFrom share one field order, and
 * Duplicate relies on that to copy a line through a stream. Collect exposes each vertex as an
 * editable point that writes into the shared Vertices array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Forming;
using Grand;
using Snow;
using GalriLio;
using Points;
using FigureLayouts;
using Persistence;
using Shapes;
using App.Geometry.Extensions;

namespace StructureLines
{
    class StructureLine : IPointCollector, IStreamSerializer
    {
        /// <summary>
        /// Parsed label model; Label reads and replaces it, and Clear sets it to null.
        /// </summary>
        internal StructModel Structure = new StructModel();
        internal NDuanType StartKind = NDuanType.Degrees135;
        internal NDuanType EndKind = NDuanType.Degrees135;
        /// <summary>
        /// Polyline vertices; Bounds, the placement properties and ClassifyHit all read this array
        /// directly, and ClassifyHit needs at least two entries.
        /// </summary>
        internal Pointf[] Vertices = null;
        /// <summary>
        /// Render model built by GetRenderData; it is not serialized, so a Duplicate copy has it
        /// null until GetRenderData runs.
        /// </summary>
        internal FigureModel Outline = null;
        /// <summary>
        /// Text location relative to the vertex box center, set by SetTruss and added back by
        /// TextLocation.
        /// </summary>
        internal Vector2d Offset = default(Vector2d);
        /// <summary>
        /// Text start relative to the vertex box center, set by SetAnchor; EndPoints is built from
        /// it.
        /// </summary>
        private Vector2d textOffset = default(Vector2d);
        /// <summary>
        /// True when the text lies right of the box center, so the leader starts at the text's left
        /// end.
        /// </summary>
        internal bool IsForward = true;

        internal string Label
        {
            get
            {
                return Structure.RepString;
            }
            set
            {
                // The current model's DefaultValue is read before the parsed model replaces it.
                Structure = StructModel.Parse(value, Structure.DefaultValue);
            }
        }

        internal Bound2d Bounds
        {
            get
            {
                return new Bound2d(Vertices.Select(F => GeometryHelpers.ToPoint2dExact(F)).ToList());
            }
        }

        internal VertexF[] VertexArray
        {
            get
            {
                return Vertices.Select(F => new VertexF(F.X, F.Y)).ToArray();
            }
        }

        internal Point2d TextLocation
        {
            get
            {
                return Bounds.MPoint + Offset;
            }
        }

        internal Point2d[] EndPoints
        {
            get
            {
                var sp = Bounds.MPoint + textOffset;
                // The text runs along +X from the anchor at one DefaultTextSize per character, so
                // a 3-character label spans three times DefaultTextSize.
                Point2d ep = sp + Vector2d.XAxis * Label.Length * VerClass.DefaultTextSize;
                return new Point2d[] { sp, ep };
            }
        }

        internal Point2d[] LeaderPoints
        {
            get 
            {
                Point2d[] name = EndPoints;
                Vector2d axis = IsForward ? Vector2d.XAxis : new Vector2d(-1, 0);
                Point2d start = name[IsForward ? 0 : 1];
                // The leader starts at the text end facing the line and grows 40 units per
                // character away from it; a 5-character label gets a 200-unit leader.
                double len = 40 * Label.Length;
                Point2d end = start + axis * len;
                // Both branches return the points ordered by increasing X.
                if (IsForward)
                    return new Point2d[] { start, end };
                return new Point2d[] { end, start };
            }
        }

        public StructureLine()
        {
            Structure = new StructModel();
            StartKind = NDuanType.Degrees135;
            EndKind = NDuanType.Degrees135;
            Vertices = null;
            Outline = null;
            Offset = default(Vector2d);
            textOffset = default(Vector2d);
            IsForward = true;
        }

        internal StructureLine(Pointf[] pts, StructModel model)
        {
            Vertices = null;
            Outline = null;
            Offset = default(Vector2d);
            textOffset = default(Vector2d);
            IsForward = true;
            // Vertices gets its own array from ToArray; the model is stored as the result of Copy
            // rather than the passed reference.
            Vertices = pts.ToArray();
            Structure = (StructModel)model.Copy();
        }

        internal void SetTruss(bool moved = false)
        {
            Bound2d bound = Bounds;
            // An empty vertex box leaves the layout untouched.
            if(bound.IsEmpty == true) return;
            // With moved set, the anchor is first reset to a fixed offset from the box's X2, Y2
            // corner, discarding any earlier anchor.
            if(moved == true) SetAnchor(bound.X2 + 165.95880, bound.Y2 + 255.27105712890625);
            Point2d[] nt = EndPoints;
            Point2d basepoint = bound.MPoint;
            Point2d mid = nt[0].Mid(nt[1]);
            // Text whose midpoint is right of the box center counts as forward and uses its left
            // end as the near end; otherwise the right end is used.
            IsForward = mid.X > basepoint.X;
            mid = IsForward ? nt[0] : nt[1];
            Point2d p2 = TextMidPoint(GeometryHelpers.ToPointf(basepoint), GeometryHelpers.ToPointf(mid));
            // Converts the found polyline point into an offset from the box center.
            Offset = p2 - basepoint;
        }

        private Point2d TextMidPoint(Pointf point, Pointf mid)
        {
            Pointf pt = mid;
            Vectorf vec = (point - pt).Normal();
            // The search line runs through the text end pt toward the center point; N is
            // perpendicular to it, so N · (q - pt) is the signed distance of q from that line.
            Vectorf N = vec.R90;
            Pointf latPt = default(Pointf);
            double latLen = -1.0;
            Action<Pointf, Pointf> action = (sv, ev) =>
            {
                float da = N * (sv - pt);
                float db = N * (ev - pt);
                // Segments parallel to the search line are skipped, which also avoids dividing by
                // zero.
                if (da == db) return;
                // t is where the segment crosses the search line: da = 2 and db = -6 give 0.25.
                // Outside 0..1 the hit is clamped to sv below 0 and to ev above 1.
                float t = da / (da - db);
                Pointf hit = ev;
                if (t >= 0f && t <= 1f)
                    hit = sv + (ev - sv) * t;
                else if (t < 0f)
                    hit = sv;
                double len = (hit - pt).Length();
                // A latLen of -1 marks that no hit is stored yet; after that, the hit closest to
                // pt is kept.
                if (latLen == -1.0 || latLen > len)
                {
                    latLen = len;
                    latPt = hit;
                }
            };
            // Around runs action over VertexArray; if no hit is ever recorded, latPt keeps its
            // default value.
            new Around(this.VertexArray, 0, 0, action).Draw(7f);
            return GeometryHelpers.ToPoint2dExact(latPt);
        }

        /// <summary>Moves vertex index to pt and re-places the label; an index outside the line does nothing.</summary>
        internal void MoveVertex(Pointf pt, int index)
        {
            if (index < 0 || index >= Vertices.Length) return;
            Vertices[index] = pt;
            SetTruss(true);
        }

        internal void SetAnchor(double x, double y)
        {
            // Stored relative to the vertex box center, so the text moves with the box until a new
            // anchor is set.
            textOffset = new Point2d(x, y) - Bounds.MPoint;
        }

        public void WriteTo(FStream reader)
        {
            // The leading byte written by ReadFrom is read and discarded; the fields follow in the
            // order ReadFrom writes them, so the two methods must change together.
            reader.ReadByte();
            Structure = reader.ReadObject<StructModel>();
            StartKind = (NDuanType)reader.ReadByte();
            EndKind = (NDuanType)reader.ReadByte();
            Vertices = GeometryHelpers.ReadPointfs(reader).ToArray();
            IsForward = reader.ReadBool();
            textOffset = reader.ReadVector2d();
            Offset = reader.ReadVector2d();
        }

        public void ReadFrom(FStream writer)
        {
            writer.WriteByte((byte)0);
            writer.WriteObject<StructModel>(Structure);
            // End kinds are written as single bytes, so their values must fit in 0..255.
            writer.WriteByte((byte)StartKind);
            writer.WriteByte((byte)EndKind);
            GeometryHelpers.WritePointfs(writer, Vertices);
            writer.WriteBool(IsForward);
            writer.WriteVector2d(textOffset);
            writer.WriteVector2d(Offset);
        }

        public void Clear()
        {
            // Only Structure and Outline are dropped; vertices, kinds and offsets stay.
            Structure = null;
            Outline = null;
        }

        internal StructureLine Duplicate()
        {
            // Copies the line by writing it with ReadFrom, rewinding to position 0 and reading
            // into a fresh line with WriteTo; Outline is not in the stream.
            SnowFile stream = new SnowFile();
            this.ReadFrom(stream);
            stream.Position = 0;
            StructureLine line = new StructureLine();
            line.WriteTo(stream);
            stream.Close();
            return line;
        }

        public void Transform(Pointf start, Vectorf fbasis)
        {
            for (int i = 0; i < Vertices.Length; i++)
            {
                // Each vertex goes through ReflectAcrossLine with the line through start along
                // fbasis; the layout is then redone with a reset anchor.
                Vertices[i] = GeometryHelpers.ReflectAcrossLine(Vertices[i], start, fbasis);
            }
            SetTruss(true);
        }

        internal Bound2d ComputeBounds()
        {
            // Unlike Bounds, this box also covers the text's two end points.
            Bound2d points = new Bound2d(EndPoints);
            for (int i = 0; i < Vertices.Length; i++)
            {
                points.Add(GeometryHelpers.ToPoint2dExact(Vertices[i]));
            }
            return points;
        }

        internal void GetRenderData(int[] sp, bool chkHasBd)
        {
            int nRenderType = sp[0];
            int nBaseWidth = sp[1];
            // sp needs at least two entries; with exactly four, entries 2 and 3 replace 0 and 1,
            // so {1, 10, 2, 20} gives type 2 and width 20.
            if (sp.Length == 4)
            {
                nRenderType = sp[2];
                nBaseWidth = sp[3];
            }
            Outline = new FigureModel(Vertices.Select(F => GeometryHelpers.ToPoint2dExact(F)).ToArray(), Structure.ToKey(), chkHasBd, nRenderType, nBaseWidth, (int)StartKind, (int)EndKind);
        }

        internal void ClassifyHit(Pointf pt, int idx)
        {
            // idx is taken as an NDuanType value and stored on whichever end the point hits.
            NDuanType ndt = (NDuanType)idx;
            Boundf bound = new Boundf(Vertices[0], Vertices[1]);
            // First segment test: the point must pass the box check with margin argument 50 and
            // lie under 30 units from the segment's line.
            if (GeometryHelpers.BoundfContainsPointInt(bound, pt, 50))
            {
                Vectorf vec = Vertices[1] - Vertices[0];
                Vectorf n = vec.Normal();
                Vectorf vec2 = pt - Vertices[0];
                if (System.Math.Abs(n.R90 * vec2) < 30)
                {
                    // x is the segment length and y is the point's distance along it from vertex
                    // 0; y must stay below x + 5.
                    double x = n * vec;
                    double y = n * vec2;
                    if (x > -5 && y < x + 5)
                    {
                        // On a two-vertex line, a point past the midpoint sets EndKind: with
                        // length 100, y = 70 exceeds 50 and EndKind changes, while y = 30 sets
                        // StartKind.
                        if (Vertices.Length == 2 && y > x / 2)
                            EndKind = ndt;
                        else
                            StartKind = ndt;
                    }
                }
            }
            else
            {
                // This branch is reached only when the first segment's box misses, so a point
                // inside that box but too far from its line changes nothing. The last segment is
                // measured from the last vertex toward the one before it.
                bound = new Boundf(Vertices.Last(), Vertices[Vertices.Length - 2]);
                if (!GeometryHelpers.BoundfContainsPointInt(bound, pt, 50)) return;

                Vectorf vec = Vertices[Vertices.Length - 2] - Vertices.Last();
                Vectorf n = vec.Normal();
                Vectorf vec2 = pt - Vertices.Last();
                if (System.Math.Abs(n.R90 * vec2) > 30) return;

                double x = n * vec;
                double y = n * vec2;
                if (x < -5 || y > x + 5) return;
                EndKind = ndt;
            }
        }

        public void Collect(List<OffsetPointSolver> points)
        {
            for (int i = 0; i < Vertices.Length; i++)
            {
                // Each ref holds the Vertices array itself plus an index, so solver writes land in
                // this line; replacing Vertices later leaves earlier refs on the old array.
                points.Add(new ArrayPointRef(Vertices, i));
            }
        }

        private class ArrayPointRef : OffsetPointSolver
        {
            Pointf[] points;
            int nIndex = 0;

            internal ArrayPointRef(Pointf[] pts, int index)
            {
                points = pts;
                nIndex = index;
            }

            internal override Pointf ComputeTargetDistance()
            {
                // Returns the vertex currently stored at the index.
                return points[nIndex];
            }

            internal override void OnPointPlaced(Pointf ipt)
            {
                // Writes straight into the shared array; the label is not re-placed here.
                points[nIndex] = ipt;
            }
        }
    }
}
