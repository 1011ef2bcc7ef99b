/*
 * Models a cap on a square column as an editable drawing entity: a central column rectangle with
 * up to four corner arms, drawn as a plan, a section with dimensions and rebar, and a 3D preview.
 * All shape state is in a few small arrays (xSizes, ySizes, heights, hooks, arms) plus four
 * nullable Notch gaps. ReceiveInput and grip drags change that state, and every other method reads
 * it directly, so changes show up at the next draw. MoveGripPoints keeps each gap in step with its
 * two bordering arms. The Get* methods compute bars in a column-centred frame; WriteSheet groups
 * them into schedule rows and DoubleClickEdit feeds them to a 3D viewer.
 */
using Snow;
using Grand;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace EvroZo
{
    /// <summary>
    /// 桩帽1型
    /// </summary>
    public class PillarHat_1 : Entity
    {
        /// <summary>
        /// Insertion point in world coordinates. Draw translates everything by it and GetGripPoints
        /// adds it to grip positions. Transform moves only this point, so no size array is ever
        /// scaled or rotated by a transform.
        /// </summary>
        public Point2d inPoint;
        /// <summary>
        /// Index 0 is how far each arm reaches past the central rectangle along plan X. Index 1 is
        /// the rectangle's width. Edits through ReceiveInput keep both at 100 or more.
        /// </summary>
        int[] xSizes;//挑臂长、墩宽
        /// <summary>
        /// Same layout as xSizes but along plan Y: index 0 is the arm reach and index 1 is the
        /// rectangle's depth. Index 0 also lifts the whole plan in Draw when a bottom arm exists.
        /// </summary>
        int[] ySizes;//挑臂长、墩高
        /// <summary>
        /// Section sizes, top down: [0] a band above the slab, [1] the slab thickness that holds
        /// the top bars and stirrups, [2] the vertical drop of the sloped underside, [3] its
        /// horizontal run out from the column face. Edits through ReceiveInput keep [3] no larger
        /// than xSizes[0].
        /// </summary>
        int[] heights;//顶距、板厚、斜面高、斜面宽
        /// <summary>
        /// Arm flags by plan corner: 0 bottom-left, 1 bottom-right, 2 top-right, 3 top-left. After
        /// MoveGripPoints at least one is true and a lone diagonal pair never remains.
        /// </summary>
        bool[] arms;//四个角是否有挑臂
        /// <summary>
        /// Eight bar-end lengths. [0] is the upturn and [1] the tail where a top bar ends in an
        /// arm; the sign of [1] flips the tail's direction. [6] and [7] do the same for an end
        /// stopped inside the column or at a gap. [2] and [4] extend the sloped bar at its upper
        /// and lower ends, and [3] and [5] are the legs at those ends.
        /// </summary>
        int[] hooks;//钢筋弯钩及斜筋尺寸
        /// <summary>
        /// Spec for the horizontal bars drawn across the slope. Its SL and JJ values are reconciled
        /// into a count and a spacing in Draw and GetSlopeBars. Index 12 edits it.
        /// </summary>
        SL_JB_ZJ_JJ slopeBars;
        /// <summary>
        /// Spec of the top bars running along plan X. Its JJ is the step between bars in
        /// GetTopLongBars, and its ZJ moves the stirrup outline inward. Index 9 edits it.
        /// </summary>
        JB_ZJ_JJ topLongBars;
        /// <summary>
        /// Spec of the top bars running along plan Y, stepped by its JJ in GetTopTransBars. Index
        /// 10 edits it.
        /// </summary>
        JB_ZJ_JJ topTransBars;
        /// <summary>
        /// Spec of the bars laid down the sloped faces. GetSideBars returns null unless its SL is
        /// at least 2. Index 11 edits it.
        /// </summary>
        SL_JB_ZJ sideBars;
        /// <summary>
        /// Spec of the stirrups inside the slab. Its SL is the loop count for stirrup layers and
        /// for the dots drawn in section. Index 31 edits it, and only files whose stored version is
        /// above 0 contain it.
        /// </summary>
        SL_JB_ZJ stirrupBars;
        /// <summary>
        /// Heading drawn in large text between the two views. WriteSheet also writes it into the
        /// first cell of the schedule. Index 13 rejects blank input.
        /// </summary>
        string title;
        /// <summary>
        /// Number of identical caps. When it is above 1, WriteSheet appends "x" and this number to
        /// every row's count column. Index 22 rejects 0 and the current value.
        /// </summary>
        uint copies;

        /// <summary>
        /// Builds a complete default cap with all four arms. With every arm present, no side has
        /// exactly one arm, so all four gaps start null, which is also the state MoveGripPoints
        /// would produce for this arm pattern.
        /// </summary>
        public PillarHat_1()
        {
            xSizes = new int[] { 1400, 600 };
            ySizes = new int[] { 1400, 600 };
            heights = new int[] { 450, 300, 550, 550 };
            arms = new bool[] { true, true, true, true };
            hooks = new int[] { 600, 200, 980, 300, 700, 300, 100, 0 };
            // The bar specs come from the spec types' explicit conversions from short text.
            // sideBars and stirrupBars use the same string cast that ReceiveInput index 11 applies
            // to user text.
            slopeBars = (SL_JB_ZJ_JJ)"C8";
            topLongBars = (JB_ZJ_JJ)"C9";
            topTransBars = (JB_ZJ_JJ)"D10";
            sideBars = (SL_JB_ZJ)"75";
            stirrupBars = (SL_JB_ZJ)"32";
            title = "横桥向";
            copies = 1;
            // Null gaps mean the full side is closed. Draw, the bar generators and WriteFiele each
            // test for null before reading a gap's value.
            leftGap = null;
            rightGap = null;
            bottomGap = null;
            topGap = null;
        }

        /// <summary>
        /// Draws in the entity's local frame: the plan above y=0, the section below it, then a text
        /// block near the origin. The number passed to EditText before each editable item is the
        /// ReceiveInput index that changes that value. For example, 5 comes before heights[0]'s
        /// dimension and 31 before the stirrup spec.
        /// </summary>
        public override void Draw(Geometry g)
        {

            // PushMatrix and the final PopMatrix bracket the whole method, so the translation to
            // inPoint applies only to this entity. Any early return added here would leave the
            // matrix pushed.
            g.PushMatrix();
            g.Translated(inPoint.To3d());

            g.SetColor(255, 255, 255);
            // One dimension style is reused for every dimension. TextHeight is raised from 100 to
            // 200 before the main size dimensions and is not lowered again.
            DimType dim = new DimType();
            dim.ArrowType = 1;
            dim.TextHeight = 100;
            dim.ArrowSize = 50;
            // A quarter turn, used for vertical dimensions and for text written along vertical bar
            // legs.
            double angle = Math.PI / 2;

            // Plan base height. With a bottom arm, the rectangle is lifted by the arm reach, so
            // the arm's bottom edge lands at 650. Defaults: 650 + 1400 = 2050, so the rectangle
            // spans y 2050 to 2650 and the bottom arms reach down to 650.
            double y = 650;
            if (arms[0] || arms[1])
            {
                y += ySizes[0];
            }
            // Plan X is symmetric about 0. The rectangle spans -half_width to +half_width, and
            // each arm adds xSizes[0] beyond that.
            double half_width = xSizes[1] / 2;
            double y2 = y + ySizes[1];



            // The central rectangle is always drawn closed. Arms are open three-point outlines
            // whose ends meet this rectangle's sides or the neighbouring arm's outline.
            Point2d[] pp1 = new Point2d[]{
                  new Point2d(-half_width, y),
                  new Point2d(half_width, y),
                  new Point2d(half_width, y2),
                  new Point2d(-half_width, y2)
              };
            g.DrawPolyline(pp1, true);
            // Bottom-left arm: from a point on the left side, down to the outer corner, then right
            // along the bottom. With a gap on that side, the outline stops at the gap's near edge.
            // Otherwise it stops at the side's midline (x=0, or half the rectangle depth), where
            // the neighbouring arm's outline starts.
            if (arms[0])
            {

                double a1 = bottomGap != null ? -half_width + bottomGap.Value.Offset : 0;
                double a2 = leftGap != null ? y + leftGap.Value.Offset : y + ySizes[1] / 2;
                Point2d[] pp2 = new Point2d[]{
                  new Point2d(-half_width - xSizes[0], a2),
                  new Point2d(-half_width - xSizes[0], y - ySizes[0]),
                  new Point2d(a1, y - ySizes[0]),
              };
                g.DrawPolyline(pp2, false);
            }
            if (arms[1])
            {

                // Bottom-right arm mirrors the left one. On the bottom it stops at the far edge of
                // the bottom gap (Offset + Width). On the right side it stops at the right gap's
                // start.
                double a1 = bottomGap != null ? -half_width + bottomGap.Value.Offset + bottomGap.Value.Width : 0;
                double a2 = rightGap != null ? y + rightGap.Value.Offset : y + ySizes[1] / 2;
                Point2d[] pp2 = new Point2d[]{
                  new Point2d(half_width + xSizes[0], a2),
                  new Point2d(half_width + xSizes[0], y - ySizes[0]),
                  new Point2d(a1, y - ySizes[0]),
              };
                g.DrawPolyline(pp2, false);
            }
            // Top-right arm: its side point is the right gap's far edge and its top point the top
            // gap's far edge. Without gaps, both fall back to the midlines.
            if (arms[2])
            {

                double a1 = topGap != null ? -half_width + topGap.Value.Offset + topGap.Value.Width : 0;
                double a2 = rightGap != null ? y + rightGap.Value.Offset + rightGap.Value.Width : y + ySizes[1] / 2;
                Point2d[] pp2 = new Point2d[]{
                  new Point2d(half_width + xSizes[0], a2),
                  new Point2d(half_width + xSizes[0], y2 + ySizes[0]),
                  new Point2d(a1, y2 + ySizes[0]),
              };
                g.DrawPolyline(pp2, false);

            }
            // Top-left arm, stopping at the top gap's start and at the left gap's far edge, so
            // together the four outlines leave exactly the gap openings.
            if (arms[3])
            {

                double a1 = topGap != null ? -half_width + topGap.Value.Offset : 0;
                double a2 = leftGap != null ? y + leftGap.Value.Offset + leftGap.Value.Width : y + ySizes[1] / 2;
                Point2d[] pp2 = new Point2d[]{
                  new Point2d(-half_width - xSizes[0], a2),
                  new Point2d(-half_width - xSizes[0], y2 + ySizes[0]),
                  new Point2d(a1, y2 + ySizes[0]),
              };

                g.DrawPolyline(pp2, false);
            }
            // Each gap gets two extension lines reaching 100 past the arm edge, then two chained
            // dimensions: corner to gap start (Offset) and across the gap (Width). Left uses
            // indices 23/24, right 25/26, bottom 27/28 and top 29/30. These are the only places
            // those indices are emitted.
            if (leftGap != null)
            {
                g.DrawLine(new Point2d(-half_width - xSizes[0] - 100, y + leftGap.Value.Offset), new Point2d(-half_width, y + leftGap.Value.Offset));

                g.DrawLine(new Point2d(-half_width - xSizes[0] - 100, y + leftGap.Value.End), new Point2d(-half_width, y + leftGap.Value.End));
                g.EditText(23);
                //尺寸线的基点就是引出线的终点
                g.DrawRotatedDim(dim, new Point2d(-half_width, y), new Point2d(-half_width, y + leftGap.Value.Offset), new Point2d(-half_width - 300, y + leftGap.Value.Offset), null, angle);
                g.EditText(24);
                g.DrawRotatedDim(dim, new Point2d(-half_width, y + leftGap.Value.Offset), new Point2d(-half_width, y + leftGap.Value.End), new Point2d(-half_width - 300, y + leftGap.Value.End), null, angle);

            }
            // Right gap, measured up the right side from the rectangle's bottom at y, with
            // dimensions placed 300 outside the face.
            if (rightGap != null)
            {
                g.DrawLine(new Point2d(+half_width + xSizes[0] + 100, y + rightGap.Value.Offset), new Point2d(+half_width, y + rightGap.Value.Offset));
                g.DrawLine(new Point2d(+half_width + xSizes[0] + 100, y + rightGap.Value.End), new Point2d(+half_width, y + rightGap.Value.End));

                g.EditText(25);
                g.DrawRotatedDim(dim, new Point2d(+half_width, y), new Point2d(+half_width, y + rightGap.Value.Offset), new Point2d(+half_width + 300, y + rightGap.Value.Offset), null, angle);
                g.EditText(26);
                g.DrawRotatedDim(dim, new Point2d(+half_width, y + rightGap.Value.Offset), new Point2d(+half_width, y + rightGap.Value.End), new Point2d(+half_width + 300, y + rightGap.Value.End), null, angle);

            }

            // Bottom gap, measured along X from the rectangle's left face, with its dimensions 300
            // below the rectangle's bottom edge.
            if (bottomGap != null)
            {
                g.DrawLine(new Point2d(-half_width + bottomGap.Value.Offset, y - ySizes[0] - 100), new Point2d(-half_width + bottomGap.Value.Offset, y));
                g.DrawLine(new Point2d(-half_width + bottomGap.Value.End, y - ySizes[0] - 100), new Point2d(-half_width + bottomGap.Value.End, y));



                g.EditText(27);
                g.DrawRotatedDim(dim, new Point2d(-half_width, y),
                            new Point2d(-half_width + bottomGap.Value.Offset, y),
                    new Point2d(-half_width + bottomGap.Value.Offset, y - 300), null, 0);
                g.EditText(28);
                g.DrawRotatedDim(dim, new Point2d(-half_width + bottomGap.Value.Offset, y),
                            new Point2d(-half_width + bottomGap.Value.End, y),
                    new Point2d(-half_width + bottomGap.Value.End, y - 300), null, 0);

            }
            // Top gap, measured the same way along the top edge, with dimensions 300 above it.
            if (topGap != null)
            {

                g.DrawLine(new Point2d(-half_width + topGap.Value.Offset, y2 + ySizes[0] + 100), new Point2d(-half_width + topGap.Value.Offset, y2));
                g.DrawLine(new Point2d(-half_width + topGap.Value.End, y2 + ySizes[0] + 100), new Point2d(-half_width + topGap.Value.End, y2));
                g.EditText(29);

                g.DrawRotatedDim(dim, new Point2d(-half_width, y2),
                            new Point2d(-half_width + topGap.Value.Offset, y2),
                    new Point2d(-half_width + topGap.Value.Offset, y2 + 300), null, 0);
                g.EditText(30);
                g.DrawRotatedDim(dim, new Point2d(-half_width + topGap.Value.Offset, y2),
                            new Point2d(-half_width + topGap.Value.End, y2),
                    new Point2d(-half_width + topGap.Value.End, y2 + 300), null, 0);
            }
            // Main sizes in green with larger text. y1 puts the row of width dimensions 200 below
            // the lowest outline: below the bottom arms when either exists, otherwise just below
            // the rectangle.
            dim.TextHeight = 200;
            double y1 = y - ySizes[0] - 200;
            if (!arms[0] && !arms[1])
            {

                y1 += ySizes[0];
            }
            g.SetColor(Color.Lime);
            // The arm reach is dimensioned on each side only where an arm exists on that side.
            // Both dimensions carry index 1 because a single xSizes[0] serves every arm.
            if (arms[0] || arms[3])
            {
                g.EditText(1);
                g.DrawRotatedDim(dim, new Point2d(-half_width - xSizes[0], y1),
                          new Point2d(-half_width, y1),
                  new Point2d(-half_width, y1 - 300), null, 0);
            }

            g.EditText(2);
            g.DrawRotatedDim(dim, new Point2d(-half_width, y1),
                            new Point2d(half_width, y1),
                    new Point2d(half_width, y1 - 300), null, 0);
            g.EditText(1);
            if (arms[1] || arms[2])
            {
                g.DrawRotatedDim(dim, new Point2d(half_width, y1),
                       new Point2d(half_width + xSizes[0], y1),
               new Point2d(half_width + xSizes[0], y1 - 300), null, 0);
            }

            // y1 is reused as an X position: the column of height dimensions sits 200 left of
            // where the left arms' outer edge is, even when no left arm is drawn.
            y1 = -half_width - xSizes[0] - 200;

            // Arm reach along Y (index 3) is shown below and above the rectangle only where arms
            // exist there; the rectangle depth (index 4) is always shown.
            if (arms[0] || arms[1])
            {

                g.EditText(3);
                g.DrawRotatedDim(dim, new Point2d(y1, y - ySizes[0]),
                           new Point2d(y1, y),
                   new Point2d(y1 - 300, y), null, angle);
            }
            g.EditText(4);
            g.DrawRotatedDim(dim, new Point2d(y1, y),
                           new Point2d(y1, y + ySizes[1]),
                   new Point2d(y1 - 300, y + ySizes[1]), null, angle);


            if (arms[2] || arms[3])
            {
                g.EditText(3);
                g.DrawRotatedDim(dim, new Point2d(y1, y + ySizes[1]),
                           new Point2d(y1, y + ySizes[1] + ySizes[0]),
                   new Point2d(y1 - 300, y + ySizes[1] + ySizes[0]), null, angle);


            }
            // Section view: y starts at -650 and each step lowers it by the height just
            // dimensioned (5, 6, 7). The order of heights[0], heights[1] and heights[2] therefore
            // sets where each dimension lands.
            y = -650;
            y1 = -half_width - xSizes[0] - 200;
            g.EditText(5);
            g.DrawRotatedDim(dim, new Point2d(y1, y - heights[0]),
                           new Point2d(y1, y),
                   new Point2d(y1 - 300, y), null, angle);

            y -= heights[0];
            g.EditText(6);
            g.DrawRotatedDim(dim, new Point2d(y1, y - heights[1]),
                           new Point2d(y1, y),
                   new Point2d(y1 - 300, y), null, angle);
            y -= heights[1];
            g.EditText(7);
            g.DrawRotatedDim(dim, new Point2d(y1, y - heights[2]),
                           new Point2d(y1, y),
                   new Point2d(y1 - 300, y), null, angle);
            y -= heights[2];
            // Horizontal split at the foot of the slope: the run heights[3] next to the column
            // face, and the rest of the arm out to its edge. It is drawn on the left when a left
            // arm exists, otherwise on the right.
            if (arms[0] || arms[3])
            {

                g.DrawRotatedDim(dim, new Point2d(-half_width - xSizes[0], y),
                          new Point2d(-half_width - heights[3], y),
                  new Point2d(-half_width - heights[3], y - 200), null, 0);
                g.EditText(8);
                g.DrawRotatedDim(dim, new Point2d(-half_width - heights[3], y),
                          new Point2d(-half_width, y),
                  new Point2d(-half_width, y - 200), null, 0);
            }
            else
            {
                g.EditText(8);
                g.DrawRotatedDim(dim, new Point2d(half_width, y),
                          new Point2d(half_width + heights[3], y),
                  new Point2d(half_width + heights[3], y - 200), null, 0);
                g.DrawRotatedDim(dim, new Point2d(half_width + heights[3], y),
                       new Point2d(half_width + xSizes[0], y),
               new Point2d(half_width + xSizes[0], y - 200), null, 0);
            }
            g.SetColor(255, 255, 255);


            y = -650;

            if (arms[0] || arms[3])
            {
                double i = -half_width - xSizes[0];

                // i2 sets where the top line ends: at 0 when the other side also has arms, so the
                // two halves meet, or at the opposite column face when that side is a plain
                // vertical line.
                double i2 = arms[1] || arms[2] ? 0 : half_width;
                g.DrawLine(new Point2d(i - 600, y), new Point2d(i2, y));
                y -= heights[0];
                g.DrawLine(new Point2d(i - 600, y), new Point2d(i, y));
                g.DrawLine(new Point2d(i, y), new Point2d(i, y - heights[1]));
                y -= heights[1];
                // The flat underside stops heights[3] short of the column face. The next line
                // drops heights[2] over that run to meet the face. Defaults: run 550, drop 550.
                g.DrawLine(new Point2d(i, y), new Point2d(i + xSizes[0] - heights[3], y));
                g.DrawLine(new Point2d(i + xSizes[0] - heights[3], y), new Point2d(-half_width, y - heights[2]));
                g.DrawLine(new Point2d(-half_width, y - heights[2]), new Point2d(-half_width, y - heights[2] - xSizes[1] * 2));
            }
            else
            {
                g.DrawLine(new Point2d(-half_width, y), new Point2d(-half_width, y - heights[0] - heights[1] - heights[2] - xSizes[1] * 2));
            }
            y = -650;
            if (arms[1] || arms[2])
            {

                double i = half_width + xSizes[0];

                double i2 = arms[0] || arms[3] ? 0 : -half_width;
                g.DrawLine(new Point2d(i + 600, y), new Point2d(i2, y));
                y -= heights[0];
                g.DrawLine(new Point2d(i + 600, y), new Point2d(i, y));
                g.DrawLine(new Point2d(i, y), new Point2d(i, y - heights[1]));
                y -= heights[1];
                g.DrawLine(new Point2d(i, y), new Point2d(i - xSizes[0] + heights[3], y));
                g.DrawLine(new Point2d(i - xSizes[0] + heights[3], y), new Point2d(half_width, y - heights[2]));
                g.DrawLine(new Point2d(half_width, y - heights[2]), new Point2d(half_width, y - heights[2] - xSizes[1] * 2));
            }
            else
            {
                g.DrawLine(new Point2d(half_width, y), new Point2d(half_width, y - heights[0] - heights[1] - heights[2] - xSizes[1] * 2));
            }

            // Red top bar in section, only when the slab has thickness. It sits 25 above the slab
            // underside and 25 inside the outline at each end.
            g.SetColor(255, 0, 0);
            if (heights[1] > 0)
            {
                // Bar level with defaults: -650 - 450 - 300 + 25 = -1375.
                y = -650 - heights[0] - heights[1] + 25;
                double x1 = -half_width + 25;
                double x2 = half_width - 25;
                if (arms[0] || arms[3])
                {
                    x1 -= xSizes[0];
                }
                if (arms[1] || arms[2])
                {
                    x2 += xSizes[0];
                }
                List<Point2d> p1 = new List<Point2d>();
                // Left end: with no left arm, the end is a stopped end, with a hooks[6] upturn and
                // an optional hooks[7] tail pointing inward. With a left arm, it uses hooks[0] and
                // a tail of hooks[1], which points outward when positive. A zero tail adds no
                // point, so the polyline has fewer vertices.
                if (!arms[0] && !arms[3])
                {
                    if (System.Math.Abs(hooks[6]) > 0)
                    {
                        p1.Add(new Point2d(x1 + hooks[7], y + hooks[6]));
                    }
                    p1.Add(new Point2d(x1, y + hooks[6]));
                }
                else
                {

                    if (System.Math.Abs(hooks[1]) > 0)
                    {
                        p1.Add(new Point2d(x1 - hooks[1], y + hooks[0]));
                    }
                    p1.Add(new Point2d(x1, y + hooks[0]));
                }


                p1.Add(new Point2d(x1, y));
                p1.Add(new Point2d(x2, y));
                // Right end, the mirror of the left: tails point the opposite way in X.
                if (!arms[1] && !arms[2])
                {
                    p1.Add(new Point2d(x2, y + hooks[6]));
                    if (System.Math.Abs(hooks[1]) > 0)
                    {
                        p1.Add(new Point2d(x2 - hooks[7], y + hooks[6]));
                    }
                }
                else
                {
                    p1.Add(new Point2d(x2, y + hooks[0]));
                    if (System.Math.Abs(hooks[1]) > 0)
                    {
                        p1.Add(new Point2d(x2 + hooks[1], y + hooks[0]));
                    }
                }
                g.DrawPolyline(p1, 20, false);
                g.SetColor(Color.Cyan);
                // Cyan length labels. hooks[0]/[1] go beside an end that reaches an arm (left
                // preferred), with indices 14/15. hooks[6]/[7] go beside a stopped end, with
                // indices 20/21. Tails are printed as absolute values because their sign only sets
                // direction.
                if (arms[0] || arms[3])
                {

                    g.EditText(14);
                    g.DrawString(hooks[0].ToString(), new Point3d(x1 + 10, y + hooks[0] / 2, 0), 100, angle, 0.7, 9);
                    if (System.Math.Abs(hooks[1]) > 0)
                    {
                        g.EditText(15);
                        g.DrawString((System.Math.Abs(hooks[1])).ToString(), new Point3d(x1 - hooks[1] / 2, y + hooks[0] - 10, 0), 100, 0, 0.7, 9);
                    }
                }
                else
                {
                    g.EditText(14);
                    g.DrawString(hooks[0].ToString(), new Point3d(x2 - 10, y + hooks[0] / 2, 0), 100, angle, 0.7, 1);
                    if (System.Math.Abs(hooks[1]) > 0)
                    {
                        g.EditText(15);
                        g.DrawString((System.Math.Abs(hooks[1])).ToString(), new Point3d(x2 + hooks[1] / 2, y + hooks[0] - 10, 0), 100, 0, 0.7, 9);
                    }
                }
                if (!arms[0] && !arms[3])
                {
                    g.EditText(20);
                    g.DrawString(hooks[6].ToString(), new Point3d(x1 - 35, y + hooks[6] / 2, 0), 100, angle, 0.7, 1);
                    if (System.Math.Abs(hooks[7]) > 0)
                    {
                        g.EditText(21);
                        g.DrawString((System.Math.Abs(hooks[7])).ToString(), new Point3d(x1 + hooks[7] / 2, y + hooks[6] + 10, 0), 100, 0, 0.7, 1);
                    }
                }
                else if (!arms[1] && !arms[2])
                {
                    g.EditText(20);
                    g.DrawString(hooks[6].ToString(), new Point3d(x2 + 135, y + hooks[6] / 2, 0), 100, angle, 0.7, 1);
                    if (System.Math.Abs(hooks[7]) > 0)
                    {
                        g.EditText(21);
                        g.DrawString((System.Math.Abs(hooks[7])).ToString(), new Point3d(x2 - hooks[7] / 2, y + hooks[6] + 10, 0), 100, 0, 0.7, 1);
                    }
                }
                // Magenta leader to the top bar carrying both top-bar specs (indices 10 and 9) and
                // fixed captions. It is placed on the right when the left has no arm, otherwise on
                // the left, with text alignment flipped to match.
                g.SetColor(Color.Magenta);
                if (!arms[0] && !arms[3])
                {


                    double lft = half_width + heights[3] - 200;
                    Point2d[] p = new Point2d[]{
                  new Point2d(lft,y),
                  new Point2d(lft-200,y+200),
                   new Point2d(lft-700,y+200),
              };
                    g.DrawPolyline(p, 0, false);
                    g.EditText(10);
                    g.DrawString(topTransBars.RepString, new Point3d(lft - 300, y + 210, 0), 100, 0, 0.7, 2);
                    g.EditText(9);
                    g.DrawString(topLongBars.RepString, new Point3d(lft - 300, y + 320, 0), 100, 0, 0.7, 2);
                    g.DrawString("桩身配筋", new Point3d(lft - 300, y + 210, 0), 100, 0, 0.7, 0);
                    g.DrawString("结构说明", new Point3d(lft - 300, y + 320, 0), 100, 0, 0.7, 0);
                    // Stirrup dots on the far arm edge: heights[1] minus 60 is split into
                    // stirrupBars.SL equal steps, with one dot per step. Example heights[1]=300,
                    // SL 4: step 60, dots at y+85, y+145, y+205, y+265, where y is the bar line.
                    if (heights[1] > 60)
                    {

                        double intval = (double)(heights[1] - 60) / stirrupBars.SL;
                        double yyy = y + intval + 25;
                        double xx = half_width + xSizes[0] - 45;

                        for (int i = 0; i < stirrupBars.SL; i++)
                        {
                            g.FillCircle(new Point3d(xx, yyy, 0), 10);
                            yyy += intval;
                        }
                    }
                }
                else
                {


                    double lft = -half_width - heights[3] + 200;
                    Point2d[] p = new Point2d[]{
                  new Point2d(lft,y),
                  new Point2d(lft+200,y+200),
                   new Point2d(lft+700,y+200),
              };
                    g.DrawPolyline(p, 0, false);
                    g.EditText(10);
                    g.DrawString(topTransBars.RepString, new Point3d(lft + 300, y + 210, 0), 100, 0, 0.7, 0);
                    g.EditText(9);
                    g.DrawString(topLongBars.RepString, new Point3d(lft + 300, y + 320, 0), 100, 0, 0.7, 0);
                    g.DrawString("桩身配筋", new Point3d(lft + 300, y + 210, 0), 100, 0, 0.7, 2);
                    g.DrawString("结构说明", new Point3d(lft + 300, y + 320, 0), 100, 0, 0.7, 2);
                    if (heights[1] > 60)
                    {

                        double intval = (double)(heights[1] - 60) / stirrupBars.SL;
                        double yyy = y + intval + 25;
                        double xx = -half_width - xSizes[0] + 45;

                        for (int i = 0; i < stirrupBars.SL; i++)
                        {
                            g.FillCircle(new Point3d(xx, yyy, 0), 10);
                            yyy += intval;
                        }
                    }

                }
            }
            // Sloped-underside bar, drawn only when both the drop and the run exceed 10.
            g.SetColor(255, 0, 0);
            if (heights[2] > 10 && heights[3] > 10)
            {


                // po1 starts at the foot of the slope on the right column face. po2 starts on the
                // same face at slab-underside level. v1 runs up the slope from po1.
                Point2d po1 = new Point2d(half_width,
                    (-650 - heights[0] - heights[1] - heights[2]));
                Point2d po2 = new Point2d(half_width,
                  (-650 - heights[0] - heights[1]));
                Vector2d v1 = new Vector2d(heights[3], heights[2]);
                // The slope line is shifted sideways by Rotate90 of its vector times 25. po1 and
                // po2 then become the points where the shifted line crosses the column face and
                // the slab underside, so the bar runs parallel to the slope, inside the concrete.
                Line2d l1 = new Line2d(po1, v1);
                {
                    Vector2d jv = l1.Vector.Rotate90() * 25;
                    Point2d p2 = l1.Point + jv;
                    l1.Point = p2;
                }
                po1 = l1.IntersectPoint(new Line2d(po1, new Vector2d(0, 1)));
                po2 = l1.IntersectPoint(new Line2d(po2, new Vector2d(1, 0)));

                Vector2d v2 = l1.Vector;
                // The bar extends hooks[4] past po1 and hooks[2] past po2. Optional legs are
                // added: hooks[5] straight down at the lower end, hooks[3] along +X at the upper
                // end.
                Point2d p2_1 = po1 - v2 * hooks[4];
                Point2d p2_2 = po2 + v2 * hooks[2];
                List<Point2d> pp = new List<Point2d>();
                if (hooks[5] > 0)
                {
                    pp.Add(p2_1 - Vector2d.YAxis * hooks[5]);
                }
                pp.Add(p2_1);
                pp.Add(p2_2);
                if (hooks[3] > 0)
                {
                    pp.Add(p2_2 + Vector2d.XAxis * hooks[3]);
                }

                // The bar is drawn on the right if a right arm exists. Then the same list is
                // mirrored in X in place and drawn on the left. The right draw must come first,
                // because the mirroring overwrites pp.
                if (arms[1] || arms[2])
                {

                    g.DrawPolyline(pp, 20, false);
                }
                if (arms[0] || arms[3])
                {

                    for (int i = 0; i < pp.Count; i++)
                    {
                        pp[i] = pp[i] * new Vector2d(-1, 1);
                    }

                    g.DrawPolyline(pp, 20, false);
                }
                // Labels for hooks[2] to hooks[5] (indices 16 to 19) follow the bar along v2's
                // angle. They go on the right when a right arm exists, otherwise mirrored to the
                // left with the angle negated.
                g.SetColor(Color.Cyan);
                if (arms[1] || arms[2])
                {


                    g.EditText(16);
                    g.DrawString(hooks[2].ToString(),
                        (po2 + v2 * hooks[2] / 2 + v2.Rotate90() * 20).To3d(),
                        100, v2.Angle(), 0.7, 1);
                    if (hooks[3] > 0)
                    {
                        g.EditText(17);
                        g.DrawString(hooks[3].ToString(), (p2_2 + Vector2d.XAxis * hooks[3] / 2 + Vector2d.YAxis * 20).To3d(), 100, 0, 0.7, 1);
                    }
                    g.EditText(18);
                    g.DrawString(hooks[4].ToString(), (po1 - v2 * hooks[4] / 2 + v2.Rotate90() * 20).To3d(), 100, v2.Angle(), 0.7, 1);
                    if (hooks[5] > 0)
                    {
                        g.EditText(19);
                        g.DrawString(hooks[5].ToString(), (p2_1 - Vector2d.YAxis * hooks[5] / 2 - Vector2d.XAxis * 20).To3d(), 100, angle, 0.7, 1);
                    }
                }
                else
                {
                    g.EditText(16);
                    g.DrawString(hooks[2].ToString(),
                            ((po2 + v2 * hooks[2] / 2 + v2.Rotate90() * 20)
                            * new Vector2d(-1, 1)).To3d(),
                            100, -v2.Angle(), 0.7, 1);
                    if (hooks[3] > 0)
                    {
                        g.EditText(17);
                        g.DrawString(hooks[3].ToString(), ((p2_2 + Vector2d.XAxis * hooks[3] / 2 + Vector2d.YAxis * 20) * new Vector2d(-1, 1)).To3d(), 100, 0, 0.7, 1);
                    }
                    g.EditText(18);
                    g.DrawString(hooks[4].ToString(), ((po1 - v2 * hooks[4] / 2 + v2.Rotate90() * 20) * new Vector2d(-1, 1)).To3d(), 100, -v2.Angle(), 0.7, 1);
                    if (hooks[5] > 0)
                    {
                        g.EditText(19);
                        g.DrawString(hooks[5].ToString(),
                            ((p2_1 - Vector2d.YAxis * hooks[5] / 2 + Vector2d.XAxis * 20) * new Vector2d(-1, 1)).To3d()
                            , 100, angle, 0.7, 1);
                    }

                }
                // Leader and text for the sloped-face bar spec (index 11). It starts 150 up the
                // slope from po2 and goes up 400, then turns 250 toward the column, mirrored when
                // there is no right arm.
                g.SetColor(Color.Magenta);
                g.EditText(11);
                if (arms[1] || arms[2])
                {

                    Point2d lp = po2 + v2 * 150;
                    Point2d[] pp2 = new Point2d[]{
                            lp,
                  new Point2d(lp.X,lp.Y+400),

                   new Point2d(lp.X-250,lp.Y+400),
                  };
                    g.DrawPolyline(pp2, 0, false);
                    g.DrawString(sideBars.RepString, new Point3d(lp.X, lp.Y + 420, 0), 100, 0, 0.7, 2);
                }
                else
                {

                    Point2d lp = po2 + v2 * 150;
                    lp.X = -lp.X;
                    Point2d[] pp2 = new Point2d[]{
                            lp,
                  new Point2d(lp.X,lp.Y+400),

                   new Point2d(lp.X+250,lp.Y+400),
                  };
                    g.DrawPolyline(pp2, 0, false);
                    g.DrawString(sideBars.RepString, new Point3d(lp.X, lp.Y + 420, 0), 100, 0, 0.7, 0);
                }
                g.SetColor(255, 0, 0);
                // Horizontal bars across the slope, drawn when either SL or JJ of slopeBars is
                // positive.
                if (slopeBars.SL > 0 || slopeBars.JJ > 0)
                {
                    int h = heights[2];
                    int sl = (int)slopeBars.SL;
                    int jj = (int)slopeBars.JJ;

                    // Count and spacing over h = heights[2]. With no spacing given, spacing =
                    // h/(count+1), but at least 50. With no count given, count = h/spacing - 1,
                    // and spacing is forced to 50 if that exceeds 50. Example h=550: count 4 gives
                    // spacing 110; count 20 gives 26, so spacing 50 and count 10; spacing 100
                    // gives count 4. When both are given, both are used unchanged.
                    if (jj == 0)
                    {
                        jj = h / (sl + 1);
                        if (jj < 50)
                        {
                            jj = 50;
                            sl = h / jj - 1;
                        }
                    }
                    else if (sl == 0)
                    {
                        sl = h / jj - 1;
                        if (sl > 50)
                        {
                            jj = 50;
                            sl = h / jj - 1;
                        }
                    }

                    // miny = 1/v2.Y. Multiplying a vector by jj*miny scales it by the factor that
                    // would turn v2's own Y component into jj.
                    double miny = 1 / v2.Y;

                    //点
                    Point2d p3_1 = po2 + v2.R() * (jj * miny * 0.75);

                    // The first bar sits 0.75 of a step from po2, and each later bar is a full
                    // step further on, matching GetSlopeBars, which starts at -jj*0.75. Each bar
                    // is a horizontal line at p3_1's height: across both slopes when both sides
                    // have arms, otherwise from the sloped side to 30 inside the opposite column
                    // face.
                    for (; sl > 0; sl--)
                    {
                        if (arms[0] || arms[3])
                        {

                            if (arms[1] || arms[2])
                            {
                                g.DrawPolyline(new Point2d[] { p3_1, p3_1 * new Vector2d(-1, 1) }, 20, false);
                                p3_1 += v2.R() * jj * miny;
                                continue;
                            }
                        }
                        if (arms[0] || arms[3])
                        {
                            g.DrawPolyline(new Point2d[] { p3_1 * new Vector2d(-1, 1), new Point2d(half_width - 30, p3_1.Y) }, 20, false);
                        }
                        else if (arms[1] || arms[2])
                        {
                            g.DrawPolyline(new Point2d[] { new Point2d(-half_width + 30, p3_1.Y), p3_1 }, 20, false);
                        }
                        p3_1 += v2.R() * jj * miny;

                    }
                }
                // Leader for the slope-bar spec (index 12): a vertical line at x=0 through the
                // slope height, and a horizontal line from its middle. The line goes right when a
                // left arm exists (further when a right arm also exists), otherwise left.
                g.SetColor(Color.Magenta);
                y = -650 - heights[0] - heights[1];
                Point2d pp21 = new Point2d(0, y - heights[2] / 2 + 20);
                Point2d pp22 = new Point2d(0, y - heights[2]);
                g.DrawLine(new Point2d(0, y), pp22);

                g.EditText(12);
                //水平线
                if (arms[0] || arms[3])
                {

                    pp22 = new Point2d(half_width, pp21.Y);
                    if (arms[1] || arms[2])
                    {
                        pp22.X += heights[3] / 3 + 200;
                    }
                    g.DrawLine(pp21, new Point2d(pp22.X + 500, pp22.Y));
                    pp22.X += 100;
                    pp22.Y += 2;

                    g.DrawString(slopeBars.RepString, pp22.To3d(), 100, 0, 0.7, 0);
                }
                else
                {
                    g.DrawLine(pp21, new Point2d(-half_width - 500, pp21.Y));
                    g.DrawString(slopeBars.RepString, new Point3d(-half_width - 100, pp21.Y + 2, 0), 100, 0, 0.7, 2);
                }


            }

            // Yellow text block near the origin: the title (13), then a caption and value pair for
            // copies (22), and another for the stirrup spec (31). Each caption and its value share
            // one anchor point and differ only in the last argument of DrawString.
            g.SetColor(Color.Yellow);
            g.EditText(13);
            g.DrawString(title, new Point3d(0, -50, 0), 300, 0, 0.9, 9);
            g.DrawString("副本数量", new Point3d(-250, -500, 0), 100, 0, 0.9, 2);
            g.EditText(22);
            g.DrawString(copies.ToString(), new Point3d(-250, -500, 0), 100, 0, 0.9, 0);
            g.DrawString("横向钢筋", new Point3d(250, -500, 0), 100, 0, 0.9, 2);
            g.EditText(31);
            g.DrawString(stirrupBars.RepString, new Point3d(250, -500, 0), 100, 0, 0.9, 0);
            // Restores the matrix pushed at the start; it must stay the last call.
            g.PopMatrix();
        }
        /// <summary>
        /// 根绝输入的文本，设置距离对应得整体长、高
        /// 返回成功或者失败
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="dis"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        bool TrySetSize(string txt, int dis, ref int val)
        {
            // Parses with Val, drops the sign and truncates. It writes through the ref only when
            // the result is at least dis, so the caller's array element is untouched on failure.
            // Example: "-250" with dis 100 stores 250; "80" returns false.
            int value = (int)Math.Abs(txt.Val());
            if (value < dis)
            {
                return false;
            }

            val = value;
            return true;
        }
        /// <summary>
        ///根据编辑框文本设置对应得值 
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public override bool ReceiveInput(string txt, Object data)
        {
            // data is the index that Draw passed to EditText for the edited item. The return value
            // reports whether the input was taken. Ranges: 1–8 sizes, 9–12 and 31 bar specs, 13
            // title, 14–21 hook lengths, 22 copies, 23–30 gap offsets and widths.
            int index = (int)data;
            if (index == 1)
            {
                bool flag = TrySetSize(txt, 100, ref xSizes[0]);
                if (flag)
                {
                    // A shorter arm also shortens the slope run when less than 50 would be left
                    // beside it; integer division rounds it down. Example: reach set to 500 with
                    // run 550: 450 < 550, so run = 500/3*2 = 332.
                    if (xSizes[0] - 50 < heights[3])
                    {
                        heights[3] = xSizes[0] / 3 * 2;
                    }
                }
                return flag;
            }
            if (index == 2)
            {

                // Column width, column depth, arm reach along Y and heights[0] need at least 100.
                // heights[1] and heights[2] accept 0, which turns off the parts that test them
                // (top bars and stirrups, or the slope and its bars).
                return TrySetSize(txt, 100, ref xSizes[1]);

            }
            else if (index == 3)
            {
                return TrySetSize(txt, 100, ref ySizes[0]);
            }
            else if (index == 4)
            {
                return TrySetSize(txt, 100, ref ySizes[1]);
            }
            else if (index == 5)
            {
                return TrySetSize(txt, 100, ref heights[0]);
            }
            else if (index == 6)
            {
                return TrySetSize(txt, 0, ref heights[1]);
            }
            else if (index == 7)
            {
                return TrySetSize(txt, 0, ref heights[2]);
            }
            else if (index == 8)
            {
                // The slope run can be 0, but it is capped at the arm reach, so the slope never
                // extends past the arm's edge.
                bool flag = TrySetSize(txt, 0, ref heights[3]);
                if (flag)
                {
                    if (xSizes[0] < heights[3])
                    {
                        heights[3] = xSizes[0];
                    }
                }
                return flag;
            }
            else if (index == 9)
            {
                // Text is normalised by JB.Replace before parsing. If nothing can be extracted,
                // the old spec stays, but true is still returned.
                txt = JB.Replace(txt, true);
                JB_ZJ_JJ? jb = JB_ZJ_JJ.Extract(ref txt, false);
                if (jb != null)
                {
                    topLongBars = jb.Value;
                }
                return true;
            }
            else if (index == 10)
            {
                txt = JB.Replace(txt, true);
                JB_ZJ_JJ? jb = JB_ZJ_JJ.Extract(ref txt, false);
                if (jb != null)
                {
                    topTransBars = jb.Value;
                }
                return true;
            }
            else if (index == 11)
            {
                txt = JB.Replace(txt, true);
                // The cast result replaces sideBars only when it differs from the cast of a null
                // string. Either way the input counts as accepted.
                SL_JB_ZJ jb = (SL_JB_ZJ)txt;
                if (jb != (SL_JB_ZJ)(string)null)
                {
                    sideBars = jb;
                }
                return true;
            }
            else if (index == 12)
            {
                txt = JB.Replace(txt, true);
                SL_JB_ZJ_JJ? jb = SL_JB_ZJ_JJ.Create(ref txt, "");
                if (jb != null)
                {
                    slopeBars = jb.Value;
                }

                return true;
            }
            else if (index == 13)
            {
                // Blank titles are refused; others are stored trimmed.
                if (string.IsNullOrWhiteSpace(txt))
                {
                    return false;
                }
                title = txt.Trim();
                return true;
            }
            else if (index == 15)
            {
                // Index 15 is caught here, before the 14–21 range, so it only ever reaches
                // hooks[1]. Input equal to the current magnitude is refused. A negative entry
                // while the stored tail is negative is stored positive. Examples: stored 200,
                // "-200" gives -200; stored -200, "-300" gives 300; stored -200, "300" gives 300.
                index -= 14;
                int val = (int)txt.Val();
                if (val == Math.Abs(hooks[index]))
                {
                    return false;
                }
                if (val < 0 && hooks[index] < 0)
                {
                    val = -val;
                }
                hooks[index] = val;
                return true;
            }
            else if (index > 13 && index < 22)
            {
                // Indices 14 and 16–21 map to hooks[0] and hooks[2]..hooks[7]. Even slots hold
                // main lengths and odd slots hold tails or legs.
                index -= 14;

                if (index % 2 == 0)
                {
                    // One number replaces the slot if it differs and is at least 100. Several
                    // numbers set this slot and the next one: the first goes to this slot and the
                    // second to the next, except for hooks[4], where they swap. Example: index 18
                    // with "300 700" gives hooks[4]=700, hooks[5]=300.
                    uint[] uints = UtilityB.GetUInt(ref txt);
                    if (uints.Length == 0)
                    {
                        return false;
                    }
                    if (uints.Length == 1)
                    {
                        if (uints[0] == hooks[index] || uints[0] < 100)
                        {
                            return false;
                        }
                        hooks[index] = (int)uints[0];
                    }

                    else if (uints.Length > 1)
                    {

                        int a = (int)uints[index == 4 ? 1 : 0];
                        if (a < 100)
                        {
                            return false;
                        }
                        hooks[index] = a;
                        hooks[index + 1] = (int)(index == 4 ? uints[0] : uints[1]);
                    }
                }
                else
                {
                    // Odd slots (hooks[3], [5], [7]) take any non-negative value that differs from
                    // the current one. 0 removes that leg, since the drawing code tests these for
                    // being above zero.
                    int val = (int)txt.Val();

                    if (val == hooks[index])
                    {
                        return false;
                    }
                    if (val < 0)
                    {
                        return false;
                    }
                    hooks[index] = val;
                }
                return true;
            }
            else if (index == 22)
            {
                // Copies must be positive and different from the current count.
                uint val = (uint)txt.Val();
                if (val == 0 || val == copies)
                {
                    return false;
                }
                copies = val;
                return true;
            }
            else if (index > 22 && index < 31)
            {
                // Gap edits. Negatives are refused. Zero is refused only for even indices, the
                // widths (24, 26, 28, 30); a zero width would read back from a file as no gap,
                // since ReadFiele treats width 0 that way.
                int v = (int)txt.Val();
                if (v < 0)
                {
                    return false;
                }
                if (v == 0 && index % 2 == 0)
                {
                    return false;
                }
                // SetOffset and SetWidth return a new Notch, so the result is assigned back, and
                // flag reports whether the value changed. Draw emits these indices only for
                // non-null gaps, so the gap exists whenever its dimension was shown.
                bool flag = false;
                if (index == 23)
                {
                    leftGap = leftGap.Value.SetOffset(v, out flag);
                }
                else if (index == 24)
                {
                    leftGap = leftGap.Value.SetWidth(v, out flag);
                }
                else if (index == 25)
                {
                    rightGap = rightGap.Value.SetOffset(v, out flag);
                }
                else if (index == 26)
                {
                    rightGap = rightGap.Value.SetWidth(v, out flag);
                }
                else if (index == 27)
                {
                    bottomGap = bottomGap.Value.SetOffset(v, out flag);
                }
                else if (index == 28)
                {
                    bottomGap = bottomGap.Value.SetWidth(v, out flag);
                }
                else if (index == 29)
                {
                    topGap = topGap.Value.SetOffset(v, out flag);
                }
                else if (index == 30)
                {
                    topGap = topGap.Value.SetWidth(v, out flag);
                }
                return flag;
            }
            else if (index == 31)
            {
                // Unlike the other spec edits, this one returns true only when a spec was actually
                // extracted; otherwise control falls to the final false.
                txt = JB.Replace(txt, true);
                SL_JB_ZJ? jb = SL_JB_ZJ.Extract(ref txt, false);
                if (jb != null)
                {
                    stirrupBars = jb.Value;
                    return true;
                }
            }

            // Unhandled indices and an unparseable stirrup spec end here.
            return false;
        }

        /// <summary>
        /// An opening in one side of the central rectangle, measured from that side's start: Offset
        /// from the corner and Width across it. It is a value type, so its setters return changed
        /// copies instead of modifying the stored gap.
        /// </summary>
        struct Notch
        {
            public int Width;
            public int Offset;

            public Notch(int a, int b)
            {
                Width = a;
                Offset = b;
            }

            /// <summary>
            /// The single-length form centres a gap of half the side. Side 600: Width 300, Offset
            /// 150, End 450. MoveGripPoints uses it for newly created gaps.
            /// </summary>
            public Notch(int a)
            {
                Width = a / 2;
                Offset = Width / 2;
            }

            /// <summary>
            /// Far edge of the opening, measured from the same corner as Offset.
            /// </summary>
            public int End
            {
                get { return Offset + Width; }
            }

            /// <summary>
            /// Returns a copy with the new offset and reports whether it differed. The receiver
            /// itself is not changed.
            /// </summary>
            public Notch SetOffset(int a, out bool changed)
            {
                changed = Offset != a;
                return new Notch(Width, a);
            }

            public Notch SetWidth(int a, out bool changed)
            {
                changed = Width != a;
                return new Notch(a, Offset);
            }
        }

        /// <summary>
        /// One straight top bar in the column-centred plan frame: Start and End along the bar,
        /// Position across it. The hook flags choose hooks[0]/[1] or hooks[6]/[7] for each end. It
        /// is a class, so the trimming loops edit list entries in place.
        /// </summary>
        class BarLine
        {
            public int Start;
            public int End;
            public int Position;
            public bool StartHooked;
            public bool EndHooked;

            public BarLine(int start, int end, int position)
            {
                // Both ends start hooked; GetTopLongBars and GetTopTransBars clear a flag whenever
                // they move that end to a column face or gap edge.
                StartHooked = true;
                EndHooked = true;
                Start = start;
                End = end;
                Position = position;
            }
        }

        /// <summary>
        /// Gaps on each side of the rectangle: left between arms 0 and 3, right between 1 and 2,
        /// bottom between 0 and 1, top between 2 and 3. Left and right offsets run up from the
        /// rectangle's bottom face; bottom and top offsets run right from its left face.
        /// </summary>
        Notch? leftGap;
        Notch? rightGap;
        Notch? bottomGap;
        Notch? topGap;
        /// <summary>
        /// 尺寸线上的夹点
        /// </summary>
        /// <param name="grips"></param>
        public override void GetGripPoints(List<Grip> grips)
        {

            //初始位置
            double le = inPoint.Y + 650;
            // le repeats Draw's plan offset (650, plus ySizes[0] with a bottom arm) in world
            // coordinates, since grips are not under Draw's translation. There is one grip per
            // corner, with the corner index as its data: at the arm's outer corner when the arm
            // exists, otherwise at the rectangle's corner.
            if (arms[0] || arms[1])
            {
                le += ySizes[0];
            }
            double hhgh = xSizes[1] / 2;
            if (arms[0])
            {
                grips.Add(new Grip(this, new Point3d(inPoint.X - hhgh - xSizes[0], le - ySizes[0], 0), 0));
            }
            else
            {
                grips.Add(new Grip(this, new Point3d(inPoint.X - hhgh, le, 0), 0));
            }
            if (arms[1])
            {
                grips.Add(new Grip(this, new Point3d(inPoint.X + hhgh + xSizes[0], le - ySizes[0], 0), 1));
            }
            else
            {
                grips.Add(new Grip(this, new Point3d(inPoint.X + hhgh, le, 0), 1));
            }
            le += ySizes[1];
            if (arms[2])
            {
                grips.Add(new Grip(this, new Point3d(inPoint.X + hhgh + xSizes[0], le + ySizes[0], 0), 2));
            }
            else
            {
                grips.Add(new Grip(this, new Point3d(inPoint.X + hhgh, le, 0), 2));
            }
            if (arms[3])
            {
                grips.Add(new Grip(this, new Point3d(inPoint.X - hhgh - xSizes[0], le + ySizes[0], 0), 3));
            }
            else
            {
                grips.Add(new Grip(this, new Point3d(inPoint.X - hhgh, le, 0), 3));
            }

        }
        /// <summary>
        /// 编辑夹点
        /// </summary>
        /// <param name="g"></param>
        /// <param name="offset"></param>
        public override void MoveGripPoints(Grip g, Vector3d offset)
        {
            // The grip data is the corner index from GetGripPoints. A drag toggles that corner's
            // arm only when it moves almost a full arm reach (within 1): m means right, w left, o
            // up, g8 down. Example: reach 1400 and offset.X 1399 sets m; 1398 does not.
            int idx = (int)g.Data;
            bool m = offset.X >= xSizes[0] - 1;
            bool w = offset.X <= -xSizes[0] + 1;
            bool o = offset.Y >= ySizes[0] - 1;
            bool g8 = offset.Y <= -ySizes[0] + 1;
            // Snapshot of the arms before the drag, used to undo it if no arm would remain.
            bool[] robk = { arms[0], arms[1], arms[2], arms[3] };
            if (idx == 0)
            {
                // Bottom-left: dragging right or up, toward the rectangle, removes the arm;
                // dragging left or down adds it.
                if (arms[0])
                {
                    if (m || o)
                    {
                        arms[0] = false;
                    }
                }
                else
                {
                    if (w || g8)
                    {
                        arms[0] = true;
                    }
                }

            }
            // Bottom-right: left or up removes the arm, right or down adds it.
            if (idx == 1)
            {
                if (arms[1])
                {
                    if (w || o)
                    {
                        arms[1] = false;
                    }
                }
                else
                {
                    if (m || g8)
                    {
                        arms[1] = true;

                    }
                }
            }
            // Top-right: left or down removes the arm, right or up adds it.
            if (idx == 2)
            {
                if (arms[2])
                {
                    if (w || g8)
                    {
                        arms[2] = false;
                    }
                }
                else
                {
                    if (m || o)
                    {
                        arms[2] = true;
                    }
                }

            }
            // Top-left: right or down removes the arm, left or up adds it.
            if (idx == 3)
            {

                if (arms[3])
                {
                    if (m || g8)
                    {
                        arms[3] = false;
                    }
                }
                else
                {
                    if (w || o)
                    {
                        arms[3] = true;
                    }
                }
            }


            // At least one arm must remain; removing the last one restores the whole previous set.
            if ((!arms[0] && !arms[1] && !arms[2] && !arms[3]))
            {

                arms[0] = robk[0];
                arms[1] = robk[1];
                arms[2] = robk[2];
                arms[3] = robk[3];
            }

            // A lone diagonal pair is completed with a third arm. GetSlopeBars builds rings only
            // for the other arm patterns.
            if (arms[0] && !arms[1] && arms[2] && !arms[3])
            {
                arms[1] = true;
            }
            if (!arms[0] && arms[1] && !arms[2] && arms[3])
            {
                arms[0] = true;
            }
            // A gap exists only when exactly one of its two bordering arms exists. Gaps that are
            // still needed keep their edited size, and new ones get a centred half-side Notch.
            // Example: removing arm 0 from a full set creates left and bottom gaps of 300 at
            // offset 150 with default sizes.
            if ((arms[0] && arms[3]) || (!arms[0] && !arms[3]))
            {
                leftGap = null;
            }
            else if (leftGap == null)
            {
                leftGap = new Notch(ySizes[1]);
            }
            if ((arms[1] && arms[2]) || (!arms[1] && !arms[2]))
            {
                rightGap = null;
            }
            else if (rightGap == null)
            {
                rightGap = new Notch(ySizes[1]);
            }
            if ((arms[0] && arms[1]) || (!arms[0] && !arms[1]))
            {
                bottomGap = null;
            }
            else if (bottomGap == null)
            {
                bottomGap = new Notch(xSizes[1]);
            }
            if ((arms[2] && arms[3]) || (!arms[2] && !arms[3]))
            {
                topGap = null;
            }
            else if (topGap == null)
            {
                topGap = new Notch(xSizes[1]);
            }

        }
        /// <summary>
        /// 变化
        /// </summary>
        /// <param name="m"></param>
        public override void Transform(Matrax3d m)
        {
            // Only the insertion point moves, so rotation or scaling in the matrix does not change
            // the sizes.
            inPoint = inPoint.Transform(m);

        }
        /// <summary>
        /// 属性写道文件中去
        /// </summary>
        /// <param name="f"></param>
        public override void WriteFiele(SnowFile f)
        {
            // Layout after the base data: version, point, the four int arrays, four arm flags,
            // title, copies, the five bar specs, then four gaps. ReadFiele reads the same
            // sequence, so a change to one must be made to both.
            base.WriteFiele(f);
            f.WriteInt16(1);//版本
            f.WritePoint2d(inPoint);
            f.WriteInt32Array(xSizes);
            f.WriteInt32Array(ySizes);
            f.WriteInt32Array(heights);
            f.WriteInt32Array(hooks);
            f.WriteBool(arms[0]);
            f.WriteBool(arms[1]);
            f.WriteBool(arms[2]);
            f.WriteBool(arms[3]);
            f.WriteString(title);
            f.WriteInt32((int)copies);
            slopeBars.Write(f);
            topLongBars.Write(f);
            topTransBars.Write(f);
            // These two specs are written through the IWriteObject cast and read back with
            // ReadObject, unlike the first three, which use their own Write/Read.
            sideBars.Write((IWriteObject)f);
            stirrupBars.Write((IWriteObject)f);

            // Each gap is written as Width then Offset; an absent gap is written as 0, 0.
            f.WriteInt32(leftGap == null ? 0 : leftGap.Value.Width);
            f.WriteInt32(leftGap == null ? 0 : leftGap.Value.Offset);
            f.WriteInt32(rightGap == null ? 0 : rightGap.Value.Width);
            f.WriteInt32(rightGap == null ? 0 : rightGap.Value.Offset);
            f.WriteInt32(bottomGap == null ? 0 : bottomGap.Value.Width);
            f.WriteInt32(bottomGap == null ? 0 : bottomGap.Value.Offset);
            f.WriteInt32(topGap == null ? 0 : topGap.Value.Width);
            f.WriteInt32(topGap == null ? 0 : topGap.Value.Offset);
        }
        /// <summary>
        /// 解析文件
        /// </summary>
        /// <param name="f"></param>
        public override void ReadFiele(SnowFile f)
        {
            // Reads in WriteFiele's order. arms is filled element by element into the array that
            // already exists, so it must hold four entries before this runs.
            base.ReadFiele(f);

            int ver = f.ReadInt16();//版本
            inPoint = f.ReadPoint2d();
            xSizes = f.ReadInt32Array();
            ySizes = f.ReadInt32Array();
            heights = f.ReadInt32Array();
            hooks = f.ReadInt32Array();
            arms[0] = f.ReadBool();
            arms[1] = f.ReadBool();
            arms[2] = f.ReadBool();
            arms[3] = f.ReadBool();
            title = f.ReadString();
            copies = (uint)f.ReadInt32();
            slopeBars = SL_JB_ZJ_JJ.Read(f);
            topLongBars = JB_ZJ_JJ.Read(f);
            topTransBars = JB_ZJ_JJ.Read(f);
            sideBars = f.ReadObject<SL_JB_ZJ>();
            // Files with version 0 have no stirrup spec, so stirrupBars keeps whatever it already
            // held.
            if (ver > 0)
            {
                stirrupBars = f.ReadObject<SL_JB_ZJ>();
            }
            int x, y;
            x = f.ReadInt32();
            y = f.ReadInt32();

            // A stored width of 0 or less means no gap, matching how WriteFiele stores a null gap.
            leftGap = null;
            if (x > 0)
            {
                leftGap = new Notch(x, y);
            }
            x = f.ReadInt32();
            y = f.ReadInt32();

            rightGap = null;
            if (x > 0)
            {
                rightGap = new Notch(x, y);
            }
            x = f.ReadInt32();
            y = f.ReadInt32();

            bottomGap = null;
            if (x > 0)
            {
                bottomGap = new Notch(x, y);
            }
            x = f.ReadInt32();
            y = f.ReadInt32();

            topGap = null;
            if (x > 0)
            {
                topGap = new Notch(x, y);
            }
        }
        /// <summary>
        /// 输出桩帽下的钢筋表
        /// </summary>
        /// <returns></returns>
        public List<object> WriteSheet()
        {
            // End codes for the schedule: n1 for ends reaching an arm, n2 for stopped ends. A zero
            // tail gives 2. A positive hooks[1] gives 8 and a negative one 12; hooks[7] maps the
            // other way, positive 12 and negative 8.
            int n1 = 2, n2 = 2;

            if (hooks[1] != 0)
            {
                n1 = hooks[1] > 0 ? 8 : 12;
            }
            if (hooks[7] != 0)
            {
                n2 = hooks[7] > 0 ? 12 : 8;
            }

            List<object> book = new List<object>();

            // AA turns one bar and its count into a schedule row. Each end gets its code and two
            // lengths, chosen by that end's hook flag. The length is |End − Start|, followed by
            // spec, count and remark.
            Action<BarLine, int, JB_ZJ, string> AA = (j, sl, jb, bz) =>
            {
                BookFormat format = new BookFormat();
                if (j.StartHooked)
                {
                    format.SetLname(n1);
                    format.SetLwg(0, hooks[0]);
                    format.SetLwg(1, hooks[1]);
                }
                else
                {
                    format.SetLname(n2);
                    format.SetLwg(0, hooks[6]);
                    format.SetLwg(1, hooks[7]);
                }
                if (j.EndHooked)
                {
                    format.SetRname(n1);
                    format.SetRwg(0, hooks[0]);
                    format.SetRwg(1, hooks[1]);
                }
                else
                {
                    format.SetRname(n2);
                    format.SetRwg(0, hooks[6]);
                    format.SetRwg(1, hooks[7]);
                }
                format.SetLen(Math.Abs(j.End - j.Start));

                format.SetJB(jb);
                format.SetSL(sl);
                format.SetBz(bz);
                book.Add(format.GetF());


            };
            // Both lists are consumed by the grouping below, and each call builds them fresh.
            List<BarLine> ppp1 = GetTopLongBars();
            List<BarLine> ppp2 = GetTopTransBars();
            if (ppp1 != null)
            {
                // Groups identical bars: the head is taken off, and every later bar with the same
                // Start, End and hook flags is counted and removed (i-- keeps the index on the
                // next item). One row is then written. Position is ignored, so parallel bars of
                // the same shape merge. With defaults, every uncut bar runs -1675 to 1675.
                while (ppp1.Count > 0)
                {
                    var j = ppp1[0];
                    ppp1.RemoveAt(0);
                    int sl = 1;
                    for (int i = 0; i < ppp1.Count; i++)
                    {
                        if (ppp1[i].Start == j.Start
                                && ppp1[i].End == j.End
                                && ppp1[i].StartHooked == j.StartHooked
                                && ppp1[i].EndHooked == j.EndHooked)
                        {
                            sl++;
                            ppp1.RemoveAt(i--);
                        }
                    }
                    AA(j, sl, topLongBars.JBZJ, "顶板");
                }
            }
            // The same grouping for the bars along plan Y, with the spec and a different remark.
            if (ppp2 != null)
            {
                while (ppp2.Count > 0)
                {
                    var j = ppp2[0];
                    ppp2.RemoveAt(0);
                    int sl = 1;
                    for (int i = 0; i < ppp2.Count; i++)
                    {
                        if (ppp2[i].Start == j.Start
                                && ppp2[i].End == j.End
                                && ppp2[i].StartHooked == j.StartHooked
                                && ppp2[i].EndHooked == j.EndHooked)
                        {
                            sl++;
                            ppp2.RemoveAt(i--);
                        }
                    }
                    AA(j, sl, topTransBars.JBZJ, "立壁");
                }
            }

            //L形钢筋
            List<Point3d[]> ppp4 = GetSlopeBars();
            // Each slope ring or chain becomes one row: its segment lengths are joined with "+"
            // and a fixed "15*d" term added. A closed five-point loop instead records its two side
            // lengths as a_b. The count column is left empty for these rows.
            if (ppp4 != null)
            {
                for (int i = 0; i < ppp4.Count; i++)
                {
                    Point3d[] ph = ppp4[i];
                    string lf = "";
                    for (int z = 1; z < ph.Length; z++)
                    {
                        lf += (int)(ph[z] - ph[z - 1]).Length() + "+";
                    }
                    lf += "15*d";
                    if (ph.Length == 5)
                    {
                        if (ph[0] == ph[4])//说明是封闭结构
                        {
                            int a = (int)Math.Abs(ph[1].X - ph[0].X);
                            int b = (int)Math.Abs(ph[2].Y - ph[1].Y);
                            book.Add(new string[] { "", "6", a + "_" + b, slopeBars.JBZJ.ToString(), "", "弯", "" });

                        }
                        else
                        {
                            book.Add(new string[] { "", "6", lf, slopeBars.JBZJ.ToString(), "", "弯", "" });
                        }
                    }
                    else if (ph.Length == 4)
                    {
                        book.Add(new string[] { "", "6", lf, slopeBars.JBZJ.ToString(), "", "弯", "" });
                    }
                    else if (ph.Length == 3)
                    {
                        book.Add(new string[] { "", "6", lf, slopeBars.JBZJ.ToString(), "", "弯", "" });
                    }
                }
            }
            //水平的竖直的钢筋
            List<Point3d[]> ppp3 = GetSideBars();
            // Each sloped-face bar becomes a list of its segment lengths, truncated to integers.
            // Arrays with a single point are skipped.
            if (ppp3 != null)
            {
                List<int[]> lu = new List<int[]>();
                for (int i = 0; i < ppp3.Count; i++)
                {
                    Point3d[] hu = ppp3[i];
                    if (hu.Length > 1)
                    {
                        int[] tt = new int[hu.Length - 1];
                        for (int e = 0; e < hu.Length - 1; e++)
                        {
                            tt[e] = (int)(hu[e] - hu[e + 1]).Length();
                        }
                        lu.Add(tt);
                    }

                }
                // Bars merge when they have the same number of segments and every length is within
                // 10 of the head's. Example: {1210, 300} and {1205, 300} merge; {1225, 300} does
                // not. One row is written per group with its count.
                while (lu.Count > 0)
                {
                    int sl = 1;
                    var w = lu[0];
                    lu.RemoveAt(0);
                    for (int i = 0; i < lu.Count; i++)
                    {
                        if (lu[i].Length == w.Length)
                        {
                            bool flag = true;
                            for (int e = 0; e < w.Length; e++)
                            {
                                if (Math.Abs(w[e] - lu[i][e]) > 10)
                                {
                                    flag = false;
                                    break;
                                }
                            }
                            if (flag)
                            {
                                sl += 1;
                                lu.RemoveAt(i--);
                            }
                        }
                    }
                    // Rows differ by segment count: one length is a straight bar, two a bent one,
                    // three a bar with both end legs.
                    if (w.Length == 1)
                    {
                        book.Add(new string[] { "", "8", w[0].ToString(), new JB_ZJ(sideBars.JB, sideBars.ZJ).ToString(), sl.ToString(), "直", "" });
                    }
                    else if (w.Length == 2)
                    {
                        if (w[0] < w[1])
                        {
                            book.Add(new string[] { "", "8", w[0] + "+" + w[1], new JB_ZJ(sideBars.JB, sideBars.ZJ).ToString(), sl.ToString(), "弯", "" });
                        }
                        else
                        {
                            book.Add(new string[] { "", "8", w[0] + "+" + w[1], new JB_ZJ(sideBars.JB, sideBars.ZJ).ToString(), sl.ToString(), "弯", "" });
                        }
                    }
                    else if (w.Length == 3)
                    {
                        book.Add(new string[] { "", "8", w[0] + "+" + w[1] + "+" + w[2], new JB_ZJ(sideBars.JB, sideBars.ZJ).ToString(), sl.ToString(), "", "" });
                    }
                }
            }
            //小腿钢筋
            List<Point2d[]> ppp5 = GetStirrupOutlines();

            // A closed four-sided stirrup records two side lengths. If its perimeter exceeds 8000,
            // the count is doubled and a different remark is used. Example: 3000 by 1200 gives
            // 8400, so the count is 2 × SL. Open chains record each segment, with the remark
            // chosen by the number of points.
            if (ppp5 != null)
            {
                for (int i = 0; i < ppp5.Count; i++)
                {
                    Point2d[] uu = ppp5[i];

                    if (uu.Length == 5 && uu[0] == uu[4])
                    {
                        int a = (int)(uu[0] - uu[1]).Length();
                        int b = (int)(uu[1] - uu[2]).Length();
                        if (a * 2 + b * 2 > 8000)
                        {
                            book.Add(new string[] { "", "12", a + "+" + b, new JB_ZJ(stirrupBars.JB, stirrupBars.ZJ).ToString(), (stirrupBars.SL * 2).ToString(), "特长", "" });
                        }
                        else
                        {
                            book.Add(new string[] { "", "12", a + "+" + b, new JB_ZJ(stirrupBars.JB, stirrupBars.ZJ).ToString(), stirrupBars.SL.ToString(), "封", "" });
                        }

                    }
                    else if (uu.Length == 5)
                    {
                        int a = (int)(uu[0] - uu[1]).Length();
                        int b = (int)(uu[1] - uu[2]).Length();
                        int c = (int)(uu[2] - uu[3]).Length();
                        int d = (int)(uu[3] - uu[4]).Length();
                        book.Add(new string[] { "", "10", a + "+" + b + "+" + c + "+" + d, new JB_ZJ(stirrupBars.JB, stirrupBars.ZJ).ToString(), stirrupBars.SL.ToString(), "特长", "" });
                    }
                    else if (uu.Length == 4)
                    {
                        int a = (int)(uu[0] - uu[1]).Length();
                        int b = (int)(uu[1] - uu[2]).Length();
                        int c = (int)(uu[2] - uu[3]).Length();
                        book.Add(new string[] { "", "10", a + "+" + b + "+" + c, new JB_ZJ(stirrupBars.JB, stirrupBars.ZJ).ToString(), stirrupBars.SL.ToString(), "钩", "" });

                    }
                    else if (uu.Length == 3)
                    {
                        int a = (int)(uu[0] - uu[1]).Length();
                        int b = (int)(uu[1] - uu[2]).Length();
                        book.Add(new string[] { "", "10", a + "+" + b, new JB_ZJ(stirrupBars.JB, stirrupBars.ZJ).ToString(), stirrupBars.SL.ToString(), "直", "" });
                    }
                }
            }

            // With no rows the method returns null before the title is placed in the first row's
            // first cell. The rows are then treated as string arrays for the title and the copies
            // suffix.
            if (book.Count == 0)
            {
                return null;
            }
            ((string[])book[0])[0] = title;
            // Copies above 1 append, for example, "x3" to column 4 of every row, after the count
            // already there.
            if (copies > 1)
            {
                string text = "x" + copies;
                for (int i = 0; i < book.Count; i++)
                {
                    var row = (string[])book[i];
                    row[4] += text;
                }
            }
            return book;
        }
        /// <summary>
        /// 获取桩帽顶部纵向的钢筋
        /// </summary>
        /// <returns></returns>
        List<BarLine> GetTopLongBars()
        {
            // Top bars along plan X, in a frame centred on the column: Position is plan Y, and
            // Start/End are X. Returns null when the slab has no thickness or when no bar survives
            // trimming.
            if (heights[1] == 0)
            {
                return null;
            }
            // BB and B1B are the column's left and right faces, PillarBeamB and PillarBeamB1 the
            // arms' outer edges in X. CC, C1C, DD and D1D are the same in Y. Defaults: BB -300,
            // PillarBeamB -1700, CC -300, DD -1700.
            int BB = -xSizes[1] / 2;
            int B1B = -BB;
            int PillarBeamB = BB - xSizes[0];
            int PillarBeamB1 = -PillarBeamB;
            int CC = -ySizes[1] / 2;
            int C1C = -CC;
            int DD = CC - ySizes[0];
            int D1D = -DD;


            List<BarLine> pp1 = new List<BarLine>();


            // Bar positions start 50 inside the outer edge and step by topLongBars.JJ.
            int stax = DD + 50, endy = D1D - 50;
            int intval = topLongBars.JJ;
            // With a bottom arm, positions march upward. When both side gaps exist, they stop 50
            // below the higher gap start. After the last full step, a bar at endy is added only if
            // the leftover exceeds 0.3 of a step. Example: stax 1600, step 150, endy 1650:
            // (1650+50−1600)/150 = 0.67, so a bar is placed at 1650.
            if (arms[0] || arms[1])
            {
                if (leftGap != null && rightGap != null)
                {
                    endy = CC + Math.Max(leftGap.Value.Offset, rightGap.Value.Offset) - 50;
                }
                while (true)
                {
                    // Every bar starts full length, 25 inside both arm edges and hooked at both
                    // ends; the loop below shortens or removes it.
                    pp1.Add(new BarLine(PillarBeamB + 25, PillarBeamB1 - 25, stax));
                    if (stax + intval > endy)
                    {
                        double x = (double)(endy + 50 - stax) / (double)intval;
                        if (x > 0.3)
                        {
                            pp1.Add(new BarLine(PillarBeamB + 25, PillarBeamB1 - 25, endy));
                        }
                        break;
                    }
                    else
                    {
                        stax += intval;
                    }
                }

            }
            else
            {
                // Without a bottom arm, positions march downward from the top edge and stop 50
                // above the lowest gap end, so the bars cover only the top arms.
                stax = endy;
                if (leftGap != null && rightGap != null)
                {
                    endy = CC + Math.Min(leftGap.Value.End, rightGap.Value.End) + 50;
                }
                else if (leftGap != null)
                {
                    endy = CC + leftGap.Value.End + 50;
                }
                else if (rightGap != null)
                {
                    endy = CC + rightGap.Value.End + 50;
                }
                while (true)
                {
                    pp1.Add(new BarLine(PillarBeamB + 25, PillarBeamB1 - 25, stax));
                    if (stax - intval < endy)
                    {
                        double x = (double)(stax - endy + 50) / (double)intval;
                        if (x > 0.3)
                        {
                            pp1.Add(new BarLine(PillarBeamB + 25, PillarBeamB1 - 25, endy));
                        }
                        break;
                    }
                    else
                    {
                        stax -= intval;
                    }
                }
            }

            // Trimming: a bar whose position crosses a side gap, or the column on a side with no
            // arms, is stopped 50 inside the column face. The hook at that end is dropped.
            for (int i = 0; i < pp1.Count; i++)
            {
                if (leftGap != null)
                {
                    if (pp1[i].Position >= CC + leftGap.Value.Offset)
                    {
                        if (pp1[i].Position <= CC + leftGap.Value.End)
                        {
                            pp1[i].Start = BB + 50;
                            pp1[i].StartHooked = false;
                        }
                    }
                }
                if (rightGap != null)
                {
                    if (pp1[i].Position >= CC + rightGap.Value.Offset)
                    {
                        if (pp1[i].Position <= CC + rightGap.Value.End)
                        {
                            pp1[i].End = B1B - 50;
                            pp1[i].EndHooked = false;
                        }
                    }
                }

                if (!arms[0] && !arms[3])
                {

                    if (pp1[i].Position >= CC && pp1[i].Position <= C1C)
                    {
                        pp1[i].Start = BB + 50;
                        pp1[i].StartHooked = false;
                    }
                }
                if (!arms[1] && !arms[2])
                {

                    if (pp1[i].Position >= CC && pp1[i].Position <= C1C)
                    {
                        pp1[i].End = B1B - 50;
                        pp1[i].EndHooked = false;
                    }
                }
                //顶板的钢筋
                if (bottomGap != null && pp1[i].Position < C1C)
                {
                    if (!arms[0])
                    {
                        if (pp1[i].Position > DD && pp1[i].Position < CC)
                        {
                            pp1[i].Start = BB + bottomGap.Value.Offset + 50;
                            pp1[i].StartHooked = false;
                        }
                        else if (pp1[i].Position >= CC)
                        {
                            if (pp1[i].StartHooked && leftGap != null)
                            {
                                if (pp1[i].Position < CC + leftGap.Value.End)
                                {
                                    pp1[i].Start = BB + 50;
                                    pp1[i].StartHooked = false;
                                }
                            }

                        }
                    }
                    else if (!arms[1])
                    {
                        if (pp1[i].Position > DD && pp1[i].Position < CC)
                        {
                            pp1[i].End = BB + bottomGap.Value.End - 50;
                            pp1[i].EndHooked = false;
                        }
                        else if (pp1[i].Position >= CC)
                        {
                            if (pp1[i].EndHooked && rightGap != null)
                            {
                                if (pp1[i].Position < CC + rightGap.Value.End)
                                {
                                    pp1[i].End = B1B - 50;
                                    pp1[i].EndHooked = false;
                                }
                            }

                        }
                    }
                }

                //翼缘板的钢筋
                if (topGap != null && pp1[i].Position > CC)
                {
                    if (!arms[3])
                    {
                        if (pp1[i].Position > C1C && pp1[i].Position < D1D)
                        {
                            pp1[i].Start = BB + topGap.Value.Offset + 50;
                            pp1[i].StartHooked = false;
                        }


                        else if (pp1[i].Position <= C1C)
                        {
                            if (pp1[i].StartHooked && leftGap != null)
                            {
                                if (pp1[i].Position > CC + leftGap.Value.Offset)
                                {
                                    pp1[i].Start = BB + 50;
                                    pp1[i].StartHooked = false;
                                }
                            }
                        }
                    }
                    else if (!arms[2])
                    {
                        if (pp1[i].Position > C1C && pp1[i].Position < D1D)
                        {
                            pp1[i].End = BB + topGap.Value.End - 50;
                            pp1[i].EndHooked = false;
                        }


                        else if (pp1[i].Position <= C1C)
                        {
                            if (pp1[i].EndHooked && rightGap != null)
                            {
                                if (pp1[i].Position > CC + rightGap.Value.Offset)
                                {
                                    pp1[i].End = B1B - 50;
                                    pp1[i].EndHooked = false;
                                }
                            }
                        }
                    }
                }

                // A bar stopped at both ends lies wholly inside the column and is dropped.
                if (!pp1[i].StartHooked && !pp1[i].EndHooked)
                {
                    pp1.RemoveAt(i--);
                    continue;
                }
                // Drops bars that still reach past the column face beside a side gap where the arm
                // on that side is missing. The right-gap checks only run when there is no left
                // gap.
                if (leftGap != null)
                {
                    if (!arms[0])
                    {
                        if (pp1[i].Position < CC + leftGap.Value.End && pp1[i].Start < BB)
                        {
                            pp1.RemoveAt(i--);
                            continue;
                        }
                    }
                    if (!arms[3])
                    {
                        if (pp1[i].Position > CC + leftGap.Value.Offset && pp1[i].Start < BB)
                        {
                            pp1.RemoveAt(i--);
                            continue;
                        }
                    }

                }
                else if (rightGap != null)
                {
                    if (!arms[1])
                    {
                        if (pp1[i].Position < CC + rightGap.Value.End && pp1[i].End > B1B)
                        {
                            pp1.RemoveAt(i--);
                            continue;
                        }
                    }
                    if (!arms[2])
                    {
                        if (pp1[i].Position > CC + rightGap.Value.Offset && pp1[i].End > B1B)
                        {
                            pp1.RemoveAt(i--);
                            continue;
                        }
                    }

                }
            }
            if (pp1.Count == 0)
            {
                return null;
            }
            return pp1;
        }
        /// <summary>
        /// 横桥向得钢筋信息
        /// </summary>
        /// <returns></returns>
        List<BarLine> GetTopTransBars()
        {
            // Mirrors GetTopLongBars with the plan axes swapped: bars run along Y and Position is
            // X. Positions march in X, and the bottom and top gaps play the role of the left and
            // right gaps.
            if (heights[1] == 0)
            {
                return null;
            }
            int BB = -xSizes[1] / 2;
            int B1B = -BB;
            int PillarBeamB = BB - xSizes[0];
            int PillarBeamB1 = -PillarBeamB;
            int CC = -ySizes[1] / 2;
            int C1C = -CC;
            int DD = CC - ySizes[0];
            int D1D = -DD;


            List<BarLine> pp1 = new List<BarLine>();


            int stax = PillarBeamB + 50, endy = PillarBeamB1 - 50;
            int intval = topTransBars.JJ;
            // With a left arm, positions march right from the left arm edge. When both bottom and
            // top gaps exist, they stop 50 before the larger gap start. The 0.3-step rule decides
            // whether a final bar is placed at endy.
            if (arms[0] || arms[3])
            {
                if (bottomGap != null && topGap != null)
                {
                    endy = BB + Math.Max(bottomGap.Value.Offset, topGap.Value.Offset) - 50;
                }
                while (true)
                {
                    pp1.Add(new BarLine(DD + 25, D1D - 25, stax));
                    if (stax + intval > endy)
                    {
                        double x = (double)(endy + 50 - stax) / (double)intval;
                        if (x > 0.3)
                        {
                            pp1.Add(new BarLine(DD + 25, D1D - 25, endy));
                        }
                        break;
                    }
                    else
                    {
                        stax += intval;
                    }
                }

            }
            else
            {
                // Without a left arm, positions march left from the right arm edge and stop 50
                // past the nearest gap end.
                stax = endy;
                if (bottomGap != null && topGap != null)
                {
                    endy = BB + Math.Min(bottomGap.Value.End, topGap.Value.End) + 50;
                }
                else if (bottomGap != null)
                {
                    endy = BB + bottomGap.Value.End + 50;
                }
                else if (topGap != null)
                {
                    endy = BB + topGap.Value.End + 50;
                }
                while (true)
                {
                    pp1.Add(new BarLine(DD + 25, D1D - 25, stax));
                    if (stax - intval < endy)
                    {
                        double x = (double)(stax - endy + 50) / (double)intval;
                        if (x > 0.3)
                        {
                            pp1.Add(new BarLine(DD + 25, D1D - 25, endy));
                        }
                        break;
                    }
                    else
                    {
                        stax -= intval;
                    }
                }
            }

            // Bars crossing the bottom or top gap, or the column where that side has no arms, are
            // stopped 50 inside the column face and lose that end's hook.
            for (int i = 0; i < pp1.Count; i++)
            {
                if (bottomGap != null)
                {
                    if (pp1[i].Position >= BB + bottomGap.Value.Offset)
                    {
                        if (pp1[i].Position <= BB + bottomGap.Value.End)
                        {
                            pp1[i].Start = CC + 50;
                            pp1[i].StartHooked = false;
                        }
                    }
                }
                if (topGap != null)
                {
                    if (pp1[i].Position >= BB + topGap.Value.Offset)
                    {
                        if (pp1[i].Position <= BB + topGap.Value.End)
                        {
                            pp1[i].End = C1C - 50;
                            pp1[i].EndHooked = false;
                        }
                    }
                }

                if (!arms[0] && !arms[1])
                {

                    if (pp1[i].Position >= BB && pp1[i].Position <= B1B)
                    {
                        pp1[i].Start = CC + 50;
                        pp1[i].StartHooked = false;
                    }
                }
                if (!arms[3] && !arms[2])
                {

                    if (pp1[i].Position >= BB && pp1[i].Position <= B1B)
                    {
                        pp1[i].End = C1C - 50;
                        pp1[i].EndHooked = false;
                    }
                }
                //顶板的钢筋
                if (leftGap != null && pp1[i].Position < B1B)
                {
                    if (!arms[0])
                    {
                        if (pp1[i].Position > PillarBeamB && pp1[i].Position < BB)
                        {
                            pp1[i].Start = CC + leftGap.Value.Offset + 50;
                            pp1[i].StartHooked = false;
                        }
                        else if (pp1[i].Position >= BB)
                        {
                            if (pp1[i].StartHooked && bottomGap != null)
                            {
                                if (pp1[i].Position < BB + bottomGap.Value.End)
                                {
                                    pp1[i].Start = CC + 50;
                                    pp1[i].StartHooked = false;
                                }
                            }

                        }
                    }
                    else if (!arms[3])
                    {
                        if (pp1[i].Position > PillarBeamB && pp1[i].Position < BB)
                        {
                            pp1[i].End = CC + leftGap.Value.End - 50;
                            pp1[i].EndHooked = false;
                        }
                        else if (pp1[i].Position >= BB)
                        {
                            if (pp1[i].EndHooked && topGap != null)
                            {
                                if (pp1[i].Position < BB + topGap.Value.End)
                                {
                                    pp1[i].End = C1C - 50;
                                    pp1[i].EndHooked = false;
                                }
                            }

                        }
                    }
                }

                //翼缘板的钢筋
                if (rightGap != null && pp1[i].Position > BB)
                {
                    if (!arms[1])
                    {
                        if (pp1[i].Position > B1B && pp1[i].Position < PillarBeamB1)
                        {
                            pp1[i].Start = CC + rightGap.Value.Offset + 50;
                            pp1[i].StartHooked = false;
                        }

                        else if (pp1[i].Position <= B1B)
                        {
                            if (pp1[i].StartHooked && bottomGap != null && pp1[i].Position > BB + bottomGap.Value.Offset)
                            {
                                pp1[i].Start = CC + 50;
                                pp1[i].StartHooked = false;
                            }
                        }
                    }
                    else if (!arms[2])
                    {
                        if (pp1[i].Position > B1B && pp1[i].Position < PillarBeamB1)
                        {
                            pp1[i].End = CC + rightGap.Value.End - 50;
                            pp1[i].EndHooked = false;
                        }
                        else if (pp1[i].Position <= B1B)
                        {
                            if (pp1[i].EndHooked && topGap != null && pp1[i].Position > BB + topGap.Value.Offset)
                            {
                                pp1[i].End = C1C - 50;
                                pp1[i].EndHooked = false;
                            }
                        }
                    }
                }

                // Bars stopped at both ends are dropped. The bottom-gap removal checks run only
                // when there is a bottom gap; otherwise the top-gap checks run.
                if (!pp1[i].StartHooked && !pp1[i].EndHooked)
                {
                    pp1.RemoveAt(i--);
                    continue;
                }
                if (bottomGap != null)
                {
                    if (!arms[0])
                    {
                        if (pp1[i].Position < BB + bottomGap.Value.End && pp1[i].Start < CC)
                        {
                            pp1.RemoveAt(i--);
                            continue;
                        }
                    }
                    if (!arms[1])
                    {
                        if (pp1[i].Position > BB + bottomGap.Value.Offset && pp1[i].Start < CC)
                        {
                            pp1.RemoveAt(i--);
                            continue;
                        }
                    }

                }
                else if (topGap != null)
                {
                    if (!arms[3])
                    {
                        if (pp1[i].Position < BB + topGap.Value.End && pp1[i].End > C1C)
                        {
                            pp1.RemoveAt(i--);
                            continue;
                        }
                    }
                    if (!arms[2])
                    {
                        if (pp1[i].Position > BB + topGap.Value.Offset && pp1[i].End > C1C)
                        {
                            pp1.RemoveAt(i--);
                            continue;
                        }
                    }

                }
            }
            if (pp1.Count == 0)
            {
                return null;
            }
            return pp1;
        }
        /// <summary>
        /// 墩身的L型钢筋信息
        /// </summary>
        /// <returns></returns>
        List<Point3d[]> GetSlopeBars()
        {
            // Rings of horizontal bars around the sloped underside, as 3D point arrays. Returns
            // null without a slope or when slopeBars gives neither a count nor a spacing.
            if (heights[2] == 0 || heights[3] == 0)
            {
                return null;
            }
            if (slopeBars.SL <= 0 && slopeBars.JJ <= 0)
            {
                return null;
            }
            // Local section frame: x measured outward from the column face, y = 0 at the slab
            // underside, so the slope runs from (0, −heights[2]) up to (heights[3], 0). The line
            // is shifted 20 sideways, and po1 is where it crosses the column face.
            Vector2d v1 = new Vector2d(heights[3], heights[2]);
            Line2d l1 = new Line2d(new Point2d(0, -heights[2]), v1);
            Vector2d jv = l1.Vector.Rotate90() * 20;
            Point2d p2 = l1.Point + jv;
            l1.Point = p2;
            Point2d po1 = l1.IntersectPoint(new Line2d(new Point2d(0, 0), new Vector2d(0, 1)));

            // Same count and spacing rule as in Draw: spacing = height/(count+1), at least 50, or
            // count = height/spacing − 1, with the spacing forced to 50 if that exceeds 50.
            int TT = heights[2];//高度
            int sl = (int)slopeBars.SL;
            int jj = (int)slopeBars.JJ;
            if (jj == 0)
            {
                jj = TT / (sl + 1);
                if (jj < 50)
                {
                    jj = 50;
                    sl = TT / jj - 1;
                }
            }
            else if (sl == 0)
            {
                sl = TT / jj - 1;
                if (sl > 50)
                {
                    jj = 50;
                    sl = TT / jj - 1;
                }
            }
            List<Point2d> pp2 = new List<Point2d>();
            // Levels step down from 0.75 of a spacing below the underside, one per spacing, until
            // the count runs out or a level comes within 30 of po1. At each level the shifted
            // slope's outward offset is kept, truncated to an integer. Example spacing 110: levels
            // −82.5, −192.5, −302.5 and so on.
            for (double H2 = -jj * 0.75; H2 > po1.Y + 30 && sl > 0; sl--)
            {
                Point2d p3 = l1.IntersectPoint(new Line2d(new Point2d(0, H2), new Vector2d(1, 0)));

                pp2.Add(new Point2d((int)p3.X, H2));
                H2 -= jj;
            }


            // Here PillarBeamB is the column's left face, not the arm edge as in the top-bar
            // methods.
            double PillarBeamB = -xSizes[1] / 2;
            double PillarBeamB1 = -PillarBeamB;
            double CC = -ySizes[1] / 2;
            double C1C = -CC;

            List<Point3d[]> pp1 = new List<Point3d[]>();
            for (int i = 0; i < pp2.Count; i++)
            {
                //d1，d4是靠左，d2，d3是靠右
                Point3d dd1 = new Point3d(PillarBeamB - pp2[i].X, CC - pp2[i].X, pp2[i].Y);
                // Each ring corner is the column corner pushed outward in both X and Y by that
                // level's offset, with Z set to the level.
                Point3d dd2 = new Point3d(PillarBeamB1 + pp2[i].X, CC - pp2[i].X, pp2[i].Y);
                Point3d dd3 = new Point3d(PillarBeamB1 + pp2[i].X, C1C + pp2[i].X, pp2[i].Y);
                Point3d dd4 = new Point3d(PillarBeamB - pp2[i].X, C1C + pp2[i].X, pp2[i].Y);

                // The shape follows the arm pattern. All four arms give a closed loop (first point
                // repeated); three arms an open five-point chain ending 50 inside each gap edge;
                // two adjacent arms four points; one arm three. Diagonal pairs and no arms add
                // nothing. The gap .Value reads rely on MoveGripPoints having created those gaps.
                if (arms[0] && arms[1] && arms[2] && arms[3])
                {
                    pp1.Add(new Point3d[] { dd1, dd2, dd3, dd4, dd1 });
                }
                else if (!arms[0] && arms[1] && arms[2] && arms[3])
                {
                    pp1.Add(new Point3d[]
                    {
                        new Point3d(PillarBeamB + bottomGap.Value.Offset + 50, dd1.Y, dd1.Z),
                        dd2, dd3, dd4,
                        new Point3d(dd1.X, CC + leftGap.Value.Offset + 50, dd1.Z)
                    });
                }
                else if (arms[0] && !arms[1] && arms[2] && arms[3])
                {
                    pp1.Add(new Point3d[]
                    {
                        new Point3d(dd3.X, CC + rightGap.Value.Offset + 50, dd1.Z),
                        dd3, dd4, dd1, new Point3d(PillarBeamB + bottomGap.Value.End - 50, dd1.Y, dd1.Z)
                    });
                }
                else if (arms[0] && arms[1] && !arms[2] && arms[3])
                {
                    pp1.Add(new Point3d[]
                    {
                         new Point3d(PillarBeamB + topGap.Value.End - 50, dd3.Y, dd3.Z),
                        dd4, dd1, dd2, new Point3d(dd2.X, CC + rightGap.Value.End - 50, dd3.Z)
                    });
                }
                else if (arms[0] && arms[1] && arms[2] && !arms[3])
                {
                    pp1.Add(new Point3d[]
                    {
                         new Point3d(dd1.X, CC + leftGap.Value.End - 50, dd1.Z),
                        dd1, dd2, dd3, new Point3d(PillarBeamB + topGap.Value.Offset + 50, dd3.Y, dd3.Z),
                    });

                }
                else if (!arms[0] && !arms[1] && arms[2] && arms[3])
                {
                    pp1.Add(new Point3d[]
                    {
                        new Point3d(dd1.X, CC + leftGap.Value.Offset + 50, dd1.Z),
                        dd4, dd3,
                        new Point3d(dd2.X, CC + rightGap.Value.Offset + 50, dd1.Z)
                     });

                }
                else if (arms[0] && arms[1] && !arms[2] && !arms[3])
                {
                    pp1.Add(new Point3d[]
                    {
                         new Point3d(dd2.X, CC + rightGap.Value.End - 50, dd1.Z),
                        dd2, dd1,
                        new Point3d(dd1.X, CC + leftGap.Value.End - 50, dd1.Z)
                    });
                }
                else if (arms[0] && !arms[1] && !arms[2] && arms[3])
                {
                    pp1.Add(new Point3d[]
                    {
                        new Point3d(PillarBeamB + topGap.Value.End - 50, dd4.Y, dd1.Z),
                        dd4, dd1,
                        new Point3d(PillarBeamB + bottomGap.Value.End - 50, dd1.Y, dd1.Z)
                    });

                }
                else if (!arms[0] && arms[1] && arms[2] && !arms[3])
                {
                    pp1.Add(new Point3d[]
                    {
                         new Point3d(PillarBeamB + bottomGap.Value.Offset + 50, dd2.Y, dd1.Z),
                        dd2, dd3,
                        new Point3d(PillarBeamB + topGap.Value.Offset + 50, dd3.Y, dd1.Z)
                    });

                }
                else if (arms[0] && !arms[1] && !arms[2] && !arms[3])
                {
                    pp1.Add(new Point3d[]
                    { new Point3d(dd1.X, CC + leftGap.Value.End - 50, dd1.Z),
                        dd1,
                         new Point3d(PillarBeamB + bottomGap.Value.End - 50, dd1.Y, dd1.Z)
                    }
                        );
                }
                else if (!arms[0] && arms[1] && !arms[2] && !arms[3])
                {
                    pp1.Add(new Point3d[] { new Point3d(PillarBeamB + bottomGap.Value.Offset + 50, dd2.Y, dd1.Z),
                        dd2,
                         new Point3d(dd2.X, CC + rightGap.Value.End - 50, dd1.Z),

                         });
                }
                else if (!arms[0] && !arms[1] && arms[2] && !arms[3])
                {
                    pp1.Add(new Point3d[] { new Point3d(dd2.X, CC + rightGap.Value.Offset + 50, dd1.Z),
                        dd3,
                         new Point3d(PillarBeamB + topGap.Value.Offset + 50, dd3.Y, dd1.Z)
                    }
                        );
                }
                else if (!arms[0] && !arms[1] && !arms[2] && arms[3])
                {
                    pp1.Add(new Point3d[] { new Point3d(PillarBeamB + topGap.Value.End - 50, dd4.Y, dd1.Z),
                        dd4,
                         new Point3d(dd1.X, CC + leftGap.Value.Offset + 50, dd1.Z)
                    }
                        );
                }
            }
            if (pp1.Count == 0)
            {
                return null;
            }
            return pp1;
        }
        /// <summary>
        /// 墩顶横系梁的信息
        /// </summary>
        /// <returns></returns>
        List<Point3d[]> GetSideBars()
        {
            // Bars down the sloped faces, as 3D point arrays, from just below the slope's foot at
            // the column face up to the slab underside, with extensions and legs from hooks[2] to
            // hooks[5]. Returns null without a slope or with fewer than two sideBars.
            if (heights[2] == 0 || heights[3] == 0)
            {
                return null;
            }
            if (sideBars.SL < 2)
            {
                return null;
            }
            List<Point3d[]> pp1 = new List<Point3d[]>();
            // jv is v1.Normal() and v3 is jv turned by Rotate90 and scaled by 25. po2 and po1 are
            // where the line through v3 along jv meets the horizontal and vertical axes, giving
            // the bar's X and Y offsets from the concrete edge.
            Vector2d v1 = new Vector2d(heights[3], heights[2]);
            Vector2d jv = v1.Normal();
            Vector2d v3 = jv.Rotate90() * 25;
            Line2d l1 = new Line2d(new Point2d(0, 0), new Vector2d(1, 0));
            Point2d po2 = l1.IntersectPoint(new Line2d(new Point2d(v3.X, v3.Y), jv));
            Line2d l2 = new Line2d(new Point2d(0, 0), new Vector2d(0, 1));
            Point2d po1 = l2.IntersectPoint(new Line2d(new Point2d(v3.X, v3.Y), jv));

            // stax is the slab underside in this frame (−heights[0] − heights[1]). h is the bar's
            // lower Z: the slope foot, moved by po1.Y.
            double stax = -heights[0] - heights[1];
            double h = stax - heights[2] + po1.Y;
            double PillarBeamB = -xSizes[1] / 2;
            double PillarBeamB1 = -PillarBeamB;
            double CC = -ySizes[1] / 2;
            double C1C = -CC;
            // Outer ends lie beyond each column face by the slope run plus po2.X, in X and in Y.
            double minusI1 = PillarBeamB - heights[3] - po2.X;
            double plusI1 = PillarBeamB1 + heights[3] + po2.X;
            double minusI2 = CC - heights[3] - po2.X;
            double plusI2 = C1C + heights[3] + po2.X;
            double c1c1 = plusI1 - minusI1;
            double c1c1_k = c1c1 / (sideBars.SL - 1);


            double c1c2 = plusI2 - minusI2;
            double c1c2_k = c1c2 / (sideBars.SL - 1);

            double kk1 = xSizes[1] / (sideBars.SL - 1);
            double kk2 = ySizes[1] / (sideBars.SL - 1);
            // Four corner bars first, then SL−2 evenly spaced bars on the bottom and top faces and
            // SL−2 on the left and right faces: 4·SL − 4 bars in all. Example SL 4: 12 bars.
            pp1.Add(new Point3d[]
            { new Point3d(PillarBeamB, CC, h), new Point3d(minusI1, minusI2, stax) });

            pp1.Add(new Point3d[]
            { new Point3d(PillarBeamB1, CC, h), new Point3d(plusI1, minusI2, stax) });
            pp1.Add(new Point3d[]
            { new Point3d(PillarBeamB1, C1C, h), new Point3d(plusI1, plusI2, stax) });
            pp1.Add(new Point3d[]
            { new Point3d(PillarBeamB, C1C, h), new Point3d(minusI1, plusI2, stax) });
            for (int i = 0; i < sideBars.SL - 2; i++)
            {
                pp1.Add(new Point3d[] { new Point3d(PillarBeamB + (i + 1) * kk1, CC, h), new Point3d(minusI1 + (i + 1) * c1c1_k, minusI2, stax) });
                pp1.Add(new Point3d[] { new Point3d(PillarBeamB + (i + 1) * kk1, C1C, h), new Point3d(minusI1 + (i + 1) * c1c1_k, plusI2, stax) });
            }
            for (int i = 0; i < sideBars.SL - 2; i++)
            {
                pp1.Add(new Point3d[] { new Point3d(PillarBeamB, CC + (i + 1) * kk2, h), new Point3d(minusI1, minusI2 + (i + 1) * c1c2_k, stax) });
                pp1.Add(new Point3d[] { new Point3d(PillarBeamB1, CC + (i + 1) * kk2, h), new Point3d(plusI1, minusI2 + (i + 1) * c1c2_k, stax) });
            }

            // With any arm missing, bars whose outer end falls in that arm's corner are removed.
            // Each corner is bounded by the gap edges, or by the opposite face when there is no
            // gap.
            if (!arms[0] || !arms[1] || !arms[2] || !arms[3])
            {

                for (int i = 0; i < pp1.Count; i++)
                {
                    double xx = 0;
                    double xx_y = 0;
                    if (!arms[0])
                    {
                        xx = bottomGap != null ? PillarBeamB + bottomGap.Value.End : PillarBeamB1;
                        xx_y = leftGap != null ? CC + leftGap.Value.End : C1C;
                        if (pp1[i][1].X <= xx && pp1[i][1].Y <= xx_y)
                        {
                            pp1.RemoveAt(i--);
                            continue;
                        }
                    }
                    if (!arms[1])
                    {
                        xx = bottomGap != null ? PillarBeamB + bottomGap.Value.Offset : PillarBeamB;
                        xx_y = rightGap != null ? CC + rightGap.Value.End : C1C;
                        if (pp1[i][1].X >= xx && pp1[i][1].Y <= xx_y)
                        {
                            pp1.RemoveAt(i--);
                            continue;
                        }
                    }
                    if (!arms[2])
                    {
                        xx = topGap != null ? PillarBeamB + topGap.Value.Offset : PillarBeamB;
                        xx_y = rightGap != null ? CC + rightGap.Value.Offset : CC;
                        if (pp1[i][1].X >= xx && pp1[i][1].Y >= xx_y)
                        {
                            pp1.RemoveAt(i--);
                            continue;
                        }
                    }
                    if (!arms[3])
                    {
                        xx = topGap != null ? PillarBeamB + topGap.Value.End : PillarBeamB1;
                        xx_y = leftGap != null ? CC + leftGap.Value.Offset : CC;
                        if (pp1[i][1].X <= xx && pp1[i][1].Y >= xx_y)
                        {
                            pp1.RemoveAt(i--);
                            continue;
                        }
                    }
                }
            }

            // stax is raised by the vertical part of jv·hooks[2]. Each bar's outer end is then
            // slid along the bar until its Z reaches that level.
            stax += (jv * hooks[2]).Y;
            for (int i = 0; i < pp1.Count; i++)
            {
                Point3d[] pp = pp1[i];
                Vector3d vv = pp[1] - pp[0];

                Vector3d a1 = vv.Normal();
                // def is the distance along a1 that brings the outer point's Z to stax.
                double def = (stax - pp[1].Z) / a1.Z;
                pp[1] += a1 * def;

                // The optional hooks[3] leg runs from the outer end along the direction of that
                // end's own position vector. The array is passed by ref to Overt.ArrayLastAdd with
                // the leg's end point.
                if (hooks[3] > 0)
                {
                    Vector3d newP = new Vector3d(pp[1].X, pp[1].Y, pp[1].Z);
                    Overt.ArrayLastAdd(ref pp, pp[1] + newP.Normal() * hooks[3]);
                }
                // The lower end moves back along the bar by hooks[4]. The optional hooks[5] leg
                // point lies straight below it, and the possibly replaced array is stored back.
                pp[0] -= a1 * hooks[4];
                if (hooks[5] > 0)
                {
                    Overt.ArrayInsertAdd(ref pp, 0, pp[0] - new Vector3d(0, 0, 1) * hooks[5]);
                }
                pp1[i] = pp;
            }
            if (pp1.Count == 0)
            {
                return null;
            }
            return pp1;
        }
        /// <summary>
        /// 获取小腿的钢筋信息
        /// </summary>
        /// <returns></returns>
        List<Point2d[]> GetStirrupOutlines()
        {
            // Plan outlines of the stirrups, or null when the slab is 60 or less thick
            // (GetStirrups uses heights[1] − 60 as its spacing span).
            if (heights[1] <= 60)
            {
                return null;
            }
            double PillarBeamB = -xSizes[1] / 2;
            double CC = -ySizes[1] / 2;
            // A and B are the outline's left and bottom edges: the arms' outer edges moved inward
            // by 25, the top bar's ZJ and half the stirrup's ZJ. A1 and B1 are their mirrors.
            double A = -xSizes[0] + PillarBeamB + 25 + topLongBars.ZJ + (float)stirrupBars.ZJ / 2d;
            double A1 = -A;
            double B = -ySizes[0] + CC + 25 + topLongBars.ZJ + (float)stirrupBars.ZJ / 2d;
            double B1 = -B;

            List<SegmentLine2d> dotlist = new List<SegmentLine2d>();

            // The rectangle is built one side at a time. A gap splits its side into two pieces
            // that stop 50 short of each gap edge.
            if (bottomGap != null)
            {
                dotlist.Add(new SegmentLine2d(
                    new Point2d(A, B),
                    new Point2d(PillarBeamB + bottomGap.Value.End - 50, B)));
                dotlist.Add(new SegmentLine2d(
                    new Point2d(PillarBeamB + bottomGap.Value.Offset + 50, B),
                    new Point2d(A1, B)));
            }
            else
            {
                dotlist.Add(new SegmentLine2d(
                    new Point2d(A, B),
                    new Point2d(A1, B)));
            }
            if (rightGap != null)
            {
                dotlist.Add(new SegmentLine2d(
                    new Point2d(A1, B),
                    new Point2d(A1, CC + rightGap.Value.End - 50)));
                dotlist.Add(new SegmentLine2d(
                    new Point2d(A1, CC + rightGap.Value.Offset + 50),
                    new Point2d(A1, B1)));
            }
            else
            {
                dotlist.Add(new SegmentLine2d(
                   new Point2d(A1, B),
                   new Point2d(A1, B1)));
            }
            if (topGap != null)
            {
                dotlist.Add(new SegmentLine2d(
                    new Point2d(A1, B1),
                    new Point2d(PillarBeamB + topGap.Value.Offset + 50, B1)));
                dotlist.Add(new SegmentLine2d(
                    new Point2d(PillarBeamB + topGap.Value.End - 50, B1),
                    new Point2d(A, B1)));
            }
            else
            {
                dotlist.Add(new SegmentLine2d(
                   new Point2d(A1, B1),
                   new Point2d(A, B1)));
            }
            if (leftGap != null)
            {
                dotlist.Add(new SegmentLine2d(
                    new Point2d(A, B1),
                    new Point2d(A, CC + leftGap.Value.Offset + 50)));
                dotlist.Add(new SegmentLine2d(
                    new Point2d(A, CC + leftGap.Value.End - 50),
                    new Point2d(A, B)));
            }
            else
            {
                dotlist.Add(new SegmentLine2d(
                    new Point2d(A, B1),
                    new Point2d(A, B)));
            }

            // Segments whose midpoint lies in the plan quadrant of a missing arm are removed. Then
            // any segment lying wholly beyond the column face on a side with no arms is removed.
            if (!arms[0])
            {
                dotlist.RemoveAll(us => us.MidPoint.X < 0 && us.MidPoint.Y < 0);
            }
            if (!arms[1])
            {
                dotlist.RemoveAll(us => us.MidPoint.X > 0 && us.MidPoint.Y < 0);
            }
            if (!arms[2])
            {
                dotlist.RemoveAll(us => us.MidPoint.X > 0 && us.MidPoint.Y > 0);
            }
            if (!arms[3])
            {
                dotlist.RemoveAll(us => us.MidPoint.X < 0 && us.MidPoint.Y > 0);
            }
            if (!arms[0] && !arms[3])
            {
                dotlist.RemoveAll(us => us.StartPoint.X < PillarBeamB && us.EndPoint.X < PillarBeamB);
            }
            if (!arms[1] && !arms[2])
            {
                dotlist.RemoveAll(us => us.StartPoint.X > -PillarBeamB && us.EndPoint.X > -PillarBeamB);
            }
            if (!arms[0] && !arms[1])
            {
                dotlist.RemoveAll(us => us.StartPoint.Y < CC && us.EndPoint.Y < CC);
            }
            if (!arms[2] && !arms[3])
            {
                dotlist.RemoveAll(us => us.StartPoint.Y > -CC && us.EndPoint.Y > -CC);
            }
            // The remaining segments go to UtilityB.SLineToMLine with start and end selectors, and
            // its result is returned unchanged. WriteSheet treats a result of five points with
            // matching ends as a closed outline.
            List<Point2d[]> outlines = UtilityB.SLineToMLine(dotlist, us => us.StartPoint, us => us.EndPoint);

            return outlines;
        }
        /// <summary>
        /// 小腿个数
        /// </summary>
        /// <returns></returns> 
        List<Point3d[]> GetStirrups()
        {
            // Copies every stirrup outline into stirrupBars.SL layers.
            List<Point2d[]> ppp5 = GetStirrupOutlines();
            if (ppp5 == null)
            {
                return null;
            }
            // Layers are spaced (heights[1] − 60)/SL apart, starting one step above 50. Example
            // heights[1]=300, SL 4: step 60, layers at z 110, 170, 230 and 290.
            double step = (heights[1] - 60) / (double)stirrupBars.SL;
            List<Point3d[]> pp = new List<Point3d[]>();
            double z = step + 50;

            for (int i = 0; i < stirrupBars.SL; i++)
            {

                for (int o = 0; o < ppp5.Count; o++)
                {
                    pp.Add(ppp5[o].Select(rp => new Point3d(rp.X, rp.Y, z)).ToArray());
                }

                z += step;

            }
            return pp;

        }
        /// <summary>
        /// 绘图
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public override bool DoubleClickEdit(DoubleClickEntity e)
        {
            // Builds a 3D preview whose z=0 is the slab underside and shows it as a modal dialog.
            // It always returns true.
            Show3DForm show = new Show3DForm();
            show.SetWidth(5);
            show.SetColor(Color.Red);
            List<BarLine> ppp1 = GetTopLongBars();//桩帽顶部垂直方向得钢筋线
            List<BarLine> ppp2 = GetTopTransBars();//桩帽顶部水平方向得钢筋
            // Top bars lie 20 above z=0. Each end rises by hooks[0] or hooks[6] according to its
            // hook flag, and its tail follows the same signs as in Draw: a hooked end's tail
            // points away from the bar, a stopped end's tail points back along it.
            double high = 20;
            if (ppp1 != null)
            {
                foreach (BarLine j in ppp1)
                {
                    show.SetType(3);

                    if (j.StartHooked)
                    {
                        if (hooks[1] != 0)
                        {
                            show.AddPoint(new Point3d(j.Start - hooks[1], j.Position, high + hooks[0]));
                        }
                    }
                    else
                    {
                        if (hooks[7] != 0)
                        {
                            show.AddPoint(new Point3d(j.Start + hooks[7], j.Position, high + hooks[6]));
                        }
                    }

                    show.AddPoint(new Point3d(j.Start, j.Position, high + (j.StartHooked ? hooks[0] : hooks[6])));
                    show.AddPoint(new Point3d((double)j.Start, (double)j.Position, high));
                    show.AddPoint(new Point3d((double)j.End, (double)j.Position, high));
                    show.AddPoint(new Point3d(j.End, j.Position, high + (j.EndHooked ? hooks[0] : hooks[6])));
                    if (j.EndHooked)
                    {
                        if (hooks[1] != 0)
                        {
                            show.AddPoint(new Point3d(j.End + hooks[1], j.Position, high + hooks[0]));
                        }
                    }
                    else
                    {
                        if (hooks[7] != 0)
                        {
                            show.AddPoint(new Point3d(j.End - hooks[7], j.Position, high + hooks[6]));
                        }
                    }

                }
            }
            if (ppp2 != null)
            {
                // Bars along plan Y use Position as X and Start/End as Y; everything else matches
                // the loop above.
                foreach (BarLine j in ppp2)
                {
                    show.SetType(3);

                    if (j.StartHooked)
                    {
                        if (hooks[1] != 0)
                        {
                            show.AddPoint(new Point3d(j.Position, j.Start - hooks[1], high + hooks[0]));
                        }
                    }
                    else
                    {
                        if (hooks[7] != 0)
                        {
                            show.AddPoint(new Point3d(j.Position, j.Start + hooks[7], high + hooks[6]));
                        }
                    }
                    show.AddPoint(new Point3d(j.Position, j.Start, high + (j.StartHooked ? hooks[0] : hooks[6])));
                    show.AddPoint(new Point3d((double)j.Position, (double)j.Start, high));
                    show.AddPoint(new Point3d((double)j.Position, (double)j.End, high));
                    show.AddPoint(new Point3d(j.Position, j.End, high + (j.EndHooked ? hooks[0] : hooks[6])));
                    if (j.EndHooked)
                    {
                        if (hooks[1] != 0)
                        {
                            show.AddPoint(new Point3d(j.Position, j.End + hooks[1], high + hooks[0]));
                        }
                    }
                    else
                    {
                        if (hooks[7] != 0)
                        {
                            show.AddPoint(new Point3d(j.Position, j.End - hooks[7], high + hooks[6]));
                        }
                    }
                }
            }

            // Slope rings come from GetSlopeBars already in the preview frame and are added as
            // they are.
            List<Point3d[]> ppp3 = GetSlopeBars();
            if (ppp3 != null)
            {
                for (int i = 0; i < ppp3.Count; i++)
                {
                    show.SetType(3);

                    show.AddPoint(ppp3[i]);
                }
                show.SetType(0);
            }
            // Stirrup layers are shown in cyan at the Z values GetStirrups gave them.
            List<Point3d[]> ppp4 = GetStirrups();
            if (ppp4 != null)
            {
                show.SetColor(Color.Cyan);
                for (int i = 0; i < ppp4.Count; i++)
                {
                    show.SetType(3);

                    show.AddPoint(ppp4[i]);
                }
                show.SetType(0);
            }
            // GetSideBars puts the underside at −(heights[0] + heights[1]), so this height moves
            // its points into the preview frame. The arrays are changed in place; GetSideBars
            // builds new ones on every call.
            high = heights[0] + heights[1];
            List<Point3d[]> ppp7 = GetSideBars();
            if (ppp7 != null)
            {
                for (int i = 0; i < ppp7.Count; i++)
                {
                    show.SetType(3);

                    for (int o = 0; o < ppp7[i].Length; o++)
                    {
                        ppp7[i][o] += new Vector3d(0, 0, high);
                    }

                    show.AddPoint(ppp7[i]);
                }
                show.SetType(0);
            }

            // The concrete is drawn after all the bars, in blue with an alpha of 10.
            show.SetWidth(0);

            show.SetType(1);
            double whp = xSizes[1] / 2;
            double whp2 = ySizes[1] / 2;
            show.SetColor(Color.FromArgb(10, 0, 0, 255));

            // wwwb2 is the slope's drop when there is a slope, else 0. The column starts that far
            // below z=0 and extends downward by four column widths.
            int wwwb2 = heights[2] > 0 && heights[3] > 0 ? heights[2] : 0;

            show.SquareColumn(new Point3d(-whp, -whp2, -wwwb2), xSizes[1], ySizes[1], -xSizes[1] * 4);


            // wwwb2 is reused for the slope's run, which sets where each arm's flat underside
            // begins.
            wwwb2 = heights[2] > 0 && heights[3] > 0 ? heights[3] : 0;


            // Each arm becomes a flat polygon at z=0 (qrrl), traced from the slope's top edge out
            // to the arm's outer corner and back, stopping at gap edges or at the centre lines.
            // With a slope, qrrl2 is the sloped face, from the column face at −heights[2] up to
            // that edge.
            if (arms[0])
            {
                double y = -whp;
                double y1 = y - xSizes[0];
                double y2 = -whp2;
                double y3 = y2 - ySizes[0];
                var qrrl = new List<Point3d>();
                var qrrl2 = wwwb2 == 0 ? null : new List<Point3d>();

                qrrl.Add(new Point3d(y - wwwb2, y2 - wwwb2, 0));
                if (wwwb2 > 0)
                {
                    qrrl2.Add(new Point3d(y, y2, -heights[2]));
                }

                // With a left gap, the arm stops at the gap's start; otherwise it runs to the
                // centre line y=0, where the top-left arm continues.
                if (leftGap != null)
                {
                    qrrl.Add(new Point3d(y - wwwb2, y2 + leftGap.Value.Offset, 0));
                    qrrl.Add(new Point3d(y1, y2 + leftGap.Value.Offset, 0));
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(y, y2 + leftGap.Value.Offset, -heights[2]));

                    }
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(y - wwwb2, y2 + leftGap.Value.Offset, 0));
                    }
                }
                else
                {
                    qrrl.Add(new Point3d(y - wwwb2, 0, 0));
                    qrrl.Add(new Point3d(y1, 0, 0));
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(y, 0, -heights[2]));

                    }
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(y - wwwb2, 0, 0));
                    }

                }
                qrrl.Add(new Point3d(y1, y3, 0));
                if (wwwb2 > 0)
                {
                    qrrl2.Add(new Point3d(y - wwwb2, y2 - wwwb2, 0));
                }
                // With a bottom gap, the arm stops at the gap's start in X; otherwise it runs to
                // x=0.
                if (bottomGap != null)
                {
                    qrrl.Add(new Point3d(y + bottomGap.Value.Offset, y3, 0));
                    qrrl.Add(new Point3d(y + bottomGap.Value.Offset, y2 - wwwb2, 0));
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(y + bottomGap.Value.Offset, y2 - wwwb2, 0));
                    }
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(y + bottomGap.Value.Offset, y2, -heights[2]));

                    }
                }
                else
                {
                    qrrl.Add(new Point3d(0, y3, 0));
                    qrrl.Add(new Point3d(0, y2 - wwwb2, 0));
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(0, y2 - wwwb2, 0));
                    }
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(0, y2, -heights[2]));

                    }
                }
                show.Polygon3d(qrrl);
                if (wwwb2 > 0)
                {
                    show.Polygon3d(qrrl2);
                }
            }
            // Bottom-right arm, mirrored in X; it stops at the right gap's start and at the bottom
            // gap's far edge.
            if (arms[1])
            {
                double y = whp;
                double y1 = y + xSizes[0];
                double y2 = -whp2;
                double y3 = y2 - ySizes[0];
                var qrrl = new List<Point3d>();
                var qrrl2 = wwwb2 == 0 ? null : new List<Point3d>();

                qrrl.Add(new Point3d(y + wwwb2, y2 - wwwb2, 0));
                if (wwwb2 > 0)
                {
                    qrrl2.Add(new Point3d(y, y2, -heights[2]));
                }

                if (rightGap != null)
                {
                    qrrl.Add(new Point3d(y + wwwb2, y2 + rightGap.Value.Offset, 0));
                    qrrl.Add(new Point3d(y1, y2 + rightGap.Value.Offset, 0));
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(y, y2 + rightGap.Value.Offset, -heights[2]));
                    }
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(y + wwwb2, y2 + rightGap.Value.Offset, 0));
                    }
                }
                else
                {
                    qrrl.Add(new Point3d(y + wwwb2, 0, 0));
                    qrrl.Add(new Point3d(y1, 0, 0));
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(y, 0, -heights[2]));
                    }
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(y + wwwb2, 0, 0));
                    }

                }
                qrrl.Add(new Point3d(y1, y3, 0));
                if (wwwb2 > 0)
                {
                    qrrl2.Add(new Point3d(y + wwwb2, y2 - wwwb2, 0));
                }
                if (bottomGap != null)
                {
                    qrrl.Add(new Point3d(-whp + bottomGap.Value.End, y3, 0));
                    qrrl.Add(new Point3d(-whp + bottomGap.Value.End, y2 - wwwb2, 0));
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(-whp + bottomGap.Value.End, y2 - wwwb2, 0));
                    }
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(-whp + bottomGap.Value.End, y2, -heights[2]));
                    }
                }
                else
                {
                    qrrl.Add(new Point3d(0, y3, 0));
                    qrrl.Add(new Point3d(0, y2 - wwwb2, 0));
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(0, y2 - wwwb2, 0));
                    }
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(0, y2, -heights[2]));
                    }
                }
                show.Polygon3d(qrrl);
                if (wwwb2 > 0)
                {
                    show.Polygon3d(qrrl2);
                }
            }
            // Top-right arm; it stops at the right gap's far edge and at the top gap's far edge.
            if (arms[2])
            {
                double y = whp;
                double y1 = y + xSizes[0];
                double y2 = whp2;
                double y3 = y2 + ySizes[0];
                var qrrl = new List<Point3d>();
                var qrrl2 = wwwb2 == 0 ? null : new List<Point3d>();

                qrrl.Add(new Point3d(y + wwwb2, y2 + wwwb2, 0));
                if (wwwb2 > 0)
                {
                    qrrl2.Add(new Point3d(y, y2, -heights[2]));
                }

                if (rightGap != null)
                {
                    qrrl.Add(new Point3d(y + wwwb2, -whp2 + rightGap.Value.End, 0));
                    qrrl.Add(new Point3d(y1, -whp2 + rightGap.Value.End, 0));
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(y, -whp2 + rightGap.Value.End, -heights[2]));
                    }
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(y + wwwb2, -whp2 + rightGap.Value.End, 0));
                    }
                }
                else
                {
                    qrrl.Add(new Point3d(y + wwwb2, 0, 0));
                    qrrl.Add(new Point3d(y1, 0, 0));
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(y, 0, -heights[2]));
                    }
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(y + wwwb2, 0, 0));
                    }
                }
                qrrl.Add(new Point3d(y1, y3, 0));
                if (wwwb2 > 0)
                {
                    qrrl2.Add(new Point3d(y + wwwb2, y2 + wwwb2, 0));
                }
                if (topGap != null)
                {
                    qrrl.Add(new Point3d(-whp + topGap.Value.End, y3, 0));
                    qrrl.Add(new Point3d(-whp + topGap.Value.End, y2 + wwwb2, 0));
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(-whp + topGap.Value.End, y2 + wwwb2, 0));
                    }
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(-whp + topGap.Value.End, y2, -heights[2]));
                    }
                }
                else
                {
                    qrrl.Add(new Point3d(0, y3, 0));
                    qrrl.Add(new Point3d(0, y2 + wwwb2, 0));
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(0, y2 + wwwb2, 0));
                    }
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(0, y2, -heights[2]));
                    }
                }
                show.Polygon3d(qrrl);
                if (wwwb2 > 0)
                {
                    show.Polygon3d(qrrl2);
                }
            }
            // Top-left arm; it stops at the left gap's far edge and at the top gap's start.
            if (arms[3])
            {
                double y = -whp;
                double y1 = y - xSizes[0];
                double y2 = whp2;
                double y3 = y2 + ySizes[0];
                var qrrl = new List<Point3d>();
                var qrrl2 = wwwb2 == 0 ? null : new List<Point3d>();

                qrrl.Add(new Point3d(y - wwwb2, y2 + wwwb2, 0));
                if (wwwb2 > 0)
                {
                    qrrl2.Add(new Point3d(y, y2, -heights[2]));
                }

                if (leftGap != null)
                {
                    qrrl.Add(new Point3d(y - wwwb2, -whp2 + leftGap.Value.End, 0));
                    qrrl.Add(new Point3d(y1, -whp2 + leftGap.Value.End, 0));
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(y, -whp2 + leftGap.Value.End, -heights[2]));
                    }
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(y - wwwb2, -whp2 + leftGap.Value.End, 0));
                    }
                }
                else
                {
                    qrrl.Add(new Point3d(y - wwwb2, 0, 0));
                    qrrl.Add(new Point3d(y1, 0, 0));
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(y, 0, -heights[2]));
                    }
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(y - wwwb2, 0, 0));
                    }
                }
                qrrl.Add(new Point3d(y1, y3, 0));
                if (wwwb2 > 0)
                {
                    qrrl2.Add(new Point3d(y - wwwb2, y2 + wwwb2, 0));
                }
                if (topGap != null)
                {
                    qrrl.Add(new Point3d(-whp + topGap.Value.Offset, y3, 0));
                    qrrl.Add(new Point3d(-whp + topGap.Value.Offset, y2 + wwwb2, 0));
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(-whp + topGap.Value.Offset, y2 + wwwb2, 0));
                    }
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(-whp + topGap.Value.Offset, y2, -heights[2]));
                    }
                }
                else
                {
                    qrrl.Add(new Point3d(0, y3, 0));
                    qrrl.Add(new Point3d(0, y2 + wwwb2, 0));
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(0, y2 + wwwb2, 0));
                    }
                    if (wwwb2 > 0)
                    {
                        qrrl2.Add(new Point3d(0, y2, -heights[2]));
                    }
                }
                show.Polygon3d(qrrl);
                if (wwwb2 > 0)
                {
                    show.Polygon3d(qrrl2);
                }
            }

            // The preview only reads the cap's state, so nothing has to be written back after the
            // dialog closes.
            show.ShowDialog();
            return true;
        }

        public static void __DrawPillarHat_1(Editor e)
        {
            // Placement command: a default cap follows the cursor through the jig. It is added
            // only when a point is picked, with the add wrapped in StartRecord/EndRecord.
            PillarHat_1 ppj = new PillarHat_1();
            PlaceEntityJig jig = new PlaceEntityJig(ppj);
            PromptPointResult ppr = e.GetPoint("桩帽1：", jig);
            if (ppr.Status != PromptStatus.OK)
            {
                return;
            }
            ppj.inPoint = ppr.Value.To2d();
            e.StartRecord();
            e.AddEntity(ppj, true);
            e.EndRecord();


        }


    }





}
