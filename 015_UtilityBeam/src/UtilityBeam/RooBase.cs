/*
 * Models a chain of segment nodes linked through LeftObject and RightObject. Each node owns its
 * start vertex and takes its end from the next node's start or from a BasePoint stored in
 * RightObject that closes the chain. Transform, MoveBy, DrawPartLine and MovePoint pass along the
 * chain to the right by recursion, while FindLeftmost and FindRidge walk it to the left.
 * SplitAtPositions edits the chain from typed integers, deleting nodes or inserting alternating
 * Ridge and Pillar nodes, then calls RefreshPositions to renumber the nodes, clear their integer
 * coordinates and share the head's view. BasePoint is the vertex value type, carrying a bulge and
 * an angle clamped to ±π/3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;
using BeamSettings;
#pragma warning disable 0660,0661

namespace UtilityBeam
{
    /// <summary>
    /// One node of a doubly linked chain held by a UtilityViewBase, whose head field points at the
    /// leftmost node.
    /// </summary>
    public class RooBase
    {
        /// <summary>
        /// Zero-based index counted from the leftmost node, written only by RefreshPositions.
        /// </summary>
        public int Position;

        internal UtilityViewBase view;
        internal BasePoint startPoint;

        /// <summary>
        /// Optional integer override of the node's vertices as [x, y] or [x, y, x2, y2]. When it is
        /// present, the Coord getters read it instead of Start and End.
        /// </summary>
        internal int[] coordinates;

        /// <summary>
        /// Previous RooBase, or null when this node is the head.
        /// </summary>
        public object LeftObject;
        /// <summary>
        /// Null, the next RooBase, or a BasePoint that holds the end vertex of the last node.
        /// </summary>
        public object RightObject;

        internal bool needsUpdate;

        /// <summary>
        /// Falls back to Start when coordinates has fewer than two entries.
        /// </summary>
        internal Grand.Point2d GetCoordStart()
        {
            if (coordinates == null || coordinates.Length < 2)
                return Start;
            else
                return new Grand.Point2d(coordinates[0], coordinates[1]);
        }

        /// <summary>
        /// Without coordinates this is End. With no right neighbour it collapses to this node's
        /// coordinate start. A closing BasePoint uses entries 2 and 3 if they exist, and a right
        /// node supplies its own coordinate start.
        /// </summary>
        internal Grand.Point2d GetCoordEnd()
        {
            if (coordinates == null || coordinates.Length < 2)
                return End;
            else if (RightObject == null)
                return GetCoordStart();
            else if (RightObject is BasePoint)
                return coordinates.Length < 4 ? End : new Grand.Point2d(coordinates[2], coordinates[3]);
            else
                return ((RooBase)RightObject).GetCoordStart();
        }

        public RooBase()
        {
            view = null;
            coordinates = null;
        }

        public RooBase(BasePoint p, UtilityViewBase l)
        {
            view = null;
            coordinates = null;

            startPoint = p;
            view = l;
        }

        /// <summary>
        /// Normal() of the Start-to-End vector, computed from the live points and never from
        /// coordinates.
        /// </summary>
        public Grand.Vector2d GetNormal()
        {
            return (End - Start).Normal();
        }



        /// <summary>
        /// Recurses left until LeftObject is null, so it returns the chain head.
        /// </summary>
        internal RooBase FindLeftmost()
        {
            if (LeftObject != null)
                return ((RooBase)LeftObject).FindLeftmost();
            else
                return this;
        }

        /// <summary>
        /// Stops at the node whose right side is null or a closing BasePoint, which is the last
        /// node.
        /// </summary>
        internal RooBase FindRightmost()
        {
            if (RightObject is BasePoint || RightObject == null)
                return this;
            else
                return ((RooBase)RightObject).FindRightmost();
        }

        /// <summary>
        /// A Ridge head is returned itself. Any other head is cast to Pillar and gives back its
        /// RightRidge.
        /// </summary>
        internal Ridge FindRidge()
        {
            if (LeftObject == null && this is Ridge)
                return (Ridge)this;
            else if (LeftObject == null)
            {
                Pillar c = (Pillar)this;
                return c.RightRidge;
            }
            else
                return ((RooBase)LeftObject).FindRidge();
        }

        public virtual Grand.Line2d SLine => new Grand.Line2d();

        public virtual Grand.Line2d ELine => new Grand.Line2d();

        /// <summary>
        /// End vertex as a BasePoint value: the closing point, the next node's start, or this
        /// node's own start when there is no right neighbour, which gives a zero-length segment.
        /// </summary>
        public BasePoint mEnd
        {
            get
            {
                if (RightObject == null)
                    return startPoint;
                else if (RightObject is BasePoint)
                    return (BasePoint)RightObject;
                else
                    return ((RooBase)RightObject).startPoint;
            }
        }

        public Grand.Point2d Start
        {
            get => startPoint.Point;
            set => startPoint.Point = value;
        }

        /// <summary>
        /// The setter does nothing when RightObject is null. A neighbour node's start field is
        /// written in place.
        /// </summary>
        public Grand.Point2d End
        {
            get => mEnd.Point;
            set
            {
                if (RightObject != null)
                {
                    if (RightObject is BasePoint)
                    {
                        // BasePoint is a struct, so the unboxed copy is changed and then boxed
                        // back. Without the reassignment the stored end would stay as it was.
                        BasePoint p = (BasePoint)RightObject;
                        p.Point = value;
                        RightObject = p;
                    }
                    else
                        ((RooBase)RightObject).startPoint.Point = value;
                }
            }
        }

        /// <summary>
        /// Straight segments use the chord length. A nonzero bulge on the start vertex gives the
        /// arc length through Start and End, and either result is passed through
        /// GeometryHelpers.RoundToTenth to get an int.
        /// </summary>
        public int ILength
        {
            get
            {
                if (startPoint.Bulge == 0)
                    return GeometryHelpers.RoundToTenth((End - Start).Length());
                else
                    return GeometryHelpers.RoundToTenth(Grand.Arc2d.CreatorArc(Start, End, startPoint.Bulge).Value.Length());
            }
        }

        public virtual void SetText(string Value, int ValueType, bool IsNull = true)
        {

        }

        public virtual void ShiBieSetText(PickBase pickBase)
        {

        }

        public virtual void Draw(Snow.Geometry g)
        {
            
        }

        /// <summary>
        /// The base node draws nothing itself and only forwards the call to its right neighbour,
        /// which stops at the end of the chain.
        /// </summary>
        public virtual void DrawPartLine(Snow.Geometry g, double Ey, IGarvoriaType GarvoriaType)
        {
            if (RightObject == null)
                return;
            if (RightObject != null && RightObject is BasePoint)
                return;
            ((RooBase)RightObject).DrawPartLine(g, Ey, GarvoriaType);
        }

        /// <summary>
        /// Record layout: start vertex, a flag, the closing BasePoint only when the flag is set,
        /// then the coordinates array. Links to neighbour nodes are not written. ReadFromFile must
        /// read in the same order.
        /// </summary>
        public virtual void WriteFile(Snow.SnowFile f, bool IsWriteRooModel = false)
        {
            startPoint.WriteFile(f);

            bool temp = RightObject is BasePoint;
            f.WriteBool(temp);
            if (temp)
                ((BasePoint)RightObject).WriteFile(f);

            f.WriteInt32Array(coordinates);
        }

        internal virtual void ReadFromFile(Snow.SnowFile f)
        {
            // The read order mirrors WriteFile. RightObject is assigned only when the flag was
            // written as true.
            startPoint = BasePoint.ReadFile(f);
            if (f.ReadBool())
            {
                RightObject = BasePoint.ReadFile(f);
            }
            coordinates = f.ReadInt32Array();

        }

        /// <summary>
        /// Transforming a node also transforms every node to its right, because each node's start
        /// is the previous node's end.
        /// </summary>
        public virtual void Transform(Grand.Matrax3d m)
        {
            startPoint.Transform(m);

            if (RightObject == null)
                return;

            if (RightObject != null && RightObject is BasePoint)
            {
                // The closing point is copied out, transformed and boxed back, for the same struct
                // reason as in the End setter.
                BasePoint p = (BasePoint)RightObject;
                p.Transform(m);
                RightObject = p;
            }
            else
                ((RooBase)RightObject).Transform(m);

        }

        /// <summary>
        /// Forwards to the right until the chain ends. The base node moves nothing itself.
        /// </summary>
        public virtual void MovePoint()
        {
            if (RightObject == null)
                return;

            if (RightObject is BasePoint)
                return;

            ((RooBase)RightObject).MovePoint();
        }

        /// <summary>
        /// Splices this node out by joining its left neighbour to its right neighbour. If this node
        /// was last, the left neighbour is left with a null RightObject. It needs a non-null
        /// LeftObject.
        /// </summary>
        void Unlink()
        {
            RooBase left = (RooBase)LeftObject;

            if (RightObject is BasePoint)
                left.RightObject = null;
            else
            {
                RooBase right = (RooBase)RightObject;
                left.RightObject = right;
                if (right != null)
                    right.LeftObject = left;
            }
        }

        #region 编辑

        /// <summary>
        /// Parses integers from the typed text. A single 0 deletes this segment. A single value
        /// above 49 shifts this node. Several values insert new nodes at the given spacings.
        /// </summary>
        internal void SplitAtPositions(string getLastMessage, int baseOffset)
        {
            List<int> values = Text.ToIntS(getLastMessage);
            if (values.Count == 0)
                return;

            Grand.Vector2d direction = (End - Start).Normal();
            int distance = 0;

            bool isRidge;
            RooBase current;

            if (values.Count == 1)
            {
                if (values[0] == 0)
                {
                    // Deletion is refused when the view holds fewer than two nodes.
                    if (view.Count < 2)
                        return;

                    // Deleting the head makes the next node the new head.
                    if (LeftObject == null)
                    {
                        RooBase next = (RooBase)RightObject;
                        next.LeftObject = null;
                        view.head = next;
                    }
                    else if (RightObject is BasePoint)
                    {
                        // Deleting the last node lets the previous node end at this node's start
                        // vertex.
                        RooBase previous = (RooBase)LeftObject;
                        previous.RightObject = startPoint;
                    }
                    else
                    {
                        RooBase left = (RooBase)LeftObject;

                        // For a middle node, the removed length is summed so that the left
                        // neighbour can be shifted back by that amount along this segment's
                        // direction.
                        distance = ILength;
                        Unlink();

                        if (RightObject != null && RightObject is RooBase)
                        {
                            RooBase right = (RooBase)RightObject;
                            distance += right.ILength;
                            // The right neighbour is also spliced out here, so a middle deletion
                            // drops two nodes.
                            right.Unlink();
                        }

                        if (left.RightObject == null)
                            left.RightObject = startPoint;
                        else
                            view.OffsetNode(left, direction * (-distance), 0);
                    }

                    RefreshPositions();
                    view.GetEditEntitys(IGarvoriaType.常规梁);

                }
                else if (values[0] > 49)
                {
                    // Example: typed 1200 with baseOffset 100 shifts this node by 1100 along the
                    // direction of the ridge found at the chain head.
                    distance = values[0] - baseOffset;

                    Ridge ridge = FindRidge();

                    Grand.Vector2d offset = (ridge.End - ridge.Start).Normal() * distance;
                    view.OffsetNode(this, offset, 0);
                    view.editor.ClearSelectionFlags();

                }

            }
            else
            {
                // Values below 50 are dropped before spacings are used. If none remain, nothing
                // changes.
                values.RemoveAll(F => F < 50);
                if (values.Count < 1)
                    return;

                isRidge = this is Ridge;

                // At the head, two values insert a new head of the opposite kind, a Pillar before
                // a Ridge or else a Ridge. The new head is offset by the first value and this node
                // by the second minus baseOffset.
                if (values.Count == 2 && LeftObject == null)
                {
                    RooBase first = new Ridge(startPoint, view);
                    if (isRidge)
                        first = new Pillar(startPoint, view);

                    distance = values[0];

                    first.RightObject = this;
                    LeftObject = first;
                    view.head = first;

                    view.OffsetNode(first, direction * distance, 0);
                    distance = values[1] - baseOffset;
                    view.OffsetNode(this, direction * distance, 0);

                    RefreshPositions();

                    view.GetEditEntitys(IGarvoriaType.常规梁);

                    view.Created();
                    return;
                }

                // With two values and a right neighbour, this node's own length is appended, which
                // yields one more inserted node.
                if (RightObject is RooBase && values.Count == 2)
                    values.Add(ILength);

                distance = values[0] - baseOffset;
                view.OffsetNode(this, direction * distance, 0);


                current = this;

                // Each further value inserts a node at the current end, links it between current
                // and its old right side, then offsets it by that value.
                for (int i = 1; i < values.Count; ++i)
                {
                    object oldRight = current.RightObject;

                    RooBase created = new Ridge(current.mEnd, view);
                    if (isRidge)
                        created = new Pillar(current.mEnd, view);
                    current.RightObject = created;
                    created.LeftObject = current;
                    created.RightObject = oldRight;
                    if (oldRight is RooBase)
                        ((RooBase)oldRight).LeftObject = created;
                    view.OffsetNode(created, direction * values[i], 0);

                    // Toggling makes the inserted nodes alternate kinds. For example, after a
                    // Ridge the inserted nodes run Pillar, Ridge, Pillar.
                    isRidge = !isRidge;

                    current = created;
                }

                RefreshPositions();

                view.GetEditEntitys(IGarvoriaType.常规梁);

                view.Created();
            }



        }

        internal virtual void GetGripPoints(List<Grip> grips, Entity ent, IGarvoriaType GarvoriaType)
        {

        }

        internal virtual void GetGripPoints(IGripList grips)
        {

        }

        /// <summary>
        /// Grip type 0 relocates the start vertex. Type 1 relocates the end only when it is a
        /// closing BasePoint, and Copy keeps the bulge and angle.
        /// </summary>
        internal virtual void MoveGripPoints(IGrip g, object obj)
        {
            switch (g.MType)
            {
                case 0:
                    startPoint = startPoint.Copy(g.Point);
                    break;
                case 1:
                    if (RightObject == null)
                        return;
                    if (RightObject != null && RightObject is BasePoint)
                    {
                        RightObject = ((BasePoint)RightObject).Copy(g.Point);
                    }
                    break;

            }
        }

        internal virtual void AddGrips(List<Grip> List)
        {

        }

        internal virtual void ApplyGripOffset(Grip g, Grand.Vector3d offset)
        {

        }


        /// <summary>
        /// Walks from the head, numbering nodes 0, 1, 2 and so on. It discards each node's
        /// coordinates and gives every node the head's view.
        /// </summary>
        internal void RefreshPositions()
        {
            RooBase node = FindLeftmost();

            UtilityViewBase nodeView = node.view;
            int index = 0;

            while (true)
            {
                node.Position = index;
                node.coordinates = null;

                if (node.RightObject is BasePoint)
                    return;

                node = (RooBase)node.RightObject;
                if (node == null)
                    return;

                node.view = nodeView;

                ++index;
            }

        }

        /// <summary>
        /// Shifts this node and, by recursion, every node to its right. The coordinates are moved
        /// by offset and rounded. When y is nonzero and coordinates exist, the live points move
        /// only vertically by y.
        /// </summary>
        internal void MoveBy(Vector2d offset, int y)
        {
            double h = 0;

            Vector2d t;

            if (coordinates != null && coordinates.Length != 0)
            {
                Grand.Point2d q = GetCoordStart();
                Grand.Point2d p = GetCoordEnd();

                if (y == 0)
                    h = offset * (p - q).Normal();

                p = GetCoordStart() + offset;
                coordinates[0] = GeometryHelpers.RoundToTenth(p.X);
                coordinates[1] = GeometryHelpers.RoundToTenth(p.Y);

                if (coordinates.Length > 2)
                {
                    p = GetCoordEnd() + offset;
                    coordinates[2] = GeometryHelpers.RoundToTenth(p.X);
                    coordinates[3] = GeometryHelpers.RoundToTenth(p.Y);
                }

            }

            t = offset;

            // Example: y = 5 with coordinates present moves Start by (0, 5) whatever offset is.
            if (y != 0 && coordinates != null && coordinates.Length != 0)
            {
                t = Vector2d.YAxis * y;
            }

            Start += t;
            h = GetNormal() * t;

            if (RightObject == null)
                return;

            if (RightObject is BasePoint)
            {
                // Without coordinates the closing point is shifted by t and boxed back. With
                // coordinates the End setter applies the same shift.
                if (coordinates == null)
                {
                    BasePoint p = (BasePoint)RightObject;
                    p.Point += t;
                    RightObject = p;
                }
                else
                {
                    if (y != 0)
                        End += Vector2d.YAxis * y;
                    else
                        End += t;
                }
            }
            else
                ((RooBase)RightObject).MoveBy(offset, y);
        }

        /// <summary>
        /// Like MoveBy for this node, but with coordinates the live start moves by y vertically, or
        /// else horizontally by h. Here h is the dot product of offset with the Normal() of the
        /// coordinate span. The rest of the chain is moved with MoveBy.
        /// </summary>
        internal void OffsetBy(Vector2d offset, int y)
        {
            double h = 0;

            if (coordinates == null || coordinates.Length < 2)
            {
                Start += offset;
                h = GetNormal() * offset;
            }
            else
            {
                Grand.Point2d q = GetCoordStart();
                Grand.Point2d p = GetCoordEnd();

                if (y == 0)
                    h = offset * (p - q).Normal();

                p = GetCoordStart() + offset;
                coordinates[0] = GeometryHelpers.RoundToTenth(p.X);
                coordinates[1] = GeometryHelpers.RoundToTenth(p.Y);

                if (coordinates.Length > 2)
                {
                    p = GetCoordEnd() + offset;
                    coordinates[2] = GeometryHelpers.RoundToTenth(p.X);
                    coordinates[3] = GeometryHelpers.RoundToTenth(p.Y);
                }

                if (y != 0)
                    Start += Vector2d.YAxis * y;
                else
                    Start += Vector2d.XAxis * h;
            }

            if (RightObject == null)
                return;

            if (RightObject is BasePoint)
            {
                if (coordinates == null)
                {
                    BasePoint p = (BasePoint)RightObject;
                    p.Point += offset;
                    RightObject = p;
                }
                else
                {
                    if (y != 0)
                        End += Vector2d.YAxis * y;
                    else
                        End += Vector2d.XAxis * h;
                }
            }
            else
                ((RooBase)RightObject).MoveBy(offset, y);

        }


        #endregion

        public virtual void ReceiveInput(string txt, object data)
        {

        }

        internal virtual bool ContainsPoint(Grand.Point2d Point)
        {
            return false;
        }


    }

    /// <summary>
    /// Vertex value type. Because it is a struct, changes made through a boxed or returned copy
    /// must be stored back.
    /// </summary>
    public struct BasePoint
    {
        public double Bulge;
        public Grand.Point2d Point;

        float angle;

        /// <summary>
        /// True only for a positive bulge. Zero and negative bulges both give false.
        /// </summary>
        public bool IsThanZreo => Bulge > 0;

        public PolyPoint TPoint => new Snow.PolyPoint(Point, Bulge);


        public BasePoint(double X, double Y, double c)
        {
            Point = new Grand.Point2d(X, Y);
            angle = 0;
            Bulge = c;
        }

        /// <summary>
        /// Lets a Point2d be passed wherever a BasePoint is expected, with zero bulge and zero
        /// angle.
        /// </summary>
        public static implicit operator BasePoint(Grand.Point2d p) => new BasePoint(p);

        public BasePoint(Grand.Point2d p)
        {
            Point = p;
            angle = 0;
            Bulge = 0;
        }

        public BasePoint(Grand.Point2d p, double a)
        {
            Point = p;
            angle = (float)a;
            Bulge = 0;
        }

        /// <summary>
        /// The setter clamps to ±π/3. For example, 1.2 is stored as about 1.047 and -2 as about
        /// -1.047. Constructors and ReadFile set the field directly without clamping.
        /// </summary>
        public double Angle { get => angle; set

            {
                double aa = Math.PI / 3d;

                if (value < -aa)
                    value = -aa;

                if (value > aa)
                    value = aa;

                angle = (float)value;
            }
        }

        /// <summary>
        /// The angle is written only when it is nonzero, after a flag, so ReadFile leaves it at
        /// zero when the flag is false.
        /// </summary>
        public void WriteFile(Snow.SnowFile f)
        {
            f.WritePoint2d(Point);
            f.WriteDouble(Bulge);

            bool temp = !(angle == 0);
            f.WriteBool(temp);
            if (temp)
                f.WriteFloat(angle);
        }

        public static BasePoint ReadFile(Snow.SnowFile f)
        {
            BasePoint p;
            p = new BasePoint();
            p.Point = f.ReadPoint2d();
            p.Bulge = f.ReadDouble();

            bool r = f.ReadBool();
            if (r)
                p.angle = f.ReadFloat();

            return p;
        }

        public void Transform(Grand.Matrax3d m)
        {
            Point = Point.Transform(m);
        }

        /// <summary>
        /// The angle is passed through the clamping setter, so a copy may hold a smaller angle than
        /// the source if the source was never clamped.
        /// </summary>
        public BasePoint Copy()
        {
            return new BasePoint(Point.X, Point.Y, Bulge) { Angle = Angle };
        }

        public BasePoint Copy(double a)
        {
            BasePoint p = Copy();
            p.Angle = a;
            return p;
        }

        /// <summary>
        /// Returns a shifted copy and leaves this value unchanged.
        /// </summary>
        public BasePoint Copy(Vector2d v)
        {
            BasePoint p = Copy();
            p.Point += v;
            return p;
        }

        public BasePoint Copy(Grand.Point2d p)
        {
            BasePoint p2 = Copy();
            p2.Point = p;
            return p2;
        }

    }



}
