/*
 * Models plate rebar as straight line segments with end caps (a direction plus a length), and
 * draws finished groups of them as 3D cylinders. TempRooPlateGangJin is a working segment:
 * JiaoLine cuts it where a 2D segment crosses it and marks both cut ends as Zhu with a width.
 * TelosModel parses a cap from text such as "(90x100)", compares caps, and writes or reads itself
 * through a SnowFile. RooPlateGangJin3D holds a set of lines that share one start cap and one end
 * cap, and draws them only when visibleStates[currentIndex] is true.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;
using System.Windows.Forms;
using Snow;
using Grand;

namespace UtilityBeam
{
    public class TempRooPlateGangJin
    {
        internal GangJinLineModel line;
        internal TelosModel startCap;
        internal TelosModel endCap;
        internal BanGanJinDuan startState;
        internal int startWidth;
        internal BanGanJinDuan endState;
        internal int endWidth;
        internal Grand.JB_ZJ Layer;

        public bool IsNull
        {
            // A segment counts as null when it has no line or is shorter than the minimum length.
            // Setting the property to false leaves the line unchanged.
            get { return line == null || line.Length < RooBuJinData.GetMinSegmentLength(); }
            set { if (value) line = null; }
        }

        public void SwapEndCaps()
        {
            // The start cap is cloned before the swap, so the new end cap is a separate copy. The
            // old end cap object becomes the new start cap without being copied. The line is
            // reversed so its start point stays with the start cap.
            var t = startCap == null ? null : startCap.Clone();
            startCap = endCap;
            endCap = t;
            line.Reverse();
        }

        public TempRooPlateGangJin()
        {
            startState = BanGanJinDuan.Kong;
            startWidth = 0;
            endState = BanGanJinDuan.Kong;
            endWidth = 0;
        }

        public TempRooPlateGangJin(Grand.Point3d sp, Grand.Point3d ep, Grand.JB_ZJ jz)
        {
            startState = BanGanJinDuan.Kong;
            startWidth = 0;
            endState = BanGanJinDuan.Kong;
            endWidth = 0;
            line = new GangJinLineModel(sp, ep);
            Layer = jz;
        }

        /// <summary>
        /// The parameter line hides the field, so this.line is the rebar and line is the cutter. On
        /// a cut, the part from the old start to the crossing is returned, and this object keeps
        /// the part after it.
        /// </summary>
        public TempRooPlateGangJin JiaoLine(Grand.SegmentLine2d line, int Width, RooArea3D rooArea3D)
        {
            if (IsNull) return null;
            Grand.SegmentLine2d aa = new Grand.SegmentLine2d(this.line.StartPoint.To2d(), this.line.EndPoint.To2d());
            // Returns null when isIntersect gives -1 or no point is found; only the first
            // intersection point is used.
            if (aa.isIntersect(line) == -1) return null;
            Grand.Point2d[] pts = line.IntersectPoint(aa);
            if (pts == null) return null;
            var pt = pts[0];
            // A crossing within 3.0 of the start point would leave an empty first piece, so no cut
            // is made.
            if (BeamSettings.GeometryHelpers.IsNear2d(pt, this.line.StartPoint.To2d(), 3.0)) return null;
            // Each cut end is moved back from the crossing by 0.3 times the line's direction
            // vector and lifted onto the area's plane, which leaves a small gap between the two
            // pieces.
            var sv = this.line.mNormal.To2d() * 0.3;
            var na = new TempRooPlateGangJin(
                this.line.StartPoint,
                rooArea3D.LiftToPlane(pt - sv),
                Layer
                );
            this.line.StartPoint = rooArea3D.LiftToPlane(pt + sv);
            startState = BanGanJinDuan.Zhu;
            startWidth = Width;
            na.endState = BanGanJinDuan.Zhu;
            na.endWidth = Width;
            // A piece that ends up no longer than the minimum is nulled, but na is still returned
            // even when it is null.
            if (!(this.line.Length > RooBuJinData.GetMinSegmentLength())) IsNull = true;
            if (!(na.line.Length > RooBuJinData.GetMinSegmentLength())) na.IsNull = true;
            return na;
        }
    }

    public class TelosModel : Grand.IFileObject
    {
        public Grand.Vector3d mNormal;
        public ushort WgLen;
        /// <summary>
        /// A cap with zero normal and zero length.
        /// </summary>
        public static TelosModel Empty = new TelosModel() { mNormal = Grand.Vector3d.ZERO, WgLen = 0 };

        public Grand.Vector3d MoveVec
        {
            get
            {
                return mNormal * WgLen;
            }
        }

        public TelosModel() { }

        public TelosModel(Grand.Vector3d v, int len)
        {
            mNormal = v;
            WgLen = (ushort)len;
        }

        public double Angle(Grand.Vector3d v)
        {
            // A zero-length cap returns double.MaxValue, so it never compares smaller than a real
            // angle.
            if (WgLen == 0) return double.MaxValue;
            return v.Angle(mNormal);
        }

        public void Transform(Grand.Matrax3d m)
        {
            mNormal = mNormal.Transform(m);
        }

        public static TelosModel Create(string data, Grand.Vector3d v)
        {
            // Matches two optional signed integers inside parentheses, separated by x, X or |. For
            // "(90x100)", v is turned 90 degrees about the axis v % ZAxis and the length is 100.
            // "(100x)" becomes length 100 with a zero normal. "(-5x)" and "(x)" return null.
            Regex r = new Regex(@"\(\s*(-?\d*)\s*[x|X]\s*(-?\d*)\s*\)");
            if (!r.IsMatch(data)) return null;
            Match m = r.Match(data);
            int Xx;
            if (!int.TryParse(m.Groups[1].Value, out Xx)) Xx = int.MaxValue;
            int Yy;
            if (!int.TryParse(m.Groups[2].Value, out Yy)) Yy = int.MaxValue;
            if (Yy == int.MaxValue)
            {
                if (Xx < 0) return null;
                else if (Xx > 0)
                {
                    Yy = Xx;
                    Xx = int.MaxValue;
                }
            }
            if (Xx == int.MaxValue && Yy == int.MaxValue) return null;
            if (Xx == int.MaxValue) return new TelosModel() { mNormal = Grand.Vector3d.ZERO, WgLen = (ushort)Math.Abs(Yy) };
            var c = new TelosModel() { mNormal = Grand.Vector3d.ZERO, WgLen = (ushort)Math.Abs(Yy) };
            var pv = v % Grand.Vector3d.ZAxis;
            c.mNormal = v.Rotate(pv, Math.PI * Xx / 180.0).Normal();
            return c;
        }

        public bool Same(Grand.Vector3d vec)
        {
            var mm = MoveVec;
            // Each component of MoveVec may differ from vec by up to 2.
            if (Math.Abs(vec.X - mm.X) > 2) return false;
            if (Math.Abs(vec.Y - mm.Y) > 2) return false;
            if (Math.Abs(vec.Z - mm.Z) > 2) return false;
            return true;
        }

        public bool Same(TelosModel model)
        {
            if (WgLen != model.WgLen) return false;
            // Two zero normals match. Otherwise the scalar product must be above 0.9997, which for
            // unit normals means an angle under about 1.4 degrees.
            if (mNormal == Grand.Vector3d.ZERO && model.mNormal == Grand.Vector3d.ZERO) return true;
            return mNormal * model.mNormal > 0.9997;
        }

        internal TelosModel Clone()
        {
            return new TelosModel(){mNormal = mNormal, WgLen = WgLen};
        }

        /// <summary>
        /// f must be a SnowFile, otherwise the cast throws.
        /// </summary>
        public void Read(IReadObject f)
        {
            Read((Snow.SnowFile)f);
        }

        public void Write(IWriteObject f)
        {
            Write((Snow.SnowFile)f);
        }

        private void Write(Snow.SnowFile a)
        {
            // The layout is a zero byte, then the normal, then the length. Read consumes them in
            // the same order and discards the byte.
            a.WriteByte(0);
            a.WriteVector3d(mNormal);
            a.WriteUInt16(WgLen);
        }

        private void Read(Snow.SnowFile a)
        {
            byte ___ = a.ReadByte();
            mNormal = a.ReadVector3d();
            WgLen = a.ReadUInt16();
        }
    }

    public class RooPlateGangJin3D : Snow.Entity
    {
        /// <summary>
        /// Indexed by currentIndex in Draw; a false entry skips all drawing.
        /// </summary>
        private bool[] visibleStates;
        internal int currentIndex;
        internal bool drawEndMarkers;
        internal TelosModel startCap;
        internal TelosModel endCap;
        public GangJinLineModel[] Lines;

        public RooPlateGangJin3D()
        {
            Lines = new GangJinLineModel[0];
            currentIndex = 0;
            drawEndMarkers = false;
        }

        public RooPlateGangJin3D(GangJinLineModel[] lines, TelosModel s, TelosModel e, bool[] bs)
        {
            Lines = new GangJinLineModel[0];
            currentIndex = 0;
            drawEndMarkers = false;
            visibleStates = bs;
            startCap = s;
            endCap = e;
            Lines = lines;
        }

        public override void Draw(Snow.Geometry g)
        {
            if (!visibleStates[currentIndex]) return;

            // Draws only the middle of the first line, trimmed by 30% of its length from each end;
            // for a 1000-long line with a unit direction, that covers 300 to 700.
            if (drawEndMarkers)
                g.DrawLine(Lines[0].StartPoint + Lines[0].mNormal * (Lines[0].Length * 0.3), Lines[0].EndPoint - Lines[0].mNormal * (Lines[0].Length * 0.3));

            foreach (var item in Lines)
            {
                // Each line is drawn through the points from GetOffsetPoints, which are computed
                // from the shared start and end caps.
                Snow.Geometry.DrawCylinderPolyline(g, item.GetOffsetPoints(startCap, endCap), 5.0, 20.0);
            }
        }

        public override void Transform(Matrax3d m)
        {
            // Only the cap normals are transformed; cap lengths stay the same.
            foreach (var item in Lines)
                item.TransformBy(m);
            if (startCap != null)
                startCap.Transform(m);
            if (endCap != null)
                endCap.Transform(m);
        }

    }

}
