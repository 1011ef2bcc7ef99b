using System.Collections.Generic;
using Grand;

namespace PillarProject
{
    /// <summary>
    /// Holds the distinct stirrup spacing pairs (JJ1, JJ2) gathered from the floor's columns
    /// before a schedule is made (StickShape.GetGuJinDatas fills it, the schedule button clears it).
    /// </summary>
    internal static class GuJinChangeForm
    {
        internal static readonly List<Pair<int, int>> GuJins = new List<Pair<int, int>>();
    }
}
