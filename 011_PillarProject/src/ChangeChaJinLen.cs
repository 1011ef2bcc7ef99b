using System;
using System.Windows.Forms;

namespace PillarProject
{
    /// <summary>
    /// Options of 改插入长度: the insertion length of starter bars, a number or an expression of
    /// MaoGuLength (the bar's anchorage length) and PositiveZJ (its diameter); whether the hook
    /// length is set from the diameter; whether non-corner bars are cut back to straight
    /// anchorage. OK keeps them in the static fields the command reads.
    /// </summary>
    internal class ChangeChaJinLen : Form
    {
        internal static string mChaRuLength = "MaoGuLength";
        internal static bool fWanGouChangDu = true;
        internal static bool fFeiJiaoZhiMao;

        private readonly TextBox textBox1 = new TextBox { Location = new System.Drawing.Point(90, 10), Size = new System.Drawing.Size(150, 25) };
        private readonly CheckBox checkBox1 = new CheckBox { Text = "弯钩长度按直径", AutoSize = true, Location = new System.Drawing.Point(10, 42) };
        private readonly CheckBox checkBox2 = new CheckBox { Text = "非角筋直锚", AutoSize = true, Location = new System.Drawing.Point(10, 66) };

        internal ChangeChaJinLen()
        {
            Label label1 = new Label { Text = "插入长度", AutoSize = true, Location = new System.Drawing.Point(10, 14) };
            Button ok = new Button { Text = "确定", Location = new System.Drawing.Point(84, 96), Size = new System.Drawing.Size(76, 28) };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(164, 96), Size = new System.Drawing.Size(76, 28) };
            ok.Click += ok_Click;
            Controls.AddRange(new Control[] { label1, textBox1, checkBox1, checkBox2, ok, cancel });
            textBox1.Text = mChaRuLength;
            checkBox1.Checked = fWanGouChangDu;
            checkBox2.Checked = fFeiJiaoZhiMao;
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(250, 134);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        private void ok_Click(object sender, EventArgs e)
        {
            // The text must evaluate for a sample bar (anchorage 700, diameter 20) before it is kept.
            string error = "";
            Grand.Exp.Eval(textBox1.Text, ref error, false, "MaoGuLength", 700, "PositiveZJ", 20);
            if (error != "")
            {
                MessageBox.Show(this, "插入长度无法计算: " + error);
                return;
            }
            mChaRuLength = textBox1.Text.Trim();
            fWanGouChangDu = checkBox1.Checked;
            fFeiJiaoZhiMao = checkBox2.Checked;
            DialogResult = DialogResult.OK;
        }
    }
}
