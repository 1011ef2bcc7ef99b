/*
 * Trims flat bars that end on one edge of a plate outline and caps the trimmed end. CreateTrimmers
 * builds one PlateTrimmer per 2D segment and gives it up to one area on each side: the first area
 * whose boundary has an edge matching the segment within 5 units, in either direction.
 * AddCandidates then files uncapped bar ends lying on the segment into that side's list.
 * TrimBothSides runs the trim for each side whose area normal is not perpendicular to Normal2. The
 * trim moves each listed end to where it meets the area and sets the end cap.
 */
using Grand;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UtilityBeam;
namespace PlateTrimming
{
    class PlateTrimmer
    {
        /// <summary>
        /// Both candidate lists start as null, so the caller must assign them before AddCandidates
        /// finds a match or TrimBothSides runs.
        /// </summary>
        internal SegmentLine2d Segment; internal Vector3d Normal2; internal RooArea3D NegativeArea, PositiveArea; internal List<TrimCandidate> PositiveCandidates = null, NegativeCandidates = null;
        [MethodImpl(MethodImplOptions.NoInlining)] public PlateTrimmer() { }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal PlateTrimmer(Point2d a, Point2d b, Vector3d c)
        {
            Segment = new SegmentLine2d(a, b);
            Normal2 = c;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void AddCandidates(TempRooPlateGangJin[] a, bool b)
        {
            List<TrimCandidate> c = new List<TrimCandidate>();
            foreach (TempRooPlateGangJin GangJin in a)
            {

                var socketOnLine = false;
                // An end is tested only while its cap is null, so an end that already has a cap is
                // never taken again.
                if (GangJin.startCap == null) socketOnLine = StaticDebugClass.Contain(Segment, GangJin.line.StartPoint.To2d(), 3);
                var spigotOnLine = false;
                if (GangJin.endCap == null) spigotOnLine = StaticDebugClass.Contain(Segment, GangJin.line.EndPoint.To2d(), 3);
                // If both ends lie on the segment, only the start side is recorded.
                if (socketOnLine || spigotOnLine) c.Add(new TrimCandidate(GangJin, socketOnLine));
            }
            if (c.Count == 0) return;
            if (b) PositiveCandidates.AddRange(c); else NegativeCandidates.AddRange(c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void TrimBothSides()
        {
            Action<bool> b = shanChuChaoTouQuXian;
            // A dot product at or below 0.001 means the area's normal is perpendicular to Normal2,
            // and that side is left untouched.
            if (PositiveArea != null && Math.Abs(PositiveArea.normal * Normal2) > 0.001) { b(true); }
            if (NegativeArea != null && Math.Abs(NegativeArea.normal * Normal2) > 0.001) { b(false); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Boolean TryAttachArea(RooArea3D a, Boolean b)
        {
            // Each side slot takes only one area; a slot that is already filled makes the call
            // fail.
            if (b) { if (NegativeArea != null) return false; } else { if (PositiveArea != null) return false; }
            for (int i = 0; i < a.GetBoundary().Count; i++)
            {
                var xiaMianDian = a.GetBoundary()[i];
                // The index wraps to 0 at the last point, so the closing edge from the last point
                // back to the first is also tested.
                var shangMianDian = a.GetBoundary()[i == a.GetBoundary().Count - 1 ? 0 : i + 1];
                if ((BeamSettings.GeometryHelpers.IsNear2d(Segment.StartPoint, xiaMianDian, 5) && BeamSettings.GeometryHelpers.IsNear2d(Segment.EndPoint, shangMianDian, 5)) || (BeamSettings.GeometryHelpers.IsNear2d(Segment.StartPoint, shangMianDian, 5) && BeamSettings.GeometryHelpers.IsNear2d(Segment.EndPoint, xiaMianDian, 5)))
                {
                    if (b) NegativeArea = a; else PositiveArea = a;
                    return true;
                }
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static List<PlateTrimmer> CreateTrimmers(List<SegmentLine2d> lines, Vector3d a, RooArea3D[] b, RooArea3D[] c)
        {
            var mNormal = a;
            var lines1 = lines.Select(F => new PlateTrimmer { Segment = F, Normal2 = mNormal }).ToList();

            foreach (var l in lines1)
            {
                foreach (var jinPing in b)
                {
                    // Areas from the first array go to NegativeArea and those from the second go
                    // to PositiveArea; the first match in each array wins.
                    if (l.TryAttachArea(jinPing, true)) break;
                }
                foreach (var h in c)
                {
                    if (l.TryAttachArea(h, false)) break;
                }
            }

            return lines1;
        }

        //剪裁
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void shanChuChaoTouQuXian(Boolean a)
        {
            RooArea3D b3RoomInfo = a ? PositiveArea : NegativeArea;
            List<TrimCandidate> candidates = a ? PositiveCandidates : NegativeCandidates;

            foreach (var 裁剪后构件 in candidates)
            {
                // ptToCut is the end on the segment and moveDis is the far end, so xinXiang points
                // out through the cut end. Example: start (0,0), end (100,0), start side gives
                // direction (-1,0) and a probe from (-10,0) to (-10000,0).
                var ptToCut = 裁剪后构件.Plate.line.StartPoint;
                var moveDis = 裁剪后构件.Plate.line.EndPoint;
                if (!裁剪后构件.IsStartSide) { ptToCut = 裁剪后构件.Plate.line.EndPoint; moveDis = 裁剪后构件.Plate.line.StartPoint; }
                var xinXiang = (ptToCut - moveDis).Normal(); var ptToMove = ptToCut + xinXiang * 10000;
                var objPt = b3RoomInfo.IntersectSegment(ptToCut + xinXiang * 10, ptToMove);

                Point3d origin3d = new Point3d();
                var faceInfo = RooBuJinData.EvaluateFormula(RooBuJinData.HookNote, 裁剪后构件.Plate.Layer, 0);
                // The end moves only when the probe hits the area at a point inside its boundary;
                // otherwise the end stays where it is and the reverse formula is used.
                if (objPt != null && b3RoomInfo.GetBoundary().PointInPolygon(objPt.Value.To2d()) != 0)
                {
                    origin3d = objPt.Value;
                    if (裁剪后构件.IsStartSide) { 裁剪后构件.Plate.line.StartPoint = origin3d; } else { 裁剪后构件.Plate.line.EndPoint = origin3d; }
                    ptToCut = origin3d;
                }
                else
                    faceInfo = RooBuJinData.EvaluateFormula(RooBuJinData.ReverseHookNote, 裁剪后构件.Plate.Layer, 0);
                var boyi = TelosModel.Empty.Clone();
                // A formula result of 0 or less keeps the cloned empty model. A positive result
                // makes a model from that value and from the direction toward a point 1000 units
                // on, lifted onto the area's plane.
                if (faceInfo > 0)
                {
                    var ptOut = b3RoomInfo.LiftToPlane((ptToCut + xinXiang * 1000).To2d());
                    var normal3d = (ptOut - ptToCut).Normal();
                    boyi = new TelosModel(normal3d, faceInfo);
                }
                // The cap on the treated end is overwritten in every case.
                if (裁剪后构件.IsStartSide) { 裁剪后构件.Plate.startCap = boyi; } else { 裁剪后构件.Plate.endCap = boyi; }
            }
        }

        internal struct TrimCandidate
        {
            internal TempRooPlateGangJin Plate; internal Boolean IsStartSide;
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal TrimCandidate(TempRooPlateGangJin a, Boolean b)
            {
                Plate = a; IsStartSide = b;
            }
        }



    }
}
