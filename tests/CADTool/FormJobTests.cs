/*
 * Runs form button handlers by name and checks what they leave in the drawing or write back to the
 * form's controls. Each test opens a drawing through Cad.NewDrawing with the inputs its command
 * reads, sets controls with Cad.Set or Cad.Check, invokes one handler with Cad.Click or
 * Cad.ClickClosingMessages, then inspects Cad.ModelSpace or reads controls with Cad.Get.
 * ClickClosingMessages also returns the text of the message boxes the handler showed. Common.arrL
 * is a static list: the stirrup test copies and clears it, and the cage tests expect it empty
 * after a failed send.
 */
using System;
using System.Drawing;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADTool;
using Xunit;

namespace CADToolTests
{
    [Collection("AutoCAD stand-in")] // shares the one document manager with the Plus tests
    public class FormJobTests
    {
        /// <summary>
        /// Builds a DBText at (x, y) with a default height of 250, for tests that place texts
        /// before running a handler.
        /// </summary>
        static DBText Text(string s, double x, double y, double h = 250) => new DBText { TextString = s, Position = new Point3d(x, y, 0), Height = h };

        [Fact]
        public void NumberingPlacesOneLabelPerPickUntilCancel()
        {
            // The two points are the picks: numbering starts at 3 and steps by the dzl value 2, so
            // KL3a and KL5a are placed and 7 is the next number written back.
            Cad.NewDrawing("0,0", "100,50");
            using (var f = new SyntheticalForm())
            {
                Cad.Set(f, "textBox_qz", "KL"); Cad.Set(f, "textBox_hz", "a"); Cad.Set(f, "textBox_qsh", "3");
                Cad.Set(f, "textBox_dzl", "2"); Cad.Set(f, "textBox_zg", "300"); Cad.Set(f, "comboBox_jd", "90");
                Cad.Click(f, "逐个编号_Click");
                var texts = Cad.ModelSpace().Cast<DBText>().ToList();
                Assert.Equal(new[] { "KL3a", "KL5a" }, texts.Select(t => t.TextString));
                // Each label takes layer B2F, the zg height 300, and the 90 from comboBox_jd as
                // pi/2 radians.
                Assert.All(texts, t => Assert.Equal(new object[] { "B2F", 300.0, Math.PI / 2 }, new object[] { t.Layer, t.Height, t.Rotation }));
                Assert.Equal(100, texts[1].Position.X);
                // Cancelling writes back the next number and how many were placed.
                Assert.Equal(new[] { "7", "2" }, new[] { Cad.Get(f, "textBox_qsh"), Cad.Get(f, "textBox_bcjs") });
            }
        }

        [Fact]
        public void SpanGetsThirdAndQuarterLinesAndItsNumber()
        {
            // A 6000 span from 0,0: thirds at 2000 and 4000 go on layer 20_1 and quarters at 1500
            // and 4500 on 20_2, each line running from y -1000 to 1000.
            Cad.NewDrawing("0,0", "6000,0");
            using (var f = new SyntheticalForm())
            {
                Cad.Click(f, "标注跨数三分线_Click");
                var ents = Cad.ModelSpace();
                var lines = ents.OfType<Line>().Select(l => l.Layer + "@" + l.StartPoint.X + ":" + l.StartPoint.Y + ":" + l.EndPoint.Y);
                Assert.Equal(new[] { "20_1@2000:-1000:1000", "20_1@4000:-1000:1000", "20_2@1500:-1000:1000", "20_2@4500:-1000:1000" }, lines);
                var t = ents.OfType<DBText>().Single();
                Assert.Equal(new object[] { "<1一1>", 2737.5, 50.0 }, new object[] { t.TextString, t.Position.X, t.Position.Y });
            }
        }

        [Fact]
        public void OverlappingCopyOfATextIsDeleted()
        {
            Cad.NewDrawing("all");
            // Equal texts 50 apart count as overlapping, while the copy 5000 away does not and a
            // different string at the same point is kept, so exactly one text is deleted.
            Cad.Add(Text("2C20", 0, 0), Text("2C20", 50, 50), Text("2C20", 5000, 0), Text("3C20", 0, 0));
            using (var f = new SyntheticalForm())
            {
                Cad.Click(f, "删除重叠文字_Click");
                var left = Cad.ModelSpace().Cast<DBText>().Select(t => t.TextString + "@" + t.Position.X);
                Assert.Equal(new[] { "2C20@0", "2C20@5000", "3C20@0" }, left.OrderBy(s => s));
                Assert.Equal("清理重叠:1个", Cad.Get(f, "label21"));
            }
        }

        [Fact]
        public void BarSizesAreWrittenAlongLinesAndPolylineSides()
        {
            Cad.NewDrawing("all");
            var pl = new Polyline { Closed = true };
            pl.AddVertexAt(0, new Point2d(0, 1000), 0, 0, 0);
            pl.AddVertexAt(1, new Point2d(1000, 1000), 0, 0, 0);
            pl.AddVertexAt(2, new Point2d(1000, 1500), 0, 0, 0);
            // A 1237 line, then a closed polyline with sides 1000 and 500 whose closing side from
            // (1000,1500) back to (0,1000) is about 1118 long and is labelled 1120.
            Cad.Add(new Line(new Point3d(0, 0, 0), new Point3d(1237, 0, 0)), pl, Text("A8@150", 0, -500));
            using (var f = new HoopingForm())
            {
                Cad.Click(f, "标注钢筋尺寸_Click");
                // The A8@150 text is the first text in model space, and Skip(1) leaves it out of
                // the check.
                var texts = Cad.ModelSpace().OfType<DBText>().Skip(1).ToList();
                // Rounded to 5; the closing side of the polyline is labelled too.
                Assert.Equal(new[] { "1235", "1000", "500", "1120" }, texts.Select(t => t.TextString));
                // 1237 rounds to 1235, and the label sits at the line's midpoint x 618.5 with
                // height 200.
                Assert.Equal(new object[] { 618.5, 0.0, 200.0 }, new object[] { texts[0].Position.X, texts[0].Position.Y, texts[0].Height });
                // The 500 side runs along y, so its label is turned pi/2.
                Assert.Equal(Math.PI / 2, texts[2].Rotation, 9);
            }
        }
    

        [Fact]
        public void NinetyDegreeStirrupTextGivesItsRow()
        {
            Cad.NewDrawing("all");
            // Two segments, each opened by 割线 with fields split by ideographic spaces, carry 90
            // and 180; only one row is expected, holding the 90 and the 2C12 after the comma.
            Cad.Add(Text("割线\u3000直线-*\u300090\u3000N\u30008\u3000@100割线\u3000直线-*\u3000180\u300050。,2C12", 0, 0));
            using (var f = new HoopingForm())
            {
                Cad.Click(f, "拾取箍筋数据_Click");
                var rows = Common.arrL.ToArray();
                // arrL is static, so it is copied and then cleared before asserting, leaving it
                // empty for the cage tests.
                Common.arrL.Clear();
                Assert.Equal(new[] { "", "", "8矩N @100", "C", "90", "2C12", "" }, (string[])rows.Single());
            }
        }

        [Fact]
        public void NotIntoSupportRewritesTheTextWithASlash()
        {
            Cad.NewDrawing("all");
            Cad.Add(Text("2C25+2C22-2/4 伸至梁端部", 0, 0));
            using (var f = new SyntheticalForm())
            {
                Cad.Click(f, "不伸入支座_Click");
                Assert.Equal("2C25+21/4-2>/4 伸至梁端部", Cad.ModelSpace().Cast<DBText>().Single().TextString);
                Assert.Equal("替换1个字符格式", Cad.Get(f, "label_hbts"));
            }
        }

        [Fact]
        public void CountAndSpecMergeJoinsTheTextsInReadingOrder()
        {
            Cad.NewDrawing("all");
            // The two texts stand on one line, 1000 apart; they are joined left to right into one
            // text kept at the first text's x of 0.
            Cad.Add(Text("N4Φ12", 0, 0), Text("侧面构造筋", 1000, 0));
            using (var f = new SyntheticalForm())
            {
                Cad.Click(f, "根数和规格合并_Click");
                var t = Cad.ModelSpace().Cast<DBText>().Single();
                Assert.Equal("N4Φ12侧面构造筋@0", t.TextString + "@" + t.Position.X);
                // The form's back colour is expected to be SystemColors.Control once the handler
                // returns.
                Assert.Equal(SystemColors.Control, f.BackColor);
            }
        }

        [Fact]
        public void QuantityCountMergesEqualExpressionsWhereverTheyStand()
        {
            Cad.NewDrawing("all", "0,-5000");
            // 2C20 appears at y 0 and y 2000 with 3C20 between them; the two 2C20 texts merge into
            // one entry of 2, and the total is 3.
            Cad.Add(Text("2C20", 0, 0), Text("3C20", 0, 1000), Text("2C20", 0, 2000));
            using (var f = new SyntheticalForm())
            {
                Cad.Click(f, "数量统计_Click");
                // Skip(3) passes over the three source texts, so only the texts the handler added
                // are compared.
                var rows = Cad.ModelSpace().OfType<DBText>().Skip(3).Select(t => t.TextString);
                Assert.Equal(new[] { "统计结果：", "2C20数量：2", "3C20数量：1", "总数量：3" }, rows);
            }
        }

        [Fact]
        public void CapPickFillsMarkSpecsAndSummedSize()
        {
            Cad.NewDrawing("c -10,-10 10,1010", "c 9990,-10 11010,10", "c 5000,5000 6000,6000");
            // Z12->CT1 is expected to give the name Z12 and Ⅲ20@150 to read as C20@150, while the
            // size texts 1200 and 1200.4 give an x size of 2400.
            Cad.Add(Text("Z12->CT1", 0, 1000), Text("Ⅲ20@150", 0, 500), Text("C22@200", 0, 0), Text("1200", 10000, 0), Text("1200.4", 11000, 0));
            using (var f = new CushionCapForm())
            {
                Cad.Click(f, "拾取矩形承台数据_Click");
                var got = new[] { "textBox_mc", "jx_xpj", "jx_ypj", "jx_xcc", "jx_ycc" }.Select(n => Cad.Get(f, n));
                // No dimension was picked, so the width sums to 0.
                Assert.Equal(new[] { "Z12", "C20@150", "C22@200", "2400", "0" }, got);
            }
        }

        [Fact]
        public void CapPickSumsThePickedDimensionsAndTheirOverrideTexts()
        {
            Cad.NewDrawing("c -10,-10 10,1010", "c 9990,-10 11010,10", "c 5000,5000 6000,6000");
            // Both dimensions span 800 along x, but only the aligned one has an override text.
            Cad.Add(Text("Z12->CT1", 0, 1000), Text("Ⅲ20@150", 0, 500), Text("C22@200", 0, 0), Text("1200", 10000, 0),
                new RotatedDimension(0, new Point3d(5100, 5100, 0), new Point3d(5900, 5100, 0), new Point3d(5500, 5200, 0), "", ObjectId.Null),
                new AlignedDimension(new Point3d(5100, 5400, 0), new Point3d(5900, 5400, 0), new Point3d(5500, 5500, 0), "1200mm", ObjectId.Null));
            using (var f = new CushionCapForm())
            {
                Cad.Click(f, "拾取矩形承台数据_Click");
                // 800 measured plus the 1200 its override text shows.
                Assert.Equal("2000", Cad.Get(f, "jx_ycc"));
            }
        }
    

        [Fact]
        public void ChairGridDrawsOneCirclePerChairAndTheTotal()
        {
            Cad.NewDrawing("0,0", "3000,2000");
            using (var f = new SyntheticalForm())
            {
                Cad.Set(f, "ComboBox1", "C12@400"); Cad.Set(f, "ComboBox2", "正选马凳");
                Cad.Set(f, "ComboBox3", "200"); Cad.Set(f, "ComboBox4", "200"); Cad.Set(f, "ComboBox5", "0");
                Cad.Check(f, "CheckBox1"); Cad.Check(f, "checkBox4");
                var boxes = Cad.ClickClosingMessages(f, "拉勾马凳_Click");
                var ents = Cad.ModelSpace();
                // Spacing 400 less 2×200 at the edges: 8 × 6 chairs of radius 10 from (200, 200).
                var chairs = ents.OfType<Circle>().Where(c => c.Radius == 10).ToList();
                Assert.Equal(48, chairs.Count);
                // x runs 200, 600 … 3000 (8 columns) and y runs 200 to 2200 (6 rows), so the last
                // chair lies one spacing past the picked height of 2000.
                Assert.Equal(new[] { 200.0, 200.0, 3000.0, 2200.0 }, new[] { chairs[0].Center.X, chairs[0].Center.Y, chairs[47].Center.X, chairs[47].Center.Y });
                var total = ents.OfType<DBText>().Single();
                Assert.Equal(new object[] { "48", 1340.0, "马凳" }, new object[] { total.TextString, total.Position.X, total.Layer });
                // The last circle drawn has radius 320, which sets it apart from the radius-10
                // chairs.
                Assert.Equal(320, ents.OfType<Circle>().Last().Radius);
                // The cancelled pick ends the loop with a message; the schedule row then finds no pipe receiver.
                Assert.Equal(2, boxes.Count);
                Assert.Contains("写入料表2020", boxes[1]);
            }
        }
    

        [Fact]
        public void CageScheduleWithNoReceiverIsReportedAndDropped()
        {
            using (var f = new CageForm())
            {
                Cad.Set(f, "textBox_zhuj", "4C25"); Cad.Set(f, "textBox_lxg1", "A8@100/200"); Cad.Set(f, "textBox_jjg", "C10@150");
                var boxes = Cad.ClickClosingMessages(f, "生成料表_Click");
                // Both pipe names are tried; one message, and the rows are not kept for a retry.
                Assert.Contains("写入料表2020", boxes.Single());
                Assert.Empty(Common.arrL);
            }
        }

        [Fact]
        public void CageLengthsTakeTheExpressionsTheirTipAdvisesAndTheScheduleReadsThem()
        {
            using (var f = new CageForm())
            {
                // Each edit is a length expression or number that the Validating handler must
                // accept unchanged and without showing a message.
                foreach (var edit in new[] { new[] { "textBox_zjc", "15.75/0.2+13.85/0.3" }, new[] { "textBox_jmq", "2.5" } })
                {
                    // The text boxes are private fields read by reflection, and the same handler
                    // is invoked with each box as its sender.
                    var box = (System.Windows.Forms.TextBox)typeof(CageForm).GetField(edit[0], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(f);
                    box.Text = edit[1];
                    Assert.Empty(Cad.ClickClosingMessages(f, "textBox_Validating", box, new System.ComponentModel.CancelEventArgs()));
                    Assert.Equal(edit[1], box.Text);
                }
                Cad.Set(f, "textBox_zhuj", "4C25"); Cad.Set(f, "textBox_lxg1", "A8@100/200"); Cad.Set(f, "textBox_jjg", "C10@150");
                // With the accepted values in place, the schedule again finds no receiver and ends
                // with the single message seen in the previous test.
                Assert.Contains("写入料表2020", Cad.ClickClosingMessages(f, "生成料表_Click").Single());
            }
        }
    }
}
