/*
 * Turns a polyline of VertexF points, whose Bulge marks arc spans, into a chain of Edge objects
 * and traces an outline offset to one side of it, with rounded joints and optional start and end
 * caps. The constructor links the edges, picks the side from the first clear turn, and pushes the
 * offset down the chain once. Edge.Draw then walks from the head, emitting each piece through a
 * line callback and an arc callback (center, radius, start angle, signed sweep). GetBound,
 * Intersect, Intersect2 and GetPath each supply their own callbacks to that one walk, so they all
 * see the same geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grand;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace Forming {
    /// <summary>
    /// 边界绘制。
    /// </summary>
    public class Around2 {
        /// <summary>
        /// One span of the polyline, doubly linked through Prev and Next. Spt, Ept and Arc hold the
        /// source geometry; the drawing fields hold the offset copy that Off fills and that the
        /// join methods may adjust.
        /// </summary>
        private class Edge {
            /// <summary>
            /// Owning outline, read for m_fs, m_swg and m_ewg when caps are drawn; only the public
            /// constructor sets it.
            /// </summary>
            private Around2 Around;
            public Pointf Spt;
            public Pointf Ept;
            public Vectorf N;
            public float Bulge;
            public Arcf Arc;
            public Edge Prev;
            public Edge Next;

            #region 绘制
            /// <summary>
            /// Offset endpoints of a straight edge, set by Off. DrawA can later slide Ept2 and the
            /// next edge's Spt2 along the edge to meet a fillet.
            /// </summary>
            private Pointf Spt2;
            private Pointf Ept2;
            private Arcf Arc2;
            #endregion

            /// <summary>
            /// Builds a cap edge from an explicit direction, with no Bulge and no owner; SetStartWg
            /// and SetEndWg use it.
            /// </summary>
            private Edge(Pointf sp, Pointf ep, Vectorf n) {
                Spt = sp;
                Ept = ep;
                N = n;
            }
            /// <summary>
            /// 构造函数。
            /// </summary>
            public Edge(Around2 around, VertexF sp, VertexF ep) {
                this.Around = around;
                Spt = sp.Point;
                Ept = ep.Point;
                // N is the Spt-to-Ept direction as returned by Normal(); tiny components are
                // snapped to zero so axis-aligned edges test exactly against zero later.
                N = (Ept - Spt).Normal();
                if(-1e-5 < N.X && N.X < 1e-5) {
                    N.X = 0;
                }
                if(-1e-5 < N.Y && N.Y < 1e-5) {
                    N.Y = 0;
                }
                // The bulge of the start vertex decides whether this span is an arc, so the end
                // vertex's bulge belongs to the following edge.
                Bulge = sp.Bulge;
                if(Bulge != 0) {
                    Arc = Arc2 = new Arcf(Spt, Ept, Bulge);
                }
            }
            /// <summary>
            /// 是否圆弧。
            /// </summary>
            public bool IsArc {
                get {
                    return Bulge != 0;
                }
            }
            /// <summary>
            /// 置后继曲线。
            /// </summary>
            /// <param name="e"></param>
            public void SetNext(Edge e) {
                // Links both ways; passing null only detaches the tail, so the old successor keeps
                // its Prev.
                Next = e;
                if(Next != null) {
                    Next.Prev = this;
                }
            }
            /// <summary>
            /// 偏移。
            /// </summary>
            /// <param name="off"></param>
            public void Off(float off, bool nt = true) {
                // Arcs are offset by changing the radius: positive bulge shrinks it by off and
                // negative bulge grows it, so the same off moves both kinds to the same side of
                // travel.
                if(IsArc) {
                    if(Bulge > 0) {
                        Arc2.Radius -= off;
                    } else {
                        Arc2.Radius += off;
                    }
                } else {
                    // Lines are shifted sideways by N.R90 * off. With nt true the call recurses
                    // down Next, so one call on the head offsets the whole chain.
                    Spt2 = Spt + N.R90 * off;
                    Ept2 = Ept + N.R90 * off;
                }

                if(nt && Next != null) {
                    Next.Off(off, true);
                }
            }
            /// <summary>
            /// 画圆弧。
            /// </summary>
            private void DrawArc(Action<Pointf, float, float, float> dArc) {
                // Positive bulge draws from SAngle with a negated TotalAngle, and negative bulge
                // from EAngle with a positive one, so the sweep sign follows the bulge.
                if(Bulge > 0) {
                    dArc(Arc2.Center, Arc2.Radius, Arc2.SAngle, -Arc2.TotalAngle);
                } else {
                    dArc(Arc2.Center, Arc2.Radius, Arc2.EAngle, Arc2.TotalAngle);
                }
            }
            /// <summary>
            /// 绘制。
            /// </summary>
            public void Draw(Action<Pointf, Pointf> dLine, Action<Pointf, float, float, float> dArc, float off) {
                // Only the head draws the start cap, and only the tail draws the end cap.
                // Recursion into Next in between means a call on the head emits the whole outline
                // in order.
                if(Prev == null) {
                    DrawWgA(dLine, dArc, Around.m_fs, off);
                }
                // The tail has no joint to build, so it draws only its own offset piece. Every
                // other edge chooses a join method by whether it and its successor are arcs.
                if(Next == null) {
                    if(IsArc) {
                        DrawArc(dArc);
                    } else {
                        dLine(Spt2, Ept2);
                    }
                } else if(IsArc) {
                    if(Next.IsArc) {
                        this.DrawD(dLine, dArc, off);
                    } else {
                        this.DrawC(dLine, dArc, off);
                    }
                } else if(Next.IsArc) {
                    this.DrawB(dLine, dArc, off);
                } else {
                    this.DrawA(dLine, dArc, off);
                }
                if(Next != null) {
                    Next.Draw(dLine, dArc, off);
                } else {
                    DrawWgB(dLine, dArc, Around.m_fs, off);
                }
            }
            /// <summary>
            /// 绘制两条直线段之间的连接。
            /// </summary>
            private void DrawA(Action<Pointf, Pointf> dLine, Action<Pointf, float, float, float> dArc, float off) {
                // a is the signed sideways distance of the next edge's end from this edge's line;
                // its sign gives the turn direction, and near zero means the two edges are
                // collinear.
                float a = N.R90 * (Next.Ept - Spt);//90度。
                if(Math.Abs(a) < 0.001f) {//夹角太小，则不用圆弧连接了。
                    dLine(Spt2, Ept2);
                    // Collinear but reversed directions (dot product below zero) form a U-turn,
                    // which gets a half circle of radius |off| around the shared vertex.
                    if(N * Next.N < 0) {
                        dArc(Ept, Math.Abs(off), (Ept2 - Ept).Angle(), (float)Math.PI * (off < 0 ? -1 : 1));
                    }
                } else {
                    bool ok = true;
                    Pointf pt = Ept;
                    // The corner is outer when off and the turn are on the same side. Both offset
                    // lines are shifted once more by off and intersected, and the intersection
                    // becomes the fillet center.
                    if(off > 0 && a > 0 || off < 0 && a < 0) {//外角才用圆弧连接。
                        Line2d l1 = new Line2d((Vector2d)N, (Point2d)(Spt2 + N.R90 * off));
                        Line2d l2 = new Line2d((Vector2d)Next.N, (Point2d)(Next.Spt2 + Next.N.R90 * off));
                        Point2d? itp = l1.Intersect(l2);
                        ok = false;
                        // A dot product of N with -Next.N at or above 0.98 means the edges nearly
                        // fold back. In that case, or with no intersection, ok stays false and no
                        // fillet arc is drawn.
                        if(itp.HasValue && N * -Next.N < 0.98f) {//夹角太大时不能用交点。
                            pt = new Pointf(itp.Value.X, itp.Value.Y);
                            //延长一下。
                            float l = N * (pt - Spt2);
                            float l2_ = Next.N * (pt - Next.Spt2);
                            Ept2 = Spt2 + N * l;
                            Next.Spt2 = Next.Spt2 + Next.N * l2_;
                            ok = true;
                        }
                    }

                    dLine(Spt2, Ept2);
                    Vectorf v1 = Ept2 - pt;
                    float a1 = v1.Angle();
                    float a2 = (Next.Spt2 - pt).Angle();
                    // acos(cos a1 cos a2 + sin a1 sin a2) equals acos(cos(a1 - a2)), the unsigned
                    // angle between the two directions in [0, π]. For example, a1 = 0 and a2 = π/2
                    // gives π/2. The turn sign then sets its direction.
                    a2 = (float)Math.Acos(Math.Cos(a1) * Math.Cos(a2) + Math.Sin(a1) * Math.Sin(a2));
                    if(a > 0) {//顺时针。
                        a2 = -a2;
                    }
                    if(ok) {
                        // Skips zero-length sweeps. On an inner corner ok stays true and pt stays
                        // at Ept, so the arc is centered on the original vertex.
                        if(-1E-7 > a2 || a2 > 1e-7) {
                            dArc(pt, Math.Abs(off), a1, a2);
                        }
                    }
                }
            }
            /// <summary>
            /// 绘制直线圆弧之间的连接。
            /// </summary>
            private void DrawB(Action<Pointf, Pointf> dLine, Action<Pointf, float, float, float> dArc, float off) {
                // a is the component of the vector to the next arc's center along this edge. It is
                // snapped to zero so a center square to the vertex counts for both sides of the
                // table below.
                Vectorf v1 = Next.Arc.Center - Ept;//90度。
                float a = N * v1;
                if(-1e-5 < a && a < 1e-5) {
                    a = 0;
                }
                // Each of the four bulge-sign and off-sign pairs names which sign of a makes the
                // corner outer. Only outer corners get the round joint around Ept.
                if((Next.Bulge > 0 && off > 0 && a >= 0) || (Next.Bulge > 0 && off < 0 && a <= 0) || (Next.Bulge < 0 && off > 0 && a <= 0) || (Next.Bulge < 0 && off < 0 && a >= 0)) {//外角才用圆弧连接。
                    dLine(Spt2, Ept2);
                    // The joint ends where the next offset arc begins: EndPoint for negative
                    // bulge, StartPoint otherwise, matching the start angle DrawArc uses for that
                    // sign.
                    Pointf p2 = Next.Bulge < 0 ? Next.Arc2.EndPoint : Next.Arc2.StartPoint;
                    float a1, a2;
                    Vectorf v2 = Ept2 - Ept;
                    a1 = v2.Angle();
                    a2 = (p2 - Ept).Angle();
                    a2 = (float)Math.Acos(Math.Cos(a1) * Math.Cos(a2) + Math.Sin(a1) * Math.Sin(a2));
                    // Here the sweep direction comes from the sign of off alone, not from a turn
                    // measure as in DrawA.
                    if(off < 0) {
                        a2 = -a2;
                    }
                    if(-1E-7 > a2 || a2 > 1e-7) {
                        dArc(Ept, Math.Abs(off), a1, a2);
                    }
                } else {//内角直接连接。
                    dLine(Spt2, Ept2);
                }
            }
            /// <summary>
            /// 绘制圆弧直线之间的连接。
            /// </summary>
            private void DrawC(Action<Pointf, Pointf> dLine, Action<Pointf, float, float, float> dArc, float off) {
                // Mirrors DrawB for an arc followed by a line. The test measures the arc's center
                // against the next edge's direction, and the joint runs from the offset arc's end
                // to Next.Spt2.
                Vectorf v1 = Arc.Center - Ept;//90度。
                float a = Next.N * v1;
                if((Bulge > 0 && off > 0 && a <= 0) || (Bulge > 0 && off < 0 && a >= 0) || (Bulge < 0 && off > 0 && a >= 0) || (Bulge < 0 && off < 0 && a <= 0)) {//外角才用圆弧连接。
                    DrawArc(dArc);
                    Pointf p1 = Bulge > 0 ? Arc2.EndPoint : Arc2.StartPoint;
                    float a1, a2;
                    Vectorf v2 = p1 - Ept;
                    a1 = v2.Angle();
                    a2 = (Next.Spt2 - Ept).Angle();
                    a2 = (float)Math.Acos(Math.Cos(a1) * Math.Cos(a2) + Math.Sin(a1) * Math.Sin(a2));
                    if(off < 0) {
                        a2 = -a2;
                    }
                    if(-1E-7 > a2 || a2 > 1e-7) {
                        dArc(Ept, Math.Abs(off), a1, a2);
                    }
                } else {//内角直接连接。
                    DrawArc(dArc);
                }
            }
            /// <summary>
            /// 绘制圆弧圆弧之间的连接。
            /// </summary>
            private void DrawD(Action<Pointf, Pointf> dLine, Action<Pointf, float, float, float> dArc, float off) {
                Vectorf v1 = Arc.Center - Ept;//90度。
                Vectorf v2 = Next.Arc.Center - Ept;//90度。
                // The % product of the two center vectors, whose sign, read with both bulge signs
                // and off, selects the outer case below.
                float a = v1 % v2;
                if((Bulge > 0 && Next.Bulge > 0 && ((off > 0 && a <= 0) || (off < 0 && a >= 0)))
                || (Bulge > 0 && Next.Bulge < 0 && ((off > 0 && a >= 0) || (off < 0 && a <= 0)))
                || (Bulge < 0 && Next.Bulge > 0 && ((off > 0 && a >= 0) || (off < 0 && a <= 0)))
                || (Bulge < 0 && Next.Bulge < 0 && ((off > 0 && a <= 0) || (off < 0 && a >= 0)))) {//外角才用圆弧连接。
                    DrawArc(dArc);
                    Pointf p1 = Bulge > 0 ? Arc2.EndPoint : Arc2.StartPoint;
                    // The joint spans from this offset arc's end to the next offset arc's start,
                    // both chosen by bulge sign as in DrawC and DrawB.
                    Pointf p2 = Next.Bulge < 0 ? Next.Arc2.EndPoint : Next.Arc2.StartPoint;
                    float a1, a2;
                    Vectorf v3 = p1 - Ept;
                    a1 = v3.Angle();
                    a2 = (p2 - Ept).Angle();
                    a2 = (float)Math.Acos(Math.Cos(a1) * Math.Cos(a2) + Math.Sin(a1) * Math.Sin(a2));
                    if(off < 0) {
                        a2 = -a2;
                    }
                    if(-1E-7 > a2 || a2 > 1e-7) {
                        dArc(Ept, Math.Abs(off), a1, a2);
                    }
                } else {//内角直接连接。
                    DrawArc(dArc);
                }
            }
            #region 绘制首尾。
            /// <summary>
            /// 设置第一条边界的曲线。
            /// </summary>
            public void SetStartWg(int tp, int f, float off) {
                // Prepends a 30-unit straight lead-in that ends at Spt. Its direction is the
                // reversed tangent turned by 135°, 90° or 45° times f for types 1, 2 and 3. Any
                // other nonzero type leaves it unturned.
                if(tp == 0) {
                    return;
                }
                Vectorf n = -N;//切向量。
                if(IsArc) {
                    Vectorf v1 = Arc.Center - Spt;
                    n = v1.Normal().R90;
                    if(Bulge < 0) {
                        n = -n;
                    }
                }
                if(tp == 1) {
                    // Rotate is given a double here, while the cap drawers cast to float.
                    n = n.Rotate(-Math.PI * 0.75 * f);
                } else if(tp == 2) {
                    n = n.Rotate(-Math.PI * 0.5 * f);
                } else if(tp == 3) {
                    n = n.Rotate(-Math.PI * 0.25 * f);
                }

                Edge e = new Edge(Spt - n * 30, Spt, n);
                // Offsets only the new edge (nt false), because this chain has already been
                // offset.
                e.Off(off, false);
                // After this the head's Prev is non-null, which is why the outline methods step
                // back one edge before drawing.
                e.SetNext(this);
            }
            /// <summary>
            /// 设置最后一条边界的曲线。
            /// </summary>
            public void SetEndWg(int tp, int f, float off) {
                if(tp == 0) {
                    return;
                }
                // Walks to the tail by recursion, then appends a 30-unit lead-out from Ept, turned
                // the opposite way from the start cap.
                if(Next != null) {
                    Next.SetEndWg(tp, f, off);
                    return;
                }
                Vectorf n = -N;//切向量。
                if(IsArc) {
                    Vectorf v1 = Arc.Center - Ept;
                    n = v1.Normal().R90;
                    if(Bulge < 0) {
                        n = -n;
                    }
                }
                if(tp == 1) {
                    n = n.Rotate(Math.PI * 0.75 * f);
                } else if(tp == 2) {
                    n = n.Rotate(Math.PI * 0.5 * f);
                } else if(tp == 3) {
                    n = n.Rotate(Math.PI * 0.25 * f);
                }

                Edge e = new Edge(Ept, Ept + n * 30, n);
                e.Off(off, false);
                SetNext(e);
            }

            /// <summary>
            /// 绘制第一条边界的曲线。
            /// </summary>
            private void DrawWgA(Action<Pointf, Pointf> dLine, Action<Pointf, float, float, float> dArc, int f, float off) {
                // m_swg packs a length above bit 8 and a type in the low byte. Zero length means
                // 3, and the length is capped at 10, then scaled by 10, giving 30 to 100. For
                // example, 0x0502 gives length 50 and type 2, and the default 3 gives length 30
                // and type 3.
                int l1 = this.Around.m_swg >> 8;
                int tp = this.Around.m_swg & 0xFF;
                if(tp == 0) {
                    return;
                }
                if(l1 == 0) {
                    l1 = 3;
                }
                if(l1 > 10) {
                    l1 = 10;
                }
                l1 *= 10;
                // For an arc the side is taken from the bulge sign, which overrides f. Types 1 to
                // 4 turn by a quarter, half, three quarters or all of π, in the reverse order from
                // the straight case.
                if(IsArc) {
                    Pointf p1 = Bulge > 0 ? Arc2.StartPoint : Arc2.EndPoint;
                    Vectorf v1 = Arc.Center - p1;
                    Vectorf n = v1.Normal();
                    Pointf p2 = Pointf.Zero;
                    // A grown offset radius puts the cap center on the source arc's first point.
                    // Otherwise the center is stepped |off| along the unit vector toward the
                    // center.
                    if(Arc2.Radius > Arc.Radius) {
                        p2 = Bulge > 0 ? Arc.StartPoint : Arc.EndPoint;
                    } else {
                        p2 = p1 + n * Math.Abs(off);
                    }
                    n = -n;
                    f = Bulge > 0 ? 1 : -1;
                    float a = 0;//切向量。
                    if(tp == 1) {
                        a = (float)(-Math.PI * 0.25 * f);
                    } else if(tp == 2) {
                        a = (float)(-Math.PI * 0.5 * f);
                    } else if(tp == 3) {
                        a = (float)(-Math.PI * 0.75 * f);
                    } else if(tp == 4) {
                        a = (float)(-Math.PI * f);
                    }
                    n = n.Rotate(a);
                    Pointf p3 = p2 + n * Math.Abs(off);
                    n = n.R90;
                    if(Bulge > 0) {
                        n = -n;
                    }
                    Pointf p4 = p3 + n * l1;
                    // The tail line is emitted from its far end p4 toward p3, so the stroke runs
                    // into the cap arc and then into the edge.
                    dLine(p4, p3);

                    //绘制圆弧。
                    Vectorf vt = p3 - p2;
                    float vt1 = vt.Angle();
                    dArc(p2, Math.Abs(off), vt1, a);
                } else {
                    // For a straight edge the cap is a line of length l1 along the turned tangent,
                    // offset sideways by off from Spt. Type 4 matches no branch here, so the
                    // tangent stays unturned.
                    Vectorf n = N;//切向量。
                    if(tp == 1) {
                        n = n.Rotate(-Math.PI * 0.75 * f);
                    } else if(tp == 2) {
                        n = n.Rotate(-Math.PI * 0.5 * f);
                    } else if(tp == 3) {
                        n = n.Rotate(-Math.PI * 0.25 * f);
                    }
                    Vectorf v1 = n.R90;
                    Pointf p1 = Spt - v1 * off;
                    Pointf p2 = p1 + n * l1;
                    dLine(p2, p1);

                    //绘制圆弧。
                    Vectorf vt = p1 - Spt;
                    float a1 = vt.Angle();
                    float a2 = (Spt2 - Spt).Angle();
                    // Unsigned angle from the cap line's end to Spt2 around Spt, signed by off as
                    // at the joints.
                    a2 = (float)Math.Acos(Math.Cos(a1) * Math.Cos(a2) + Math.Sin(a1) * Math.Sin(a2));
                    if(off < 0) {
                        a2 = -a2;
                    }
                    dArc(Spt, Math.Abs(off), a1, a2);
                }
            }
            /// <summary>
            /// 绘制最后一条边界的曲线。
            /// </summary>
            private void DrawWgB(Action<Pointf, Pointf> dLine, Action<Pointf, float, float, float> dArc, int f, float off) {
                // Same packing and length rule as the start cap, read from m_ewg.
                int l1 = this.Around.m_ewg >> 8;
                int tp = this.Around.m_ewg & 0xFF;
                if(tp == 0) {
                    return;
                }
                if(l1 == 0) {
                    l1 = 3;
                }
                if(l1 > 10) {
                    l1 = 10;
                }
                l1 *= 10;
                if(IsArc) {
                    Pointf bp1 = Bulge > 0 ? Arc2.EndPoint : Arc2.StartPoint;
                    Vectorf vt1 = Arc.Center - bp1;
                    Vectorf n = vt1.Normal();
                    Pointf p2 = Pointf.Zero;
                    if(Arc2.Radius > Arc.Radius) {
                        p2 = Bulge > 0 ? Arc.EndPoint : Arc.StartPoint;
                    } else {
                        p2 = bp1 + n * Math.Abs(off);
                    }
                    n = -n;
                    // The side is reversed from DrawWgA so the cap turns away from the end of the
                    // edge rather than its start.
                    f = Bulge > 0 ? -1 : 1;
                    float a = 0;//切向量。
                    if(tp == 1) {
                        a = (float)(-Math.PI * 0.25 * f);
                    } else if(tp == 2) {
                        a = (float)(-Math.PI * 0.5 * f);
                    } else if(tp == 3) {
                        a = (float)(-Math.PI * 0.75 * f);
                    } else if(tp == 4) {
                        a = (float)(-Math.PI * f);
                    }
                    n = n.Rotate(a);
                    Pointf p3 = p2 + n * Math.Abs(off);
                    n = n.R90;
                    if(Bulge < 0) {
                        n = -n;
                    }
                    Pointf p4 = p3 + n * l1;
                    //绘制圆弧。
                    Vectorf vt = bp1 - p2;
                    float a1 = vt.Angle();
                    // Arc first, then the outgoing line p3 to p4, so the emitted pieces keep
                    // running in travel order after the last edge.
                    dArc(p2, Math.Abs(off), a1, -a);
                    dLine(p3, p4);
                } else {
                    // The reversed tangent is turned by the positive angle, mirroring DrawWgA, and
                    // the arc runs from Ept2 round to the cap line's start p1.
                    Vectorf n = -N;//切向量。
                    if(tp == 1) {
                        n = n.Rotate(Math.PI * 0.75 * f);
                    } else if(tp == 2) {
                        n = n.Rotate(Math.PI * 0.5 * f);
                    } else if(tp == 3) {
                        n = n.Rotate(Math.PI * 0.25 * f);
                    }
                    Vectorf v1 = n.R90;
                    Pointf p1 = Ept + v1 * off;
                    Pointf p2 = p1 + n * l1;

                    //绘制圆弧。
                    Vectorf vt = Ept2 - Ept;
                    float a1 = vt.Angle();
                    float a2 = (p1 - Ept).Angle();
                    a2 = (float)Math.Acos(Math.Cos(a1) * Math.Cos(a2) + Math.Sin(a1) * Math.Sin(a2));
                    if(off < 0) {
                        a2 = -a2;
                    }
                    dArc(Ept, Math.Abs(off), a1, a2);
                    dLine(p1, p2);
                }
            }
            #endregion
        }

        /// <summary>
        /// Edges in input order, each linked to the next. Cap edges made by SetStartWg or SetEndWg
        /// are linked in but not added to this list.
        /// </summary>
        private List<Edge> Edges;
        //决定左右的值。
        private int m_fs = 0;
        /// <summary>
        /// Packed cap settings (length &lt;&lt; 8 | type). The defaults stay in place if
        /// construction produces no edges.
        /// </summary>
        private int m_swg = 3;
        private int m_ewg = 3;
        /// <summary>
        /// One constant serving three roles: the box within which a vertex is dropped as too close,
        /// the sideways distance a turn needs before it fixes the side, and an extra offset added
        /// to the line width.
        /// </summary>
        private static float Radius = 10;
        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="pts"></param>
        public Around2(IList<VertexF> pts, int swg, int ewg, float lineWidth) {
            Edges = new List<Edge>();
            // Reads pts[0] unconditionally, so at least one vertex is needed; a single vertex
            // yields no edges.
            VertexF sp = pts[0];
            Action<VertexF> dAdd = (pt) => {
                Vectorf v = pt.Point - sp.Point;
                // A vertex is dropped when both |dx| and |dy| from the current start are under
                // Radius. sp then stays put, so the next vertex is measured from the same start
                // and uses its bulge. For example, (5, -8) after (0, 0) is dropped.
                if(Math.Abs(v.X) < Radius) {
                    if(Math.Abs(v.Y) < Radius) {
                        return;
                    }
                }
                Edge e = new Edge(this, sp, pt);
                //记录左右。
                if(m_fs == 0) {
                    // A leading arc fixes the side at once: positive bulge gives -1, negative
                    // gives 1. After a leading line, the first later edge that steps more than
                    // Radius to one side of its predecessor decides.
                    if(Edges.Count == 0 && e.IsArc) {
                        m_fs = (e.Bulge > 0) ? (-1) : (1);
                    } else if(Edges.Count > 0) {
                        Vectorf lst_n = Edges.Last().N;
                        float a = lst_n.R90 * v;
                        if(a < -Radius) {
                            m_fs = 1;
                        } else if(a > Radius) {
                            m_fs = -1;
                        }
                    }
                }

                if(Edges.Count > 0) {
                    Edges.Last().SetNext(e);
                }
                Edges.Add(e);
                sp = pt;
            };
            for(int i = 1; i < pts.Count; i++) {
                dAdd(pts[i]);
            }

            // With no edges, S_Edge and E_Edge stay null, LineWidth stays 1 and the caps keep
            // their defaults.
            if(Edges.Count == 0) {
                return;
            }
            S_Edge = Edges[0];
            E_Edge = Edges[Edges.Count - 1];

            // Falls back to side 1 when no turn was clear, such as a straight run of lines.
            if(m_fs == 0) {
                m_fs = 1;
            }

            LineWidth = lineWidth;//设置线宽。
            // For example, lineWidth 2 with m_fs -1 gives d = -12. Off on the first edge recurses,
            // so this one call offsets every edge.
            float d = (lineWidth + Radius) * m_fs;
            Edges[0].Off(d);

            //设置首部尾部。
            m_swg = Math.Abs(swg);
            m_ewg = Math.Abs(ewg);
        }

        private float LineWidth = 1;
        private Edge S_Edge = null;
        private Edge E_Edge = null;

        /// <summary>
        /// 获取边界范围。
        /// </summary>
        public Boundf GetBound() {
            // Each emitted piece widens the bound. The arc callback turns a start angle and signed
            // sweep into an ordered angle pair, so a positive sweep a from sa covers sa - a to sa.
            Boundf bound = Boundf.Infinity();
            Action<Pointf, float, float, float> dArc = (pt, r, sa, a) => {
                if(a > 0) {
                    bound.Update(new Arcf(pt, r, sa - a, sa).GetBound());
                } else {
                    bound.Update(new Arcf(pt, r, sa, sa + a).GetBound());
                }
            };
            Action<Pointf, Pointf> dLine = (sp, ep) => {
                bound.Add(sp);
                bound.Add(ep);
            };
            if(Edges.Count > 0) {
                Edge fe = Edges[0];
                // Draw emits the start cap only from an edge with no Prev, so a linked lead-in
                // edge must become the starting point.
                if(fe.Prev != null) {
                    fe = fe.Prev;
                }
                fe.Draw(dLine, dArc, (LineWidth + Radius) * m_fs);
            }

            return bound;
        }
        /// <summary>
        /// 与矩形求交。
        /// </summary>
        public int Intersect(Boundf box) {
            // Tallies each piece's result from the 0–2 Intersect calls. The return is 0 when no
            // piece scores 1 or 2, 1 when every piece scores 1, and 2 otherwise.
            int[] vals = new int[3];
            Action<Pointf, float, float, float> dArc = (pt, r, sa, a) => {
                if(a > 0) {
                    vals[new Arcf(pt, r, sa - a, sa).Intersect(box)]++;
                } else {
                    vals[new Arcf(pt, r, sa, sa + a).Intersect(box)]++;
                }
            };
            Action<Pointf, Pointf> dLine = (sp, ep) => {
                vals[box.Intersect(new Segment(sp, ep))]++;
            };
            if(Edges.Count > 0) {
                Edge fe = Edges[0];
                if(fe.Prev != null) {
                    fe = fe.Prev;
                }
                fe.Draw(dLine, dArc, (LineWidth + Radius) * m_fs);
            }

            if(vals[1] == 0 && vals[2] == 0) {
                return 0;
            }
            if(vals[0] == 0 && vals[1] > 0 && vals[2] == 0) {
                return 1;
            }
            return 2;
        }

        /// <summary>
        /// Reports which end of the outline touches the box: 1 for the start side, 2 for the end
        /// side, 0 for neither.
        /// </summary>
        public int Intersect2(Boundf box) {
            int[] vals = new int[3];
            Action<Pointf, float, float, float> dArc = (pt, r, sa, a) => {
                if(a > 0) {
                    vals[new Arcf(pt, r, sa - a, sa).Intersect(box)]++;
                } else {
                    vals[new Arcf(pt, r, sa, sa + a).Intersect(box)]++;
                }
            };
            Action<Pointf, Pointf> dLine = (sp, ep) => {
                vals[box.Intersect(new Segment(sp, ep))]++;
            };
            if(Edges.Count == 0) {
                return 0;
            } else if(S_Edge == E_Edge) {
                Edge oe = S_Edge.Next;
                S_Edge.Next = null;
                S_Edge.Draw(dLine, dArc, (LineWidth + Radius) * m_fs);
                S_Edge.Next = oe;
                if(vals[1] > 0 || vals[2] > 0) {
                    Vectorf v1 = S_Edge.Spt - box.CorePoint;
                    if(v1.Length() < (S_Edge.Ept - box.CorePoint).Length()) {
                        return 1;
                    } else {
                        return 2;
                    }
                }
            }

            Edge fe = Edges[0];
            if(fe.Prev != null) {
                fe = fe.Prev;
            }
            // Detaches S_Edge's successor and zeroes m_ewg so that only the start cap and first
            // edge are drawn. Both are restored straight after, since the chain and settings are
            // shared.
            Edge e = S_Edge.Next;
            S_Edge.Next = null;
            int ewg = m_ewg;
            m_ewg = 0;
            fe.Draw(dLine, dArc, (LineWidth + Radius) * m_fs);
            m_ewg = ewg;
            S_Edge.Next = e;
            if(vals[1] > 0 || vals[2] > 0) {
                return 1;
            }
            // The counts are cleared before the end is drawn separately. E_Edge normally has a
            // Prev, so no start cap is drawn here, while its trailing lead-in edge and end cap
            // are.
            vals[0] = vals[1] = vals[2] = 0;
            E_Edge.Draw(dLine, dArc, (LineWidth + Radius) * m_fs);
            if(vals[1] > 0 || vals[2] > 0) {
                return 2;
            }

            return 0;
        }

        /// <summary>
        /// 获取路径。
        /// </summary>
        public GraphicsPath GetPath() {
            GraphicsPath gp = new GraphicsPath();
            Action<Pointf, float, float, float> dArc = (pt, r, sa, a) => {
                // AddArc takes degrees. The start and sweep pass through MathUtil.TODU, and the
                // sweep sign is flipped to match the path's angle direction.
                float ang1 = MathUtil.TODU(sa);
                float ang2 = -MathUtil.TODU(a);
                gp.AddArc(new RectangleF(pt.X - r, pt.Y - r, r * 2, r * 2), ang1, ang2);
            };
            Action<Pointf, Pointf> dLine = (sp, ep) => {
                gp.AddLine(sp, ep);
            };
            if(Edges.Count > 0) {
                Edge fe = Edges[0];
                if(fe.Prev != null) {
                    fe = fe.Prev;
                }
                fe.Draw(dLine, dArc, (LineWidth + Radius) * m_fs);
            }
            // An empty path is disposed and null is returned, so callers must handle null when
            // there are no edges.
            if(gp.PointCount == 0) {
                gp.Dispose();
                gp = null;
            }
            return gp;
        }
    }
}
