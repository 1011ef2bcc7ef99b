/*
 * Tests for the rebar table helpers: anchorage lookups by seismic grade, concrete class and steel
 * code, rounding to a step, copying between a DataTable and a grid, and numbering and weighing a
 * schedule grid. Anchorage and rounding are direct calls on DataGridHelper and Dgv. The grid tests
 * build a TableGrid or a DgvGJ, fill cells through the column indexes held in the shared
 * Table.table, and read the results back from cells. Both schedule tests call Table.ReadSetup
 * before CreateTable. The overlength test changes the shared Table.setup and restores it in
 * finally.
 */
using System.Data;
using Etable;
using Xunit;

namespace EtableTests
{
    public class TableTests
    {
        [Fact]
        public void AnchorageIsLookedUpBySteelRowAndConcreteColumn()
        {
            // lab of HRB400 ("C25") at C30 is 35d: non-seismic 875, grade 一 ×1.15 (40d), a 50 % lap ×1.4.
            Assert.Equal("32,30,37,45", DataGridHelper.GetLab("三", "C30"));
            // 875 is 35 × 25, so the trailing 25 of "C25" acts as the bar diameter in the lookup.
            Assert.Equal(875, Dgv.GetLae_Lie("LAG", "C30", "C25", 0f));
            Assert.Equal(1000, Dgv.GetLae_Lie("一", "C30", "C25", 0f));
            // With an empty grade and a last argument of 50, the result is 875 × 1.4 = 1225. A
            // last argument of 0, as in the lines above, gives anchorage alone.
            Assert.Equal(1225, DataGridHelper.GetLae_Lie("", "C30", "C25", 50));
            // The three-argument form reads the row GetLab gives; HPB300 ("A") is its first entry.
            Assert.Equal(DataGridHelper.GetLae_Lie("三", "C30", "A12", 0f), DataGridHelper.GetLae_Lie(DataGridHelper.GetLab("三", "C30"), "A12", 0f));
        }

        [Fact]
        public void RoundGoesToNearestMultipleHalfAwayFromZero()
        {
            // 1232.5 lies exactly halfway between 1230 and 1235 and goes up; 1232.4 goes down.
            Assert.Equal(1235, Dgv.Round(1232.5, 5));
            Assert.Equal(1230, Dgv.Round(1232.4, 5));
            // A negative halfway value goes away from zero, so −7.5 gives −10 and not −5.
            Assert.Equal(-10, Dgv.Round(-7.5, 5));
            // With step 1 this is plain rounding, and 12.5 gives 13 where Math.Round's default
            // to-even rule would give 12.
            Assert.Equal(13, Dgv.Round(12.5, 1));
        }

        [Fact]
        public void DataTableRoundTripLeavesOutTheNewRow()
        {
            var g = new TableGrid();
            // The test relies only on the grid's two columns named a and b.
            g.NewTable(new[] { "a", "b" }, new[] { "A", "B" }, new[] { 50, 50 }, 25, 0, 0);
            var dt = new DataTable();
            // The table has three columns against the grid's two. The copy fills by position, so y
            // lands in b and z is dropped, as the 2 columns and the "5" read back show.
            dt.Columns.Add("x"); dt.Columns.Add("y"); dt.Columns.Add("z");
            dt.Rows.Add("1", "2", "3");
            dt.Rows.Add("4", "5", "6");
            DataGridHelper.DataTableToDataGridView(dt, g);
            // Reading back leaves out the grid's trailing new-entry row, so two rows come back and
            // not three.
            DataTable back = DataGridHelper.DataGridViewToDataTable(g);
            Assert.Equal(2, back.Rows.Count);
            Assert.Equal(2, back.Columns.Count);
            Assert.Equal("5", back.Rows[1]["b"]);
        }

        [Fact]
        public void NumberWeightNumbersValidRowsAndComputesWeights()
        {
            Table.ReadSetup();
            var g = new DgvGJ();
            g.CreateTable();
            var t = Table.table;
            // The middle row has a one-character part and empty cells. The other rows are 20 mm
            // and 8 mm bars, with shape text, length in millimetres and count.
            string[,] rows = { { "柱底", "300+1500+300", "20", "2100", "8" }, { "-", "", "", "", "" }, { "箍筋", "250+450", "8", "1600", "24" } };
            for (int i = 0; i < 3; i++)
            {
                int n = g.Rows.Add();
                g[t.ColumnPart, n].Value = rows[i, 0];
                g[t.ColumnShape, n].Value = rows[i, 1];
                g[t.ColumnXingh, n].Value = rows[i, 2];
                g[t.ColumnLength, n].Value = rows[i, 3];
                g[t.Count_rebar1, n].Value = rows[i, 4];
            }
            Assert.True(g.Number_Weight());
            // A one-character part is not a schedule row; with no marks given, the number is the mark.
            Assert.Equal("2", g.Rows[2].HeaderCell.Value);
            // The skipped row gets no weight at all: its cell stays null, not 0 or empty.
            Assert.Null(g[t.ColumnWeight, 1].Value);
            Assert.Equal("2", g[t.ColumnJianghao, 2].Value);
            // 8 × 2.1 m × 2.468 kg/m and 24 × 1.6 m × 0.395 kg/m
            Assert.Equal("41.46", g[t.ColumnWeight, 0].Value);
            // Weights are stored as text with two decimals: 41.4624 shows as 41.46 and 15.168 as
            // 15.17.
            Assert.Equal("15.17", g[t.ColumnWeight, 2].Value);
        }

        [Fact]
        public void NumberWeightWithOverlengthMarkingStillWeighsARowWithoutSizes()
        {
            Table.ReadSetup();
            var g = new DgvGJ();
            g.CreateTable();
            var t = Table.table;
            int n = g.Rows.Add();
            g[t.ColumnPart, n].Value = "柱底";
            g[t.ColumnShape, n].Value = "300+1500+300";
            g[t.ColumnXingh, n].Value = "20";
            g[t.ColumnLength, n].Value = "2100";
            g[t.Count_rebar1, n].Value = "8";
            // The flag lives on the shared Table.setup. Its old value is saved so that finally can
            // restore it even when an assert fails.
            bool mark = Table.setup.OverlengthMarkColor;
            Table.setup.OverlengthMarkColor = true;
            try
            {
                // No size text to check the length against: the row is numbered and weighed.
                Assert.True(g.Number_Weight());
                // This is the same figure as in the plain run, so the marking option leaves the
                // weight unchanged.
                Assert.Equal("41.46", g[t.ColumnWeight, 0].Value);
            }
            finally
            {
                Table.setup.OverlengthMarkColor = mark;
            }
        }
    }
}
