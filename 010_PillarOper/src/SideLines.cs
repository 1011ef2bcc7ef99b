/*
 * Stores a polyline of integer-coordinate vertices with bulges inside a PillarMath object and
 * exposes it as a figure that can be drawn, gripped, saved and loaded. Drawing, bounds, grips,
 * point lookup and bit data are passed to that PillarMath, which is refreshed first when its
 * isUpdate flag is set. Typed input such as "X3" or "Y2" turns a wanted spacing into an offset and
 * shifts grid lines and the vertices on one side of a line. In circle mode the same input resizes
 * the two diameter points instead and moves pillar vertices and Arounds points in proportion.
 * After either kind of move, the document's Shape view is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using System.Drawing;
using Forming;

namespace PillarOper
{
    public partial class SideLines : Figure,IVertexFArray
    {
        /// <summary>
        /// Owns the vertex array Points, the grid positions Xs and Ys and the IsCirc flag. Count,
        /// the bound, arc and point lookups, drawing and WriteFile guard against it being null; the
        /// indexers, grip methods and GetJaiXian do not.
        /// </summary>
        internal PillarMath mData;
        internal PillarMath.SideLineDimX DimX;
        internal PillarMath.SideLineDimY DimY;
        /// <summary>
        /// Vertex with coordinates rounded to whole units. Two vertices less than 50 units apart on
        /// both axes are equal under ==, while Equals also needs the same Bulge.
        /// </summary>
        public struct VERTEX
        {
            public int X;
            public int Y;
            public float Bulge;
            /// <summary>
            /// Rounds to nearest, so (10.4, 10.6) becomes (10, 11); the bulge starts at 0.
            /// </summary>
            public VERTEX(double x,double y)
            {
                X = (int)Math.Round(x);
                Y = (int)Math.Round(y);
                Bulge = 0;
            }
            public VERTEX(int x, int y,float b)
            {
                X = x;
                Y = y;
                Bulge = b;
            }
            public VERTEX(Pointf pt,float b)
            {
                X = (int)Math.Round((double)pt.X);
                Y = (int)Math.Round((double)pt.Y);
                Bulge = b;
            }
            public static explicit operator VertexF(VERTEX p)
            {
                return new VertexF(new Pointf(p.X , p.Y), p.Bulge);
            }
            /// <summary>
            /// Writes 12 bytes per vertex: two 32-bit integers and then a float, in the same order
            /// Read expects.
            /// </summary>
            internal void Write(FStream f)
            {
                f.WriteInt32(X);
                f.WriteInt32(Y);
                f.WriteFloat(Bulge);
            }
            internal static VERTEX Read(FStream f)
            {
                int x = f.ReadInt32();
                int y = f.ReadInt32();
                float b = f.ReadFloat();
                return new VERTEX(x,y,b);
            }
            /// <summary>
            /// Vector components are truncated toward zero, not rounded, so adding (12.9, -3.7)
            /// moves the vertex by (12, -3); the bulge is kept.
            /// </summary>
            public static VERTEX operator +(VERTEX p,Vectorf v)
            {
                return new VERTEX(p.X + (int)v.X, p.Y + (int)v.Y, p.Bulge);
            }
            public static VERTEX operator -(VERTEX p,Vectorf v)
            {
                return new VERTEX(p.X - (int)v.X, p.Y - (int)v.Y, p.Bulge);
            }
            public Pointf Point { get { return new Pointf(X, Y); } }
            /// <summary>
            /// Tolerance test that ignores Bulge: (0,0) and (49,-49) are equal, but (0,0) and
            /// (50,0) are not.
            /// </summary>
            public static bool operator ==(VERTEX v1,VERTEX v2){
                return Math.Abs(v1.X - v2.X) < 50 && Math.Abs(v1.Y - v2.Y) < 50;
            }
            public static bool operator !=(VERTEX v1, VERTEX v2)
            {
                return !(v1 == v2);
            }
            /// <summary>
            /// Orders by Y first and then by X, so (5,1) sorts before (0,2).
            /// </summary>
            public int CompareTo(VERTEX v)
            {
                if (Y == v.Y)
                {
                    if (X == v.X)
                        return 0;
                    if (X >= v.X)
                        return 1;
                    return -1;
                }
                if (Y >= v.Y)
                    return 1;
                return -1;
            }
            public override bool Equals(object obj)
            {
                if (!(obj is VERTEX))
                    return false;

                VERTEX v = (VERTEX)obj;

                return v == this && v.Bulge == Bulge;
            }

            public override int GetHashCode()
            {
                return X.GetHashCode() ^ Y.GetHashCode() ^ Bulge.GetHashCode();
            }
        }
        public SideLines()
        {
        }
        /// <summary>
        /// PillarMath receives this figure in its constructor, and its back reference Side is also
        /// set to this figure.
        /// </summary>
        public SideLines(IList<VERTEX> pts)
        {
            mData = new PillarMath(pts, this);
            mData.Side = this;
        }
        public SideLines(IList<Arith.Point2d> pts)
        {
            mData = new PillarMath(pts,this);
            mData.Side = this;
        }
        /// <summary>
        /// Zero when there is no data or no point array, so callers can test Count before using the
        /// index-based accessors, which do not check.
        /// </summary>
        public int Count
        {
            get
            {
                if (mData == null || mData.Points == null)
                    return 0;

                return mData.Points.Length; 
            }
        }
        public Point2d GetPoint(int i)
        {
            VERTEX v = mData.Points[i];

            return new Point2d(v.X, v.Y);
        }
        public float GetBulge(int i)
        {
            return mData.Points[i].Bulge;
        }
        internal VERTEX this[int i]
        {
            get
            {
               return mData.Points[i];
            }
        }
        public int Length { get { return Count; } }
        public VertexF GetAt(int i)
        {
            VERTEX v = mData.Points[i];
            return new VertexF(v.X, v.Y, v.Bulge);
        }
        /// <summary>
        /// The incoming float point is rounded to integer coordinates by the VERTEX constructor, so
        /// a round trip through GetAt may differ by up to half a unit.
        /// </summary>
        public void SetAt(int i, VertexF value)
        {
            mData.Points[i] = new VERTEX(value.Point, value.Bulge);
        }
        internal Boundf LinesBound()
        {
            if(mData == null)
                return new Boundf();

            return mData.LinesBound();
        }
        /// <summary>
        /// Fewer than two points draws nothing. Pending changes are applied with ToUpdate before
        /// the outline and then PillarMath's own drawing are rendered.
        /// </summary>
        protected override void Draw(Forming.Monitor g)
        {
            if (mData == null || mData.Points == null || mData.Points.Length < 2)
                return;

            if (mData.isUpdate)
                mData.ToUpdate();

            Draw2(g);
            mData.Draw(g);
        }
        internal void Draw2(Forming.Monitor g)
        {
            if (mData == null || mData.Points == null || mData.Points.Length < 2)
                return;
            VERTEX[] ve = mData.Points;
            VertexF[] vs = ve.Select(k => (VertexF)k).ToArray();
            g.DrawPolyline(vs, 1, true);

            // In circle mode the first two points are the ends of a diameter. The red marker runs
            // between copies of them shifted by ve2 times 40, one forward and one back, with bulge
            // 1 on each vertex.
            if (mData.IsCirc)
            {
                Pointf pt = new Pointf((float)mData.Points[0].X, (float)mData.Points[0].Y);
                Pointf pt1 = new Pointf((float)mData.Points[1].X, (float)mData.Points[1].Y);
                Vectorf ve3 = pt1 - pt;
                Vectorf ve2 = ve3.Normal();
                pt = pt + ve2 * 40;
                pt1 = pt1 - ve2 * 40;
                vs = new VertexF[]{
                     new VertexF(pt,1), new VertexF(pt1,1), new VertexF(pt,1)};

                g.SetColor(Color.Red);
                g.Around(vs, 0, 0, 4, 8);
            }
        }
        internal bool To_Arc(Boundf bound)
        {
            if (mData == null)
                return false;

            return mData.To_Arc(bound);
        }
        /// <summary>
        /// Builds a new style object on each call, so a caller can change it without touching the
        /// copy another caller got.
        /// </summary>
        internal DimensionStyle DimStyle()
        {
            return new DimensionStyle
            {
                ArrowType = ArrowType.小斜线,
                StartOff = 0,
                TextHeight = 80,
                ArrowSize = 30,
                TextOff = 10,
                LineLen = 50,
                BorderLen=50,
                TextColor = Color.Lime
            };
        }
        internal Pointf? FindPoint(Pointf pt, float r)
        {
            if (mData == null)
                return null;

            return mData.FindPoint(pt,r);
        }
        public override void Transform(MatrixF m)
        {

        }

        /// <summary>
        /// edit names the axis and line index, such as "X3", and value is the wanted spacing
        /// between line n-1 and line n.
        /// </summary>
        protected override bool ReceiveInput(string edit, string value)
        {
            // TrimStart with an empty array strips leading white space. A leading
            // Level.SystemReReadOnly marks the change as automatic, and only the first character
            // is removed after it.
            value = value.TrimStart(new char[0]);
            bool auto = value.StartsWith(Level.SystemReReadOnly);
            if (auto)
                value = value.Substring(1);
            if (edit[0] == 'X')
            {
                int n = (int)Text.Val(edit.Substring(1));
                // The parsed value is truncated to a whole number before the range check, and
                // spacings outside 0 to 9000 are refused.
                float v = (int)Text.Val(value);
                if(v < 0 || v > 9000)
                    return false;

                // With only two grid lines, the single span may not be set below 50 units.
                if (v < 50 && mData.Xs.Length == 2)
                    return false;

                // Converts the wanted spacing into an offset: with Xs[n-1]=400 and Xs[n]=1200, an
                // input of 1000 gives v = 200. n must be at least 1 and inside Xs.
                v -= mData.Xs[n] - mData.Xs[n - 1];
                Move_X(n, v,auto);

                // JianCa(-1) runs after each accepted move, before success is reported.
                mData.JianCa(-1);
                return true;
            }
            if(edit[0] == 'Y')
            {
                int n = (int)Text.Val(edit.Substring(1));
                float v = (int)Text.Val(value);
                if (v < 0 || v > 9000)
                    return false;

                if (v < 50 && mData.Ys.Length == 2)
                    return false;

                v -= mData.Ys[n] - mData.Ys[n - 1];
                Move_Y(n, v,auto);

                mData.JianCa(-1);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Gives other classes in the assembly access to the protected input handler.
        /// </summary>
        internal bool I_ReceiveInput(string edit, string value)
        {
            return ReceiveInput(edit, value);
        }
        protected override void GetGrips(List<Grip> gs)
        {
            mData.GetGrips(gs);
        }
        protected override void MoveGrip(Grip gp, Vectorf v)
        {
            mData.MoveGrip(gp, v);
        }
        /// <summary>
        /// Format: one count byte, then each vertex as written by VERTEX.Write. Missing data or an
        /// empty array writes a single 0.
        /// </summary>
        public override void WriteFile(FStream f)
        {
            if (mData == null || mData.Points == null || mData.Points.Length == 0)
            {
                f.WriteByte(0);
                return;
            }

            int n = mData.Points.Length;
            f.WriteByte((byte)n);
            for (int i = 0; i < n; i++)
            {
                mData.Points[i].Write(f);
            }
        }
        /// <summary>
        /// A count of 0 leaves the array null, and PillarMath is built with that null, matching
        /// what WriteFile emits for an empty figure.
        /// </summary>
        public override void ReadFile(FStream f)
        {
            int n = f.ReadByte();
            VERTEX[] v = null;
            if (n > 0)
            {
                v = new VERTEX[n];
                for (int i = 0; i < n; i++)
                {
                    v[i] = VERTEX.Read(f);
                }
            }

            mData = new PillarMath(v, this);
        } 
        /// <summary>
        /// Applies pending updates first, then appends the non-null entries of JaiXian; a null
        /// array adds nothing.
        /// </summary>
        internal void GetJaiXian(List<PillarMath.BOUN> jxs)
        {
            if(mData.isUpdate)
                mData.ToUpdate();

            PillarMath.BOUN[] bs = mData.JaiXian;
            if (bs == null)
                return;

            for (int i = 0; i < bs.Length; i++)
            {
                if (bs[i] != null)
                    jxs.Add(bs[i]);
            }
        }
        /// <summary>
        /// For a circle, Move_XY resizes it instead and no grid line or vertex is shifted here. In
        /// both cases the Shape view is rebuilt.
        /// </summary>
        private void Move_Y(int k, float v,bool auto)
        {
            if (!Move_XY(v))
            {
                float y = mData.Ys[k];

                Vectorf vf = new Vectorf(0, v);
                // For a user edit, every PillarVert and Arounds figure in the document is handed
                // to PillarMath before the move.
                if (!auto)
                {
                    List<Figure> vs = new List<Figure>();
                    Doc.ForEach(e =>
                    {
                        if (e is PillarVert || e is Arounds)
                            vs.Add(e);
                        return false;
                    });
                    mData.AddPillarVert(vs);
                }

                // MoveY runs before the vertices below are shifted, so it sees the old positions.
                mData.MoveY((int)y - 40 - 1,  vf);

                // The 1-unit slack includes vertices lying exactly on the line. Normally each
                // vertex at or beyond the line moves by +v, widening span k. An automatic edit of
                // the first span with more than two lines instead moves vertices at or before the
                // line by -v: with v = 200 and y = 1000, a vertex at 600 goes to 400 while one at
                // 1500 stays.
                for (int i = 0; i < mData.Points.Length; i++)
                {
                    if (auto && k == 1 && mData.Ys.Length > 2)
                    {
                        if (mData.Points[i].Y <= y - 1)
                            mData.Points[i] -= vf;
                    }
                    else
                    {
                        if (mData.Points[i].Y >= y - 1)
                            mData.Points[i] += vf;
                    }
                }
            }
            if (Doc.Entitys is Shape)
            {
                Shape sp = Doc.Entitys as Shape;
                sp.CreatorView();
            }
        }
        /// <summary>
        /// Same steps as Move_Y along X, taking the line from Xs and comparing vertices on X.
        /// </summary>
        private void Move_X(int k, float v,bool auto)
        {
            if (!Move_XY(v))
            {
                float x = mData.Xs[k];

                if (!auto)
                {
                    List<Figure> vs = new List<Figure>();
                    Doc.ForEach(e =>
                    {
                        if (e is PillarVert || e is Arounds)
                            vs.Add(e);
                        return false;
                    });
                    mData.AddPillarVert(vs);
                }

                mData.MoveX((int)x - 40 - 1, new Vectorf(v, 0));

                Vectorf vf = new Vectorf(v, 0);
                for (int i = 0; i < mData.Points.Length; i++)
                {
                    if (auto && k == 1 && mData.Xs.Length > 2)
                    {
                        if (mData.Points[i].X <= x - 1)
                            mData.Points[i] -= vf;
                    }
                    else
                    {
                        if (mData.Points[i].X >= x - 1)
                            mData.Points[i] += vf;
                    }
                }
            }
            if (Doc.Entitys is Shape)
            {
                Shape sp = Doc.Entitys as Shape;
                sp.CreatorView();
            }
        }

        /// <summary>
        /// Acts only in circle mode, where Points[0] and Points[1] are the diameter ends, and both
        /// X and Y edits change the diameter by v. Example: ends (0,0) and (1000,0) with v = 200
        /// give l = 1000, t = 1200, h = 600, centre (500,0), and new ends (-100,0) and (1100,0).
        /// The new diameter is laid horizontally through the centre, and the end X values are
        /// truncated.
        /// </summary>
        private bool Move_XY(float v)
        {
            if (mData.IsCirc)
            {
                Vectorf vf = (mData.Points[1].Point - mData.Points[0].Point) * 0.5f;
                float l = (mData.Points[1].Point - mData.Points[0].Point).Length();
                float t = l + v;
                float h = t * 0.5f;
                Pointf cp = mData.Points[0].Point + vf;
                List<MVECIRC> vs = null;
                // Pillar vertices and Arounds points are recorded against the old radius before
                // the ends change, and each is then moved for the new radius h.
                if (Doc != null && Doc.Entitys is Shape)
                {
                    vs = MVECIRC.Creator(Doc.Entitys as Shape, cp, l * 0.5f);
                }

                mData.Points[0] = new VERTEX((int)(cp.X - h), (int)(cp.Y), 1);
                mData.Points[1] = new VERTEX((int)(mData.Points[0].X + t), (int)cp.Y, 1);
                if (vs != null)
                {
                    foreach (MVECIRC ec in vs)
                    {
                        ec.Move(cp, h);
                    }
                }
                return true;
            }
            return false;
        }
        internal Circlef Circle
        {
            get
            {
                return mData.Circle;
            }
        }
        /// <summary>
        /// Records where a point sits relative to a circle so that Move can place it again after
        /// the radius changes. D starts as N times the offset from the centre. It becomes -10 for a
        /// point more than 10 beyond the old radius, or -1 for one within 60 of it. Otherwise a
        /// positive D is divided by the old radius: r = 500 and D = 250 give 0.5, and a new radius
        /// of 600 then places the point at 300 along N.
        /// </summary>
        private class MVECIRC
        {
            internal Vectorf N;
            internal float D;
            internal MVECIRC(Pointf pt, Pointf cpt, float r)
            {
                Vectorf vf = pt - cpt;
                N = vf.Normal();
                D = N * vf;
                if (D > r && (D - r) > 10)
                {
                    D = -10;
                    return;
                }

                if(Math.Abs(D - r) < 60)
                {
                    D = -1;
                }

                if (D > 0)
                    D /= r;
            }
            /// <summary>
            /// The base does nothing; ZUJINCIRC and GUJINCIRC override it.
            /// </summary>
            internal virtual void Move(Pointf cp, float r)
            {
                
            }
            /// <summary>
            /// Builds one entry for each pillar vertex of the shape and one for each point of every
            /// Arounds.
            /// </summary>
            internal static List<MVECIRC> Creator(Shape sp,Pointf cpt,float r)
            {
                List<MVECIRC> vs = new List<MVECIRC>();
                if (sp.VertCount > 0)
                {
                    for (int i = 0; i < sp.VertCount; i++)
                    {
                        vs.Add(new ZUJINCIRC(cpt, r, sp.Verts[i]));
                    }
                }

                if (sp.AroCount > 0)
                {
                    for (int i = 0; i < sp.AroCount; i++)
                    {
                        vs.AddRange(GUJINCIRC.Creator(sp.Aros[i], cpt, r));
                    }
                }
                return vs;
            }
        }
        private partial class ZUJINCIRC : MVECIRC
        {
            private PillarVert Vert;
            internal ZUJINCIRC(Pointf cpt, float r, PillarVert v) : base(v.Point, cpt, r) { Vert = v; }
            /// <summary>
            /// D below -2 is the outside marker -10, which leaves the vertex alone. -1 puts it at r
            /// - 40 along N, and a ratio scales its distance to the new radius.
            /// </summary>
            internal override void Move(Pointf cp, float r)
            {
                if (D < -2)
                    return;

                if (D >= 0)
                {
                    Vert.Point = cp + N * (r * D);
                }
                else
                {
                    Vert.Point = cp + N * (r - 40);
                }
            }
        }
        private partial class GUJINCIRC : MVECIRC
        {
            private Arounds Aro;
            private int ID;
            internal GUJINCIRC(Pointf cpt, float r, int id, Arounds pv) : base(pv[id], cpt, r) { ID = id; Aro = pv; }
            /// <summary>
            /// Uses the same placement rules as ZUJINCIRC, applied to point ID of the Arounds.
            /// </summary>
            internal override void Move(Pointf cp, float r)
            {
                if (D < -2)
                    return;

                if (D >= 0)
                {
                    Aro[ID] = cp + N * (r * D);
                }
                else
                {
                    Aro[ID] = cp + N * (r - 40);
                }
            }
            /// <summary>
            /// Creates one entry for each point of the Arounds, each keeping its index.
            /// </summary>
            internal static MVECIRC[] Creator(Arounds pv,Pointf cpt,float r)
            {
                MVECIRC[] mv = new MVECIRC[pv.Count];
                for (int i = 0; i < pv.Count; i++)
                {
                    mv[i] = new GUJINCIRC(cpt, r, i, pv);
                }

                return mv;
            }
        }
        internal byte[] GetBitData()
        {
            return mData.GetBitData();
        }
        /// <summary>
        /// Loading is handed to PillarMath.Open, which returns the SideLines.
        /// </summary>
        internal static SideLines Open(FStream f)
        { 
            return PillarMath.Open(f);
        }
    }
}
