/*
 * Contract for types that accept a list of OffsetPointSolver objects through Collect.
 */
using Points;
using System.Collections.Generic;

namespace Persistence
{
    internal interface IPointCollector
    {
        void Collect(List<OffsetPointSolver> points);
    }
}
