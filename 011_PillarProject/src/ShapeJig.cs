/*
 * Places copies of a pillar entity interactively. ShapeJig previews the template's shape at the
 * cursor, and DrawShape loops over point prompts until a status other than a point, a key or typed
 * text comes back. Keys move the shape's reference vertex, mirror it or turn it a quarter turn by
 * transforming the template's shape in place, so every later copy inherits the change. Each picked
 * point copies the template, sets its position, rotation, floor offsets and steels from the
 * entities below it, and adds it in a recorded edit. Typed text changes the template's rotation,
 * its floor offsets or the shared pillar height.
 */
using System;
using System.Drawing;
using Snow;
using Grand;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace PillarProject
{
    internal class ShapeJig : DrawJig
    {
        /// <summary>
        /// The template entity whose Shape every jig operation transforms in place; DrawShape
        /// passes the same object it later copies for each placement.
        /// </summary>
        StickEntity mEntity;
        /// <summary>
        /// Index into the shape's line points of the vertex currently moved to the origin; it
        /// starts at -1 so the constructor's call to SetInsertPoint lands on 0.
        /// </summary>
        internal int InPoint = -1;
        /// <summary>
        /// Set only while the second, rotation point is being asked for; while it has a value the
        /// preview is anchored here and turned toward the cursor.
        /// </summary>
        internal Point3d? Start = null;

        public ShapeJig(StickEntity ent)
        {
            mEntity = ent;
            InPoint = -1;
            SetInsertPoint();
        }
        public double Angle(Point3d pt)
        {
            // With no anchor there is no rotation; otherwise the result is the angle of the 2D
            // vector from Start to pt.
            if (!Start.HasValue) return 0;

            return (pt.To2d() - Start.Value.To2d()).Angle();
        }

        public void SetInsertPoint()
        {
            // Each call advances to the next candidate vertex and wraps to 0 past the end.
            InPoint++;
            var pts = mEntity.Shape.GetLinePoints();

            // A two-point shape gets its midpoint appended as a third candidate, so repeated calls
            // cycle through end, end, middle.
            if (pts.Count== 2)
            {
                var poly = pts[0];
                var beamLine= new SegmentLine2d(poly.Point(), pts[1].Point());

                var mid = beamLine.MidPoint;
                pts.Add(new PolyPoint(mid));
            }
            if (InPoint >= pts.Count)
            {
                InPoint = 0;
            }
            var pt = pts[InPoint].Point();

            // Translating by the negated point moves that vertex to the origin, so the preview and
            // the placed entity's Point refer to it.
            var m = MatrixF.Translation((float)-pt.X, (float)-pt.Y);

            mEntity.Shape.TransForm(m);
        }
        public void SetMirror(bool isH)
        {
            // The diagonal is (-1, 1) when isH is true and (1, -1) otherwise, a reflection with no
            // translation.
            var m = new MatrixF(isH ? -1 : 1, 0, 0, isH ? 1 : -1, 0, 0);
            mEntity.Shape.TransForm(m);

            // A reflection reverses the sense of rotation, so a stored angle is negated;
            // magnitudes within 0.001 are left unchanged.
            if (Math.Abs(mEntity.AngRotate) > 0.001)
            {
                mEntity.AngRotate = -mEntity.AngRotate;
            }
            //调整长宽
            if (!mEntity.Shape.IsLeftBotGao())
            {
                mEntity.Shape.ChangeLongShort();
            }
        }
        //转；90度
        internal void SetRotate(bool isClock)
        {
            MatrixF m;
            // Clockwise is the negative quarter turn, taken about the origin, which is the current
            // insert vertex.
            if (isClock) m = MatrixF.Rotation((float)(-Math.PI / 2f));
            else m = MatrixF.Rotation((float)(Math.PI / 2f));
            mEntity.Shape.TransForm(m);

            //调整长宽
            if (!mEntity.Shape.IsLeftBotGao())
            {
                mEntity.Shape.ChangeLongShort();
            }

        }

        public override void WorldDraw(Point3d pt, Geometry g)
        {
            // PushMatrix and PopMatrix bracket the transforms so the translation and rotation
            // apply only to this entity's drawing.
            g.PushMatrix();

            if (Start.HasValue)
            {
                g.SetColor((byte)255, (byte)255, (byte)255); 
                // During the rotation step, a white line from the anchor to the cursor shows the
                // angle being chosen.
                g.DrawLine(Start.Value, pt);
                g.Translated(Start.Value);
                g.Rotated(Grand.Vector3d.ZAxis, Angle(pt));
            }
            else
            {
                g.Translated(pt);
            }
            mEntity.Draw(g);
            g.PopMatrix();
        }

        internal static void DrawShape(Editor e, StickEntity se, bool fChangeUp, bool fChang,bool fJiao, bool fOther, bool fCopy)
        {
            // The shared height is seeded from the floor height only while it is still zero.
            if (PillarFloor.sZhuGao == 0) PillarFloor.sZhuGao = se.Floor.Height;
            ShapeJig jig = new ShapeJig(se);
            bool fFirstPoint = true;

            while (true)
            {
                
                var json = e.GetPoint(fFirstPoint?
                    "\r\n请输入柱子放置点[翻(左右)s=(上下)D=" +  PillarFloor.sZhuGao + @"] : "
                    : "\r\n请输入柱子放置点[翻(左右)s=(上下)D]的构件<r>: ", jig);
                // A key ends the prompt with no text; typed text (the same status) is read below.
                if (json.Status == PromptStatus.Keyword && json.StringResult.Length == 0)
                {
                    // With Ctrl held, the arrow keys rotate instead of mirroring, and any other
                    // key restarts the loop with no change.
                    bool ctrl = (Control.ModifierKeys & Keys.Control) == Keys.Control;
                    if (ctrl)
                    {
                        if (json.KeyCode == Keys.Left || json.KeyCode == Keys.Up)
                        {
                            jig.SetRotate(false);
                        }
                        else if (json.KeyCode == Keys.Right || json.KeyCode == Keys.Down)
                        {
                            jig.SetRotate(true);
                        }
                        else continue;
                    }
                    else if (json.KeyCode == Keys.Left || json.KeyCode == Keys.Right || json.KeyCode == Keys.F3)
                    {
                        jig.SetMirror(true);
                    }
                    else if (json.KeyCode == Keys.Up || json.KeyCode == Keys.Down || json.KeyCode == Keys.F4)
                    {
                        jig.SetMirror(false);
                    }

                    else if (json.KeyCode == Keys.F1)
                    {
                        jig.SetRotate(false);
                    }
                    else if (json.KeyCode == Keys.F2)
                    {
                        jig.SetRotate(true);
                    }

                    else if (json.KeyCode == Keys.Space) //改变插入点
                    {
                        jig.SetInsertPoint();
                    }
                }
                else if (json.Status == PromptStatus.OK)
                {
                    float angle = 0;
                    // When fFirstPoint is false, placement takes two steps: the picked point
                    // becomes the anchor and a second point adds an angle, which stays 0 if that
                    // prompt does not return OK.
                    if (!fFirstPoint)
                    {
                        jig.Start = json.Value;
                        var pt = e.GetPoint("转动角度", jig);
                        if (pt.Status == PromptStatus.OK)
                        {
                            angle = (float)jig.Angle(pt.Value);
                        }
                        jig.Start = null;
                    }

                    //创建实体
                    var ent = (StickEntity)se.Copy();
                    // The placed entity gets its own shape object, so later jig transforms of the
                    // template's shape are not applied to it through a shared shape.
                    ent.Shape = se.Shape.Clone();
                    if (!fFirstPoint)
                        ent.AngRotate = angle + se.AngRotate;
                    else ent.AngRotate = se.AngRotate;
                    ent.Point = json.Value.To2d();

                    ent.Floor = se.Floor;
                    ent.BeamHeight = ent.Floor.BeamHeight;

                    ent.mDisFloor = se.mDisFloor;
                    ent.DisFloorTop = se.DisFloorTop;

                    ent.Shape.SetStickEntity(ent); //更新型状中的实体

                    var ents = PillarForm.FloorGridView.GetDownEnts(ent);
                    if (ents.Count > 0)
                    {
                        // Sorting by descending floor level makes ents[0] the highest entity
                        // below. Its top is level + offset + height; for example, level 3000,
                        // offset 0 and height 3000 give 6000, so a floor at level 6000 gets offset
                        // 0.
                        ents.Sort((a, b) => b.Floor.Level.CompareTo(a.Floor.Level));
                        var disFloor = ents[0].Floor.Level + ents[0].mDisFloor + ents[0].Height;
                        ent.mDisFloor = disFloor - ent.Floor.Level;
                        // The top offset follows the bottom offset, adjusted by how much the
                        // shared pillar height differs from the floor height.
                        ent.DisFloorTop = ent.mDisFloor + PillarFloor.sZhuGao - se.Floor.Height;
                    }
                    ent.GetCurSteels(ents, fChangeUp,fChang, fJiao, PillarForm.FloorGridView.fQiShiChang, fCopy, fOther,true);

                    // The label sits 50 units right of the rotated bounds' X2 edge, at Y2.
                    var rect = ent.Shape.Bound(ent.AngRotate);
                    ent.PtText = new Point2d(rect.X2 + 50, rect.Y2);
                    ent.Layer = "柱子实体线层";
                    // StartRecord and EndRecord wrap the add as one recorded edit.
                    e.StartRecord();
                    e.AddEntity(ent, true);
                    e.EndRecord();
                }
                else if (json.Status != PromptStatus.Other)
                {
                    // Any status other than a key, a point or Other ends the placement loop.
                    break;
                }
                else if (json.StringResult.Length > 0)
                {
                    if (json.StringResult[0] == 'r' || json.StringResult[0] == 'R')
                    {
                        // A bare "r" toggles the placement mode. "r" followed by a number forces
                        // single-point mode and adds that many degrees to the template's rotation;
                        // for example, "r90" adds π/2.
                        if (json.StringResult.Trim().Length == 1)
                        {
                            fFirstPoint = !fFirstPoint;
                        }
                        else
                        {
                            if (!fFirstPoint) fFirstPoint = !fFirstPoint;
                            string s = json.StringResult.Substring(1);
                            double val = Grand.Text.Val(s);
                            se.AngRotate += val / 180 * Math.PI;
                        }
                    }
                    else
                    {
                        // Text with a non-numeric prefix, then a value, "-ZZ-" and another value
                        // gives bottom and top elevations. Both are scaled by 1000 and made
                        // relative to the floor level and to the floor top.
                        Regex reg = new Regex(@"[^\d\-.]+(?<DIS_FLOOR>.+)-ZZ-(?<DIS_FLOOR_TOP>.+)");
                        if (reg.IsMatch(json.StringResult))
                        {
                            double disFloor = Grand.Text.Val(reg.Match(json.StringResult).Groups["DIS_FLOOR"].ToString()) * 1000;
                            double disFloorTop = Grand.Text.Val(reg.Match(json.StringResult).Groups["DIS_FLOOR_TOP"].ToString()) * 1000;
                            se.mDisFloor = (int)(disFloor - se.Floor.Level);
                            se.DisFloorTop = (int)(disFloorTop - se.Floor.Level - se.Floor.Height);
                        }
                        else
                        {
                            // Any other text is taken as a pillar height. A non-positive result
                            // keeps the previous height, but the top offset is still recomputed.
                            var hei = Utilty.StringToIntMM(json.StringResult);
                            if (hei > 0)
                            {
                                PillarFloor.sZhuGao = hei;
                            }
                            se.DisFloorTop = se.mDisFloor + PillarFloor.sZhuGao - se.Floor.Height;
                        }

                    }
                }
            }
        }


    }
}
