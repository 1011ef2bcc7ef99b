/*
 * Shows a blue square grip for a rebar entity and, on selection, a red rubber-band line to the
 * mouse with a marker there. The first selected draw collects the document's other rebars of the
 * same type and YOffset and caches them. They are passed, together with X and the draw scale, to a
 * caller-supplied callback for drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grand;
using Snow;
using UtilityBeam;
using Geo = Snow.Geometry;

namespace RebarMatchGrips
{
    class RebarMatchGrip : Grip
    {
        public RebarMatchGrip(Point3d p, PillarView pillar, int[] positions, bool useSecond, SelectionHandler drawAction) : base(p, null)
        {
            // When useSecond is true, positions needs at least two entries; X is the chosen
            // position and is handed to the callback.
            X = useSecond ? positions[1] : positions[0];
            DrawAction = drawAction;
            Pillar = pillar;
        }
        internal delegate void SelectionHandler(List<GangJinFuShi> gangjinList, double X, Geo g, double Z);
        private SelectionHandler DrawAction;
        internal double X { get; set; }
        internal List<GangJinFuShi> MatchedRebars;
        internal PillarView Pillar;

        public override void Draw(Geo g, double scl)
        {
            // The half-side scales with scl, so the square is 12 * scl wide around the grip point.
            var l = 6 * scl;
            var p = Point;
            var x1 = p.X - l;
            var x2 = p.X + l;
            var y1 = p.Y - l;
            var y2 = p.Y + l;
            var plist = new List<Point2d>() { new Point2d(x1, y1), new Point2d(x2, y1), new Point2d(x2, y2), new Point2d(x1, y2) };
            g.SetColor(Color.Blue);
            g.FillPolyline(plist);
        }
        public override void SelectDraw(Geo g, double scl)
        {
            // Computed only once: later draws reuse this list even if the document changes. The
            // grip's entity must be a GangJinFuShi, and the Equals test keeps the entity itself
            // out.
            if (MatchedRebars == null)
            {
                MatchedRebars = new List<GangJinFuShi>();
                var doc = entity.Doc();
                var gangjin = (GangJinFuShi)entity;
                var gjType = gangjin.View.GetGangJinType();
                doc.ForEach(
                    f =>
                    {
                        if (f is GangJinFuShi && !f.Equals(entity))
                        {
                            var g1 = (GangJinFuShi)f;
                            if (gjType == g1.View.GetGangJinType())
                            {
                                if (g1.YOffset == gangjin.YOffset)
                                    MatchedRebars.Add(g1);
                            }
                        }
                    });
            }
            if (DrawAction != null && MatchedRebars != null && MatchedRebars.Count > 0)
                DrawAction(MatchedRebars, X, g, scl);

            g.SetColor(Color.Red);
            var l = 6 * scl;
            var p = Point;
            var x1 = p.X - l;
            var x2 = p.X + l;
            var y1 = p.Y - l;
            var y2 = p.Y + l;
            // The mouse marker uses a half-side of 7 * scl, slightly larger than the 6 * scl grip
            // square, and is drawn as a closed outline.
            l = 7 * scl;
            var pm = g.MousePoint();
            g.DrawPolyline(new Point2d[] { Point.To2d(), pm.To2d() }, 5, false);
            x1 = pm.X - l;
            x2 = pm.X + l;
            y1 = pm.Y - l;
            y2 = pm.Y + l;
            var plist = new List<Point2d>() { new Point2d(x1, y1), new Point2d(x2, y1), new Point2d(x2, y2), new Point2d(x1, y2) };
            g.DrawPolyline(plist, 2, true);
        }
    }
}
