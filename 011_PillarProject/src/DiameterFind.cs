using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Grand;

namespace PillarProject
{
    /// <summary>
    /// 变径处理: lists the bars of the picked columns whose bar below (VertSteel.GetDnSteel within 5,
    /// as ZhuJinGenShu finds them) has another diameter: column, bar number, its diameter and the one
    /// below. 确定 gives each checked bar the diameter below as its bottom diameter (JB2, which the
    /// elevation editor and the schedule read for a bar's lower end). Locked columns are not listed.
    /// </summary>
    internal class DiameterFind : Form
    {
        private readonly ListView mList = new ListView { Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true };
        private readonly List<KeyValuePair<VertSteel, VertSteel>> mFound = new List<KeyValuePair<VertSteel, VertSteel>>();

        internal DiameterFind(List<StickEntity> sticks)
        {
            mList.Columns.Add("Name", 120);
            mList.Columns.Add("No", 50);
            mList.Columns.Add("JB", 70);
            mList.Columns.Add("JB2", 70);
            foreach (StickEntity stick in sticks)
            {
                if (stick.mLock || stick.Shape.mVerts == null) continue;
                List<StickEntity> downs = stick.DownStickEnts();
                for (int i = 0; i < stick.Shape.mVerts.Length; i++)
                {
                    VertSteel vs = stick.Shape.mVerts[i];
                    VertSteel dn = vs.GetDnSteel(downs, 5);
                    if (dn == null || dn.JB.ZJ == vs.JB.ZJ) continue;
                    mFound.Add(new KeyValuePair<VertSteel, VertSteel>(vs, dn));
                    ListViewItem item = new ListViewItem(new[] { stick.Name, (i + 1).ToString(), vs.JB.ToString(), dn.JB.ToString() });
                    item.Checked = true;
                    mList.Items.Add(item);
                }
            }
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "确定" };
            ok.Click += ok_Click;
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(mList);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            Text = "变径处理";
            ClientSize = new System.Drawing.Size(330, 300);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        private void ok_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < mFound.Count; i++)
            {
                if (mList.Items[i].Checked)
                    mFound[i].Key.JB2 = mFound[i].Value.JB;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
