/*
 * Turns solid data into polygon loops and groups those loops into faces. A single SolidData entry
 * is expanded here into one quad per side edge, plus the top ring and the reversed bottom ring,
 * and these are kept in mPlines. With several entries, or when built from an existing handle, the
 * loops are read from a SolidKernel solid held in mPtr. dataCount selects the mode, and Count and
 * the indexer branch on it the same way. mFaces runs every loop through the indexer and merges
 * each one into the first face that accepts it.
 */
using Grand;
using System;
using System.Collections.Generic;
using System.Linq;
namespace JiChu
{
    /// <summary>
    /// 实体轮廓
    /// </summary>
    public class SolidPlines : SolidBase
    {
        /// <summary>
        /// Only the value 1 selects the local mPlines path; any other value, including the 0 set by
        /// the handle constructor, reads loops from the kernel.
        /// </summary>
        public int dataCount;
        private List<Point3d[]> mPlines;
        // 构建实体的面域
        void Addpline(Loop lp, List<Face> faces) 
        {
            bool state = false;
            // Offers the loop to the existing faces in order; the first face whose AddLoop returns
            // true keeps it, and no later face is tried.
            for (int i = 0; i < faces.Count; i++)
            {
                state = faces[i].AddLoop(lp);
                if (state)
                    return;
            }
            // Reached only when no face accepted the loop, so the loop starts a face of its own.
            if(!state)
                faces.Add(new Face(new Loop[] { lp }));
        }
        /// <summary>
        /// 实体的轮廓集合
        /// </summary>
        public List<Face> mFaces
        {
            get
            {
                // The list is rebuilt on every get, so each access queries every loop again; an
                // empty solid yields an empty list.
                List<Face> faces = new List<Face>();
                for (int i = 0; i < Count; i++)
                {
                    Addpline(this[i], faces);
                }
                return faces;
            }
        }
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="pl"></param>
        public SolidPlines(IntPtr pl)
        {
            dataCount = 0;
            mPlines = new List<Point3d[]>();
            this.mPtr = pl;
        }
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="datas"></param>
        public SolidPlines(List<SolidData> datas)
        {
            dataCount = 0;
            mPlines = new List<Point3d[]>();
            dataCount = datas.Count;
            if (datas.Count == 1)
            {
               
                Point3d[] tops= datas[0].GetTops();
                Point3d[] bots = datas[0].GetBots();

                for (int i = 0; i < tops.Length; i++)
                {

                    Point3d[] pts = new Point3d[4];
                    // j wraps to 0 for the last edge, so with four points i = 3 pairs with 0 and
                    // closes the side ring.
                    int j = i == tops.Length - 1 ? 0 : i + 1;
                    pts[0]=bots[i];
                    pts[1] = bots[j];
                    pts[2] = tops[j];
                    pts[3]=tops[i];
                    mPlines.Add(pts);
                }
                mPlines.Add(tops);
                // Reversing the bottom makes its vertex order run opposite to the top ring's.
                Array.Reverse(bots);
                mPlines.Add(bots);
            }
            else
            {
                Point3d[] tops = datas[0].GetTops();
                Point3d[] bots = datas[0].GetBots();
                IntPtr ptr = SolidKernel.CreateSolid(tops,bots,tops.Length);
                IntPtr rslt = ptr;
                // Folds each later entry into the running result: Opr 1 passes operation 0 and Opr
                // 2 passes operation 1 to BooleanOperate, and any other Opr leaves pTmp as
                // IntPtr.Zero.
                for (int i = 1; i < datas.Count; i++)
                {
                    var pTmp= IntPtr.Zero;
                    Point3d[] trs= datas[i].GetTops();
                    Point3d[] brs= datas[i].GetBots();
                    IntPtr pTx = SolidKernel.CreateSolid(trs, brs, trs.Length);
                    if (datas[i].Opr == 1)
                    {
                        pTmp = SolidKernel.BooleanOperate(rslt, pTx, 0);
                    }
                    else if (datas[i].Opr == 2)
                    {
                        pTmp = SolidKernel.BooleanOperate(rslt, pTx, 1);
                    }
                    if (rslt != ptr) SolidKernel.DeleteSolid(rslt); // a copy made below on the step before
                    // On the last entry the first solid and the current operand are freed and the
                    // final result becomes the handle; with three entries, step 1's result is
                    // copied and released, and step 2 deletes that copy and keeps its own result.
                    if (i == datas.Count - 1)
                    {
                        SolidKernel.DeleteSolid(ptr);
                        SolidKernel.DeleteSolid(pTx);
                        mPtr = pTmp;
                        return;
                    }
                    else 
                    {
                        // Copying before ReleaseResult keeps the running result alive for the next
                        // step, which deletes the copy once it has used it.
                        rslt = SolidKernel.CopySolid(pTmp);
                        SolidKernel.DeleteSolid(pTx);
                        SolidKernel.ReleaseResult(pTmp);
                    }
                   

                }
            }
        }
        public override int Count
        {
            get
            {
                // The local mode holds one quad per profile point plus top and bottom, so a
                // four-point profile gives 6 loops.
                if (dataCount == 1)
                    return mPlines.Count;
                else
                {
                    // A zero handle reports no loops instead of calling the kernel.
                    if (mPtr == IntPtr.Zero)
                        return 0;
                    return SolidKernel.GetPlineCount(mPtr);
                }
            }
        }
        /// <summary>
        /// Picks the vertex with the smallest X, taking the earliest one on ties, and combines its
        /// incoming and outgoing edge vectors with the % operator, then normalizes; index 0 uses
        /// the last point as its predecessor.
        /// </summary>
        Vector3d GetNormal(Point3d[] wPts)
        {
            int pIndex = 0;
            double v = Double.MaxValue;
            for (int i = 0; i < wPts.Length; i++)
            {
                if (wPts[i].X < v)
                {
                    v = wPts[i].X;
                    pIndex = i;
                }
            }
            int pre = pIndex == 0 ? wPts.Length - 1 : pIndex - 1;
            int next = pIndex == wPts.Length - 1 ? 0 : pIndex + 1;
            Vector3d n1 = wPts[pIndex] - wPts[pre];
            Vector3d n2 = wPts[next] - wPts[pIndex];
            return (n1 % n2).Normal();
        }
        /// <summary>
        /// 获取实体多义线的集合
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Loop this[int index]
        {
            get
            {
                if (dataCount == 1)
                {
                    // Single-entry loops derive their normal from their own points.
                    return new Loop(mPlines[index], GetNormal(mPlines[index]));   
                }
                else
                {
                    int ptCount = SolidKernel.GetPlinePointCount(mPtr, index);
                    Point3d[] pts = new Point3d[ptCount];
                    for (int i = 0; i < ptCount; i++)
                    {
                        // The kernel returns a shared point-table index for the i-th vertex, and
                        // the next call resolves it to coordinates written straight into the array
                        // element.
                        int ptIndex = SolidKernel.GetPlinePoint(mPtr, index, i);
                        SolidKernel.GetPlinesPoint(mPtr, ptIndex,
                            ref pts[i].X,
                            ref pts[i].Y,
                            ref pts[i].Z);
                    }
                    Vector3d n;
                    n = new Vector3d();
                    // In this mode the normal is read from the kernel rather than computed by
                    // GetNormal.
                    SolidKernel.GetPlineNormal(mPtr, index,
                                      ref n.X,
                                      ref n.Y,
                                      ref n.Z);
                    return new Loop(pts, n);
                }
            }
        }
    }
}
