using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;

namespace EvroZo
{
    /// <summary>
    /// One bar line of a pit solid (PuddleSolid.Groups), taken from a PuddleLineData once its ends
    /// are anchored: the main line SPt-EPt and the legs bent on beyond each end.
    /// </summary>
    public class PuddleLine
    {
        public Point3d SPt, EPt;
        /// <summary>The points of the legs beyond SPt and beyond EPt, outward; empty for a straight end.</summary>
        public Point3d[] SWg = new Point3d[0], EWg = new Point3d[0];
        public byte[] Number = new byte[2];
        public bool isX;
        public string Layer = "";
        public JB_ZJ JB;

        public PuddleLine() { }

        public PuddleLine(PuddleLineData d)
        {
            SPt = d.SPt;
            EPt = d.EPt;
            SWg = d.SWg ?? new Point3d[0];
            EWg = d.EWg ?? new Point3d[0];
            Number = (byte[])d.Number.Clone();
            isX = d.isX;
            Layer = d.Layer;
            JB = d.JB;
        }

        /// <summary>The main line's length.</summary>
        public int Len { get { return (int)Math.Round((EPt - SPt).Length()); } }

        /// <summary>The lengths of the first three legs at the start.</summary>
        public int[] SLens() { return Legs(SPt, SWg); }

        public int[] ELens() { return Legs(EPt, EWg); }

        /// <summary>The main length, then the start's and the end's legs: what LineGroup follows from line to line.</summary>
        public int[] Lens() { return new[] { Len }.Concat(SLens()).Concat(ELens()).ToArray(); }

        /// <summary>The start's kind code and its bend in degrees (see WgType).</summary>
        public int[] LWgType { get { return WgType(SPt, EPt, SWg); } }

        public int[] RWgType { get { return WgType(EPt, SPt, EWg); } }

        static int[] Legs(Point3d p, Point3d[] wg)
        {
            var r = new List<int>();
            for (int i = 0; i < wg.Length && i < 3; i++)
            {
                r.Add((int)Math.Round((wg[i] - p).Length()));
                p = wg[i];
            }
            return r.ToArray();
        }

        /// <summary>
        /// The end's kind for LineGroup.WgEnd, by its number of legs (no code is given a meaning
        /// anywhere; these are chosen): none 0, one leg 2 (M), two legs 6 (J), three or more 16 (C,
        /// the first three legs). [1] is the bend between the main line and the first leg, in
        /// whole degrees (0 for a straight end).
        /// </summary>
        static int[] WgType(Point3d p, Point3d other, Point3d[] wg)
        {
            if (wg.Length == 0)
                return new[] { 0, 0 };
            double cos = Math.Max(-1, Math.Min(1, (p - other).Normal() * (wg[0] - p).Normal()));
            return new[] { wg.Length == 1 ? 2 : wg.Length == 2 ? 6 : 16, (int)Math.Round(Math.Acos(cos) * 180 / Math.PI) };
        }

        /// <summary>Layout: SPt, EPt, the two leg lists, Number (2 bytes), isX, Layer, JB.</summary>
        public void WriteFiele(SnowFile f)
        {
            f.WritePoint3d(SPt);
            f.WritePoint3d(EPt);
            f.WritePoint3dArray(SWg);
            f.WritePoint3dArray(EWg);
            f.WriteByte(Number[0]);
            f.WriteByte(Number[1]);
            f.WriteBool(isX);
            f.WriteString(Layer);
            JB.Write(f);
        }

        public void ReadFiele(SnowFile f)
        {
            SPt = f.ReadPoint3d();
            EPt = f.ReadPoint3d();
            SWg = f.ReadPoint3dArray();
            EWg = f.ReadPoint3dArray();
            Number = new[] { f.ReadByte(), f.ReadByte() };
            isX = f.ReadBool();
            Layer = f.ReadString();
            JB = f.ReadObject<JB_ZJ>();
        }

        public void Transform(Matrax3d m)
        {
            SPt = SPt.Transform(m);
            EPt = EPt.Transform(m);
            SWg = SWg.Select(a => a.Transform(m)).ToArray();
            EWg = EWg.Select(a => a.Transform(m)).ToArray();
        }
    }

    /// <summary>The bar lines of one plane of a pit solid.</summary>
    public class PuddleLineGroup : List<PuddleLine>
    {
        public PuddleLineGroup() { }

        /// <summary>The plane's lines, each anchored first (MaoGu) at the solid's top topZ.</summary>
        public PuddleLineGroup(PuddlePlane p, double topZ, string maoLong, int height)
        {
            foreach (PuddleLineData d in p.Segments)
            {
                d.MaoGu(topZ, maoLong, height);
                Add(new PuddleLine(d));
            }
        }

        /// <summary>
        /// The bars: each line goes to the first open LineGroup that takes it, else starts a new
        /// one (lines of two specs alternate, so a group takes every other line); each group then
        /// gives its last bar.
        /// </summary>
        public List<SteelLine> GetSteel()
        {
            var r = new List<SteelLine>();
            var gs = new List<LineGroup>();
            foreach (PuddleLine a in this)
            {
                if (!gs.Any(g => g.Add(a)))
                {
                    var g = new LineGroup(r.Add);
                    g.Add(a);
                    gs.Add(g);
                }
            }
            foreach (LineGroup g in gs)
                g.NewSteel();
            return r;
        }
    }
}
