using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Grand;
using PillarProject;
using Snow;
using Xunit;

namespace PillarProjectTests
{
    /// <summary>Paste (toolStripButton44) of what 008's host window copies.</summary>
    public partial class CanvasToolTests
    {
        /// <summary>An entity type 011 doesn't know (it lives in another assembly, as 014's do). Its record is empty,
        /// so a reader that went on past its name would read the next entity whole.</summary>
        class Foreign : AcLine2D { public override void WriteFiele(SnowFile f) { } }

        /// <summary>Puts es on the clipboard by 008's own Copy (EForm, bare: its constructor stops at the licence check).</summary>
        static void Copy008(params Entity[] es)
        {
            // Mono's X11 clipboard serves a custom format only when it is registered as serializable, which only a
            // DataObject store does; 008 stores the bare byte[], so one DataObject store of a byte[] registers it first.
            Clipboard.SetDataObject(new DataObject(typeof(byte[]).FullName, new byte[0]));
            using (SnowDraw view = new SnowDraw())
            {
                view.AddSelection(es.ToList(), false);
                CommandHandler old = SnowAttribute.Command;
                SnowAttribute.Command = (k, v) => view;
                try { Call(FormatterServices.GetUninitializedObject(typeof(BasePlate.EForm)), "Copy"); }
                finally { SnowAttribute.Command = old; }
            }
        }

        AcLine2D[] Pasted(PillarFloor f, int before)
        {
            Answering(() => { Press("toolStripButton44"); Click(6000, 2000); });
            return f.Ents.Skip(before).OfType<AcLine2D>().ToArray();
        }

        [Fact]
        public void PasteOf008sCopyPutsItsLowerLeftCornerAtThePickedPointAsOneUndoStep()
        {
            PillarFloor f = Floor();
            int before = f.Ents.Count;
            Copy008(Line(1000, 500, 3000, 1500), Line(2000, 800, 2500, 2500));
            AcLine2D[] p = Pasted(f, before);
            Assert.Equal(2, p.Length);
            Assert.InRange((p[0].Start - new Point2d(6000, 2000)).Length(), 0, 20);
            Assert.InRange((p[1].End - new Point2d(7500, 4000)).Length(), 0, 20);
            Assert.Equal("COLU", p[0].Layer);
            Answering(() => Press("toolStripButton15"));
            Assert.Equal(before, f.Ents.Count);
        }

        [Fact]
        public void PasteStopsAtAnUnknownTypeNameKeepingTheEntitiesBeforeIt()
        {
            PillarFloor f = Floor();
            int before = f.Ents.Count;
            Copy008(Line(1000, 500, 3000, 1500), new Foreign(), Line(0, 0, 100, 100));
            AcLine2D p = Pasted(f, before).Single();
            Assert.InRange((p.End - new Point2d(8000, 3000)).Length(), 0, 20);
        }

        [Fact]
        public void PasteOfAWrongSignatureOrUnder30BytesAddsNothing()
        {
            PillarFloor f = Floor();
            int before = f.Ents.Count;
            Copy008(Line(1000, 500, 3000, 1500));
            byte[] wrong = (byte[])Clipboard.GetDataObject().GetData(typeof(byte[]));
            wrong[4] = 9;
            // 29 bytes: the signature, one entity and a type name Snow knows (its data, cut off, would read as zeros).
            SnowFile s = new SnowFile();
            s.Write(new byte[] { 1, 3, 7, 8, 0, 8, 8, 7, 8, 3, 3 });
            s.WriteInt32(1);
            s.WriteString(typeof(DbArc).FullName);
            foreach (byte[] b in new[] { wrong, s.ToArray() })
            {
                Clipboard.SetDataObject(b, true);
                Answering(() => Press("toolStripButton44"));
                Assert.Equal(before, f.Ents.Count);
            }
        }
    }
}
