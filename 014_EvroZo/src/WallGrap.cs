/*
 * Models a wall as a rectangle of width Width centred on the axis sp→ep, with a text label and an
 * ordered list of SteelLine children that it draws, picks, transforms, saves and edits through
 * grips. The list index links these paths: Draw registers child i under pick name i, the pick
 * helpers map picked names back to children, and child grips carry i in a Tuple<int, object> so
 * MoveGripPoints and the InputString handlers can find their child again. Dragging a corner grip
 * rebuilds the axis and turns the children with it, while the label grip stores its place as PSW
 * and PSH relative to the axis. The two Intersect methods test segments and points against the
 * band, and the GetLiaoBiao methods add material-list rows, the second counting ties from the
 * LaGou spec over merged axis intervals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Windows.Forms;

using Grand;
using Snow;

namespace EvroZo
{
    public class WallGrap : Snow.Entity
    {
        /// <summary>
        /// Axis end points; every corner, label position and grip is derived from them and Width.
        /// </summary>
        Point2d sp, ep;
        /// <summary>
        /// Stored raw, but Width reads and writes only the low 16 bits; Height's setter keeps
        /// height at least 100, which the constructors and ReadFiele bypass.
        /// </summary>
        uint width, height;
        /// <summary>
        /// Label text; Draw and GetGripPoints skip the label when it is blank or textheight is 1 or
        /// less.
        /// </summary>
        string number;
        /// <summary>
        /// Tie spec text; GetLiaoBiao_2 outputs nothing while it is empty.
        /// </summary>
        string lagou;
        /// <summary>
        /// Label position along the axis as a fraction of its length, held in 0..1 by the label
        /// grip and SetName_X.
        /// </summary>
        internal double PSW;
        /// <summary>
        /// Signed label offset across the axis, in drawing units, not a fraction.
        /// </summary>
        internal double PSH;
        int textheight;
        /// <summary>
        /// Order matters: a child's index is its pick name and the first item of its grips' Data.
        /// </summary>
        List<SteelLine> steellines;

        /// <summary>
        /// Leaves sp, ep, width, height, PSW and PSH at zero and sets no layer, so a caller must
        /// set those or fill them through ReadFiele.
        /// </summary>
        public WallGrap()
        {
            number = "@";
            lagou = "";
            textheight = 200;
            steellines = new List<SteelLine>();
        }

        /// <summary>
        /// The label starts at mid-axis and 0.7 of the width off it; for w = 200 it sits 140 units
        /// from the axis.
        /// </summary>
        public WallGrap(Point2d sp, Point2d ep, uint w, uint h)
        {
            number = "@";
            lagou = "";
            textheight = 200;
            steellines = new List<SteelLine>();
            this.sp = sp;
            this.ep = ep;
            width = w;
            height = h;
            PSW = 0.5;
            PSH = width * 0.7;
            Layer = DefinedLayer.ExternalString;
        }

        /// <summary>
        /// Compares width, height and the children pairwise in order; end points, label, tie spec
        /// and label settings are not compared.
        /// </summary>
        public bool Identical(object e)
        {
            if (!(e is WallGrap))
            {
                return false;
            }

            WallGrap w = (WallGrap)e;
            if (width != w.width || height != w.height || steellines.Count != w.steellines.Count)
            {
                return false;
            }

            for (int i = 0; i < steellines.Count; i++)
            {
                if (!steellines[i].Identical(w.steellines[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public void AddSteelLine(SteelLine j)
        {
            steellines.Add(j);
        }

        public void RemoveSteelLine(SteelLine j)
        {
            steellines.Remove(j);
        }

        /// <summary>
        /// Four edges at r = Width/2 each side of the axis; for sp (0,0), ep (1000,0) and Width 200
        /// the long edges are 100 units either side of the x axis.
        /// </summary>
        public override void Draw(Snow.Geometry g)
        {
            var v = (ep - sp);
            var vn = v.Normal();
            bool flag = Snow.Geometry.Reading(vn) == 1;
            var v90 = vn.Rotate90();
            double r = Width / 2d;
            Point2d psp = sp + v90 * r, psp1 = sp - v90 * r;
            Point2d pep = ep + v90 * r, pep1 = ep - v90 * r;
            g.DrawLine(psp, pep);
            g.DrawLine(psp1, pep1);
            g.DrawLine(psp, psp1);
            g.DrawLine(pep, pep1);

            if (!String.IsNullOrWhiteSpace(number) && textheight > 1)
            {
                double lv = (ep - sp).Length();
                // With length 1000, PSW 0.5 and PSH 140 the label point is 500 along the axis and
                // 140 across it.
                Point2d pp1 = sp + vn * (lv * PSW) + v90 * PSH;
                g.EditText(1);
                // The segment from pp1 - vn to pp1 + vn is two units long along the axis and gives
                // the text its direction.
                Snow.Geometry.DrawLineString(g, number, pp1 - vn, pp1 + vn, textheight, flag, 0, 0.7);
            }
            for (int i = 0; i < steellines.Count; i++)
            {
                // The name must equal the list index, since GetSelect, GetSelects and Extend turn
                // picked names straight back into steellines indexes.
                g.StartName(i);
                steellines[i].Draw(g);

                g.EndName();
            }
        }

        /// <summary>
        /// Returns the child under the first picked name, or null when PickName returns null.
        /// </summary>
        internal SteelLine GetSelect(Snow.Editor t, Bound2d b)
        {
            List<Object> p = t.PickName(this, b);
            if (p == null)
            {
                return null;
            }

            int id = (int)p[0];
            return steellines[id];
        }

        /// <summary>
        /// Unlike the single pick, an empty result also gives null, so callers only need one check.
        /// </summary>
        internal SteelLine[] GetSelects(Snow.Editor t, Bound2d b)
        {
            List<Object> p = t.PickName(this, b);
            if (p == null || p.Count == 0)
            {
                return null;
            }

            SteelLine[] s = new SteelLine[p.Count];
            for (int i = 0; i < p.Count; i++)
            {
                int id = (int)p[i];
                s[i] = steellines[id];
            }

            return s;
        }

        /// <summary>
        /// Point version of the pick; the returned name is used as an index in the same way.
        /// </summary>
        internal SteelLine GetSelect(Snow.Editor t, Point3d b)
        {
            List<Object> p = t.PickName(this, b);
            if (p == null)
            {
                return null;
            }

            int id = (int)p[0];
            return steellines[id];
        }

        internal int Count
        {
            get { return steellines.Count; }
        }

        internal SteelLine GetSteelLine(int i)
        {
            return steellines[i];
        }

        /// <summary>
        /// Tuple data forwards the text, with the same data, to the child in Item3; any other data
        /// is cast to int, and only 1 sets the label through NumString, so other codes return
        /// false.
        /// </summary>
        public override bool ReceiveInput(string txt, Object data)
        {
            if (data is Tuple<int, int, object>)
            {
                Tuple<int, int, object> t = (Tuple<int, int, object>)data;
                SteelLine s = (SteelLine)t.Item3;
                return s.ReceiveInput(txt, data);
            }
            else
            {
                int xz = (int)data;
                if (xz == 1)
                {
                    NumString = txt;
                    return true;
                }

                return false;
            }
        }

        public override void WriteFiele(Snow.SnowFile f)
        {
            ((FStream)f).WriteInt16((short)0);
            // A short 0 comes before the base data; ReadFiele reads and drops it at the same
            // place, so every write below must stay in the order ReadFiele reads.
            base.WriteFiele(f);
            ((FStream)f).WritePoint2d(sp);
            ((FStream)f).WritePoint2d(ep);
            ((FStream)f).WriteUInt32(width);
            ((FStream)f).WriteUInt32(height);
            ((FStream)f).WriteString(number);
            ((FStream)f).WriteString(lagou);
            ((FStream)f).WriteDouble(PSW);
            ((FStream)f).WriteDouble(PSH);
            ((FStream)f).WriteInt32(textheight);
            ((FStream)f).WriteInt32(steellines.Count);

            for (int i = 0; i < steellines.Count; i++)
            {
                steellines[i].WriteFiele(f);
            }

        }

        public override void ReadFiele(Snow.SnowFile f)
        {
            // Resets the list so a repeated read replaces the children instead of adding to them.
            steellines = new List<SteelLine>();
            ((FStream)f).ReadInt16();
            // The Int16 read just before is the leading 0 written by WriteFiele and is discarded.
            base.ReadFiele(f);
            sp = ((FStream)f).ReadPoint2d();
            ep = ((FStream)f).ReadPoint2d();
            // Read as stored; the Width getter masks it to 16 bits when it is used.
            width = ((FStream)f).ReadUInt32();
            height = ((FStream)f).ReadUInt32();
            number = ((FStream)f).ReadString();
            lagou = ((FStream)f).ReadString();
            PSW = ((FStream)f).ReadDouble();
            PSH = ((FStream)f).ReadDouble();
            textheight = ((FStream)f).ReadInt32();

            // The count is followed by exactly that many children, each reading its own data.
            int c = ((FStream)f).ReadInt32();
            for (int i = 0; i < c; i++)
            {
                SteelLine j = new SteelLine();
                j.ReadFiele(f);
                steellines.Add(j);
            }
        }

        /// <summary>
        /// Moves the axis and every child by m; width, PSW and PSH stay as they are, so the label
        /// keeps its place relative to the axis.
        /// </summary>
        public override void Transform(Matrax3d m)
        {
            sp = sp.Transform(m);
            ep = ep.Transform(m);


            for (int i = 0; i < steellines.Count; i++)
            {
                steellines[i].Transform(m);
            }
        }

        /// <summary>
        /// Acts only on keyword input; every child in the bound gets Extend, even after an earlier
        /// one succeeded, and the result is true if any changed.
        /// </summary>
        public override bool Extend(Snow.ExtendEntity e)
        {
            if (!e.IsKeyword)
            {
                return false;
            }

            SteelLine[] sls = GetSelects(e.Editor, e.Bound);
            bool a = false;
            if (sls != null)
            {
                for (int i = 0; i < sls.Length; i++)
                {
                    if (sls[i].Extend(e))
                    {
                        a = true;
                    }
                }
            }

            return a;
        }

        public override void GetGripPoints(List<Snow.Grip> grips)
        {
            var v = (ep - sp);
            var vn = v.Normal();
            var v90 = vn.Rotate90();

            // The label grip, code -1, exists only when Draw would show the label.
            if (!String.IsNullOrWhiteSpace(number) && textheight > 1)
            {
                double lv = (ep - sp).Length();
                Point2d pp1 = sp + vn * (lv * PSW) + v90 * PSH;
                grips.Add(new Snow.Grip(this, pp1.To3d(), -1));
            }

            double r = Width;
            r /= 2;
            Point2d psp = sp + v90 * r, psp1 = sp - v90 * r;
            Point2d pep = ep + v90 * r, pep1 = ep - v90 * r;

            // Corner codes for MoveGripPoints: 1 is sp plus side, 2 sp minus side, 3 ep plus side,
            // 4 ep minus side.
            grips.Add(new Snow.Grip(this, psp.To3d(), 1));
            grips.Add(new Snow.Grip(this, psp1.To3d(), 2));
            grips.Add(new Snow.Grip(this, pep.To3d(), 3));
            grips.Add(new Snow.Grip(this, pep1.To3d(), 4));

            for (int i = 0; i < steellines.Count; i++)
            {
                List<Snow.Grip> g1 = new List<Snow.Grip>();
                steellines[i].GetGripPoints(g1);
                // Each child is assumed to give at least two grips, first the start and then the
                // end; the handlers look the child up by index when input arrives.
                g1[0].InputString = delegate(Snow.Entity a, Snow.Grip b, string c, Point3d d)
                {
                    WallGrap me = (WallGrap)a;
                    Tuple<int, object> t = (Tuple<int, object>)b.Data;
                    SteelLine sl = me.steellines[t.Item1];
                    return SteelLine.StartGripInput(sl, b, c, d);
                };
                g1[1].InputString = delegate(Snow.Entity a, Snow.Grip b, string c, Point3d d)
                {
                    WallGrap me = (WallGrap)a;
                    Tuple<int, object> t = (Tuple<int, object>)b.Data;
                    SteelLine sl = me.steellines[t.Item1];
                    return SteelLine.EndGripInput(sl, b, c, d);
                };
                for (int k = 0; k < g1.Count; k++)
                {
                    // Every child grip is routed back here: its move goes to
                    // MyEntity2_MoveGripPoints, its entity becomes this wall, and its own data is
                    // wrapped with the child index.
                    g1[k].MoveGripPoints = MyEntity2_MoveGripPoints;
                    g1[k].entity = this;
                    g1[k].Data = new Tuple<int, object>(i, g1[k].Data);
                }
                grips.AddRange(g1);
            }
        }

        public override void MoveGripPoints(Snow.Grip g, Vector3d offset)
        {
            if (g.Data is int)
            {
                int xz = (int)g.Data;
                var v = ep - sp;
                var vn = v.Normal();
                if (xz == -1)
                {
                    // Projects the drop point onto the axis; on an axis from (0,0) to (1000,0) a
                    // drop at (300,150) gives PSW 0.3 and a PSH of magnitude 150, sign set by the
                    // Rotate90 side.
                    Point2d p3 = (g.Point + offset).To2d();
                    double ld = vn * (p3 - sp);
                    PSW = ld / (ep - sp).Length();
                    if (PSW < 0)
                    {
                        PSW = 0;
                    }

                    if (PSW > 1)
                    {
                        PSW = 1;
                    }

                    PSH = vn.Rotate90() * (p3 - sp);
                }
                else if (xz > 0 && xz < 5)
                {
                    // The dragged corner moves, the corner on the same long edge at the other end
                    // stays put, and the axis is rebuilt r from that edge, so Width is kept while
                    // length and direction change.
                    double r = Width;
                    r /= 2;
                    var v90 = vn.Rotate90();
                    Point2d p1 = new Point2d();
                    Point2d p2 = new Point2d();

                    Vector2d vp2 = vn;

                    // For corner 1 the edge runs from the moved p1 back toward the fixed p2 near
                    // ep, and the new sp and ep sit r across that edge from p1 and p2.
                    if (xz == 1)
                    {
                        p1 = sp + v90 * r;
                        p2 = ep + v90 * r;

                        p1 += offset.To2d();
                        vp2 = (p1 - p2).Normal();

                        sp = p1 + vp2.Rotate90() * r;
                        ep = p2 + vp2.Rotate90() * r;
                    }
                    else if (xz == 3)
                    {
                        // Corners 3 and 4 swap roles: p1 is now the moved corner near ep and p2
                        // the fixed one near sp, so the sign of the r offset flips.
                        p2 = sp + v90 * r;
                        p1 = ep + v90 * r;

                        p1 += offset.To2d();
                        vp2 = (p1 - p2).Normal();

                        sp = p2 - vp2.Rotate90() * r;
                        ep = p1 - vp2.Rotate90() * r;
                    }
                    else if (xz == 2)
                    {
                        p1 = sp - v90 * r;
                        p2 = ep - v90 * r;

                        p1 += offset.To2d();
                        vp2 = (p1 - p2).Normal();

                        sp = p1 - vp2.Rotate90() * r;
                        ep = p2 - vp2.Rotate90() * r;
                    }
                    else if (xz == 4)
                    {
                        p2 = sp - v90 * r;
                        p1 = ep - v90 * r;

                        p1 += offset.To2d();
                        vp2 = (p1 - p2).Normal();

                        sp = p2 + vp2.Rotate90() * r;
                        ep = p1 + vp2.Rotate90() * r;
                    }

                    // Steel lines are turned by the signed angle from the old axis direction to
                    // the new one so they follow the wall. The angle is negated when vn % vp2 is
                    // negative. Rounding can put the product of two unit vectors just above 1
                    // (an end slid along its own axis), where Acos gives NaN: it is held at 1.
                    vp2 = (ep - sp).Normal();
                    double anglep = Math.Acos(Math.Min(1, vn * vp2));
                    if (vn % vp2 < 0)
                    {
                        anglep = -anglep;
                    }
                    var m = Matrax3d.CreateRotate(Vector3d.ZAxis, anglep);
                    for (int k = 0; k < steellines.Count; k++)
                    {
                        steellines[k].Transform(m);
                    }
                }
            }
            else if (g.Data is Tuple<int, object>)
            {
                Tuple<int, object> d = (Tuple<int, object>)g.Data;
                // The child's own Data is unwrapped while it handles the move and wrapped again
                // after, so the grip still routes here on the next drag.
                g.Data = d.Item2;
                steellines[d.Item1].MoveGripPoints(g, offset);
                g.Data = d;
            }
        }

        /// <summary>
        /// Reached through the child grips, with a as the child and b.Data as the child's own
        /// unwrapped data.
        /// </summary>
        private bool MyEntity2_MoveGripPoints(Snow.Entity a, Snow.Grip b, Vector3d c)
        {
            if (b.Data is Tuple<int, int>)
            {
                Tuple<int, int> d = (Tuple<int, int>)b.Data;
                if (d.Item1 == 0)
                {
                    if (d.Item2 == 0 || d.Item2 == 1)
                    {
                        SteelLine s = (SteelLine)a;
                        var v = (s.EndPoint - s.StartPoint);
                        var vn = v.Normal();
                        if (d.Item2 == 0)
                        {
                            // For the start grip the direction first goes through R() before the
                            // moved point is projected.
                            vn = vn.R();

                            Point2d s3 = s.StartPoint + c;
                            double sd = vn * (s3 - s.EndPoint);
                            // The moved end is projected onto the line from the fixed end and
                            // accepted only if the result is at least 100, so a drag that shortens
                            // the line below 100 or passes the fixed end is ignored.
                            if (sd >= 100)
                            {
                                s.StartPoint = s.EndPoint + vn * sd;
                            }
                        }
                        else
                        {
                            Point2d e3 = s.EndPoint + c;
                            double sd = vn * (e3 - s.StartPoint);
                            if (sd >= 100)
                            {
                                s.EndPoint = s.StartPoint + vn * sd;
                            }
                        }

                        // Returns true only for these two end grips; all other data falls through
                        // to false.
                        return true;
                    }
                }

                if (d.Item1 == 2)
                {
                    SteelLine s = (SteelLine)a;
                    // With Ctrl down the child moves by the full offset; any nonzero key state
                    // counts as down.
                    if (UtilityB.GetAsyncKeyState((int)Keys.ControlKey) != 0)
                    {
                        Matrax3d m = Matrax3d.CreateTranslated(c);
                        s.Transform(m);
                    }
                    else
                    {
                        var vl = (ep - sp);
                        var vln = vl.Normal();
                        Vector2d vln1 = vln.Rotate90();
                        var v = vln1 * (c.To2d());
                        var m = Matrax3d.CreateTranslated((vln1 * v).To3d());
                        s.Transform(m);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Out-of-range input is clamped, so 1.4 gives 1 and -0.2 gives 0.
        /// </summary>
        public void SetName_X(double x)
        {
            if (x < 0)
            {
                x = 0;
            }

            if (x > 1)
            {
                x = 1;
            }

            PSW = x;
        }

        /// <summary>
        /// Stores the trimmed text, so a value of only spaces leaves an empty label that Draw does
        /// not show.
        /// </summary>
        [Snow.EntityAttribute(Matching = true), DisplayName("编号"), Category("墙水平筋")]
        public string NumString
        {
            get { return number; }
            set
            {
                number = value.Trim();
            }
        }

        /// <summary>
        /// Only the low 16 bits are kept, so 70000 becomes 4464; the getter masks too because width
        /// can arrive unmasked through the constructor or ReadFiele.
        /// </summary>
        [Snow.EntityAttribute(Matching = true), DisplayName("墙宽"), Category("墙水平筋")]
        public uint Width
        {
            get { return width & UInt16.MaxValue; }
            set
            {
                value = (value & UInt16.MaxValue);
                width = value;
            }
        }

        /// <summary>
        /// Values below 100 become 100; GetLiaoBiao_2 subtracts 100 and 400 from this height.
        /// </summary>
        [Snow.EntityAttribute(Matching = true), DisplayName("层高"), Category("墙水平筋")]
        public uint Height
        {
            get { return height; }
            set
            {
                height = Math.Max(100, value);
            }
        }

        /// <summary>
        /// Keeps only the part matching LaGouPattern, or "" when nothing matches, which turns the
        /// ties off.
        /// </summary>
        [Snow.EntityAttribute(Matching = true), DisplayName("拉钩"), Category("墙水平筋")]
        public string LaGou
        {
            get
            {
                return lagou;
            }
            set
            {
                lagou = LaGouFormat(value);
            }
        }

        /// <summary>
        /// Reads from the first child, or 9000 when there are none; the setter writes all children
        /// and does nothing when there are none.
        /// </summary>
        [Snow.EntityAttribute(Matching = true), DisplayName("原材长度"), Category("墙水平筋")]
        public uint YCLeng
        {
            get
            {
                if (steellines == null || steellines.Count == 0)
                {
                    return 9000;
                }

                return (uint)steellines[0].YuanCai;
            }

            set
            {
                if (steellines == null || steellines.Count == 0)
                {
                    return;
                }

                for (int i = 0; i < steellines.Count; i++)
                {
                    steellines[i].YuanCai = (int)value;
                }
            }
        }

        /// <summary>
        /// Same pattern: read from the first child, 0 when empty, and written to every child.
        /// </summary>
        [Snow.EntityAttribute(Matching = true), DisplayName("线宽"), Category("图形")]
        public uint LineWidth
        {
            get
            {
                if (steellines != null && steellines.Count > 0)
                {
                    return steellines[0].LineWidth;
                }

                return 0;
            }

            set
            {
                if (steellines == null || steellines.Count == 0)
                {
                    return;
                }

                foreach (var v in steellines)
                {
                    v.LineWidth = value;
                }
            }
        }

        /// <summary>
        /// Negative input is stored as its magnitude, so -250 becomes 250.
        /// </summary>
        [Snow.EntityAttribute(Matching = true), DisplayName("编号字高"), Category("图形")]
        public int TextHeight
        {
            get { return textheight; }
            set
            {
                textheight = Math.Abs(value);
            }
        }

        /// <summary>
        /// Reads the first child's TextHeight2, or 200 with no children, but setting it writes all
        /// three text heights of every child.
        /// </summary>
        [Snow.EntityAttribute(Matching = true), DisplayName("钢筋字高"), Category("图形")]
        public uint TextHeight2
        {
            get
            {
                if (steellines == null || steellines.Count == 0)
                {
                    return 200;
                }

                return (uint)steellines[0].TextHeight2;
            }
            set
            {
                if (steellines == null || steellines.Count == 0)
                {
                    return;
                }

                for (int i = 0; i < steellines.Count; i++)
                {
                    steellines[i].TextHeight1 = (int)value;
                    steellines[i].TextHeight2 = (int)value;
                    steellines[i].TextHeight3 = (int)value;
                }
            }
        }

        [Browsable(false)]
        public Point2d SPoint
        {
            get
            {
                return sp;
            }
        }

        [Browsable(false)]
        public Point2d EPoint
        {
            get
            {
                return ep;
            }
        }

        /// <summary>
        /// Side of v2 relative to the line along v: with v of unit length, distances within 2
        /// either way give 0, then 1 or -1 by sign; 1.5 gives 0 and 5 gives 1.
        /// </summary>
        private int SideOf(Vector2d v, Vector2d v2)
        {
            double d = v.Rotate90() * v2;
            if (d > -2 && d < 2)
            {
                return 0;
            }

            if (d > -2)
            {
                return 1;
            }

            return -1;
        }

        /// <summary>
        /// True when the segment lies between the two long edges of the band widened by 2 per side:
        /// both ends must be on one side of each edge line, and those two sides must differ.
        /// </summary>
        public bool Intersect(WallGrapPoint wpt, List<SegmentLine2d> outLs)
        {
            var v = (ep - sp);
            var vn = v.Normal();
            var v90 = vn.Rotate90();
            double r = Width / 2d + 2;
            Point2d psp = sp + v90 * r, psp1 = sp - v90 * r;
            Point2d pep = ep + v90 * r, pep1 = ep - v90 * r;

            int xz0 = SideOf(vn, wpt.StartPoint - psp);
            int xz1 = SideOf(vn, wpt.EndPoint - psp);
            if (xz0 != xz1)
            {
                return false;
            }

            int xz2 = SideOf(vn, wpt.StartPoint - psp1);
            int xz3 = SideOf(vn, wpt.EndPoint - psp1);
            if (xz2 != xz3)
            {
                return false;
            }

            if (xz0 == xz2)
            {
                return false;
            }

            Polygon pso = new Polygon(new Point2d[] { psp, psp1, pep1, pep, psp }, 0);
            SegmentLine2d sl = new SegmentLine2d(wpt.StartPoint, wpt.EndPoint);
            // Only the first piece from cutting the segment with the widened rectangle goes to
            // outLs, and false is returned if there is none.
            var p2L = pso.Division(sl, 3);
            if (p2L.Count == 0)
            {
                return false;
            }
            outLs.Add(p2L[0]);
            return true;
        }

        /// <summary>
        /// True when the point lies between the two long edges and between the two end lines, again
        /// widened by 2 per side; points within 2 of an edge line count as side 0.
        /// </summary>
        public bool Intersect(WallGrapPoint.LIJIN_DATA pf)
        {
            var v = (ep - sp);
            var vn = v.Normal();
            var v90 = vn.Rotate90();
            double r = Width / 2d + 2;
            Point2d psp = sp + v90 * r, psp1 = sp - v90 * r;
            Point2d pep = ep - v90 * r;
            int xz0 = SideOf(vn, pf.PT - psp);
            int xz1 = SideOf(vn, pf.PT - psp1);
            if (xz0 == xz1)
            {
                return false;
            }
            int xz2 = SideOf(v90, pf.PT - psp1);
            int xz3 = SideOf(v90, pf.PT - pep);
            if (xz2 == xz3)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each child gets JBZJ read, changed, assigned and then restored to the saved copy, so the
        /// counts used for output do not stay on the wall.
        /// </summary>
        public void GetLiaoBiao_1(List<object> outS, bool isT, int sL)
        {
            for (int i = 0; i < steellines.Count; i++)
            {
                if (isT)
                {
                    var n = steellines[i].JBZJ;
                    // In the isT branch a positive sL replaces SL only while this child's rows are
                    // added.
                    if (sL > 0)
                    {
                        var o = steellines[i].JBZJ;
                        o.SL = sL;
                        steellines[i].JBZJ = o;
                    }

                    steellines[i].GetLiaoBiao(outS);
                    if (sL > 0)
                    {
                        steellines[i].JBZJ = n;
                    }
                }
                else if (steellines[i].JBZJ.SL2 > 0 || sL > 0)
                {
                    var n = steellines[i].JBZJ;
                    var o = steellines[i].JBZJ;
                    if (!isT)
                    {
                        if (sL > 0)
                        {
                            o.SL2 = sL;
                        }

                        o.SL = o.SL2;
                    }

                    steellines[i].JBZJ = o;
                    steellines[i].GetLiaoBiao(outS);
                    steellines[i].JBZJ = n;
                }
            }
        }

        /// <summary>
        /// Adds at most one tie row for the segments in ls, which have been cut to this wall; it
        /// stops early on missing segments, missing spec, zero diameter or spacing, a spacing above
        /// Height - 100, or a tie length below 50.
        /// </summary>
        public void GetLiaoBiao_2(List<object> outS, List<SegmentLine2d> ls, bool isT)
        {
            if (ls.Count == 0 || lagou == "")
            {
                return;
            }

            int j1, j2, bf;
            char fh;
            JB_ZJ jz = new JB_ZJ();
            j1 = 0;
            j2 = 0;
            fh = 'x';
            bf = 0;
            LaGouFormat(lagou, ref jz, ref j1, ref j2, ref fh, ref bf);
            if (jz.ZJ == 0 || j1 == 0 || j1 > Height - 100)
            {
                return;
            }

            if (j2 == 0)
            {
                j2 = j1;
            }

            // The tie length is the wall width less bf.
            int l = (int)Width - bf;
            if (l < 50)
            {
                return;
            }

            var v = (ep - sp);
            var vn = v.Normal();
            List<Point2d> p2Ls = new List<Point2d>();
            for (int i = 0; i < ls.Count; i++)
            {
                double p1, p2;
                // Each segment becomes an interval of distances along the axis from sp, with X at
                // most Y.
                p1 = (vn * (ls[i].StartPoint - sp));
                p2 = (vn * (ls[i].EndPoint - sp));
                if (p1 > p2)
                {
                    p2Ls.Add(new Point2d(p2, p1));
                }
                else
                {
                    p2Ls.Add(new Point2d(p1, p2));
                }
            }

            // Intervals that overlap or have a gap of 50 or less are joined, so [0,400] and
            // [430,900] become [0,900].
            p2Ls = Overt.Merge(p2Ls, delegate (Point2d a, Point2d b)
            {
                return Math.Max(a.X, b.X) <= Math.Min(a.Y, b.Y) + 50;
            }, delegate (Point2d a, Point2d b)
            {
                return new Point2d(Math.Min(a.X, b.X), Math.Max(a.Y, b.Y));
            });

            int d1 = 0;

            // Rows up the wall come from Height - 400 at spacing j2; in isT mode no rows means no
            // output.
            int sl1 = UtilityB.GetSL((int)Height - 400, j2, 0.5);
            if (sl1 < 1 && isT)
            {
                return;
            }

            for (int i = 0; i < p2Ls.Count; i++)
            {
                // Intervals shorter than the spacing j1 add no ties.
                int we = (int)(p2Ls[i].Y - p2Ls[i].X);
                if (we < j1)
                {
                    continue;
                }

                int sl = UtilityB.GetSL(we, j1, 0.5);
                if (sl < 1)
                {
                    continue;
                }

                if (isT)
                {
                    // In isT mode each interval adds columns times rows, plus (columns - 1) times
                    // (rows - 1) for '*' specs.
                    d1 += (sl * sl1);
                    if (fh == '*')
                    {
                        if (sl > 1 && sl1 > 1)
                        {
                            d1 += (sl - 1) * (sl1 - 1);//重叠补筋
                        }
                    }
                }
                else
                {
                    // Otherwise each interval adds twice its column count and the row count is not
                    // used.
                    d1 += sl * 2;
                }
            }

            if (d1 < 1)
            {
                return;
            }

            // The description text starts with Φ for '*' specs and φ otherwise, and ends with
            // j1-j2.
            string str1 = (fh == '*' ? "Φ" : "φ") + "14@" + j1 + "-" + j2;
            outS.Add(new string[] { "", "钢筋拉钩", l.ToString(), jz.ToString(), d1.ToString(), str1, "" });
        }

        // A tie spec: grade, diameter, and the spacings along and up after '@' with the sign between them.
        const string LaGouPattern = @"(?<j>((H|h|N|n|E|e)?[Ψψ])|(Φ|φ))(([0-9]|\.)+/|:)?(?<zj>([0-9]|\.)+)(@(?<w>\d+)((?<fh>[xX*])(?<h>\d+))?)?";

        /// <summary>
        /// Reads the first match: in φ8@600*400 the groups take zj 8, w 600, fh '*' and h 400; when
        /// h gives 0, j2 takes j1, and 'X' or a zero fh becomes 'x'.
        /// </summary>
        public static bool LaGouFormat(string txt, ref JB_ZJ jz, ref int j1, ref int j2, ref char fh, ref int bf)
        {
            string s1 = LaGouPattern;
            if (Regex.IsMatch(txt, s1))
            {
                Match m = Regex.Match(txt, s1);
                JB j = (JB)m.Groups["j"].Value;
                ZJ z = (ZJ)float.Parse(m.Groups["zj"].Value);
                jz = new JB_ZJ(j, z);
                j1 = (int)Text.Val(m.Groups["w"].Value);
                j2 = (int)Text.Val(m.Groups["h"].Value);
                if (j2 == 0)
                {
                    j2 = j1;
                }
                if (m.Groups["fh"].Value != "")
                {
                    fh = m.Groups["fh"].Value[0];
                }
                // When the spec has no fh group, fh keeps the caller's value unless that value is
                // zero.
                if (fh == 0)
                {
                    fh = 'x';
                }
                if (fh == 'X')
                {
                    fh = 'x';
                }
                bf = 0;
                if (m.Groups["bf"].Value != "")
                {
                    bf = (int)Text.Val(m.Groups["bf"].Value);
                }
                return true;
            }

            // With no match the ref arguments are left unchanged.
            return false;
        }

        /// <summary>
        /// Returns only the matched part of the text, or "" when there is no match.
        /// </summary>
        public static string LaGouFormat(string txt)
        {
            string s1 = LaGouPattern;
            if (Regex.IsMatch(txt, s1))
            {
                Match m = Regex.Match(txt, s1);
                string str = m.Value;
                return str;
            }

            return "";
        }

        /// <summary>
        /// Null arguments skip a test or change; tsl and tzj pick the children, sl, sl2 and zj set
        /// their values, and the result is true only if some value changed.
        /// </summary>
        public bool Modify(int? sl, int? sl2, JB_2ZJ? zj, int? tsl, JB_2ZJ? tzj)
        {
            bool is1 = false;
            foreach (var j in steellines)
            {
                // With tsl 2 and sl 3, every child with SL 2 gets SL 3, and all others are left
                // alone.
                if (tsl.HasValue && j.SL != tsl.Value)
                {
                    continue;
                }

                // The spec text has its second diameter after '|', which JB_2ZJ reads after '/'.
                if (tzj.HasValue && !tzj.Value.Equals((JB_2ZJ)j.JBZJ.ToString().Replace('|', '/')))
                {
                    continue;
                }

                if (sl.HasValue && j.SL != sl.Value)
                {
                    is1 = true;
                    j.SL = sl.Value;
                }

                if (sl2.HasValue)
                {
                    if (j.JBZJ.SL2 != sl2.Value)
                    {
                        is1 = true;
                        var v = j.JBZJ;
                        v.SL2 = sl2.Value;
                        j.JBZJ = v;
                    }
                }

                if (zj.HasValue && !zj.Value.Equals((JB_2ZJ)j.JBZJ.ToString().Replace('|', '/')))
                {
                    is1 = true;
                    // The new JBZJ text is the line's current JBZJ.SL followed by zj; SL2 is kept.
                    j.JBZJ = new SL_2JB_2ZJ(j.JBZJ.SL + zj.Value.ToString()) { SL2 = j.JBZJ.SL2 };
                }
            }

            return is1;
        }

        /// <summary>
        /// Writes the wall book only when the dialog closes with Yes, using the form's IsT and SL.
        /// </summary>
        public static void OutBook(List<object> OS, List<WallGrap> WS, List<WallGrapPoint> PS, Snow.Editor t)
        {
            WallOutForm f = new WallOutForm();
            if (t.ShowDialog(f) == DialogResult.Yes)
            {
                WallBook.WallBookWriter.Write(OS, WS, PS, f.IsT, f.SL);
            }
        }
    }
}
