/*
 * Holds one line with its start and end points, extra bend points appended past each end (SWg,
 * EWg), and flags that record whether each end has been extended. StartPoint and EndPoint name the
 * outermost point of each end, and StartLine and EndLine the outermost segment, which gives the
 * direction to extend in. MaoGu extends each end that has bend points and is not yet flagged, by a
 * length evaluated from an expression. Near the top it may stop the extension at height h and
 * append a further point along the line. Once an end's flag is set, later MaoGu calls leave that
 * end alone.
 */
namespace EvroZo
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Grand;
    using System.Windows.Forms;

    public class PuddleLineData
    {
        public System.Collections.Generic.List<PuddlePlane> Flats;
        public Point3d SPt, EPt;
        public Point3d[] SWg, EWg;
        public bool Sstatus, Estatus;
        /// <summary>
        /// Two byte-sized numbers; the constructor truncates its values to bytes, so 300 becomes
        /// 44.
        /// </summary>
        public byte[] Number;

        public bool isX;

        public string Layer;

        public Grand.JB_ZJ JB;

        public PuddleLineData()
        {
            Flats = new List<PuddlePlane>();
            Number = new byte[2];
            Layer = "";
        }
        public PuddleLineData(Point3d sp, Point3d ep, JB_ZJ jb, int n0, int n1, bool isx, string txt)
        {
            Flats = new List<PuddlePlane>();
            Number = new byte[2];
            Layer = "";
            SPt = sp;
            EPt = ep;
            JB = jb;
            Number[0] = (byte)n0;
            Number[1] = (byte)n1;
            isX = isx;
            Layer = txt;
        }

        /// <summary>
        /// Appends a bend point past the start but ignores a point equal to the current outermost
        /// start; the array grows by one on each call.
        /// </summary>
        public void AddStartPoint(Point3d pt)
        {
            if (pt == StartPoint)
                return;
            if (SWg == null)
            {
                SWg = new Point3d[] { pt };
                return;
            }

            var c = SWg.Length;
            Array.Resize(ref SWg, c + 1);
            SWg[c] = pt;
        }
        /// <summary>
        /// Works like AddStartPoint, but on the end side.
        /// </summary>
        public void AddEndPoint(Point3d pt)
        {
            if (pt == EndPoint)
                return;
            if (EWg == null)
            {
                EWg = new Point3d[] { pt };
                return;
            }
            var c = EWg.Length;
            Array.Resize(ref EWg, c + 1);
            EWg[c] = pt;
        }
        /// <summary>
        /// The outermost segment at the start, pointing outward: from SPt to the only bend point,
        /// between the last two bend points, or from EPt to SPt when there are none.
        /// </summary>
        public SegmentLine3d StartLine
        {
            get
            {
                if (SWg != null)
                {
                    if (SWg.Length == 1)
                        return new SegmentLine3d(SPt, SWg[0]);
                    else
                        return new SegmentLine3d(SWg[SWg.Length - 2], SWg[SWg.Length - 1]);
                }
                else
                    return new SegmentLine3d(EPt, SPt);
            }
        }
        public SegmentLine3d EndLine
        {
            get
            {
                if (EWg != null)
                {
                    if (EWg.Length == 1)
                        return new SegmentLine3d(EPt, EWg[0]);
                    else
                        return new SegmentLine3d(EWg[EWg.Length - 2], EWg[EWg.Length - 1]);
                }
                else
                    return new SegmentLine3d(SPt, EPt);
            }
        }
        /// <summary>
        /// Setting this moves the outermost start point, which is the last bend point if there is
        /// one, otherwise SPt itself.
        /// </summary>
        public Point3d StartPoint
        {
            get
            {
                if (SWg == null)
                    return SPt;
                else
                    return SWg[SWg.Length - 1];
            }
            set
            {
                if (SWg != null)
                    SWg[SWg.Length - 1] = value;
                else
                    SPt = value;
            }
        }
        public Point3d EndPoint
        {
            get
            {
                if (EWg == null)
                    return EPt;
                else
                    return EWg[EWg.Length - 1];
            }
            set
            {
                if (EWg != null)
                    EWg[EWg.Length - 1] = value;
                else
                    EPt = value;
            }
        }

        /// <summary>
        /// An end is extended only once, guarded by its status flag, and only if it already has
        /// bend points; isV is true when that end is no more than 1 below maxZ.
        /// </summary>
        public void MaoGu(double maxZ, string maoLong, int h)
        {
            if (!Sstatus && SWg != null)
            {
                AddMaoGu(true, StartPoint.Z > maxZ - 1, maoLong, h);
            }
            if (!Estatus && EWg != null)
            {
                AddMaoGu(false, EndPoint.Z > maxZ - 1, maoLong, h);
            }
        }
        /// <summary>
        /// mdCtrl is the extension length from evaluating maoLong with JB.ZJ; v is that length laid
        /// along the outermost segment's direction.
        /// </summary>
        public void AddMaoGu(bool isS, bool isV, string maoLong, int h)
        {
            var l = isS ? StartLine : EndLine;
            var mdCtrl = Grand.Exp.Eval(maoLong, false, "RBL", JB.ZJ);

            var vn = l.Vector().Normal();
            var v = vn * mdCtrl;
            // For an end near the top whose extension would rise more than h+10, the end is moved
            // only up to height h along the same direction.
            if (isV && v.Z > h + 10)
            {
                // The direction line through the origin is intersected using the Z axis and the
                // point (0,0,h), giving the offset that reaches height h; if there is no
                // intersection, the plain extension below is used.
                var p = new Line3d(default(Point3d), vn).Intersection(Vector3d.ZAxis, new Point3d(0,0,h));
                if (p.HasValue)
                {
                    if (isS)
                    {
                        StartPoint = StartPoint + p.Value.ToVector();
                        Sstatus = true;
                    }
                    else
                    {
                        EndPoint = EndPoint + p.Value.ToVector();
                        Estatus = true;
                    }
                    // The rest of the extension length, at least 50, is laid along the main
                    // SPt-to-EPt direction (reversed at the start) and appended as a new outermost
                    // point.
                    var a2 = Math.Max(50, v.Length() - p.Value.ToVector().Length());
                    if (a2 > 40)
                    {
                        vn = (EPt - SPt).Normal() * a2;
                        if (isS)
                            vn = vn.R();
                        if (isS)
                            AddStartPoint(StartPoint + vn);
                        else
                            AddEndPoint(EndPoint + vn);
                    }
                    return;
                }
            }
            // The default case moves the outermost point by the full extension and marks the end
            // done.
            if (isS)
            {
                StartPoint += v;
                Sstatus = true;
            }
            else
            {
                EndPoint += v;
                Estatus = true;
            }
        }
    }
}
