using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;

namespace CADDraw.Forms
{
    /// <summary>
    /// 板边框 attribute dialog: the plate border's thickness (XData item 2, as DiJin.CreateBorder writes it) in a grid;
    /// OK writes it back onto the border, which the caller has open for write.
    /// </summary>
    public class BanBoderAttr : GridDialog
    {
        /// <summary>What the grid shows of the border.</summary>
        public class Border
        {
            [DisplayName("板厚")]
            public int BanHou { get; set; }
        }

        private readonly Polyline border;
        private readonly Border data;

        public BanBoderAttr(Polyline border) : base("板边框", 260, 160)
        {
            this.border = border;
            data = new Border { BanHou = (int)border.GetXDataForApplication(AutoDraw.AppName).AsArray()[2].Value };
            grid.SelectedObject = data;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (DialogResult != DialogResult.OK)
                return;
            var xd = border.GetXDataForApplication(AutoDraw.AppName).AsArray();
            xd[2] = new TypedValue(xd[2].TypeCode, data.BanHou);
            border.XData = new ResultBuffer(xd);
        }
    }
}
