/*
 * Draws and edits a labelled leader figure: a specification text placed at an anchor point, with
 * lines running from one or more target points to the edge of a box around that text. Draw(width,
 * dLin) works out the leader segments, and the Monitor override renders them together with the
 * text and a dot at each target. Grips move the anchor, add targets or drop them, and ReceiveInput
 * replaces the specification and passes it on to Arounds units found at the targets. WriteFile and
 * ReadFile must keep the same field order. The static commands run interactive loops on the
 * editor's Shape: DrawLeadWire places wires, and DrawSetJB assigns a specification to the units a
 * user selects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using Grand;
using Forming;

namespace PillarOper
{
    public class LeadWire : Figure
    {
        /// <summary>
        /// Anchor where the text is drawn; it is also the left edge and the vertical centre of the
        /// box that leaders stop at.
        /// </summary>
        Pointf mPoint;
        /// <summary>
        /// Target points; null when there are none, which Count reports as zero.
        /// </summary>
        Pointf[] mPoints;
        JB_2ZJ_2JJ mJb;

        public LeadWire()
        {

        }
        /// <summary>
        /// The one point is both the anchor and the first target; Jig1 then moves only the anchor,
        /// so the target stays where the unit was picked.
        /// </summary>
        public LeadWire(Pointf pt, JB_2ZJ_2JJ jb)
        {
            mPoint = pt;
            mPoints = new Pointf[] { pt };
            mJb = jb;
        }
        public LeadWire(Pointf pt, Pointf pt2, JB_2ZJ_2JJ jb)
        {
            mPoint = pt;
            mPoints = new Pointf[] { pt2 };
            mJb = jb;
        }
        public Pointf Point
        {
            get { return mPoint;}
            set { mPoint = value; }
        }
        public int Count
        {
            get { if (mPoints != null) return mPoints.Length; return 0; }
        }
        public Pointf this[int i]
        {
            get { return mPoints[i]; }
            set { mPoints[i] = value; }
        }

        public string TextRep
        {
            get { return mJb.RepString; }
        }

        /// <summary>
        /// Reports each leader through dLin as a pair (target, end) and draws nothing itself. The
        /// box spans width to the right of the anchor and 40 on either side of its Y, and each
        /// leader is the part of the line from the box's centre to a target that lies outside the
        /// box. Example: anchor (100,200) and width 300 give a box with x from 100 to 400, y from
        /// 160 to 240, and centre (250,200); target (50,210) lies in the band left of 100, so its
        /// line is cut at x=100, y=207.5.
        /// </summary>
        public void Draw(double width, Action<Pointf, Pointf> dLin)
        {
            float x1 = Point.X;
            float x2 = Point.X + (float)width;
            float y1 = Point.Y - 40;
            float y2 = Point.Y + 40;

            Pointf p = new Pointf(x1 + (float)width * 0.5f, Point.Y);
            Pointf? pf;
            // Clips against the left or right side when the target lies beyond it; a target
            // between x1 and x2 produces nothing here.
            Action<Segment, Pointf> ch = (s,p2) =>
                  {
                      if (p2.X < x1)
                      {
                          pf = s.IntersectsWith(new Segment(x1, y1, x1, y2));
                          if (pf != null)
                          {
                              dLin(p2, pf.Value);
                          }
                      }
                      else if (p2.X > x2)
                      {
                          pf = s.IntersectsWith(new Segment(x2, y1, x2, y2));
                          if (pf != null)
                          {
                              dLin(p2, pf.Value);
                          }
                      }
                  };
            
            for (int i = 0; i < Count; i++)
            {
                Segment s = new Segment(p, mPoints[i]);
                // A target with Y less than y1 is clipped first against the edge at y1; if its
                // line crosses that edge's line outside x1..x2, it falls back to the sides.
                if (mPoints[i].Y < y1)
                {
                    pf = s.IntersectsWith(new Segment(x1, y1, x2, y1));
                    if (pf != null)
                    {
                        dLin(mPoints[i], pf.Value);
                    }
                    else
                    {
                        ch(s, mPoints[i]);
                    }
                }
                else if (mPoints[i].Y > y2)
                {
                    pf = s.IntersectsWith(new Segment(x1, y2, x2, y2));
                    if (pf != null)
                    {
                        dLin(mPoints[i], pf.Value);
                    }
                    else
                    {
                        ch(s, mPoints[i]);
                    }
                }
                else
                {
                    // Targets in the band between y1 and y2 are clipped only against the sides, so
                    // a target inside the box gets no leader.
                    ch(s, mPoints[i]);
                }
            }
        }

        protected override void Draw(Monitor g)
        {         
            g.SetColor(Color.Wheat);
            // This edit name must match the one ReceiveInput checks.
            g.SetEdit("EditText");
            g.DrawText(mJb.RepString, Point, 80, 0, 4, 0.7f);

            // The width of the leader box is Monitor.TextWidth, read right after the text is
            // drawn.
            Draw(Monitor.TextWidth, (p1,p2)=>
            {
                g.DrawLine(p1, p2);
            });

            for (int i = 0; i < Count; i++)
            {
                g.FillCircle(mPoints[i], 6);
            }
        }
        /// <summary>
        /// Typed label text is normalised by JB.Replace, then parsed as a specification.
        /// </summary>
        protected override bool ReceiveInput(string edit, string value)
        {
            if (edit == "EditText")
            {
                string s = JB.Replace(value, true);
                var jj = JB_2ZJ_2JJ.Extract(ref s, false);
                if (jj != null && jj.Value != mJb)
                {
                    mJb = jj.Value;
                    if (Doc != null)
                    {
                        Editor e = Doc.Editor;
                        for (int i = 0; i < Count; i++)
                        {
                            // Units within a bound of 10 around each target take the new
                            // specification, so units linked to the label stay in step with it.
                            var dd = e.FindEntityAll(new Boundf(mPoints[i], 10), false, (u) => { return u is Arounds; });
                            if (dd.Count > 0)
                            {
                                foreach (var d in dd)
                                {
                                    (d as Arounds).JBZJ = mJb;
                                }
                            }
                        }
                    }
                    // Returns true only when a specification was parsed and differs from the
                    // current one; text that can't be parsed, or that is unchanged, returns false.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same size arguments as the DrawText call in Draw, so the bound matches the
        /// drawn label; MoveGrip and DrawLeadWire hit-test against it.
        /// </summary>
        Boundf TextBound()
        {
            Boundf b = Editor.Measure(mJb.RepString, 80, 4, 0.7f);
            b.X1 += Point.X;
            b.X2 += Point.X;
            b.Y1 += Point.Y;
            b.Y2 += Point.Y;
            return b;
        }
      
        public override Figure Clone()
        {
            LeadWire bw = new LeadWire();
            bw.mJb = mJb;
            bw.mPoint = mPoint;
            // An empty wire keeps mPoints null, and ToArray gives the clone its own array, so
            // moving the clone's grips does not change this wire.
            if (Count > 0)
                bw.mPoints = mPoints.ToArray();
            return bw;
        }
        public override void Transform(MatrixF m)
        {
            mPoint = m * mPoint;
            for (int i = 0; i < Count; i++)
            {
                mPoints[i] = m * mPoints[i];
            }
        }
        protected override void GetGrips(List<Grip> gs)
        {
            // The anchor grip carries -1, or -2 when there are no targets, so dragging it then
            // creates a target instead; each target grip carries its index.
            gs.Add(new Grip(Point, Count == 0 ? -2 : -1, false));
            for (int i = 0; i < Count; i++)
            {
                gs.Add(new Grip(mPoints[i], i, false));
            }
        }
        protected override void MoveGrip(Grip gp, Vectorf v)
        {
            int i = (int)gp.Data;

            // For -2 the anchor stays in place and a new target is appended at the dropped
            // position.
            if (i == -1)
                Point += v;
            else if (i == -2)
                Overt.ArrayLastAdd(ref mPoints, Point + v);
            else
            {
                Pointf o = mPoints[i] + v;
                // Dropping a target onto the label's text bound removes that target, and Count can
                // then fall to zero.
                if (TextBound().Contains(o))
                {
                    Overt.ArrayRemoveAt(ref mPoints, i);
                }
                else
                    mPoints[i] = o;
            }
        }
        public override void WriteFile(FStream f)
        {
            base.WriteFile(f);
            // A zero byte ahead of the anchor; ReadFile reads it into op and does not use it.
            f.WriteByte(0);
            f.WritePointf(mPoint);           
            // The target count is stored in a single byte.
            f.WriteByte((byte)Count);

            for (int i = 0; i < Count; i++)
            {
                f.WritePointf(mPoints[i]);
            }

            byte[] d = mJb.GetBytes();
            f.Write(d, 0, d.Length);
        }
        public override void ReadFile(FStream f)
        {
            base.ReadFile(f);
            byte op = f.ReadByte();
            mPoint = f.ReadPointf();

            int n = f.ReadByte();
            if (n == 0)
                mPoints = null;
            else
                mPoints = new Pointf[n];
            for (int i = 0; i < n; i++)
            {
                mPoints[i] = f.ReadPointf();
            }

            // The specification is read as exactly five bytes, so GetBytes in WriteFile must
            // produce five.
            byte[] b = new byte[5];
            f.Read(b, 0, 5);
            mJb = new JB_2ZJ_2JJ(b);
        }

        /// <summary>
        /// Specification that DrawSetJB applies; it stays between runs of the command and keyword
        /// input changes it.
        /// </summary>
        internal static JB_2ZJ_2JJ SETJB = "T1S";
        internal static void DrawLeadWire(Editor ed)
        {
            if (!(ed.Entitys is Shape))
                return;
            Shape sh = (Shape)ed.Entitys;
            // Default for units with no ZJ1 of their own: the shape's specification when its ZJ1
            // is set, otherwise L1S.
            JB_2ZJ_2JJ_BTE jb = sh.mJB.ZJ1.IsZero ? "L1S" : sh.mJB;

            // Runs until the selection is cancelled; any other result that isn't OK simply prompts
            // again.
            for (; ; )
            {
                var r = ed.SelectEntity("选择矩釦单元", (e) => { return e is Arounds; });
                if (r.Status == ResultStatus.Cancel)
                {
                    break;
                }
                if (r.Status == ResultStatus.OK)
                {
                    Arounds a = r.Value as Arounds;
                    JB_2ZJ_2JJ jbjj = a.JBZJ;
                    if (jbjj.ZJ1 == 0)
                    {
                        jbjj = (JB_2ZJ_2JJ)jb;
                    }

                    // Preview in which the target stays fixed at the picked point while the label
                    // follows the cursor.
                    var m = new Jig1(r.Point, jbjj);
                    var r2 = ed.GetPoint("指定轴号位置", m);
                    if (r2.Status == ResultStatus.OK)
                    {
                        for (int i = 0; i < sh.WireCount; i++)
                        {
                            // If the chosen label point falls inside the text of an existing wire
                            // with the same specification, the picked point is added to that wire
                            // as another target; clearing r2 stops a new wire from being created.
                            if (sh.Wires[i].mJb == jbjj)
                            {
                                var b = sh.Wires[i].TextBound();
                                if (b.Contains(r2.Value))
                                {
                                    //add
                                    ed.ContentChange(0);
                                    Overt.ArrayLastAdd(ref sh.Wires[i].mPoints, r.Point);
                                    r2 = null;
                                    break;
                                }
                            }
                        }
                        if (r2 != null)
                        {
                            LeadWire bw = new LeadWire(r2.Value, r.Point, jbjj);
                            ed.Add(bw);
                        }
                    }
                    ed.Draw();
                }
            }
        }
        internal static void DrawSetJB(Editor ed)
        {
            if (!(ed.Entitys is Shape))
                return;
            Shape sh = (Shape)ed.Entitys;

            for (; ; )
            {
                // Only keyword input or a confirmed selection keeps the loop going; any other
                // result ends the command.
                var r = ed.SelectEntitys("选择矩釦单元轴号比选择[" + SETJB, (e) => { return e is Arounds; });
                if (r.Status != ResultStatus.Keyword && r.Status != ResultStatus.OK)
                {
                    break;
                }
                // Keyword text is tried in turn as a full specification, as a ZJ part joined to
                // the current JJ string, as a pattern such as 2X3+4Y5 added after the JB and ZJ
                // string, and as a ZJ part with the current JB put in front. If none of these
                // parse, SETJB falls back to the shape's specification when its ZJ1 is set.
                if (r.Status == ResultStatus.Keyword)
                {
                    string s = r.InPutText;
                    var jj = JB_2ZJ_2JJ.Extract(ref s, false);
                    if (jj != null)
                    {
                        SETJB = jj.Value;
                        QuickForm.LoadB(SETJB);
                    }
                    else
                    {
                        var zj = JB_2ZJ.Extract(ref s, false);
                        if (zj != null)
                        {
                            var zjNew = zj.Value;
                            SETJB = zjNew.ToString() + SETJB.JJString();
                            QuickForm.LoadB(SETJB);
                        }
                        else
                        {
                            var xxyy = Text.GetMatch(ref s, @"(\d+)X(\d+)\+(\d+)Y(\d+)", false);
                            if (xxyy != null)
                            {
                                SETJB = (SETJB.JBZJString(true) + "给" + xxyy.Value);
                                QuickForm.LoadB(SETJB);
                            }
                            else
                            {
                                s = SETJB.JB.ToString() + s;
                                var zj2 = JB_2ZJ.Extract(ref s, false);
                                if (zj2 != null)
                                {
                                    var zjNew = zj2.Value;
                                    SETJB = zjNew.ToString() + SETJB.JJString();
                                    QuickForm.LoadB(SETJB);
                                }
                                else
                                {
                                    ZJ zjShape = sh.mJB.ZJ1;
                                    if (!zjShape.IsZero)
                                    {
                                        SETJB = ((JB_2ZJ_2JJ)sh.mJB);
                                    }
                                }
                            }
                        }
                       
                    }
                }
                if (r.Status == ResultStatus.OK)
                {
                    ed.ContentChange(0);
                    JB_2ZJ_2JJ jb=new JB_2ZJ_2JJ();
                    ZJ zj = sh.mJB.ZJ1;
                    // Units are given an empty specification, not SETJB, whenever the shape has a
                    // ZJ1 and SETJB equals the shape's own specification.
                    if (zj.IsZero || SETJB != ((JB_2ZJ_2JJ)sh.mJB))
                    {
                        jb = SETJB;
                    }
                    for (int i = 0; i < r.Value.Count; i++)
                    {
                        Arounds a = r.Value[i] as Arounds;
                        // Units holding the shape's specification are cleared first, so the check
                        // below gives them jb whenever jb is not empty.
                        if (!sh.mJB.ZJ1.IsZero)
                        {
                            if (a.mJB == (JB_2ZJ_2JJ)sh.mJB)
                                a.mJB = new JB_2ZJ_2JJ();
                        }
                        if (a.mJB != jb)
                        {
                            a.mJB = jb;
                        }
                    }
                    ed.Draw();
                    // One confirmed selection ends the command.
                    break;
                }
            }
        }

        /// <summary>
        /// Drag preview for DrawLeadWire; each frame moves the temporary wire's anchor to the
        /// cursor and redraws it.
        /// </summary>
        class Jig1 : DrawJig
        {
            public LeadWire Wire;

            public Jig1(Pointf pt, JB_2ZJ_2JJ jb)
            {
                Wire = new LeadWire(pt, jb);
            }

            public override void WorldDraw(Pointf pt, Monitor g)
            {
                Wire.Point = pt;
                Wire.Draw(g);
            }
        }
    }
}
