/*
 * Defines a pillar vertex figure, which is a point carrying a JB_ZJ value and a byte of flag bits,
 * together with the interactive commands that place, retype, respace and align these vertices
 * inside the editor's Shape. All commands share the static IN_SLJBZJ as the value for new
 * vertices. Keyword input at a prompt rewrites it through Set_IN_SLJBZJ, which then notifies the
 * forms through AddDDD. Placement commands loop on editor prompts with DrawJig previews, snap
 * points to the shape's outlines with Attract, and merge with nearby vertices through AddZU or
 * their own proximity checks. WriteFile and ReadFile share one fixed field order. MouseDownSideJig
 * turns a finished drag into vertex alignment, or into relabelling through a row of labels whose
 * positions it computes above the shape's line bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Drawing;

using Grand;

using static PillarOper.PillarMath;

using Forming;

namespace PillarOper
{
	/// <summary>
	/// 柱节点由坐标和己底层模值组成
	/// </summary>
	public class PillarVert:Figure
	{
		/// <summary>
		/// World position of the vertex; Move, Transform, Drag and the placement commands all
		/// rewrite it.
		/// </summary>
		private Pointf mPoint;

		/// <summary>
		/// Value shown as the vertex label; Drag swaps it between vertices and several commands
		/// overwrite it with IN_SLJBZJ.
		/// </summary>
		private JB_ZJ mJB;

		/// <summary>
		/// Bit flags: value 1 backs IsGao and value 2 backs IsJao; the whole byte is saved by
		/// WriteFile and restored by ReadFile.
		/// </summary>
		private byte Sign;

		/// <summary>
		/// Within this class it is read only by CompareTo, where it sorts vertices whose Kong is
		/// false ahead of the others.
		/// </summary>
		internal bool Kong=false;

		/// <summary>
		/// Current value given to every newly placed vertex; its SL part also sets how many
		/// vertices the row, circle and boundary commands create. Being static, it is shared by all
		/// commands and jigs, and keyword input rewrites it through Set_IN_SLJBZJ.
		/// </summary>
		internal static SL_JB_ZJ IN_SLJBZJ = (SL_JB_ZJ)"12-16";

        internal static bool __END = true;
		
		public PillarVert()
		{
		}

		public PillarVert(Pointf pt, JB_ZJ jb)
		{
			this.mPoint = pt;
			this.mJB = jb;
		}

		public PillarVert(Pointf pt)
		{
			this.mPoint = pt;
			this.mJB = new JB_ZJ();
		}

        /// <summary>
        /// Ordering key: a vertex whose Kong is false comes before one whose Kong is true; with
        /// equal Kong, one with IsJao set comes before one without, and otherwise the result is 0.
        /// Example: this not Kong and v Kong gives -1; both not Kong, this without IsJao and v with
        /// it gives 1.
        /// </summary>
        internal int CompareTo(PillarVert v)
        {
            if (Kong == v.Kong) 
            {
                if (IsJao != v.IsJao)
                {
                    if (!IsJao)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
                return 0;
            }
            else
            {
                if (!Kong) 
                {
                    return -1;
                }
                return 1;
            }
        }
		
		public JB_ZJ JB
		{
			get
			{
				return this.mJB;
			}
			set
			{
				this.mJB=value;
			}
		}

		public Pointf Point
		{
			get
			{
				return this.mPoint;
			}
			set
			{
				this.mPoint=value;
			}
		}
		

		/// <summary>
		/// Bit 1 of Sign; clearing uses a mask so the IsJao bit is kept.
		/// </summary>
		public bool IsGao
		{
			get
			{
				return (Sign & 1) == 1;
			}
			set
			{
				if (value) 
				{
					Sign |= 1;
				}
				else
				{
					Sign = (byte)(Sign & ~1);
				}
			}
		}

		/// <summary>
		/// Bit 2 of Sign, set and cleared the same way as IsGao so bit 1 is kept.
		/// </summary>
		public bool IsJao
		{
			get
			{
				return (Sign & 2) == 2;
			}
			set
			{
				if (value)
				{
					Sign |= 2;
				}
				else
				{
					Sign = (byte)(Sign & ~2);
				}
			}
		}

		public void Move(Vectorf v)
		{
			mPoint += v;
		}

		/// <summary>
		/// A zero ZJ draws a grey circle and grey text; otherwise the radius-10 fill shows IsGao as
		/// violet or not as yellow-green, and the ZJ label is white.
		/// </summary>
		protected override void Draw(Monitor g)
		{
			if (mJB.ZJ.IsZero)
			{
                g.SetColor(Color.SlateGray);
			}
			else
			{
				g.SetColor(IsGao ? Color.Violet : Color.YellowGreen);
			}
			g.FillCircle(mPoint, 10);
			g.SetColor(mJB.ZJ.IsZero ? Color.SlateGray : Color.White);
			g.SetEdit("12604");
			g.DrawText(mJB.ZJ.ToString(), mPoint, 20, 0, 5, 0.7f);
		}

		/// <summary>
		/// Lighter variant: the fill only, with no zero-ZJ check and no label.
		/// </summary>
		internal void Draw2(Monitor g)
		{
			g.SetColor(this.IsGao ? Color.Violet : Color.YellowGreen);
			g.FillCircle(this.mPoint, 10f);
		}

		/// <summary>
		/// Moves the vertex with the drag matrix, but only inside a Shape; landing on another
		/// vertex swaps labels instead of moving.
		/// </summary>
		protected override bool Drag(MatrixF m, Editor e)
		{
			Pointf pt = m * mPoint;
			if (!(e.Entitys is Shape))
			{
				return false;
			}
			Shape s = e.Entitys as Shape;
			// Snap the candidate point to the shape's outlines first, so the proximity test below
			// uses the snapped point.
			Attract(this, s, ref pt);
			for (int i = 0; i < s.VertCount; i++)
			{
				if (s.Verts[i] != this)
				{
					float l = (pt - s.Verts[i].Point).Length();
					// Dropping within 10 units of another vertex swaps the two JB values and
					// leaves both positions as they were; when both already match, nothing changes
					// and false is returned.
					if (l < 10)
					{
                        JB_ZJ v;
						if (s.Verts[i].mJB != mJB)
						{
							v = mJB;
							mJB = s.Verts[i].mJB;
							s.Verts[i].mJB = v;
							return true;
						}
						else 
						{
							return false;
						}
					}
				}
			}
			// No other vertex nearby, so the vertex moves to the snapped point.
			mPoint = pt;
			return true;
		}

        /// <summary>
        /// Snaps pt to the shape in three passes of falling priority and stops at the first hit:
        /// point A[j] of an Arounds within 10 units, then a point FindPoint gives on a side line
        /// within 10, then one on an Arounds outline within 10. Returns false and leaves pt
        /// unchanged when nothing is that close.
        /// </summary>
        private static bool Attract(PillarVert Vert, Shape shape, ref Pointf pt)
        {
            for (int i = 0; i < shape.AroCount; i++)
            {
                Arounds A = shape.Aros[i];
                for (int j = 0; j < A.Count; j++)
                {
                    // The squared distance is compared with 100, which is a radius of 10 without a
                    // square root.
                    if ((pt - A[j]).LengthSqrd() < 100)
                    {
                        pt = A[j];
                        return true;
                    }
                }
            }
            for (int i = 0; i < shape.LineCount; i++)
            {
                SideLines L = shape.Lines[i];
                Pointf? opt = L.FindPoint(pt, 10);
                if (opt.HasValue)
                {
                    pt = opt.Value;
                    return true;
                }
            }
            for (int i = 0; i < shape.AroCount; i++)
            {
                Arounds A = shape.Aros[i];
                Pointf? opt = A.FindPoint(pt, 10);
                if (opt.HasValue)
                {
                    pt = opt.Value;
                    return true;
                }
            }
            return false;
        }

		public override void Transform(MatrixF m)
		{
			mPoint = m * mPoint;
		}

		/// <summary>
		/// Accepts label edits: a full JB_ZJ replaces mJB when it differs, and the return value is
		/// true only when something changed.
		/// </summary>
		protected override bool ReceiveInput(string edit, string value)
		{
			JB_ZJ? jb = JB_ZJ.Extract(ref value, false);
			if (!jb.HasValue)
			{
				// Not a full JB_ZJ, so the text is taken as a number; only 6 to 99 that differs
				// from the current ZJ is accepted. Example: "20" sets ZJ to 20, while "5" or "120"
				// returns false.
				int zj = (int)Text.Val(value);
				if (zj > 5 && zj < 100 && zj != (int)mJB.ZJ)
				{
					mJB.ZJ = (ZJ)zj;
					return true;
				}
				return false;
			}
			else if (jb.Value == mJB)
			{
				return false;
			}
			else
			{
				this.JB = jb.Value;
				return true;
			}
		}

		/// <summary>
		/// Layout: base data, one zero byte, point, JB, then Sign; ReadFile must read these in the
		/// same order.
		/// </summary>
		public override void WriteFile(FStream f)
		{
			base.WriteFile(f);
			// A zero byte that ReadFile reads and discards; keeps the two layouts in step.
			f.WriteByte(0);
			f.WritePointf(mPoint);
			mJB.Write(f);
			f.WriteByte(Sign);
		}

		/// <summary>
		/// Mirrors WriteFile exactly; changing one side without the other misaligns every later
		/// field in the stream.
		/// </summary>
		public override void ReadFile(FStream f)
		{
			base.ReadFile(f);
			f.ReadByte();
			mPoint = f.ReadPointf();
			mJB.Read(f);
			Sign = f.ReadByte();
		}

        /// <summary>
        /// Merges a with any existing vertex within 20 units (squared distance under 400); a then
        /// takes that vertex's position and is not added. With fuz set, the existing vertex gets
        /// a's JB after ContentChange(0). With no neighbour, a is added. Returns the point a ends
        /// at.
        /// </summary>
        private static Pointf AddZU(Editor e, PillarVert a, bool fuz)
        {
            bool w = true;
            e.ForEach(f =>
            {
                if (f is PillarVert)
                {
                    PillarVert p = (PillarVert)f;
                    if ((p.Point - a.Point).LengthSqrd() < 20 * 20)
                    {
                        w = false;
                        if (fuz)
                        {
                            e.ContentChange(0);
                            p.JB = a.JB;
                        }
                        // Snap the new vertex onto the existing one, so callers receive the merged
                        // position.
                        a.Point = p.Point;
                        return true;
                    }
                }
                return false;
            });
            if (w)
            {
                e.Add(a);
            }
            return a.Point;
        }

        /// <summary>
        /// Compact form: the JB bytes followed by the point, without Sign or base data; Open reads
        /// this back.
        /// </summary>
        internal byte[] GetBitData()
        {
            FStream f = new FStream();
            byte[] b = mJB.GetBytes();
            f.Write(b, 0, b.Length);
            f.WritePointf(mPoint);
            return f.ToArray();
        }

        /// <summary>
        /// Reads exactly two bytes for the JB, so it matches GetBitData only while JB_ZJ.GetBytes
        /// yields two bytes; the result has Sign at 0, so IsGao and IsJao are false.
        /// </summary>
        internal static PillarVert Open(FStream f)
        {
            byte[] b = new byte[2];
            f.Read(b, 0, 2);
            JB_ZJ jb = JB_ZJ.To(b);
            Pointf pt = f.ReadPointf();
            return new PillarVert(pt, jb);
        }

        /// <summary>
        /// Single placement loop: each click adds or retypes one vertex with the current IN_SLJBZJ;
        /// keyword text changes that value, and any other result ends the loop.
        /// </summary>
        internal static void __Place_PillarVert(Editor e)
        {
            if (!(e.Entitys is Shape))
            {
                return;
            }
            while (true)
            {
                // The jig is rebuilt on every pass, so the preview label follows any keyword
                // change.
                SideJig jig = new SideJig(new JB_ZJ(IN_SLJBZJ.ToString()));
                PointResult sp = e.GetPoint("增加柱  " + (JB_ZJ)IN_SLJBZJ, jig, null);
                if (sp.Status == ResultStatus.Keyword)
                {
                    // sl is false, so a bare number here sets ZJ rather than the count.
                    Set_IN_SLJBZJ(sp.InPutText, false);
                }
                else if (sp.Status == ResultStatus.OK)
                {
                    Pointf pt = sp.Value;
                    PillarVert Vert = new PillarVert(pt, (JB_ZJ)IN_SLJBZJ);
                    Shape shape = e.Entitys as Shape;
                    Attract(Vert, shape, ref pt);
                    // A click within 10 units of an existing vertex retypes it instead of adding
                    // one; the new vertex is dropped only when the JB values differ.
                    for (int i = 0; i < shape.VertCount; i++)
                    {
                        float l = (pt - shape.Verts[i].Point).Length();
                        if (l < 10)
                        {
                            if (shape.Verts[i].mJB != Vert.mJB)
                            {
                                shape.Verts[i].mJB = Vert.mJB;
                                Vert = null;
                            }
                            break;
                        }
                    }
                    // Reached when no vertex was within 10 units, or one was but already had the
                    // same JB; AddZU then merges within 20 units or adds, and fuz true makes a
                    // merged neighbour take Vert's JB.
                    if (Vert != null)
                    {
                        Vert.mPoint = pt;
                        PillarVert.AddZU(e, Vert, true);
                        e.Draw();
                    }
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Parses keyword text into IN_SLJBZJ, trying a full SL_JB_ZJ first, then a JB_ZJ, then a
        /// plain number; each successful change calls AddDDD.
        /// </summary>
        private static void Set_IN_SLJBZJ(string text, bool sl)
        {
            SL_JB_ZJ? nV = SL_JB_ZJ.Extract(ref text, false);
            if (nV != null)
            {
                IN_SLJBZJ = nV.Value;
                AddDDD(IN_SLJBZJ);
                return;
            }
            // A JB_ZJ alone keeps the current SL: the new value is cast from SL's text
            // concatenated with the parsed value.
            JB_ZJ? jb = JB_ZJ.Extract(ref text, false);
            if (jb != null)
            {
                IN_SLJBZJ = (SL_JB_ZJ)(IN_SLJBZJ.SL.ToString() + jb.Value);
                AddDDD(IN_SLJBZJ);
                return;
            }
            // Plain number: with sl it becomes SL, the vertex count; otherwise it becomes ZJ if
            // below 100. Zero, negative or unparsed text changes nothing. Example: "4" with sl
            // true sets SL to 4, while with sl false it sets ZJ to 4.
            int i = (int)Text.Val(text);
            if (i > 0)
            {
                if (sl)
                {
                    IN_SLJBZJ.SL = i;
                    AddDDD(IN_SLJBZJ);
                }
                else if (i < 100)
                {
                    IN_SLJBZJ.ZJ = (ZJ)i;
                    AddDDD(IN_SLJBZJ);
                }
            }
        }

        /// <summary>
        /// Sends message 1030 to the pattern form's window and loads the value into QuickForm after
        /// each successful change in Set_IN_SLJBZJ.
        /// </summary>
        private static void AddDDD(SL_JB_ZJ jb)
        {
            API.SendMessage(PatternForm.patternForm.Handle, 1030, 0, 0);
            QuickForm.LoadA(jb);
        }
        #region 增加一行
        /// <summary>
        /// Cursor preview for single placement: a violet circle of radius 12 labelled with the
        /// pending ZJ.
        /// </summary>
        private class SideJig : DrawJig
        {
            public JB_ZJ Jb;

            public SideJig(JB_ZJ jb)
            {
                Jb = jb;
            }

            public override void WorldDraw(Pointf pt, Monitor g)
            {
                g.SetColor(Color.Violet);
                g.FillCircle(pt, 12);
                g.DrawText(Jb.ZJ.ToString(), pt, 10, 0, 5, 0.7f);
            }
        }

        /// <summary>
        /// Row placement: two clicks give the ends, and SL evenly spaced vertices are added between
        /// them after existing vertices in that stretch are removed.
        /// </summary>
        internal static void __Place_PillarVert2(Editor e)
        {
            if (!(e.Entitys is Shape))
            {
                return;
            }
            while (true)
            {
                SideJig jig = new SideJig((JB_ZJ)IN_SLJBZJ.ToString());
                PointResult sp = e.GetPoint("增加节柱  " + IN_SLJBZJ, jig, null);
                // Each keyword re-prompts with a new jig so the preview shows the updated value;
                // sl is true, so a bare number sets the count SL.
                while (sp.Status == ResultStatus.Keyword)
                {
                    Set_IN_SLJBZJ(sp.InPutText, true);
                    jig = new SideJig((JB_ZJ)IN_SLJBZJ.ToString());
                    sp = e.GetPoint("增加节柱  " + IN_SLJBZJ, jig, null);
                }
                if (sp.Status != ResultStatus.OK)
                {
                    break;
                }
                // The second prompt previews the row with SideJig2, which reads IN_SLJBZJ.SL
                // itself, so that jig is not rebuilt after keyword changes.
                SideJig2 jig2 = new SideJig2(sp.Value);
                PointResult ep = e.GetPoint("增加节柱  " + IN_SLJBZJ, jig2, null);
                while (ep.Status == ResultStatus.Keyword)
                {
                    Set_IN_SLJBZJ(ep.InPutText, true);
                    ep = e.GetPoint("增加节柱  " + IN_SLJBZJ, jig2, null);
                }
                if (ep.Status == ResultStatus.OK)
                {
                    // The ends go through AddZU with fuz false: each snaps to a vertex within 20
                    // units without changing that vertex's JB, or is added as a new vertex.
                    Pointf spt = AddZU(e, new PillarVert(sp.Value, (JB_ZJ)IN_SLJBZJ), false);
                    Pointf ept = AddZU(e, new PillarVert(ep.Value, (JB_ZJ)IN_SLJBZJ), false);
                    Vectorf n;
                    float len;
                    int cnt;
                    // GetData yields the unit direction n, the step len and the step count cnt;
                    // its return value is the row length.
                    float xxx = SideJig2.GetData(spt, ept, IN_SLJBZJ.SL, out n, out len, out cnt);
                    if (float.IsNaN(xxx))
                    {
                        continue;
                    }
                    // Rows shorter than 50 units add nothing beyond the two ends.
                    if (xxx < 50)
                    {
                        continue;
                    }
                    else
                    {
                        List<Figure> fss = new List<Figure>();
                        // Collects existing vertices between the ends: projection along n from the
                        // first clicked point within [11, length-10], and perpendicular distance
                        // under 30.
                        Func<Figure, bool> w = f =>
                        {
                            if (f is PillarVert)
                            {
                                PillarVert p = (PillarVert)f;
                                float z = n * (p.Point - sp.Value);
                                if (z >= 11 && z <= xxx - 10)
                                {
                                    z = Math.Abs(n.R90 * (p.Point - sp.Value));
                                    if (z < 30)
                                    {
                                        fss.Add(f);
                                    }
                                }
                            }
                            return false;
                        };
                        e.ContentChange(1);
                        e.ForEach(w);
                        e.Remove(fss);
                        // Intermediate vertices step from the clicked start point, not the snapped
                        // spt. Example: length 1000 and SL 3 give step 250 and cnt 4, so three
                        // vertices at 250, 500 and 750.
                        Pointf pt = sp.Value;
                        PillarVert[] vs = new PillarVert[cnt - 1];
                        for (int i = 0; i < cnt - 1; i++)
                        {
                            pt += n * len;
                            vs[i] = new PillarVert(pt, (JB_ZJ)IN_SLJBZJ);
                        }
                        e.AddRange(vs);
                        e.ContentChange(-1);
                        e.Draw();
                    }
                }
            }
        }

        /// <summary>
        /// Row preview: a line from the first point plus circles at every step position.
        /// </summary>
        private class SideJig2 : DrawJig
        {
            public Pointf SP;

            public SideJig2(Pointf pt)
            {
                SP = pt;
            }

            public override void WorldDraw(Pointf pt, Monitor g)
            {
                g.SetColor(Color.White);
                g.DrawLine(SP, pt);
                g.SetColor(Color.Violet);

                Vectorf n;
                int c;
                float f;
                // c steps are drawn after SP; with even spacing c equals SL+1, so the last circle
                // sits on the cursor and both ends show.
                SideJig2.GetData(SP, pt, PillarVert.IN_SLJBZJ.SL, out n, out f, out c);
                pt = SP;
                g.FillCircle(pt, 12);
                for (int i = 0; i < c; i++)
                {
                    pt += n * f;
                    g.FillCircle(pt, 12);
                }
            }

            /// <summary>
            /// Splits the span into SL+1 equal steps; a step under 50 falls back to one step of the
            /// whole length. Example: length 1000 and sl 3 give k 250 and count (int)(1001/250) =
            /// 4; sl 30 gives k near 32, so k becomes 1000 and count 1. The +1 keeps count at sl+1
            /// when len/k rounds just below it.
            /// </summary>
            public static float GetData(Pointf spt, Pointf ept, int sl, out Vectorf n, out float k, out int count)
            {
                Vectorf v = ept - spt;
                n = v.Normal();
                float len = n * v;
                k = len / (sl + 1);
                if (Math.Abs(k) < 50)
                {
                    k = len;
                }
                count = (int)((len + 1) / k);
                return Math.Abs(len);
            }
        }
        #endregion 增加一行

        #region 增加范围
        /// <summary>
        /// Rubber-band rectangle between the first point and the cursor.
        /// </summary>
        private class SideJig3 : DrawJig
        {
            public Pointf SP;

            public SideJig3(Pointf pt)
            {
                SP = pt;
            }

            public override void WorldDraw(Pointf pt, Monitor g)
            {
                Boundf bf = new Boundf(SP, pt);
                Pointf[] ps = new Pointf[]{
                    new Pointf(bf.X1, bf.Y1),
                    new Pointf(bf.X2, bf.Y1),
                    new Pointf(bf.X2, bf.Y2),
                    new Pointf(bf.X1, bf.Y2),
                };
                g.SetColor(Color.White);
                g.DrawPolyline(ps, 1, true);
            }
        }

        /// <summary>
        /// Retypes one vertex, or retypes or creates vertices in a rectangle, looping until Cancel.
        /// </summary>
        internal static void __Place_PillarVert3(Object ed)//增加范围
        {
            Editor e = (Editor) ed;
            while (true)
            {
                EntityResult sp;
                sp = e.SelectEntity("增加范围  " + (JB_ZJ)IN_SLJBZJ, f =>
                {
                    return f is PillarVert;
                }, null);
                // Cancel leaves at once; Keyword updates the value with sl false; OK retypes the
                // picked vertex.
                if (sp.Status == ResultStatus.Cancel)
                {
                    return;
                }
                else if (sp.Status == ResultStatus.Keyword)
                {
                    Set_IN_SLJBZJ(sp.InPutText, false);
                }
                else if (sp.Status == ResultStatus.OK)
                {
                    PillarVert v = (PillarVert)sp.Value;
                    e.ContentChange(0);
                    v.JB = (JB_ZJ)IN_SLJBZJ;
                    e.Draw();
                }
                else
                {
                    // Any other status starts a rectangle at sp.Point; only an OK second point
                    // acts.
                    SideJig3 jig3 = new SideJig3(sp.Point);
                    PointResult ep = e.GetPoint("", jig3, null);
                    if (ep.Status == ResultStatus.OK)
                    {
                        Boundf bf = new Boundf(sp.Point, ep.Value);

                        // First choice: retype every vertex found in the rectangle.
                        List<Figure> isw = e.FindEntityAll(bf, true, f =>
                        {
                            return f is PillarVert;
                        });
                        if (isw.Count > 0)
                        {
                            e.ContentChange(0);
                            for (int i = 0; i < isw.Count;i++)
                            {
                                PillarVert v = (PillarVert)isw[i];
                                v.JB = (JB_ZJ)IN_SLJBZJ;
                            }
                            e.Draw();
                        }
                        else
                        {
                            // No vertex found, so circular side lines are searched instead; only
                            // the first match is used.
                            isw = e.FindEntityAll(bf, true, f =>
                            {
                                return f is SideLines && (f as SideLines).mData != null
                                    && (f as SideLines).mData.IsCirc;
                            });
                            if (isw.Count > 0)
                            {
                                SideLines l = isw[0] as SideLines;
                                Circlef c = l.mData.Circle;
                                // Used only when Intersect with the circle's bound returns 1: the
                                // shape keeps its vertices outside the circle and gets SL new
                                // ones, passed to CatchVert before the vertex list is replaced.
                                if (bf.Intersect(new Boundf(c.Center, c.Radius)) == 1)
                                {
                                    Shape s = e.Entitys as Shape;
                                    e.ContentChange(0);
                                    List<PillarVert> pilvs = new List<PillarVert>();
                                    for (int j = 0; j < s.VertCount; j++)
                                    {
                                        if ((s.Verts[j].Point - c.Center).Length() > c.Radius)
                                        {
                                            pilvs.Add(s.Verts[j]);
                                        }
                                    }
                                    PillarVert[] pvs = new PillarVert[PillarVert.IN_SLJBZJ.SL];
                                    // All new vertices start at one point 40 units inside the
                                    // circle's rightmost point; those with even j, starting with
                                    // the first, get IsGao.
                                    Pointf pt = new Pointf(c.Center.X + c.Radius - 40, c.Center.Y);
                                    for (int j = 0; j < PillarVert.IN_SLJBZJ.SL; j++)
                                    {
                                        pvs[j] = new PillarVert(pt, (JB_ZJ)IN_SLJBZJ);
                                        pvs[j].IsGao = (j + 1) % 2 > 0;
                                    }
                                    l.mData.CatchVert(null, pvs, null);
                                    pilvs.AddRange(pvs);
                                    // An empty list stores null rather than an empty array.
                                    s.Verts = pilvs.Count == 0 ? null : pilvs.ToArray();
                                    // Clearing isw means the horn-point step below also runs after
                                    // the circle case.
                                    isw.Clear();
                                }
                            }
                            // Horn points gathered from every line with data are kept only if
                            // inside the rectangle, and each kept point gets a new vertex.
                            if (isw.Count == 0)
                            {
                                Shape s = e.Entitys as Shape;
                                if (s.LineCount > 0)
                                {
                                    List<Pointf> pf = new List<Pointf>();
                                    for (int j = 0; j < s.LineCount; j++)
                                    {
                                        if (s.Lines[j].mData != null) s.Lines[j].mData.GetHornPoints(pf);
                                    }
                                    for (int j = pf.Count - 1; j >= 0; j--)
                                    {
                                        if (!bf.Contains(pf[j]))
                                        {
                                            pf.RemoveAt(j);
                                        }
                                    }
                                    if (pf.Count > 0)
                                    {
                                        PillarVert[] pvs = new PillarVert[pf.Count];
                                        for (int j = 0; j < pf.Count; j++)
                                        {
                                            pvs[j] = new PillarVert(pf[j], (JB_ZJ)IN_SLJBZJ);
                                        }
                                        e.ContentChange(0);
                                        e.AddRange(pvs);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion 增加范围

        #region 四边增加
        /// <summary>
        /// Drag preview: a translucent band 22 units wide from the first point to the cursor.
        /// </summary>
        private class SideJig4 : DrawJig
        {
            public Pointf SP;

            public SideJig4(Pointf pt)
            {
                SP = pt;
            }

            public override void WorldDraw(Pointf pt, Monitor g)
            {
                Pointf[] ps = new Pointf[] 
                { 
                    SP,
                    pt
                };
                g.SetColor(Color.FromArgb(180, Color.Thistle));
                g.DrawPolyline(ps, 22, false);
            }
        }

        /// <summary>
        /// Evenly respaces the vertices along a dragged line, keeping the end ones fixed.
        /// </summary>
        internal static void __Place_PillarVert4(Editor e)
        {
            if (!(e.Entitys is Shape))
            {
                return;
            }
            while (true)
            {
                PointResult sp;
                sp = e.GetPoint("四边增柱", (Pointf?)null, null);
                if (sp.Status == ResultStatus.OK)
                {
                    SideJig4 jig4 = new SideJig4(sp.Value);
                    PointResult ep = e.GetPoint("四边增柱", jig4, null);
                    if (ep.Status == ResultStatus.OK)
                    {
                        // len is the drag length plus 12, and n becomes the perpendicular, so the
                        // search corridor runs from 12 before the start to 12 past the end and 20
                        // to each side.
                        Vectorf n = ep.Value - sp.Value;
                        Vectorf v = n.Normal();
                        float len = v * n + 12;
                        n = v.R90;
                        List<Tuple<PillarVert, float>> es = new List<Tuple<PillarVert, float>>();
                        e.ForEach(fe => 
                        {
                            if (fe is PillarVert)
                            {
                                PillarVert p = fe as PillarVert;
                                float n1 = v * (p.Point - sp.Value);
                                if (n1 > -12 && n1 < len)
                                {
                                    if (Math.Abs(n * (p.Point - sp.Value)) < 20)
                                    {
                                        es.Add(new Tuple<PillarVert, float>(p, n1));
                                    }
                                }
                            }
                            return false;
                        });
                        // Needs at least three vertices: the first and last by position along the
                        // drag stay, and the rest move evenly onto the straight line between them.
                        // Example: four vertices with ends 900 apart put the middle two at 300 and
                        // 600.
                        if (es.Count > 2)
                        {
                            e.ContentChange(0);
                            es.Sort((a, b) => a.Item2.CompareTo(b.Item2));
                            Pointf spt = es[0].Item1.Point;
                            Pointf ept = es[es.Count - 1].Item1.Point;
                            v = ept - spt;
                            n = v.Normal();
                            len = n * v / (es.Count - 1);
                            for (int i = 1; i < es.Count - 1; i++)
                            {
                                spt += n * len;
                                // Sets Point directly, unlike SetV, which moves vertices through
                                // Shape.MovePillarVert.
                                es[i].Item1.Point = spt;
                            }
                        }
                        e.Draw();
                    }
                }
                else
                {
                    break;
                }
            }
        }
        #endregion 四边增加

        #region 函数 复盒 柱
        /// <summary>
        /// Collects every JaiXian boundary of the shape's lines once, at construction; boundaries
        /// changed later are not seen by that instance.
        /// </summary>
        private class SideJig5 : DrawJig
        {
            public List<BOUN> Lines;

            public SideJig5(Shape shape)
            {
                Lines = new List<BOUN>();
                for (int i = 0; i < shape.LineCount; i++)
                {
                    if (shape.Lines[i].mData != null)
                    {
                        if (shape.Lines[i].mData.JaiXian != null)
                        {
                            Lines.AddRange(shape.Lines[i].mData.JaiXian);
                        }
                    }
                }
            }

            /// <summary>
            /// Draws a short horizontal cursor mark, then small lime dots where GetPoints would
            /// place vertices.
            /// </summary>
            public override void WorldDraw(Pointf pt, Monitor g)
            {
                g.SetColor(Color.White);
                g.DrawPolyline(new VertexF[]
                {
                    new VertexF(new Pointf(pt.X - 10, pt.Y), 1),
                    new VertexF(new Pointf(pt.X + 10, pt.Y), 1)
                }, 1, true);

                BOUN bou = null;
                Pointf[] pss = GetPoints(pt, ref bou);
                if (pss == null)
                {
                    return;
                }
                g.SetColor(Color.Lime);
                for (int i = 0; i < pss.Length; i++)
                {
                    g.FillCircle(pss[i], 5);
                }
            }

            /// <summary>
            /// Finds the first straight or arc boundary near pt and returns SL points spaced evenly
            /// along it, ends excluded; boun receives that boundary. Returns null when SL is 0 or
            /// no boundary fits.
            /// </summary>
            internal Pointf[] GetPoints(Pointf pt, ref BOUN boun)
            {
                if (PillarVert.IN_SLJBZJ.SL == 0)
                {
                    return null;
                }
                for (int i = 0; i < Lines.Count; i++)
                {
                    if (Lines[i] is BOUN_L)
                    {
                        BOUN_L l = Lines[i] as BOUN_L;
                        Boundf bf = new Boundf(l.Start, l.End);
                        // Cheap bounding-box test first, widened by 10 units.
                        if (pt.X > bf.X1 - 10 && pt.X < bf.X2 + 10
                            && pt.Y > bf.Y1 - 10 && pt.Y < bf.Y2 + 10)
                        {
                            Vectorf b = l.End - l.Start;
                            Vectorf v = b.Normal();
                            float len = v * (l.End - l.Start);
                            float z = System.Math.Abs(v.R90 * (pt - l.Start));
                            // Near enough means within 11 units sideways and from 10 before the
                            // start to 10 before the end along the segment.
                            if (z < 11)
                            {
                                z = v * (pt - l.Start);
                                if (z >= -10 && z <= len - 10)
                                {
                                    // Spacing for SL points between the ends; 30 or less returns
                                    // null and ends the search at this segment. Example: length
                                    // 1200 and SL 3 give spacing 300 and points at 300, 600 and
                                    // 900.
                                    float xxx = len / (PillarVert.IN_SLJBZJ.SL + 1);
                                    if (xxx > 30)
                                    {
                                        Pointf[] pfs = new Pointf[PillarVert.IN_SLJBZJ.SL];
                                        Pointf ppt = l.Start;
                                        for (int j = 0; j < PillarVert.IN_SLJBZJ.SL; j++)
                                        {
                                            ppt += v * xxx;
                                            pfs[j] = ppt;
                                        }
                                        boun = l;
                                        return pfs;
                                    }
                                    else
                                    {
                                        return null;
                                    }
                                }
                            }
                        }
                    }
                    else if (Lines[i] is BOUN_A)
                    {
                        Arcf arc = (Lines[i] as BOUN_A).Arc;
                        Vectorf v = arc.Center - pt;
                        float len = v.Length();
                        // Within 20 units of the radius and inside the arc's angle range.
                        if (arc.Radius - 20 < len && len < arc.Radius + 20)
                        {
                            if (arc.ContainsAngle((pt - arc.Center).Angle()))
                            {
                                Arc2d a = new Arc2d(new Point2d(arc.Center.X, arc.Center.Y), arc.SAngle, arc.EAngle, arc.Radius);
                                // The arc length must allow at least 50 units per gap; points go
                                // at equal angle steps from the start angle, with the ends
                                // excluded.
                                if (a.Length() >= (PillarVert.IN_SLJBZJ.SL + 1) * 50)
                                {
                                    Pointf[] pfs = new Pointf[PillarVert.IN_SLJBZJ.SL];
                                    double sa = a.StartAngle;
                                    double angl = a.TotalAngle / (PillarVert.IN_SLJBZJ.SL + 1);
                                    for (int j = 0; j < PillarVert.IN_SLJBZJ.SL; j++)
                                    {
                                        sa += angl;
                                        pfs[j] = new Pointf(a.Circle.X + Math.Cos(sa) * a.Radius,
                                            a.Circle.Y + Math.Sin(sa) * a.Radius);
                                    }
                                    boun = Lines[i];
                                    return pfs;
                                }
                            }
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Toggles IsGao on each selected vertex, repeating until the selection is not OK.
        /// </summary>
        internal static void __Place_PillarVert5(Editor e)
        {
            if (!(e.Entitys is Shape))
            {
                return;
            }
            while (true)
            {
                EntitysResult es;
                es = e.SelectEntitys("选柱  改变颜色", f =>
                {
                    return f is PillarVert;
                }, null);
                if (es.Status != ResultStatus.OK)
                {
                    break;
                }
                else
                {
                    e.ContentChange(0);
                    foreach (Figure f in es.Value)
                    {
                        PillarVert p = f as PillarVert;
                        p.IsGao = (!p.IsGao);
                    }
                    e.Draw();
                }
            }
        }

        /// <summary>
        /// Boundary placement: a click near a JaiXian boundary replaces the vertices on it with SL
        /// evenly spaced new ones.
        /// </summary>
        internal static void __Place_PillarVert6(Editor e)
        {
            if (!(e.Entitys is Shape))
            {
                return;
            }
            // One jig for the whole command, so the boundaries are those present when the command
            // started.
            SideJig5 jig = new SideJig5(e.Entitys as Shape);
            while (true)
            {
                PointResult sp;
                sp = e.GetPoint("增加节柱  " + IN_SLJBZJ, jig, null);
                while (sp.Status == ResultStatus.Keyword)
                {
                    Set_IN_SLJBZJ(sp.InPutText, true);
                    sp = e.GetPoint("增加节柱  " + IN_SLJBZJ, jig, null);
                }
                if (sp.Status != ResultStatus.OK)
                {
                    break;
                }
                else
                {
                    BOUN b = null;
                    // b receives the boundary that produced ps, and the filter below reads it.
                    Pointf[] ps = jig.GetPoints(sp.Value, ref b);
                    if (ps != null)
                    {
                        List<Figure> fss = new List<Figure>();
                        Func<Figure, bool> w = f =>
                        {
                            if (f is PillarVert)
                            {
                                PillarVert p = (PillarVert)f;
                                // Straight boundary: a vertex goes when its projection is within
                                // [20, length-20] from the start and it lies under 30 units
                                // sideways.
                                if (b is BOUN_L)
                                {
                                    BOUN_L b1 = (BOUN_L)b;
                                    Vectorf n = b1.End - b1.Start;
                                    Vectorf v = n.Normal();
                                    float z = v * (p.Point - b1.Start);
                                    float len = v * (b1.End - b1.Start);
                                    if (z >= 20 && z <= len - 20)
                                    {
                                        z = Math.Abs(v.R90 * (p.Point - b1.Start));
                                        if (z < 30)
                                        {
                                            fss.Add(f);
                                        }
                                    }
                                }
                                else
                                {
                                    // Arc boundary: a vertex goes when it is over 20 units from
                                    // both arc ends, within 20 of the radius and inside the arc's
                                    // angles.
                                    Arcf a = (b as BOUN_A).Arc;
                                    Vectorf n = a.Center - p.Point;
                                    float len = n.Length();
                                    Vectorf v = p.Point - a.StartPoint;
                                    if (v.Length() > 20)
                                    {
                                        Vectorf t = p.Point - a.EndPoint;
                                        if (t.Length() > 20)
                                        {
                                            if (a.Radius - 20 < len && len < a.Radius + 20)
                                            {
                                                if (a.ContainsAngle((p.Point - a.Center).Angle()))
                                                {
                                                    fss.Add(f);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            return false;
                        };
                        e.ContentChange(1);
                        e.ForEach(w);
                        e.Remove(fss);
                        PillarVert[] pvs = new PillarVert[ps.Length];
                        for (int i = 0; i < ps.Length; i++)
                        {
                            pvs[i] = new PillarVert(ps[i], (JB_ZJ)IN_SLJBZJ);
                        }
                        e.AddRange(pvs);
                        e.ContentChange(-1);
                        e.Draw();
                    }
                }
            }
        }
        #endregion 函数 复盒 柱

        #region 左右拖拉标志
        /// <summary>
        /// Drag handler for a Forming: draws the drag band, and when the drag ends aligns vertices
        /// or relabels them.
        /// </summary>
        internal class MouseDownSideJig : DrawJig
        {
            private Forming.Forming forming;

            private Pointf Point;

            public MouseDownSideJig(Forming.Forming fm, Pointf pt)
            {
                this.forming = fm;
                this.Point = pt;
            }

            /// <summary>
            /// A null Monitor marks the end of the drag, and the drag is then applied instead of
            /// drawn.
            /// </summary>
            public override void WorldDraw(Pointf pt, Monitor g)
            {
                if (g == null)
                {
                    // SetV returns 1 when something moved, and Revoke follows; on 0 the drag is
                    // tried as a label selection through DeleGangLable; on -1 nothing more
                    // happens.
                    int n = SetV(pt);
                    if (n == 1)
                    {
                        forming.Revoke();
                    }
                    else if (n == 0)
                    {
                        Shape s = forming.Entitys as Shape;
                        if (DeleGangLable(s, pt))
                        {
                            forming.Revoke();
                        }
                    }
                    return;
                }
                g.SetColor(Color.White);
                g.FillCircle(this.Point, 15);
                g.FillCircle(pt, 15);
                g.DrawPolyline(new Pointf[] { this.Point, pt }, 30, false);
            }

            /// <summary>
            /// Aligns the vertices lying along the drag; returns 0 when there is no Shape, no drag
            /// or no vertex, -1 when nothing needs moving, and 1 after a move.
            /// </summary>
            private int SetV(Pointf pt)
            {
                if (!(forming.Entitys is Shape) || pt == this.Point)
                {
                    return 0;
                }
                int c = 0;
                bool isChange = false;
                Shape s = forming.Entitys as Shape;
                List<Tuple<PillarVert, float>> pvs = new List<Tuple<PillarVert, float>>();
                Vectorf n = pt - this.Point;
                Vectorf v = n.Normal();
                // The corridor reaches 30 units to each side, from 30 before the start to 30 past
                // the end.
                float len = v * n + 30;
                Vectorf r90 = v.R90;
                for (int i = 0; i < s.VertCount; i++)
                {
                    float zz = r90 * (s.Verts[i].Point - Point);
                    if (Math.Abs(zz) < 30)
                    {
                        zz = v * (s.Verts[i].Point - Point);
                        if (-30 < zz && zz < len)
                        {
                            pvs.Add(new Tuple<PillarVert, float>(s.Verts[i], zz));
                        }
                    }
                }
                if (pvs.Count == 0)
                {
                    return 0;
                }
                // A single vertex in the corridor gives -1, as there is nothing to align it with.
                if (pvs.Count < 2)
                {
                    return -1;
                }
                pvs.Sort((a, b) => a.Item2.CompareTo(b.Item2));
                // Two vertices: TwoAlignment moves the farther one into line with the nearer.
                if (pvs.Count == 2)
                {
                    c = TwoAlignment(s, Point, v, pvs[0].Item1, pvs[1].Item1, ref isChange);
                }
                else
                {
                    // Three or more: as in __Place_PillarVert4, the end ones stay and the inner
                    // ones are spaced evenly, but only when at least one inner vertex is off its
                    // target.
                    Pointf spt = pvs[0].Item1.Point;
                    Pointf ept = pvs[pvs.Count - 1].Item1.Point;
                    v = (ept - spt).Normal();
                    len = v * (ept - spt);
                    float t = len / (pvs.Count - 1);
                    bool iswt = false;
                    Pointf[] pfs = new Pointf[pvs.Count];
                    ept = spt;
                    for (int i = 1; i < pvs.Count - 1; i++)
                    {
                        ept += v * t;
                        pfs[i] = ept;
                        iswt |= (pvs[i].Item1.Point != ept);
                    }
                    if (iswt)
                    {
                        forming.Editor.ContentChange(0);
                        c = 1;
                        for (int i = 1; i < pvs.Count - 1; i++)
                        {
                            isChange = s.MovePillarVert(pvs[i].Item1, pfs[i]);
                        }
                    }
                }
                // Rebuild the shape's view after MovePillarVert reported a change.
                if (isChange)
                {
                    s.CreatorView();
                }
                return c;
            }

            /// <summary>
            /// Moves ep into line with sp, along the normal of the nearest wall the drag crosses,
            /// or on the nearer axis when no wall is found.
            /// </summary>
            private int TwoAlignment(Shape shape, Pointf spt, Vectorf fn, PillarVert sp, PillarVert ep, ref bool flag)
            {
                float len = fn * (sp.Point - spt);
                // Only when the first vertex lies ahead of the drag start: look for the nearest
                // straight edge of any side line that the drag line crosses between the start and
                // that vertex.
                if (len > 0 && shape.LineCount > 0)
                {
                    Vectorf jjj = Vectorf.Zero;
                    Pointf po = new Pointf();
                    Vectorf v = fn.R90;
                    float lex = float.MaxValue;
                    foreach (SideLines l in shape.Lines)
                    {
                        for (int i = 0, j = l.Count - 1; i < l.Count; j = i++)
                        {
                            // Segments that start at a point with nonzero Bulge are skipped.
                            if (l[j].Bulge == 0)
                            {
                                float a = v * (l[j].Point - spt);
                                float b = v * (l[i].Point - spt);
                                // The perpendicular offsets change sign, so the segment crosses
                                // the drag line; c = a/(a-b) locates the crossing, e.g. a=3 and
                                // b=-1 give 0.75 of the way from l[j] to l[i].
                                if (a > 0 && b < 0 || a < 0 && b > 0)
                                {
                                    float c = a / (a - b);
                                    Pointf po1 = l[j].Point + (l[i].Point - l[j].Point) * c;
                                    c = fn * (po1 - spt);
                                    // Keep the crossing nearest the drag start within [0, len].
                                    if (c >= 0 && c <= len && c < lex)
                                    {
                                        po = l[j].Point;
                                        jjj = l[i].Point - l[j].Point;
                                        lex = c;
                                    }
                                }
                            }
                        }
                    }
                    // Move ep onto the line through sp along the crossed edge's normal: po = sp +
                    // v(v·(ep-sp)); v is negated when jjj % (ep.Point - po) is negative.
                    if (lex != float.MaxValue)
                    {
                        jjj = jjj.Normal();
                        v = jjj.R90;
                        if (jjj % (ep.Point - po) < 0)
                        {
                            v = -v;
                        }
                        lex = v * (ep.Point - sp.Point);
                        po = sp.Point + v * lex;
                        if (po != ep.Point)
                        {
                            forming.Editor.ContentChange(0);
                            flag = shape.MovePillarVert(ep, po);
                            return 1;
                        }
                        // -1 means ep was already aligned.
                        return -1;
                    }
                }
                // Without a usable edge, align on the axis with the larger gap. Example: sp (0,0)
                // and ep (5,200) have the larger gap vertically, so ep moves to (0,200).
                if (Math.Abs(sp.Point.Y - ep.Point.Y) > Math.Abs(sp.Point.X - ep.Point.X))
                {
                    spt = new Pointf(sp.Point.X, ep.Point.Y);
                }
                else
                {
                    spt = new Pointf(ep.Point.X, sp.Point.Y);
                }
                if (ep.Point != spt)
                {
                    forming.Editor.ContentChange(0);
                    flag = shape.MovePillarVert(ep, spt);
                    return 1;
                }
                return -1;
            }

            /// <summary>
            /// Treats the drag as a selection over the row of label positions computed from
            /// GangJinTexts; all vertices with a selected label get a neighbouring label. Needs at
            /// least two labels.
            /// </summary>
            private bool DeleGangLable(Shape shape, Pointf pf)
            {
                if (shape == null)
                {
                    return false;
                }
                List<SL_JB_ZJ> L = shape.GangJinTexts();
                if (L == null || L.Count < 2)
                {
                    return false;
                }
                string co = shape.GangJinText();
                Boundf bf = shape.LinesBound();
                // Label row layout: centred over the line bounds at Y1 - 350, then shifted left by
                // half the text width at xx units per character.
                Pointf po = new Pointf(bf.X1 + (bf.X2 - bf.X1) * 0.5f, bf.Y1 - 350);
                float xx = 59.23077f;
                po.X -= (xx * co.Length / 2);
                float Y1 = Point.Y;
                float Y2 = pf.Y;
                float X1 = Point.X;
                float X2 = pf.X;
                if (Y1 > Y2)
                {
                    Overt.Swap(ref Y1, ref Y2);
                }
                if (X1 > X2)
                {
                    Overt.Swap(ref X1, ref X2);
                }
                // The drag must lie entirely between po.Y and po.Y + 100.
                if (Y1 > po.Y && Y2 < po.Y + 100)
                {
                    List<JB_ZJ> jws = new List<JB_ZJ>();

                    int p1 = int.MaxValue;
                    int p2 = int.MinValue;
                    for (int i = 0; i < L.Count; i++)
                    {
                        float num = xx * L[i].RepString.Length;
                        if (X2 > po.X && X1 < po.X + num)
                        {
                            float x1 = X1 > po.X ? X1 : po.X;
                            float x2 = X2 < po.X + num ? X2 : po.X + num;
                            // A label counts when the drag covers more than half of its width.
                            if (x2 - x1 > num / 2)
                            {
                                jws.Add((JB_ZJ)L[i]);
                                p1 = (i < p1 ? i : p1);
                                p2 = (i > p2 ? i : p2);
                            }
                        }
                        // Advance past this label plus a gap one character wide.
                        po.X += (num + xx);
                    }
                    // Some but not all labels chosen: the replacement is the label just before the
                    // first chosen one, or just after the last one when the first label is chosen.
                    // Example: with labels A, B, C, covering B gives A and covering A gives B.
                    if (jws.Count > 0 && jws.Count < L.Count && p1 <= p2)
                    {
                        JB_ZJ jk = (JB_ZJ)(p1 > 0 ? L[p1 - 1] : L[p2 + 1]);
                        forming.Editor.ContentChange(0);
                        for (int i = 0; i < shape.VertCount; i++)
                        {
                            if (jws.Contains(shape.Verts[i].JB))
                            {
                                shape.Verts[i].JB = jk;
                            }
                        }
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion 左右拖拉标志
    }
}
