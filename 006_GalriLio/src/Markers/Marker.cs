/*
 * A positioned item that also holds an anchor point and row index.
 */
using System.Security.Cryptography;

using Snowe;
using Markers;
using SegmentSplitting;
using PositionedModels;

namespace Markers
{
    class Marker : PositionedBase
    {
        internal Grand.Point2d Anchor;
        internal int RowIndex;
    }
}
