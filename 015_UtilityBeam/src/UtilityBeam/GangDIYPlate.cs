/*
 * Holds display and editing pieces for slab rebar. RooPlateGangJinArea3D copies polylines from
 * either a RooPlateGangJinArea or the strips of a PlateRebarLayout, extends each end by its move
 * vector, and draws them as cylinders. A shared bool array, indexed through SegmentIndex, controls
 * their visibility and colour. RooMoveGrip draws a four-arrow handle and, when selected, a line to
 * Point plus V. JointBond pairs two JB_ZJ specs with a 16-bit number, parses itself from text with
 * a regex, and is stored as a byte, the number and both specs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Grand;
using Snow;
using Profile.Polyline;

namespace UtilityBeam
{
    // ********************************************************
    public class RooPlateGangJinArea3D : Entity
    {
        /// <summary>
        /// Display flags shared with the caller: entry SegmentIndex turns this segment on, a clear
        /// entry 4 selects per-segment colours, and entry SegmentIndex + 5 turns it green, so the
        /// array must be longer than SegmentIndex + 5.
        /// </summary>
        private bool[] _bs;
        internal int SegmentIndex = 0;
        internal bool ShowFirstSegment = false;
        /// <summary>
        /// Stays null when the layout constructor gets no strips, which makes Draw and Transform do
        /// nothing.
        /// </summary>
        internal List<Point3d[]> Polylines;

        public RooPlateGangJinArea3D()
        {
            SegmentIndex = 0;
            ShowFirstSegment = false;
        }

        internal RooPlateGangJinArea3D(RooPlateGangJinArea gangjin, bool[] bs)
        {
            SegmentIndex = 0;
            ShowFirstSegment = false;
            // Overwrites the zero set just above; the base code chooses which flag and colour
            // slots Draw uses.
            SegmentIndex = gangjin.GetBaseCode();
            _bs = bs;
            // points
            Polylines = new List<Point3d[]>();
            Vector3d SMoveVec = gangjin.startHook.MoveVec;
            Vector3d EMoveVec = gangjin.endHook.MoveVec;
            // Extends a line at each end whose hook has a non-zero move vector: a first point
            // (0,0,0) with start vector (0,0,100) gains a new first point (0,0,100), so the line
            // grows by one point per such end.
            Func<Point3d[], Point3d[]> MovLuPainter = F =>
            {
                List<Point3d> tmps = F.ToList();
                if (SMoveVec != Vector3d.ZERO)
                    tmps.Insert(0, tmps[0] + SMoveVec); // 追加的路线
                if (EMoveVec != Vector3d.ZERO)
                    tmps.Add(tmps.Last() + EMoveVec); // 追加的路线
                return tmps.ToArray();
            };
            Polylines.AddRange(gangjin.Lines.Select(MovLuPainter).ToList());
            // setup colors
            Color = Color.White;
        }

        internal RooPlateGangJinArea3D(SlabRebarLayout.PlateRebarLayout jinLine, int p, bool[] bs)
        {
            SegmentIndex = 0;
            ShowFirstSegment = false;
            SegmentIndex = p;
            _bs = bs;
            if (jinLine.Strips == null)
                return;
            Polylines = new List<Point3d[]>();
            foreach (var leixingJJFGDK in jinLine.Strips)
            {
                // Same end extension as the other constructor, but the vectors come from each beam
                // and its 2D points are lifted to 3D first.
                Polylines.AddRange(leixingJJFGDK.Beams.Select(F =>
                {
                    List<Point3d> tmps = F.Points.Select(K => K.To3d()).ToList();
                    if (F.StartMove != Vector3d.ZERO)
                        tmps.Insert(0, tmps[0] + F.StartMove); // 1st is offset
                    if (F.EndMove != Vector3d.ZERO)
                        tmps.Add(tmps.Last() + F.EndMove); // last is offset
                    return tmps.ToArray();
                }).ToList());
            }
            // setup colors
            Color = Color.White;
        }

        // draw polylines as cylinders
        public override void Draw(Snow.Geometry g)
        {
            // draw polyline
            if (!_bs[SegmentIndex] || Polylines == null)
                return;
            // Draws a plain line along the first two points of the first polyline, so at least one
            // polyline with two points must exist when this is on.
            if (ShowFirstSegment)
                g.DrawLine(Polylines[0][0], Polylines[0][1]);
            Color _color = Color;
            // With flag 4 clear, segment indexes 0 and 2 get blue and 1 and 3 magenta; any other
            // index keeps the entity colour.
            if (!_bs[4])
            {
                switch (SegmentIndex)
                {
                    case 0: _color = Color.Blue; break;
                    case 1: _color = Color.Magenta; break;
                    case 2: _color = Color.Blue; break;
                    case 3: _color = Color.Magenta; break;
                }
                g.SetMode(GMode.Shadow);
            }

            // The highlight flag overrides both the entity colour and the per-segment colours.
            if (_bs[SegmentIndex + 5])
                _color = Color.Green;

            g.SetColor(_color);
            foreach (var pts in Polylines)
            {
                if (pts == null || pts.Length < 2)
                    continue;
                // Two-point polylines shorter than 50 units are skipped, e.g. a 30-long stub;
                // longer ones and those with more points are drawn.
                if (pts.Length == 2 && (pts[0] - pts[1]).Length() < 50)
                {
                    continue;
                }
                Geometry.DrawCylinderPolyline(g, pts, 5.0, 20);

            }

            if (!_bs[4])
                g.SetMode(GMode.Shadow);
        }

        public override void Transform(Matrax3d m)
        {
            if (Polylines == null)
                return;
            // Points are overwritten inside the existing arrays, so any holder of these arrays
            // sees the moved points.
            foreach (Point3d[] pts in Polylines)
            {
                for (int i = 0; i < pts.Length; i++)
                {
                    pts[i] = pts[i].Transform(m);
                }
            }
        }
    }

    // ********************************************************
    // jin and zhui grip
    public class RooMoveGrip : Grip
    {
        /// <summary>
        /// Keeps the point given at construction.
        /// </summary>
        public Point3d tagPoint;

        public RooMoveGrip(Point3d tpoint)
            : base(tpoint, null)
        {
            tagPoint = tpoint;
        }

        // override drawings
        public override void Draw(Snow.Geometry g, double z)
        {
            // Inside the pushed matrix, coordinates are grip-local and multiplied by z in X and Y,
            // so the cross spans about ±10 and the arrowheads tip at ±12 in those units.
            g.PushMatrix();
            g.Translated(Point);
            g.Scaled(z, z, 1.0);
            g.SetColor(VerClass.WhiteText);
            g.DrawPolyline(new Point2d[] { new Point2d(10, 0), new Point2d(-11, 0) }, 2, false);
            g.DrawPolyline(new Point2d[] { new Point2d(0, 10), new Point2d(0, -10) }, 2, false);

            g.DrawPolyline(new Point2d[] { new Point2d(7, 3), new Point2d(12, 0), new Point2d(7, -3) }, 2, false);
            g.DrawPolyline(new Point2d[] { new Point2d(-7, 3), new Point2d(-12, 0), new Point2d(-7, -3) }, 2, false);
            g.DrawPolyline(new Point2d[] { new Point2d(-3, 7), new Point2d(0, 12), new Point2d(3, 7) }, 2, false);
            g.DrawPolyline(new Point2d[] { new Point2d(-3, -7), new Point2d(0, -12), new Point2d(3, -7) }, 2, false);
            g.PopMatrix();
        }

        // override select draw
        public override void SelectDraw(Snow.Geometry g, double z)
        {
            g.PushMatrix();
            g.Translated(Point);
            g.Scaled(z, z, 1.0);
            g.SetColor(VerClass.RedLine);
            g.DrawPolyline(new Point2d[] { new Point2d(8, 0), new Point2d(-8, 0) }, 3, false);
            g.DrawPolyline(new Point2d[] { new Point2d(0, 8), new Point2d(0, -8) }, 3, false);
            g.PopMatrix();
            // Computed after PopMatrix, so the circle and its connecting line sit in world
            // coordinates at Point offset by V, not scaled by z.
            Point2d p = (Point + base.V).To2d();
            g.DrawCircle(p.To3d(), 5);
            g.DrawPolyline(new Point2d[] { Point.To2d(), p }, 2, false);
        }
    }

    public struct JointBond : IFileObject
    {
        public JB_ZJ First { get; set; }
        public JB_ZJ Second { get; set; }
        /// <summary>
        /// The setter casts to ushort, so values outside 0..65535 are not kept as given.
        /// </summary>
        public int Amount
        {
            get { return (int)_JJ; }
            set { _JJ = (ushort)value; }
        }
        public int EffectiveAmount
        {
            get
            {
                // The amount is counted twice only when a distinct second spec other than
                // JB_ZJ._25_14 is present. For example, _JJ 200 gives 400.
                if (Second == JB_ZJ._25_14 || Second == First)
                    return _JJ;
                else
                    return _JJ * 2;
            }
        }
        /// <summary>
        /// Same three cases as ToString, but uses the specs' RepString everywhere except for First
        /// in the mixed-grade case.
        /// </summary>
        public string RepString
        {
            get
            {
                if (First == Second)
                    return First.RepString + "," + _JJ;
                if (First.JB != Second.JB)
                    return First + "&" + Second.RepString + "," + _JJ;
                return First.RepString + "," + Second.ZJ + "," + _JJ;
            }
        }

        ushort _JJ;

        /// <summary>
        /// The this() call zero-initialises the struct so its auto-properties can be assigned in
        /// the constructor body.
        /// </summary>
        public JointBond(JB_ZJ_JJ jzj, string jz = null)
            : this()
        {
            First = jzj.JBZJ;
            _JJ = (ushort)jzj.JJ;
            // Without a second spec the bond uses the first one twice, which ToString and
            // RepString then print as a single spec.
            if (!string.IsNullOrEmpty(jz))
                Second = jz;
            else
                Second = jzj.JBZJ;
        }
        /// <summary>
        /// 从txt中提取一个数据
        /// </summary>
        public static JointBond? Extract(ref string txt)
        {
            // "C10@150", "C10,150" and what ToString writes: "C10&B8,150" (second grade), "C10,8,150" (second diameter).
            string JB_ZJ_JJ = string.Format(@"(?<j1>{0})(?<z1>{1})(?:[&,](?<jj>{0})?(?<z2>{1}))?[@,](?<j2>\d+)", JB.Exp, ZJ.Exp);
            Regex r = new Regex(JB_ZJ_JJ);
            if (r.IsMatch(txt))
            {
                Match m = r.Match(txt);
                string j1 = m.Groups["j1"].Value;
                string z1 = m.Groups["z1"].Value;
                string j2 = m.Groups["j2"].Value;
                string jj = m.Groups["jj"].Value;
                string z2 = m.Groups["z2"].Value;
                // A missing grade or diameter for the second spec is copied from the first, so
                // "C10,8,150" yields first "C10@150" and second "C8", and "C10@150" yields second
                // "C10".
                if (jj == "") jj = j1;
                if (z2 == "") z2 = z1;
                // Removes only the first match from the caller's string, so repeated calls read
                // successive bonds out of one text.
                txt = r.Replace(txt, "", 1);
                return new JointBond(j1 + z1 + "@" + j2, jj + z2);
            }
            return null;
        }
        public override string ToString()
        {
            if (First == Second)
                return First + "," + _JJ;
            if (First.JB != Second.JB)
                return First + "&" + Second + "," + _JJ;
            return First + "," + Second.ZJ + "," + _JJ;
        }
        public static implicit operator JointBond(string v)
        {
            JointBond? banJBJZJJ = JointBond.Extract(ref v);
            // Unparseable text falls back to constructing from null; the caller's string is
            // untouched because v is only the operator's own reference.
            if (banJBJZJJ == null)
                return new JointBond(null);
            return banJBJZJJ.Value;
        }
        public void Read(IReadObject file)
        {
            SnowFile snowFile = (SnowFile)file;
            // The leading byte is read and discarded; Write stores 0 there, and the order byte,
            // number, First, Second must stay the same in both methods.
            snowFile.ReadByte();
            _JJ = snowFile.ReadUInt16();
            First = snowFile.ReadObject<JB_ZJ>();
            Second = snowFile.ReadObject<JB_ZJ>();
        }
        public void Write(IWriteObject file)
        {
            SnowFile snowFile = (SnowFile)file;
            snowFile.WriteByte(0);
            snowFile.WriteUInt16(_JJ);
            snowFile.WriteObject(First);
            snowFile.WriteObject(Second);
        }
    }
}
