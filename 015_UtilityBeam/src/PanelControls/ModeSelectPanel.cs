/*
 * A small panel tied to a Pillar that opens into a two-row menu on the first click and, on the
 * next click, sets the pillar's IsFengDing from the chosen row. Collapsed, it is 10 by 10 and
 * drawn by the base class. Expanded, it is 70 by 60 with rows 30 units high. Mouse moves track the
 * hovered row and leaving the panel collapses it. The change is wrapped in StartEdit and EndEdit
 * and followed by Invalidate.
 */
using System.Runtime.CompilerServices;
using Snow;
using UtilityBeam;
using Grand;
using System.Drawing;

namespace PanelControls
{
    class ModeSelectPanel: GripPanel
    {
        /// <summary>
        /// Row under the pointer. It is -1 until the first mouse move and is not reset when the
        /// panel collapses.
        /// </summary>
        int hoverIndex;
        int rowHeight;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ModeSelectPanel(Point2d pt, Pillar pillar)
            :base(pt, 10, 10, pillar)
        {
            hoverIndex = -1;
            rowHeight = 30;
            Alignment = Snowf.TextAlign.BottomLeft;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        bool IsExpanded()
        {
            // SetExpanded only sets the width to 10 or 70, so 20 separates the two states.
            return Width > 20;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void SetExpanded(bool expanded)
        {
            Height = expanded ? 60 : 10;
            Width = expanded ? 70 : 10;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Draw(Geometry geometry)
        {
            if (!IsExpanded())
            {
                base.Draw(geometry);
                return;
            }
            geometry.SetColor(Color.Teal);
            // Drawing runs downward with negative y from the panel origin, so row i spans y from
            // -30i to -30(i+1).
            geometry.FillRectangle(new Point2d(), Width, -Height);
            for (int i = 0; i < 2; ++i)
            {
                if (i == hoverIndex)
                {
                    geometry.SetColor(Color.Sienna);
                    geometry.FillRectangle(new Point2d(0.0, -rowHeight * i), Width, -rowHeight);
                }
                geometry.SetColor(Color.Lime);
                geometry.DrawLine(new Point2d(0.0, -rowHeight * i), new Point2d(Width, -rowHeight * i));
                geometry.SetColor(Color.White);
                geometry.SetColor(Color.White);
                // Labels are placed at x 35, half the expanded width, and at the vertical middle
                // of each row.
                geometry.DrawString(i == 0 ? StringResources.StringTable.GetString2(34674) : StringResources.StringTable.GetString2(34664), new Point3d(35.0, -rowHeight * (i + 0.5), 0.0), 20.0, 0.0, 0.8, 5);
            }
            geometry.SetColor(Color.Lime);
            geometry.DrawPolyline(new Point2d[]
            {
                new Point2d(0, 0),
                new Point2d(Width,0),
                new Point2d(Width,-Height),
                new Point2d(0,-Height)
            }, 1, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool OnMouseMove(int x, int y)
        {
            // Integer division maps y to a row; for example, y 45 gives row 1. The method returns
            // true only when the hovered row changes.
            int num = y / rowHeight;
            if (hoverIndex == num)
                return false;
            hoverIndex = num;
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool OnMouseLeave()
        {
            SetExpanded(false);
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool OnMouseDown(int x, int y)
        {
            // The first click only expands the panel and reports false; the pillar is not changed.
            if (!IsExpanded())
            {
                SetExpanded(true);
                return false;
            }
            StartEdit();
            Pillar f = (Pillar)Data;
            // Row 1 sets IsFengDing to true. Any other row, including -1 when no mouse move was
            // seen, sets it to false.
            f.IsFengDing = hoverIndex == 1;
            EndEdit();
            Invalidate();
            return true;
        }
    }
}
