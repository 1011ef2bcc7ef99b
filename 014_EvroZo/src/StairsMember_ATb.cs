/*
 * Models a stair flight as a parametric drawing entity. It draws the stair section, its rebar, a
 * beam detail, dimensions and a title block, and turns the same values into rebar schedule rows.
 * Draw rebuilds the cached outline and rebar control points through UpdateStairPts whenever
 * stairPts is null. Every accepted edit in ReceiveInput clears stairPts. The numbers passed to
 * g.EditText before each dimension or label match the dataIndex cases handled in ReceiveInput.
 * WriteSheet reads the cached stairPts and control-point fields, so they must be filled before it
 * runs. Bit 0 of flag mirrors the drawing left to right.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grand;
using Snow;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Collections;

namespace EvroZo
{
    public class StairsMember_ATb : Entity
    {
        /// <summary>
        /// Origin of the stair in drawing space. Draw translates by it, and Transform changes only
        /// this, so all other geometry stays relative to it.
        /// </summary>
        Point2d insertPt;
        string memName;
        string memMark;
        int preMemCnt;
        int stairCnt;
        float stepShelfWidth;
        /// <summary>
        /// Holds one or two riser heights. Index 0 is the first (bottom) riser and Last() is every
        /// later riser, so a one-element array means all risers are equal.
        /// </summary>
        float[] steepStairHeight;
        int cover;
        int nosingDim;
        int stairHeight2;
        int nosingHeight;
        int stairHeight1;
        int hangWallBeamWidth;
        JB_ZJ_JJ longRebarTop;
        JB_ZJ_JJ stirrupTop;
        JB_ZJ yStirrupBottom;
        JB_ZJ_JJ longRebarBottom;
        /// <summary>
        /// Two-point main bar lines along the slope. The matching double[] fields are optional end
        /// hooks stored as {dirX, dirY, length}, or null when the hook is too short to add.
        /// </summary>
        Point2d[] steepStairControlPts;
        double[] steepStairCPofReb1;
        double[] steepStairCPofReb2;
        Point2d[] nosingControlPts;
        double[] nosingCPofReb1;
        double[] nosingCPofReb2;
        /// <summary>
        /// Bit flags; only bit 0 (mirror to the left) is read or set.
        /// </summary>
        int flag;
        /// <summary>
        /// Cached outline points in the order built by UpdateControlPt; null marks them stale and
        /// makes the next Draw rebuild them.
        /// </summary>
        Point2d[] stairPts;

        /// <summary>
        /// With the defaults this is 280 × 13 = 3640.
        /// </summary>
        float stairTotalWidth { get { return stepShelfWidth * stairCnt; } }
        /// <summary>
        /// First riser plus stairCnt later risers. Defaults give 235.6 + 155.6 × 13 = 2258.4; with
        /// a single height h it equals h × (stairCnt + 1).
        /// </summary>
        float stairTotalHeight { get { return steepStairHeight[0] + steepStairHeight.Last() * stairCnt; } }
        /// <summary>
        /// Derived from one tread run and one riser drop, (280, -155.6) by default. It is used as
        /// the direction along the slab slope, and distances are multiplied onto it.
        /// </summary>
        Vector2d stairNormalV { get { return new Vector2d(stepShelfWidth, -steepStairHeight.Last()).Normal(); } }

        bool flagLftStair { get { return (flag & 1) == 1; } }
        /// <summary>
        /// Clears bit 0, then ORs in the new value, leaving any other bits unchanged.
        /// </summary>
        void SetFlagLftStair(bool value) { flag = flag & ~1 | (value ? 1 : 0); }

        public StairsMember_ATb()
        {
            memName = "ATb";
            memMark = "35坡";
            preMemCnt = 1;
            stairCnt = 13;
            stepShelfWidth = 280;
            steepStairHeight = new float[] { 235.6f, 155.6f };
            cover = 20;
            nosingDim = 200;
            stairHeight2 = 500;
            stairHeight1 = 140;
            hangWallBeamWidth = 1500;
            longRebarTop = (JB_ZJ_JJ)"C12@150";
            stirrupTop = (JB_ZJ_JJ)"C12@150";
            yStirrupBottom = (JB_ZJ)"C8";
            longRebarBottom = (JB_ZJ_JJ)"C10@200";
        }

        public override void Draw(Geometry g)
        {
            // Rebuilds the cached geometry after construction, loading or any accepted edit,
            // because the code below indexes stairPts and the control-point arrays.
            if (stairPts == null) UpdateStairPts();
            g.PushMatrix();
            try
            {
                g.Translated(insertPt.To3d());

                // Scaling x by -1 and then translating by -stairTotalWidth maps each x to
                // stairTotalWidth - x, the same mapping MirrorPt applies by hand later.
                if (flagLftStair) { g.PushMatrix(); g.Scaled(-1, 1, 1); g.Translated(new Point3d(-stairTotalWidth, 0, 0)); }

                // Traces the stair profile from the bottom-right corner (W, 0) leftwards. It draws
                // one first riser and tread, then stairCnt - 1 more pairs, and a final riser that
                // ends at (0, stairTotalHeight), which is stairPts[5].
                double x = stairTotalWidth, y = 0;
                g.DrawLine(x,y,x,y+steepStairHeight[0]);
                y+=steepStairHeight[0];
                g.DrawLine(x,y,x-stepShelfWidth,y);
                x-=stepShelfWidth;
                for(int i=1;i<stairCnt;i++)
                {
                    g.DrawLine(x,y,x,y+steepStairHeight.Last());
                    y+=steepStairHeight.Last();
                    g.DrawLine(x,y,x-stepShelfWidth,y);
                    x-=stepShelfWidth;
                }
                g.DrawLine(x,y,x,y+steepStairHeight.Last());
                y+=steepStairHeight.Last();              
                // Outlines the upper landing from the top of the last riser. It runs out nosingDim
                // + 500, steps down nosingHeight, and comes back to a vertical face of depth
                // stairHeight2 at x - nosingDim.
                g.DrawLine(x,y,x-nosingDim-500,y);
                g.DrawLine(x-nosingDim-500,y-nosingHeight,x-nosingDim,y-nosingHeight);
                g.DrawLine(x-nosingDim,y-nosingHeight,x-nosingDim,y-nosingHeight-stairHeight2);
                g.DrawLine(x-nosingDim,y-nosingHeight-stairHeight2,x,y-nosingHeight-stairHeight2);
                g.DrawLine(stairPts[2].X,stairPts[2].Y,x,y-nosingHeight-stairHeight2);
                g.DrawLine(stairPts[2],stairPts[3]);
                // When the soffit line met the vertical through stairPts[4], the underside turns
                // down to that point and then runs to the corner. Otherwise it was cut at y = 0
                // and runs straight to stairPts[0].
                if (stairPts[3].X == stairPts[4].X)
                {
                    g.DrawLine(stairPts[3], stairPts[4]);
                    g.DrawLine(stairPts[4], stairPts[0]);
                }
                else
                    g.DrawLine(stairPts[3],stairPts[0]);

                Color linecolor=g.GetColor();
                g.SetColor(255,0,0);
                List<Point2d> pts = new List<Point2d>();
                // Each bar is drawn as an optional start hook point (control point plus direction
                // × length), the two control points, then an optional end hook.
                if (steepStairCPofReb1 != null) pts.Add(steepStairControlPts[0] + new Vector2d(steepStairCPofReb1[0], steepStairCPofReb1[1]) * steepStairCPofReb1[2]);
                pts.Add(steepStairControlPts[0]);pts.Add(steepStairControlPts[1]);
                if (steepStairCPofReb2 != null) pts.Add(steepStairControlPts[1] + new Vector2d(steepStairCPofReb2[0], steepStairCPofReb2[1]) * steepStairCPofReb2[2]);
                g.DrawPolyline(pts, 10, false);
                pts = new List<Point2d>();
                if (nosingCPofReb1 != null) pts.Add(nosingControlPts[0] + new Vector2d(nosingCPofReb1[0], nosingCPofReb1[1]) * nosingCPofReb1[2]);
                pts.Add(nosingControlPts[0]); pts.Add(nosingControlPts[1]);
                if (nosingCPofReb2 != null) pts.Add(nosingControlPts[1] + new Vector2d(nosingCPofReb2[0], nosingCPofReb2[1]) * nosingCPofReb2[2]);
                g.DrawPolyline(pts, 10, false);

                // Ends the mirrored transform here so that dimensions and text are drawn
                // unmirrored, with positions mirrored through MirrorPt, and text is not flipped.
                if (flagLftStair) g.PopMatrix();

                DimType dt = new DimType();
                dt.ArrowType = 1;
                dt.TextHeight = 100;
                dt.ArrowSize = 50;

                g.EditText(1);
                double angle = Math.PI * 0.5;
                // Dimensions stand 200 to the left of the landing edge; they are vertical because
                // angle is π/2.
                x = stairPts[5].X - nosingDim - 200; y = stairPts[5].Y;
                g.SetColor(linecolor);
                g.EditText(1);
                Geometry.DrawRotatedDim(g, dt, MirrorPt(x, y), MirrorPt(x, y - nosingHeight),
                    MirrorPt(x - 300, y - nosingHeight), null, angle);
                g.EditText(2);
                Geometry.DrawRotatedDim(g, dt, MirrorPt(x, y - nosingHeight), MirrorPt(x, y - nosingHeight - stairHeight2),
                    MirrorPt(x - 300, y - nosingHeight - stairHeight2), null, angle);

                x -= 200;
                String ts = steepStairHeight[0].ToString();
                // With the defaults this builds "235.6+155.6×13=2258.4". With one height h it
                // becomes "h×(stairCnt+1)=…".
                ts += steepStairHeight.Length == 1 ? "×" + (stairCnt + 1) : "+" + steepStairHeight[1] + "×" + stairCnt;
                ts += "=" + stairTotalHeight;
                g.EditText(4);
                Geometry.DrawRotatedDim(g, dt, MirrorPt(x, y), MirrorPt(x, 0),
                    MirrorPt(x - 300, 0), ts, angle);

                x = stairPts[5].X; y = 0;
                g.EditText(3);
                Geometry.DrawRotatedDim(g, dt, MirrorPt(x - nosingDim, y), MirrorPt(x, y),
                    MirrorPt(x, y - 300), null, 0);


                g.EditText(5);
                // Total run from the top riser (x = 0) to the bottom corner, labelled with the
                // defaults as "280×13=3640".
                Geometry.DrawRotatedDim(g, dt, MirrorPt(x, y), MirrorPt(stairPts[0].X, y),
                    MirrorPt(stairPts[0].X, y - 300), stepShelfWidth + "×" + stairCnt + "=" + stairTotalWidth, 0);


                Vector2d normalV = stairNormalV;
                // Steps back from the bar's second control point along the slope by 30% of the bar
                // length. From there it draws a 200 leader perpendicular to the slab and a 700
                // horizontal shelf, and places the label 20 above the shelf end.
                Point2d pt = steepStairControlPts[1] - normalV * (steepStairControlPts[1] - steepStairControlPts[0]).Length() * 0.3;
                g.DrawLine(MirrorPt(pt), MirrorPt(pt - normalV.Rotate90() * 200));
                pt -= normalV.Rotate90() * 200;
                g.DrawLine(MirrorPt(pt), MirrorPt(pt - Vector2d.XAxis * 700));
                pt -= Vector2d.XAxis * 700; pt.Y += 20;
                g.EditText(12);
                // The alignment argument swaps between 0 and 2 when mirrored so the text stays on
                // the outer end of the shelf.
                g.DrawString(longRebarTop.RepString, MirrorPt(pt).To3d(), 150, 0, 0.7, flagLftStair ? 2 : 0);

                // Second bar's leader is drawn on the opposite side of the slab, with + instead of
                // -, so the two labels do not overlap.
                pt = nosingControlPts[1] - normalV * (nosingControlPts[1] - nosingControlPts[0]).Length() * 0.3;
                g.DrawLine(MirrorPt(pt), MirrorPt(pt + normalV.Rotate90() * 200));
                pt += normalV.Rotate90() * 200;
                g.DrawLine(MirrorPt(pt), MirrorPt(pt + Vector2d.XAxis * 700));
                pt += Vector2d.XAxis * 700; pt.Y += 20;
                g.EditText(13);
                g.DrawString(stirrupTop.RepString, MirrorPt(pt).To3d(), 150, 0, 0.7, flagLftStair ? 0 : 2);




                // Places a separate detail rectangle with its left edge halfway along the run
                // (1820 with defaults) at the top level. It is hangWallBeamWidth wide and
                // stairHeight1 deep.
                x = stairPts[5].X + (stairPts[0].X - stairPts[5].X) / 2; y = stairPts[5].Y;

                double x1 = x + hangWallBeamWidth, y1 = y - stairHeight1;
                g.DrawLine(MirrorPt(x, y), MirrorPt(x1, y));
                g.DrawLine(MirrorPt(x, y1), MirrorPt(x1, y1));
                g.DrawLine(MirrorPt(x, y), MirrorPt(x, y1));
                g.DrawLine(MirrorPt(x1, y), MirrorPt(x1, y1));
                g.EditText(6);
                Geometry.DrawRotatedDim(g, dt, MirrorPt(x, y1), MirrorPt(x1, y1),
                    MirrorPt(x1, y1 - 200), null, 0);
                g.EditText(7);
                Geometry.DrawRotatedDim(g, dt, MirrorPt(x1, y), MirrorPt(x1, y1),
                    MirrorPt(x1 + 300, y1), null, angle);


                g.SetColor(255, 0, 0);
                // Red bar outline inset 20 from the rectangle, with four filled dots 40 in from
                // its corners.
                g.DrawPolyline(new Point2d[] {
                    MirrorPt(x + 20, y-20),MirrorPt(x1-20 ,y- 20),MirrorPt(x1-20, y1+20),MirrorPt(x+20, y1+20)}, 10, true);
                g.FillCircle(MirrorPt(x + 40, y - 40).To3d(), 10);
                g.FillCircle(MirrorPt(x1 - 40, y - 40).To3d(), 10);
                g.FillCircle(MirrorPt(x1 - 40, y1 + 40).To3d(), 10);
                g.FillCircle(MirrorPt(x + 40, y1 + 40).To3d(), 10);


                // Moves the bar shape drawn next above the rectangle by 150 plus its depth. It
                // draws an open U inset by cover whose legs are stairHeight1 - 2 × cover long.
                y += 150+stairHeight1;
                g.DrawPolyline(new Point2d[] { MirrorPt(x + cover, y - stairHeight1 + cover * 2), MirrorPt(x + cover, y),MirrorPt(x1-cover,y ),MirrorPt(x1-cover, y - stairHeight1 + cover * 2)}, 10, false);




                g.SetColor(linecolor);
                g.DrawLine(MirrorPt(x + 40, y1 + 40), MirrorPt(x + 40, y - 200));
                g.DrawLine(MirrorPt(x + 40, y - 200), MirrorPt(x + 40 + 210, y - 200));
                g.EditText(14);
                g.DrawString("粗网片锚筋：" + yStirrupBottom.RepString, MirrorPt(x + 150, y - 200).To3d(), 100, 0, 0.7, 1);
                g.DrawString("@300", MirrorPt(x + 150, y - 210).To3d(), 50, 0, 1, 9);
                g.DrawString("固定箍:", MirrorPt(x + cover + hangWallBeamWidth / 2, y + 20).To3d(), 150, 0, 1, 2);
                g.EditText(15);
                g.DrawString(longRebarBottom.RepString, MirrorPt(x + cover + hangWallBeamWidth / 2, y + 20).To3d(), 150, 0, 0.7, 0);



                // Title block centred under the run at y = -600, with member name, count, cover
                // and mark on a second row 150 lower.
                x = stairTotalWidth / 2; y = -600;
                g.EditText(11);
                g.DrawString(memName, new Point3d(x - 400, y, 0), 200, 0, 1, 1);
                y -= 150;
                g.DrawString("共", new Point3d(x - 1000, y, 0), 100, 0, 1, 2);
                g.EditText(8);
                g.DrawString(preMemCnt.ToString(), new Point3d(x - 1000, y, 0), 100, 0, 1, 0);
                g.DrawString("平", new Point3d(x - 500, y, 0), 100, 0, 1, 2);
                g.EditText(9);
                g.DrawString(cover.ToString(), new Point3d(x - 500, y, 0), 100, 0, 1, 0);
                g.DrawString("坡", new Point3d(x + 150, y, 0), 100, 0, 1, 2);
                g.EditText(10);
                g.DrawString(memMark, new Point3d(x + 150, y, 0), 100, 0, 1, 0);
            }
            catch { }
            g.PopMatrix();
        }

        /// <summary>
        /// Used after the mirror transform has been popped; maps x to stairTotalWidth - x only when
        /// mirrored. For example, x = 0 becomes 3640 with the defaults.
        /// </summary>
        Point2d MirrorPt(double a, double b)
        {
            if (flagLftStair) a = stairTotalWidth - a;
            return new Point2d(a, b);
        }

        Point2d MirrorPt(Point2d a)
        {
            if (flagLftStair) a.X = stairTotalWidth - a.X;
            return a;
        }

        /// <summary>
        /// Applies one edited value chosen by dataIndex, which matches the g.EditText number used
        /// in Draw. It returns false and leaves state unchanged when the text fails parsing or
        /// range checks. Every accepted value clears stairPts so the next Draw recomputes the
        /// geometry.
        /// </summary>
        public override bool ReceiveInput(string txt, object data)
        {
            if (txt.Trim() == "") return false;

            int dataIndex=(int)data;
            if (dataIndex == 4)
            {
                // Expects two numbers separated by an ASCII comma, '|' or a full-width comma. a1
                // has up to four digits, and a2 has two or three digits, at most 199.
                string re = @"\A\s*(?<a1>\b1?\d?\d?\d\b)\s*[,|，]\s*(?<a2>\b1?\d\d\b)\s*\Z";
                if (Regex.IsMatch(txt, re))  // 200，100
                {
                    var m = Regex.Match(txt, re);
                    float a1 = (float)Text.Val(m.Groups["a1"].Value);
                    float a2 = (float)Text.Val(m.Groups["a2"].Value);
                    if (a1 > 400 || a2 < 100 || a2 > 400) return false;
                    // A first value under 100 means a single uniform height: "50,150" stores
                    // {150}, while "200，150" stores {200, 150}.
                    steepStairHeight = a1 < 100 ? new float[] { a2 } : new float[] { a1, a2 };
                    stairPts = null;
                    return true;
                }

            }
            else if (dataIndex == 5)
            {
                // Parses tread width and step count. "280,13" sets a width of 280 and 13 steps;
                // widths outside 100–400 or counts outside 2–30 are rejected.
                string re = @"\A\s*(?<a1>\b1?\d?\d?\d\b)\s*[,|，]\s*(?<a2>\b[1-3]?\d\b)\s*\Z";
                if (Regex.IsMatch(txt, re))  // 200，100
                {
                    var m = Regex.Match(txt, re);
                    float a1 = (float)Text.Val(m.Groups["a1"].Value);
                    int a2 = (int)Text.Val(m.Groups["a2"].Value);
                    if (a2 < 2 || a2 > 30 || a1 < 100 || a1 > 400) return false;
                    stairCnt = a2; stepShelfWidth = a1;
                    stairPts = null;
                    return true;
                }

            }
            else if (dataIndex > 0 && dataIndex < 4)
            {
                // Negative input is taken as its absolute value. Only cases 2 and 3 enforce the 50
                // minimum, so nosingHeight may be set to 0.
                int value = (int)(Math.Abs(Text.Val(txt)));
                if (value < 50 && dataIndex > 1) return false;
                if (dataIndex == 1)
                    nosingHeight = value;
                else if (dataIndex == 2)
                    stairHeight2 = value;
                else if (dataIndex == 3)
                    nosingDim = value;

                stairPts = null; return true;
            }
            else if (dataIndex == 6)
            {
                int value = (int)(Math.Abs(Text.Val(txt)));
                if (value < 500) return false;
                hangWallBeamWidth = value;
                stairPts = null; return true;
            }
            else if (dataIndex == 7)
            {
                int value = (int)(Math.Abs(Text.Val(txt)));
                // Depth must leave 50 beyond two covers: at least 90 with the default cover of 20.
                if(value < cover*2+50) return false;
                stairHeight1 = value;
                stairPts = null; return true;
            }
            else if (dataIndex == 8)
            {
                int value = (int)(Math.Abs(Text.Val(txt)));
                if (value < 1) return false;
                preMemCnt = value;
                stairPts = null; return true;
            }
            else if (dataIndex == 9)
            {
                int value = (int)(Math.Abs(Text.Val(txt)));
                if (value < 10 || value > 30) return false;
                cover = value;
                stairPts = null; return true;
            }
            else if (dataIndex == 10)
            {
                // The mark must evaluate to a positive value. It is stored as trimmed text and
                // evaluated again with each bar value in Update_Control_JB_ZJ_JJ.
                int value = (int)Exp.Eval(txt, false, "坡",10);
                if(value<=0) return false;
                memMark = txt.Trim();
                stairPts = null; return true;
            }
            else if (dataIndex == 11)
            {
                if (String.IsNullOrWhiteSpace(txt)) return false;
                memName = txt.Trim();
                stairPts = null; return true;
            }
            else if (dataIndex == 12 || dataIndex ==13)
            {
                // Text is normalised through Grand.JB.Replace before extraction; a null result
                // from Extract rejects the input.
                txt= Grand.JB.Replace(txt, true);
                JB_ZJ_JJ? r = JB_ZJ_JJ.Extract(ref txt, false);
                if (!r.HasValue) return false;
                if (dataIndex == 12)
                    longRebarTop = r.Value;
                else
                    stirrupTop = r.Value;
                stairPts = null; return true;
            }
            else if (dataIndex == 14)
            {
                txt = Grand.JB.Replace(txt, true);
                JB_ZJ? r = JB_ZJ.Extract(ref txt, false);
                if (!r.HasValue) return false;
                yStirrupBottom = r.Value;
                stairPts = null; return true;
            }
            else if (dataIndex == 15)
            {
                txt = Grand.JB.Replace(txt, true);
                JB_ZJ_JJ? r = JB_ZJ_JJ.Extract(ref txt, false);
                if (!r.HasValue) return false;
                longRebarBottom = r.Value;
                stairPts = null; return true;
            }


            return false;
        }

        public override void GetGripPoints(List<Grip> grips)
        {
            // Places a single checkbox grip, tagged with data 1, below the title block; its
            // checked state shows the mirror flag.
            CheckBoxGrip cg = new CheckBoxGrip(new Point2d(insertPt.X + stairTotalWidth / 2 - 500, insertPt.Y - 900), "左", 100, flagLftStair, 1, false);
            grips.Add(cg);
        }

        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            if (g is CheckBoxGrip)
            {
                CheckBoxGrip cg = g as CheckBoxGrip;
                // Only toggles the flag. stairPts is left alone because mirroring is applied at
                // draw time, not stored in the geometry.
                if ((int)cg.Data == 1)
                    SetFlagLftStair(cg.Checked);
            }
        }

        /// <summary>
        /// Order matters: the rebar control points are derived from the stairPts built just before.
        /// Nosing bars use stirrupTop.ZJ and steep bars use longRebarTop.ZJ for the Exp.Eval
        /// lengths.
        /// </summary>
        void UpdateStairPts()
        {
            UpdateControlPt();
            Update_Control_JB_ZJ_JJ(out nosingControlPts, out nosingCPofReb1, out nosingCPofReb2,
                out steepStairControlPts, out steepStairCPofReb1, out steepStairCPofReb2, stirrupTop.ZJ, longRebarTop.ZJ);
        }

        /// <summary>
        /// Builds stairPts as [0] bottom-right corner (W, 0), [1] (0, H - last riser), [2] soffit
        /// start below [1], [3] soffit end, [4] (W - stepShelfWidth, 0) and [5] top (0, H).
        /// </summary>
        void UpdateControlPt()
        {
            Vector2d v = stairNormalV, h = v.Rotate90();
            Point2d pt1 = new Point2d(stairTotalWidth, 0), pt2 = new Point2d(0, stairTotalHeight - steepStairHeight.Last()),
               pt3 = new Point2d(0, stairTotalHeight);
            // Dividing by h·YAxis turns the slab thickness stairHeight1, measured perpendicular to
            // the slope, into the vertical drop used for pt4.
            double a = stairHeight1 / (h * Vector2d.YAxis);
            Point2d pt4 = new Point2d(pt2.X, pt2.Y - a), pt5 = new Point2d(pt1.X - stepShelfWidth, pt1.Y);
            // The soffit runs along the slope from pt4 and ends on the vertical through pt5. If
            // that point is below y = 0, it ends on the base line y = 0 instead.
            Point2d pt = new Line2d(pt4, v).IntersectPoint(new Line2d(pt5, Vector2d.YAxis));
            if (pt.Y < 0) pt = new Line2d(pt4, v).IntersectPoint(new Line2d(pt1, Vector2d.XAxis));
            stairPts=new Point2d[]{pt1, pt2, pt4, pt, pt5, pt3};
        }

        /// <summary>
        /// The first three outputs (p2, h1, h2) are the nosing bar and its hooks; the last three
        /// (p1, g1, g2) are the steep bar and its hooks. Each bar is a line parallel to the slab
        /// offset by cover along h. The first block works from the soffit start stairPts[2], and
        /// the second from stairPts[1] on the opposite side.
        /// </summary>
        void Update_Control_JB_ZJ_JJ(out Point2d[] p2, out double[] h1, out double[] h2,
            out Point2d[] p1, out double[] g1, out double[] g2, float nosingX, float steepX)
        {
            g1 = null; g2 = null; h1 = null; h2 = null;
            Vector2d normalV = stairNormalV;
            Vector2d h = normalV.Rotate90();
            //计算左侧踏步板直长筋控制点
            Point2d pt = new Line2d(stairPts[2] + h*cover, normalV).IntersectPoint(new Line2d(stairPts[2], Vector2d.YAxis));
            // The lower end is where the bar meets the line cover above the base. If that falls
            // inside the member width, an end hook in +x reaches to cover from the edge, but only
            // when the gap is at least 70. Otherwise the bar stops at the vertical cover line on
            // the right.
            Point2d pt2 = new Line2d(pt, normalV).IntersectPoint(new Line2d(new Point2d(stairPts[0].X, stairPts[0].Y + cover), Vector2d.XAxis));
            if (pt2.X <= stairPts[0].X) //如果与踏步底板的交点在保护层之内则另外添加一个控制杆使钢筋进入底板
            {
                if (stairPts[0].X - pt2.X >= 70) g2 = new double[] { 1.0, 0, stairPts[0].X - pt2.X - cover };
            }
            else
            {
                pt2 = new Line2d(pt, normalV).IntersectPoint(new Line2d(new Point2d(stairPts[0].X - cover, stairPts[0].Y), Vector2d.YAxis));
            }
            // a is the required extension length, evaluated from memMark with the bar value
            // steepX.
            int a = (int)Exp.Eval(memMark, false, "坡", steepX);
            Point2d pt3 = new Line2d(pt, normalV).IntersectPoint(new Line2d(new Point2d(stairPts[1].X - nosingDim + cover, stairPts[1].Y), Vector2d.YAxis));
            Vector2d ss = pt - pt3;
            int lr2 = (int)ss.Length();
            // If the bar from pt to the inner face of the landing (cover inside) already reaches
            // a, the upper end is simply pushed back along the slope by a.
            if (lr2 >= a) pt -= normalV * a;
            else if (pt3.Y > stairPts[5].Y - nosingHeight)
            {
                // Upper end lies above the landing step, so the bar is cut at the line cover below
                // the top surface. Any shortfall of 50 or more becomes a hook in -x.
                pt3 = new Line2d(pt, normalV).IntersectPoint(new Line2d(new Point2d(stairPts[5].X, stairPts[5].Y - cover), Vector2d.XAxis));
                ss = pt - pt3; lr2 = (int)ss.Length();
                if (lr2 >= a) pt -= normalV * a;
                else
                {
                    pt = pt3; a -= lr2;
                    if (a >= 50) g1 = new double[] { -1.0, 0, a };
                }
            }
            else
            {
                pt = pt3;
                // The hook turns straight down. Its length is the shortfall limited so it stays
                // cover above the landing's lower face (top - nosingHeight - stairHeight2), and it
                // is dropped if shorter than 50.
                int d = (int)(Math.Min(a - lr2, pt3.Y - stairPts[5].Y + nosingHeight + stairHeight2 - cover));
                if (d >= 50) g1 = new double[] { 0, -1, d };
            }
            p1 = new Point2d[] { pt, pt2 };

            pt = new Line2d(stairPts[1] - h*cover, normalV).IntersectPoint(new Line2d(stairPts[1], Vector2d.YAxis));
            pt2 = new Line2d(pt, normalV).IntersectPoint(new Line2d(new Point2d(stairPts[0].X, stairPts[0].Y + cover), Vector2d.XAxis));
            if (pt2.X <= stairPts[0].X) //如果与踏步底板的交点在保护层之内则另外添加一个控制杆使钢筋进入底板
            {
                if (stairPts[0].X - pt2.X >= 70) h2 = new double[] { 1.0, 0, stairPts[0].X - pt2.X - cover };
            }
            else
            {
                pt2 = new Line2d(pt, normalV).IntersectPoint(new Line2d(new Point2d(stairPts[0].X - cover, stairPts[0].Y), Vector2d.YAxis));
            }
            a = (int)Exp.Eval(memMark, false, "坡", nosingX);
            pt3 = new Line2d(pt, normalV).IntersectPoint(new Line2d(new Point2d(stairPts[5].X, stairPts[5].Y - cover), Vector2d.XAxis));
            ss = pt - pt3; lr2 = (int)ss.Length();
            // pt4 is where the nosing bar meets a vertical 25 inside the landing face. If that is
            // at or below the landing step, the bar stops there and the rest of a hangs downward
            // when at least 50.
            Point2d pt4 = new Line2d(pt, normalV).IntersectPoint(new Line2d(new Point2d(stairPts[1].X - nosingDim + 25, stairPts[5].Y - nosingHeight), Vector2d.YAxis));
            if(pt4.Y<=stairPts[5].Y- nosingHeight)
            {
                a -= (int)(pt - pt4).Length(); pt = pt4;
                if (a >= 50) h1 = new double[] { 0, -1, a };
            }
            else
            {
                if (lr2 >= a) pt -= normalV * a;
                else { pt = pt3; a -= lr2; if (a >= 50) h1 = new double[] { -1.0, 0, a }; }
            }
            p2 = new Point2d[] { pt, pt2 };
        }

        /// <summary>
        /// Builds one bent-bar schedule entry. It collects the hook and main points with their
        /// lengths from UtilityB.GetLen_1, then shifts all points so their minimum x and y become
        /// 0. Coordinates are flattened as x, -y pairs: points (0,100) and (500,0) give [0, -100,
        /// 500, 0]. The ArrayList holds a 7-column header row (bar at 3, count at 4, spacing text
        /// at 5), the coordinates, the lengths and a label.
        /// </summary>
        ArrayList WriteBanZhethape(Point2d[] rebarpts, double[] g1, double[] g2, int intervaleles,
           JB_ZJ reinforcingbarinst, string interval, bool force)
        {
            List<string> len_list = new List<string>();
            List<Point2d> tubian = new List<Point2d>();
            double dx = rebarpts[0].X, dy = rebarpts[0].Y;
            if (g1 != null)
            {
                tubian.Add(rebarpts[0] + new Vector2d(g1[0], g1[1]) * g1[2]);
                len_list.Add(UtilityB.GetLen_1((int)g1[2], false).ToString());
                dx = Math.Min(dx, tubian[0].X);
                dy = Math.Min(dy, tubian[0].Y);
            }
            tubian.Add(rebarpts[0]);
            tubian.Add(rebarpts[1]);
            dx = Math.Min(dx, rebarpts[1].X);
            dy = Math.Min(dy, rebarpts[1].Y);
            len_list.Add(UtilityB.GetLen_1((int)(rebarpts[0] - rebarpts[1]).Length(), false).ToString());

            if (g2 != null)
            {
                tubian.Add(rebarpts[1] + new Vector2d(g2[0], g2[1]) * g2[2]);
                len_list.Add(UtilityB.GetLen_1((int)g2[2], false).ToString());
                dx = Math.Min(dx, tubian.Last().X);
                dy = Math.Min(dy, tubian.Last().Y);
            }
            int[] ints = new int[tubian.Count * 2]; int t = 0;
            Vector2d v = new Vector2d(dx, dy);
            for (int i = 0; i < tubian.Count; i++)
            {
                tubian[i] -= v;
                ints[t++] = (int)tubian[i].X; ints[t++] = -(int)tubian[i].Y;
            }
            ArrayList pp = new ArrayList();
            pp.Add(new string[] { "", "#8", "", reinforcingbarinst.ToString(), intervaleles.ToString(), interval, "" });
            pp.Add(ints);
            pp.Add(len_list.ToArray());
            pp.Add(new string[] { "弯起" });
            return pp;
        }
        
        /// <summary>
        /// Produces schedule rows from the cached stairPts and control-point fields, so Draw must
        /// have rebuilt them first. Row 0's first column gets the member name. When preMemCnt &gt;
        /// 1, every row's count column gets "×n" appended.
        /// </summary>
        public List<object> WriteSheet()
        {
            List<object> list = new List<object>();
            // Usable width for the bar count, 1400 with the default 1500.
            int a = hangWallBeamWidth - 100;
            int interval = UtilityB.GetSL(a, longRebarTop.JJ, 0.3);
            Point2d[] reinforcingbarpts1 = null, reinforcingbarpts2 = null;
            double[] g1 = null, g2 = null, h1 = null, h2 = null;
            // Recomputes both bars with yStirrupBottom.ZJ for the extension lengths. The nosing
            // outputs land in reinforcingbarpts1 with g1/g2, and the steep outputs land in
            // reinforcingbarpts2 with h1/h2.
            Update_Control_JB_ZJ_JJ(out reinforcingbarpts1, out g1, out g2,
                out reinforcingbarpts2, out h1, out h2, (int)yStirrupBottom.ZJ, (int)yStirrupBottom.ZJ);
            // When the bottom bar type differs, two of the counted bars are taken out and listed
            // as a separate two-piece row of that type.
            if (yStirrupBottom!= longRebarTop.JBZJ)
                interval -= 2;
            if (interval > 0)
                list.Add(WriteBanZhethape(steepStairControlPts, steepStairCPofReb1, steepStairCPofReb2, interval, longRebarTop.JBZJ, "@" + longRebarTop.JJ, false));
            if (yStirrupBottom != longRebarTop.JBZJ)
                list.Add(WriteBanZhethape(reinforcingbarpts2, h1, h2, 2, yStirrupBottom, "箍@100", false));

            interval = UtilityB.GetSL(a, stirrupTop.JJ, 0.3);
            if (yStirrupBottom != stirrupTop.JBZJ)
                interval -= 2;
            if (interval > 0)
                list.Add(WriteBanZhethape(nosingControlPts, nosingCPofReb1, nosingCPofReb2, interval, stirrupTop.JBZJ, "@" + stirrupTop.JJ, false));
            if (yStirrupBottom != stirrupTop.JBZJ)
                list.Add(WriteBanZhethape(reinforcingbarpts1, g1, g2, 2, yStirrupBottom, "箍@100", true));

            // Bottom bar count is taken along the soffit length and doubled.
            interval = UtilityB.GetSL((int)(stairPts[2] - stairPts[3]).Length(), longRebarBottom.JJ, 0.3) * 2;
            // With defaults a = 1500 - 40 = 1460 and b = 140 - 40 = 100. Since b > 30, the bent
            // shape "100×1460×100" is used; otherwise a straight bar of length a.
            a = hangWallBeamWidth - cover * 2;int b = stairHeight1-cover*2;
            if (b > 30)
                list.Add(new string[] { "", "#8+#10", b + "×" + a + "×" + b, longRebarBottom.JBZJ.ToString(),
                    interval.ToString(), "@" + longRebarBottom.JJ, "" });
            else
                list.Add(new string[] { "", "#8", a.ToString(), longRebarBottom.JBZJ.ToString(),
                    interval.ToString(), "@" + longRebarBottom.JJ, "" });
            if (list.Count == 0)
                return null;
            // Row 0 may be a plain string[] or an ArrayList from WriteBanZhethape, whose first
            // element is the header row.
            if (list[0] is string[])
                ((string[])list[0])[0] = memName + ((preMemCnt > 1) ? "（共" + preMemCnt + "件）" : "");
            else
                ((string[])((ArrayList)list[0])[0])[0] = memName + ((preMemCnt > 1) ? "（共" + preMemCnt + "件）" : "");
            if (preMemCnt > 1)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] is string[])
                    {
                        ((string[])list[i])[4] += "×" + preMemCnt;
                    }
                    else
                    {
                        ((string[])((ArrayList)list[i])[0])[4] += "×" + preMemCnt;
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Writes format version 1. Field order must match ReadFiele exactly, and steepStairHeight
        /// is stored as a byte count followed by one or two floats.
        /// </summary>
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);
            f.WriteInt16(1);
            f.WritePoint2d(insertPt);
            f.WriteString(memName);
            f.WriteString(memMark);
            f.WriteInt32(preMemCnt);
            f.WriteInt32(stairCnt);
            f.WriteInt32(cover);
            f.WriteByte((byte)flag);
            f.WriteInt32(nosingDim);
            f.WriteInt32(stairHeight2);
            f.WriteInt32(nosingHeight);
            f.WriteInt32(stairHeight1);
            f.WriteInt32(hangWallBeamWidth);

            f.WriteFloat(stepShelfWidth);
            f.WriteByte((byte)steepStairHeight.Length);
            f.WriteFloat(steepStairHeight[0]);
            if (steepStairHeight.Length > 1)
                f.WriteFloat(steepStairHeight[1]);
            longRebarTop.Write(f);
            stirrupTop.Write(f);
            yStirrupBottom.Write(f);
            longRebarBottom.Write(f);
        }
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            short ver = f.ReadInt16();
            insertPt = f.ReadPoint2d();
            memName = f.ReadString();
            memMark= f.ReadString();
            preMemCnt= f.ReadInt32();
            stairCnt = f.ReadInt32();
            cover= f.ReadInt32();
            // The flag byte is present only from version 1 on; older data leaves flag unchanged.
            if (ver > 0) { flag = f.ReadByte(); }
            nosingDim = f.ReadInt32();
            stairHeight2 = f.ReadInt32();
            nosingHeight = f.ReadInt32();
            stairHeight1 = f.ReadInt32();
            hangWallBeamWidth = f.ReadInt32();
            stepShelfWidth = f.ReadFloat();

            int count = f.ReadByte();
            if (count == 1) steepStairHeight = new float[] { f.ReadFloat() };
            else if (count == 2) steepStairHeight = new float[] { f.ReadFloat(), f.ReadFloat() };

            longRebarTop = JB_ZJ_JJ.Read(f);
            stirrupTop =JB_ZJ_JJ.Read(f);
            yStirrupBottom = f.ReadObject<JB_ZJ>();
            longRebarBottom = JB_ZJ_JJ.Read(f);
        }

        /// <summary>
        /// Only the insertion point moves. All other geometry is relative to it, so nothing else
        /// needs recomputing.
        /// </summary>
        public override void Transform(Matrax3d m)
        {
            insertPt = insertPt.Transform(m);
        }

        /// <summary>
        /// Creates a member with default values, lets the user place it through a jig, and adds it
        /// between StartRecord and EndRecord. If the prompt is cancelled, nothing is added.
        /// </summary>
        public static void __DrawStairsMember_ATb(Editor e)
        {
            StairsMember_ATb ia = new StairsMember_ATb();
            PromptPointResult pr = e.GetPoint("插入点：", new PlaceEntityJig(ia));
            if (pr.Status != PromptStatus.OK) return;
            ia.insertPt = pr.Value.To2d();
            e.StartRecord();
            e.AddEntity(ia, true);
            e.EndRecord();
        }

    }
}
