/*
 * Holds a list of solids, each given by a top and a bottom point ring of equal length, and turns
 * them into one set of boundary faces for drawing, bounds and point picking. The constructor snaps
 * each SolidKen against earlier nearby ones before storing the list in datas. For one solid,
 * GetFaces and GetLoops build the faces directly. For several, GetMergePtr chains them through
 * JiChu.SolidKernel boolean union or difference, and the result's polylines are read back. Draw,
 * DrawMonitor, Draw3D, Bound and GetBound share the mFaces cache, which they fill from GetFaces
 * when it is null or empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grand;
using Snow;
using Forming;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace PillarProject
{
    /// <summary>
    /// 合并用例对象
    /// </summary>
    public class TestEntityNew : Entity
    {
        /// <summary>
        /// Solids in merge order: element 0 is the base body, and GetMergePtr combines each later
        /// one into it according to its Opr value.
        /// </summary>
        protected SolidData[] datas;
        /// <summary>
        /// Cached face polygons from GetFaces; a null or empty list is rebuilt on next use.
        /// </summary>
        public List<Point3d[]> mFaces;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TestEntityNew()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TestEntityNew(IList<SolidData> sds)
        {
            //在此添加的本体一定是最后一个添加（适应性搜索结果）
            List<SolidData> sdNets = new List<SolidData>();

            // Each input is compared only with those already accepted, so the order of sds decides
            // which solid moves: a later SolidKen is snapped to the first earlier nearby SolidKen,
            // and the break stops any further snapping.
            for (int i = 0; i < sds.Count; i++)
            {
                for (int j = 0; j < sdNets.Count; j++)
                {
                    Bound2d ba = sds[i].mBound;
                    Bound2d bb = sdNets[j].mBound;
                    double value = 5;
                    // Skips pairs whose XY boxes are more than 5 units apart on either axis; boxes
                    // that overlap or lie within 5 units go on to snapping. Example: ba.X2 = 90,
                    // bb.X1 = 100 gives -10 < -5, so the pair is skipped.
                    if (ba.X2 - bb.X1 < -value || ba.X1 - bb.X2 > value || ba.Y2 - bb.Y1 < -value || ba.Y1 - bb.Y2 > value)
                    {
                        continue;
                    }

                    //是本体的话进行移位
                    if (sds[i] is SolidKen && sdNets[j] is SolidKen)
                    {
                        SolidKen ka = (SolidKen)sds[i];
                        SolidKen kb = (SolidKen)sdNets[j];

                        double dx1 = ba.X1 - bb.X1;
                        double dx2 = ba.X2 - bb.X1;
                        double dx3 = ba.X1 - bb.X2;
                        double dx4 = ba.X2 - bb.X2;

                        double dy1 = ba.Y1 - bb.Y1;
                        double dy2 = ba.Y2 - bb.Y1;
                        double dy3 = ba.Y1 - bb.Y2;
                        double dy4 = ba.Y2 - bb.Y2;

                        // Only the first edge difference under 5 is applied, with X tried before
                        // Y, so at most one axis moves. Example: ba.X1 = 102, bb.X1 = 100 gives
                        // dx1 = 2, so mPoint moves by -2 along X and the Y tests are not reached.
                        if (Math.Abs(dx1) < value) ka.mPoint -= Vector3d.XAxis * dx1;
                        else if (Math.Abs(dx2) < value) ka.mPoint -= Vector3d.XAxis * dx2;
                        else if (Math.Abs(dx3) < value) ka.mPoint -= Vector3d.XAxis * dx3;
                        else if (Math.Abs(dx4) < value) ka.mPoint -= Vector3d.XAxis * dx4;
                        else if (Math.Abs(dy1) < value) ka.mPoint -= Vector3d.YAxis * dy1;
                        else if (Math.Abs(dy2) < value) ka.mPoint -= Vector3d.YAxis * dy2;
                        else if (Math.Abs(dy3) < value) ka.mPoint -= Vector3d.YAxis * dy3;
                        else if (Math.Abs(dy4) < value) ka.mPoint -= Vector3d.YAxis * dy4;

                        // Writes the moved solid back into the caller's list, so the list passed
                        // by AddData holds the snapped value.
                        sds[i] = ka;
                        break;
                    }
                }

                sdNets.Add(sds[i]);
            }

            this.datas = sdNets.ToArray();
        }

        /// <summary>
        /// 自定义图元的绘制方法
        /// </summary>
        /// <param name="g">几何绘图对象</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Draw(Geometry g)
        {
            // The cache is also rebuilt when GetFaces last returned no faces, so an empty merge
            // result is recomputed on every draw.
            if (mFaces == null || mFaces.Count == 0)
            {
                mFaces = GetFaces();
            }

            for (int i = 0; i < mFaces.Count; i++)
            {
                g.DrawPolyline(mFaces[i], true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private float RR(double x)
        {
            // Clamps to ±2.147513e+06 before narrowing to float; larger magnitudes are cut to that
            // limit.
            if (x > 2.147513e+06) x = 2.147513e+06;
            if (x < -2.147513e+06) x = -2.147513e+06;
            return (float)x;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void DrawMonitor(Monitor g)
        {
            if (mFaces == null || mFaces.Count == 0)
            {
                mFaces = GetFaces();
            }

            g.SetColor(Color.FromArgb(65, 65, 65));

            for (int i = 0; i < mFaces.Count; i++)
            {
                Point3d[] pts = mFaces[i];
                // Drops Z, so the faces are drawn as seen from above in XY.
                Pointf[] ptf = pts.Select(p => new Pointf(RR(p.X), RR(p.Y))).ToArray();
                g.DrawPolyline(ptf, 1f, true);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Point3d? GetPointAt(Point2d pt)
        {
            // Bound reads mFaces, so this check may compute the faces first.
            if (!Bound.Contain(pt)) return null;

            // GetLoops is not cached and reruns the kernel merge on each call.
            List<Loop> loops = GetLoops();

            for (int i = 0; i < loops.Count; i++)
            {
                // Skips faces whose normal points almost straight up (dot with Z above 0.999) and
                // near-vertical walls (|N.Z| under 0.01); the first remaining loop that yields a
                // point wins.
                if (loops[i].N * Vector3d.ZAxis > 0.999 || Math.Abs(loops[i].N.Z) < 0.01) continue;
                Point3d? mPt = loops[i].GetPoint(pt, loops[i].N);

                if (mPt != null) return mPt;
            }
            return null;
        }

        /// <summary>
        /// 自定义图元创建完成时的操作方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void CreatedEvent()
        {
            // Fills the cache when the entity is created, so the first draw does not have to run
            // the merge.
            mFaces = GetFaces();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<SolidData> GetDatas()
        {
            // Returns a new list; adding to it does not change datas.
            return datas.ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AddData(SolidData data)
        {
            List<SolidData> ds = datas.ToList();

            ds.Add(data);
            // Building the candidate runs the snapping constructor, which may shift the new solid
            // inside ds before ds is stored.
            TestEntityNew ken = new TestEntityNew(ds);
            List<Point3d[]> faces = GetFaces();
            List<Point3d[]> faces2 = ken.GetFaces();

            // A candidate with no faces is accepted at once, without comparison.
            if (faces2.Count == 0)
            {
                datas = ds.ToArray();
                return true;
            }

            bool diff = false;
            // A change is a different face count, a different vertex count at the same index, or
            // any coordinate differing by more than 1 unit. Only a change stores ds and returns
            // true; otherwise datas is kept and false is returned.
            if (faces.Count != faces2.Count) diff = true;
            for (int i = 0; i < faces.Count && i < faces2.Count; i++)
            {
                if (faces[i].Length != faces2[i].Length)
                {
                    diff = true;
                    break;
                }
                for (int j = 0; j < faces[i].Length; j++)
                {
                    if (Math.Abs(faces[i][j].X - faces2[i][j].X) > 1 ||
                        Math.Abs(faces[i][j].Y - faces2[i][j].Y) > 1 ||
                        Math.Abs(faces[i][j].Z - faces2[i][j].Z) > 1
                        )
                    {
                        diff = true;
                        datas = ds.ToArray();
                        return true;
                    }
                }
            }


            if (diff) datas = ds.ToArray();


            return diff;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IntPtr GetMergePtr()
        {
            // Callers use this only when datas holds two or more solids, so the last loop
            // iteration returns the final boolean result; callers free that handle with
            // ReleasePlines.
            Point3d[] topPoints0 = datas[0].GetTops();
            Point3d[] botPoints0 = datas[0].GetBots();
            IntPtr ptr0 = JiChu.SolidKernel.CreateSolid(topPoints0, botPoints0, topPoints0.Length);
            IntPtr ptr1 = ptr0;

            for (int i = 1; i < datas.Length; i++)
            {
                IntPtr r = IntPtr.Zero;
                Point3d[] topPoints = datas[i].GetTops();
                Point3d[] botPoints = datas[i].GetBots();
                IntPtr pb = JiChu.SolidKernel.CreateSolid(topPoints, botPoints, topPoints.Length);
                // Opr 1 unites and Opr 2 subtracts; any other value leaves r as IntPtr.Zero.
                if (datas[i].Opr == 1)
                {
                    r = JiChu.SolidKernel.BooleanOp(ptr1, pb, 0);//布尔并
                }
                else if (datas[i].Opr == 2)
                {
                    r = JiChu.SolidKernel.BooleanOp(ptr1, pb, 1);//布尔差
                }
                if (ptr1 != ptr0) JiChu.SolidKernel.ReleaseSolid(ptr1); // a copy made below on the step before

                // Trace for three solids: step 1 combines ptr0 with the second solid and copies
                // the result into ptr1. Step 2 combines that copy with the third, frees the copy,
                // then frees ptr0 and the third solid and returns the raw result.
                if (i == datas.Length - 1)
                {
                    JiChu.SolidKernel.ReleaseSolid(ptr0);
                    JiChu.SolidKernel.ReleaseSolid(pb);
                    return r;
                }

                // The result is copied into a new solid so the next boolean step can use it; after
                // that the raw result and pb are freed.
                ptr1 = JiChu.SolidKernel.CreateFromResult(r);

                JiChu.SolidKernel.ReleaseSolid(pb);
                JiChu.SolidKernel.ReleasePlines(r);
            }

            JiChu.SolidKernel.ReleaseSolid(ptr0);
            return ptr1;
        }

        public Bound2d Bound
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Starts from Bound2d.Infinity, and every face vertex projected to XY is added;
                // GetBound repeats the same computation.
                Bound2d b = Bound2d.Infinity;

                if (mFaces == null || mFaces.Count == 0)
                {
                    mFaces = GetFaces();
                }

                for (int i = 0; i < mFaces.Count; i++)
                {
                    Point3d[] face = mFaces[i];
                    for (int j = 0; j < face.Length; j++)
                    {
                        b.Add(face[j].To2d());
                    }
                }
                return b;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Bound2d GetBound()
        {
            Bound2d b = Bound2d.Infinity;

            if (mFaces == null || mFaces.Count == 0)
            {
                mFaces = GetFaces();
            }

            for (int i = 0; i < mFaces.Count; i++)
            {
                Point3d[] face = mFaces[i];
                for (int j = 0; j < face.Length; j++)
                {
                    b.Add(face[j].To2d());
                }
            }
            return b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int[] GetMinMax()
        {
            int[] mm = new int[2];
            List<Point3d[]> faces = GetFaces();
            // Reads the first vertex of the first face, so an entity with no faces throws here.
            double max = faces[0][0].Z;
            double min = max;
            for (int i = 0; i < faces.Count; i++)
            {
                Point3d[] face = faces[i];
                for (int j = 0; j < face.Length; j++)
                {
                    if (face[j].Z > max) max = face[j].Z;
                    if (face[j].Z < min) min = face[j].Z;
                }
            }
            // Pads the Z range by 100 on each side and truncates toward zero: min 10.4 and max
            // 50.6 give [-89, 150].
            max += 100;
            min -= 100;
            mm[0] = (int)min;
            mm[1] = (int)max;

            return mm;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Loop> GetLoops()
        {
            List<Loop> loops = new List<Loop>();

            // A single solid needs no kernel: it yields one side quad per top point, plus the top
            // ring and the bottom ring.
            if (datas.Length == 1)
            {
                Point3d[] tops = datas[0].GetTops();
                Point3d[] bots = datas[0].GetBots();
                for (int i = 0; i < tops.Length; i++)
                {
                    Point3d[] pt = new Point3d[4];
                    // r wraps to 0 so the last side closes the ring; with 4 points the sides use
                    // pairs 0-1, 1-2, 2-3 and 3-0.
                    int r = i == tops.Length - 1 ? 0 : i + 1;
                    pt[0] = bots[i];
                    pt[1] = bots[r];
                    pt[2] = tops[r];
                    pt[3] = tops[i];
                    // The normal comes from the edges bots[i]→bots[r] and bots[r]→tops[r] through
                    // the % operator, then Normal().
                    Vector3d v2 = ((pt[1] - pt[0]) % (pt[2] - pt[1]));
                    Vector3d n = v2.Normal();

                    Loop loop = new Loop(pt, n);
                    loops.Add(loop);
                }
                Vector3d v = SolidPlines.GetFaceNormal(tops);
                Vector3d z = v.Normal();
                loops.Add(new Loop(tops, z));
                // Reversing the bottom ring reverses its winding relative to the top, and its
                // normal is taken from that reversed order.
                Point3d[] bots2 = Enumerable.Reverse(bots).ToArray();
                z = SolidPlines.GetFaceNormal(bots2);
                loops.Add(new Loop(bots2, z));

                return loops;
            }

            IntPtr mergePtr = GetMergePtr();

            // A zero handle means the boolean chain gave no result, so an empty list is returned.
            if (mergePtr == IntPtr.Zero)
            {
                JiChu.SolidKernel.ReleasePlines(mergePtr);
                return loops;
            }

            IntPtr ptr = mergePtr;

            // The returned count is not used.
            JiChu.SolidKernel.GetPointCount(ptr);
            int pl = JiChu.SolidKernel.GetPlineCount(ptr);

            for (int i = 0; i < pl; i++)
            {
                Vector3d normal = new Vector3d();
                // Each polyline's normal is read from the kernel. Its points are indices into the
                // result's point table and are fetched one by one.
                JiChu.SolidKernel.GetPlineNormal(ptr, i, ref normal.X, ref normal.Y, ref normal.Z);
                int plp = JiChu.SolidKernel.GetPlinePointCount(ptr, i);
                Point3d[] points = new Point3d[plp];
                for (int j = 0; j < plp; j++)
                {
                    int index = JiChu.SolidKernel.GetPlinePoint(ptr, i, j);
                    JiChu.SolidKernel.GetPlinesPoint(ptr, index, ref points[j].X, ref points[j].Y, ref points[j].Z);
                }
                Loop loop = new Loop(points, normal);
                loops.Add(loop);
            }
            JiChu.SolidKernel.ReleasePlines(mergePtr);
            return loops;
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Point3d[]> GetFaces()
        {
            List<Point3d[]> facesW = new List<Point3d[]>();
            //先注册方法，遍历时一起获取
            Action<Point3d[]> pfs = delegate(Point3d[] pf)
            {
                facesW.Add(pf);
            };

            // Same face layout as the single-solid branch of GetLoops, but without normals.
            if (datas.Length == 1)
            {
                Point3d[] tops = datas[0].GetTops();
                Point3d[] bots = datas[0].GetBots();
                for (int i = 0; i < tops.Length; i++)
                {
                    Point3d[] pt = new Point3d[4];
                    int r = i == tops.Length - 1 ? 0 : i + 1;
                    pt[0] = bots[i];
                    pt[1] = bots[r];
                    pt[2] = tops[r];
                    pt[3] = tops[i];
                    pfs.Invoke(pt);
                }
                pfs.Invoke(tops);
                Point3d[] bots2 = Enumerable.Reverse(bots).ToArray();
                pfs.Invoke(bots2);
                return facesW;
            }

            // Several solids are merged in the kernel, and each result polyline becomes one face.
            IntPtr mergePtr = GetMergePtr();

            if (mergePtr == IntPtr.Zero)
            {
                JiChu.SolidKernel.ReleasePlines(mergePtr);
                return facesW;
            }

            //遍历多段线
            IntPtr ptr = mergePtr;


            JiChu.SolidKernel.GetPointCount(ptr);
            int pl = JiChu.SolidKernel.GetPlineCount(ptr);


            for (int i = 0; i < pl; i++)
            {
                int plp = JiChu.SolidKernel.GetPlinePointCount(ptr, i);
                Point3d[] points = new Point3d[plp];
                for (int j = 0; j < plp; j++)
                {
                    int index = JiChu.SolidKernel.GetPlinePoint(ptr, i, j);
                    JiChu.SolidKernel.GetPlinesPoint(ptr, index, ref points[j].X, ref points[j].Y, ref points[j].Z);
                }
                pfs.Invoke(points);
            }
            JiChu.SolidKernel.ReleasePlines(mergePtr);
            return facesW;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Draw3D(Geometry g, Point2d pm)
        {
            if (mFaces == null || mFaces.Count == 0)
            {
                mFaces = GetFaces();
            }

            // Shifts each vertex in XY by pm and keeps Z, so pm becomes the drawing origin.
            List<Point3d[]> facesW = mFaces;
            g.SetColor(Color.Blue);
            for (int i = 0; i < facesW.Count; i++)
            {
                Point3d[] pts = facesW[i];
                List<Point3d> pts3 = pts.Select(delegate(Point3d p)
                {
                    return new Point3d(p.X - pm.X, p.Y - pm.Y, p.Z);
                }).ToList();
                g.DrawPolyline(pts3, true);
            }
        }

        /// <summary>
        /// 按边的共线性形成若干个平面，有错误！！
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetFaceList(Loop loop, List<Face> faces)
        {
            // A loop goes into the first face whose AddLoop accepts it; otherwise it starts a new
            // single-loop face.
            bool mark = false;
            for (int i = 0; i < faces.Count; i++)
            {
                mark = faces[i].AddLoop(loop);
                if (mark) return;
            }

            if (!mark) faces.Add(new Face(new Loop[] { loop }));
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddSolidData(List<List<SolidData>> dataList, SolidData data)
        {
            bool find = false;

            for (int i = 0; i < dataList.Count; i++)
            {
                // Groups solids by exact equality of mAngRo with the first member of each group.
                // Every group is created with one element, so index 0 always exists.
                if (data.mAngRo == dataList[i][0].mAngRo)
                {
                    dataList[i].Add(data);
                    find = true;
                    break;
                }
            }
            if (!find)
            {
                List<SolidData> ks = new List<SolidData>();
                ks.Add(data);
                dataList.Add(ks);
            }
        }
    }
}
