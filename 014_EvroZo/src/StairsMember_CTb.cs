/*
 * Draws a stair flight in side elevation around an insertion point, as an entity the user places
 * with a point. Draw shows the step profile, the platform and beam, the slab underside, red
 * reinforcing bars, dimensions, editable labels and a cross-section detail, with an optional
 * horizontal mirror. The derived geometry (outline plus bar points and end hooks) is cached. Draw
 * builds it lazily through BuildGeometry, and every value that ReceiveInput accepts clears the
 * cache. WriteSheet reuses BuildBars and BuildBarRow to turn the built geometry into bar schedule
 * rows, so it needs a prior build. WriteFiele and ReadFiele persist the parameters in one fixed
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using Grand;
using Snow;

namespace EvroZo
{
    public class StairsMember_CTb : Entity
    {
        /// <summary>
        /// Insertion point. Every drawn coordinate is relative to it. Placement sets it and
        /// Transform moves it.
        /// </summary>
        Point2d drawPt;
        string title;
        string lengthText;
        int quantity;
        int stepCount;
        float stepWidth;
        /// <summary>
        /// One or two riser heights. Element [0] is the first riser and the last element is used
        /// for every other riser, so with a single value all risers are equal.
        /// </summary>
        float[] stepHeights;
        int rebarSize;
        int beamWidth;
        int beamDepth;
        int platformThickness;
        int platformWidth;
        int stairWidth;
        int slabThickness;
        JB_ZJ_JJ bar1;
        JB_ZJ_JJ bar2;
        JB_ZJ extraBar;
        JB_ZJ_JJ middleBar;
        /// <summary>
        /// Each bar is a point array plus optional start and end hooks stored as {dx, dy, length}.
        /// A hook adds the point end + (dx,dy)×length, and null means no hook. BuildGeometry fills
        /// these fields.
        /// </summary>
        Point2d[] bar1Pts;
        double[] bar1Start;
        double[] bar1End;
        Point2d[] midPts;
        double[] midStart;
        double[] midEnd;
        Point2d[] bar2Pts;
        double[] bar2Start;
        double[] bar2End;
        /// <summary>
        /// Bit 0 is the mirror state. It is persisted as a single byte.
        /// </summary>
        int flags;
        /// <summary>
        /// Cached key points {bottom-right corner, top step corner, soffit at ground, soffit at
        /// platform underside}. Null means the geometry must be rebuilt.
        /// </summary>
        Point2d[] outline;

        /// <summary>
        /// Sets the defaults for a newly placed flight. They give a run of 280×13=3640, a rise of
        /// 235.6+155.6×13=2258.4 and a Width of 800+3640=4440.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public StairsMember_CTb()
        {
            title = "地面起步：+NNNNN=    -NNNNN=     处H=N`m";
            lengthText = "+500/+600/+600/+400/+400/+400/+300/+300/+300/+200/+200/+100";
            quantity = 1;
            stepCount = 13;
            stepWidth = 280;
            stepHeights = new float[] { 235.6f, 155.6f };
            rebarSize = 20;
            beamWidth = 200;
            beamDepth = 360;
            platformThickness = 140;
            platformWidth = 800;
            slabThickness = 140;
            stairWidth = 1500;
            bar1 = (JB_ZJ_JJ)"-300^10";
            bar2 = (JB_ZJ_JJ)"-300^10";
            extraBar = (JB_ZJ)"300";
            middleBar = (JB_ZJ_JJ)"-300^10";
        }
        /// <summary>
        /// Interactive command: previews a default stair under the cursor and adds it at the picked
        /// point. A cancelled or failed pick returns before anything is added.
        /// </summary>
        public static void __DrawStairsMember_CTb(Editor e)
        {
            StairsMember_CTb lt = new StairsMember_CTb();
            PromptPointResult ppr = e.GetPoint("##选择位置：", new PlaceEntityJig(lt));
            if (ppr.Status != PromptStatus.OK)
                return;
            lt.drawPt = ppr.Value.To2d();
            // The addition is wrapped between StartRecord and EndRecord.
            e.StartRecord();
            e.AddEntity(lt);
            e.EndRecord();
        }

        /// <summary>
        /// Total horizontal extent from x=0 to the bottom-right corner. MirrorPt reflects about
        /// this value.
        /// </summary>
        float Width
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return platformWidth + RunLength();
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        float RunLength()
        {
            return stepWidth * stepCount;
        }
        /// <summary>
        /// Total height is the first riser plus stepCount risers of the last height. With one
        /// height h this is h×(stepCount+1), e.g. 150 and 13 steps give 2100.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        float RiseHeight()
        {
            return stepHeights[0] + stepHeights.Last() * stepCount;
        }
        /// <summary>
        /// Unit vector down the slope: +X by one tread, -Y by one riser. Its perpendicular
        /// (Rotate90) is used to offset parallel lines.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Vector2d SlopeDir()
        {
            return new Vector2d(stepWidth, -stepHeights.Last()).Normal();
        }
        bool Mirrored
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Setting replaces only bit 0 of flags and keeps the other bits.
                return (flags & 1) == 1;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                flags = (flags & ~1) | (value ? 1 : 0);
            }
        }
        /// <summary>
        /// Renders the entity relative to drawPt, building outline and bars first if the cache was
        /// cleared.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Draw(Geometry g)
        {
            if (outline == null)
                BuildGeometry();
            g.PushMatrix();
            try
            {
                g.Translated(drawPt.To3d());
                // The mirror matrix reflects the profile and bars as x → Width − x, the same
                // reflection MirrorPt applies by hand later.
                if (Mirrored)
                {
                    g.PushMatrix();
                    g.Scaled(-1, 1, 1);
                    g.Translated(new Point3d(-Width, 0, 0));
                }
                // Walks the profile from the bottom-right corner up and left: a first riser of
                // stepHeights[0], then stepCount−1 riser/tread pairs, then a closing riser. That
                // gives stepCount+1 risers and stepCount treads. With the defaults x ends at
                // 4440−13×280=800 and y at RiseHeight.
                double x = RunLength() + platformWidth;
                double y = 0;
                g.DrawLine(x, y, x, y + stepHeights[0]);
                y += stepHeights[0];
                g.DrawLine(x, y, x - stepWidth, y);
                x -= stepWidth;
                for (int i = 1; i < stepCount; i++)
                {
                    g.DrawLine(x, y, x, y + stepHeights.Last());
                    y += stepHeights.Last();
                    g.DrawLine(x, y, x - stepWidth, y);
                    x -= stepWidth;
                }
                g.DrawLine(x, y, x, y + stepHeights.Last());
                y += stepHeights.Last();
                // From the top the platform runs left over platformWidth and the beam width. The
                // outline then drops platformThickness+beamDepth at x=−beamWidth, crosses to x=0,
                // rises to the platform underside and runs right to outline[3].
                g.DrawLine(x, y, x - beamWidth - platformWidth, y);
                g.DrawLine(x - beamWidth - platformWidth, y, x - beamWidth - platformWidth, y - platformThickness - beamDepth);
                g.DrawLine(x - beamWidth - platformWidth, y - platformThickness - beamDepth, x - platformWidth, y - platformThickness - beamDepth);
                g.DrawLine(x - platformWidth, y - platformThickness - beamDepth, x - platformWidth, y - platformThickness);
                g.DrawLine(x - platformWidth, y - platformThickness, outline[3].X, y - platformThickness);
                //斜梯的斜线
                g.DrawLine(outline[3], outline[2]);
                // The soffit runs from outline[3] down the slope to outline[2] on y=0, then along
                // the ground to outline[0].
                g.DrawLine(outline[2], outline[0]);

                // Bars are drawn red. The saved colour is restored before the dimensions.
                Color oldClr = g.GetColor();
                g.SetColor(255, 0, 0);
                //绘制边梁1
                if (bar1Pts != null)
                {
                    // bar1 has two points, so only its start and end can carry hooks. A hook
                    // {−1,0,200} on the point (100,50) adds (−100,50).
                    List<Point2d> pls = new List<Point2d>();
                    if (bar1Start != null)
                        pls.Add(bar1Pts[0] + (new Vector2d(bar1Start[0], bar1Start[1]) * bar1Start[2]));
                    pls.Add(bar1Pts[0]);
                    pls.Add(bar1Pts[1]);
                    if (bar1End != null)
                        pls.Add(bar1Pts[1] + (new Vector2d(bar1End[0], bar1End[1]) * bar1End[2]));
                    g.DrawPolyline(pls, 10);
                }
                //绘制中间梁
                if (midPts != null)
                {
                    List<Point2d> pls = new List<Point2d>();
                    if (midStart != null)
                        pls.Add(midPts[0] + (new Vector2d(midStart[0], midStart[1]) * midStart[2]));
                    pls.Add(midPts[0]);
                    pls.Add(midPts[1]);
                    if (midEnd != null)
                        pls.Add(midPts[1] + (new Vector2d(midEnd[0], midEnd[1]) * midEnd[2]));
                    g.DrawPolyline(pls, 10);
                }
                //绘制边梁2
                if (bar2Pts != null)
                {
                    List<Point2d> pls = new List<Point2d>();
                    if (bar2Start != null)
                        pls.Add(bar2Pts[0] + (new Vector2d(bar2Start[0], bar2Start[1]) * bar2Start[2]));
                    // bar2 has three points (top horizontal start, slope top, slope end), so all
                    // of them are added and the end hook hangs off the last.
                    pls.AddRange(bar2Pts);
                    if (bar2End != null)
                        pls.Add(bar2Pts.Last() + (new Vector2d(bar2End[0], bar2End[1]) * bar2End[2]));
                    g.DrawPolyline(pls, 10);
                }
                // Leaves the mirrored frame. Everything after this places points through MirrorPt,
                // so only positions flip while text is drawn in the plain frame.
                if (Mirrored)
                    g.PopMatrix();
                DimType dimType = new DimType
                {
                    ArrowType = 1,
                    TextHeight = 100,
                    ArrowSize = 50
                };
                //绘制宽度标注线
                g.EditText(1);
                // Dimensions that get jdir join points differing only in Y, so they measure
                // heights. The calls without it measure horizontal spans.
                double jdir = Math.PI / 2;
                // With the defaults the height dimensions sit at x=−400, left of the beam,
                // measuring platformThickness and then beamDepth below the top.
                x = 0 - beamWidth - 200;
                y = RiseHeight();
                g.SetColor(oldClr);
                g.EditText(1);
                // Each EditText number matches the ReceiveInput case for the same value: 1
                // platformThickness, 2 beamDepth, 4 rise text, 3 beamWidth, 16 platformWidth, 5
                // run text.
                Geometry.DrawRotatedDim(g, dimType, MirrorPt(x, y), MirrorPt(x, y - platformThickness), MirrorPt(x - 300, y - platformThickness), null, jdir);
                g.EditText(2);
                Geometry.DrawRotatedDim(g, dimType, MirrorPt(x, y - platformThickness), MirrorPt(x, y - platformThickness - beamDepth), MirrorPt(x - 300, y - platformThickness - beamDepth), null, jdir);
                x -= 200;
                //绘制高度标注线
                string str = stepHeights[0].ToString();
                if (stepHeights.Length == 1)
                    str += "×" + (stepCount + 1);
                else
                    str += "|" + stepHeights[1] + "×" + stepCount;
                str += "=" + RiseHeight();
                g.EditText(4);
                Geometry.DrawRotatedDim(g, dimType, MirrorPt(x, y), MirrorPt(x, 0), MirrorPt(x - 300, 0), str, jdir);

                //绘制楼梯梁宽度标注线
                x = 0;
                y = 0;
                g.EditText(3);
                Geometry.DrawRotatedDim(g, dimType, MirrorPt(x - beamWidth, y), MirrorPt(x, y), MirrorPt(x, y - 300), null);
                g.EditText(16);
                Geometry.DrawRotatedDim(g, dimType, MirrorPt(x, y), MirrorPt(x + platformWidth, y), MirrorPt(x, y - 300), null);
                g.EditText(5);
                Geometry.DrawRotatedDim(g, dimType, MirrorPt(x + platformWidth, y), MirrorPt(x + platformWidth + RunLength(), y), MirrorPt(x + platformWidth, y - 300), stepWidth + "×" + stepCount + "=" + RunLength());

                //绘制边梁1标注
                Vector2d dir = SlopeDir();
                Vector2d dir_l = dir.Rotate90();
                if (bar1Pts != null)
                {
                    Point2d fld0 = bar1Pts[1];//边梁左上
                    Vector2d dld0 = dir;
                    Vector2d step0 = bar1Pts[1] - bar1Pts[0];
                    // The label anchor is 30% of bar1's length back from bar1Pts[1] along the
                    // slope. The leader goes 200 out perpendicular, then 700 in −X, and the text
                    // sits 20 above the leader end.
                    Point2d p = fld0 - dld0 * step0.Length() * 0.3;
                    g.DrawLine(MirrorPt(p), MirrorPt(p - dir_l * 200));
                    p = p - dir_l * 200;
                    g.DrawLine(MirrorPt(p), MirrorPt(p - Vector2d.XAxis * 700));
                    p = p - Vector2d.XAxis * 700;
                    p.Y += 20;
                    g.EditText(12);
                    // The alignment value swaps between 0 and 2 with Mirrored because MirrorPt
                    // also reverses the direction of the leader's horizontal run.
                    g.DrawString(bar1.RepString, MirrorPt(p).To3d(), 150, 0, 0.7, Mirrored ? 2 : 0);
                }
                //绘制边梁2标注
                if (bar2Pts != null)
                {
                    // Uses bar2's sloped segment [1]→[2]. The leader goes to the opposite side
                    // from bar1's and runs in +X.
                    Point2d fld0 = bar2Pts[2];//边梁右下
                    Vector2d dld0 = dir;
                    Vector2d step0 = bar2Pts[2] - bar2Pts[1];
                    Point2d p = fld0 - dld0 * step0.Length() * 0.3;
                    g.DrawLine(MirrorPt(p), MirrorPt(p + dir_l * 200));
                    p = p + dir_l * 200;
                    g.DrawLine(MirrorPt(p), MirrorPt(p + Vector2d.XAxis * 700));
                    p = p + Vector2d.XAxis * 700;
                    p.Y += 20;
                    g.EditText(13);
                    g.DrawString(bar2.RepString, MirrorPt(p).To3d(), 150, 0, 0.7, Mirrored ? 0 : 2);
                }
                //绘制中间梁标注
                x = platformWidth + (outline[0].X - outline[1].X) / 2;
                y = RiseHeight();
                double x1 = x + stairWidth;
                double y1 = y - slabThickness;
                g.DrawLine(MirrorPt(x, y), MirrorPt(x1, y));
                g.DrawLine(MirrorPt(x, y1), MirrorPt(x1, y1));
                g.DrawLine(MirrorPt(x, y), MirrorPt(x, y1));
                g.DrawLine(MirrorPt(x1, y), MirrorPt(x1, y1));
                g.EditText(6);
                Geometry.DrawRotatedDim(g, dimType, MirrorPt(x, y1), MirrorPt(x1, y1), MirrorPt(x1, y1 - 200));
                g.EditText(7);
                Geometry.DrawRotatedDim(g, dimType, MirrorPt(x1, y), MirrorPt(x1, y1), MirrorPt(x1 + 300, y1), null, jdir);
                //绘制画圆
                g.SetColor(255, 0, 0);
                // The red bar outline is inset 20 from the rectangle, and the four corner dots are
                // inset 40 with radius 10.
                g.DrawPolyline(new Point2d[] { MirrorPt(x + 20, y - 20), MirrorPt(x1 - 20, y - 20), MirrorPt(x1 - 20, y1 + 20), MirrorPt(x + 20, y1 + 20) }, 10, true);
                g.FillCircle(MirrorPt(x + 40, y - 40).To3d(), 10);
                g.FillCircle(MirrorPt(x1 - 40, y - 40).To3d(), 10);
                g.FillCircle(MirrorPt(x1 - 40, y1 + 40).To3d(), 10);
                g.FillCircle(MirrorPt(x + 40, y1 + 40).To3d(), 10);
                //绘制图中多边形
                y += 150 + slabThickness;
                g.DrawPolyline(new Point2d[] {
                    MirrorPt(x + rebarSize, y - slabThickness + rebarSize * 2),
                    MirrorPt(x + rebarSize, y),
                    MirrorPt(x1 - rebarSize, y),
                    MirrorPt(x1 - rebarSize, y - slabThickness + rebarSize * 2)
                }, 10);
                //绘制参考线
                g.SetColor(oldClr);
                // The leader runs from the lower-left dot straight up to 200 below the upper
                // shape, then 210 to the right, where extraBar's label is drawn.
                g.DrawLine(MirrorPt(x + 40, y1 + 40), MirrorPt(x + 40, y - 200));
                g.DrawLine(MirrorPt(x + 40, y - 200), MirrorPt(x + 40 + 210, y - 200));
                g.EditText(14);
                g.DrawString("改变平台宽度度 " + extraBar.RepString, MirrorPt(x + 150, y - 200).To3d(), 100, 0, 0.7, 1);
                g.DrawString("让编辑框读取数值且自动计算", MirrorPt(x + 150, y - 210).To3d(), 50, 0, 1, 9);
                g.DrawString("自定义注脚位置", MirrorPt(x + rebarSize + stairWidth / 2, y + 20).To3d(), 150, 0, 1, 2);
                g.EditText(15);
                g.DrawString(middleBar.RepString, MirrorPt(x + rebarSize + stairWidth / 2, y + 20).To3d(), 150, 0, 0.7, 0);

                // The title block uses raw coordinates at Width/2. Mirroring would map Width/2 to
                // itself, so only its ±600/+550 label offsets stay unmirrored.
                x = (platformWidth + RunLength()) / 2;
                y = -600;

                g.EditText(11);
                g.DrawString(title, new Point3d(x, y, 0), 200, 0, 1, 1);
                y -= 150;
                g.DrawString("个数：", new Point3d(x - 600, y, 0), 100, 0, 1, 2);
                g.EditText(8);
                g.DrawString(quantity.ToString(), new Point3d(x - 600, y, 0), 100, 0, 1, 0);
                g.DrawString("钢筋型号：", new Point3d(x - 100, y, 0), 100, 0, 1, 2);
                g.EditText(9);
                g.DrawString(rebarSize.ToString(), new Point3d(x - 100, y, 0), 100, 0, 1, 0);
                g.DrawString("长度：", new Point3d(x + 550, y, 0), 100, 0, 1, 2);
                g.EditText(10);
                g.DrawString(lengthText, new Point3d(x + 550, y, 0), 100, 0, 1, 0);
            }
            catch { }
            // Any exception inside the try is discarded, and this outer pop still runs afterwards.
            g.PopMatrix();
        }
        /// <summary>
        /// Reflects an x coordinate about Width when mirrored; Y is unchanged. With Width 4440, x=0
        /// maps to 4440 and x=800 maps to 3640.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Point2d MirrorPt(double a, double b)
        {
            if (Mirrored)
                a = Width - a;
            return new Point2d(a, b);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Point2d MirrorPt(Point2d p)
        {
            if (Mirrored)
                p.X = Width - p.X;
            return p;
        }
        /// <summary>
        /// Stores a value typed for the editable item numbered by data and returns true. It returns
        /// false without changes when the text is blank, fails its pattern or range, or no case
        /// matches. Every accepted change clears outline so the next Draw rebuilds the geometry.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool ReceiveInput(string txt, object data)
        {
            if (txt.Trim() == "")
                return false;
            // data is unboxed as int; any other boxed type throws InvalidCastException.
            int curIndex = (int)data;
            if (curIndex == 4)
            {
                string p;
                // Accepts digits, optionally followed by "|" and digits. "175|160" gives
                // {175,160}. "60|160" has A below 100, so only {160} is stored and every riser
                // becomes 160. A above 400 or B outside 100..400 is rejected.
                p = @"^([0-9]+)(\|([0-9]+))?$";
                if (Regex.IsMatch(txt, p))
                {
                    Match m = Regex.Match(txt, p);
                    int A = (int)Text.Val(m.Groups[1].Value);
                    int B = (int)Text.Val(m.Groups[3].Value);
                    if (A > 400 || B < 100 || B > 400)
                        return false;
                    stepHeights = A < 100 ? new float[] { B } : new float[] { A, B };
                    outline = null;
                    return true;
                }
            }
            else if (curIndex == 5)
            {
                // The separator is the multiplication sign "×", not a letter. "280×13" sets
                // stepWidth 280 and stepCount 13, with width limited to 100..400 and count to
                // 2..30.
                string p;
                p = @"^([0-9]+)×([0-9]+)$";
                if (Regex.IsMatch(txt, p))
                {
                    Match m = Regex.Match(txt, p);
                    int A = (int)Text.Val(m.Groups[1].Value);
                    int B = (int)Text.Val(m.Groups[2].Value);
                    if (B < 2 || B > 30 || A < 100 || A > 400)
                        return false;
                    stepCount = B;
                    stepWidth = A;
                    outline = null;
                    return true;
                }
            }
            else if (curIndex > 0 && curIndex < 4)
            {
                // Cases 1–3 take the absolute value truncated to int, so "−200" stores 200.
                // Anything below 50 is rejected.
                int val = (int)Math.Abs(Text.Val(txt));
                if (val < 50)
                    return false;
                if (curIndex == 1)
                    platformThickness = val;
                else if (curIndex == 2)
                    beamDepth = val;
                else if (curIndex == 3)
                    beamWidth = val;
                outline = null;
                return true;
            }
            else if (curIndex == 6)
            {
                int val = (int)Math.Abs(Text.Val(txt));
                if (val < 500)
                    return false;
                stairWidth = val;
                outline = null;
                return true;
            }
            else if (curIndex == 7)
            {
                // The minimum follows the current rebarSize: with 20 the slab must be at least 90.
                int val = (int)Math.Abs(Text.Val(txt));
                if (val < rebarSize * 2 + 50)
                    return false;
                slabThickness = val;
                outline = null;
                return true;
            }
            else if (curIndex == 8)
            {
                int val = (int)Math.Abs(Text.Val(txt));
                if (val < 1)
                    return false;
                quantity = val;
                outline = null;
                return true;
            }
            else if (curIndex == 9)
            {
                int val = (int)Math.Abs(Text.Val(txt));
                if (val < 10 || val > 30)
                    return false;
                rebarSize = val;
                outline = null;
                return true;
            }
            else if (curIndex == 10)
            {
                // The expression is checked by evaluating it with 10 as the last argument, and
                // only positive results pass. The trimmed text itself is stored, and BuildBars
                // evaluates it again with a bar's ZJ.
                int val = (int)Exp.Eval(txt, false, "输入表达式", 10);
                if (val <= 0)
                    return false;
                lengthText = txt.Trim();
                outline = null;
                return true;
            }
            else if (curIndex == 11)
            {
                if (string.IsNullOrWhiteSpace(txt))
                    return false;
                title = txt.Trim();
                outline = null;
                return true;
            }
            else if (curIndex == 12 || curIndex == 13)//绘制边梁的编辑器
            {
                // Cases 12 and 13 parse the same bar type after JB.Replace: 12 replaces bar1 and
                // 13 replaces bar2. A null from Extract rejects the input.
                txt = JB.Replace(txt, true);
                JB_ZJ_JJ? jj = JB_ZJ_JJ.Extract(ref txt);
                if (jj == null)
                    return false;
                if (curIndex == 12)
                    bar1 = jj.Value;
                else
                    bar2 = jj.Value;
                outline = null;
                return true;
            }
            else if (curIndex == 14)
            {
                txt = JB.Replace(txt, true);
                JB_ZJ? jj = JB_ZJ.Extract(ref txt);
                if (jj == null)
                    return false;
                extraBar = jj.Value;
                outline = null;
                return true;
            }
            else if (curIndex == 15)
            {
                txt = JB.Replace(txt, true);
                JB_ZJ_JJ? jj = JB_ZJ_JJ.Extract(ref txt);
                if (jj == null)
                    return false;
                middleBar = jj.Value;
                outline = null;
                return true;
            }
            else if (curIndex == 16)
            {
                int val = (int)Math.Abs(Text.Val(txt));
                if (val < 50)
                    return false;
                platformWidth = val;
                outline = null;
                return true;
            }
            // Any other item number, including 0, is rejected.
            return false;

        }
        /// <summary>
        /// Outline must be built first because BuildBars reads its points.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void BuildGeometry()
        {
            BuildOutline();

            // The first triple of outputs becomes bar2, the second bar1 and the third the middle
            // bar. bar2.ZJ sizes bar2's start hook and bar1.ZJ goes to the length evaluation.
            BuildBars(ref bar2Pts, ref bar2Start, ref bar2End, ref bar1Pts, ref bar1Start, ref bar1End,
                ref midPts, ref midStart, ref midEnd, bar2.ZJ, bar1.ZJ);
        }
        /// <summary>
        /// The soffit is the slope line through the top step corner p2, shifted slabThickness
        /// perpendicular to it. It meets y=0 at p1 and the platform underside at p4. With the
        /// defaults p0=(4440,0) and p2=(800,2102.8), one riser below the top.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void BuildOutline()
        {
            Vector2d dir = SlopeDir();
            Vector2d dir_l = dir.Rotate90();
            Point2d p0 = new Point2d(RunLength() + platformWidth, 0);
            Point2d p2 = new Point2d(platformWidth, RiseHeight() - stepHeights.Last());
            Point2d p3 = p2 - dir_l * slabThickness;
            Line2d line3 = new Line2d(dir, p3);
            Point2d p1 = line3.IntersectPoint(new Line2d(Vector2d.XAxis, p0));
            Point2d p4 = line3.IntersectPoint(new Line2d(Vector2d.XAxis, new Point2d(0, RiseHeight() - platformThickness)));
            outline = new Point2d[] { p0, p2, p1, p4 };
        }
        /// <summary>
        /// Computes three bar paths as points plus hook arrays and returns everything through ref,
        /// so WriteSheet can get the same shapes in locals without touching the fields. jin5 is
        /// never assigned, so the caller's value for it is left as passed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void BuildBars(ref Point2d[] pls1, ref double[] jin1, ref double[] jin2, ref Point2d[] pls2,ref double[] jin3,ref double[] jin4,
            ref Point2d[] pls3, ref double[] jin5, ref double[] jin6,float ZJ11,float ZJ22)
        {
            // Clearing hooks first keeps a hook from an earlier build when the new geometry no
            // longer produces one.
            jin1 = null;
            jin2 = null;
            jin3 = null;
            jin4 = null;
            jin6 = null;
            Vector2d dir = SlopeDir();
            Vector2d dir_l = dir.Rotate90();
            Point2d p = new Point2d(platformWidth, RiseHeight());
            // len is the integer result of evaluating lengthText with ZJ22, and it limits how far
            // the bars run.
            int len = (int)Exp.Eval(lengthText, false, "输入表达式", ZJ22);
            // bar1's line is the soffit shifted back by rebarSize, opposite to the slab offset in
            // BuildOutline, so it lies inside the slab.
            Line2d line = new Line2d(outline[2] + dir_l * rebarSize, dir);//左边梁整体线
            List<Point2d> pl = new List<Point2d>(2);//保存第一根小梁两点
            Point2d a0 = line.IntersectPoint(new Line2d(Vector2d.XAxis, new Point2d(p.X, p.Y - rebarSize - 10)));//直线与边界横线的交点
            Point2d a1 = line.IntersectPoint(new Line2d(Vector2d.XAxis, outline[3]));//直线与梯摺线横线交点
            double val;
            Vector2d v = a0 - a1;
            // a0 is where the line reaches just below the platform top and a1 where it crosses the
            // platform underside level. val is the along-slope distance between them.
            val = v.Length();
            // If len exceeds val, the bar starts at a0 and the rest becomes a −X hook of at least
            // 50: len 600 with val 450 gives 150, and len 480 gives 30, raised to 50. Otherwise
            // the start moves len up the slope from a1.
            if (len > val)
            {
                int jin = Math.Max(50, (int)(len - val));
                jin3 = new double[] { 0 - 1, 0, jin };
                pl.Add(a0);
            }
            else
            {
                a1 = a1 - (dir * len);
                pl.Add(a1);
            }

            // The lower end is where the line reaches y=rebarSize. If that falls past the right
            // edge, the end is clipped to the vertical x=outline[0].X.
            a1 = line.IntersectPoint(new Line2d(new Point2d(0, rebarSize), Vector2d.XAxis));//梁模型与梯摺线横线交点
            if (a1.X > outline[0].X)//垂直方向的延伸
            {
                a1 = line.IntersectPoint(new Line2d(outline[0], Vector2d.YAxis));
                pl.Add(a1);
            }
            else
            {
                pl.Add(a1);
                // When the end stops more than 2×rebarSize short of the edge, a +X hook reaches to
                // rebarSize short of it: edge 4440, end 4000, rebar 20 gives a hook of 420 ending
                // at 4420.
                if (a1.X < outline[0].X - rebarSize * 2)
                    jin4 = new double[] { 1, 0, outline[0].X - a1.X - rebarSize };
            }

            pls2 = pl.ToArray();

            //中间那根梁
            p = new Point2d(-beamWidth / 2 + rebarSize, RiseHeight() - platformThickness + rebarSize);//小梁优先起点
            // The middle bar is horizontal, rebarSize above the platform underside. It starts at
            // x=−beamWidth/2+rebarSize, with integer division, so a beam of 200 gives −80.
            line = new Line2d(Vector2d.XAxis, p);//小梁整体线
            // a0 meets the soffit slope through outline[3]. a1 meets a slope line rebarSize+10 in
            // from the step line toward the soffit. val is their horizontal gap.
            a0 = line.IntersectPoint(new Line2d(dir, outline[3]));//小梁线与梯摺线终点交点
            a1 = line.IntersectPoint(new Line2d(dir, outline[1] - dir_l * (rebarSize + 10)));//小梁线与梯摺线始点交点
            val = a1.X - a0.X;
            // If len exceeds the gap, the bar ends at a1 with a hook down the slope of at least
            // 50. Otherwise it ends len to the right of a0.
            if (len > val)
            {
                int jin = Math.Max(50, (int)(len - val));
                jin6 = new double[] { dir.X, dir.Y, jin };
                a0 = a1;
            }
            else
                a0.X = a0.X + len;
            pls3 = new[] { p, a0 };

            //最后一根小梁
            line = new Line2d(dir, outline[1] - dir_l * rebarSize);
            // bar2 starts inside the beam near its top-left, runs horizontally to the step-side
            // slope line (a0), then down it to a1 at height rebarSize+10.
            p = new Point2d(-beamWidth + rebarSize, RiseHeight() - rebarSize);//小梁优先终点
            a0 = line.IntersectPoint(new Line2d(Vector2d.XAxis, p));
            a1 = line.IntersectPoint(new Line2d(Vector2d.XAxis, new Point2d(outline[0].X, outline[0].Y + rebarSize + 10)));
            // If a1 stops at least 50+rebarSize short of the edge, a +X hook ends rebarSize short
            // of it. If a1 lies past the edge, the end moves onto the vertical x=outline[0].X.
            if (a1.X < outline[0].X)
            {
                if (outline[0].X - a1.X >= 50 + rebarSize)
                    jin2 = new double[] { 0 + 1, 0, outline[0].X - a1.X - rebarSize };
            }
            else if (a1.X > outline[0].X)
            {
                a1 = line.IntersectPoint(new Line2d(Vector2d.YAxis, new Point2d(outline[0].X, outline[0].Y + rebarSize)));
            }
            // The start hook points −Y with length 15×ZJ11, so a ZJ of 10 gives 150.
            jin1 = new double[] { 0, -1, 15 * ZJ11 };
            pls1 = new[] { p, a0, a1 };
        }
        /// <summary>
        /// Formats one bar as a schedule row: a header, integer outline coordinates, segment length
        /// texts, and a trailing tag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        ArrayList BuildBarRow(Point2d[] pll1, double[] jin1, double[] jin2, int dian,
            JB_ZJ zj, string heng, bool isBZ)
        {
            List<string> strd1 = new List<string>();
            List<Point2d> pls = new List<Point2d>();

            // The minimum X and Y are taken over all points, including hook ends, so the shifted
            // shape fits from the origin.
            double minX = pll1[0].X;
            double minY = pll1[0].Y;
            if (jin1 != null)
            {
                pls.Add(pll1[0] + new Vector2d(jin1[0], jin1[1]) * jin1[2]);
                strd1.Add(UtilityB.GetLen_1((int)jin1[2], false).ToString());
                minX = Math.Min(minX, pls[0].X);
                minY = Math.Min(minY, pls[0].Y);
            }
            pls.AddRange(pll1);
            foreach (Point2d q in pll1)
            {
                minX = Math.Min(minX, q.X);
                minY = Math.Min(minY, q.Y);
            }
            // Length texts are ordered start hook, first segment, second segment (only for
            // three-point bars), end hook. Each goes through UtilityB.GetLen_1.
            strd1.Add(UtilityB.GetLen_1((int)(pll1[0] - pll1[1]).Length(), false).ToString());
            if (pll1.Length > 2)
                strd1.Add(UtilityB.GetLen_1((int)(pll1[1] - pll1[2]).Length(), false).ToString());
            if (jin2 != null)
            {
                pls.Add(pll1.Last() + new Vector2d(jin2[0], jin2[1]) * jin2[2]);
                strd1.Add(UtilityB.GetLen_1((int)jin2[2], false).ToString());
                minX = Math.Min(minX, pls.Last().X);
                minY = Math.Min(minY, pls.Last().Y);
            }

            // Points are shifted so the minimum corner becomes the origin, then truncated, with Y
            // negated. (100,50),(300,−20) gives min (100,−20), shifted (0,70),(200,0), and coords
            // {0,−70,200,0}.
            int[] coords = new int[pls.Count * 2];
            int idx = 0;
            Vector2d offset = new Vector2d(minX, minY);
            for (int i = 0; i < pls.Count; i++)
            {
                pls[i] = pls[i] - offset;
                coords[idx++] = (int)pls[i].X;
                coords[idx++] = -(int)pls[i].Y;
            }
            // Header cells: [3] bar spec, [4] count, [5] label. WriteSheet later fills [0] of the
            // first row and extends [4].
            ArrayList row = new ArrayList();
            row.Add(new string[] { "", "钢筋24", "", zj.ToString(), dian.ToString(), heng, "" });
            row.Add(coords);
            row.Add(strd1.ToArray());
            row.Add(new string[] { "jgt_1" });
            return row;
        }
        /// <summary>
        /// Builds the bar schedule. It reads outline and the bar fields directly, so Draw must have
        /// built the geometry first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<object> WriteSheet()
        {
            List<object> lst = new List<object>();
            int maxJJ = stairWidth - 100;
            int dian = UtilityB.GetSL(maxJJ, bar1.JJ, 0.3);
            Point2d[] pll0 = null;//临时保存，计算不需要绘制间距
            double[] jin0 = null;
            double[] jin1 = null;
            Point2d[] pll1 = null;
            double[] jin2 = null;
            double[] jin3 = null;
            Point2d[] pll2 = null;
            double[] jin4 = null;
            double[] jin5 = null;
            // Recomputes the three shapes into locals using extraBar.ZJ for both the length
            // expression and bar2's hook. pll0 is bar2's shape, pll2 bar1's and pll1 the middle
            // bar's, and jin4 stays null.
            BuildBars(ref pll0, ref jin0, ref jin1, ref pll2, ref jin2, ref jin3,
                ref pll1, ref jin4, ref jin5, (int)extraBar.ZJ, (int)extraBar.ZJ);
            // When extraBar differs from bar1's spec, two of the count move to separate rows drawn
            // with extraBar.
            if (extraBar != bar1.JBZJ)
                dian -= 2;
            if (dian > 0)
            {
                // bar1's path and the middle path share bar1's spec, count and label.
                lst.Add(BuildBarRow(bar1Pts, bar1Start, bar1End, dian, bar1.JBZJ, "边梁1 " + bar1.JJ, false));
                lst.Add(BuildBarRow(midPts, midStart, midEnd, dian, bar1.JBZJ, "边梁1 " + bar1.JJ, false));
            }
            if (extraBar != bar1.JBZJ)
            {
                lst.Add(BuildBarRow(pll2, jin2, jin3, 2, extraBar, "边剩余", false));
                lst.Add(BuildBarRow(pll1, jin4, jin5, 2, extraBar, "边剩余", false));
            }

            dian = UtilityB.GetSL(maxJJ, bar2.JJ, 0.3);
            if (extraBar != bar2.JBZJ)
                dian -= 2;
            if (dian > 0)
                lst.Add(BuildBarRow(bar2Pts, bar2Start, bar2End, dian, bar2.JBZJ, "边梁2 " + bar2.JJ, false));
            if (extraBar != bar2.JBZJ)
                lst.Add(BuildBarRow(pll0, jin0, jin1, 2, extraBar, "边剩余", true));
            // The middle-bar count doubles the GetSL result over the sloped length from outline[0]
            // to outline[1], then adds double the result over the horizontal span to outline[3].X.
            dian = UtilityB.GetSL((int)(outline[0] - outline[1]).Length(), middleBar.JJ, 0.3) * 2;
            dian += UtilityB.GetSL((int)outline[3].X, middleBar.JJ, 0.3) * 2;
            maxJJ = stairWidth - rebarSize * 2;
            // With slab 140, rebar 20 and stairWidth 1500: lend1=100 and the length reads
            // "100/50+1460/150+100". A lend1 of 30 or less uses just "1460".
            int lend1 = slabThickness - rebarSize * 2;//长度
            if (lend1 > 30)
                lst.Add(new string[] { "", "钢筋24", lend1 + "/50+" + maxJJ + "/150+" + lend1, middleBar.JBZJ.ToString(), dian.ToString(), "中间梁 " + middleBar.JJ, "" });
            else
                lst.Add(new string[] { "", "钢筋24", maxJJ.ToString(), middleBar.JBZJ.ToString(), dian.ToString(), "中间梁 " + middleBar.JJ, "" });

            if (lst.Count == 0)
                return null;
            // The first row's first cell gets the title, plus a quantity suffix when quantity
            // exceeds 1.
            if (lst[0] is string[])
                (lst[0] as string[])[0] = title + (quantity > 1 ? "|数量(" + quantity + ")重复" : "");
            else
                (((lst[0] as ArrayList)[0]) as string[])[0] = title + (quantity > 1 ? "|数量(" + quantity + ")重复" : "");
            // Each row's count gets "*quantity" appended, e.g. "12*3". Rows are either a bare
            // header array or an ArrayList starting with one.
            if (quantity > 1)
            {
                for (int i = 0; i < lst.Count; i++)
                {
                    if (lst[i] is string[])
                    {
                        string[] ary = lst[i] as string[];
                        ary[4] = ary[4] + "*" + quantity;
                    }
                    else
                    {
                        string[] ary = ((lst[i] as ArrayList)[0]) as string[];
                        ary[4] = ary[4] + "*" + quantity;
                    }
                }
            }
            return lst;
        }
        /// <summary>
        /// Writes format version 1. ReadFiele must read the fields back in exactly this order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void WriteFiele(SnowFile f)
        {
            base.WriteFiele(f);

            f.WriteInt16(1);
            f.WritePoint2d(drawPt);
            f.WriteString(title);
            f.WriteString(lengthText);
            f.WriteInt32(quantity);
            f.WriteInt32(stepCount);
            f.WriteInt32(rebarSize);
            f.WriteByte((byte)flags);
            f.WriteInt32(beamWidth);
            f.WriteInt32(beamDepth);
            f.WriteInt32(platformThickness);
            f.WriteInt32(platformWidth);
            f.WriteInt32(slabThickness);
            f.WriteInt32(stairWidth);
            f.WriteFloat(stepWidth);
            // stepHeights is stored as a count byte followed by one or two floats.
            f.WriteByte((byte)stepHeights.Length);
            f.WriteFloat(stepHeights[0]);
            if (stepHeights.Length > 1)
                f.WriteFloat(stepHeights[1]);
            bar1.Write(f);
            bar2.Write(f);
            extraBar.Write(f);
            middleBar.Write(f);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ReadFiele(SnowFile f)
        {
            base.ReadFiele(f);
            // Version 0 data has no flags byte, so flags keeps its current value.
            int ver = f.ReadInt16();
            drawPt = f.ReadPoint2d();
            title = f.ReadString();
            lengthText = f.ReadString();
            quantity = f.ReadInt32();
            stepCount = f.ReadInt32();
            rebarSize = f.ReadInt32();
            if (ver > 0)
                flags = f.ReadByte();
            beamWidth = f.ReadInt32();
            beamDepth = f.ReadInt32();
            platformThickness = f.ReadInt32();
            platformWidth = f.ReadInt32();
            slabThickness = f.ReadInt32();
            stairWidth = f.ReadInt32();
            stepWidth = f.ReadFloat();
            // Any count other than 1 or 2 leaves stepHeights as it was and reads no floats.
            int count = f.ReadByte();
            if (count == 1)
                stepHeights = new float[] { f.ReadFloat() };
            else if (count == 2)
                stepHeights = new float[] { f.ReadFloat(), f.ReadFloat() };
            bar1 = JB_ZJ_JJ.Read(f);
            bar2 = JB_ZJ_JJ.Read(f);
            extraBar = f.ReadObject<JB_ZJ>();
            middleBar = JB_ZJ_JJ.Read(f);
        }
        /// <summary>
        /// Only the insertion point goes through the matrix; the drawn sizes and orientation are
        /// unaffected.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Transform(Matrax3d m)
        {
            drawPt = drawPt.Transform(m);
        }

        /// <summary>
        /// Offers one checkbox grip below the title block, holding the mirror state under data 1.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void GetGripPoints(List<Grip> grips)
        {
            CheckBoxGrip cbg = new CheckBoxGrip(new Point2d(drawPt.X + (platformWidth + RunLength()) / 2 - 100, drawPt.Y - 900), "±0.000平", 100, Mirrored, 1, false);
            grips.Add(cbg);
        }
        /// <summary>
        /// Toggling the checkbox grip with data 1 sets Mirrored to its checked state. Offsets and
        /// other grips are ignored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            if (g is CheckBoxGrip)
            {
                CheckBoxGrip cbg = g as CheckBoxGrip;
                if ((int)cbg.Data == 1)
                    Mirrored = cbg.Checked;
            }
        }
    }
}
