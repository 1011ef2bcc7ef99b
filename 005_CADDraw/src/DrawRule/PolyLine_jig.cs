using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace CADDraw.DrawRule
{
    /// <summary>
    /// Jig of a polyline bar picked point by point (Spolyg), as PolyLine_FB_Jig, with a bulge per segment in Bugles
    /// (Bugles[i] for the segment from Pts[i]; the caller adds a straight one after each pick). Two keywords, whose
    /// texts exist nowhere and stand as the members that read them: isArcSeg makes the next segment an arc (SetBulge),
    /// drawn tangent to the segment before it (a half circle when there is none); isUndoing ends the picking, as do
    /// Enter, a right click and a cancel.
    /// </summary>
    public class PolyLine_jig : PolyLine_FB_Jig
    {
        public List<double> Bugles = new List<double>();
        public bool isArcSeg;
        /// <summary>How many points were taken when the arc was asked for: the arc is the segment after them.</summary>
        int arcAfter = -1;

        public PolyLine_jig(Point3d basePoint) : base(basePoint)
        {
        }

        /// <summary>Points taken so far (Pts less the one following the cursor).</summary>
        int Taken => Pts.Count - 1;

        /// <summary>Makes the segment from the last point taken an arc, ending at the cursor.</summary>
        public void SetBulge()
        {
            arcAfter = Taken;
            if (Bugles.Count < Taken)
                Bugles.Add(ArcBulge());
            else
                Bugles[Taken - 1] = ArcBulge();
        }

        /// <summary>
        /// The bulge of the arc from the last point taken to the cursor that leaves tangent to the segment before it:
        /// tan of half the angle from that tangent to the chord; 1 (a half circle) without a segment before or a chord.
        /// </summary>
        double ArcBulge()
        {
            Point3d from = Pts[Taken - 1];
            Vector3d chord = TemPoint - from;
            if (Taken < 2 || chord.Length == 0)
                return 1;
            Vector3d tangent = from - Pts[Taken - 2];
            if (Taken - 2 < Bugles.Count && Bugles[Taken - 2] != 0)
                tangent = tangent.RotateBy(2 * Math.Atan(Bugles[Taken - 2]), Vector3d.ZAxis);
            double angle = Math.Atan2(tangent.X * chord.Y - tangent.Y * chord.X, tangent.DotProduct(chord));
            return Math.Tan(angle / 2);
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            if (isArcSeg && arcAfter != Taken)
                isArcSeg = false;
            var options = new JigPromptPointOptions("\n" + nameof(PolyLine_jig) + " [" + nameof(isArcSeg) + "/" + nameof(isUndoing) + "]")
            {
                UserInputControls = UserInputControls.NullResponseAccepted | UserInputControls.AcceptOtherInputString,
                BasePoint = Pts[Pts.Count - 2],
                UseBasePoint = true
            };
            PromptPointResult result = prompts.AcquirePoint(options);
            if (result.Status == PromptStatus.Keyword)
            {
                if (result.StringResult == nameof(isArcSeg))
                {
                    isArcSeg = true;
                    arcAfter = Taken;
                }
                else if (result.StringResult == nameof(isUndoing))
                    isUndoing = true;
                return SamplerStatus.NoChange;
            }
            SamplerStatus status = Take(result);
            if (status == SamplerStatus.OK && isArcSeg && Bugles.Count >= Taken)
                Bugles[Taken - 1] = ArcBulge();
            return status;
        }

        protected override double BulgeAt(int i) => i < Bugles.Count ? Bugles[i] : 0;
    }
}
