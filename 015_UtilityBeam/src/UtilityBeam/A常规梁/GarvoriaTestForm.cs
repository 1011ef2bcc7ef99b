using System.Collections.Generic;
using System.Windows.Forms;

namespace UtilityBeam.A常规梁
{
    /// <summary>
    /// Lists the records it is given, one a line. Nothing in the part fills Records yet, so its
    /// caller disposes it unshown.
    /// </summary>
    public class GarvoriaTestForm : Form
    {
        internal List<string> Records = new List<string>();
        ListBox recordList;

        public GarvoriaTestForm()
        {
            recordList = new ListBox();
            recordList.Dock = DockStyle.Fill;
            Controls.Add(recordList);
            ClientSize = new System.Drawing.Size(400, 300);
            Text = "GarvoriaTestForm";
        }

        protected override void OnLoad(System.EventArgs e)
        {
            recordList.Items.Clear();
            recordList.Items.AddRange(Records.ToArray());
            base.OnLoad(e);
        }
    }
}
