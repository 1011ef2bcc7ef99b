/*
 * Provides a small grip handle for one connector on a beam rebar entity. The handle expands into a
 * seven-row menu while the mouse is over it. Mouse-enter and mouse-leave resize the panel, and the
 * panel's width doubles as its expanded flag. Mouse-move turns the cursor's vertical offset into
 * hoverIndex, and Draw highlights that row. A click on row 0 removes the connector whose index is
 * held in Data. A click on rows 1 to 6 sets that connector's joint type and recomputes its length.
 * Either action is bracketed by StartEdit and EndEdit, followed by Invalidate.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Snow;
using Grand;
using UtilityBeam;
    namespace BeamPanels
    {
        class BeamConnectorPanel : GripPanel
        {
            /// <summary>
            /// Row under the cursor, or -1 before any mouse movement. Draw uses it for the
            /// highlight and OnMouseDown uses it to choose the action.
            /// </summary>
            int hoverIndex;
            /// <summary>
            /// Pixel height of each menu row; every row offset in Draw and OnMouseMove is a
            /// multiple of it.
            /// </summary>
            int rowHeight;
            /// <summary>
            /// Expansion is read back from the width rather than a separate flag: collapsed width
            /// is 7 and expanded width is 100, so 20 cleanly separates the two.
            /// </summary>
            bool IsExpanded => this.Width > 20;
            void SetExpanded(bool a)
            {
                // The expanded height of 210 equals the 7 rows times rowHeight of 30.
                this.Height = a ? 210 : 7;
                this.Width = a ? 100 : 7;
            }
/// <summary>
/// Starts collapsed at 7 by 7, matching SetExpanded(false), so the first mouse-enter is what opens
/// the menu.
/// </summary>
public BeamConnectorPanel(Point2d a, int b)
                : base(a, 7, 7, b)
            {
                hoverIndex = -1;
                rowHeight = 30;
                Alignment = 1;
            }
            protected override void Draw(Snow.Geometry a)
            {
                // While collapsed, only the base grip is drawn; the menu appears only after
                // SetExpanded(true).
                if (!(IsExpanded))
                {
                    base.Draw(a);
                    return;
                }
                a.SetColor(Color.Teal);
                a.FillRectangle(new Point2d(0, 0), Width, -Height);
                // Rows stack downward in negative y. Row d spans y = -30d to -30(d+1), and e is
                // its vertical centre; for example, d = 2 gives e = -75.
                for (int d = 0; d < 7; d++)
                {
                    // The highlight is filled before the divider, glyph and label, so those stay
                    // visible on top of it.
                    if (d == hoverIndex)
                    {
                        a.SetColor(Color.Sienna);
                        a.FillRectangle(new Point2d(0, -rowHeight * d), Width, -rowHeight);
                    }
                    a.SetColor(Color.Lime);
                    a.DrawLine(new Point2d(0, -rowHeight * d), new Point2d(Width, -rowHeight * d));
                    a.SetColor(Color.White);
                    int e = -rowHeight * d - rowHeight / 2;
                    string f = "";
                    // Each case picks the row's label from StringResources and draws its glyph
                    // centred on e, between x = 12 and 98 inside the 100-wide panel.
                    switch (d)
                    {
                        case 0:
                            f = StringResources.StringTable.GetString2(34682);
                            a.DrawPolyline(new List<Point2d> { new Point2d(12, e), new Point2d(98, e) }, 2.0, false);
                            a.DrawPolyline(new List<Point2d> { new Point2d(40, e), new Point2d(70, e) }, 6.0, false);
                            a.SetColor(Color.Red);
                            a.DrawPolyline(new List<Point2d> { new Point2d(30, e + 8), new Point2d(80, e - 8) }, 2.0, false);
                            a.DrawPolyline(new List<Point2d> { new Point2d(30, e - 8), new Point2d(80, e + 8) }, 2.0, false);
                            break;
                        case 1:
                            f = StringResources.StringTable.GetString2(34688);
                            a.DrawPolyline(new List<Point2d> { new Point2d(12, e), new Point2d(33, e), new Point2d(38, e + 3), new Point2d(72, e + 3) }, 2.0, false);
                            a.DrawPolyline(new List<Point2d> { new Point2d(98, e), new Point2d(77, e), new Point2d(72, e - 3), new Point2d(38, e - 3) }, 2.0, false);
                            a.DrawPolyline(new List<Point2d> { new Point2d(40, e + 6), new Point2d(40, e - 6) }, 2.0, false);
                            a.DrawPolyline(new List<Point2d> { new Point2d(55, e + 6), new Point2d(55, e - 6) }, 2.0, false);
                            a.DrawPolyline(new List<Point2d> { new Point2d(70, e + 6), new Point2d(70, e - 6) }, 2.0, false);
                            break;
                        case 2:
                            f = StringResources.StringTable.GetString2(34694);
                            a.DrawPolyline(new List<Point2d> { new Point2d(12, e), new Point2d(98, e) }, 2.0, false);
                            a.FillCircle(new Point3d(55, e, 0), 6.0);
                            break;
                        case 3:
                            f = StringResources.StringTable.GetString2(34700);
                            a.DrawPolyline(new List<Point2d> { new Point2d(12, e), new Point2d(98, e) }, 2.0, false);
                            a.DrawPolyline(new List<Point2d> { new Point2d(40, e), new Point2d(70, e) }, 6.0, false);
                            break;
                        case 4:
                            f = StringResources.StringTable.GetString2(34706);
                            a.DrawPolyline(new List<Point2d> { new Point2d(12, e), new Point2d(98, e) }, 2.0, false);
                            a.DrawPolyline(new List<Point2d> { new Point2d(40, e), new Point2d(70, e) }, 6.0, false);
                            a.DrawPolyline(new List<Point2d> { new Point2d(40, e - 9), new Point2d(70, e + 9) }, 3.0, false);
                            break;
                        case 5:
                            f = StringResources.StringTable.GetString2(34712);
                            a.DrawPolyline(new List<Point2d> { new Point2d(12, e), new Point2d(38, e), new Point2d(72, e + 5) }, 3.0, false);
                            a.DrawPolyline(new List<Point2d> { new Point2d(98, e), new Point2d(72, e), new Point2d(38, e - 5) }, 3.0, false);
                            break;
                        case 6:
                            f = StringResources.StringTable.GetString2(34718);
                            a.DrawPolyline(new List<Point2d> { new Point2d(12, e), new Point2d(38, e), new Point2d(72, e + 5) }, 3.0, false);
                            a.DrawPolyline(new List<Point2d> { new Point2d(98, e), new Point2d(72, e), new Point2d(38, e - 5) }, 3.0, false);
                            a.SetColor(Color.Red);
                            a.DrawPolyline(new List<Point2d> { new Point2d(72, e + 3), new Point2d(38, e - 3) }, 3.0, false);
                            break;
                    }
                    // Restores white because cases 0 and 6 leave the colour set to red.
                    a.SetColor(Color.White);

                    // The label sits 5 pixels below the row's top edge, above the glyph drawn at
                    // the row centre.
                    a.DrawString(f, new Point3d(0, -rowHeight * d - 5, 0), 20, 0, 0.6, 8);
                }
                a.SetColor(Color.Lime);
                // Closed outline around the whole expanded panel, drawn last so it lies over the
                // row fills.
                a.DrawPolyline(new[] { new Point2d(), new Point2d(Width, 0), new Point2d(Width, -Height), new Point2d(0, -Height) }, 1.0, true);
            }

                protected override bool OnMouseMove(int a, int b)
                {
                    // b is the downward offset in pixels, and integer division yields the row; for
                    // example, b = 65 gives 65 / 30 = 2.
                    int c = b / rowHeight;
                    // Returns true only when the hovered row actually changes, so staying within
                    // one row reports no change.
                    if (hoverIndex == c)
                    {
                        return false;
                    }
                    hoverIndex = c;
                    return true;
                }
                protected override bool OnMouseEnter()
                {
                    SetExpanded(true);
                    return true;
                }
                protected override bool OnMouseLeave()
                {
                    SetExpanded(false);
                    return true;
                }
                    protected override bool OnMouseDown(int a, int b)
                    {
                        // Clicks on the collapsed grip are ignored and reported as unhandled.
                        if (!(IsExpanded))
                        {
                            return false;
                        }
                        // Data must hold a boxed int, which is the connector's position in the
                        // entity's connector collection.
                        int index = (int)Data;
                        if (Entity is ChangGangJinView)
                        {
                            var cgj = (ChangGangJinView)Entity;
                            // Row 0 removes the connector; StartEdit comes first so the removal
                            // falls inside the edit.
                            if (hoverIndex == 0)
                            {
                                StartEdit();
                                cgj.RemoveConnPoint(index);
                            }
                            else
                            {
                                ConnPoint dc = cgj.joints[index];
                                // Rows 1 to 6 map to joint types 0 to 5; for example, hoverIndex 3
                                // gives joint type 2.
                                int jt = hoverIndex - 1;
                                // An unchanged joint type, or index -1, returns before StartEdit,
                                // so no edit is opened and no repaint happens.
                                if ((byte)dc.GetJointType() == jt || index == -1)
                                {
                                    return false;
                                }
                                StartEdit();
                                dc.SetJointType((BeamJieTouEnum)(byte)jt);
                                bool f = cgj.GetRebarKind() == BeamGangJinType.左腰筋;
                                // The length depends on the new joint type, so it must be computed
                                // after SetJointType. The fourth argument is true only for a left
                                // waist bar whose layerKey.Tier is 1. The result is narrowed to ushort.
                                dc.Length = (ushort)BeamSettings.GeometryHelpers.UserSettings.GetJointLength(dc.GetJointType(), GarvoriaFrom.CurrentView.BeamType, f, (f && cgj.layerKey.Tier == 1), dc.ResolveFitting(cgj.Spec));
                                // The updated connector is stored back into the joints slot at
                                // index.
                                cgj.joints[index] = dc;
                            }
                        }
                        else if (Entity is GangJinFuShi)
                        {
                            var gjs = (GangJinFuShi)Entity;
                            if (hoverIndex == 0)
                            {
                                StartEdit();
                                gjs.RemoveConnector(index);
                            }
                            else
                            {
                                var dc = gjs.Connectors[index];
                                int jt = hoverIndex - 1;
                                if ((byte)dc.GetJointType() == jt || index == -1)
                                {
                                    return false;
                                }
                                StartEdit();
                                dc.SetJointType((BeamJieTouEnum)(byte)jt);
                                var f = gjs.GetRebarKind() == BeamGangJinType.左腰筋;
                                // The length is recomputed after SetJointType for the same reason
                                // as in the branch above, using the View's tier and spec.
                                dc.Length = (ushort)BeamSettings.GeometryHelpers.UserSettings.GetJointLength(dc.GetJointType(), GarvoriaFrom.CurrentView.BeamType, f, (f && gjs.View.layerKey.Tier == 1), dc.ResolveFitting(gjs.View.Spec));
                                // The updated connector is stored back into the Connectors slot at
                                // index.
                                gjs.Connectors[index] = dc;
                            }
                        }
                        // Closes the edit opened in whichever branch ran, then Invalidate requests
                        // a repaint showing the new state.
                        EndEdit();
                        Invalidate();
                        return true;
                    }
                }
            }
