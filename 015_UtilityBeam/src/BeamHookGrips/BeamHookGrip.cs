/*
 * Shows a beam hook grip. The hook's polylines are shifted to the grip point once, at
 * construction, and drawn with a stroke width chosen by hook type, followed by a square marker.
 * When the grip is selected, the marker is redrawn green at the point moved along X by Offset,
 * with end ticks, a connecting line and a label scaled by LabelMultiplier. The polylines do not
 * move with the marker, because they are drawn before the translation.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grand;
using Snow;
using UtilityBeam;
using Geo = Snow.Geometry;

namespace BeamHookGrips
{
    class BeamHookGrip : Grip
    {
        internal int LabelMultiplier = 1;
        internal int Offset = 0;
        internal List<List<Point2d>> Polylines = new List<List<Point2d>>();
        internal BeamHooKEnum HookType = BeamHooKEnum.多段;
        internal int Diameter;

        internal int GetOffset()
        {
            return Offset;
        }

        public BeamHookGrip(Point3d p, List<List<Point2d>> polylines, BeamHooKEnum hookType, int diameter, object obj) : base(p, obj)
        {
            LabelMultiplier = (int)obj;
            HideEntity = true;
            if (polylines != null)
            {
                // Each point is moved by the grip point's X and Y, so polylines given relative to
                // the grip end up in drawing coordinates. New lists are built rather than keeping
                // the caller's, and with null input the empty default list stays.
                var translation = new Vector2d(p.X, p.Y);
                Polylines = new List<List<Point2d>>();
                polylines.ForEach(pl => Polylines.Add(pl.Select(pt => pt + translation).ToList()));
            }
            HookType = hookType;
            Diameter = diameter;
        }
        public override void Draw(Geo g, double scl)
        {
            Color color = Color.DarkRed;
            DrawGrip(g, scl, color, Point);
        }
        private void DrawGrip(Geo g, double scl, Color color, Point3d P)
        {
            g.PushMatrix();
            if (Polylines != null && Polylines.Count > 0)
            {
                g.SetColor(VerClass.HookLineColor);
                // Stroke widths: a fixed 5 for the first pair, Diameter + 20 for the next pair
                // (diameter 25 gives 45), and Diameter * 0.5 by default (20 gives 10).
                switch (HookType)
                {
                    case BeamHooKEnum.丝:
                    case BeamHooKEnum.反丝:
                        Polylines.ForEach(pl => g.DrawPolyline(pl, 5, false));
                        break;
                    case BeamHooKEnum.套筒:
                    case BeamHooKEnum.变径套筒:
                        Polylines.ForEach(pl => g.DrawPolyline(pl, Diameter + 20, false));
                        break;
                    // These two cases read Polylines[0] and Polylines[1], so they need at least
                    // two polylines; the Count check above guarantees only one.
                    case BeamHooKEnum.反丝套筒:
                        g.DrawPolyline(Polylines[0], Diameter + 20, false);
                        g.DrawPolyline(Polylines[1], 5, false);
                        break;
                    case BeamHooKEnum.机械锚固:
                        g.DrawPolyline(Polylines[0], 10, false);
                        g.DrawPolyline(Polylines[1], 30, false);
                        break;
                    default:
                        g.DrawPolyline(Polylines[0], Diameter * 0.5, false);
                        break;
                }
            }
            // The square is drawn in its own translated and scaled frame, so it spans 12 * scl
            // around P.
            g.SetColor(color);
            g.Translated(P);
            g.Scaled(scl, scl, 1);
            g.FillRectangle(new Point2d(-6, -6), 12, 12);
            g.PopMatrix();
        }
        public override void SelectDraw(Geo g, double scl)
        {
            var len = GetOffset();
            var p2 = new Point3d(Point.X + len, Point.Y, 0);
            DrawGrip(g, scl, VerClass.GreenLine, p2);
            g.DrawLine(p2.X, Point.Y - 30, p2.X, Point.Y + 30);
            g.DrawLine(Point.X, Point.Y, p2.X, Point.Y);
            g.DrawLine(Point.X, Point.Y - 30, Point.X, Point.Y + 30);
            Geo.DrawLineString(g, (LabelMultiplier * len).ToString(), Point.To2d(), new Point2d(p2.X, Point.Y), 150, 20, 0.7);
        }
    }
}
