using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CADDraw.Shape;
using CADDraw.Tool;

namespace CADDraw.Forms
{
    /// <summary>
    /// 箍筋 dialog. Made without a line it is the modeless drawing tool: each click asks for the two ends and draws a
    /// GuJin line with the texts of the boxes. Made with a GuJin line it edits that bar's texts, which OK writes back
    /// into the line's XData (the caller's transaction commits them).
    /// </summary>
    public class DrawGuJin : Form
    {
        private readonly GuJin edited;
        private readonly TextBox tbBH = new TextBox(), tbPJ = new TextBox(), tbJieM = new TextBox(), tbJMQ = new TextBox(), tbData = new TextBox();

        public DrawGuJin()
        {
            InitializeComponent("绘制");
        }

        public DrawGuJin(Line line, TypedValue[] xData)
        {
            edited = new GuJin(line, xData);
            InitializeComponent("确定");
            tbBH.Text = edited.BH;
            tbPJ.Text = edited.PJ;
            tbJieM.Text = edited.JieM;
            tbJMQ.Text = edited.JMQ;
            tbData.Text = edited.Data;
        }

        private void InitializeComponent(string action)
        {
            var grid = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
            foreach (var (label, box) in new[] { ("编号", tbBH), ("配筋", tbPJ), ("截面", tbJieM), ("加密区", tbJMQ), ("数据", tbData) })
            {
                grid.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
                box.Width = 160;
                grid.Controls.Add(box);
            }
            var button = new Button { Text = action };
            button.Click += Action_Click;
            grid.Controls.Add(button, 1, 5);
            Controls.Add(grid);
            AcceptButton = button;
            Text = "箍筋";
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
        }

        private void Action_Click(object sender, EventArgs e)
        {
            if (edited != null)
            {
                edited.BH = tbBH.Text;
                edited.PJ = tbPJ.Text;
                edited.JieM = tbJieM.Text;
                edited.JMQ = tbJMQ.Text;
                edited.Data = tbData.Text;
                edited.AddXData();
                DialogResult = DialogResult.OK;
                return;
            }
            // A modeless window is outside any command, so the drawing is locked while the bar is added.
            using (Tools.WorkingDocument.LockDocument())
            {
                LineSegment2d ends = Tools.GetBJFW_point("\n箍筋起点：", "\n箍筋终点：");
                if (ends.Length > 0)
                    new GuJin(Tools.TransPoint2dTo3d(ends.StartPoint), Tools.TransPoint2dTo3d(ends.EndPoint), tbBH.Text, tbPJ.Text, tbJieM.Text, tbJMQ.Text, tbData.Text);
            }
        }
    }
}
