/*
 * Holds a shape as a list of 2D points together with two end mark codes and a LowerBound to
 * UpperBound range, and derives dimension positions, reference lines and text labels from them.
 * AddPointGroup gathers subsets of point indices, each with its own dimension positions, and
 * SplitByGroups turns every subset into a separate model through Clone. The FillDimensions methods
 * space positions across the range. IsSameShape compares two outlines in either direction.
 * ComputeLabels and ComputeStepLabels fill Lengths and Annotations from the points and the mark
 * codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Geometry.Extensions;
using Grand;
using Settings;

namespace FigureLayouts
{
    class FigureModel
    {
        internal List<Point2d> Points;
        internal bool IsHorizontal;

        internal JoinOptions Style;

        /// <summary>
        /// Mark codes read by Cvt (1 to 4 have labels) and by ComputeStepLabels (0, 1 and -1 matter
        /// there).
        /// </summary>
        internal int StartMark, EndMark;

        internal int LowerBound, UpperBound;

        internal List<int> Dimensions;
        /// <summary>
        /// Each entry pairs an ordered array of indices into Points with the dimension positions
        /// that belong to that subset.
        /// </summary>
        internal List<Tuple<int[], List<int>>> PointGroups;
        internal List<int> Lengths;
        internal string[] Annotations;

        /// <summary>
        /// X axis for horizontal models, Z axis otherwise.
        /// </summary>
        internal Vector3d Axis => IsHorizontal ? Vector3d.XAxis : Vector3d.ZAxis;

        #region  加法

        /// <summary>
        /// Returns false only for a null list. An index sequence equal in length and order to an
        /// existing group adds a to that group; otherwise a new group is created, unless the list
        /// is empty, in which case nothing is stored but true is still returned. Example: with
        /// group [0,1,2] holding {10}, adding [0,1,2] with 20 gives {10,20}, while [2,1,0] starts a
        /// new group.
        /// </summary>
        internal bool AddPointGroup(List<int> mPointIndex, int a)
        {
            if (mPointIndex == null) return false;

            if (PointGroups == null) PointGroups = new List<Tuple<int[], List<int>>>();

            for (int i = 0; i < PointGroups.Count; i++)
            {
                var ti = PointGroups[i];

                if (ti.Item1.Length != mPointIndex.Count) continue;

                bool ler = true;
                for (int j = 0; j < mPointIndex.Count; j++)
                    if (ti.Item1[j] != mPointIndex[j]) { ler = false; break; }

                if (ler)
                {
                    ti.Item2.Add(a);
                    return true;
                }
            }

            if (mPointIndex.Count > 0)
            {
                PointGroups.Add(new Tuple<int[], List<int>>(mPointIndex.ToArray(), new List<int> { a }));
            }

            return true;
        }
        #endregion

        //分离全体区域
        internal List<FigureModel> SplitByGroups()
        {
            // The returned list always starts with this model itself, followed by one clone per
            // group.
            List<FigureModel> li = new List<FigureModel> { this };

            if (PointGroups != null && PointGroups.Count > 0)
            {
                for (int i = 0; i < PointGroups.Count; i++)
                {
                    FigureModel A = Clone();
                    A.Points = new List<Point2d>();
                    var X = PointGroups[i];
                    foreach (int a in X.Item1) A.Points.Add(Points[a]);

                    A.Dimensions = X.Item2.ToList();

                    // A subset whose first point lies above its last gets StartMark 3, and any
                    // other subset gets EndMark 3, with the opposite end set to 0.
                    if (A.Points.Count > 0 && A.Points[0].Y > A.Points.Last().Y) { A.StartMark = 3; A.EndMark = 0;  }
                    else { A.EndMark = 3; A.StartMark = 0; }

                    li.Add(A);
                }
            }
            return li;
        }

        public FigureModel()
        {
            PointGroups = null;
            Lengths = new List<int>();
            Annotations = null;
        }

        internal FigureModel(IList<Point2d> pts, JoinOptions style, bool isHorizontal, int lowerBound, int upperBound, int startMark, int endMark)
        {
            PointGroups = null;
            Lengths = new List<int>();
            Annotations = null;
            Points = pts.ToList();
            Style = style;
            IsHorizontal = isHorizontal;
            LowerBound = lowerBound;
            UpperBound = upperBound;
            StartMark = startMark;
            EndMark = endMark;
            Dimensions = new List<int>();
        }
        
        /// <summary>
        /// Copies Points and Dimensions into new lists; PointGroups, Lengths and Annotations come
        /// from the default constructor instead, so Dimensions must be non-null here.
        /// </summary>
        internal FigureModel Clone()
        {
            FigureModel A = new FigureModel();

            A.Points = Points.ToList();
            A.Style = Style;
            A.IsHorizontal = IsHorizontal;
            A.LowerBound = LowerBound;
            A.UpperBound = UpperBound;
            A.StartMark = StartMark;
            A.EndMark = EndMark;
            A.Dimensions = Dimensions.ToList();
            return A;
        }

        internal List<Point3d[]> BuildDimensionLines(bool IsS, bool LOT)
        {
            // Points become 3D through ToPoint3dRotated at LowerBound when IsS is set, otherwise
            // at UpperBound; at least two distinct points must remain after the next step.
            List<Point3d> p = Points.Select(K => GeometryHelpers.ToPoint3dRotated(K, IsS ? LowerBound : UpperBound)).ToList();
            // A closed outline whose first and last points lie within 5 would repeat a point, so
            // the first copy is dropped.
            if (GeometryHelpers.IsNearlyEqual3d(p[0], p.Last(), 5)) p.RemoveAt(0);

            // Sorts by the Z component, lowest first.
            p.Sort((a, b) => ((a - Point3d.Origin) * Vector3d.ZAxis).CompareTo((b - Point3d.Origin) * Vector3d.ZAxis));
            double d = LOT ? 1 : -1;
            
            // LOT picks the two lowest points and keeps their Z; otherwise it takes the two
            // highest and negates their Z through d.
            Point3d P0 = LOT ? p[0] : p.Last();
            Point3d P1 = LOT ? p[1] : p[p.Count - 2];

            List<Point3d[]> L = new List<Point3d[]>();
            // Each returned line runs along X from LowerBound to UpperBound at the chosen point's
            // Y and Z.
            L.Add(new Point3d[] { new Point3d(LowerBound, P0.Y, P0.Z * d), new Point3d(UpperBound, P0.Y, P0.Z * d) });
            L.Add(new Point3d[] { new Point3d(LowerBound, P1.Y, P1.Z * d), new Point3d(UpperBound, P1.Y, P1.Z * d) });
            return L;
        }

        internal bool IsSameShape(FigureModel A)
        {
            if (Style != A.Style) return false;
            if (Points.Count != A.Points.Count) return false;

            bool LZ = (StartMark == A.StartMark);
            bool lZ = (EndMark == A.EndMark);

            bool cc = (EndMark == A.StartMark);
            bool dd = (StartMark == A.EndMark);

            // Marks must match end to end (LZ and lZ) or crosswise (dd and cc); the early checks
            // reject cases where neither pairing can hold.
            if (!LZ && !dd) return false;
            if (!cc && !lZ) return false;

            int nC = Points.Count;
            bool za = true;

            List<double> m = new List<double>();
            List<double> n = new List<double>();
            for (int j = 1; j < nC; j++)
            {
                double n10 = (Points[j] - Points[j - 1]).Length();
                double n20 = (A.Points[j] - A.Points[j - 1]).Length();
                m.Add(n10); n.Add(n20);
                // Segment lengths are compared in order with a tolerance of 3.
                if (za && Math.Abs(n10 - n20) > 3) za = false;
            }

            if (!za)
            {
                for (int j = 0; j < m.Count; j++)
                {
                    // If they differ, the reversed order is tried with a tolerance of 5: lengths
                    // [100,200] against [200,100] fail in order but pass reversed. This length
                    // test does not depend on which mark pairing held.
                    if (Math.Abs(m[j] - n[n.Count - 1 - j]) > 5) return false;
                }
            }

            return (LZ && lZ) || (dd && cc);
        }

        /// <summary>
        /// Example: LowerBound 0, UpperBound 1000, Len 300 gives 50, 350 and 650, stops at 950
        /// because it is not below 850, then appends 950. Len/2 uses integer division.
        /// </summary>
        internal void FillDimensionsFromStart(int Len)
        {
            Dimensions = new List<int>();
            int nX = LowerBound + 50;
            while (nX < UpperBound - Len / 2)
            {
                Dimensions.Add(nX);
                nX += Len;
            }
            Dimensions.Add(UpperBound - 50);
        }

        /// <summary>
        /// Walks from UpperBound+wi up toward LowerBound-wi, so LowerBound is taken as the larger
        /// end. Example: UpperBound 0, LowerBound 1000, wi 50, Len 300 gives 50, 350 and 650 (limit
        /// 800), then appends 950; if UpperBound+wi is beyond the limit, only the final value is
        /// added.
        /// </summary>
        internal void FillDimensionsFromEnd(int Len, int wi)
        {
            Dimensions = new List<int>();
            int nX = UpperBound + wi;
            while (nX <= LowerBound - wi - Len / 2)
            {
                Dimensions.Add(nX);
                nX += Len;
            }
            Dimensions.Add(LowerBound - wi);
        }

        #region 翻译 语义

        internal void ComputeLabels()
        {
            Lengths = new List<int>();
            // Slots 0 and 1 describe the start and end marks; slot 2 holds the shape label and
            // stays null when no shape is recognised, with Lengths left empty.
            Annotations = new string[3] { Cvt(StartMark), Cvt(EndMark), null };

            if (Points.Count == 2)
            {
                // Two points make a straight piece with one rounded length; its label depends on
                // ReadOnlyMode.
                Lengths.Add(GeometryHelpers.RoundToFiveDigits((Points[0] - Points[1]).Length()));
                Annotations[2] = UserSettings.Current.ReadOnlyMode ? "单面露筋" : "单面倒贯";
            }
            else if (Points.Count == 5 && GeometryHelpers.IsNearlyEqual2d(Points[0], Points.Last(), 5))
            {
                Vector2d v0 = Points[0] - Points[1];
                Vector2d v1 = Points[3] - Points[2];
                double l10 = v0.Length();
                double l20 = v1.Length();
                // For a closed five-point outline, both legs (P0-P1 and P3-P2) must differ by no
                // more than 3.
                if (Math.Abs(l10 - l20) > 3) return;
                v0 = v0.Normal();

                Vector2d v2 = Points[2] - Points[1];

                // The base P1 to P2 must be nearly perpendicular to the first leg, meaning the
                // product of the two normalized vectors is within 0.01 of zero; then one leg
                // length and the base length are stored.
                if (Math.Abs(v0 * v2.Normal()) > 0.01) return;

                Annotations[2] = "U型筋";

                Lengths.Add(GeometryHelpers.RoundToFiveDigits(v1.Length()));
                Lengths.Add(GeometryHelpers.RoundToFiveDigits(v2.Length()));
            }
        }

        internal void ComputeStepLabels()
        {
            Lengths = new List<int>();
            Annotations = new string[3];

            // Annotations is a fresh array of three nulls, so a zero mark at either end leaves
            // both outputs empty.
            if (StartMark == 0 || EndMark == 0) return;

            if (StartMark == 1 && EndMark == 1)
            {
                Annotations[2] = "双面露筋"; 
            }
            else if (StartMark != EndMark) Annotations[2] = "外贯内露";
            else if (StartMark == EndMark && StartMark == -1) Annotations[2] = "外贯内贯";
            
            // Marks that are equal but neither 1 nor -1 (for example both 2) set no label, so no
            // segment lengths are recorded.
            if (Annotations[2] != null)
            {
                for (int i = 1; i < Points.Count; i++)
                {
                    Lengths.Add(GeometryHelpers.RoundToTenth((Points[i] - Points[i - 1]).Length()));
                }
            }
        }

        /// <summary>
        /// Codes 1 to 4 map to fixed labels; every other code, including 0 and -1, gives null.
        /// </summary>
        string Cvt(int i)
        {
            if (i == 1) return "外露筋";
            else if (i == 2) return "内露筋";
            else if (i == 3) return "外贯筋";
            else if (i == 4) return "内贯筋";
            return null;
        }
        #endregion
    }
}
