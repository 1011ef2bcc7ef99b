using System.Collections;
using System.Linq;
using System.Windows.Forms;
using AcadHost;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using CADDraw;
using CADDraw.Bases;
using CADDraw.Shape;
using CADDraw.Tool;
using Xunit;

namespace CADDrawTests
{
    /// <summary>The wall page's export ExportToLb (QiangJiSuan.ETL) and the wall shapes it reaches.</summary>
    [Collection("AutoCAD stand-in")]
    public class WallExportTests
    {
        static Point3d P(double x, double y) => new Point3d(x, y, 0);

        /// <summary>A wall block along y = y0 from x 0 to 4000, 200 thick, with its inside and outside bars, inserted as ShuiPingJin inserts one.</summary>
        static ObjectId Wall(Host host, double y0)
        {
            var wall = new ShuiPingJin(P(0, y0), P(4000, y0)) { Number = "H1", SpjIns = "C10@200", SpjMid = "C10@200", SpjOut = "C10@200", Qianghou = 200, CengGao = 3000, LaGou = "拉筋C6@600x600梅花形", ZG = "250", JtType = "", JtCD = "", Zwg = "", Fwg = "" };
            var inside = new SteelShape(P(0, -100), P(4000, -100));
            var outside = new SteelShape(P(0, 100), P(4000, 100));
            inside.SetQiangXData(3, wall);
            outside.SetQiangXData(1, wall);
            using (var tr = Tools.WorkingTransaction())
            {
                wall.blockRecordId = BlockTools.AddBlockTableRecord(host.Database, tr, new System.Collections.Generic.List<Entity> { inside.GetLine(true, true), outside.GetLine(true, true) });
                tr.Commit();
            }
            wall.InsertBlock(true);
            return wall.blockReferenceId;
        }

        /// <summary>A vertical-bar line as VerticalRibShape writes it (upper section 3900), read back from the drawing.</summary>
        static VerticalRibShape Rib(Point3d a, Point3d b)
        {
            var rib = new VerticalRibShape(a, b) { SteelSpec = (PartSpec)"JBC_12#200#MM", ShangJie = "3900", TextSpec = "250" };
            using (var tr = Tools.WorkingTransaction())
            {
                var line = (Line)tr.GetObject(Tools.AddEntity(tr, rib.GetShape(true), AutoDraw.LayerName_QiangLJ), OpenMode.ForRead);
                tr.Commit();
                return new VerticalRibShape(line, line.GetXDataForApplication(AutoDraw.AppName).AsArray());
            }
        }

        /// <summary>The export options with the upper-section bars listed (上节钢筋).</summary>
        static QiangExport Options()
        {
            var form = new QiangExport();
            form.Controls.OfType<CheckBox>().First(c => c.Text == "上节钢筋").Checked = true;
            return form;
        }

        static ShuiPingJin Read(Transaction tr, ObjectId id)
        {
            var br = (BlockReference)tr.GetObject(id, OpenMode.ForRead);
            return new ShuiPingJin(br, br.GetXDataForApplication(AutoDraw.AppName).AsArray());
        }

        static string Text(object v) => v is System.Array a ? string.Join(" ", a.Cast<object>()) : v?.ToString();

        [Fact]
        public void WallBlockRowsCountItsBarsPerIdenticalBlockWithItsRibsAndTies()
        {
            var host = PropertyPanelTests.Start();
            ObjectId a = Wall(host, 0), b = Wall(host, 5000);
            var rib = Rib(P(500, 0), P(1500, 0));
            using (var form = Options())
            using (var tr = Tools.WorkingTransaction())
            {
                ShuiPingJin wall = Read(tr, a);
                Assert.True(wall.IsSameAs(Read(tr, b)));
                Assert.False(Read(tr, b).ContainsRib(rib));
                Assert.True(wall.ContainsRib(rib));
                // As ETL does for a group of identical walls and the ribs that lie in them.
                wall.count++;
                wall.liJin.Add(rib);
                var rows = new ArrayList();
                wall.ExportSteel(tr, rows, form, 0);
                rib.count = wall.count;
                rib.BuildExportRecords(rows, form);
                wall.addLaGou(rows, form, wall.liJin);
                var bars = (Hashtable)rows[0];
                Assert.Equal(("H1", "C10@200", "32_2", "200 4000 200"), (Text(bars[PropertyPanelTests.Key(8)]), Text(bars[PropertyPanelTests.Key(9)]), Text(bars[PropertyPanelTests.Key(10)]), Text(bars[PropertyPanelTests.Key(32)])));
                Assert.Equal(("C12#200", 24), ((string)((Hashtable)rows[1])["筋名"], (int)((Hashtable)rows[1])["直筋根数"]));
                Assert.Equal(("160", 20), (Text(((Hashtable)rows[2])["LaGouExcelDataStr"]), (int)((Hashtable)rows[2])["LaGouCount"]));
            }
        }

        [Fact]
        public void RibWithAMarginArrangementCountsItsBarsInsideTheMargins()
        {
            var plain = new VerticalRibShape(P(0, 0), P(3000, 0)) { SteelSpec = (PartSpec)"JBC_12#200#MM" };
            var margin = new VerticalRibShape(P(0, 0), P(3000, 0)) { SteelSpec = (PartSpec)"JBC_12#200#MM", Arrangement = "100#" };
            // 100 in from each end leaves 2800: one spacing of 200 less than the plain 3000.
            Assert.Equal((16, 15), (plain.ComputeSegmentCount(), margin.ComputeSegmentCount()));
        }

        [Fact]
        public void ExportToLbStopsAtItsHiddenFilterAndETLListsALooseRibAndTheBarsButStopsAtAWall()
        {
            var host = PropertyPanelTests.Start();
            Rib(P(500, 0), P(1500, 0));
            PropertyPanelTests.Add(host, new SteelShape(P(0, 1000), P(3000, 1000)).GetLine(true));
            // The dialog is answered OK; the selection filter's type names are a hidden string, so nothing is selected.
            using (var ok = new Timer { Interval = 100 })
            {
                ok.Tick += (s, e) => { foreach (var d in OpenWindows.All().OfType<QiangExport>().ToList()) d.DialogResult = DialogResult.OK; };
                ok.Start();
                host.Answer("all");
                Assert.True(host.Run("ExportToLb"));
            }
            Assert.DoesNotContain(OpenWindows.All(), f => f.Name == "ToEJTable");
            var page = new QiangJiSuan();
            using (var form = Options())
            {
                page.ETL(form, SelectionSet.FromObjectIds(PropertyPanelTests.All<Entity>(host).Select(e => e.ObjectId).ToArray()));
                var rows = PropertyPanelTests.TableRows(out string[] columns);
                Assert.Equal(2, rows.Length);
                Assert.Equal(("C12#200", "12", "1"), (rows[0][System.Array.IndexOf(columns, "筋名")], rows[0][System.Array.IndexOf(columns, "直筋根数")], rows[1][System.Array.IndexOf(columns, PropertyPanelTests.Key(10))]));

                Wall(host, 3000);
                var ids = PropertyPanelTests.All<Entity>(host).Select(e => e.ObjectId).ToArray();
                Assert.Throws<System.FormatException>(() => page.ETL(form, SelectionSet.FromObjectIds(ids)));
            }
            page.Dispose();
        }
    }
}
