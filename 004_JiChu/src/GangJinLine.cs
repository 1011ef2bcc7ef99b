/*
 * Builds bent reinforcing-bar polylines from GJLine segments and draws them as cylinders. The
 * constructor stores the hook sizes. For types 0 and 1 it calls SortPoints, and for type 2 it
 * calls SortPoints2; each fills mGjs with GangJinSingle bars. SortPoints drops duplicates of start
 * segments, orders the rest along vJ and splits them into chains at gaps. It then builds one bar
 * per long enough start segment. That bar trims its chain (CutLinesList), extends its ends into
 * hooks (CalcLines), lists the vertices (CalcPoints) and records lengths and bend angles
 * (CalcLengths). GJLine and GJPoint objects are edited in place, so bars built from one chain see
 * each other's changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Snow;
using Grand;
using System.Drawing;

namespace JiChu
{
    /// <summary>
    /// 钢筋加工弯钩
    /// </summary>
    public class GangJinLine
    {
        /// <summary>
        /// 分段直钢筋
        /// </summary>
        public List<GangJinSingle> mGjs = new List<GangJinSingle>();

        /// <summary>
        /// 矛钩 根据图集主筋尺寸直径
        /// </summary>
        private int nMaoGu;
        /// <summary>
        /// 平直段
        /// </summary>
        private int nPingZhi;
        /// <summary>
        /// 搬后多走的距离（半筋）
        /// </summary>
        private int nBanHou;

        /// <summary>
        /// 矛钩根据图集水平直径这边平直段长度
        /// </summary>
        private int n_ShuiPingZhe;

        /// <summary>
        /// 钢筋直线
        /// </summary>
        private List<GJLine> mLinesList;

        /// <summary>
        /// 第一个矛钩高度的方向向量
        /// </summary>
        private Vector2d v_J;

        /// <summary>
        /// Passed unchanged into every GangJinSingle this object builds.
        /// </summary>
        public JB_2ZJ_JJ mJb;
        /// <summary>
        /// 钩筋类型
        /// 0：Dn2，Dn3
        /// 1：Dn_t_1和t<=hb/4
        /// </summary>
        public int type;

        /// <summary>
        /// 根据长度自动弯曲
        /// </summary>
        public int faceCount;
        public int nSt;
        /// <summary>
        /// 指定矛狗，平直段，板厚，水平平治段
        /// </summary>
        /// <param name="lines"></param>
        /// <param name="vJ"></param>
        /// <param name="t"></param>
        /// <param name="MaoGu"></param>
        /// <param name="PingZhi"></param>
        /// <param name="banhou"></param>
        /// <param name="shuipingzhe"></param>
        public GangJinLine(IList<GJLine> lines, Vector2d vJ, int t, int MaoGu, int PingZhi, int banhou, int shuipingzhe, JB_2ZJ_JJ jb)
        {
            nMaoGu = MaoGu;
            nPingZhi = PingZhi;
            nBanHou = banhou;
            n_ShuiPingZhe = shuipingzhe;
            type = t;
            // Copies the list so SortPoints can replace and reorder it, while the GJLine objects
            // themselves stay shared with the caller.
            mLinesList = lines.ToList();
            v_J = vJ;
            mJb = jb;
            // Types 0 and 1 take the chain path and type 2 the per-segment path; any other type
            // leaves mGjs empty.
            if (t == 0 || t == 1)
                SortPoints(vJ);
            else if (type == 2)
                SortPoints2();
        }

        /// <summary>
        /// Makes one GangJinSingle per segment. St and Ed are swapped when vLine points against v,
        /// both ends are pulled 20 inward along v, and each end then gets either a side leg of
        /// n_ShuiPingZhe or a straight extension.
        /// </summary>
        public void SortPoints2()
        {
            for (int i = 0; i < mLinesList.Count; i++)
            {
                // v is the face direction turned by -90° about Z, and serves as the bar's running
                // direction for all offsets below.
                Vector3d v = mLinesList[i].vFace.Rotate(Vector3d.ZAxis, -Math.PI / 2);
                Vector3d vl = mLinesList[i].vLine;
                GJPoint p = null;
                //向上放
                if (v * vl < 0)
                {
                    // Rebuilds both ends as new GJPoint objects from the old ones, so the swap
                    // cannot leave St and Ed sharing one point.
                    p = mLinesList[i].St;
                    mLinesList[i].St = new GJPoint(mLinesList[i].Ed);
                    mLinesList[i].Ed = new GJPoint(p);
                }
                // Both ends move 20 inward, so a 100-long segment keeps 60 between its new ends.
                mLinesList[i].St.Point = mLinesList[i].St.Point + v * 20;
                Point3d s = mLinesList[i].St.Point;
                mLinesList[i].Ed.Point = mLinesList[i].Ed.Point - v * 20;
                Point3d e = mLinesList[i].Ed.Point;

                // vstvlv is the % product of the face direction and v; it sets the side for both
                // end tests and is passed on as vF to sign the leg angles.
                Vector3d vstvlv = mLinesList[i].vFace % v;
                // Both end-face directions are turned like v, flattened onto XY and normalised, so
                // the side tests and leg offsets work in plan.
                Vector3d vlf1 = mLinesList[i].St.vLinFace.Rotate(Vector3d.ZAxis, -Math.PI / 2);
                Vector3d vlf2 = mLinesList[i].Ed.vLinFace.Rotate(Vector3d.ZAxis, -Math.PI / 2);
                vlf1.Z = 0;
                vlf2.Z = 0;
                vlf1 = vlf1.Normal();
                vlf2 = vlf2.Normal();

                int st = 0;
                Point3d[] ps;
                // When the start test agrees with vstvlv, the start gets a leg of n_ShuiPingZhe
                // back along vlf1 and two points, and st = 1. Otherwise the inset start moves back
                // nMaoGu + 20; with nMaoGu = 100 it ends 100 beyond the original St.
                if (vlf1 % v * vstvlv > 0)
                {
                    s += -vlf1 * n_ShuiPingZhe;
                    ps = new Point3d[] { s, mLinesList[i].St.Point };
                    st = 1;
                }
                else
                {
                    s += -v * (nMaoGu + 20);
                    ps = new Point3d[] { s };
                }

                Point3d[] ps1;
                // Mirrors the start test: either a leg along vlf2 after the inset end, or an
                // extension that ends nMaoGu past the original Ed.
                if (v % vlf2 * vstvlv > 0)
                {
                    e += vlf2 * n_ShuiPingZhe;
                    ps1 = new Point3d[] { mLinesList[i].Ed.Point, e };
                }
                else
                {
                    e += v * (nMaoGu + 20);
                    ps1 = new Point3d[] { e };
                }

                // ps and ps1 hold one or two points each, so each bar has two to four vertices;
                // the receiving constructor uses those counts to find which ends have legs.
                GangJinSingle gjs = new GangJinSingle(ps, ps1, st, vstvlv, mJb);
                mGjs.Add(gjs);
            }
        }

        /// <summary>
        /// Rebuilds mLinesList and mGjs from chained segments. vJ is reassigned from each start
        /// segment's vLine, so the last start segment in the list sets both the sort direction and
        /// the hook direction given to every bar.
        /// </summary>
        public void SortPoints(Vector2d vJ)
        {
            List<GJLine> lstLeft = new List<GJLine>();
            for (int i = 0; i < mLinesList.Count; i++)
            {
                if (mLinesList[i].fStart)
                {
                    lstLeft.Add(mLinesList[i]);
                }
            }
            List<GJLine> Clones = new List<GJLine>();
            for (int i = 0; i < mLinesList.Count; i++)
            {
                if (mLinesList[i].fStart)
                {
                    Clones.Add(mLinesList[i]);
                    vJ = mLinesList[i].vLine.To2d();
                }
                else
                {
                    bool cflag = false;
                    foreach (GJLine gj in lstLeft)
                    {
                        // A non-start segment is dropped when both its ends match a start
                        // segment's ends under PointEqual, so that segment appears once, as the
                        // start.
                        if (mLinesList[i].St.PointEqual(gj.St) && mLinesList[i].Ed.PointEqual(gj.Ed))
                        {
                            cflag = true;
                            break;
                        }
                    }
                    if (!cflag) Clones.Add(mLinesList[i]);
                }
            }
            mLinesList = Clones;
            // Orders by midpoint projection on vJ, smallest first: value > 0 means b lies further
            // along vJ, so a goes before it. List.Sort is not stable, so equal projections keep no
            // set order.
            mLinesList.Sort((a, b) =>
            {
                double value = (b.MidPoint - a.MidPoint) * vJ;
                if (value > 0) return -1;
                else if (value == 0) return 0;
                else return 1;
            });
            // Cuts the sorted list into chains. A new chain starts when the next segment's start
            // is more than 1 from this end in X or in Y; Z is not compared. Ends at (0,0) and
            // (0.5,0.8) stay joined, while (0,0) and (1.5,0) split.
            List<List<GJLine>> lsLst = new List<List<GJLine>>();
            List<GJLine> ls = new List<GJLine>();
            for (int i = 0; i < mLinesList.Count; i++)
            {
                ls.Add(mLinesList[i]);
                if (i == mLinesList.Count - 1)
                {
                    break;
                }
                Point3d pos = mLinesList[i + 1].St.Point;
                Point3d pod = mLinesList[i].Ed.Point;
                if (Math.Abs(pos.X - pod.X) > 1.0 || Math.Abs(pos.Y - pod.Y) > 1.0)
                {
                    lsLst.Add(ls);
                    ls = new List<GJLine>();
                }
            }
            // The loop closes a chain only on a gap, so the final chain is added here.
            if (ls.Count > 0) lsLst.Add(ls);
            List<GangJinSingle> gjs = new List<GangJinSingle>();  
            for (int i = 0; i < lsLst.Count; i++)
            {
                List<GJLine> linesList = lsLst[i];
                List<GJLine> mStarts = new List<GJLine>();
                for (int x = 0; x < linesList.Count; x++)
                {
                    if (linesList[x].fStart) mStarts.Add(linesList[x]);
                }
                // Chains with no start segment yield no bar.
                if (mStarts.Count == 0)
                {
                    continue;
                }

                for (int x = 0; x < mStarts.Count; x++)
                {
                    // Start segments shorter than 50 are skipped. A chain with two qualifying
                    // starts gives two bars over the same GJLine objects.
                    if (mStarts[x].GetLength() < 50)
                    {
                        continue;
                    }
                    gjs.Add(new GangJinSingle(linesList, mStarts[x], nMaoGu, nPingZhi, nBanHou, vJ.To3d(), mJb));
                }
            }
            // Replaces any bars held before.
            mGjs = gjs;
        }

        /// <summary>
        /// Points count as equal when every coordinate, Z included, differs by less than 1.
        /// </summary>
        private bool IsEqualPoint3D(Point3d a, Point3d b)
        {
            return Math.Abs(a.X - b.X) < 1 && Math.Abs(a.Y - b.Y) < 1 && Math.Abs(a.Z - b.Z) < 1;
        }

        /// <summary>
        /// Red is set here, but each bar's Draw3D sets its own light grey before drawing.
        /// </summary>
        public void Draw3D(Snow.Geometry g)
        {
            g.SetColor(System.Drawing.Color.Red);
            foreach (GangJinSingle gjs in mGjs)
                gjs.Draw3D(g);
        }

        /// <summary>
        /// 每根钢筋
        /// </summary>
        public class GangJinSingle
        {
            /// <summary>
            /// 点坐标
            /// </summary>
            public List<Point3d> mPts;
            /// <summary>
            /// 起始边
            /// </summary>
            private GJLine mStart = null;
            /// <summary>
            /// 记录起打始点方向上面的第几个顶点
            /// </summary>
            public int nSt;
            /// <summary>
            /// 剖面钢筋尺寸：
            /// 1：尺寸
            /// 2：弯钩角度 弧度制
            /// 3：边长
            /// </summary>       
            public MyLen[] LeftLens;
            /// <summary>
            /// Same layout as LeftLens, but for segments after the start segment; LeftLens holds
            /// those before it, nearest first.
            /// </summary>
            public MyLen[] RightLens;
            /// <summary>
            /// In the chain path this is the start segment's length; in the point path it is the
            /// middle run between the two point groups.
            /// </summary>
            public MyLen MidLen;

            public JB_2ZJ_JJ mJb;
            /// <summary>
            /// 原始结合线
            /// </summary>
            public List<GJLine> mJLines = new List<GJLine>();

            /// <summary>
            /// A vertex with a status; FaceCut sets mStat to -1 on any point it has moved onto a
            /// face.
            /// </summary>
            public struct JPoint
            {
                public Point3d mPoint;
                /// <summary>
                /// -1： 外皮大样筋上
                /// </summary>
                public int mStat;
                public JPoint(Point3d pt, int st = 0)
                {
                    mPoint = pt;
                    mStat = st;
                }
            }

            /// <summary>
            /// Intersects the segment pns→pne with the faces in order and stops at the first hit
            /// that lies on the segment and inside the face. If the segment runs with the face
            /// normal, the start node is replaced; otherwise the end node is.
            /// </summary>
            public void FaceCut(LinkedListNode<JPoint> pns, LinkedListNode<JPoint> pne, IList<Face> faces)
            {
                Point3d ps = pns.Value.mPoint;
                Point3d pe = pne.Value.mPoint;
                Vector3d v = (pe - ps).Normal();
                Line3d lin = new Line3d(ps, pe);
                for (int i = 0; i < faces.Count; i++)
                {
                    // Faces whose normal is within about 8° of +Z are skipped; downward-facing
                    // faces are still tested.
                    if (faces[i].N * Vector3d.ZAxis > 0.99) continue;
                    Point3d? pt = lin.Intersection(faces[i].N, faces[i].mBasePoint);
                    if (pt == null)
                        continue;
                    // p1 is the hit's distance from ps along the segment and p2 the segment
                    // length. On a 100-long segment, a hit at 120 lies on the extended line and is
                    // ignored.
                    double p1 = (pt.Value - ps) * v;
                    double p2 = (pe - ps) * v;
                    if (p1 < 0 || p1 > p2)
                        continue;
                    if (faces[i].Contains(pt.Value))
                    {
                        //方向不一样
                        if (v * faces[i].N > 0)
                            pns.Value = new JPoint(pt.Value, -1);
                        else
                            pne.Value = new JPoint(pt.Value, -1);
                        return; 
                    }
                    else
                        continue;
                }
            }

            /// <summary>
            /// Trims mPts to the part between face crossings and expects mPts to hold at least one
            /// point. The latest pair whose start was replaced gives the first kept node, and the
            /// first pair whose end was replaced gives the last one and ends the walk.
            /// </summary>
            public void FaceCut(List<Face> faces)
            {  
                LinkedList<JPoint> linkList = new LinkedList<JPoint>();
                mPts.ForEach(p => linkList.AddLast(new JPoint(p)));
                //第一个点与最后一个点
                LinkedListNode<JPoint> nStart = linkList.First;
                LinkedListNode<JPoint> nEnd = linkList.Last;
                for (LinkedListNode<JPoint> n = linkList.First; n != null; n = n.Next)
                {
                    if (n.Next == null)
                        break;
                    LinkedListNode<JPoint> nNext = n.Next;                    
                    FaceCut(n, nNext, faces);
                    //后一个点与面有交  //前一个点找到以后，找到有交面的就跳出
                    if (nNext.Value.mStat == -1)
                    {
                        nEnd = nNext;
                        break;
                    }
                    if (n.Value.mStat == -1)
                        nStart = n;
                }

                List<Point3d> ptList = new List<Point3d>();
                // Copies from nStart to nEnd inclusive, moved points included; nStart is only ever
                // set to nodes before the break, so it never passes nEnd.
                while (true)
                {
                    ptList.Add(nStart.Value.mPoint);
                    if (nStart == nEnd)
                        break;
                    nStart = nStart.Next;
                }
                mPts = ptList;
            }

            /// <summary>
            /// 平面布置图拉伸时计算：
            /// 根据相交结果，与前面一个起始边方向相反的进行起钩
            /// </summary>
            /// <param name="maogu">矛狗 根据图集主筋尺寸直径</param>
            /// <param name="pingzhi">平直段</param>
            /// <param name="banhou">搬后多走的距离（半筋）</param>
            /// <param name="vj">第一个矛钩高度的方向向量</param>
            public GangJinSingle(IList<GJLine> glines, GJLine st, int maogu, int pingzhi, int banhou, Vector3d vj, JB_2ZJ_JJ jb)
            {
                LeftLens = new MyLen[0];
                RightLens = new MyLen[0];
                MidLen = new MyLen();
                mJb = jb;
                // The copy keeps trimming from reordering the caller's chain, but merges in
                // CutLinesList still edit the shared GJLine objects.
                List<GJLine> lines = glines.ToList();
                //矛钩
                mStart = st;
                if (mStart != null)
                    CutLinesList(ref lines);
                if (lines != null && lines.Count > 0)
                    lines = CalcLines(lines, maogu, pingzhi, banhou, vj);
                if (lines.Count > 0)
                    mPts = CalcPoints(lines);
                if (lines != null && lines.Count > 0 && mStart != null)
                    CalcLengths(lines);
            }

            /// <summary>
            /// Splits the hooked list at mStart: segments before it go to ls1, those after it to
            /// ls2, and mStart's length to MidLen. Reversing ls1 lists both sides outward from the
            /// start segment.
            /// </summary>
            private void CalcLengths(List<GJLine> mLines)
            {
                List<GJLine> ls1 = new List<GJLine>();
                List<GJLine> ls2 = new List<GJLine>();
                List<GJLine> ls = ls1;
                for (int i = 0; i < mLines.Count; i++)
                {
                    if (mLines[i] == mStart)
                    {
                        ls = ls2;
                    }
                    else
                        ls.Add(mLines[i]);
                }
                Vector3d v = mStart.vFace % mStart.vLine;
                //左边翻转过来
                ls1.Reverse();
                LeftLens = GetLens(ls1, v, true);
                RightLens = GetLens(ls2, v, false);
                // 0.2 is added before truncating, so 1499.9 is stored as 1500, but 1499.7 as 1499.
                MidLen.MaxLen = MidLen.MinLen = (int)(mStart.GetLength() + 0.2);//加0.2防精度问题
            }
            /// <summary>
            /// Each entry holds a segment's truncated length and its angle to mStart in whole
            /// degrees. For the left side (b true) the angle is positive when the turn test against
            /// a is positive; for the right side it is positive when that test is negative.
            /// </summary>
            private MyLen[] GetLens(List<GJLine> lines, Vector3d a, bool b)
            {
                if (lines.Count == 0)
                    return new MyLen[0];
                MyLen[] ls = new MyLen[lines.Count];

                for (int i = 0; i < lines.Count; i++)
                {
                    // Truncated, so an angle of 89.9° is stored as 89.
                    int ang = (int)(lines[i].vLine.Angle(mStart.vLine) / Math.PI * 180);
                    bool flag = lines[i].vLine % mStart.vLine * a > 0 ? true : false;
                    if (flag && !b)
                    {
                        ang = -ang;
                    }
                    else if (!flag && b)
                    {
                        ang = -ang;
                    }
                    ls[i] = new MyLen();
                    ls[i].Angle = (short)ang;
                    // 0.1 is added before truncating, so 299.95 becomes 300.
                    ls[i].MaxLen = ls[i].MinLen = (int)(lines[i].GetLength() + 0.1);//加0.1防精度问题
                }
                return ls;
            }

            /// <summary>
            /// 重新计算矛钩
            /// </summary>
            /// <param name="pss"></param>
            /// <param name="pss2"></param>
            /// <param name="vF"></param>
            public GangJinSingle(IList<Point3d> pss, IList<Point3d> pss2, int st, Vector3d vF, JB_2ZJ_JJ jb)
            {
                mStart = null;  //没有起打始点啦
                LeftLens = new MyLen[0];
                RightLens = new MyLen[0];
                MidLen = new MyLen();
                mJLines = new List<GJLine>();
                mJb = jb;

                List<Point3d> ps = new List<Point3d>();
                ps.AddRange(pss);
                ps.AddRange(pss2);
                mPts = ps.ToList();
                // 1 when the start has a leg, so the main run begins at the second vertex;
                // otherwise 0.
                nSt = st;
                //三点计算角度及长度，左端
                if (pss.Count == 2)
                {
                    Vector3d vLeft = (pss[1] - pss[0]).Normal();
                    Vector3d vMid = (pss2[0] - pss[1]).Normal();
                    // Angle between leg and middle run in truncated degrees. It is negated when
                    // the turn test against vF is negative, so a 90° leg on that side is stored as
                    // -90.
                    short ang = (short)(vLeft.Angle(vMid) / Math.PI * 180);
                    int len = (int)(pss[0] - pss[1]).Length();
                    bool flag = vLeft % vMid * vF < 0 ? true : false;
                    if (flag)
                        ang = (short)-ang;
                    LeftLens = new MyLen[1];
                    for (int i = 0; i < LeftLens.Length; i++) LeftLens[i] = new MyLen();
                    LeftLens[0].MinLen = LeftLens[0].MaxLen = len;
                    LeftLens[0].Angle = ang;
                }
                //右端
                if (pss2.Count == 2)
                {
                    // Here the middle run comes first and the leg second, the reverse of the left
                    // end, so one test signs both ends.
                    Vector3d vLeft = (pss2[0] - pss[pss.Count - 1]).Normal();
                    Vector3d vMid = (pss2[1] - pss2[0]).Normal();
                    short ang = (short)(vLeft.Angle(vMid) / Math.PI * 180);
                    int len = (int)(pss2[0] - pss2[1]).Length();
                    bool flag = vLeft % vMid * vF < 0 ? true : false;
                    if (flag)
                        ang = (short)-ang;
                    RightLens = new MyLen[1];
                    for (int i = 0; i < RightLens.Length; i++) RightLens[i] = new MyLen();
                    RightLens[0] = new MyLen();
                    RightLens[0].MinLen = RightLens[0].MaxLen = len;
                    RightLens[0].Angle = ang;
                }
                //中间
                MidLen.MinLen = MidLen.MaxLen = (int)(pss[pss.Count - 1] - pss2[0]).Length();
            }

            /// <summary>
            /// Bars that never got points draw nothing.
            /// </summary>
            public void Draw3D(Snow.Geometry g)
            {
                g.SetColor(Color.FromArgb(240, 240, 240));
                if (mPts != null && mPts.Count > 0)
                    Geometry.DrawCylinderPolyline(g, mPts, 10.0, 20.0);
            } 

            /// <summary>
            /// 计算时，剪切掉不存在的边
            /// </summary>
            /// <param name="a"></param>
            private void CutLinesList(ref List<GJLine> a)
            {
                LinkedList<GJLine> lins = new LinkedList<GJLine>(a);
                LinkedListNode<GJLine> first = null;
                LinkedListNode<GJLine> fv = lins.First;
                for (; fv != null; fv = fv.Next)
                {
                    if (fv.Value == mStart)
                    {
                        first = fv;
                        break;
                    }
                }
                if (first == null)
                {
                    a = null;
                    return;
                }
                // Both turn tests check the pair in chain order for the same sign, since the
                // backward test uses the opposite operand order and threshold. So the run stops at
                // such a turn on either side.
                Vector3d vF = first.Value.vFace % first.Value.vLine;
                LinkedListNode<GJLine> vFirstN = null;
                LinkedListNode<GJLine> vLastN = null;

                LinkedListNode<GJLine> vFN = first;
                for (; vFN != null; vFN = vFN.Next)
                {
                    if (vFN.Next == null)
                    {
                        vLastN = vFN;
                        vLastN.Value.nBreak = 0;
                        break;
                    }
                    if (vFN.Value.vLine % vFN.Next.Value.vLine * vF < -.01)
                    {
                        vLastN = vFN;
                        vLastN.Value.nBreak = 1;
                        break;
                    }
                    if (vFN.Value.vLine * vFN.Next.Value.vLine > 0.99)
                    {
                        // The merge takes over the next segment's end point object and removes
                        // that node from the list.
                        vFN.Value.Ed = vFN.Next.Value.Ed;
                        vLastN = vFN;
                        lins.Remove(vFN.Next);
                    }
                }

                vFN = first;
                for (; vFN != null; vFN = vFN.Previous)
                {
                    if (vFN.Previous == null)
                    {
                        vFirstN = vFN;
                        vFirstN.Value.nBreak = 0;
                        break;
                    }
                    if (vFN.Value.vLine % vFN.Previous.Value.vLine * vF > 0.01)
                    {
                        vFirstN = vFN;
                        vFirstN.Value.nBreak = 1;
                        break;
                    }
                    if (vFN.Value.vLine * vFN.Previous.Value.vLine > 0.99)
                    {
                        // Mirror of the forward merge, taking over the previous segment's start
                        // point object.
                        vFN.Value.St = vFN.Previous.Value.St;
                        vFirstN = vFN;
                        lins.Remove(vFN.Previous);
                    }
                }

                List<GJLine> gls = new List<GJLine>();
                if (vFirstN == null)
                {
                    a = new List<GJLine>();
                    return;
                }
                // Copies the nodes from vFirstN through vLastN in order; mStart lies between them.
                LinkedListNode<GJLine> vFnl = vFirstN;
                while (true)
                {
                    gls.Add(vFnl.Value);
                    if (vFnl == vLastN)
                    {
                        break;
                    }
                    vFnl = vFnl.Next;
                }
                a = gls;
            }

            /// <summary>
            /// Extends both chain ends into hooks: each end moves maogu along its segment, plus a
            /// leg of pingzhi along -vF at the start or +vF at the end. nBreak decides how an end
            /// that rises too high is clipped to height banhou.
            /// </summary>
            private List<GJLine> CalcLines(List<GJLine> mLines, int maogu, int pingzhi, int banhou, Vector3d vF)
            {
                List<GJLine> l = new List<GJLine>();
                List<Point3d> ps = new List<Point3d>();
                Point3d pt1, pt2;

                pt1 = mLines[0].St.Point - mLines[0].vLine * maogu;
                pt2 = pt1 - vF * pingzhi;
                int lastIndex = mLines.Count - 1;
                Point3d pt3, pt4;
                pt3 = mLines[lastIndex].Ed.Point + mLines[lastIndex].vLine * maogu;
                pt4 = pt3 + vF * pingzhi;
                bool e1 = false;
                bool e2 = false;

                int tdba = pingzhi;
                double tlen = Math.Abs((banhou - mLines[0].St.Point.Z) / mLines[0].vLine.Z);
                if (mLines[0].nBreak == 0 || mLines[0].nBreak == -1)
                {
                    // When the extension would rise more than banhou above the end, the end moves
                    // to where the line reaches height banhou (tlen). The leg becomes maogu -
                    // tlen, at least the original pingzhi; maogu 300, tlen 212 and pingzhi 50 give
                    // 88.
                    if (pt1.Z - mLines[0].St.Point.Z > banhou)
                    {
                        pt1 = mLines[0].St.Point - mLines[0].vLine * tlen;
                        e1 = true;
                        int k1 = (int)(maogu - tlen);
                        pingzhi = k1 > tdba ? k1 : tdba;
                        // Rounds to the nearest multiple of 5, so 88 becomes 90 and 87 becomes 85;
                        // an int divided by 5 never leaves exactly .5.
                        double c = pingzhi / 5.0;
                        int c1 = (int)c;
                        if (c - c1 > 0.5) c1++;
                        pingzhi = c1 * 5;
                    }
                    pt2 = pt1 - vF * pingzhi;
                }
                else if (mLines[0].nBreak == 1)
                {
                    if (pt1.Z > banhou)
                    {
                        // h1 is the signed distance back along the segment to height banhou; no
                        // leg is added on this branch.
                        double h1 = (mLines[0].St.Point.Z - banhou) / mLines[0].vLine.Z;
                        pt1 = mLines[0].St.Point - mLines[0].vLine * h1;
                    }
                }

                double tlen2 = Math.Abs((banhou - mLines[lastIndex].Ed.Point.Z) / mLines[lastIndex].vLine.Z);
                if (mLines[lastIndex].nBreak == 0 || mLines[0].nBreak == -1)
                {
                    if (pt3.Z - mLines[lastIndex].Ed.Point.Z > banhou)
                    {
                        pt3 = mLines[lastIndex].Ed.Point + mLines[lastIndex].vLine * tlen2;
                        e2 = true;
                        int k1 = (int)(maogu - tlen2);
                        pingzhi = k1 > tdba ? k1 : tdba;
                        double c = pingzhi / 5.0;
                        int c1 = (int)c;
                        if (c - c1 > 0.5) c1++;
                        pingzhi = c1 * 5;
                    }
                    pt4 = pt3 + vF * pingzhi;
                }
                else if (mLines[lastIndex].nBreak == 1)
                {
                    if (pt3.Z > banhou)
                    {
                        double t2 = (mLines[lastIndex].Ed.Point.Z - banhou) / (-mLines[lastIndex].vLine.Z);
                        pt3 = mLines[lastIndex].Ed.Point + mLines[lastIndex].vLine * t2;
                    }
                }
                // The new ends are written into the first and last GJLine objects, which are
                // shared with the caller's chain.
                mLines[0].St.Point = pt1;
                mLines[lastIndex].Ed.Point = pt3;

                if (mLines[0].nBreak == 0 || mLines[0].nBreak == -1)
                    if (e1)
                    {
                        // The leg is added only when the end was clipped to banhou; it has a zero
                        // face vector.
                        l.Add(new GJLine(pt2, pt1, new Vector3d()));
                    }
                l.AddRange(mLines);
                if (mLines[lastIndex].nBreak == 0 || mLines[0].nBreak == -1)
                    if (e2)
                        l.Add(new GJLine(pt3, pt4, new Vector3d()));
                return l;
            }

            /// <summary>
            /// Lists each segment's start, then the last segment's end, so n segments give n + 1
            /// vertices. nSt becomes the index of the last segment with fStart set, which is also
            /// the index of its first vertex.
            /// </summary>
            private List<Point3d> CalcPoints(IList<GJLine> lines)
            {
                List<Point3d> ps = new List<Point3d>();
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i].fStart)
                        nSt = i;
                    ps.Add(lines[i].St.Point);
                }
                ps.Add(lines[lines.Count - 1].Ed.Point);
                return ps;
            }
        }
    }
}
