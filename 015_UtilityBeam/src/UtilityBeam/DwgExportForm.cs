/*
 * Exports a list of beams to a DWG drawing from a small progress window. Clicking the export
 * button disables both buttons and runs the whole export on the UI thread. It asks for a target
 * file, orders the beams, lets each beam decide its type and draw its labels into one shared Snow
 * geometry, then saves that geometry and closes. SetToInvisible is called between steps to update
 * the status text and progress bar and to keep the window responsive.
 */
using Snow;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace UtilityBeam
{
    /// <summary>
    /// 出梁板图命令窗底图操作
    /// </summary>
    public class DwgExportForm : System.Windows.Forms.Form
    {
        private string nowFloorName;
        /// <summary>
        /// The beams to export, as passed to the constructor; the parameterless constructor leaves
        /// this null.
        /// </summary>
        private List<RooGarvoria> luomao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string iFileName;
        /// <summary>
        /// Used as the file name the save dialog suggests.
        /// </summary>
        internal string DefaultFileName
        {
            get { return this.iFileName; }
            set { this.iFileName = value; }
        }
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel mengPan;

        private System.Windows.Forms.Label shifou;

        private System.Windows.Forms.ProgressBar progre;
        private System.Windows.Forms.Button btnToDwg;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtQuJian;
        private System.Windows.Forms.CheckBox chkZhuanZhe;
        private void SetToInvisible(string a, int b, int c, int d = 100)
        {
            this.shifou.Text = a;
            // The bar only moves for 1..b; for example with b = 5, c = 0 (start) and c = 6
            // (finish) change only the text.
            if (c > 0 && c <= b)
            {
                this.progre.Maximum = b;
                this.shifou.Text += string.Format("[{0}/{1}]", b, c);
                this.progre.Value = c;
            }
            this.shifou.Refresh();
            this.progre.Refresh();
            // Pumps window messages so the label and bar repaint during the export. The sleep then
            // pauses d ms, so the beam loop adds about 100 ms per beam.
            Application.DoEvents();
            Thread.Sleep(d);
        }
        // 构造函数
        internal DwgExportForm(List<RooGarvoria> data, string NoPara)
        {
            this.nowFloorName = null;
            this.luomao = null;
            // The default name carries a timestamp down to the minute, so two exports in the same
            // minute suggest the same name.
            this.iFileName = "梁板钢筋识图_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm");
            this.components = null;
            this.InitializeComponent();
            luomao = data;
            // Compared against "单根详图出图" during export to choose single-detail mode.
            nowFloorName = NoPara;

            this.shifou.Text = "准备数据";
        }
        // 构造函数
        public DwgExportForm()
        {
            this.nowFloorName = null;
            this.luomao = null;
            this.iFileName = "梁板钢筋识图_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm");
            this.components = null;
            this.InitializeComponent();

        }
        // 方法 - 资源清理(DISPOSE)
        /// <summary>
        /// 资源清理
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.mengPan = new System.Windows.Forms.Panel();
            shifou = new System.Windows.Forms.Label();
            progre = new System.Windows.Forms.ProgressBar();
            btnToDwg = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            txtQuJian = new System.Windows.Forms.TextBox();
            chkZhuanZhe = new System.Windows.Forms.CheckBox();
            this.mengPan.SuspendLayout();
            base.SuspendLayout();
            this.mengPan.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.mengPan.BackColor = System.Drawing.SystemColors.MenuHighlight;
            this.mengPan.Controls.Add(this.shifou);
            this.mengPan.Location = new System.Drawing.Point(0, 1);
            this.mengPan.Name = "mengPan";
            this.mengPan.Size = new System.Drawing.Size(354, 43);
            this.mengPan.TabIndex = 6;
            this.shifou.AutoSize = true;
            this.shifou.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.shifou.ForeColor = Color.DarkSlateBlue;
            this.shifou.Location = new System.Drawing.Point(2, 12);
            this.shifou.Name = "shifou";
            this.shifou.Size = new System.Drawing.Size(72, 16);
            this.shifou.TabIndex = 3;
            this.shifou.Text = "进度条提醒";
            this.progre.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.progre.Location = new System.Drawing.Point(12, 52);
            this.progre.Name = "progressBar1";
            this.progre.Size = new System.Drawing.Size(330, 34);
            this.progre.TabIndex = 5;
            this.btnToDwg.Location = new System.Drawing.Point(82, 130);
            this.btnToDwg.Name = "btnToDwg";
            this.btnToDwg.Size = new System.Drawing.Size(75, 23);
            this.btnToDwg.TabIndex = 7;
            this.btnToDwg.Text = "开始出图";
            this.btnToDwg.UseVisualStyleBackColor = true;
            this.btnToDwg.Click += new System.EventHandler(this.btnToDwg_Click);
            this.btnCancel.Location = new System.Drawing.Point(178, 130);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(47, 101);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 9;
            this.label1.Text = "输出间距:";
            this.txtQuJian.Location = new System.Drawing.Point(112, 98);
            this.txtQuJian.Name = "txtQuJian";
            this.txtQuJian.Size = new System.Drawing.Size(65, 21);
            this.txtQuJian.TabIndex = 10;
            this.txtQuJian.Text = "3500";
            this.chkZhuanZhe.AutoSize = true;
            this.chkZhuanZhe.Checked = true;
            this.chkZhuanZhe.CheckState = CheckState.Checked;
            this.chkZhuanZhe.Location = new System.Drawing.Point(204, 101);
            this.chkZhuanZhe.Name = "chkZhuanZhe";
            this.chkZhuanZhe.Size = new System.Drawing.Size(84, 16);
            this.chkZhuanZhe.TabIndex = 11;
            this.chkZhuanZhe.Text = "自动转折梁";
            this.chkZhuanZhe.UseVisualStyleBackColor = true;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(354, 161);
            base.Controls.Add(this.chkZhuanZhe);
            base.Controls.Add(this.txtQuJian);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnToDwg);
            base.Controls.Add(this.mengPan);
            base.Controls.Add(this.progre);
            base.MaximizeBox = false;
            base.MaximumSize = new System.Drawing.Size(370, 200);
            base.MinimizeBox = false;
            base.MinimumSize = new System.Drawing.Size(370, 200);
            base.Name = "ToDwg";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "梁板钢筋识图2020";
            this.mengPan.ResumeLayout(false);
            this.mengPan.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// 出梁板图
        /// </summary>
        private void outputliangban()
        {
            int count = luomao.Count;
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            string text = Application.StartupPath + "\\出图";
            if (!Directory.Exists(text))
            {
                Directory.CreateDirectory(text);
            }

            this.SetToInvisible("正在转化平面图和详图为梁图元...", count, 0, 100);

            saveFileDialog.Filter = "DWG图形文件(*.dwg)|*.dwg";
            saveFileDialog.InitialDirectory = text;
            //设置默认的文件名
            saveFileDialog.FileName = DefaultFileName;
            // A cancelled dialog re-enables the buttons so the user can retry. Every path that
            // goes on to save ends by closing the form instead.
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                this.btnToDwg.Enabled = true;
                this.btnCancel.Enabled = true;
                return;
            }
            int num = 3500;
            // A non-numeric entry makes TryParse set num to 0, which is then raised to 2000; for
            // example, 1500 becomes 2000 and 3500 stays 3500.
            int.TryParse(this.txtQuJian.Text, out num);
            if (num < 2000) num = 2000;
            text = saveFileDialog.FileName;
            if (text.Trim() == "")
            {
                this.btnToDwg.Enabled = true;
                this.btnCancel.Enabled = true;
                return;
            }
            // Beams with a code come first, in text order. Beams without a code follow, in order
            // of beamFocus.GetSortKey().
            var tempGarvoria = luomao.Where(F => !string.IsNullOrEmpty(F.BianHao)).ToList();
            if (tempGarvoria.Count > 1) tempGarvoria.Sort((a, b) => { return Grand.Text.SortText(a.BianHao, b.BianHao); });
            var tempGarvoria2 = luomao.Where(F => string.IsNullOrEmpty(F.BianHao)).ToList();
            if (tempGarvoria2.Count > 1) tempGarvoria2 = tempGarvoria2.OrderBy(F => F.beamFocus.GetSortKey()).ToList();
            tempGarvoria.AddRange(tempGarvoria2);

            Snow.Geometry geo = Snow.Geometry.Get_DWG_Geometry();

            SetToInvisible("正在生成梁平法钢筋图...", count, 0, 1000);
            // In single-detail mode no LinMao is passed to CreateGarvoria.
            var LinMao = nowFloorName=="单根详图出图" ?null :luomao[0].GetWuMian();
            VerClass.IsBusy = true;
            for (int i = 0; i < tempGarvoria.Count; i++)
            {
                // Progress counts against the original beam count, not tempGarvoria, which can
                // shrink as linked beams are removed.
                this.SetToInvisible("正在添加梁图元...", count, i + 1, 100);
                RooGarvoria dGarvoria = tempGarvoria[i];
                if (dGarvoria.editor == null) continue; 
                // Skip beams whose editor holds neither entities nor a split beam.
                if ((dGarvoria.editor == null || dGarvoria.editor.GetEntities() == null || dGarvoria.editor.GetEntities().Count == 0) && dGarvoria.editor.SplitBeam == null) continue;
                IGarvoriaType iGarvoriaType = IGarvoriaType.未知;
                
                    // A split beam marks a regular beam directly, without calling CreateGarvoria.
                    if (dGarvoria.editor != null&&dGarvoria.editor.SplitBeam!=null)
                    {
                        iGarvoriaType = IGarvoriaType.常规梁;
                    }
                    else
                    {

                        //获取梁图元及判断属于哪一种钢筋信息图元
                        iGarvoriaType = dGarvoria.CreateGarvoria(LinMao);
                  
                }
                if (iGarvoriaType == IGarvoriaType.未知) continue;
                // Keeps the beam's own quantity so the merged sum added below is only temporary.
                int sGarvoria = dGarvoria.GarvoriaSL;

                if (iGarvoriaType == IGarvoriaType.常规梁)
                {
                    // Linked beams are removed from tempGarvoria so they are not drawn as separate
                    // entries. Their GarvoriaSL is added to this beam for the drawing only.
                    List<RooGarvoria> garvoriaList = dGarvoria.FindConnectedBeams(tempGarvoria);
                    if (garvoriaList != null && garvoriaList.Count > 0)
                    {
                        dGarvoria.GarvoriaSL += garvoriaList.Sum(F => F.GarvoriaSL);
                        // Beams removed here drop out of the list before the loop reaches them, so
                        // they are neither drawn nor merged again.
                        garvoriaList.ForEach(F => tempGarvoria.Remove(F));  //移除 后面不在处理
                    }
                }
                else if (iGarvoriaType == IGarvoriaType.屋面折梁)
                {
                    // The list slot receives a copy, while the original object is the one drawn
                    // and restored below.
                    tempGarvoria[i] = (RooGarvoria)dGarvoria.Copy();
                }

                double translate = dGarvoria.DrawBeamLabels(geo, iGarvoriaType, num, chkZhuanZhe.Checked);
                // Shifts the shared geometry by the offset the beam's drawing returns, so the next
                // beam is drawn past this one rather than on top of it.
                geo.Translated(new Grand.Point3d(0, translate, 0));
                // Restore the beam's own GarvoriaSL after the merged total has been drawn.
                dGarvoria.GarvoriaSL = sGarvoria;
            }
            VerClass.IsBusy = false;
            // Saves to the path chosen in the dialog. The 出图 folder only supplies the dialog's
            // starting directory.
            Snow.Geometry.Save_DWG_Geometry(geo, text);

            SetToInvisible("梁钢筋识图完成！", count, count + 1, 1500);

            this.Close();
        }
        private void btnToDwg_Click(object sender, EventArgs e)
        {
            // The buttons are disabled because DoEvents during the export would otherwise let a
            // second click start another run.
            this.btnToDwg.Enabled = false;
            this.btnCancel.Enabled = false;
            outputliangban();
        }
        //方法 - 按钮单击(CLICK)
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
