using System.Windows.Forms;

namespace CADDraw
{
    /// <summary>
    /// The wall page's controls, written from how its handlers use them (its designer part is lost); their texts
    /// exist nowhere and stand as their names.
    /// </summary>
    public partial class QiangJiSuan
    {
        /// <summary>
        /// Whether the export takes the lower-section bars and a wall's bar count as the given length (ExportSteel,
        /// VerticalRibShape.BuildExportRecords, ShuiPingJin.CountLaGou); no file sets it.
        /// </summary>
        public static bool CJ;

        /// <summary>The wall-table key the page passes on: set while kyXZt7U7ws is checked, "" otherwise.</summary>
        private string dic_Qiang_Key = "";

        /// <summary>The export options the table button shows.</summary>
        private readonly QiangExport form = new QiangExport();

        private readonly Button RecButton11 = new Button { Name = nameof(RecButton11), Text = nameof(RecButton11) };
        private readonly Button RecButton12 = new Button { Name = nameof(RecButton12), Text = nameof(RecButton12) };
        private readonly Button ExportButton = new Button { Name = nameof(ExportButton), Text = nameof(ExportButton) };
        private readonly Button TableButton = new Button { Name = nameof(TableButton), Text = nameof(TableButton) };
        private readonly CheckBox kyXZt7U7ws = new CheckBox { Name = nameof(kyXZt7U7ws), Text = nameof(kyXZt7U7ws) };

        public QiangJiSuan()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            panel.Controls.AddRange(new System.Windows.Forms.Control[] { RecButton11, RecButton12, ExportButton, TableButton, kyXZt7U7ws });
            Controls.Add(panel);
            RecButton11.Click += RecButton11_Click;
            RecButton12.Click += RecButton12_Click;
            ExportButton.MouseClick += ExportButton_MouseClick;
            TableButton.Click += TableButton_Click;
            kyXZt7U7ws.CheckedChanged += KeyCheckBox_CheckedChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                form.Dispose();
            base.Dispose(disposing);
        }
    }
}
