/*
 * Holds a polyline of annotated nodes with a styled text label and optional marker tips at either
 * end, and reads and writes these fields in one fixed order. The label is placed through
 * LabelOffset, measured from the midpoint of the node bounds. Reposition picks the side the label
 * sits on and sets Offset so the anchor lands on the polyline's nearest crossing toward the label.
 * BuildPoints converts the nodes to float points and then adds start-marker and end-marker points.
 * Most geometry methods index Nodes directly, so they need Nodes to be assigned and, for the
 * markers, at least two nodes.
 */
using System;
using Grand;
using System.Linq;
namespace ZhuangGouJian
{
    public class GuJinMiddle : IFileObject
    {
        /// <summary>
        /// Stays null after the parameterless constructor until Read or the point constructor
        /// assigns it, so bounds and label calls fail before then.
        /// </summary>
        internal Markers.AnnotatedPoint[] Nodes;
        internal Grand.JB_ZJ_JJ Style;
        internal bool LabelOnRight;
        internal Grand.Vector2d Offset;
        Grand.Vector2d LabelOffset;
        internal int StartMarker;
        internal int EndMarker;

        internal String   GetText()
        {
            return  Style.RepString;
        }
        internal void   SetText(String value)
        {
            // The input passes through JB.Replace before a style is extracted, and Style is left
            // unchanged when Extract returns null.
            String  val = JB.Replace(value,true);
            JB_ZJ_JJ?   jzjj = JB_ZJ_JJ.Extract(ref val,false);
            if(jzjj != null)
                Style = (JB_ZJ_JJ)jzjj;
        }
        internal String    SerializeStyle()
        {
            return Style.ToString();
        }

        void    DeserializeStyle(String value2)
        {
            SetText(value2);
        }

        internal Grand.Bound2d    GetBounds()
        {
            return new Grand.Bound2d(Nodes.Select (F => F.ToPoint2d()).ToList());
        }
        internal Grand.Point2d    GetAnchor()
        {
            // Offset is the vector Reposition computed from the bounds midpoint to the chosen
            // polyline crossing, so this lands on that crossing.
            Grand.Point2d   pt = GetBounds().MPoint;
            return pt + Offset;
        }
        internal Grand.Point2d[]  GetLabelEnds()
        {
            Grand.Point2d?  op = GetBounds().MPoint;
            Grand.Point2d pt = op.Value + LabelOffset;
            // The label width grows by 50 units per character along +X: a 4-character text spans
            // from pt to pt plus (200, 0).
            Grand.Point2d pt2 = pt + Grand.Vector2d.XAxis * 50 * GetText().Length;
            return new Grand.Point2d[2] { pt, pt2 };
        }
        internal Grand.Point2d[]  GetLabelLine()
        {
            Grand.Point2d[] pts = GetLabelEnds();
            // The label line is shorter, at 40 units per character, and starts from the label end
            // nearest the shape. The result is always ordered left to right; for 4 characters on
            // the left side it runs from the right end minus 160 to the right end.
            Grand.Vector2d  vect = LabelOnRight ? Grand.Vector2d.XAxis : new Grand.Vector2d(-1, 0);
            Grand.Point2d   pt = pts[LabelOnRight ? 0 : 1];
            Double  len = 40 * GetText().Length;
            Grand.Point2d   pt2 = pt + vect * len;
            if (LabelOnRight) return new Grand.Point2d[2] { pt, pt2 };
            else return new Grand.Point2d[2] { pt2, pt };
        }

        public GuJinMiddle()
        {
            Nodes = null;
            Style = Grand.JB.JZJJ[8];
            LabelOnRight = true;
            Offset = new Grand.Vector2d();
            LabelOffset = new Grand.Vector2d();
            StartMarker = 0;
            EndMarker = 0;
        }

        internal GuJinMiddle(Grand.Pointf[ ] pts)
        {
            Nodes = null;
            Style = Grand.JB.JZJJ[16];
            LabelOnRight = true;
            Offset = new Grand.Vector2d();
            LabelOffset = new Grand.Vector2d();
            StartMarker = 0;
            EndMarker = 0;
            // Reposition(true) also sets the first label position, which the parameterless
            // constructor does not do.
            Nodes = pts.Select (F => new Markers.AnnotatedPoint(F.X,F.Y)).ToArray ();
            Reposition(true); 
        }
        /// <summary>Puts a node at (x, y) before index (index = node count appends) and repositions.</summary>
        internal void InsertNode(double x, double y, int index)
        {
            GeometryExtensions.GeometryHelpers.InsertAt(ref Nodes, index, new Markers.AnnotatedPoint(x, y));
            Reposition();
        }
        internal void Reposition(Boolean init = false)
        {
            // With empty bounds nothing is changed, so Offset and LabelOnRight keep their earlier
            // values.
            Grand.Bound2d   bnd2 = GetBounds();
            if (bnd2.IsEmpty) return;
            // On first placement the label point is put at a fixed offset beyond the X2/Y2 corner
            // of the bounds.
            if(init)SetLabelOffset(bnd2.X2 + 165.9588, bnd2.Y2 + 255.27105712890625);
            Grand.Point2d[] asCess  = GetLabelEnds();
            Grand.Point2d   basepoint = bnd2.MPoint;
            Grand.Point2d   oPoint = asCess[0].Mid(asCess[1]);
            // The side is chosen by comparing the label's centre X with the bounds midpoint X. The
            // label end facing the shape then becomes the target of the crossing search.
            LabelOnRight = oPoint.X > basepoint.X;
            oPoint = LabelOnRight ? asCess[0] : asCess[1];
            Grand.Point2d   intersect = FindNearestIntersection(GeometryUtils.GeometryHelpers.ToPointf(basepoint), GeometryUtils.GeometryHelpers.ToPointf(oPoint));
            Offset = intersect - basepoint;
        }
        Grand.Point2d    FindNearestIntersection(Grand.Pointf a, Grand.Pointf b)
        {
            // vect is perpendicular to the line through a and b. The dot products below measure
            // how far each segment end lies off that line.
            Grand.Vectorf   vect2 = (a - b).Normal();
            Grand.Vectorf   vect = vect2.R90;
            Grand.Pointf    TZ = new Grand.Pointf();
            // -1 marks that no segment has been measured yet. With fewer than two nodes, or only
            // parallel segments, TZ stays the default point.
            double  matchdist = -1;
            for (int i = 0; i < Nodes.Length-1; i++)
            {
                Grand.Pointf    pt = Nodes[i].ToPointf();
                Grand.Pointf    pt2 = Nodes[i+1].ToPointf();
                float   dotStart = vect * (pt - b);
                float   dotEnd = vect * (pt2 - b);
                if (dotStart == dotEnd)
                    continue;
                // t is where the segment crosses the line. For b=(0,0), a=(10,0) and a segment
                // from (5,-2) to (5,2), the dots are ±2, so t=0.5 gives (5,0). A t outside 0..1
                // clamps to the nearer segment end.
                float   t = dotStart / (dotStart - dotEnd);
                Grand.Pointf    intersect = pt2;
                if (t >= 0.0 && t <= 1.0) intersect = pt + (pt2 - pt) * t;
                else if (t < 0.0) intersect = pt;
                double  dist = (intersect - b).Length();
                if (matchdist == -1 || matchdist > dist)
                {
                    matchdist = dist;
                    TZ = intersect;
                }
            }
            return GeometryUtils.GeometryHelpers.ToPoint2dPrecise(TZ);
        }
        internal int    StartOrientation()
        {
            // The result is +1 or -1 for the side of the chord from node 0 to node 2 on which node
            // 1 lies. It is +1 when there are two or fewer nodes or node 1 lies exactly on the
            // chord.
            int rightSide = 1;
            if (Nodes.Length > 2)
            {
                Grand.Vectorf   vect = (Nodes[2].ToPointf() - Nodes[0].ToPointf()).Normal();
                double  value = (Nodes[1].ToPointf() - Nodes[0].ToPointf()) * vect.R90;
                if (value < 0.0) rightSide = -1;
            }
            return rightSide;
        }
        internal int    EndOrientation()
        {
            int rightSide = 1;
            int length = Nodes.Length;
            if (length > 2)
            {
                // This mirrors StartOrientation on the last three nodes, with the chord running
                // from the last node to the third-last.
                Grand.Vectorf   vect = (Nodes[length - 3].ToPointf() - Nodes[length - 1].ToPointf()).Normal();
                double  value = (Nodes[length - 1].ToPointf() - Nodes[length - 2].ToPointf()) * vect.R90;
                if (value < 0.0) rightSide = -1;
            }
            return rightSide;
        }
        internal Grand.Pointf[]   ApplyStartMarker(Grand.Pointf[] PersonStructure)
        {
            if (StartMarker == 0) return PersonStructure;
            int rightSide = StartOrientation();
            // The tip angle is π·StartMarker/4, signed by the orientation. StartMarker 2 with side
            // +1 gives π/2. The length is 3 (type 4) or 5 times (int)Style.ZJ.
            Double radians = 3.14159265358979 * ((double)StartMarker / 4f) * rightSide;
            Grand.Vectorf   vect = (PersonStructure[0] - PersonStructure[1]).Normal();
            Grand.Vectorf   vect2 = vect.Rotate(radians) * (StartMarker == 4 ? 3 : 5) * (int)Style.ZJ;
            // Type 4 first inserts a point 10 units to the side. The angled tip then starts from
            // that new first point, because PersonStructure[0] is read again after the insert.
            if (StartMarker == 4) GeometryExtensions.GeometryHelpers.InsertAt(ref PersonStructure, 0, PersonStructure[0] + vect.R90 * rightSide * 10);
            GeometryExtensions.GeometryHelpers.InsertAt(ref PersonStructure, 0, PersonStructure[0] + vect2);
            return PersonStructure;
        }
        internal Grand.Pointf[]    ApplyEndMarker(Grand.Pointf[] PersonStructure)
        {
            if (EndMarker == 0) return PersonStructure;
            int rightSide = EndOrientation();
            int len = PersonStructure.Length;
            // Measured from the last segment reversed, the angle is π·(4−EndMarker)/4, so
            // EndMarker 1 gives 3π/4.
            Double  radians = 3.14159265358979 * ((4 - (double)EndMarker) / 4f) * (double)rightSide;
            Grand.Vectorf   vect = (PersonStructure[len - 2] - PersonStructure[len - 1]).Normal();
            Grand.Vectorf   vect2 = vect.Rotate(radians) * (EndMarker == 4 ? 3 : 5) * (int)Style.ZJ;
            if (EndMarker == 4)
            {
                GeometryExtensions.GeometryHelpers.Append(ref PersonStructure, PersonStructure[len - 1] + vect.R90 * rightSide * 10);
                // len is advanced so the tip below is attached to the side point just appended,
                // not to the old last point.
                len++;
            }
            GeometryExtensions.GeometryHelpers.Append(ref PersonStructure, PersonStructure[len - 1] + vect2);
            return PersonStructure;
        }
        internal Grand.Pointf[]    BuildPoints()
        {
            Grand.Pointf[] PersonStructure = Nodes.Select(F => new Grand.Pointf((float)F.X, (float)F.Y)).ToArray();
            // The end marker is applied after the start marker. Start insertions only touch the
            // front, so the last two points used by ApplyEndMarker are unchanged.
            PersonStructure = ApplyStartMarker(PersonStructure);
            PersonStructure = ApplyEndMarker(PersonStructure);
            return PersonStructure;
        }

        internal void        SetLabelOffset(Double newValue, Double double0)
        {
            Grand.Point2d   pt2 = new Grand.Point2d(newValue, double0);
            // The absolute position is stored relative to the bounds midpoint, so the label moves
            // with the shape when nodes change.
            LabelOffset = pt2 - GetBounds().MPoint;
        }
        internal void SetMarkerAt(Double bai, Double bai2, int typeid)
        {
            Grand.Point2d   pt = new Grand.Point2d(bai, bai2);
            Grand.Bound2d   bnd2;
            bnd2 = new Bound2d(Nodes[0].ToPoint2d(), Nodes[1].ToPoint2d());
            // The point hits the first segment when it lies in that segment's box (passed 50) and
            // within 30 of the segment's line. Its projection must also fall between the start and
            // the segment length plus 5.
            if (GeometryExtensions.GeometryHelpers.IsWithinBounds(bnd2, pt, 50))
            {
                Grand.Vector2d  vectorA = Nodes[1].ToPoint2d() - Nodes[0].ToPoint2d();
                Grand.Vector2d  vectorB = vectorA.Normal();
                Grand.Vector2d  vectorC = pt - Nodes[0].ToPoint2d();
                if (Math.Abs(vectorB.Rotate90() * vectorC) < 30)
                {
                    double  value1 = vectorB * vectorA;
                    double  value2 = vectorB * vectorC;
                    if (value1 > -5 && value2 < value1 + 5)
                    {
                        // On a two-node line a hit past half the length sets the end marker. With
                        // nodes (0,0),(100,0) and point (80,10), value2=80 > 50 gives EndMarker.
                        if (Nodes.Length == 2 && value2 > value1 / 2) EndMarker = typeid;
                        else StartMarker = typeid;
                    }
                }
            }
            else
            {
                // The last segment is only tried when the point falls outside the first segment's
                // box. There the same tests are measured from the last node.
                bnd2 = new Bound2d(Nodes.Last().ToPoint2d(), Nodes[Nodes.Length - 2].ToPoint2d());
                if (!GeometryExtensions.GeometryHelpers.IsWithinBounds(bnd2, pt, 50)) return;
                Grand.Vector2d  vectorA = Nodes[Nodes.Length - 2].ToPoint2d() - Nodes.Last().ToPoint2d();
                Grand.Vector2d  vectorB = vectorA.Normal();
                Grand.Vector2d  vectorC = pt - Nodes.Last().ToPoint2d();
                if (Math.Abs(vectorB.Rotate90() * vectorC) > 30) return;
                double  value1 = vectorB * vectorA;
                double  value2 = vectorB * vectorC;
                if (value1 < -5 || value2 > value1 + 5) return;
                EndMarker = typeid;
            }
        }

        public void Read(IReadObject F)
        {
            Read((FStream)F);
        }



        void Read(FStream F)
        {
            // The fields below are read in exactly the order Write emits them.
            int typeVer = ((ArrayStream)F).ReadByte();
            Nodes = GeometryUtils.GeometryHelpers.ReadObjectList<Markers.AnnotatedPoint>(F).ToArray();
            Grand.PileSettings JBZJ = F.ReadObject<Grand.PileSettings>();
            // Style is rebuilt from the PileSettings' JB and ZJ plus the separately stored JJ,
            // matching Write, which stores Style.JBZJ and then Style.JJ.
            Style = new Grand.JB_ZJ_JJ(){JJ = F.ReadInt32(),JB = JBZJ.JB,ZJ = JBZJ.ZJ};
            LabelOnRight = F.ReadBool();
            Offset = F.ReadVector2d();
            LabelOffset = F.ReadVector2d();
            StartMarker = F.ReadInt32();
            EndMarker = F.ReadInt32();
        }

        public void Write(IWriteObject F)
        {
            Write ((FStream)F);
        }
        void Write(FStream F)
        {
            ((ArrayStream)F).WriteByte(0);
            GeometryUtils.GeometryHelpers.WriteObjectList(F, Nodes);
            F.WriteObject<Grand.PileSettings>(Style.JBZJ);
            F.WriteInt32(Style.JJ);
            F.WriteBool(LabelOnRight);
            F.WriteVector2d(Offset);
            F.WriteVector2d(LabelOffset);
            F.WriteInt32(StartMarker);
            F.WriteInt32(EndMarker);
        }
    }
}
