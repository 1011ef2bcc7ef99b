/*
 * Saves a drawing of every entity kind as DXF, opens it into a second drawing and compares each
 * entity's public values. It then prints the reopened drawing and checks for ink, and checks that
 * a binary .dwg is refused while a save to .dwg writes DXF. Fmt and Sig turn an entity into one
 * comparable string, so a value lost in the file shows up as a differing signature.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using Grand;
using Snow;
using Xunit;

namespace Tests.Snow
{
    public class DxfTests
    {
        static string Fmt(object o)
        {
            // Doubles are rounded to 6 places, so tiny differences after writing numbers as text
            // do not break the comparison.
            if (o is double) return Math.Round((double)o, 6).ToString();
            if (o is Point2d) return Fmt(((Point2d)o).X) + "," + Fmt(((Point2d)o).Y);
            if (o is Point3d) return Fmt(((Point3d)o).X) + "," + Fmt(((Point3d)o).Y) + "," + Fmt(((Point3d)o).Z);
            // Colours compare by ARGB value, not by name, so named and built colours with the same
            // channels match.
            if (o is Color) return ((Color)o).ToArgb().ToString();
            return o == null ? "" : o.ToString();
        }

        /// <summary>The entity's kind and every public value it shows (polyline vertices with their bulges).</summary>
        static string Sig(Entity e)
        {
            var t = e.GetType();
            // Indexed properties cannot be read without an argument, and Document is left out.
            var values = t.GetProperties().Where(p => p.GetIndexParameters().Length == 0 && p.Name != "Document")
                .Select(p => p.Name + "=" + Fmt(p.GetValue(e)))
                .Concat(t.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + "=" + Fmt(f.GetValue(e))));
            var pl = e as PolylineEntity;
            if (pl != null) values = values.Concat(Enumerable.Range(0, pl.Count).Select(i => Fmt(pl[i]) + "/" + Fmt(pl.GetBulge(i))));
            // The values are sorted, so the order of properties and fields does not matter, only
            // their values.
            return t.Name + ":" + string.Join(";", values.OrderBy(s => s));
        }

        /// <summary>
        /// Reads SnowDraw's private prompt field, where the file messages are left.
        /// </summary>
        static string Prompt(SnowDraw d) { return (string)typeof(SnowDraw).GetField("prompt", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(d); }

        [Fact]
        public void DrawingSavedAsDxfOpensAsTheSameEntitiesAndPrints()
        {
            var es = new List<Entity>
            {
                new AcLine2D(new Point2d(0, 0), new Point2d(100, 50)) { Color = Color.FromArgb(255, 0, 0), Layer = "walls" },
                new AcArc2D(new Point2d(50, 50), 20, 0.5, 2.0) { Color = Color.FromArgb(0, 0, 255) },
                new AcCircle2D(new Point2d(10, 10), 5),
                new AcPolyline2D(new List<PolyPoint> { new PolyPoint(0, 0, 0.5), new PolyPoint(10, 0), new PolyPoint(10, 10) }, 0, true),
                new AcText("A-1", new Point3d(5, 5, 0), 3.5) { Angle = 0.3, Xscale = 0.7, Alignment = 1 | 2 << 2 },
                new DbMText(new Point3d(1, 2, 0), "two\\Plines", 2.5, 1 << 2 | 2, 0.25, 1),
                new AcDimAligned { Start = new Point2d(0, 0), End = new Point2d(30, 40), Position = new Point2d(-5, 5), Text = "L1" },
                new AcDimLinear { Start = new Point2d(0, 0), End = new Point2d(0, 60), Position = new Point2d(-10, 0), Angle = Math.PI / 2 },
            };
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dxf");
            var a = new SnowDraw();
            a.AddEntityS(es);
            a.SaveDWG(path);
            var b = new SnowDraw();
            Assert.True(b.OpenDwg(path));
            File.Delete(path);
            // Both drawings must hold the same number of entities, in the same order and with the
            // same signatures.
            Assert.Equal(es.Select(Sig), b.Select(Sig));

            using (var bmp = new Bitmap(200, 200))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                // Prints the window (−20,−10)–(110,80) onto the whole 200 × 200 bitmap; at least
                // one pixel must differ from white.
                b.PrintingEntity(g, b.ToList(), new Point2d(-20, -10), new Point2d(110, 80), new Rectangle(0, 0, 200, 200), true, 2, 1f, 1f);
                Assert.Contains(Enumerable.Range(0, 200 * 200), i => bmp.GetPixel(i % 200, i / 200).ToArgb() != Color.White.ToArgb());
            }
        }

        [Fact]
        public void BinaryDwgIsRefusedWithAMessage()
        {
            string dwg = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dwg"), dxf = Path.ChangeExtension(dwg, ".dxf");
            var d = new SnowDraw();
            d.AddEntity(new AcLine2D(new Point2d(0, 0), new Point2d(1, 1)));
            // A small binary file with the .dwg extension; the line already in d must stay alone
            // after the refused open.
            File.WriteAllBytes(dwg, new byte[] { (byte)'A', (byte)'C', (byte)'1', (byte)'0', (byte)'3', (byte)'2', 0, 0, 0, 1 });
            Assert.False(d.OpenDwg(dwg));
            Assert.StartsWith("DWG is not supported", Prompt(d));
            Assert.Single(d);

            // Saving to .dwg writes the DXF beside it and says so.
            File.Delete(dwg);
            // The .dwg file was deleted, so finding none afterwards shows the save did not create
            // it.
            d.SaveDWG(dwg);
            Assert.False(File.Exists(dwg));
            Assert.True(File.Exists(dxf));
            Assert.EndsWith(dxf, Prompt(d));
            File.Delete(dxf);
        }
    }
}
