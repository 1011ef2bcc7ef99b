/*
 * Stores a column's outline geometry as float vertices with bulges in the column's local frame.
 * SideLine2 holds the section edge. Arounds2 holds a loop around it together with packed hook
 * values, a user string and a JBZJ value. Both convert to the PillarOper/Forming shape types
 * (SideLines, Arounds), save and load through SnowFile with a leading tag byte, and transform by a
 * matrix while recomputing arc bulges. For drawing, local points are rotated about the origin by
 * Stick.AngRotate and then shifted by Stick.Point. SideLinePass and AroundPass are shape
 * subclasses whose SetValue writes edited vertices back into the linked SideLine2 or Arounds2.
 */
using System;
using System.Linq;
using System.Text;
using Forming;
using Grand;
using PillarOper;
using Snow;

namespace PillarProject
{
    /// <summary>
    /// Closed outline of a column section; vertex i's Bulge describes the segment from vertex i to
    /// vertex i+1, and the last vertex's segment wraps to vertex 0.
    /// </summary>
    internal class SideLine2 : IVertexFArray
    {
        /// <summary>
        /// Owning entity that supplies rotation, origin, color and lock state; it is unset after
        /// the parameterless constructor until SetStickEntity or Clone assigns it.
        /// </summary>
        private StickEntity Stick;

        /// <summary>
        /// Local-frame vertices; stays null when built from an empty source or read with a zero
        /// count, which Length reports as 0.
        /// </summary>
        internal VertexF[] Points;

        /// <summary>
        /// True only for exactly two vertices whose bulges are both near +1 or both near -1, i.e.
        /// two same-direction semicircles that together form a full circle.
        /// </summary>
        internal bool IsCircle
        {
            get
            {
                if (Points.Length != 2)
                {
                    return false;
                }
                // Tolerance applied on both sides of ±1, so bulges that have drifted through float
                // arithmetic still count as a circle.
                float m = 0.00000100f;
                return 1f - m < Points[0].Bulge && Points[0].Bulge < 1f + m && 1f - m < Points[1].Bulge && Points[1].Bulge < 1f + m
                    || -1f - m < Points[0].Bulge && Points[0].Bulge < -1f + m && -1f - m < Points[1].Bulge && Points[1].Bulge < -1f + m;
            }
        }

        /// <summary>
        /// Returns -1 when v is not a corner piece, 0 when the outline has fewer than 3 vertices or
        /// no corner matches, and otherwise the result of the first corner between two straight
        /// edges that v sits next to: -1 if v lies beyond both edges, 1 if not.
        /// </summary>
        internal int IsYangJao(VertSteel v)
        {
            if (!v.IsJao)
            {
                return -1;
            }
            if (Length < 3)
            {
                return 0;
            }
            // i trails j by one vertex, so the first corner examined is vertex 0 and its incoming
            // edge runs from the last vertex.
            int i = Length - 1;
            int j = 0;
            int k = 1;
            while (j < Length)
            {
                k = j + 1;
                if (k == Length)
                {
                    k = 0;
                }
                // Points[i].Bulge belongs to the incoming edge i→j and Points[j].Bulge to the
                // outgoing edge j→k, so only corners with two straight edges are tested.
                if (Points[i].Bulge == 0f && Points[j].Bulge == 0f)
                {
                    Vectorf pToN = (Points[j].Point - Points[i].Point).Normal();
                    Vectorf vector = (Points[k].Point - Points[j].Point).Normal();
                    Vectorf o = v.mPoint - Points[j].Point;
                    // num and num2 are the absolute R90 products of o with each edge direction,
                    // truncated to int; the test needs both under 70 and within 1 of each other.
                    int num = Math.Abs((int)(pToN.R90 * o));
                    int num2 = Math.Abs((int)(vector.R90 * o));
                    if (num < 70 && Math.Abs(num - num2) < 2)
                    {
                        // v1 projects o onto the reversed incoming edge and v2 onto the outgoing
                        // edge. With corner (0,0), incoming from (-100,0) and outgoing to (0,100):
                        // o=(30,-30) gives v1=-30 and v2=-30, so the result is -1; o=(-30,30)
                        // gives 30 and 30, so the result is 1.
                        float v1 = -pToN * o;
                        float v2 = vector * o;
                        if (v1 < -20f && v2 < -20f)
                        {
                            return -1;
                        }
                        return 1;
                    }
                }
                // Moves to the next corner, with the current vertex becoming the trailing one.
                i = j++;
            }
            return 0;
        }

        /// <summary>
        /// Copies only the vertex positions and bulges into a new SideLines; the owning entity is
        /// not carried over.
        /// </summary>
        public static explicit operator SideLines(SideLine2 line)
        {
            VertexF[] points = line.Points;
            return new SideLines(points.Select((VertexF p) => new PillarOper.SideLines.VERTEX(p.Point, p.Bulge)).ToArray());
        }

        internal SideLines ChangeToShape()
        {
            VertexF[] points = Points;
            return new SideLines(points.Select((VertexF p) => new PillarOper.SideLines.VERTEX(p.Point, p.Bulge)).ToArray());
        }

        /// <summary>
        /// Returns null unless IsCircle holds. Each end of the diameter moves 40 units toward the
        /// other, giving a concentric loop 40 units smaller in radius. For example,
        /// (-200,0),(200,0) becomes (-160,0),(160,0).
        /// </summary>
        internal Arounds2 GetCircleAround(bool fAddPoint)
        {
            if (!IsCircle)
            {
                return null;
            }
            Vectorf v = Points[1].Point - Points[0].Point;
            v = v.Normal() * 40f;
            VertexF vertexF = new VertexF(Points[0].Point + v, Points[0].Bulge);
            VertexF vertexF2 = new VertexF(Points[1].Point - v, Points[1].Bulge);
            // Rounding to three decimals snaps bulges that IsCircle accepted as near ±1 to exactly
            // ±1.
            vertexF.Bulge = (float)Math.Round(vertexF.Bulge, 3);
            vertexF2.Bulge = (float)Math.Round(vertexF2.Bulge, 3);
            if (!fAddPoint)
            {
                return new Arounds2(Stick, new Arounds(new VertexF[2] { vertexF, vertexF2 }));
            }
            // With fAddPoint, the first vertex is repeated at the end so the loop is explicitly
            // closed.
            return new Arounds2(Stick, new Arounds(new VertexF[3] { vertexF, vertexF2, vertexF }));
        }

        internal SideLine2()
        {
        }

        /// <summary>
        /// Converts the shape's double coordinates to float; when the shape has no vertices, Points
        /// stays null.
        /// </summary>
        internal SideLine2(StickEntity stick, SideLines a)
        {
            Stick = stick;
            if (a.Count > 0)
            {
                Points = new VertexF[a.Count];
                for (int i = 0; i < Points.Length; i++)
                {
                    Point2d point2d = a.GetPoint(i);
                    Points[i] = new VertexF((float)point2d.X, (float)point2d.Y, a.GetBulge(i));
                }
            }
        }

        internal void SetStickEntity(StickEntity ent)
        {
            Stick = ent;
        }

        /// <summary>
        /// The new outline shares the same owning entity but gets its own vertex array, so SetAt or
        /// Transform on one does not change the other's array.
        /// </summary>
        internal SideLine2 Clone()
        {
            SideLine2 sideLine = new SideLine2();
            sideLine.Stick = Stick;
            if (Points != null)
            {
                sideLine.Points = Points.ToArray();
            }
            return sideLine;
        }

        /// <summary>
        /// Returns the local-frame position only; use GetRealPoint for the rotated and shifted
        /// position.
        /// </summary>
        internal Point2d this[int i] => new Point2d(Points[i].X, Points[i].Y);

        public int Length
        {
            get
            {
                if (Points == null)
                {
                    return 0;
                }
                return Points.Length;
            }
        }

        public VertexF GetAt(int i)
        {
            return Points[i];
        }

        public void SetAt(int i, VertexF value)
        {
            Points[i] = value;
        }

        /// <summary>
        /// Converts to world coordinates by rotating about the origin by Stick.AngRotate and then
        /// adding Stick.Point; the rotation must come first.
        /// </summary>
        internal Point2d GetRealPoint(int i)
        {
            Point2d result = new Point2d(Points[i].X, Points[i].Y).Rotate(default(Point2d), Stick.AngRotate);
            result.X += Stick.Point.X;
            result.Y += Stick.Point.Y;
            return result;
        }

        internal float GetBulge(int i)
        {
            return Points[i].Bulge;
        }

        /// <summary>
        /// Layout is a tag byte 0, a ushort count, then X, Y and Bulge floats per vertex; a null
        /// array writes count 0. The SnowFile constructor reads it in the same order. The count is
        /// cast to ushort, so only up to 65535 vertices round-trip.
        /// </summary>
        internal void WriteFile(SnowFile f)
        {
            f.WriteByte(0);
            f.WriteUInt16((Points == null) ? ((ushort)0) : ((ushort)Points.Length));
            if (Points != null)
            {
                for (int i = 0; i < Points.Length; i++)
                {
                    f.WriteFloat(Points[i].X);
                    f.WriteFloat(Points[i].Y);
                    f.WriteFloat(Points[i].Bulge);
                }
            }
        }

        /// <summary>
        /// Skips the tag byte without checking it; a zero count leaves Points null.
        /// </summary>
        internal SideLine2(StickEntity stick, SnowFile f)
        {
            Stick = stick;
            f.ReadByte();
            int num = f.ReadUInt16();
            if (num > 0)
            {
                Points = new VertexF[num];
                for (int i = 0; i < num; i++)
                {
                    float x = f.ReadFloat();
                    float y = f.ReadFloat();
                    float bulge = f.ReadFloat();
                    Points[i] = new VertexF(x, y, bulge);
                }
            }
        }

        /// <summary>
        /// Draws the world-space outline at width 2 in whatever color the Geometry currently has,
        /// with no fill.
        /// </summary>
        internal void DrawLine(Geometry g)
        {
            System.Collections.Generic.List<PolyPoint> list = new System.Collections.Generic.List<PolyPoint>();
            for (int i = 0; i < Length; i++)
            {
                Point2d point2d = this[i].Rotate(default(Point2d), Stick.AngRotate);
                point2d.X += Stick.Point.X;
                point2d.Y += Stick.Point.Y;
                double bulge = GetBulge(i);
                list.Add(new PolyPoint(point2d, bulge));
            }
            g.DrawPolyline(list, 2.0, true);
        }

        /// <summary>
        /// Outline width comes from the static DwgMode: 20 for mode 0 and 1 for mode 1; any other
        /// mode draws no outline. The fill is drawn either way.
        /// </summary>
        internal void Draw(Geometry g)
        {
            System.Collections.Generic.List<PolyPoint> list = new System.Collections.Generic.List<PolyPoint>();
            for (int i = 0; i < Length; i++)
            {
                Point2d point2d = this[i].Rotate(default(Point2d), Stick.AngRotate);
                point2d.X += Stick.Point.X;
                point2d.Y += Stick.Point.Y;
                double bulge = GetBulge(i);
                list.Add(new PolyPoint(point2d, bulge));
            }
            g.SetColor(Stick.Color);
            if (StickEntity.DwgMode == 0)
            {
                g.DrawPolyline(list, 20.0, true);
            }
            else if (StickEntity.DwgMode == 1)
            {
                g.DrawPolyline(list, 1.0, true);
            }
            // Unlocked columns fill with the stick color at alpha 100; locked ones fill with red
            // at alpha 100. Blending is enabled only around the fill.
            if (!Stick.mLock)
            {
                System.Drawing.Color color = System.Drawing.Color.FromArgb(100, Stick.Color);
                g.SetColor(color);
            }
            else
            {
                g.SetColor(byte.MaxValue, 0, 0, 100);
            }
            g.EnableBlend();
            g.SetMode(GMode.Normal);
            g.FillPolyline(list, 0, 1.0);
            g.SetMode(GMode.Normal);
            g.DisableBlend();
        }

        /// <summary>
        /// Moves every vertex through mat into a fresh array, where bulges start at 0. Each arc's
        /// bulge is then rebuilt from where its midpoint lands, so the curve still passes through
        /// the transformed ends and middle.
        /// </summary>
        internal void Transform(MatrixF mat)
        {
            if (Points == null || Points.Length == 0)
            {
                return;
            }
            VertexF[] array = new VertexF[Points.Length];
            for (int i = 0; i < Points.Length; i++)
            {
                array[i] = array[i].SetPoint(mat * Points[i].Point);
            }
            for (int j = 0; j < Points.Length; j++)
            {
                if (Points[j].Bulge != 0f)
                {
                    int next = ((j == Points.Length - 1) ? 0 : (j + 1));
                    // The midpoint comes from the untransformed arc, so the original Points must
                    // stay intact until the loop ends; they are replaced only at the end.
                    Pointf midPoint = new Arcf(Points[j].Point, Points[next].Point, Points[j].Bulge).MidPoint;
                    Pointf pt = mat * midPoint;
                    Vectorf vectorf = (array[next].Point - array[j].Point).Normal();
                    Vectorf vectorf2 = (pt - array[j].Point).Normal();
                    // The angle between the chord and the line from the start to the arc midpoint
                    // is a quarter of the included angle, so its tangent is the bulge. A
                    // semicircle from (0,0) to (2,0) has its midpoint at distance 1 off the
                    // chord's center, which gives 45° and bulge 1.
                    float num = (float)Math.Tan(Math.Acos(vectorf * vectorf2));
                    // The sign of the cross product picks the bulge sign from the side of the
                    // chord where the transformed midpoint fell.
                    if (vectorf % vectorf2 > 0f)
                    {
                        num = 0f - num;
                    }
                    VertexF vertexF = array[j];
                    vertexF.Bulge = num;
                    array[j] = vertexF;
                }
            }
            Points = array;
        }

        /// <summary>
        /// Collects the hits of line with each outline segment. Vertices are shifted by Stick.Point
        /// only, with no AngRotate rotation, unlike DrawLine and GetRealPoint.
        /// </summary>
        internal System.Collections.Generic.List<PointWithLine> GetInters(Line2d line)
        {
            System.Collections.Generic.List<PointWithLine> list = new System.Collections.Generic.List<PointWithLine>();
            for (int i = 0; i < Points.Length; i++)
            {
                int num = ((i == Points.Length - 1) ? 0 : (i + 1));
                Point2d p1 = (Point2d)Points[i] + Stick.Point;
                Point2d p2 = (Point2d)Points[num] + Stick.Point;
                if (Points[i].Bulge != 0f)
                {
                    // Arc segments that CreatorArc cannot build are skipped.
                    Arc2d? arc2d = Arc2d.CreatorArc(p1, p2, Points[i].Bulge);
                    if (!arc2d.HasValue)
                    {
                        continue;
                    }
                    Point2d[] array = arc2d.Value.IntersectPoint(line);
                    if (array != null)
                    {
                        list.AddRange(array.Select((Point2d p) => new PointWithLine(p, p1, p2)).ToArray());
                    }
                }
                else
                {
                    Line2d line2 = new Line2d(p1, p2);
                    // Near-parallel edges are skipped when the directions' dot product exceeds
                    // 0.999 in magnitude.
                    if (Math.Abs(line.Vector * line2.Vector) > 0.999)
                    {
                        continue;
                    }
                    Point2d point2d = line.IntersectPoint(line2);
                    // A hit counts when it is within 1 unit of either endpoint along the edge, or
                    // between the endpoints (opposite-facing vectors to the ends). No range check
                    // is applied to line itself here.
                    if (Math.Abs((point2d - p1) * line2.Vector) < 1.0 || Math.Abs((point2d - p2) * line2.Vector) < 1.0)
                    {
                        list.Add(new PointWithLine(point2d, p1, p2));
                    }
                    else if ((point2d - p1) * (point2d - p2) <= 0.0)
                    {
                        list.Add(new PointWithLine(point2d, p1, p2));
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// An intersection point together with the shifted start and end of the segment it was
        /// found on.
        /// </summary>
        internal class PointWithLine
        {
            internal Point2d mPoint;

            internal Point2d Start;

            internal Point2d End;

            internal PointWithLine(Point2d pt, Point2d p1, Point2d p2)
            {
                mPoint = pt;
                Start = p1;
                End = p2;
            }
        }
    }

    internal class SideLinePass : PillarOper.SideLines
    {
        /// <summary>
        /// Outline that SetValue writes into; it is null after the parameterless constructor, so it
        /// must be assigned first.
        /// </summary>
        internal SideLine2 mLine;

        internal SideLinePass()
        {
        }

        /// <summary>The outline's points and bulges, tied to the column's line for SetValue.</summary>
        internal SideLinePass(SideLine2 line)
            : base(line.Points.Select((VertexF p) => new PillarOper.SideLines.VERTEX(p.Point, p.Bulge)).ToArray())
        {
            // Keeps the source outline so that edits made through the base SideLines can be
            // written back.
            mLine = line;
        }

        /// <summary>
        /// Rebuilds the linked outline's vertices from the current base points and bulges,
        /// converting them to float. A new array replaces the old one, so clones holding the old
        /// array are untouched.
        /// </summary>
        internal void SetValue(ref bool k)
        {
            System.Collections.Generic.List<VertexF> list = new System.Collections.Generic.List<VertexF>();
            int num = 0;
            while (num < Count)
            {
                Point2d point = GetPoint(num);
                float bulge = GetBulge(num);
                list.Add(new VertexF((float)point.X, (float)point.Y, bulge));
                num++;
            }
            mLine.Points = list.ToArray();
        }
    }

    /// <summary>
    /// Loop drawn around a column; besides its vertices it carries hook values, a user string and a
    /// JBZJ value, which are saved and converted along with the vertices.
    /// </summary>
    internal class Arounds2 : IVertexFArray
    {
        private StickEntity Stick;

        internal JB_2ZJ_2JJ JBZJ;

        /// <summary>
        /// Packs two 4-bit hook values: the low nibble is SHook and the high nibble is EHook. For
        /// example, 0x33 means both hooks are 3.
        /// </summary>
        internal byte Wg;

        internal string UserString = "";

        internal VertexF[] Points;

        internal Arounds2()
        {
        }

        internal void SetStickEntity(StickEntity ent)
        {
            Stick = ent;
        }

        /// <summary>
        /// Copies only the vertices; ChangeToShape also carries UserString, JBZJ and the hooks.
        /// </summary>
        public static explicit operator Arounds(Arounds2 around)
        {
            VertexF[] points = around.Points;
            return new Arounds(points.Select((VertexF p) => new VertexF(p.Point, p.Bulge)).ToArray());
        }

        internal StickEntity GetEntity()
        {
            return Stick;
        }

        internal Arounds ChangeToShape()
        {
            VertexF[] points = Points;
            return new Arounds(points.Select((VertexF p) => new VertexF(p.Point, p.Bulge)).ToArray())
            {
                UserString = UserString,
                JBZJ = JBZJ,
                SHook = SHook,
                EHook = EHook
            };
        }

        /// <summary>
        /// The setter does not mask its value, so only 0–15 stays within the low nibble. For
        /// example, 0x12 would also set EHook to 1.
        /// </summary>
        internal int SHook
        {
            get
            {
                return Wg & 0xF;
            }
            set
            {
                Wg = (byte)((Wg & 0xF0) | value);
            }
        }

        internal int EHook
        {
            get
            {
                return Wg >> 4 & 0xF;
            }
            set
            {
                // Shifted bits above 8 are lost in the byte cast, so EHook values above 15 are
                // truncated.
                Wg = (byte)((Wg & 0xF) | (value << 4));
            }
        }

        /// <summary>
        /// Copies text, JBZJ and hooks from the shape and repacks the hooks into Wg; an empty shape
        /// leaves Points null.
        /// </summary>
        internal Arounds2(StickEntity stick, Arounds a)
        {
            Stick = stick;
            JBZJ = a.JBZJ;
            UserString = a.UserString;
            Wg = (byte)((a.EHook << 4) | a.SHook);
            if (a.Count > 0)
            {
                Points = new VertexF[a.Count];
                for (int i = 0; i < Points.Length; i++)
                {
                    float bulge = a.GetBulge(i);
                    Points[i] = new VertexF(a[i], bulge);
                }
            }
        }

        internal StickShape GetShape()
        {
            return Stick.Shape;
        }

        internal VertexF this[int index] => Points[index];

        /// <summary>
        /// Returns null rather than an empty array when there are no vertices, and drops the
        /// bulges.
        /// </summary>
        internal Pointf[] ToArray()
        {
            if (Points == null || Points.Length == 0)
            {
                return null;
            }
            Pointf[] array = new Pointf[Points.Length];
            for (int i = 0; i < Points.Length; i++)
            {
                array[i] = (Pointf)this[i];
            }
            return array;
        }

        internal PolyPoint GetPointAt(int index)
        {
            return new PolyPoint(Points[index].X, Points[index].Y, Points[index].Bulge);
        }

        public int Length
        {
            get
            {
                if (Points == null)
                {
                    return 0;
                }
                return Points.Length;
            }
        }

        public VertexF GetAt(int i)
        {
            return Points[i];
        }

        public void SetAt(int i, VertexF value)
        {
            Points[i] = value;
        }

        internal Arounds2 Clone()
        {
            Arounds2 around = new Arounds2();
            around.Stick = Stick;
            around.JBZJ = JBZJ;
            around.Wg = Wg;
            around.UserString = UserString;
            if (Points != null)
            {
                around.Points = Points.ToArray();
            }
            return around;
        }

        /// <summary>
        /// Tag byte 3 marks the newest layout: Wg, UserString, JBZJ as UTF-8 text, a ushort count,
        /// then X, Y and Bulge per vertex.
        /// </summary>
        internal void WriteFile(SnowFile f)
        {
            f.WriteByte(3);
            f.WriteByte(Wg);
            f.WriteText(UserString, Encoding.UTF8);
            f.WriteText(JBZJ.ToString(), Encoding.UTF8);
            f.WriteUInt16((ushort)Length);
            if (Points != null)
            {
                for (int i = 0; i < Length; i++)
                {
                    f.WriteFloat(Points[i].X);
                    f.WriteFloat(Points[i].Y);
                    f.WriteFloat(Points[i].Bulge);
                }
            }
        }

        /// <summary>
        /// The first byte selects the layout. The Wg byte is always read, but below 3 it is
        /// replaced by 0x33. UserString is present from 1 and JBZJ from 2. A zero count leaves
        /// Points null.
        /// </summary>
        internal Arounds2(StickEntity stick, SnowFile f)
        {
            Stick = stick;
            int num = f.ReadByte();
            Wg = f.ReadByte();
            if (num < 3)
            {
                Wg = 0x33;
            }
            if (num > 0)
            {
                UserString = f.ReadText(Encoding.UTF8);
            }
            if (num > 1)
            {
                JBZJ = (JB_2ZJ_2JJ)f.ReadText(Encoding.UTF8);
            }
            int num2 = f.ReadUInt16();
            if (num2 > 0)
            {
                Points = new VertexF[num2];
            }
            for (int i = 0; i < num2; i++)
            {
                VertexF vertexF = default(VertexF);
                vertexF.X = f.ReadFloat();
                vertexF.Y = f.ReadFloat();
                vertexF.Bulge = f.ReadFloat();
                Points[i] = vertexF;
            }
        }

        /// <summary>
        /// Applies the same bulge rebuild as SideLine2.Transform; a change to one should be
        /// mirrored in the other so both kinds of outline stay consistent.
        /// </summary>
        internal void Transform(MatrixF mat)
        {
            if (Points == null || Points.Length == 0)
            {
                return;
            }
            VertexF[] array = new VertexF[Points.Length];
            for (int i = 0; i < Points.Length; i++)
            {
                array[i] = array[i].SetPoint(mat * Points[i].Point);
            }
            for (int j = 0; j < Points.Length; j++)
            {
                if (Points[j].Bulge != 0f)
                {
                    int next = ((j == Points.Length - 1) ? 0 : (j + 1));
                    Pointf midPoint = new Arcf(Points[j].Point, Points[next].Point, Points[j].Bulge).MidPoint;
                    Pointf pt = mat * midPoint;
                    Vectorf vectorf = (array[next].Point - array[j].Point).Normal();
                    Vectorf vectorf2 = (pt - array[j].Point).Normal();
                    float num = (float)Math.Tan(Math.Acos(vectorf * vectorf2));
                    if (vectorf % vectorf2 > 0f)
                    {
                        num = 0f - num;
                    }
                    VertexF vertexF = array[j];
                    vertexF.Bulge = num;
                    array[j] = vertexF;
                }
            }
            Points = array;
        }
    }

    internal class AroundPass : Arounds
    {
        /// <summary>
        /// Loop that SetValue writes into; it must be set before SetValue is called.
        /// </summary>
        internal Arounds2 mAround;

        internal AroundPass()
        {
        }

        /// <summary>
        /// Writes the base vertices, UserString and JBZJ back into mAround; Wg and therefore the
        /// hooks are left unchanged.
        /// </summary>
        internal void SetValue(ref bool k)
        {
            System.Collections.Generic.List<VertexF> list = new System.Collections.Generic.List<VertexF>();
            int num = 0;
            while (num < Count)
            {
                Pointf point = base[num];
                float bulge = GetBulge(num);
                list.Add(new VertexF(point, bulge));
                num++;
            }
            mAround.Points = list.ToArray();
            mAround.UserString = base.UserString;
            mAround.JBZJ = base.JBZJ;
        }
    }
}
