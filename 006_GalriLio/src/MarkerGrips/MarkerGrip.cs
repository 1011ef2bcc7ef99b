/*
 * Draws a magenta square grip that holds a payload object. A click passes that payload to the
 * editor commands through PendingTextEdit and issues SumDimensionTexts on the drawing that
 * PickSnowDraw returns.
 */
using Forming;
using Grand;
using Snow;

namespace MarkerGrips
{
    using System.Drawing;
    using System.Runtime.CompilerServices;
    internal class MarkerGrip : Forming.Grip
    {
        // Fields
        public object Payload;

        // Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MarkerGrip(Pointf a, object b) : base(a, 5, 5, 5)
        {
            this.Payload = null;
            this.Payload = b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Click(Point a)
        {
            Snow.SnowDraw draw = CadCommands.EditorCommands.PickSnowDraw();
            // If no drawing comes back, the click returns before any content change or pending
            // edit is set.
            if (draw == null)
            {
                return;
            }
            this.ContentChange(0);
            CadCommands.EditorCommands.PendingTextEdit = this.Payload;
            draw.Command(new SnowDraw.CommandVoid(CadCommands.EditorCommands.SumDimensionTexts), true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void WorldDraw(Grap a)
        {
            int size = 5;
            // With size 5 the corners run from -5 to 6 on each axis, so the square is 11 units
            // wide, with the extra unit at positive x and y.
            Point[] corners = new Point[] { new Point(-size, -size), new Point(size + 1, -size), new Point(size + 1, size + 1), new Point(-size, size + 1) };
            a.FillPolygon(Color.Magenta, corners);
            a.DrawPolygon(Color.FromArgb(91, 91, 91), 1, corners);
        }
    }
}
