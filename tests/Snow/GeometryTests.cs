/*
 * Draws through ScreenGeometry onto small bitmaps and checks where red ink lands, and reads the
 * box kept by the internal GeometryRecorder. Together they cover matrix push and pop, translation,
 * and how text alignment, height and line pitch set a drawn string's place and size.
 */
using System;
using System.Drawing;
using System.Reflection;
using Grand;
using Snow;
using Xunit;

namespace Tests.Snow
{
    public class GeometryTests
    {
        /// <summary>
        /// Counts a pixel as ink when it is strongly red, against the black background.
        /// </summary>
        static bool Inked(Color c) { return c.R > 128 && c.G < 100; }

        [Fact]
        public void ScreenGeometryDrawsPolylineAndTextWithTransform()
        {
            using (var bmp = new Bitmap(100, 100))
            using (Graphics gr = Graphics.FromImage(bmp))
            {
                gr.Clear(Color.Black);
                double zoom;
                // Drawing (0,0)-(100,100) on 100×100 pixels, Y up: (x, y) lands on pixel (x, 100 - y).
                Matrax3d view = ScreenGeometry.FitView(new Bound2d(new Point2d(0, 0), new Point2d(100, 100)), 100, 100, out zoom);
                var g = new ScreenGeometry(gr, view, new DrawingContext.RenderContext { Zoom = zoom }, null);
                g.SetColor(Color.Red);
                g.PushMatrix();
                // The translation lasts only until PopMatrix, so the line at y = 10 is drawn at y
                // = 30, pixel row 70, and the text is not moved.
                g.Translated(new Point3d(0, 20, 0));
                g.DrawPolyline(new[] { new Point2d(10, 10), new Point2d(90, 10) }, false);
                g.PopMatrix();
                g.DrawString("H", new Point3d(20, 40, 0), 30, 0, 1, 0);

                Assert.True(Inked(bmp.GetPixel(50, 70)));
                // Row 90 is where the untranslated line would fall, and it must stay dark.
                Assert.False(Inked(bmp.GetPixel(50, 90)));
                int inside = 0, outside = 0;
                for (int x = 0; x < 100; x++)
                    for (int y = 0; y < 65; y++)
                        if (Inked(bmp.GetPixel(x, y)))
                        {
                            // The capital stands on y = 40 and is 30 high: pixel rows 30 to 60.
                            if (x >= 18 && x <= 50 && y >= 28 && y <= 62) inside++;
                            else outside++;
                        }
                Assert.True(inside > 30);
                Assert.Equal(0, outside);
            }
        }

        [Fact]
        public void GeometryRecorderBoundsFollowTransformAndAlignment()
        {
            // The internal type is found by name and made through its non-public constructor.
            Type t = typeof(Geometry).Assembly.GetType("Recording.GeometryRecorder");
            var g = (Geometry)Activator.CreateInstance(t, true);
            FieldInfo bounds = t.GetField("Bounds", BindingFlags.Instance | BindingFlags.NonPublic);

            g.PushMatrix();
            g.Translated(new Point3d(100, 0, 0));
            g.DrawCircle(new Point3d(5, 5, 0), 10);
            g.PopMatrix();
            var b = (Bound3d)bounds.GetValue(g);
            // The circle at (5,5) with radius 10, moved by 100 in x, spans 95 to 115 in x and −5
            // to 15 in y.
            Assert.Equal(new[] { 95.0, -5, 115, 15 }, new[] { b.X1, b.Y1, b.X2, b.Y2 });

            // Centred both ways (5): the box of "HH" 10 high sits symmetrically around the origin.
            bounds.SetValue(g, new Bound3d());
            g.DrawString("HH", Point3d.ZERO, 10, 0, 1, 5);
            b = (Bound3d)bounds.GetValue(g);
            Assert.Equal(-b.X1, b.X2, 6);
            // Two capitals 10 high are expected to be wider than 10 in all.
            Assert.True(b.X2 > 5);
            Assert.Equal(new[] { -5.0, 5 }, new[] { b.Y1, b.Y2 });

            // Newlines alone make three empty lines: 10 + 2 × 12 high.
            bounds.SetValue(g, new Bound3d());
            g.DrawMString("\n\n", Point3d.ZERO, 10, 0, 1, 0);
            b = (Bound3d)bounds.GetValue(g);
            // With alignment 0 the box runs from the insertion point at y = 0 up to 34.
            Assert.Equal(new[] { 0.0, 34 }, new[] { b.Y1, b.Y2 });
        }
    }
}
