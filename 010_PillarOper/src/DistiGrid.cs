/*
 * Builds Shape objects from rows of drawing text annotations. GetShapes sorts the texts into rows,
 * groups each row and builds a DistiGrid per group. The constructor joins the group's texts left
 * to right, and ZDATA removes the name, the two bracketed number pairs, the BZ/HZ counts and the
 * GJ value, leaving the rest in Text. GetShape reads up to three entry lists from that remainder
 * and places PillarVert points on a circle (YuanZhu) when HL is 0, otherwise on a rectangle
 * (SetJing). SetJing must run before SetGuJing, because it sets VB and VH and clamps BZ and HZ,
 * which SetGuJing reads and then decrements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bound2 = Grand.Bound2d;
using Point2 = Grand.Point2d;
using Forming;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Grand;
using Grand.CAD;

namespace PillarOper {
    /// <summary>
    /// One instance per text group: the constructor parses the text, then a single GetShape call
    /// fills Verts and Aros and mutates BZ and HZ, so instances are not reused.
    /// </summary>
    class DistiGrid {
        internal string Name;
        /// <summary>
        /// SBG and EBG come from the first &lt;a_b&gt; token, multiplied by 1000 and rounded.
        /// </summary>
        internal int SBG;
        internal int EBG;
        /// <summary>
        /// BL and HL come from the second &lt;a_b&gt; token, or BL alone from an L token. BZ and HZ
        /// come from a BZn_HZm token.
        /// </summary>
        internal int BL, HL, BZ, HZ;
        internal JB_2ZJ_2JJ GJ;
        /// <summary>
        /// VB and VH are the spacing of the side points along BL and HL. SetJing sets them, and
        /// SetGuJing snaps its lines to multiples of them.
        /// </summary>
        internal string Text;internal double VB, VH;

        internal List<PillarVert> Verts;
        internal List<Arounds> Aros;
        internal DistiGrid(List<CTEXT> txts) {
            Verts = new List<PillarVert>();
            Aros = new List<Arounds>();
            // With no texts every number stays 0, so GetShape later returns null.
            if(txts.Count == 0) return;
            // Sorting by X makes the joined string read left to right, with "｜" between texts.
            txts.Sort((a, b) => a.Point.X.CompareTo(b.Point.X));
            string v = "";
            for(int i = 0; i < txts.Count; i++)
                v += txts[i].Text + "｜";
            ZDATA(v);
        }
        /// <summary>
        /// Replaces only the first match with "／", so the next call on the same string finds the
        /// next match. Returns "" when nothing matches.
        /// </summary>
        static string GetGJ(ref string v) {
            string pm = @"(?:-)?(?:(?:GJ)(?:_)(?:HRB400|HPB300|2[025]C[1-9])(?:_|\S)(?:2JJ_19_25|25_32)(?:_|[1-5])(?:\d+)(?:\)?))";
            if(Regex.IsMatch(v,pm)) {
                var m = Regex.Match(v,pm);
                v = new Regex(pm).Replace(v,"／",1);
                return m.Value;
            }
            return "";
        }
        /// <summary>
        /// Pulls entries until Extract returns null. It returns null rather than an empty list when
        /// none are found, and GetShape treats that as no shape.
        /// </summary>
        static List<SL_JB_ZJ> GetGJ(string v) {
            List<SL_JB_ZJ> J = new List<SL_JB_ZJ>();
            SL_JB_ZJ j;
            for(var seo = SL_JB_ZJ.Extract(ref v,true);seo != null;seo = SL_JB_ZJ.Extract(ref v,true)) {
                j = seo.Value;
                J.Add(j);
            }
            if(J.Count > 0) return J;
            return null;
        }
        internal void ZDATA(string v) {
            Name = Grand.Text.ExtractName(ref v,"泵站底板_多边形立柱约束|泵站顶板_多边形立柱约束",true);
            #region 长宽<20>
            // This pattern is the same as the next region's, so order matters. The first <a_b> is
            // read as SBG/EBG and removed, and the second as BL/HL. For example, "<3_5>" gives SBG
            // 3000 and EBG 5000.
            string pm = @"(?:<)(?:(?:((?:\d+))(?:\.?)(?:\d*?))(?:_)(?:((?:\d+))(?:\.?)(?:\d*?)))(?:>)";
            if(Regex.IsMatch(v,pm)) {
                var m = Regex.Match(v,pm);
                SBG = (int)Math.Round(Grand.Text.Val(m.Groups[1].Value) * 1000,0);
                EBG = (int)Math.Round(Grand.Text.Val(m.Groups[2].Value) * 1000,0);
                v = new Regex(pm).Replace(v,"",1);
            }
            #endregion
            #region 梁宽和<30_50>
            pm = @"(?:<)(?:(?:((?:\d+))(?:\.?)(?:\d*?))(?:_)(?:((?:\d+))(?:\.?)(?:\d*?)))(?:>)";
            if(Regex.IsMatch(v,pm)) {
                var m = Regex.Match(v,pm);
                // No scaling here: "<400_600>" gives BL 400 and HL 600.
                BL = (int)Grand.Text.Val(m.Groups[1].Value);
                HL = (int)Grand.Text.Val(m.Groups[2].Value);
                v = new Regex(pm).Replace(v,"",1);
            }
            #endregion
            #region 柱宽竖柱_孔数
            pm = @"(?:BZ)(?:((?:\d+))(?:\.?)(?:\d*?))(?:_)(?:HZ)(?:((?:\d+))(?:\.?)(?:\d*?))";
            if(Regex.IsMatch(v,pm)) {
                var m = Regex.Match(v,pm);
                BZ = (int)Grand.Text.Val(m.Groups[1].Value);
                HZ = (int)Grand.Text.Val(m.Groups[2].Value);
                v = new Regex(pm).Replace(v,"",1);
                // The floor of 2 counts the two corner lines, so BZ1 becomes 2.
                if(BZ < 2) BZ = 2;
                if(HZ < 2) HZ = 2;
            }
            #endregion
            #region 纯桩JB_2ZJ_2JJ
            var se = JB_2ZJ_2JJ.Extract(ref v,true);
            if(se != null) GJ = se.Value;
            #endregion
            #region 阵列L40_5720_1730
            // Only used when no second bracket pair set BL. "L40_5720_1730" sets BL 40 and drops
            // the other two numbers, and HL stays 0, which selects the circular layout.
            if(BL == 0) {
                pm = @"L(?:((?:\d+))(?:\.?)(?:\d*?))(?:_)((?:\d+))(?:_)((?:\d+))";
                if(Regex.IsMatch(v,pm)) {
                    var m = Regex.Match(v,pm);
                    BL = (int)Grand.Text.Val(m.Groups[1].Value);
                    v = new Regex(pm).Replace(v,"",1);
                }
            }
            #endregion
            // The leftover text still holds the entry lists that GetShape reads.
            Text = v;
        }
        /// <summary>
        /// The circular outline is two vertices at ±BL/2 plus one Arounds at ±(r−40). The points
        /// sit on radius r−40 at equal angles from angle 0, with IsGao alternating from false. For
        /// example, BL 800 gives radius 360, and 8 entries are placed 45° apart.
        /// </summary>
        void YuanZhu(Shape dy, List<SL_JB_ZJ> Ja) {
            // BL is an int, so BL / 2 divides as integers before widening; an odd BL loses the
            // half.
            double rb = BL / 2;
            SideLines.VERTEX[] vs = new SideLines.VERTEX[2] { new SideLines.VERTEX(-(int)rb,0,1),new SideLines.VERTEX((int)rb,0,1) };
            SideLines yx = new SideLines(vs);
            dy.Lines = new SideLines[1] { yx };
            List<JB_ZJ> JA;
            float Dw = (float)rb - 40;
            Aros.Add(new Arounds(new Grand.VertexF[] { new VertexF(new Grand.Pointf(-Dw,0),1),new VertexF(new Grand.Pointf(Dw,0),1) }));
            #region pillars
            JA = CGJing(Ja);
            AddGJ(ref JA);
            // If JA is empty the step is infinite, but the loop body never runs.
            double fx = (2 * Math.PI) / JA.Count;
            double rx = 0;
            rb -= 40;bool isGao = false;
            double vx, vy;
            for(int i = 0; i < JA.Count; i++) {
                vx = rb * Math.Cos(rx);
                vy = rb * Math.Sin(rx);
                PillarVert vj = new PillarVert(new Pointf((float)vx,(float)vy),JA[i]);
                vj.IsGao = isGao;
                Verts.Add(vj);
                isGao = !isGao;
                rx += fx;
            }
            #endregion
        }
        /// <summary>
        /// Adds one diagonal across the inner box, then tie lines for the interior columns and
        /// rows. Each position is snapped to the side-point spacing and offset by the 40 edge.
        /// </summary>
        void SetGuJing() {
            int ed = 40;
            Aros.Add(Arounds.Diagonal(new Grand.Pointf(ed,ed),new Grand.Pointf(BL - ed,HL - ed)));
            // Rounds vx to the nearest multiple of vj, rounding halves up: xj(250,100)=300 and
            // xj(240,100)=200.
            Func<double,double,double> xj = (vx,vj) => {
                double rb = vx % vj;
                if(rb >= vj / 2) return vx + vj - rb;
                return vx - rb;
            };
            #region 竖横柱
            if(BZ > 2) {
                // Example: BL 880 and BZ 5 give rb 200 and 3 interior lines. At i=1 a diagonal
                // joins the snapped positions 200 and 400, and vb moves to 600. At i=3, which
                // equals BZ, one straight line is placed at snapped 600.
                double rb = (BL - ed * 2) / (double)(BZ - 1);
                // From here BZ holds only the interior count, so running this method a second time
                // would use the smaller value.
                BZ -= 2;
                double vb = rb;
                for(int i = 1;i <= BZ;i += 2) {
                    if(i == BZ) {
                        var vx = xj(vb,VB) + ed;
                        Aros.Add(Arounds.TwoPoint(new Pointf((float)vx,ed),new Pointf((float)vx,HL - ed)));
                    } else {
                        var vx = xj(vb,VB) + ed;var vj = xj(vb + rb,VB) + ed;
                        Aros.Add(Arounds.Diagonal(new Pointf((float)vj,HL - ed),new Pointf((float)vx,ed)));
                        vb += rb * 2;
                    }
                }
            }
            if(HZ > 2) {
                // The same scheme runs along the height, with lines spanning the full inner width.
                double rb = (HL - ed * 2) / (double)(HZ - 1);
                HZ -= 2;
                double vb = rb;
                for(int i = 1;i <= HZ;i += 2) {
                    if(i == HZ) {
                        var vx = xj(vb,VH) + ed;
                        Aros.Add(Arounds.TwoPoint(new Pointf(ed,(float)vx),new Pointf(BL - ed,(float)vx)));
                    } else {
                        var vx = xj(vb,VH) + ed;var vj = xj(vb + rb,VH) + ed;
                        Aros.Add(Arounds.Diagonal(new Pointf(BL - ed,(float)vx),new Pointf(ed,(float)vj)));
                        vb += rb * 2;
                    }
                }
            }
            #endregion
        }

        internal struct CTEXT {
            internal Bound2d Bound;
            internal Point2d Point;
            internal string Text;
            internal string Text2;
            internal CTEXT(AcadEntity e) {
                // Text is the normalized string used for parsing; Text2 keeps the raw string for
                // the label.
                Text2 = e.TextString;Text = Grand.JB.Replace(Text2,true);
                Bound = e.GetBoundingBox();
                Point = Bound.Core;
            }
            internal CTEXT(string text,Point2 pt,double width,double height) {
                Text2 = text;Text = Grand.JB.Replace(text,true);
                Point = pt;
                Bound = new Bound2d(new Point2d(pt.X - width / 2,pt.Y - height / 2),new Point2d(pt.X + width / 2,pt.Y + height / 2));
            }
            /// <summary>
            /// If t lies wholly below this box, this sorts first. If t lies wholly above, this
            /// sorts after. Vertically overlapping boxes sort by centre X, so a sort gives rows
            /// from higher Y down, left to right within a row.
            /// </summary>
            internal int CompareTo(CTEXT t) {
                if(t.Bound.Y2 <= Bound.Y1) return -1;
                if(t.Bound.Y1 >= Bound.Y2) return 1;
                return Point.X.CompareTo(t.Point.X);
            }
            /// <summary>
            /// Requires strict vertical overlap, so boxes that only touch edges are not in the same
            /// row.
            /// </summary>
            internal bool Sele(CTEXT t) {
                if(t.Bound.Y2 <= Bound.Y1) return false;
                if(t.Bound.Y1 >= Bound.Y2) return false;
                return true;
            }
        }//CTEXT
        void SetJing(List<SL_JB_ZJ> Ja,List<SL_JB_ZJ> Jb,List<SL_JB_ZJ> Jh) {
            int ed = 40; double vx;
            List<JB_ZJ> A, B, H;
            int i;
            if(Jb != null && Jh != null) {
                A = CGJing(Ja);B = CGJing(Jb);H = CGJing(Jh);
                while(A.Count < 5) A.Add(A[0]);
                // Clamps BZ and HZ so that their interior count never exceeds the available side
                // entries.
                if(B.Count < BZ - 2) BZ = B.Count + 2;
                if(H.Count < HZ - 2) HZ = H.Count + 2;
                // n side points split the inner length into n+1 gaps. For example, BL 880 with 3
                // points gives VB 200 and points at x 240, 440 and 640.
                VB = (BL - ed * 2) / (double)(B.Count + 1);
                VH = (HL - ed * 2) / (double)(H.Count + 1);
                // The corners take A[0..3] in the order bottom-left, top-left, top-right,
                // bottom-right.
                Verts.Add(new PillarVert(new Grand.Pointf(ed,ed),A[0]));
                Verts.Add(new PillarVert(new Grand.Pointf(ed,HL - ed),A[1]));
                Verts.Add(new PillarVert(new Grand.Pointf(BL - ed,HL - ed),A[2]));
                Verts.Add(new PillarVert(new Grand.Pointf(BL - ed,ed),A[3]));
                // The copies keep AddGJ's reassignment of its ref list away from B and H.
                var ib = new List<JB_ZJ>();
                var ih = new List<JB_ZJ>();
                for(i = 0;i < B.Count;i++) ib.Add(B[i]);
                for(i = 0;i < H.Count;i++) ih.Add(H[i]);
                AddGJ(ref ib);AddGJ(ref ih);
                vx = VB + ed;
                // The same ib sequence is placed along the bottom edge and again along the top
                // edge.
                for(i = 0;i < ib.Count;i++) {
                    Verts.Add(new PillarVert(new Grand.Pointf((float)vx,ed),ib[i]));
                    vx += VB;
                }
                vx = VB + ed;
                for(i = 0;i < ib.Count;i++) {
                    Verts.Add(new PillarVert(new Grand.Pointf((float)vx,HL - ed),ib[i]));
                    vx += VB;
                }
                vx = VH + ed;
                for(i = 0;i < ih.Count;i++) {
                    Verts.Add(new PillarVert(new Grand.Pointf(ed,(float)vx),ih[i]));
                    vx += VH;
                }
                vx = VH + ed;
                for(i = 0;i < ih.Count;i++) {
                    Verts.Add(new PillarVert(new Grand.Pointf(BL - ed,(float)vx),ih[i]));
                    vx += VH;
                }
            } else {
                A = CGJing(Ja);
                while(A.Count < 5) A.Add(A[0]);
                Verts.Add(new PillarVert(new Grand.Pointf(ed,ed),A[0]));
                Verts.Add(new PillarVert(new Grand.Pointf(ed,HL - ed),A[1]));
                Verts.Add(new PillarVert(new Grand.Pointf(BL - ed,HL - ed),A[2]));
                Verts.Add(new PillarVert(new Grand.Pointf(BL - ed,ed),A[3]));
                // After padding, a count under 6 means exactly 5, so only the corners are placed.
                if(A.Count < 6) {
                    BZ = 2;HZ = 2;
                    return;
                };
                var JB = new List<JB_ZJ>();var JH = new List<JB_ZJ>();
                // Trace for 10 entries: at fd 4, JB gets A[4] and JH gets A[5]. fd 8 lies within
                // the last three, so A[8] goes to JH if HZ > BZ, else to JB. With 6 entries, A[4]
                // alone goes to one side.
                for(int fd = 4;fd < A.Count;fd += 4) {
                    if(fd < A.Count - 1) {
                        if(fd >= A.Count - 3) {
                            if(HZ > BZ) JH.Add(A[fd]);
                            else JB.Add(A[fd]);
                        } else {
                            JB.Add(A[fd]);
                            JH.Add(A[fd + 1]);
                        }
                    }
                }
                if(JB.Count > 0) {
                    AddGJ(ref JB);
                    VB = (BL - ed * 2) / (double)(JB.Count + 1);
                    if(BZ - 2 > JB.Count) BZ = JB.Count + 2;
                    vx = VB + ed;
                    for(i = 0;i < JB.Count;i++) {
                        Verts.Add(new PillarVert(new Grand.Pointf((float)vx,ed),JB[i]));
                        vx += VB;
                    }
                    vx = VB + ed;
                    for(i = 0;i < JB.Count;i++) {
                        Verts.Add(new PillarVert(new Grand.Pointf((float)vx,HL - ed),JB[i]));
                        vx += VB;
                    }
                } else BZ = 2;
                if(JH.Count > 0) {
                    AddGJ(ref JH);
                    VH = (HL - ed * 2) / (double)(JH.Count + 1);
                    if(HZ - 2 > JH.Count) HZ = JH.Count + 2;
                    vx = VH + ed;
                    for(i = 0;i < JH.Count;i++) {
                        Verts.Add(new PillarVert(new Grand.Pointf(ed,(float)vx),JH[i]));
                        vx += VH;
                    }
                    vx = VH + ed;
                    for(i = 0;i < JH.Count;i++) {
                        Verts.Add(new PillarVert(new Grand.Pointf(BL - ed,(float)vx),JH[i]));
                        vx += VH;
                    }
                } else HZ = 2;
            }
        }
        struct JBZJ_P {
            public double X; public JB_ZJ J;
            public JBZJ_P(double x,SL_JB_ZJ j) {
                X = x;J = (JB_ZJ)j;
            }
        }
        /// <summary>
        /// Reorders JS in place so that different entry kinds are spread evenly. The caller's list
        /// variable is replaced, not modified.
        /// </summary>
        static void AddGJ(ref List<JB_ZJ> JS) {
            // Lists under 3 entries, or with only one distinct kind, come back unchanged.
            if(JS.Count < 3) return;
            List<SL_JB_ZJ> Js = new List<SL_JB_ZJ>();
            int i;bool b;int ix;
            for(i = 0;i < JS.Count;i++) {
                b = true;
                for(ix = 0;ix < Js.Count;ix++) {
                    if(Js[ix].JB == JS[i].JB && Js[ix].ZJ == JS[i].ZJ) {
                        // Groups entries with equal JB and ZJ, increasing that group's count
                        // rather than adding a new group.
                        Js[ix] = Js[ix] + 1;b = false;
                        break;
                    }
                }
                if(b) Js.Add(new SL_JB_ZJ(1,JS[i].JB,JS[i].ZJ));
            }
            if(Js.Count < 2) return;
            // Two kinds with two each are ordered with the larger ZJ at both ends, for example 25,
            // 20, 20, 25.
            if(Js.Count == 2 && Js[0].SL == 2 && Js[1].SL == 2) {
                if(Js[0].ZJ >= Js[1].ZJ)
                    JS = new List<JB_ZJ> { (JB_ZJ)Js[0],(JB_ZJ)Js[1],(JB_ZJ)Js[1],(JB_ZJ)Js[0] };
                else
                    JS = new List<JB_ZJ> { (JB_ZJ)Js[1],(JB_ZJ)Js[0],(JB_ZJ)Js[0],(JB_ZJ)Js[1] };
                return;
            }
            // Each kind's members are placed at rs·Jx/(SL+1) and then sorted, which interleaves
            // them. Example: 2 of a and 3 of b give Jx 600, with a at 200 and 400 and b at 150,
            // 300 and 450, so the order is b, a, b, a, b. Equal positions have no fixed order,
            // because List.Sort is not stable.
            var JZ = new List<JBZJ_P>();
            double Jx = JS.Count * 100 + 100;double sld;
            for(i = 0;i < Js.Count;i++) {
                sld = Jx / (Js[i].SL + 1);
                for(int rs = 1;rs <= Js[i].SL;rs++) {
                    JZ.Add(new JBZJ_P(rs * sld,Js[i]));
                }
            }
            JZ.Sort((u,v) => u.X.CompareTo(v.X));
            JS = (from u in JZ select u.J).ToList();
        }
        internal static List<Grand.JB_ZJ> CGJing(string v) {
            List<SL_JB_ZJ> J = GetGJ(v);
            return CGJing(J);
        }
        /// <summary>
        /// Expands each counted entry into SL separate JB_ZJ items. A null list gives an empty
        /// result.
        /// </summary>
        static List<JB_ZJ> CGJing(List<SL_JB_ZJ> J) {
            List<JB_ZJ> rx = new List<JB_ZJ>();
            if(J == null) return rx;
            for(int i = 0;i < J.Count;i++) {
                for(SL_JB_ZJ j = J[i];j.SL > 0;j -= 1) {
                    rx.Add(new JB_ZJ(j.JB,j.ZJ));
                }
            }
            return rx;
        }
        internal Shape GetShape() {
            // Returns null when both sizes are under 100, so the circular case needs BL of at
            // least 100.
            if(BL < 100 && HL < 100) return null;
            Shape dy = new Shape();
            dy.mName = Name;dy.mStart = SBG;dy.mEnd = EBG;
            dy.mJB = (JB_2ZJ_2JJ_BTE)GJ;
            string Keq = Text;
            // Three successive matches give A, B and H in text order. A missing B or H sends
            // SetJing to its A-only branch, and a missing A means no shape.
            var A = GetGJ(GetGJ(ref Keq));
            var B = GetGJ(GetGJ(ref Keq));
            var H = GetGJ(GetGJ(ref Keq));
            if(A == null) return null;
            if(HL == 0) YuanZhu(dy,A);
            else {
                SideLines ys = new SideLines(new SideLines.VERTEX[] { new SideLines.VERTEX(0d,0d),new SideLines.VERTEX(0d,(double)HL),new SideLines.VERTEX((double)BL,(double)HL),new SideLines.VERTEX((double)BL,0d) });
                dy.Lines = new SideLines[1] { ys };
                SetJing(A,B,H);
                SetGuJing();
            }
            if(Verts.Count > 0) dy.Verts = Verts.ToArray();
            if(Aros.Count > 0) dy.Aros = Aros.ToArray();
            return dy;
        }
        internal static List<Shape> GetShapes(List<CTEXT> txts) {
            var rx = new List<Shape>();
            Shape item = null; DistiGrid ay;
            List<DistiGrid.CTEXT> tt;
            Shape dy;
            Grand.Boundf bx;
            System.Text.StringBuilder sb;
            int i;
            // Sorting with CTEXT.CompareTo orders the texts into rows from the top.
            txts.Sort((a,b) => a.CompareTo(b));
            Forming.fText fb;
            for(i = 0;i < txts.Count;i++) {
                var vx = txts[i];
                tt = new List<CTEXT> { vx };
                // Collects the following texts whose vertical span overlaps the group's first
                // text, stopping at the first that does not. Advancing i keeps them from starting
                // their own group.
                for(int j = i + 1;j < txts.Count;j++) {
                    if(!txts[j].Sele(vx)) break;
                    tt.Add(txts[j]);i++;
                }
                ay = new DistiGrid(tt);
                dy = ay.GetShape();
                if(dy != null && dy.Count > 0) {
                    bx = dy.LinesBound();
                    sb = new System.Text.StringBuilder();
                    // The label joins the raw texts with "｜". Appending stops once the length
                    // reaches 100, so the last text can push it past that.
                    for(int k = 0;k < tt.Count && sb.Length < 100;k++) {
                        if(k > 0) sb.Append("｜");
                        sb.Append(tt[k].Text2);
                    }
                    // The label is placed at half the outline bound's width and 50 above its top.
                    fb = new Forming.fText(new Grand.Pointf((bx.X2 - bx.X1) / 2f,bx.Y2 + 50),Grand.Text.Paraphrase(sb.ToString()),100);
                    fb.Alignment = 1;fb.Xscale = 0.5f;
                    fb.Color = System.Drawing.Color.Yellow;
                    dy.Add(fb);
                    rx.Add(dy);
                    // An unnamed shape takes the name of the previously accepted shape, so a name
                    // carries down into the rows that follow.
                    if(dy.Name == "" && item != null) dy.Name = item.Name;
                    item = dy;
                }
            }
            return rx;
        }
    }
}
