using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Grand;
using Snow;

namespace PillarProject
{
    /// <summary>
    /// 修改桩高: the stub heights (a bar's DisBot above its floor) of picked columns. Modify keeps the
    /// pick and tells the main window (1036/2), which opens the dialog; 确定 gives the long stub to the
    /// long (IsGao) bars and the short one to the others, as MeasureTable applies a measured height.
    /// The boxes start from the building's long and short stubs (FloorGridView.mChangZhuang,
    /// mDuanZhuang); 0 leaves those bars as they are. Locked columns stay as they are.
    /// </summary>
    internal class ModifyZhuangForm : Form
    {
        static internal List<StickEntity> Sticks = new List<StickEntity>();

        private readonly TextBox mHigh = new TextBox { Location = new System.Drawing.Point(90, 10), Width = 80 };
        private readonly TextBox mLow = new TextBox { Location = new System.Drawing.Point(90, 38), Width = 80 };

        internal static void Modify(Editor e)
        {
            Sticks.Clear();
            PromptEntitySResult r = e.SelectEntityS("修改桩高", p => p is StickEntity);
            if (r.Status != PromptStatus.OK) return;
            foreach (Entity ent in r.Value) Sticks.Add((StickEntity)ent);
            if (Sticks.Count > 0)
                API.PostMessage(PillarForm.Hwnd, 1036, 2, 0);
        }

        internal ModifyZhuangForm()
        {
            mHigh.Text = PillarForm.FloorGridView.mChangZhuang.ToString();
            mLow.Text = PillarForm.FloorGridView.mDuanZhuang.ToString();
            Button ok = new Button { Text = "确定", Location = new System.Drawing.Point(10, 70), Size = new System.Drawing.Size(75, 26) };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(95, 70), Size = new System.Drawing.Size(75, 26) };
            ok.Click += ok_Click;
            Controls.AddRange(new Control[] {
                new Label { Text = "ChangZhuang", Location = new System.Drawing.Point(10, 13), AutoSize = true }, mHigh,
                new Label { Text = "DuanZhuang", Location = new System.Drawing.Point(10, 41), AutoSize = true }, mLow,
                ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            Text = "修改桩高";
            ClientSize = new System.Drawing.Size(182, 106);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        private void ok_Click(object sender, EventArgs e)
        {
            Apply((int)mHigh.Text.Val(), (int)mLow.Text.Val());
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Sets each bar's stub height; the matching bar of the column below (within 5) keeps meeting
        /// it through its DisTop, and a bar with none moves its starter length by the same amount.
        /// </summary>
        internal static void Apply(int high, int low)
        {
            foreach (StickEntity stick in Sticks)
            {
                if (stick.mLock || stick.Shape.mVerts == null) continue;
                List<StickEntity> downs = stick.DownStickEnts();
                foreach (VertSteel vert in stick.Shape.mVerts)
                {
                    int h = vert.IsGao ? high : low;
                    if (h <= 0 || h == vert.DisBot) continue;
                    int change = h - vert.DisBot;
                    vert.DisBot = h;
                    VertSteel dn = vert.GetDnSteel(downs, 5.0);
                    if (dn != null)
                        dn.DisTop = h;
                    else
                        vert.SetChaLen(stick.Floor, vert.GetChaJin(stick.Floor) + change);
                }
                stick.Created();
            }
            if (Sticks.Count > 0 && Sticks[0].Doc() != null) Sticks[0].Doc().Draw();
            Sticks.Clear();
        }
    }
}
