/*
 * Groups bar records read from GangJinLine.GangJinSingle and turns each group into one SteelLine.
 * TongJiGangJin copies a bar's segment lengths, bend angles, middle length and drawn endpoints,
 * and IsInDis and EqualGangJin test whether two bars lie close together and match in shape.
 * SuoChiOrNot stores each bar's differences against its successor, links the list through Prev and
 * Next, cuts that chain where the differences stop agreeing within 5 units, and returns each piece
 * as a list. ToSteelLine folds one piece into a SteelLine from MyLen min/max ranges of the middle
 * length and of each end's segments.
 */
using Grand;
using Snow;
using Snowe;
using Snowf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using EvroZo;
using JiChu;

namespace JiChu
{
    public class TongJiGangJin 
    {
        int nLeftCount;//上部长度数量
        int nRightCount;//下部长度数量
        int[] leftLens;//上部长度数组
        int[] rightLens;//下部长度数组
        short[] leftAngles;//上部弯角
        short[] rightAngles;//下部弯角
        public int midLen;//中间的长度
        Point2d ptStart;//图上的起始点
        Point2d ptEnd;//图上的终止点
        /// <summary>
        /// SetCha fills these four difference fields from the following bar; the last bar of a list
        /// passed to SuoChiOrNot gets none from that call.
        /// </summary>
        public int nChaSt;//起点误差
        public int nChaEd;//终点误差
        public int[] nChaLeft;//上部长度误差
        public int[] nChaRight;//下部长度误差
        GangJinLine.GangJinSingle gangJin;//钢筋线，用来标注图像
        public int mDiameter;//钢筋直径
        public TongJiGangJin Next;//下一根钢筋
        public TongJiGangJin Prev;//上一根钢筋
        public bool fUse;//是否在钢筋
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TongJiGangJin CreateLoop(IList<TongJiGangJin> tss)
        {
            for (int i = 0; i < tss.Count; i++)
            {
                if (i == 0) tss[i].Prev = null;
                else tss[i].Prev = tss[i - 1];
                if (i == tss.Count - 1) tss[i].Next = null;
                else tss[i].Next = tss[i + 1];
            }
            return tss[0];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TongJiGangJin(GangJinLine.GangJinSingle gs,int dia)
        {
            fUse = false;
            // Only MaxLen is kept for each segment and for the middle, and the drawn segment runs
            // from vertex nSt to vertex nSt+1 of the source points.
            nLeftCount = gs.LeftLens.Length;
            nRightCount = gs.RightLens.Length;
            leftLens = gs.LeftLens.Select(l => l.MaxLen).ToArray();
            rightLens = gs.RightLens.Select(l => l.MaxLen).ToArray();
            leftAngles = gs.LeftLens.Select(l => l.Angle).ToArray();
            rightAngles = gs.RightLens.Select(l => l.Angle).ToArray();
            midLen = gs.MidLen.MaxLen;
            ptStart = gs.mPts[gs.nSt].To2d();
            ptEnd = gs.mPts[gs.nSt + 1].To2d();
            gangJin = gs;
            mDiameter = dia;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsInDis(TongJiGangJin tj, double dis)
        {
            // Distance of tj's start from this bar's line, measured along the unit normal, e.g. a
            // bar from (0,0) to (10,0) and tj starting at (3,4) gives 4.
            Vector2d vec = ptEnd - ptStart;
            vec = vec.Normal();
            Vector2d vRotate = vec.Rotate90();
            return Math.Abs((tj.ptStart - ptStart) * vRotate) < dis;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool EqualGangJin(TongJiGangJin tj,Vector2d vJ)
        {
            // Requires equal segment counts, equal diameter and every bend angle within 1; then
            // tj, projected onto this bar's direction, must end no earlier than -1 and start no
            // later than midLen.
            if (nLeftCount != tj.nLeftCount || nRightCount != tj.nRightCount||
                leftLens.Length != tj.leftLens.Length||rightLens.Length != tj.rightLens.Length) return false;
            if (mDiameter != tj.mDiameter) return false;
            for (int i = 0; i < leftAngles.Length; i++)
            {
                if (Math.Abs(leftAngles[i] - tj.leftAngles[i]) > 1) return false;
            }
            for (int i = 0; i < rightAngles.Length; i++)
            {
                if (Math.Abs(rightAngles[i] - tj.rightAngles[i]) > 1) return false;
            }
            Vector2d vn2 = (ptEnd - ptStart).Normal();
            double Line =(tj.ptEnd - ptStart) * vn2;
            double Beg =( tj.ptStart - ptStart) * vn2;
            if (Line < -1 || Beg > midLen) return false;
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void SetCha(TongJiGangJin a, Vector2d vJ)
        {
            // Differences against a, the next bar: start and end offsets projected on vJ and
            // truncated to int, and each segment length minus a's, so a needs at least as many
            // segments.
            nChaSt = (int)((ptStart - a.ptStart) * vJ);
            nChaEd = (int)((ptEnd - a.ptEnd) * vJ);
            nChaLeft = new int[leftLens.Length];
            nChaRight = new int[rightLens.Length];
            for (int i = 0; i < leftLens.Length; i++)
            {
                nChaLeft[i] = leftLens[i] - a.leftLens[i];
            }
            for (int i = 0; i < rightLens.Length; i++)
            {
                nChaRight[i] = rightLens[i] - a.rightLens[i];
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        int nJudgeBasedOnCha(TongJiGangJin a)
        {
            // Returns 0 when start, end and every segment difference agree within 5; otherwise the
            // first disagreeing value decides, -1 when a's exceeds this one's by more than 5, else
            // 1, e.g. start differences 20 against 0 give -1, and a mismatch only at the end gives
            // 1.
            if (Math.Abs(a.nChaSt - nChaSt) < 5 && Math.Abs(a.nChaEd - nChaEd) < 5)
            {
                for (int i = 0; i < nChaLeft.Length; i++)
                {
                    int nCha = a.nChaLeft[i] - nChaLeft[i];
                    if (Math.Abs(nCha) < 5) continue;
                    else if (nCha > 5) return -1;
                    return 1;
                }
                for (int i = 0; i < nChaRight.Length; i++)
                {
                    int nCha = a.nChaRight[i] - nChaRight[i];
                    if (Math.Abs(nCha) < 5) continue;
                    else if (nCha > 5) return -1;
                    return 1;
                }
                return 0;
            }
            else if (a.nChaSt - nChaSt > 5)
                return -1;
            return 1;
        }
        //进行锁尺或者未锁尺操作，
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<List<TongJiGangJin>> SuoChiOrNot(List<TongJiGangJin> ts, Vector2d vJ)
        {
            // 计算差量
            for (int i = 0; i < ts.Count - 1; i++)
            {
                ts[i].SetCha(ts[i + 1], vJ);
            }
            TongJiGangJin f = CreateLoop(ts);
            List<TongJiGangJin> tss = new List<TongJiGangJin>();
            TongJiGangJin haha = f;
            TongJiGangJin haha2 = null;
            while (true)
            {
                if (haha.Next == null) haha2 = haha;
                haha = haha.Next;
                if (haha == null) break;
            }
            haha = f;
            // Cuts only clear Prev or Next links behind haha and never haha.Next, so the walk
            // still visits every bar; bars with fewer than two predecessors are skipped.
            while (haha != null)
            {
                if (haha.Prev == null || haha.Prev.Prev == null)
                {
                    haha = haha.Next;
                    continue;
                }
                TongJiGangJin a2 = haha.Prev;
                TongJiGangJin b2 = a2.Prev.Prev;
                // At the third bar the first two bars are compared: -1 stores the first bar alone,
                // 1 stores the first bar with its piece ending at the second and cuts before the
                // current bar.
                if (b2 == null)
                {
                    int nJudge = a2.Prev.nJudgeBasedOnCha(a2);
                    if (nJudge == 0);
                    else if (nJudge == -1)
                    { a2.Prev.Next = null; tss.Add(a2.Prev); a2.Prev = null; }
                    else { haha.Prev.Next = null; tss.Add(a2.Prev); haha.Prev = null; }
                    haha = haha.Next;
                }
                else
                {
                    // Later, a2 is compared with the bar two links behind it in its current piece;
                    // any disagreement ends that piece at a2 and starts a new one at haha.
                    int nJudge = b2.nJudgeBasedOnCha(a2);
                    if (nJudge == 0);
                    else { a2.Next = null; tss.Add(a2); haha.Prev = null; }
                    haha = haha.Next;
                }
            }
            tss.Add(haha2);
            List<List<TongJiGangJin>> fff = new List<List<TongJiGangJin>>();
            // tss holds one bar from each piece, and haha2, the tail found earlier, closes the
            // last piece; each is rewound through Prev to its head, then read forward through
            // Next.
            for(int i = 0; i< tss.Count; i++)
            {
                List<TongJiGangJin> tk = new List<TongJiGangJin>();
                TongJiGangJin tj = tss[i];
                while (tj.Prev != null) tj = tj.Prev;
                while (true)
                {
                    tk.Add(tj);
                    tj = tj.Next;
                    if (tj == null) break;
                }
                fff.Add(tk);
            }
            return fff;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SteelLine ToSteelLine(List<TongJiGangJin> tss, JB_2ZJ_JJ jb)
        {
            // The name joins the bar count, jb.JB, the first bar's diameter, a looked-up string
            // and jb.JJ; placement uses the bar at index Count/2, e.g. index 2 of 4.
            SL_2JB_2ZJ_JJ sl = new SL_2JB_2ZJ_JJ(tss.Count + jb.JB.ToString() + tss[0].mDiameter + peCleV6GmVjWE2m13K.IDfZ2tMh7U(800) + jb.JJ);
            int nIndex = tss.Count / 2;
            MyLen fff = GetMax(tss);
            SteelLine s = new SteelLine(sl, tss[nIndex].ptStart, tss[nIndex].ptEnd, 0.5);
            // A spread over 5 stores both extremes in the order of the first two bars: midLens
            // 1000, 1100, 1200 give CustomLen_1 1000 and CustomLen_2 1200, and a falling series
            // gives them reversed.
            if (fff.MaxLen - fff.MinLen > 5)
            {
                if (tss.Count>1 && tss[0].midLen > tss[1].midLen)
                {
                    fff.bLeft = false;
                }
                if (fff.bLeft)
                {
                    s.CustomLen_1 = (uint)fff.MinLen;
                    s.CustomLen_2 = (uint)fff.MaxLen;
                }
                else
                {
                    s.CustomLen_1 = (uint)fff.MaxLen;
                    s.CustomLen_2 = (uint)fff.MinLen;
                }
                s.BZstring = "";
            }
            MyLen[] ggg = GetMax(tss, true);//上面钢筋数据
            MyLen[] hhh = GetMax(tss, false);//下面钢筋数据
            // GetEnd reads bend angles from this instance, not from tss, while the length ranges
            // come from the whole group.
            SteelEnd sl1 = GetEnd(true, ggg);
            SteelEnd sl2 = GetEnd(false, hhh);
            s.LEnd = sl1;
            s.REnd = sl2;
            return s;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        MyLen GetMax(List<TongJiGangJin> tss)
        {
            // Starting at MaxLen -1 and MinLen int.MaxValue lets the first bar set both; an empty
            // list returns those values.
            MyLen f = new MyLen();
            for (int i = 0; i < tss.Count; i++)
            {
                if (tss[i].midLen < f.MinLen) f.MinLen = tss[i].midLen;
                if (tss[i].midLen > f.MaxLen) f.MaxLen = tss[i].midLen;
            }
            return f;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        // 获取最大数组值
        MyLen[] GetMax(List<TongJiGangJin> tss, bool bLeft)
        {
            // Sized by the first bar's segment count, and every other bar is read at the same
            // indexes.
            MyLen[] maxx;
            if (bLeft)
                maxx = new MyLen[tss[0].leftLens.Length];
            else
                maxx = new MyLen[tss[0].rightLens.Length];
            for (int i = 0; i < maxx.Length; i++) maxx[i] = new MyLen();
            for (int i = 0; i < maxx.Length; i++)
            {
                for (int j = 0; j < tss.Count; j++)
                {
                    if (bLeft)
                    {
                        if (tss[j].leftLens[i] < maxx[i].MinLen) maxx[i].MinLen = tss[j].leftLens[i];
                        if (tss[j].leftLens[i] > maxx[i].MaxLen) maxx[i].MaxLen = tss[j].leftLens[i];
                    }
                    else
                    {
                        if (tss[j].rightLens[i] < maxx[i].MinLen) maxx[i].MinLen = tss[j].rightLens[i];
                        if (tss[j].rightLens[i] > maxx[i].MaxLen) maxx[i].MaxLen = tss[j].rightLens[i];
                    }
                }
                if (bLeft)
                {
                    // bLeft turns false for a segment whose length falls from the first bar to the
                    // second, which later puts the max first when packing.
                    if (tss.Count>1 && tss[0].leftLens[i] > tss[1].leftLens[i]) maxx[i].bLeft = false;
                }
                else
                {
                    if (tss.Count > 1 && tss[0].rightLens[i] > tss[1].rightLens[i]) maxx[i].bLeft = false;
                }
            }
            return maxx;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        SteelEnd GetEnd(bool bLeft, MyLen[] max)
        {
            // With no segments there is no end; more than three segments also leave s null.
            if (max.Length == 0) return null;
            bool bDir = true;
            int angle;
            if (bLeft) angle = leftAngles[0];
            else angle = rightAngles[0];
            // A negative first bend angle flips bDir, and its size is rounded to the nearest
            // multiple of 5, e.g. -47 gives 9.4 and so 45, while 48 gives 9.6 and so 50.
            if (angle < 0) bDir = !bDir;
            int anglee = Math.Abs(angle);
            double yy = anglee / 5.0;
            int bba = (int)yy;
            if (yy - bba > 0.5) anglee = (bba + 1) * 5;
            else anglee = bba * 5;
            SteelEnd s = null;
            if (max.Length == 1)
            {
                // A range under 5 keeps only MaxLen; otherwise min and max share one int as high
                // and low 16 bits, e.g. 300 and 320 with bLeft pack to 300<<16|320 = 19661120.
                if (max[0].MaxLen - max[0].MinLen < 5) s = new SteelEnd_1(max[0].MaxLen, anglee, bDir, 0);
                else
                {
                    if (max[0].bLeft) s = new SteelEnd_1(max[0].MinLen << 16 | max[0].MaxLen, anglee, bDir, 0);
                    else s = new SteelEnd_1(max[0].MaxLen << 16 | max[0].MinLen, anglee, bDir, 0);
                }
            }
            else if (max.Length == 2)
            {
                int a1;
                if (max[0].MaxLen - max[0].MinLen < 5) a1 = max[0].MaxLen;
                else
                {
                    if (max[0].bLeft) a1 = max[0].MinLen << 16 | max[0].MaxLen;
                    else a1 = max[0].MaxLen << 16 | max[0].MinLen;
                }
                int a2;
                if (max[1].MaxLen - max[1].MinLen < 5) a2 = max[1].MaxLen;
                else
                {
                    if (max[1].bLeft) a2 = max[1].MinLen << 16 | max[1].MaxLen;
                    else a2 = max[1].MaxLen << 16 | max[1].MinLen;
                }
                int a;
                if (bLeft) a = Math.Abs(leftAngles[1]);
                else a = Math.Abs(rightAngles[1]);
                // The second bend angle picks the end type: within 5 of 0 or 180 gives SteelEnd_2,
                // and any other angle gives SteelEnd_3.
                if (Math.Abs(a)<5 || Math.Abs(a-180) < 5 || Math.Abs(180-a) < 5)
                    s = new SteelEnd_2(a1, a2, anglee, bDir);
                else
                s = new SteelEnd_3(a1, a2, anglee, bDir);
            }
            else if (max.Length == 3)
            {
                int a1;
                if (max[0].MaxLen - max[0].MinLen < 5) a1 = max[0].MaxLen;
                else
                {
                    if (max[0].bLeft) a1 = max[0].MinLen << 16 | max[0].MaxLen;
                    else a1 = max[0].MaxLen << 16 | max[0].MinLen;
                }
                int a2;
                if (max[1].MaxLen - max[1].MinLen < 5) a2 = max[1].MaxLen;
                else
                {
                    if (max[1].bLeft) a2 = max[1].MinLen << 16 | max[1].MaxLen;
                    else a2 = max[1].MaxLen << 16 | max[1].MinLen;
                }
                int a3;
                if (max[2].MaxLen - max[2].MinLen < 5) a3 = max[2].MaxLen;
                else
                {
                    if (max[2].bLeft) a3 = max[2].MinLen << 16 | max[2].MaxLen;
                    else a3 = max[2].MaxLen << 16 | max[2].MinLen;
                }
                // With three segments the first bend angle alone sets the rounded angle and
                // direction.
                s = new SteelEnd_4(a1, a2, a3, anglee, bDir);
            }
            return s;
        }
    }
    public class MyLen 
    {
        public short Angle;
        public int MaxLen;
        public int MinLen;
        internal bool bLeft;//设置从左到右，还是从右到左
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MyLen()
        {
            MaxLen = -1;
            MinLen = int.MaxValue;
            bLeft = true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // If either bound is zero only MaxLen is shown; otherwise MaxLen and MinLen are joined
            // by a looked-up string.
            if (MinLen == 0 || MaxLen == 0) return MaxLen.ToString();
            return MaxLen + peCleV6GmVjWE2m13K.IDfZ2tMh7U(806) + MinLen;
        }
    }
}
