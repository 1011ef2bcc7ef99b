/*
 * Groups GJLine segments lying on one projection face and lets callers stamp a shared type on them
 * or, for each segment end, record the normal of the nearest other face. The constructor copies
 * the input list and marks every line as a start line; type reads the first line, so the ray needs
 * at least one line.
 */
using System.Collections.Generic;
using System.Linq;
using Grand;

namespace JiChu
{
    /// <summary>
    /// 投影线组，可能首尾相接，也可能是线段集合
    /// 由投影面同向的组成
    /// </summary>
    public class GJRay
    {
        #region 属性
        public List<GJLine> lines;
        public int type { get { return lines[0].type; } }
        public Face mFace = null;
        #endregion

        #region 访问器
        public GJLine this[int index] { get { return lines[index]; } }
        #endregion

        #region 构造
        public GJRay(IList<GJLine> ls, Face face)
        {
            lines = new List<GJLine>();
            lines = ls.ToList();
            for (int i = 0; i < lines.Count; i++) lines[i].fStart = true;
            mFace = face;
        }
        #endregion

        #region 方法
        public void SetType(int t)
        {
            lines.ForEach(p => p.type = t);
        }

        /// <summary>
        /// For each line, St and Ed are matched separately: each takes the normal of the face,
        /// other than mFace, whose plane lies nearest by GetDist; on ties the earlier face wins,
        /// and with no other face the old vLinFace stays.
        /// </summary>
        public void SetPointVector(IList<Face> faces)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                double d1 = double.MaxValue;
                double d2 = double.MaxValue;

                GJLine line = lines[i];
                Face f1 = null;
                Face f2 = null;
                for (int l = 0; l < faces.Count; l++)
                {
                    if (faces[l] == mFace) continue;
                    double dd1 = line.St.GetDist(faces[l]);
                    double dd2 = line.Ed.GetDist(faces[l]);

                    if (dd1 < d1)
                    {
                        d1 = dd1;
                        f1 = faces[l];
                    }
                    if (dd2 < d2)
                    {
                        d2 = dd2;
                        f2 = faces[l];
                    }
                }
                if (f1 != null) line.St.vLinFace = f1.N;
                if (f2 != null) line.Ed.vLinFace = f2.N;
            }
        }
        #endregion
    }
}
