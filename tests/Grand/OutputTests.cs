/*
 * Checks the two outputs of the Grand library: a BookOutput table saved as HTML, and an EImage
 * vector drawing rasterised to a bitmap. The book test fills rows in Start/End groups, inserts a
 * picture at a position taken earlier and reads the saved file back as text. The image test draws
 * in model units with y flipped and probes pixel brightness.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using Grand;
using Xunit;

namespace GrandTests
{
    public class OutputTests
    {
        /// <summary>
        /// Three points drawn as lines into a fresh image, only so the book has a picture to embed.
        /// </summary>
        static EImage Square()
        {
            EImage e = new EImage();
            e.DrawLines(new[] { new Pointf(0, 0), new Pointf(20, 0), new Pointf(20, 20) }, new float[3], true);
            return e;
        }

        [Fact]
        public void BookIsWrittenAsHtmlTableAndReadsBack()
        {
            BookOutput book = new BookOutput("柱表");
            // Taken before the first group starts, so the picture inserted with it lands ahead of
            // the group's name in the HTML.
            int pos = book.Position;
            book.Name = "KZ1*2共";
            book.Start();
            book.AddBH("1");
            book.JBZJ = "C20";
            book.SetLwg("锚", 300);
            book.AddLength(3000, 3600);
            book.AddJentou("90");
            book.AddLength(150, 0);
            // The counts 2 and 3 show up in the row's count cells, followed by their product 6.
            book.SL = 2;
            book.JSL = 3;
            book.BeiZhu = "全跨";
            book.End();
            book.Start();
            // The count prefix splits off, so "4C12" puts C12 in the spec cell and 4 in the count
            // cell, and 2620.4 prints as 2620. This row is saved although End is never called for
            // it.
            book.SLJBZJ = "4C12";
            book.AddLength(2620.4);
            book.InsertImage(Square(), pos);

            // The file is read whole and deleted before any assert, so a failing check leaves no
            // temp file behind.
            string path = Path.GetTempFileName();
            book.Save(path);
            string html = File.ReadAllText(path);
            File.Delete(path);

            Assert.Contains("<h1>柱表</h1>", html);
            Assert.Contains("<td>1</td><td>C20</td><td></td><td>锚 300 3000~3600 &lt;90&gt; 150</td><td>2</td><td>3</td><td>6</td><td>全跨</td>", html);
            Assert.Contains("<td></td><td>C12</td><td></td><td>2620</td><td>4</td><td>1</td><td>4</td>", html);
            int img = html.IndexOf("data:image/png;base64,");
            Assert.True(img > 0 && img < html.IndexOf("KZ1*2共"), "the inserted picture comes before the group it was taken for");
        }

        [Fact]
        public void ImageRendersLineAndTextWhereDrawn()
        {
            EImage e = new EImage();
            e.Scale(1, -1);                      // model y up: the line at y=0 lies at the bottom
            e.DrawLine(0, 0, 100, 0);
            e.DrawLine(0, 40, 0, 40.01f);        // fixes the top of the extent
            using (GraphicsPath text = new GraphicsPath())
            {
                text.AddString("E", FontFamily.GenericSansSerif, 0, 24, new PointF(10, 10), StringFormat.GenericDefault);
                e.DrawPath(text);
            }
            // Width is the drawn extent along x, 0 to 100, to within 1.
            Assert.Equal(100, e.Width, 1);
            using (Bitmap bmp = e.ToBitmap(0))
            {
                bool Dark(int x, int y) { return bmp.GetPixel(x, y).GetBrightness() < 0.5f; }
                Assert.True(Dark(50, (int)e.Height));                       // the line
                Assert.False(Dark(80, 20));                                 // blank paper
                // the text: drawn from model y 10..34, i.e. image rows 6..30, columns 10..30
                Assert.Contains(Enumerable.Range(6, 25).SelectMany(y => Enumerable.Range(10, 20).Select(x => Dark(x, y))), d => d);
            }
        }
    }
}
