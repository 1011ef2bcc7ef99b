/*
 * Contract for a point sequence: start, end and direction queries, plus in-place reversal, closing
 * and point replacement.
 */
using Grand;
using System.Collections.Generic;

namespace PolylineGeometry
{
    internal interface IPolyline
    {
        Pointf GetStartPoint();

        void Reverse();

        Pointf GetEndPoint();

        void Close();

        Vectorf GetDirection();

        void SetPoints(IList<Pointf> pts);
    }
}
