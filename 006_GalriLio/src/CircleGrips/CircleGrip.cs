/*
 * A grip that keeps an anchor point and a direction alongside the position passed to its base, and
 * draws itself as a green-yellow filled circle.
 */
using Forming;
using Grand;
using Snow;

namespace CircleGrips
{
    using System.Drawing;
    using System.Runtime.CompilerServices;
    internal class CircleGrip : Forming.Grip
    {
        // Fields
        internal Pointf Anchor;
        internal Vectorf Direction;

        // Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CircleGrip(Pointf a, Pointf b, Vectorf e, object f) : base(a, f, false)
        {
            this.Anchor = new Pointf();
            this.Direction = Vectorf.XAxis;
            this.Anchor = b;
            this.Direction = e;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WorldDraw(Grap a)
        {
            // new Point(0) is (0,0), so the circle is centred on the origin of the coordinates
            // that a supplies.
            a.FillCircle(Color.GreenYellow, new Point(0), 5);
        }
    }
}
