/*
 * Builds and renders a 3D view of a 水平折梁 beam: the constructor or Rebuild gathers ridge, pillar,
 * longitudinal bar and stirrup views, and Draw renders them inside a pushed transform.
 * GetMaxAndMin folds ridge and pillar extents into one bounding box, which Rebuild uses to centre
 * the model and to set the top and bottom levels for pillar outlines. Draw renders each ridge as a
 * wireframe or as filled faces, then calls DrawGangJin and DrawRingJin. DrawRingJin walks each
 * stirrup chain and hands every node to DrawRingJinStruct, which places the individual stirrups.
 * BarFlags indices and isRotated together decide what appears.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;


using Grand;

using Snow;

using BeamSettings;
using DrawingPoint = System.Drawing.Point;

namespace UtilityBeam
{
    /// <summary>
    /// Draws a horizontal folded beam together with its columns, longitudinal bars and stirrups.
    /// BarFlags holds the display switches.
    /// </summary>
    public class PingFocusEntity3D : BaseFocusEntity3D
    {
        public PingFocusEntity3D()
        {
        }

        /// <summary>
        /// Pillars are collected only when isAddPillar is true; otherwise pillarViews stays null,
        /// and GetMaxAndMin and Draw both test for that. Bar and stirrup views likewise stay null
        /// when the owner has no editor.
        /// </summary>
        public PingFocusEntity3D(RooGarvoria Garvoria, Point3d point, bool isAddPillar)
        {
            this.Owner = Garvoria;
            this.BeamType = IGarvoriaType.水平折梁;
            List<Entity> garvoriaDataEntity = Garvoria.GetGarvoriaDataEntity(this.BeamType);
            this.ridgeViews = (from F in garvoriaDataEntity
                               where F is ZheRidgeView
                               select (ZheRidgeView)F).ToList<ZheRidgeView>();
            if (isAddPillar)
            {
                this.pillarViews = (from F in garvoriaDataEntity
                                    where F is ZhePillarView
                                    select (ZhePillarView)F).ToList<ZhePillarView>();
            }
            // Both levels start at zero and keep that value until Rebuild fills them, so pillar
            // outlines drawn before a Rebuild sit at elevation 0.
            this.Extents = new double[2];
            this.Origin3 = point;
            if (Garvoria.editor != null)
            {
                this.gangJinViews = (from F in Garvoria.editor.GetEntities()
                                     where F is PingGangJinView
                                     select (PingGangJinView)F).ToList<PingGangJinView>();
                this.ringJinViews = (from F in Garvoria.editor.GetEntities()
                                     where F is PingRingJinView
                                     select (PingRingJinView)F).ToList<PingRingJinView>();
            }
            // Only this constructor sets isRotated, so views built with it take the ridge-aligned
            // transform in Draw and the filled-face rendering when BarFlags[0] is off.
            this.isRotated = true;
            // Precondition: the owner must return at least one ZheRidgeView, since the first one
            // is read without a check. Only its start point, flattened to Z = 0, is kept as the
            // pivot for the rotation.
            Ridge ridge = this.ridgeViews[0].beam.FindRidge();
            this.ridgeStart = new Point3d(ridge.Start.X, ridge.Start.Y, 0.0);
            this.ridgeAngle = Garvoria.GetRidgeAngle();
        }

        /// <summary>
        /// The six slots are read as three lower bounds (X, Y, Z) followed by three upper bounds.
        /// The lower bounds start at double.MaxValue and the upper bounds at double.MinValue, so
        /// the first view to report replaces them.
        /// </summary>
        internal override double[] GetMaxAndMin()
        {
            double[] maxValues = new double[]
            {
                double.MaxValue, double.MaxValue, double.MaxValue, double.MinValue, double.MinValue, double.MinValue
            };
            this.ridgeViews.ForEach(delegate (ZheRidgeView F)
            {
                F.UpdateExtents(maxValues);
            });
            // Pillars are optional, and when present their extents are merged into the ridge box.
            if (this.pillarViews != null)
            {
                this.pillarViews.ForEach(delegate (ZhePillarView F)
                {
                    F.ExpandExtents(maxValues);
                });
            }
            return maxValues;
        }

        /// <summary>
        /// When the view has an editor, all four lists are replaced from its entities, including
        /// pillars, even if the constructor skipped them. Without an editor the lists are left as
        /// they are, but the origin and levels are still recomputed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Rebuild(UtilityViewBase a)
        {
            List<Entity> list = new List<Entity>();
            if (a.editor != null)
            {
                list = a.editor.GetEntities();
                this.ridgeViews = (from F in list
                                   where F is ZheRidgeView
                                   select (ZheRidgeView)F).ToList<ZheRidgeView>();
                this.pillarViews = (from F in list
                                    where F is ZhePillarView
                                    select (ZhePillarView)F).ToList<ZhePillarView>();
                this.gangJinViews = (from F in list
                                     where F is PingGangJinView
                                     select (PingGangJinView)F).ToList<PingGangJinView>();
                this.ringJinViews = (from F in list
                                     where F is PingRingJinView
                                     select (PingRingJinView)F).ToList<PingRingJinView>();
            }
            double[] maxAndMin = this.GetMaxAndMin();
            // Each coordinate is the negated centre of the box on that axis, so translating by it
            // centres the model. Example: X from 1000 to 5000 gives a centre of 3000 and Origin3.X
            // = -3000.
            this.Origin3 = new Point3d(-(maxAndMin[0] + (maxAndMin[3] - maxAndMin[0]) * 0.5), -(maxAndMin[1] + (maxAndMin[4] - maxAndMin[1]) * 0.5), -(maxAndMin[2] + (maxAndMin[5] - maxAndMin[2]) * 0.5));
            // Slot 0 becomes the top level for pillar outlines, 300 above the highest Z. Slot 1
            // becomes the bottom level, 1000 below the lowest Z. Example: Z from 2400 to 3000
            // gives 3300 and 1400.
            this.Extents = new double[]
            {
            maxAndMin[5] + 300.0,
            maxAndMin[2] - 1000.0
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Draw(Geometry g)
        {
            // Pillars are drawn only in the unrotated wireframe case.
            bool flag = !this.isRotated && this.BarFlags[0];
            // Two matrices are pushed here and both are popped at the end, so the caller's
            // transform comes back unchanged.
            g.PushMatrix();
            g.Translated(this.Origin3);
            if (isRotated)
            {
                g.Translated(this.ridgeStart);
                g.Rotated(Vector3d.ZAxis, this.ridgeAngle);
            }
            g.PushMatrix();
            // The ridge colour depends on IsReady: AquaLine when it is set, LimeLine when it is
            // not.
            g.SetColor(this.IsReady ? VerClass.AquaLine : VerClass.LimeLine);
            foreach (ZheRidgeView zheRidgeView in this.ridgeViews)
            {
                BeamSize size = zheRidgeView.beam.JieMian;
                List<Point2d[]> list = zheRidgeView.Points();
                double biaoGao = zheRidgeView.beam.BiaoGao;
                // The two 2D polylines from Points() are lifted to the top (BiaoGao) and to the
                // bottom (BiaoGao minus MaxHeight). This gives four edge lines: list2 and list3 on
                // top, list4 and list5 below.
                List<Point3d> list2 = (from F in list[0]
                                       select GeometryHelpers.ToPoint3d(F, biaoGao)).ToList<Point3d>();
                List<Point3d> list3 = (from F in list[1]
                                       select GeometryHelpers.ToPoint3d(F, biaoGao)).ToList<Point3d>();
                List<Point3d> list4 = (from F in list[0]
                                       select GeometryHelpers.ToPoint3d(F, biaoGao - size.MaxHeight)).ToList<Point3d>();
                List<Point3d> list5 = (from F in list[1]
                                       select GeometryHelpers.ToPoint3d(F, biaoGao - size.MaxHeight)).ToList<Point3d>();
                // Wireframe mode draws the four edge lines plus closed rectangles at both ends.
                // The rest of Draw indexes list[0] and list[1] in step, so the second polyline
                // must have at least as many points as the first.
                if (this.BarFlags[0])
                {
                    g.DrawPolyline(list2, false);
                    g.DrawPolyline(list3, false);
                    g.DrawPolyline(list4, false);
                    g.DrawPolyline(list5, false);
                    g.DrawPolyline(new Point3d[]
                    {
                        list2[0],
                        list3[0],
                        list5[0],
                        list4[0]
                    }, true);
                    g.DrawPolyline(new Point3d[]
                    {
                        list2.Last<Point3d>(),
                        list3.Last<Point3d>(),
                        list5.Last<Point3d>(),
                        list4.Last<Point3d>()
                    }, true);
                }
                else if (this.isRotated)
                {
                    // Filled mode builds each face from quads between consecutive points. The four
                    // loops cover the first side, the second side, the top and the bottom, and the
                    // two end caps follow. When neither BarFlags[0] nor isRotated holds, no ridge
                    // geometry is drawn.
                    g.SetMode(GMode.CoverWrite);
                    for (int i = 0; i < list2.Count - 1; i++)
                    {
                        g.FillPolyline(new Point3d[]
                        {
                            list2[i],
                            list4[i],
                            list4[i + 1],
                            list2[i + 1]
                        });
                    }
                    for (int j = 0; j < list3.Count - 1; j++)
                    {
                        g.FillPolyline(new Point3d[]
                        {
                            list3[j],
                            list5[j],
                            list5[j + 1],
                            list3[j + 1]
                        });
                    }
                    for (int k = 0; k < list2.Count - 1; k++)
                    {
                        g.FillPolyline(new Point3d[]
                        {
                            list2[k],
                            list3[k],
                            list3[k + 1],
                            list2[k + 1]
                        });
                    }
                    for (int l = 0; l < list4.Count - 1; l++)
                    {
                        g.FillPolyline(new Point3d[]
                        {
                            list4[l],
                            list5[l],
                            list5[l + 1],
                            list4[l + 1]
                        });
                    }
                    g.FillPolyline(new Point3d[]
                    {
                        list2[0],
                        list3[0],
                        list5[0],
                        list4[0]
                    });
                    g.FillPolyline(new Point3d[]
                    {
                        list2.Last<Point3d>(),
                        list3.Last<Point3d>(),
                        list5.Last<Point3d>(),
                        list4.Last<Point3d>()
                    });
                    g.SetMode(GMode.CoverWrite);
                }
            }
            this.DrawGangJin(g);
            this.DrawRingJin(g);
            // Each pillar's third outline is drawn as a closed loop at the top level and again at
            // the bottom level. A vertical line then joins each pair of matching vertices.
            if (this.pillarViews != null && flag)
            {
                g.SetColor(Color.White);
                foreach (ZhePillarView zhePillarView in this.pillarViews)
                {
                    List<Point2d[]> list6 = zhePillarView.GetOutlines();
                    List<Point3d> list7 = (from F in list6[2]
                                           select this.ToTopLevel(F)).ToList<Point3d>();
                    List<Point3d> list8 = (from F in list6[2]
                                           select this.ToBottomLevel(F)).ToList<Point3d>();
                    g.DrawPolyline(list7, true);
                    g.DrawPolyline(list8, true);
                    for (int m = 0; m < list7.Count; m++)
                    {
                        g.DrawPolyline(new Point3d[]
                        {
                            list7[m],
                            list8[m]
                        }, false);
                    }
                }
            }
            g.PopMatrix();
            g.PopMatrix();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawGangJin(Geometry a)
        {
            // Bars show only when the view is unrotated or wireframe is on, and only if there is
            // at least one bar.
            if ((!this.isRotated || this.BarFlags[0]) && this.gangJinViews != null && this.gangJinViews.Count != 0)
            {
                if (!this.BarFlags[1])
                {
                    a.SetMode(GMode.Stroke);
                }
                foreach (PingGangJinView pingGangJinView in this.gangJinViews)
                {
                    BeamGangJinType type = pingGangJinView.GetBarKind();
                    // In the unrotated view, bars in a row above 0 are hidden unless BarFlags[2]
                    // is set, though 左腰筋 bars are always kept. BarFlags[3], [4] and [5] separately
                    // allow 上部筋, 左腰筋 and 下部筋 bars.
                    if ((this.isRotated || type == BeamGangJinType.左腰筋 || pingGangJinView.Row <= 0 || this.BarFlags[2]) && (this.BarFlags[3] || type != BeamGangJinType.上部筋) && (this.BarFlags[4] || type != BeamGangJinType.左腰筋) && (this.BarFlags[5] || type != BeamGangJinType.下部筋))
                    {
                        // The row is passed one-based. 左腰筋 bars also take a different integer
                        // argument for the cylinder than the other kinds.
                        a.SetColor(VerClass.GetRebarColor(type, !this.BarFlags[1], HasBarType(type), pingGangJinView.Row + 1));
                        Geometry.DrawCylinderPolyline(a, pingGangJinView.GetAllPoints(), (type == BeamGangJinType.左腰筋) ? 7 : 11, 40.0);
                    }
                }
                if (!this.BarFlags[1])
                {
                    a.SetMode(GMode.Stroke);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawRingJin(Geometry a)
        {
            // Stirrups need BarFlags[6], a non-empty list and, when rotated, wireframe mode. A
            // single colour is chosen once for all of them.
            if ((this.isRotated && !this.BarFlags[0]) || !this.BarFlags[6] || this.ringJinViews == null || this.ringJinViews.Count == 0)
            {
                return;
            }
            if (!this.BarFlags[1])
            {
                a.SetMode(GMode.Stroke);
            }
            a.SetColor(VerClass.GetRebarColor(BeamGangJinType.箍筋, !this.BarFlags[1], this.HasBarType(BeamGangJinType.箍筋), 0));
            for (int i = 0; i < this.ringJinViews.Count; i++)
            {
                PingRingJinView pingRingJinView = this.ringJinViews[i];
                // Precondition: every Rings list must hold at least one node, since First.Value is
                // read without a check. Each node is drawn exactly once. A lone node gets head and
                // end distances of 50. The first of several nodes gets a head distance of 50.
                for (LinkedListNode<ZheRingJinStruct> linkedListNode = pingRingJinView.Rings.First; ; linkedListNode = linkedListNode.Next)
                {
                    int headXYDistance = 0;
                    int endXYDistance = 0;
                    ZheRingJinStruct value = linkedListNode.Value;
                    List<List<Vector3d>> list = null;
                    // With three nodes the calls run as first (50,0), then third (0,0), then
                    // second (0,0), and the loop ends when it reaches the third.
                    if (linkedListNode.Previous == null && linkedListNode.Next == null)
                    {
                        headXYDistance = 50;
                        endXYDistance = 50;
                    }
                    else
                    {
                        if (linkedListNode.Previous == null)
                        {
                            headXYDistance = 50;
                        }
                        else if (linkedListNode.Next == null)
                        {
                            // The last node of a longer chain was already drawn by its predecessor
                            // through the Next.Next check, so the loop stops here without drawing
                            // it again.
                            break;
                        }
                        // The second-to-last node draws the last node first, passing the head
                        // distance it has itself. With two nodes that is 50, so the last node is
                        // drawn with (50,0).
                        if (linkedListNode.Next != null && linkedListNode.Next.Next == null)
                        {
                            ZheRingJinStruct value2 = linkedListNode.Next.Value;
                            list = value2.BuildPlacements(headXYDistance, endXYDistance);
                            this.DrawRingJinStruct(pingRingJinView, value2, list, a);
                        }
                    }
                    list = value.BuildPlacements(headXYDistance, endXYDistance);
                    this.DrawRingJinStruct(pingRingJinView, value, list, a);
                    // This is reached only for a lone node, because the last node of a longer
                    // chain breaks out earlier.
                    if (linkedListNode.Next == null)
                    {
                        break;
                    }
                }
            }
            if (!this.BarFlags[1])
            {
                a.SetMode(GMode.Stroke);
            }
        }

        /// <summary>
        /// The datas list must hold one placement list per segment. The flag alternates across all
        /// placements in every segment and is not reset between segments, so stirrups flip from
        /// side to side along the whole chain. flag2 adds a second stirrup, using BottomSize,
        /// whenever that width is positive.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawRingJinStruct(PingRingJinView a, ZheRingJinStruct b, List<List<Vector3d>> datas, Geometry c)
        {
            // All segments sit at the Z of the ring origin.
            Point3d startPos = a.Rings.GetOrigin();
            bool flag = false;
            bool flag2 = b.BottomSize.Width > 0;
            for (int i = 0; i < b.Segments.Count; i++)
            {
                BeamSize beamSize = b.TopSize;
                BeamSize beamSize2 = b.BottomSize;
                Point3d point3d = GeometryHelpers.ToPoint3d(b.Segments[i][0], startPos.Z);
                Vector3d vector3d;
                Vector3d vector3d2;
                Vector3d vector3d3;
                // vector3d is the unit direction of the segment and vector3d2 is that direction
                // turned 90 degrees. vector3d3 is vector3d2 after R().
                Vector2d vector2d = b.Segments[i][1] - b.Segments[i][0];
                vector2d = vector2d.Normal();
                vector3d = vector2d.To3d();
                vector2d = vector3d.To2d();
                vector2d = vector2d.Rotate90();
                vector3d2 = vector2d.To3d();
                vector2d = vector3d.To2d();
                vector2d = vector2d.Rotate90();
                vector2d = vector2d.R();
                vector3d3 = vector2d.To3d();
                for (int j = 0; j < datas[i].Count; j++)
                {
                    if (flag)
                    {
                        // On flagged placements the stirrup starts half a top width to one side
                        // and spans vector3d2 times the width. Otherwise it starts on the other
                        // side and spans vector3d3. Both extend downward by Height1.
                        Point3d point3d2 = point3d + datas[i][j] - vector3d2 * beamSize.Width / 2.0;
                        Geometry.DrawGuJing(c, point3d2, vector3d2 * beamSize.Width, new Vector3d(0.0, 0.0, (double)(-(double)beamSize.Height1)), 80, 5.0, 15.0);
                    }
                    else
                    {
                        Point3d point3d3 = point3d + datas[i][j] + vector3d2 * beamSize.Width / 2.0;
                        Geometry.DrawGuJing(c, point3d3, vector3d3 * beamSize.Width, new Vector3d(0.0, 0.0, (double)(-(double)beamSize.Height1)), 80, 5.0, 15.0);
                    }
                    if (flag2)
                    {
                        // The second stirrup is set back 5 units along the normalised placement
                        // vector. It starts on the side opposite to the one the top stirrup uses.
                        Point3d point3d4 = point3d + datas[i][j] - datas[i][j].Normal() * 5.0;
                        if (!flag)
                        {
                            point3d4 -= vector3d2 * beamSize2.Width / 2.0;
                            Geometry.DrawGuJing(c, point3d4, vector3d2 * beamSize2.Width, new Vector3d(0.0, 0.0, (double)(-(double)beamSize2.Height1)), 80, 5.0, 15.0);
                        }
                        else
                        {
                            point3d4 += vector3d2 * beamSize2.Width / 2.0;
                            Geometry.DrawGuJing(c, point3d4, vector3d3 * beamSize2.Width, new Vector3d(0.0, 0.0, (double)(-(double)beamSize2.Height1)), 80, 5.0, 15.0);
                        }
                    }
                    flag = !flag;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Point3d ToTopLevel(Point2d a)
        {
            // Both level helpers lift a 2D point to a stored elevation: top uses Extents[0] and
            // bottom uses Extents[1].
            return GeometryHelpers.ToPoint3d(a, this.Extents[0]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Point3d ToBottomLevel(Point2d a)
        {
            return GeometryHelpers.ToPoint3d(a, this.Extents[1]);
        }

        /// <summary>
        /// Origin3 is the first translation that Draw applies. Rebuild sets it to the negated
        /// centre of the bounding box, while the constructor sets it to the given point.
        /// </summary>
        internal Point3d Origin3;

        private List<ZheRidgeView> ridgeViews;

        private List<ZhePillarView> pillarViews;

        private List<PingGangJinView> gangJinViews;

        private List<PingRingJinView> ringJinViews;

        /// <summary>
        /// When set, Draw also translates by ridgeStart and rotates about Z by ridgeAngle, which
        /// enables the filled-face ridge path.
        /// </summary>
        private bool isRotated;

        private Point3d ridgeStart;

        private double ridgeAngle;
    }
}
