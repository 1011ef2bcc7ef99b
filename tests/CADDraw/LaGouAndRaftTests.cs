/*
 * Drives the LaGouForm dialog and its command JiSuangLaGou end to end, then the raft page's
 * ChangeSPJ_ZD merge of bar lines. The dialog's click handler queues the command text; the test
 * dequeues it, runs the command with point replies, reads the traced polyline from its layer,
 * checks vertices and XData, and reopens it in a second LaGouForm to see the inputs restored.
 * Field and Call reach controls and handlers by private name, and Call passes the form itself as
 * sender with EventArgs.Empty. Bar writes one horizontal bar line through Tools' working
 * transaction and returns its id for the later erase checks.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AcadHost;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Attributes;
using CADDraw.Control;
using CADDraw.Forms;
using CADDraw.Shape;
using CADDraw.Tool;
using Xunit;

namespace CADDrawTests
{
    /// <summary>The hook-outline dialog and its command JiSuangLaGou; the raft page's merge of four horizontal-bar lines.</summary>
    [Collection("AutoCAD stand-in")]
    public class LaGouAndRaftTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        internal static object Field(object o, string name) => o.GetType().GetField(name, Any).GetValue(o);
        internal static void Call(object o, string handler) => o.GetType().GetMethod(handler, Any).Invoke(o, new object[] { o, EventArgs.Empty });

        /// <summary>
        /// Only polylines on the outline layer are kept, so the triangle drawn in case 2 does not
        /// break Single below.
        /// </summary>
        static Polyline[] Outlines(Host host)
        {
            using (var tr = host.Database.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(host.Database), OpenMode.ForRead);
                return ms.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<Polyline>().Where(p => p.Layer == "AI_剖切标高").ToArray();
            }
        }

        [Theory]
        // 1: a rectangle of two points; 2: a point inside a drawn triangle, nearest its slanted side;
        // 3: a drawn border whose first side is slanted (the direction turns square to it).
        [InlineData("rectangleRadioButton", "", "0,0;1000,500", "style1RadioButton", "a1TextBox", "0,0 1000,0 1000,500 0,500", 1, 0, 1)]
        [InlineData("pickPointRadioButton", "PLINE 0,0 1000,0 1000,1000 closed", "600,300", "style3RadioButton", "c1TextBox e1TextBox c2TextBox d1TextBox", "0,0 1000,0 1000,1000", 0.7071, 0.7071, 0)]
        [InlineData("drawBoundaryRadioButton", "", "0,0;600,800;0,800;", "style4RadioButton", "b4TextBox h1TextBox h2TextBox b2TextBox s1TextBox", "0,0 600,800 0,800", 0.8, -0.6, 0)]
        public void NewOutlineIsTracedSavedAndLoadsBackForEditing(string pick, string drawing, string answers, string style, string boxes, string vertices, double x, double y, short isJX)
        {
            var host = new Host();
            host.Draw(new[] { drawing });
            host.Load(typeof(LaGouForm).Assembly);
            var names = boxes.Split(' ');
            using (var f = new LaGouForm())
            {
                ((RadioButton)Field(f, pick)).Checked = true;
                ((RadioButton)Field(f, style)).Checked = true;
                // The boxes get "10", "11", … in order; the same values must come back when the
                // outline is reopened.
                for (int i = 0; i < names.Length; i++) ((TextBox)Field(f, names[i])).Text = "1" + i;
                ((TextBox)Field(f, "bhTextBox")).Text = "LG1";
                Call(f, "CalculateButton_Click");
            }
            // The queued text ends with a space, which closes the command name as typed input.
            Assert.Equal("JiSuangLaGou ", host.Document.PendingInput.Dequeue());
            // Split at ";"; in case 3 the trailing ";" leaves an empty last reply after the three
            // boundary points.
            host.Answer(answers.Split(';'));
            Assert.False(host.Run("JiSuangLaGou"));                 // the queued BaoCunLaGouGuanLian is defined nowhere

            var outline = Outlines(host).Single();
            // Vertices are compared as "x,y" pairs joined by single spaces.
            Assert.Equal(vertices, string.Join(" ", Enumerable.Range(0, outline.NumberOfVertices).Select(i => outline.GetPoint2dAt(i).X + "," + outline.GetPoint2dAt(i).Y)));
            var xd = outline.XData.AsArray();
            // Case 2's slanted side runs from (0,0) to (1000,1000), direction (0.7071, 0.7071);
            // case 3's first side goes (0,0) to (600,800), direction (0.6, 0.8), and square to it
            // is (0.8, −0.6).
            var dir = (Point3d)xd[9].Value;
            Assert.Equal((19, "LG1", x, y, isJX), ((short)xd[1].Value, (string)xd[3].Value, Math.Round(dir.X, 4), Math.Round(dir.Y, 4), (short)xd[10].Value));
            // This constructor takes the existing outline and its XData; the Load handler restores
            // the style choice and the box texts from them.
            using (var e = new LaGouForm(outline, xd))
            {
                Call(e, "LaGouForm_Load");
                Assert.True(((RadioButton)Field(e, style)).Checked);
                Assert.Equal(names.Select((n, i) => "1" + i), names.Select(n => ((TextBox)Field(e, n)).Text));
            }
        }

        static ObjectId Bar(double length, string spec)
        {
            // An SPJ bar of count 3 with empty end settings, so a merge result shows which
            // settings it wrote.
            var s = new SteelShape(new Point3d(0, 0, 0), new Point3d(length, 0, 0)) { ShapeType = (short)ESteel.SPJ, JbZj = new GangJinS(spec), SL = 3, Zwz = "", Ywz = "" };
            using (var tr = Tools.WorkingTransaction())
            {
                var id = Tools.AddEntity(tr, s.GetLine(true, true), "0");
                tr.Commit();
                return id;
            }
        }

        [Fact]
        public void FourBarLinesOfOneSpecMergeIntoTheLongest()
        {
            var host = new Host();
            host.Load(typeof(FaBanChengTai).Assembly);
            // Four lines of one spec, lengths 1000, 3000, 2000 and 1500.
            var ids = new[] { Bar(1000, "C12@200"), Bar(3000, "C12@200"), Bar(2000, "C12@200"), Bar(1500, "C12@200") };
            host.Answer("all");
            Assert.True(host.Run("ChangeSPJ_ZD"));                   // its filter's type names are hidden: nothing is selected
            Assert.DoesNotContain(ids, id => id.IsErased);

            // SPJWZ_ZD on the shared EFaBan.Current is saved and set to "300", then put back in
            // finally.
            var saved = EFaBan.Current.SPJWZ_ZD;
            EFaBan.Current.SPJWZ_ZD = "300";
            try
            {
                using (var page = new FaBanChengTai())
                {
                    // Passing the ids directly bypasses the selection filter that picked nothing
                    // above.
                    page.ChangeSPJ_ZD(SelectionSet.FromObjectIds(ids));
                    var odd = new[] { Bar(1000, "C12@200"), Bar(3000, "C14@200"), Bar(2000, "C12@200"), Bar(1500, "C12@200") };
                    page.ChangeSPJ_ZD(SelectionSet.FromObjectIds(odd));    // three of one spec: nothing changes
                    Assert.DoesNotContain(odd, id => id.IsErased);
                }
            }
            finally { EFaBan.Current.SPJWZ_ZD = saved; }
            // Ordered by length the bars run 3000, 2000, 1500, 1000; only ids[1], the longest,
            // remains.
            Assert.Equal(new[] { true, false, true, true }, ids.Select(id => id.IsErased));
            SteelShape bar;
            using (var tr = Tools.WorkingTransaction())
            {
                var kept = (Line)tr.GetObject(ids[1], OpenMode.ForRead);
                // The kept bar is rebuilt from its line and XData to read the merged settings.
                bar = new SteelShape(kept, kept.XData.AsArray());
            }
            // The bend setting at the start, the third longest's length at the end, the count doubled.
            Assert.Equal(("300", "1500", 6, 3000.0), (bar.Zwz, bar.Ywz, bar.SL, bar.Length));
        }
    }
}
