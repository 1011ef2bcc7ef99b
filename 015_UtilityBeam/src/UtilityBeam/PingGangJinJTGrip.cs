/*
 * A grip that hides its entity and marks its position with a filled dark red square; Draw hands
 * the grip point to DrawRect, which draws inside a pushed and popped transform so other drawing is
 * unaffected.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using Snow;
using Grand;

namespace UtilityBeam
{
    /// <summary>
    /// 用于对平行线间距进行拖拽
    /// </summary>
    public class PingGangJinJTGrip : Grip
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PingGangJinJTGrip(Point3d pt, object obj)
            : base(pt, obj)
        {
            HideEntity = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Draw(Geometry g, double z)
        {
            DrawRect(g, z, Color.DarkRed, Point);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawRect(Geometry a, double b, Color c, Point3d d)
        {
            a.PushMatrix();
            a.SetColor(c);
            a.Translated(d);
            // Scaling by z before filling the 12 by 12 square centred on the origin makes its size
            // follow the view factor passed to Draw.
            a.Scaled(b, b, 1);
            a.FillRectangle(new Point2d(-6, -6), 12, 12);
            a.PopMatrix();
        }
    }
}
