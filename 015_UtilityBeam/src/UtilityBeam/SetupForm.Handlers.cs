/*
 * Handles the rebar configuration dialog: filling the rebar grid, the right-click menu for the
 * grid, drawing the owner-drawn combo items, checking text input, and choosing formulas, tables
 * and lap grades. The handlers read and write the shared BeamSettings.GeometryHelpers.Setup object
 * and the Settings.Default store. Edits to stored tables and formulas happen on copies or through
 * modal dialogs, and are written back only when the dialog returns OK. Right-click state and
 * pre-edit text are kept in form fields (pendingCount, savedIndex, lastValidText). The right-click
 * handler and the Enter handler must run before the handlers that read those fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Etable;
using Snowe;
using UtilityBeam.Properties;
using System.Text.RegularExpressions;
using System.Drawing.Drawing2D;

namespace UtilityBeam
{
    /// <summary>
    /// 钢筋材料单配置页面
    /// </summary>
    public partial class SetupForm : Form
    {
        #region 钢筋表配置部分代码
        #region 配置面板显示事件

        /// <summary>
        /// 钢筋表格初始化数据
        /// </summary>
        /// <param name="List"></param>
        private void FillBeamRows(string[] List)
        {
            // Clearing first means each call replaces the grid contents rather than appending to
            // them.
            ResultGrid.Rows.Clear();
            for (int i = 0; i < List.Length; i++)
            {
                // Each entry must have at least four ';'-separated fields, and the third field
                // must have at least three characters. Otherwise the indexing below throws.
                string[] param = List[i].Split(';');
                DataGridViewRow line = new DataGridViewRow();
                line.CreateCells(this.ResultGrid);
                line.Cells[0].Value = param[0];
                line.Cells[1].Value = param[1];
                // Each of the first three characters of field 2 is parsed as a single digit and
                // cast to BeamJieTouEnum. Its member name goes into the cell. For example,
                // "x;y;012;z" puts the names of members 0, 1 and 2 into cells 2, 3 and 4.
                line.Cells[2].Value = ((BeamJieTouEnum)byte.Parse(param[2][0].ToString())).ToString();
                line.Cells[3].Value = ((BeamJieTouEnum)byte.Parse(param[2][1].ToString())).ToString();
                line.Cells[4].Value = ((BeamJieTouEnum)byte.Parse(param[2][2].ToString())).ToString();
                line.Cells[5].Value = param[3];
                this.ResultGrid.Rows.Add(line);
            }
        }
        /// <summary>
        /// 保存显示设置并关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveAndClose(object sender, EventArgs e)
        {
            // Only the isReady flag is stored here. The setting is assigned but not saved in this
            // method.
            Settings.Default.ShowSet = isReady;
            this.Close();
        }
        /// <summary>
        /// 纵筋等级钢筋配置点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowLapZqPanel(object sender, EventArgs e)
        {
            // The shared Panel_lae is moved to just below the longitudinal-bar text box, so one
            // panel serves both text boxes.
            Panel_lae.Location = new Point(textBox_lae_zq.Location.X + 9, textBox_lae_zq.Location.Y + 30);
            // The label text has the form "<grade>级<size>". Splitting on "级" gives both parts, so
            // "X级Y" selects X and Y in the two combo boxes.
            string[] th = label_lae_kzt1.Text.Split(new string[] { "级" }, StringSplitOptions.RemoveEmptyEntries);
            if (th.Length == 2)
            {
                ComboBox_kz.SelectedItem = (object)th[0];
                ComboBox_tong.SelectedItem = (object)th[1];
            }
            else
            {
                // When the label does not split into exactly two parts, the code tries to select
                // the item equal to the integer 1.
                ComboBox_kz.SelectedItem = (object)1;
                ComboBox_tong.SelectedItem = (object)1;
            }
            Panel_lae.Visible = true;
            // Tag 1 tells ApplySelection to write the result to the longitudinal-bar fields.
            Panel_lae.Tag = (object)1;
        }
        /// <summary>
        /// 箍筋等级钢筋配置点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowLapLbPanel(object sender, EventArgs e)
        {
            // Same as ShowLapZqPanel, except that the panel is placed under the stirrup text box
            // and Tag 2 sends the result to the stirrup fields.
            Panel_lae.Location = new Point(textBox_lae_lb.Location.X + 9, textBox_lae_lb.Location.Y + 30);
            string[] th = label_lae_kzt2.Text.Split(new string[] { "级" }, StringSplitOptions.RemoveEmptyEntries);
            if (th.Length == 2)
            {
                ComboBox_kz.SelectedItem = (object)th[0];
                ComboBox_tong.SelectedItem = (object)th[1];
            }
            else
            {
                ComboBox_kz.SelectedItem = (object)1;
                ComboBox_tong.SelectedItem = (object)1;
            }
            Panel_lae.Visible = true;
            Panel_lae.Tag = (object)2;
        }
        //纵筋、箍筋等级钢筋确定
        private void ApplySelection(object sender, EventArgs e)
        {
            // The panel is hidden first, so it closes even when nothing was chosen and the method
            // returns early.
            Panel_lae.Visible = false;
            if (
                ComboBox_kz.SelectedIndex == -1 ||
                ComboBox_tong.SelectedIndex == -1
                )
                return;
            // DataGridHelper.GetLab is given the 1-based position of the grade, not its text. For
            // example, the third item gives "3".
            string jb = (ComboBox_kz.SelectedIndex + 1) + "";
            string rebarSize = ComboBox_tong.SelectedItem.ToString();
            string lab = DataGridHelper.GetLab(jb, rebarSize);
            // jb is then reused to hold the displayed grade text, which the label and the "I" test
            // below need.
            jb = ComboBox_kz.SelectedItem.ToString();
            // The cast unboxes an int, so ShowLapZqPanel or ShowLapLbPanel must have set Tag
            // before this runs.
            if ((int)Panel_lae.Tag == 1)
            {
                this.textBox_lae_zq.Text = lab;
                this.label_lae_kzt1.Text = jb + "级" + rebarSize;
            }
            else if ((int)Panel_lae.Tag == 2)
            {
                this.textBox_lae_lb.Text = lab;
                this.label_lae_kzt2.Text = jb + "级" + rebarSize;
                string tbkzt = this.GuJinJiaMiQuBox.Text;
                // For the stirrup grade, grade "I" forces the densification box to "PQ50" and any
                // other grade forces it to "PQ28". The box turns red only when its value actually
                // changed.
                if (jb == "I")
                {
                    if (tbkzt != "PQ50")
                    {
                        this.GuJinJiaMiQuBox.Text = "PQ50";
                        this.GuJinJiaMiQuBox.ForeColor = System.Drawing.Color.Red;
                    }
                }
                else
                {
                    if (tbkzt != "PQ28")
                    {
                        this.GuJinJiaMiQuBox.Text = "PQ28";
                        this.GuJinJiaMiQuBox.ForeColor = System.Drawing.Color.Red;
                    }
                }
            }
        }
        /// <summary>
        /// 一排纵筋下料公式设置点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditExtension1(object sender, EventArgs e)
        {
            // SetupFormPai returns the new formula only for "<D>" formulas. Otherwise it keeps the
            // old value and only updates the text box.
            BeamSettings.GeometryHelpers.Setup.MJ_YanShen1 = 
                SetupFormPai(1, BeamSettings.GeometryHelpers.Setup.MJ_YanShen1, this.textBox_yanshenLen_1);
        }
        /// <summary>
        /// 二排纵筋下料公式设置点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditExtension2(object sender, EventArgs e)
        {

           BeamSettings.GeometryHelpers.Setup.MJ_YanShen2 =
                SetupFormPai(1, BeamSettings.GeometryHelpers.Setup.MJ_YanShen2, this.textBox_yanshenLen_2);

        }
        /// <summary>
        /// 其余纵筋下料公式设置点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditExtensionN(object sender, EventArgs e)
        {
            BeamSettings.GeometryHelpers.Setup.MJ_YanShenN =
                SetupFormPai(1, BeamSettings.GeometryHelpers.Setup.MJ_YanShenN, this.textBox_yanshenLen_n);

        }

        /// <summary>
        /// Opens the formula dialog and returns the value to store for formula. Cancel returns
        /// formula unchanged.
        /// </summary>
        private string SetupFormPai(int type, string formula, MaskedTextBox tb)
        {
            // Every caller passes type 1, so the caption is "绘图标准公式1". Types above 2 leave the
            // number off.
            string StringOfCaller = string.Format("绘图标准公式{0}", (type > 2 ? "" : type.ToString()));
            // When the text box is disabled, it only shows the placeholder text, so the dialog is
            // given the stored formula instead.
            SetupFormPai sf = new SetupFormPai(StringOfCaller, tb.Enabled ? tb.Text : formula);
            if (sf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string spa = sf.GetText;
                // A result starting with "<D>" is kept whole in the returned setting. The box
                // shows a fixed placeholder and is disabled, so later edits go through this
                // dialog.
                if (spa.StartsWith("<D>"))
                {
                    tb.Text = "自定义无底筋";
                    tb.Enabled = false;
                    formula = spa;
                }
                else
                {
                    // Any other result lives only in the text box, which is enabled again. The
                    // returned formula stays at its previous value.
                    tb.Text = spa;
                    tb.Enabled = true;
                }
            }
            return formula;
        }


        /// <summary>
        /// 延伸率设置按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditYjTable(object sender, EventArgs e)
        {
            // The table editor works on a copy, or on a new table when none is stored, so Cancel
            // leaves the stored table untouched.
            TableClass TC = BeamSettings.GeometryHelpers.Setup.yj_Table == null ? new TableClass() : BeamSettings.GeometryHelpers.Setup.yj_Table.Copy();
            TableForm tf = new TableForm(TC, "实际纵筋锚圤板撦延伸长度比例设置");
            if (tf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                BeamSettings.GeometryHelpers.Setup.yj_Table = tf.TClass;
            }
        }
        private void HandleNoOp(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 搭接面积设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditGjTable(object sender, EventArgs e)
        {
            
            // The table editor works on a copy, just as in EditYjTable, and the stored table is
            // replaced only on OK.
            TableClass TC = BeamSettings.GeometryHelpers.Setup.gj_Table == null ? new TableClass() : BeamSettings.GeometryHelpers.Setup.gj_Table.Copy();
            
            TableForm tf = new TableForm(TC, "钢筋搭接区分批截面积的百分率设置");
            if (tf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                BeamSettings.GeometryHelpers.Setup.gj_Table = tf.TClass;
            }
        }
        /// <summary>
        /// 基础梁一排纵筋下料公式设置点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditJclExtension1(object sender, EventArgs e)
        {

            // Works like EditExtension1, but for the foundation-beam formula and its text box.
            BeamSettings.GeometryHelpers.Setup.DJ_YanShen1 =
                    SetupFormPai(1, BeamSettings.GeometryHelpers.Setup.DJ_YanShen1, this.textBox_jcl_yanshenLen_1);

            
        }
        /// <summary>
        /// 基础梁二排纵筋下料公式设置点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditJclExtension2(object sender, EventArgs e)
        {

            BeamSettings.GeometryHelpers.Setup.DJ_YanShen2 =
                SetupFormPai(1, BeamSettings.GeometryHelpers.Setup.DJ_YanShen2, this.textBox_jcl_yanshenLen_2);
        }
        /// <summary>
        /// 基础梁其余纵筋下料公式设置点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditJclExtensionN(object sender, EventArgs e)
        {
            BeamSettings.GeometryHelpers.Setup.DJ_YanShenN =
                SetupFormPai(1, BeamSettings.GeometryHelpers.Setup.DJ_YanShenN, this.textBox_jcl_yanshenLen_n);

        }

        #endregion
        #endregion

        #region 配置钢筋表格的右键菜单点击事件
        /// <summary>
        /// pendingCount and savedIndex were set by ShowCellMenu when the menu opened. A value of -1
        /// means the header row was clicked, so row actions are skipped.
        /// </summary>
        private void ColumnMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ColumnMenu.Close();
            string str = e.ClickedItem.Text;
            if (str == "删除选中行")
            {
                // The row removed is the right-clicked row, not the current selection.
                if (pendingCount >= 0) ResultGrid.Rows.RemoveAt(pendingCount);
            }
            else if (str == "插入新行")
            {
                if (pendingCount >= 0) ResultGrid.Rows.Insert(pendingCount);
            }
            else if (Enum.GetNames(typeof(BeamJieTouEnum)).Contains(str))
            {
                if (pendingCount >= 0)
                {
                    for (int i = 0; i < ResultGrid.SelectedCells.Count; i++)
                    {
                        string ColHeader = ResultGrid.Columns[ResultGrid.SelectedCells[i].ColumnIndex].HeaderText;
                        if (ColHeader == "级别" || ColHeader == "一级抗震" || ColHeader == "二级抗震" || ColHeader == "三级抗震" || ColHeader == "四级抗震")
                            ResultGrid.SelectedCells[i].Value = str;
                    }
                }
            }
        }
        #endregion

        #region 配置钢筋表格的右键菜单显示事件
        /// <summary>
        /// Only right clicks are handled. The clicked row and column are saved for
        /// ColumnMenu_ItemClicked.
        /// </summary>
        private void ShowCellMenu(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right) return;
            pendingCount = e.RowIndex;
            savedIndex = e.ColumnIndex;
            string ColHeader = savedIndex >= 0 ? ResultGrid.Columns[savedIndex].HeaderText : "";
            ColumnMenu.Items.Clear();
            // Column index -1 means the row header was clicked, so the menu offers row deletion
            // and insertion.
            if (savedIndex == -1)
            {
                ColumnMenu.Items.Add("删除选中行");
                ColumnMenu.Items.Add("插入新行");
            }
            else if (ColHeader == "级别" || ColHeader == "一级抗震" || ColHeader == "二级抗震")
            {
                ColumnMenu.Items.Add(BeamJieTouEnum.搭接.ToString());
                ColumnMenu.Items.Add(BeamJieTouEnum.套筒.ToString());
                ColumnMenu.Items.Add(BeamJieTouEnum.反丝套筒.ToString());
                ColumnMenu.Items.Add(BeamJieTouEnum.对焊.ToString());
                ColumnMenu.Items.Add(BeamJieTouEnum.单面焊.ToString());
                ColumnMenu.Items.Add(BeamJieTouEnum.双面焊.ToString());
            }
            // The menu opens at the cursor only when it has items, so right clicks on other
            // columns show nothing.
            if (ColumnMenu.Items.Count > 0)
                ColumnMenu.Show(Control.MousePosition.X, Control.MousePosition.Y);
        }
        #endregion

        #region 绘制钢筋表格中的样式事件
        /// <summary>
        /// Owner-draw handler that draws each combo item as a small blue polyline. The item index
        /// picks the shape.
        /// </summary>
        private void DrawGradeItem(object sender, DrawItemEventArgs e)
        {
            if ((e.State & DrawItemState.Selected) != 0)
            {
                // The selected item gets a vertical gradient fill and a border, inset 2 pixels
                // from the left and right edges.
                LinearGradientBrush br = new LinearGradientBrush(e.Bounds, Color.FromArgb(0xFF, 0xFB, 0xED), Color.FromArgb(0xFF, 0xEC, 0xB5), System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                Rectangle tr = new Rectangle(2, e.Bounds.Y, e.Bounds.Width - 4, e.Bounds.Height);
                e.Graphics.FillRectangle(br, tr);
                Pen p = new Pen(Color.FromArgb(0xE5, 0xC3, 0x65));
                e.Graphics.DrawRectangle(p, tr);
            }
            else
            {
                SolidBrush sb = new SolidBrush(Color.White);
                e.Graphics.FillRectangle(sb, e.Bounds);
            }
            int h = e.Index;
            // Index -1 is drawn as item 0.
            if (h == -1) h = 0;
            Point[] ps = null;
            int X1 = 7, X2 = 75;
            // Y1 is near the bottom of the item and Y2 near the top. For bounds Y=20 and
            // Height=16, Y2 is 24 and Y1 is 33, so item 0 runs from (7,33) up to (7,24) and then
            // right to (75,24).
            int Y2 = e.Bounds.Y + 4, Y1 = e.Bounds.Y + e.Bounds.Height - 3;
            if (h == 0)
                ps = new Point[] { new Point(X1, Y1), new Point(X1, Y2), new Point(X2, Y2) };
            else if (h == 1)
                ps = new Point[] { new Point(X1 + 13, Y1), new Point(X1, Y1), new Point(X1, Y2), new Point(X2, Y2) };
            else if (h == 2)
                ps = new Point[] { new Point(X1 + 13, Y1 - 10), new Point(X1 + 13, Y1), new Point(X1, Y1), new Point(X1, Y2), new Point(X2, Y2) };
            else if (h == 3)
                ps = new Point[] { new Point(X1 + 20, Y1 - 10), new Point(X1 + 10, Y1 - 10), new Point(X1 + 10, Y1), new Point(X1, Y1), new Point(X1, Y2), new Point(X2, Y2) };
            else if (h == 4)
                ps = new Point[] { new Point(X1 + 28, Y1 - 10), new Point(X1 + 18, Y1 - 10), new Point(X1 + 8, Y1), new Point(X1, Y1), new Point(X1, Y2), new Point(X2, Y2) };
            Pen p1 = new Pen(Color.Blue);
            p1.Width = 2;
            // DrawLines draws one connected line through the points in order, 2 pixels wide.
            e.Graphics.DrawLines(p1, ps);
        }
        #endregion

        #region 绘制颜色下拉项事件
        /// <summary>
        /// Owner-draw handler that fills each combo item with a colour chosen by its index.
        /// </summary>
        private void DrawColorItem(object sender, DrawItemEventArgs e)
        {
            int h = e.Index;
            // Index -1 is drawn as index 1 (yellow). Index 0 and any index above 6 keep the
            // default red.
            if (h == -1) h = 1;
            Color color = Color.Red;
            if (h == 1) color = Color.Yellow;
            else if (h == 2) color = Color.LawnGreen;
            else if (h == 3) color = Color.LightSkyBlue;
            else if (h == 4) color = Color.RoyalBlue;
            else if (h == 5) color = Color.Violet;
            else if (h == 6) color = Color.White;
            SolidBrush sb = new SolidBrush(color);
            e.Graphics.FillRectangle(sb, e.Bounds);
            if ((e.State & DrawItemState.Selected) != 0)
            {
                Point pt = new Point(e.Bounds.X + 3, e.Bounds.Y + 2);
                sb = new SolidBrush(Color.Black);
                // The selected item also shows its 1-based number in black. For example, index 2
                // (LawnGreen) is labelled "3".
                e.Graphics.DrawString((h + 1).ToString(), new Font("", 9f), sb, pt);
            }
            sb.Dispose();
        }
        #endregion

        #region 文本编辑验证事件

        /// <summary>
        /// 记录编辑前的文本
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CaptureText(object sender, EventArgs e)
        {
            // A single field holds the pre-edit text for every text box. This handler must run for
            // a box before its validation handler, or a failed check restores text from another
            // box.
            lastValidText = ((TextBoxBase)sender).Text;
        }
        /// <summary>
        /// 正整数验证
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ValidateDigits(object sender, CancelEventArgs e)
        {
            TextBoxBase tbx = (TextBoxBase)sender;
            // Digits only, with at least one nonzero digit. "007" and "12" pass, while "0", "000",
            // "" and "-5" are restored.
            if (!Regex.IsMatch(tbx.Text, @"^[0-9]*[1-9][0-9]*$", RegexOptions.IgnoreCase))
                RestoreCapturedText(tbx);
        }
        /// <summary>
        /// 正数验证
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ValidateDecimal(object sender, CancelEventArgs e)
        {
            TextBoxBase tbx = (TextBoxBase)sender;
            // Accepts positive decimals that have digits on both sides of any point. "0.5" and "3"
            // pass, while "0.0", "3." and ".5" are restored.
            if (!Regex.IsMatch(tbx.Text, @"^(([0-9]+\.[0-9]*[1-9][0-9]*)|([0-9]*[1-9][0-9]*\.[0-9]+)|([0-9]*[1-9][0-9]*))$", RegexOptions.IgnoreCase))
                RestoreCapturedText(tbx);
        }

        /// <summary>
        /// 钢筋等级验证
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ValidateOptionalPattern(object sender, CancelEventArgs e)
        {
            TextBoxBase tbx = (TextBoxBase)sender;
            // An empty or blank box counts as valid.
            if (tbx.Text.Trim() == "") return;
            // Case-insensitive: 1 to 6 letters, 2 digits, two letters, then a letter from A to E.
            // For example, "AB12CDE" passes.
            if (!Regex.IsMatch(tbx.Text, @"^[A-Z]{1,6}[0-9]{2}[A-Z][A-Z][A-E]$", RegexOptions.IgnoreCase))
                RestoreCapturedText(tbx);
        }
        /// <summary>
        /// 编码格式验证
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ValidateCode(object sender, CancelEventArgs e)
        {
            TextBoxBase tbx = (TextBoxBase)sender;
            if (!Regex.IsMatch(tbx.Text, "", RegexOptions.IgnoreCase))
                RestoreCapturedText(tbx);
        }
        /// <summary>
        /// 名称格式验证
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ValidateName(object sender, CancelEventArgs e)
        {
            TextBoxBase tbx = (TextBoxBase)sender;
            if (!Regex.IsMatch(tbx.Text, "", RegexOptions.IgnoreCase))
                RestoreCapturedText(tbx);
        }
        /// <summary>
        /// 配置钢筋等级验证
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ValidateRangeFormat(object sender, CancelEventArgs e)
        {
            TextBoxBase tbx = (TextBoxBase)sender;
            // Accepts one token, or two tokens joined by "+". Each token is 1 to 6 letters, 2
            // digits and a letter from A to E, case-insensitive. For example, "AB12C+DE34A"
            // passes.
            if (Regex.IsMatch(tbx.Text, @"^[A-Z]{1,6}[0-9]{2}[A-E](\+[A-Z]{1,6}[0-9]{2}[A-E])?$", RegexOptions.IgnoreCase))
                return;
            if (!Regex.IsMatch(tbx.Text, @"^[A-Z]{1,6}[0-9]{2}[A-E](\+[A-Z]{1,6}[0-9]{2}[A-E])?$", RegexOptions.IgnoreCase))
                RestoreCapturedText(tbx);
        }
        /// <summary>
        /// 恢复文本
        /// </summary>
        /// <param name="nx"></param>
        private void RestoreCapturedText(TextBoxBase nx)
        {
            // The validating event is not cancelled. The box gets its captured text back and focus
            // is moved back to it.
            nx.Text = lastValidText;
            nx.Focus();
        }
        #endregion

        #region 窗口关闭后恢复宿主窗口置顶
        private void RestoreTopMost(object sender, FormClosedEventArgs e)
        {
            // After this dialog closes, the form returned by VerClass.ActiveForm is set to TopMost
            // again, when it is not null.
            if (VerClass.ActiveForm != null)
                VerClass.ActiveForm.TopMost = true;
        }
        #endregion
        /// <summary>
        /// 禁用勾选框切换事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToggleLapFields(object sender, EventArgs e)
        {
            // Checked means disabled. Enabled boxes show the stored text settings, and disabled
            // ones show the numeric values through FormatLaeKz.
            bool flg = !cb_JinYong.Checked;
            // Both text boxes follow the check box together.
            this.textBox_lae_zq.Enabled = flg;
            this.textBox_lae_lb.Enabled = flg;
            if (flg)
            {
                // Nothing is written back to the settings here, so switching the check box off and
                // on replaces typed text with the stored strings.
                this.textBox_lae_zq.Text = BeamSettings.GeometryHelpers.Setup.CY_Lea_KZQZ_Str;
                this.textBox_lae_lb.Text = BeamSettings.GeometryHelpers.Setup.CY_Lea_KZLB_Str;
            }
            else
            {
                this.textBox_lae_zq.Text = FormatLaeKz(BeamSettings.GeometryHelpers.Setup.AnchorColumnFormula);
                this.textBox_lae_lb.Text = FormatLaeKz(BeamSettings.GeometryHelpers.Setup.AnchorBeamFormula);
            }
        }

        #region 释放窗口
        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created components and is disposed only when disposing
            // is true, before the base Form dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

    }

}
