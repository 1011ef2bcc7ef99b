/*
 * A grip placed at a point and tied to an object, always passing false to the base.
 */
using System.Runtime.CompilerServices;
using Grand;
using Forming;

namespace Grips
{
    class PointGrip:Forming.Grip
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PointGrip(Pointf point, object relativeObject) : base(point, relativeObject, false)
        {
        }
    }
}
