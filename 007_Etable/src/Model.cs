using System.Data;

namespace Etable.Model
{
    /// <summary>
    /// Settings of the rebar schedule (参数表).
    /// </summary>
    public class TableSetup
    {
        /// <summary>English column headers (ColumnProp.Text2).</summary>
        public bool English = false;
        /// <summary>Unit of the length column: 毫米, or another unit turned into mm by <see cref="Coefficient"/>.</summary>
        public string LengthUnit = "毫米";
        public double Coefficient = 1000;
        /// <summary>Unzoomed row height.</summary>
        public int RowHeight = 45;
        /// <summary>Text alignment of multi-line rows: 0 left, 1 centre, 2 right.</summary>
        public int FontAlign = 1;
        /// <summary>Mark rows whose shape is longer than the member size.</summary>
        public bool OverlengthMarkColor = false;
        /// <summary>Diameters from this up count as big bars.</summary>
        public int BigRebarMinDiam = 16;
        public int SmallRebarMaxCount = 200;
        public int BigRebarMaxCount = 100;
        /// <summary>Big bars shorter than this (mm) are flagged before printing.</summary>
        public int BigRebarMinLength = 800;
        /// <summary>
        /// Per diameter (column "HRB"): weight per metre (column "kg/m") and the factor on bend
        /// deductions when quantities are taken (column "×", 1 by default).
        /// </summary>
        public DataTable WeightTable;

        public TableSetup()
        {
            WeightTable = new DataTable("Weight");
            WeightTable.Columns.Add("HRB");
            WeightTable.Columns.Add("kg/m");
            WeightTable.Columns.Add("×");
            foreach (int d in new[] { 6, 8, 10, 12, 14, 16, 18, 20, 22, 25, 28, 32, 36, 40, 50 })
                WeightTable.Rows.Add(d.ToString(), System.Math.Round(0.00617 * d * d, 3).ToString(System.Globalization.CultureInfo.InvariantCulture), "1");
        }
    }

    /// <summary>
    /// Column positions of the schedule grid.
    /// </summary>
    public class TableColumns
    {
        public int ColumnJianghao = 0;   // 编号
        public int ColumnMember = 1;     // 构件
        public int ColumnPart = 2;       // 部位
        public int ColumnSection = 3;    // 截面, e.g. Z300x500
        public int ColumnShape = 4;      // 型号 (shape lengths)
        public int ColumnXingh = 5;      // 直径
        public int ColumnLength = 6;     // 长度
        public int Count_rebar1 = 7;     // 根数
        public int ColumnMark = 8;       // 标记 ("r": no overlength check)
        public int ColumnWeight = 9;     // 重量
        public int ColumnProcess = 10;   // 接头
        public int ColumnNote = 11;      // 备注(单位)
        public int ColumnRowProp = 12;   // row properties (hidden)
    }
}
