/*
 * Shows a fixed-size dialog whose check boxes and number boxes are loaded from
 * UserSettings.Current when it is built, and written back and saved when either button passes
 * validation. Three check boxes pick the output part through GetOutputKind. The OK button also
 * requires that a part is picked, and the Yes button does not. Both buttons call InputsValid
 * before AssignToC3DP parses and saves the boxes, then set the dialog result to OK or Yes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Settings;

namespace GalriLio
{
    /// <summary>
    /// 表格钢筋计算输出窗口
    /// </summary>
    public class OutBook : Form
    {
        private IContainer components = null;
        private Button bt_OK;
        private CheckBox cB_down;
        private Label lb_LocUnReb1;
        private Label lb_EvNum2;
        private CheckBox rb_UsePlBr;
        private SetupText st_EvNum2;
        private SetupText st_LocUnReb1;
        private CheckBox cb_FramUnReb;
        /// <summary>
        /// Together with rB_in0 and cB_down, this decides the result of GetOutputKind.
        /// </summary>
        private CheckBox rB_in0;
        private CheckBox rB_ou0;
        private Label lb_AscLift;
        private SetupText st_AscLift;
        private Label lb_anchLenFactor;
        private CheckBox cB_MaiDown;
        private GroupBox gB_Up;
        private GroupBox gB_Down;
        private GroupBox gB_Param;
        private CheckBox cB_FrameUp;
        private SetupText st_anchLenFactor;
        private CheckBox rb_FrameLift;
        private Button bt_Yes;
        private CheckBox cB_OutRebName;

        /// <summary>
        /// 钢筋计算输出部件类型
        /// </summary>
        internal OutType GetOutputKind()
        {
            // The three-box case is tested first, then the two-box cases, then the single boxes,
            // so a larger selection is matched before any of its parts; for example, rB_ou0 and
            // cB_down checked without rB_in0 gives 门柱下部.
            if (rB_ou0.Checked && rB_in0.Checked && cB_down.Checked) return OutType.全部;
            if (rB_ou0.Checked && cB_down.Checked) return OutType.门柱下部;
            if (rB_in0.Checked && cB_down.Checked) return OutType.门梁下部;
            if (rB_ou0.Checked && rB_in0.Checked) return OutType.上部;
            if (rB_ou0.Checked) return OutType.门柱;
            if (rB_in0.Checked) return OutType.门梁;
            if (cB_down.Checked) return OutType.下部;

            // Reached only when none of the three boxes is checked.
            return OutType.未知;
        }

        /// <summary>
        /// 窗口实例化
        /// </summary>
        public OutBook()
        {
            // This must run first because it creates the controls and marks every check box as
            // checked. The lines below then replace those defaults with the saved settings.
            InitializeComponent();
            //参数赋初值
            st_LocUnReb1.Text = UserSettings.Current.MinLimit.ToString() ?? "";
            st_EvNum2.Text    = UserSettings.Current.MaxLimit.ToString() ?? "";
            rb_UsePlBr.Checked   = UserSettings.Current.IsUnrestricted;
            cb_FramUnReb.Checked = UserSettings.Current.UseAlternate;
            rB_ou0.Checked       = UserSettings.Current.ShowHeader;
            rB_in0.Checked       = UserSettings.Current.ShowFooter;
            cB_down.Checked      = UserSettings.Current.ShowGrid;
            cB_MaiDown.Checked   = UserSettings.Current.AutoSave;
            cB_FrameUp.Checked   = UserSettings.Current.ConfirmOnExit;
            rb_FrameLift.Checked = UserSettings.Current.EnableLogging;
            cB_OutRebName.Checked = UserSettings.Current.ReadOnlyMode;
            st_AscLift.Text      = UserSettings.Current.Offset.ToString() ?? "";
            st_anchLenFactor.Text= UserSettings.Current.Precision.ToString() ?? "";
        }

        /// <summary>
        /// 确认按钮点击事件
        /// </summary>
        private void OK_Click(object sender, EventArgs e)
        {
            // Only the OK path needs a part to be picked; Yes_Click saves even when nothing is
            // selected.
            if (GetOutputKind() == OutType.未知)
            {
                MessageBox.Show("请选择钢筋计算类型！", "选择结构部分", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // If a box fails to parse, the method returns here, so the form stays open and nothing
            // is saved.
            if (!InputsValid()) return;
            AssignToC3DP();

            // When the form is shown with ShowDialog, setting this closes it and returns OK to the
            // caller.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 将界面设计参数赋值到公共计算类中
        /// </summary>
        void AssignToC3DP()
        {
            // The text must parse as an unsigned number, and the box is configured for 0 to 3000.
            // Both buttons check the boxes with InputsValid first, so parsing does not throw here.
            UserSettings.Current.MinLimit = uint.Parse(st_LocUnReb1.Text);
            UserSettings.Current.MaxLimit  = uint.Parse(st_EvNum2.Text);
            UserSettings.Current.IsUnrestricted = rb_UsePlBr.Checked;
            UserSettings.Current.UseAlternate = cb_FramUnReb.Checked;
            UserSettings.Current.ShowHeader = rB_ou0.Checked;
            UserSettings.Current.ShowFooter = rB_in0.Checked;
            UserSettings.Current.ShowGrid = cB_down.Checked;
            UserSettings.Current.AutoSave = cB_MaiDown.Checked;
            UserSettings.Current.ConfirmOnExit = cB_FrameUp.Checked;
            UserSettings.Current.EnableLogging = rb_FrameLift.Checked;
            UserSettings.Current.ReadOnlyMode = cB_OutRebName.Checked;
            // Offset and Precision are parsed as signed numbers; their boxes are configured for
            // -300 to 300 and -20 to 20.
            UserSettings.Current.Offset= int.Parse(st_AscLift.Text);
            UserSettings.Current.Precision = int.Parse(st_anchLenFactor.Text);
            // Save runs only after every field has been written, so both buttons store the whole
            // set.
            UserSettings.Current.Save();
        }

        /// <summary>
        /// 不出图按钮点击事件
        /// </summary>
        private void Yes_Click(object sender, EventArgs e)
        {
            // This follows the same path as OK_Click but skips the part check and returns Yes.
            if (!InputsValid()) return;
            AssignToC3DP();

            DialogResult = DialogResult.Yes;
        }

        /// <summary>
        /// 检查数值输入框内容能否转换
        /// </summary>
        private bool InputsValid()
        {
            uint u;
            int i;
            // Because && stops at the first failure, one warning is shown for the first bad box.
            // The parsed values are discarded, and no range is checked here; for example, "-5" in
            // st_LocUnReb1 fails uint.TryParse.
            if (uint.TryParse(st_LocUnReb1.Text, out u) && uint.TryParse(st_EvNum2.Text, out u)
                && int.TryParse(st_AscLift.Text, out i) && int.TryParse(st_anchLenFactor.Text, out i))
                return true;
            MessageBox.Show("请输入有效的数值！", "参数输入", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the form: gB_Up holds rB_ou0, rB_in0 and st_AscLift; gB_Down holds cB_down and
        /// st_anchLenFactor; gB_Param holds the two limit boxes and four check boxes. Equal minimum
        /// and maximum sizes keep the window at 325 by 340.
        /// </summary>
        private void InitializeComponent()
        {
            bt_OK = new Button();
            cB_down = new CheckBox();
            lb_LocUnReb1 = new Label();
            lb_EvNum2 = new Label();
            rb_UsePlBr = new CheckBox();
            cb_FramUnReb = new CheckBox();
            rB_ou0 = new CheckBox();
            rB_in0 = new CheckBox();
            lb_AscLift = new Label();
            lb_anchLenFactor = new Label();
            cB_MaiDown = new CheckBox();
            gB_Up = new GroupBox();
            st_AscLift = new SetupText();
            gB_Down = new GroupBox();
            st_anchLenFactor = new SetupText();
            gB_Param = new GroupBox();
            cB_FrameUp = new CheckBox();
            st_EvNum2 = new SetupText();
            st_LocUnReb1 = new SetupText();
            rb_FrameLift = new CheckBox();
            bt_Yes = new Button();
            cB_OutRebName = new CheckBox();
            gB_Up.SuspendLayout();
            gB_Down.SuspendLayout();
            gB_Param.SuspendLayout();
            SuspendLayout();
            // 
            // bt_OK
            // 
            bt_OK.BackColor = Color.Transparent;
            bt_OK.Font = new Font("", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            bt_OK.Location = new Point(160, 259);
            bt_OK.Name = "";
            bt_OK.Size = new Size(78, 34);
            bt_OK.TabIndex = 11;
            bt_OK.Text = "";
            bt_OK.UseVisualStyleBackColor = false;
            bt_OK.Click += new EventHandler(OK_Click);
            // 
            // cB_down
            // 
            cB_down.AutoSize = true;
            cB_down.Checked = true;
            cB_down.CheckState = CheckState.Checked;
            cB_down.Font = new Font("", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            cB_down.Location = new Point(33, 20);
            cB_down.Name = "";
            cB_down.Size = new Size(54, 18);
            cB_down.TabIndex = 12;
            cB_down.Text = "";
            cB_down.UseVisualStyleBackColor = true;
            // 
            // lb_LocUnReb1
            // 
            lb_LocUnReb1.AutoSize = true;
            lb_LocUnReb1.Font = new Font("", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            lb_LocUnReb1.Location = new Point(8, 25);
            lb_LocUnReb1.Name = "";
            lb_LocUnReb1.Size = new Size(42, 14);
            lb_LocUnReb1.TabIndex = 14;
            lb_LocUnReb1.Text = "";
            // 
            // lb_EvNum2
            // 
            lb_EvNum2.AutoSize = true;
            lb_EvNum2.Font = new Font("", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            lb_EvNum2.Location = new Point(8, 53);
            lb_EvNum2.Name = "";
            lb_EvNum2.Size = new Size(42, 14);
            lb_EvNum2.TabIndex = 15;
            lb_EvNum2.Text = "";
            // 
            // rb_UsePlBr
            // 
            rb_UsePlBr.AutoSize = true;
            rb_UsePlBr.Checked = true;
            rb_UsePlBr.CheckState = CheckState.Checked;
            rb_UsePlBr.Font = new Font("", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            rb_UsePlBr.Location = new Point(11, 79);
            rb_UsePlBr.Name = "";
            rb_UsePlBr.Size = new Size(82, 18);
            rb_UsePlBr.TabIndex = 18;
            rb_UsePlBr.Text = "";
            rb_UsePlBr.UseVisualStyleBackColor = true;
            // 
            // cb_FramUnReb
            // 
            cb_FramUnReb.AutoSize = true;
            cb_FramUnReb.Checked = true;
            cb_FramUnReb.CheckState = CheckState.Checked;
            cb_FramUnReb.Font = new Font("", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            cb_FramUnReb.Location = new Point(11, 104);
            cb_FramUnReb.Name = "";
            cb_FramUnReb.Size = new Size(110, 18);
            cb_FramUnReb.TabIndex = 19;
            cb_FramUnReb.Text = "";
            cb_FramUnReb.UseVisualStyleBackColor = true;
            // 
            // rB_ou0
            // 
            rB_ou0.AutoSize = true;
            rB_ou0.Checked = true;
            rB_ou0.CheckState = CheckState.Checked;
            rB_ou0.Font = new Font("", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            rB_ou0.Location = new Point(33, 24);
            rB_ou0.Name = "";
            rB_ou0.Size = new Size(54, 18);
            rB_ou0.TabIndex = 20;
            rB_ou0.Text = "";
            rB_ou0.UseVisualStyleBackColor = true;
            // 
            // rB_in0
            // 
            rB_in0.AutoSize = true;
            rB_in0.Checked = true;
            rB_in0.CheckState = CheckState.Checked;
            rB_in0.Font = new Font("", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            rB_in0.Location = new Point(33, 51);
            rB_in0.Name = "";
            rB_in0.Size = new Size(54, 18);
            rB_in0.TabIndex = 20;
            rB_in0.Text = "";
            rB_in0.UseVisualStyleBackColor = true;
            // 
            // lb_AscLift
            // 
            lb_AscLift.AutoSize = true;
            lb_AscLift.Font = new Font("", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            lb_AscLift.Location = new Point(22, 78);
            lb_AscLift.Name = "";
            lb_AscLift.Size = new Size(77, 14);
            lb_AscLift.TabIndex = 23;
            lb_AscLift.Text = "";
            // 
            // lb_anchLenFactor
            // 
            lb_anchLenFactor.AutoSize = true;
            lb_anchLenFactor.Font = new Font("", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            lb_anchLenFactor.Location = new Point(29, 46);
            lb_anchLenFactor.Name = "";
            lb_anchLenFactor.Size = new Size(63, 14);
            lb_anchLenFactor.TabIndex = 25;
            lb_anchLenFactor.Text = "";
            // 
            // cB_MaiDown
            // 
            cB_MaiDown.AutoSize = true;
            cB_MaiDown.Checked = true;
            cB_MaiDown.CheckState = CheckState.Checked;
            cB_MaiDown.Font = new Font("", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            cB_MaiDown.Location = new Point(11, 130);
            cB_MaiDown.Name = "";
            cB_MaiDown.Size = new Size(82, 18);
            cB_MaiDown.TabIndex = 20;
            cB_MaiDown.Text = "";
            cB_MaiDown.UseVisualStyleBackColor = true;
            // 
            // gB_Up
            // 
            gB_Up.Controls.Add(st_AscLift);
            gB_Up.Controls.Add(rB_ou0);
            gB_Up.Controls.Add(lb_AscLift);
            gB_Up.Controls.Add(rB_in0);
            gB_Up.Location = new Point(20, 11);
            gB_Up.Name = "";
            gB_Up.Size = new Size(120, 136);
            gB_Up.TabIndex = 23;
            gB_Up.TabStop = false;
            gB_Up.Text = "";
            // 
            // st_AscLift
            // 
            st_AscLift.DefaultTxt = "";
            st_AscLift.Font = new Font("", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            st_AscLift.InputType = SetupEnum.Num;
            st_AscLift.Location = new Point(28, 101);
            st_AscLift.MaxNum = 300;
            st_AscLift.MinNum = -300;
            st_AscLift.Name = "";
            st_AscLift.OtherTip = null;
            st_AscLift.Size = new Size(65, 23);
            st_AscLift.TabIndex = 22;
            st_AscLift.Text = "";
            st_AscLift.TextAlign = HorizontalAlignment.Center;
            // 
            // gB_Down
            // 
            gB_Down.Controls.Add(st_anchLenFactor);
            gB_Down.Controls.Add(cB_down);
            gB_Down.Controls.Add(lb_anchLenFactor);
            gB_Down.Location = new Point(20, 150);
            gB_Down.Name = "";
            gB_Down.Size = new Size(120, 100);
            gB_Down.TabIndex = 23;
            gB_Down.TabStop = false;
            gB_Down.Text = "";
            // 
            // st_anchLenFactor
            // 
            st_anchLenFactor.DefaultTxt = "";
            st_anchLenFactor.Font = new Font("", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            st_anchLenFactor.InputType = SetupEnum.Num;
            st_anchLenFactor.Location = new Point(24, 71);
            st_anchLenFactor.MaxNum = 20;
            st_anchLenFactor.MinNum = -20;
            st_anchLenFactor.Name = "";
            st_anchLenFactor.OtherTip = null;
            st_anchLenFactor.Size = new Size(65, 23);
            st_anchLenFactor.TabIndex = 26;
            st_anchLenFactor.Text = "";
            st_anchLenFactor.TextAlign = HorizontalAlignment.Center;
            // 
            // gB_Param
            // 
            gB_Param.Controls.Add(cB_FrameUp);
            gB_Param.Controls.Add(st_EvNum2);
            gB_Param.Controls.Add(lb_EvNum2);
            gB_Param.Controls.Add(cB_MaiDown);
            gB_Param.Controls.Add(st_LocUnReb1);
            gB_Param.Controls.Add(lb_LocUnReb1);
            gB_Param.Controls.Add(rb_UsePlBr);
            gB_Param.Controls.Add(cb_FramUnReb);
            gB_Param.Location = new Point(146, 11);
            gB_Param.Name = "";
            gB_Param.Size = new Size(145, 177);
            gB_Param.TabIndex = 23;
            gB_Param.TabStop = false;
            gB_Param.Text = "";
            // 
            // cB_FrameUp
            // 
            cB_FrameUp.AutoSize = true;
            cB_FrameUp.Checked = true;
            cB_FrameUp.CheckState = CheckState.Checked;
            cB_FrameUp.Font = new Font("", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            cB_FrameUp.Location = new Point(11, 155);
            cB_FrameUp.Name = "";
            cB_FrameUp.Size = new Size(96, 18);
            cB_FrameUp.TabIndex = 21;
            cB_FrameUp.Text = "";
            cB_FrameUp.UseVisualStyleBackColor = true;
            // 
            // st_EvNum2
            // 
            st_EvNum2.DefaultTxt = "";
            st_EvNum2.Font = new Font("", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            st_EvNum2.InputType = SetupEnum.Num;
            st_EvNum2.Location = new Point(55, 48);
            st_EvNum2.MaxNum = 3000;
            st_EvNum2.MinNum = 0;
            st_EvNum2.Name = "";
            st_EvNum2.OtherTip = null;
            st_EvNum2.Size = new Size(65, 23);
            st_EvNum2.TabIndex = 15;
            st_EvNum2.Text = "";
            st_EvNum2.TextAlign = HorizontalAlignment.Center;
            // 
            // st_LocUnReb1
            // 
            st_LocUnReb1.DefaultTxt = "";
            st_LocUnReb1.Font = new Font("", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            st_LocUnReb1.InputType = SetupEnum.Num;
            st_LocUnReb1.Location = new Point(55, 20);
            st_LocUnReb1.MaxNum = 3000;
            st_LocUnReb1.MinNum = 0;
            st_LocUnReb1.Name = "";
            st_LocUnReb1.OtherTip = null;
            st_LocUnReb1.Size = new Size(65, 23);
            st_LocUnReb1.TabIndex = 14;
            st_LocUnReb1.Text = "";
            st_LocUnReb1.TextAlign = HorizontalAlignment.Center;
            // 
            // rb_FrameLift
            // 
            rb_FrameLift.AutoSize = true;
            rb_FrameLift.Checked = true;
            rb_FrameLift.CheckState = CheckState.Checked;
            rb_FrameLift.Font = new Font("", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            rb_FrameLift.Location = new Point(157, 225);
            rb_FrameLift.Name = "";
            rb_FrameLift.Size = new Size(96, 18);
            rb_FrameLift.TabIndex = 24;
            rb_FrameLift.Text = "";
            rb_FrameLift.UseVisualStyleBackColor = true;
            // 
            // bt_Yes
            // 
            bt_Yes.BackColor = SystemColors.ButtonFace;
            bt_Yes.Font = new Font("", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            bt_Yes.Location = new Point(65, 259);
            bt_Yes.Name = "";
            bt_Yes.Size = new Size(78, 34);
            bt_Yes.TabIndex = 25;
            bt_Yes.Text = "";
            bt_Yes.UseVisualStyleBackColor = false;
            bt_Yes.Click += new EventHandler(Yes_Click);
            // 
            // cB_OutRebName
            // 
            cB_OutRebName.AutoSize = true;
            cB_OutRebName.Checked = true;
            cB_OutRebName.CheckState = CheckState.Checked;
            cB_OutRebName.Font = new Font("", 10.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            cB_OutRebName.Location = new Point(157, 201);
            cB_OutRebName.Name = "";
            cB_OutRebName.Size = new Size(75, 18);
            cB_OutRebName.TabIndex = 26;
            cB_OutRebName.Text = "";
            cB_OutRebName.UseVisualStyleBackColor = true;
            // 
            // OutBook
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(309, 301);
            Controls.Add(cB_OutRebName);
            Controls.Add(bt_Yes);
            Controls.Add(rb_FrameLift);
            Controls.Add(gB_Param);
            Controls.Add(gB_Down);
            Controls.Add(gB_Up);
            Controls.Add(bt_OK);
            MaximizeBox = false;
            MaximumSize = new Size(325, 340);
            MinimizeBox = false;
            MinimumSize = new Size(325, 340);
            Name = "";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "";
            gB_Up.ResumeLayout(false);
            gB_Up.PerformLayout();
            gB_Down.ResumeLayout(false);
            gB_Down.PerformLayout();
            gB_Param.ResumeLayout(false);
            gB_Param.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
