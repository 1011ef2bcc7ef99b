using System.Collections.Generic;
using Grand;

namespace EvroZo
{
    /// <summary>The wall schedule that WallGrap.OutBook writes after WallOutForm.</summary>
    public static class WallBook
    {
        public static class WallBookWriter
        {
            /// <summary>
            /// Adds to OS the rows of each wall (its bars with sL as count override, then its ties over the
            /// stretches the picked wall points cross) and the bars of the wall points that lie in a picked
            /// wall (all of them when no wall is picked). isT: the upper (T) set, else the lower one.
            /// </summary>
            public static void Write(List<object> OS, List<WallGrap> WS, List<WallGrapPoint> PS, bool isT, int sL)
            {
                foreach (WallGrap w in WS)
                {
                    w.GetLiaoBiao_1(OS, isT, sL);
                    var ls = new List<SegmentLine2d>();
                    foreach (WallGrapPoint p in PS) w.Intersect(p, ls);
                    w.GetLiaoBiao_2(OS, ls, isT);
                }
                var js = new List<WallGrapPoint.LIJIN_DATA>();
                foreach (WallGrapPoint p in PS) p.GetJinData(js, isT);
                foreach (var d in js)
                    if (WS.Count == 0 || WS.Exists(w => w.Intersect(d))) OS.Add(d.JTU);
            }
        }
    }
}
