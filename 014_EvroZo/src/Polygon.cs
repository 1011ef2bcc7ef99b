/*
 * Builds a polygon from a vertex list or a DbPolyline and cuts line segments against it, sorting
 * the pieces into outside, on an edge or inside. The constructors drop near-duplicate vertices,
 * track the bounding box and store the edges as Line objects. Division splits a segment
 * recursively at edge crossings through Split and Line.Division, optionally trimming around each
 * cut by BF. It then classifies each piece by its midpoint with Classify, an even-odd ray test
 * with a 10-unit edge tolerance. Pieces shorter than 100 are dropped during cutting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grand;
using Snow;

namespace EvroZo {
    public class Polygon {
        public Line[] Lines;
        private Point2d MinBndPoint;
        private Point2d MaxBndPoint;
        /// <summary>
        /// This is the trim applied at each cut, given as a distance across the cutting edge; 0
        /// means no trim.
        /// </summary>
        private int BF;
        /// <summary>
        /// 由顶点创建多边形
        /// </summary>
        /// <param name="ps">顶点</param>
        /// <param name="bf">交点处修剪量</param>
        public Polygon(IList<Point2d> ps , int bf = 0) {
            BF = bf;
            Point2d sp = new Point2d();
            List<Point2d> ps1 = new List<Point2d>();
            // A vertex within 1 in both X and Y of the last kept vertex is skipped, and only kept
            // vertices widen the bounding box.
            for (int i = 0; i < ps.Count; i++) {
                if (i == 0) {
                    MinBndPoint = MaxBndPoint = ps[0];
                }
                if (i > 0) {
                    Vector2d k = ps[i] - sp;
                    if (Math.Abs(k.X) <= 1 && Math.Abs(k.Y) <= 1) {
                        continue;
                    }
                    __ChangeBoundPoint(ps[i]);
                }
                sp = ps[i];
                ps1.Add(ps[i]);
            }
            // With fewer than three kept vertices no edges are made, and Lines stays null.
            if (ps1.Count > 2) {
                Vector2d k = ps1[0] - ps1.Last();
                // The ring is closed only when the last vertex is more than 10 from the first in X
                // or Y. Otherwise the last edge ends at that nearby point rather than at the first
                // vertex.
                if (Math.Abs(k.X) > 10 || Math.Abs(k.Y) > 10) {
                    ps1.Add(ps1[0]);
                }
                Lines = new Line[ps1.Count - 1];
                for (int i = 1; i < ps1.Count; i++) {
                    Lines[i - 1] = new Line(ps1[i - 1] , ps1[i]);
                }
            }
        }

        /// <summary>
        /// Uses the same construction as the list overload, reading the vertices from the polyline.
        /// </summary>
        public Polygon(DbPolyline pl , int bf = 0) {
            BF = bf;
            Point2d sp = new Point2d();
            List<Point2d> ps1 = new List<Point2d>();
            for (int i = 0; i < pl.PointCount; i++) {
                if (i == 0) {
                    MinBndPoint = MaxBndPoint = pl.Point(0);
                }
                if (i > 0) {
                    Vector2d k = pl.Point(i) - sp;
                    if (Math.Abs(k.X) <= 1 && Math.Abs(k.Y) <= 1) {
                        continue;
                    }
                    __ChangeBoundPoint(pl.Point(i));
                }
                sp = pl.Point(i);
                ps1.Add(pl.Point(i));
            }
            if (ps1.Count > 2) {
                Vector2d k = ps1[0] - ps1.Last();
                if (Math.Abs(k.X) > 10 || Math.Abs(k.Y) > 10) {
                    ps1.Add(ps1[0]);
                }
                Lines = new Line[ps1.Count - 1];
                for (int i = 1; i < ps1.Count; i++) {
                    Lines[i - 1] = new Line(ps1[i - 1] , ps1[i]);
                }
            }
        }
        private void __ChangeBoundPoint(Point2d a) {
            MinBndPoint.X = Math.Min(MinBndPoint.X , a.X);
            MinBndPoint.Y = Math.Min(MinBndPoint.Y , a.Y);
            MaxBndPoint.X = Math.Max(MaxBndPoint.X , a.X);
            MaxBndPoint.Y = Math.Max(MaxBndPoint.Y , a.Y);
        }
        public Point2d MinPoint => MinBndPoint;
        public Point2d MaxPoint => MaxBndPoint;

        /// <summary>
        /// 具体斜长切割
        /// </summary>
        /// <param name="l">线段</param>
        /// <param name="f">0外部 1边线上 2内部 3边线上或内部</param>
        /// <returns></returns>
        public List<SegmentLine2d> Division(SegmentLine2d l , int f) {
            // Mode 3 keeps pieces on an edge or inside. For example, a segment crossing a square
            // splits into outside, inside and outside pieces, and mode 2 returns only the middle
            // one.
            Line line = new Line(l);
            List<Line> LUp = Split(line , 0);
            List<SegmentLine2d> ss = new List<SegmentLine2d>();
            foreach (Line s in LUp) {
                s.Bag = Classify(s.MP);
                if (s.Bag == f || (s.Bag > 0 && f == 3)) {
                    ss.Add(s.line);
                }
            }
            return ss;
        }

        /// <summary>
        /// 具体斜长切割
        /// </summary>
        /// <param name="Lx">线段</param>
        /// <param name="f">0外部 1边线上 2内部</param>
        /// <returns></returns>
        public List<Line> Division(Line Lx , int f) {
            // This overload has no mode 3, and the returned pieces keep their St and Et flags
            // marking cut ends.
            var ss = Split(Lx , 0);
            foreach (Line s in ss) {
                s.Bag = Classify(s.MP);
            }
            return ss.Where(u => u.Bag == f).ToList();
        }
        public SegmentLine2d GetLine(int i) {
            return Lines[i].line;
        }
        public int LineCount => Lines.Length;
        /// <summary>
        /// Finds the first edge from index i that crosses l, cuts l there, and splits each half
        /// only against later edges, since the earlier ones did not cross the whole of l. Cutting
        /// sets l to null, so the uncut segment is not added. Halves dropped as too short are lost.
        /// If no edge crosses, l comes back as the only piece.
        /// </summary>
        private List<Line> Split(Line l , int i) {
            List<Line> ss = new List<Line>();
            Line l1 = null;
            Line l2 = null;
            for (int n = i; n < Lines.Length; n++) {
                if (Lines[n].Division(ref l , ref l1 , ref l2 , BF)) {
                    if (l1 != null) {
                        ss.AddRange(Split(l1 , n + 1));
                    }
                    if (l2 != null) {
                        ss.AddRange(Split(l2 , n + 1));
                    }
                    break;
                }
            }
            if (l != null) {
                ss.Add(l);
            }
            return ss;
        }
        /// <summary>
        /// 点位置分类 0外部 1边线上 2内部
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public int Classify(Point2d pt) {
            // Casts a ray toward +X and counts the edges it crosses. A point within 10 of any edge
            // returns 1 at once.
            int numIntersections = 0;
            foreach (Line l in Lines) {
                if (l.PointIsUp(pt)) {
                    //如果点在边线上
                    return 1;
                } else if (l.SP.X < pt.X && l.EP.X < pt.X) {
                    // Edges wholly left of the point, wholly at or above it, or wholly below it
                    // cannot meet the ray.
                    continue;
                } else if (l.SP.Y >= pt.Y && l.EP.Y >= pt.Y) {
                    continue;
                } else if (l.SP.Y < pt.Y && l.EP.Y < pt.Y) {
                    continue;
                } else if (l.SP.Y == pt.Y || l.EP.Y == pt.Y) {
                    numIntersections++;
                } else if (l.SP.X >= pt.X && l.EP.X >= pt.X) {
                    numIntersections++;
                } else {
                    // Otherwise the crossing x is interpolated. Edge (0,0)-(100,200) and point
                    // (40,100) give t3 0.5 and xT 50 > 40, which counts as a crossing.
                    double t1 = l.SP.Y - pt.Y;
                    double t2 = l.EP.Y - pt.Y;
                    var t3 = t1 / (t1 - t2);
                    var xT = l.SP.X + (l.EP.X - l.SP.X) * t3;
                    if (xT > pt.X) {
                        numIntersections++;
                    }
                }
            }

            // An odd count means inside (2) and an even count means outside (0). Example: for a
            // square 0..1000 and point (500,500), only the right edge counts, giving 2.
            if ((numIntersections & 1) == 0) {
                return 0;
            } else {
                return 2;
            }
        }

        /// <summary>
        /// 多边形边线
        /// </summary>
        public class Line {
            /// <summary>
            /// 直线
            /// </summary>
            public SegmentLine2d line;
            /// <summary>
            ///  边线单位方向
            /// </summary>
            public Vector2d Vector;
            /// <summary>
            /// 分类结果
            /// </summary>
            public int Bag;
            /// <summary>
            /// 线段起点为切割点
            /// </summary>
            public bool St;
            /// <summary>
            /// 线段终点为切割点
            /// </summary>
            public bool Et;
            /// <summary>
            /// Vector is the unit direction from sp to ep.
            /// </summary>
            public Line(Point2d sp , Point2d ep) {
                line = new SegmentLine2d(sp , ep);
                Vector = (ep - sp).Normal();
            }
            /// <summary>
            /// Takes the direction as given, so pieces cut from a line keep its exact direction.
            /// </summary>
            private Line(Point2d sp , Point2d ep , Vector2d n) {
                line = new SegmentLine2d(sp , ep);
                Vector = n;
            }
            public Line(SegmentLine2d l) {
                line = l;
                Vector = l.Vector().Normal();
            }
            #region 直线操作
            public Point2d SP {
                get => line.StartPoint;
                set => line.StartPoint = value;
            }
            public Point2d EP {
                get => line.EndPoint;
                set => line.EndPoint = value;
            }
            public Point2d MP => line.MidPoint;
            /// <summary>
            /// Returns true when the point's projection falls within the edge's length and the
            /// point lies within 10 of the edge's line. Classify uses this as its on-edge test.
            /// </summary>
            public bool PointIsUp(Point2d pt) {
                Vector2d u = pt - SP;
                var l = Vector * u;
                if (l < 0 || l > line.Vector().Length()) {
                    return false;
                }
                l = Vector.Rotate90() * u;
                return (Math.Abs(l) <= 10);
            }
            #endregion
            /// <summary>
            /// Tests for a strict crossing. l's endpoints must lie on opposite sides of this edge,
            /// with signed distances within 1 treated as 0, so a touching or collinear l never
            /// counts.
            /// </summary>
            private bool Division(Line l) {
                Vector2d nV = Vector.Rotate90();
                double s = nV * (l.SP - SP);
                double e = nV * (l.EP - SP);

                if (Math.Abs(s) <= 1) {
                    s = 0;
                }
                if (Math.Abs(e) <= 1) {
                    e = 0;
                }

                if (s > 0 && e < 0 || s < 0 && e > 0) {
                } else {
                    return false;
                }
                // Next, this edge is checked against l's line, and opposite sides mean a proper
                // crossing.
                nV = l.Vector.Rotate90();
                s = nV * (SP - l.SP);
                e = nV * (EP - l.SP);
                if (Math.Abs(s) <= 1) {
                    s = 0;
                }
                if (Math.Abs(e) <= 1) {
                    e = 0;
                }
                if (s > 0 && e < 0 || s < 0 && e > 0) {
                    return true;
                } else if (s == 0 && e != 0) {
                    double v = l.Vector * (SP - l.SP);
                    if (v <= 1) {
                        return false;
                    }
                    if (v >= ((l.EP - l.SP).Length() - 1)) {
                        return false;
                    }
                    return true;
                } else if (e == 0 && s != 0) {
                    double v = l.Vector * (EP - l.SP);
                    if (v <= 1) {
                        return false;
                    }
                    if (v >= ((l.EP - l.SP).Length() - 1)) {
                        return false;
                    }
                    return true;
                } else {
                    // Both endpoints on l's line, or both on the same side, mean no crossing.
                    return false;
                }
            }
            /// <summary>
            /// Cuts l where it crosses this edge into RL, from l's start to the crossing, and LL,
            /// from the crossing to l's end.
            /// </summary>
            public bool Division(ref Line l , ref Line RL , ref Line LL , int bf) {
                if (!Division(l)) {
                    return false;
                }
                Vector2d nV = Vector.Rotate90();
                double s = nV * (l.SP - SP);
                double e = nV * (l.EP - SP);
                // s and e are the signed distances of l's ends from this edge, with opposite signs
                // here. s 30 and e -90 give t1 0.25, a quarter of the way along l.
                double t1 = s / (s - e);
                Point2d ip = l.SP + (l.EP - l.SP) * t1;
                RL = new Line(l.line.StartPoint , ip , l.Vector);
                LL = new Line(ip , l.line.EndPoint , l.Vector);
                // Et and St mark the ends produced by the cut.
                RL.Et = true;
                LL.St = true;
                Vector2d m = RL.line.Vector();
                // A piece shorter than 100 is dropped and returned as null.
                if (m.LengthSqrd() < 100 * 100) {
                    RL = null;
                }
                m = LL.line.Vector();
                if (m.LengthSqrd() < 100 * 100) {
                    LL = null;
                }
                //斜率修剪
                if (bf > 0) {
                    // bf is a distance across the edge. Dividing by |s - e|, l's span across the
                    // edge, and multiplying by l's length turns it into a distance along l. A span
                    // of 500 and a length of 1000 with bf 50 give 100.
                    t1 = bf;
                    t1 /= Math.Abs(s - e);
                    t1 *= l.line.Vector().Length();
                    if (RL != null) {
                        Vector2d vr = RL.line.Vector();
                        // Pieces not longer than the trim plus 100 are dropped. The rest are
                        // shortened at their cut end only.
                        if (vr.Length() < t1 + 100) {
                            RL = null;
                        } else {
                            RL.line.EndPoint -= RL.Vector * t1;
                        }
                    }
                    if (LL != null) {
                        Vector2d vr = LL.line.Vector();
                        if (vr.Length() < t1 + 100) {
                            LL = null;
                        } else {
                            LL.line.StartPoint += LL.Vector * t1;
                        }
                    }
                }
                // l is set to null so Split drops the uncut segment and keeps only the pieces.
                l = null;
                return true;
            }
        }
    }
}
