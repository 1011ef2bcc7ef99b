using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UtilityBeam.A常规梁
{
    partial class RebarSizeColl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvRebars = new System.Windows.Forms.DataGridView();
            this.colColor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRebar = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLeftCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMiddleCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRightCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmbShowType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.menuCell = new System.Windows.Forms.ContextMenuStrip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgvRebars)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvRebars
            // 
            this.dgvRebars.AllowUserToAddRows = false;
            this.dgvRebars.AllowUserToDeleteRows = false;
            this.dgvRebars.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvRebars.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvRebars.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvRebars.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvRebars.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colColor,
            this.colRebar,
            this.colLeftCount,
            this.colMiddleCount,
            this.colRightCount});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvRebars.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvRebars.Location = new System.Drawing.Point(1, 32);
            this.dgvRebars.Name = "dtgjsr";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvRebars.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvRebars.RowHeadersWidth = 25;
            this.dgvRebars.RowTemplate.Height = 23;
            this.dgvRebars.Size = new System.Drawing.Size(308, 476);
            this.dgvRebars.TabIndex = 6;
            this.dgvRebars.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.celss_CellClick);
            this.dgvRebars.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.celss_CellEndEdit);
            this.dgvRebars.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.celss_CellEnter);
            this.dgvRebars.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.celss_CellMouseDown);
            // 
            // colColor
            // 
            this.colColor.HeaderText = "颜色";
            this.colColor.Name = "hpalbq";
            this.colColor.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colColor.Width = 50;
            // 
            // colRebar
            // 
            this.colRebar.HeaderText = "钢筋";
            this.colRebar.Name = "hpalbr";
            this.colRebar.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colRebar.Width = 40;
            // 
            // colLeftCount
            // 
            this.colLeftCount.HeaderText = "左支数";
            this.colLeftCount.Name = "hpalbs";
            this.colLeftCount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colLeftCount.Width = 50;
            // 
            // colMiddleCount
            // 
            this.colMiddleCount.HeaderText = "中间支数";
            this.colMiddleCount.Name = "hpalbt";
            this.colMiddleCount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colMiddleCount.Width = 80;
            // 
            // colRightCount
            // 
            this.colRightCount.HeaderText = "右支数";
            this.colRightCount.Name = "hpalbu";
            this.colRightCount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colRightCount.Width = 50;
            // 
            // cmbShowType
            // 
            this.cmbShowType.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbShowType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbShowType.FormattingEnabled = true;
            this.cmbShowType.Items.AddRange(new object[] {
            "全部",
            "水平筋",
            "腰筋",
            "下部筋",
            "箍筋"});
            this.cmbShowType.Location = new System.Drawing.Point(71, 6);
            this.cmbShowType.Name = "cmb_lxturtk";
            this.cmbShowType.Size = new System.Drawing.Size(121, 20);
            this.cmbShowType.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "显示类型";
            // 
            // menuCell
            // 
            this.menuCell.Name = "xteyu";
            this.menuCell.Size = new System.Drawing.Size(61, 4);
            this.menuCell.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuCell_ItemClicked);
            // 
            // RebarSizeColl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(313, 510);
            this.Controls.Add(this.dgvRebars);
            this.Controls.Add(this.cmbShowType);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RebarSizeColl";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "尺寸锁定";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.dgvRebars)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DataGridView dgvRebars;
        private ComboBox cmbShowType;
        private Label label1;
        private ContextMenuStrip menuCell;
        private DataGridViewTextBoxColumn colColor;
        private DataGridViewTextBoxColumn colRebar;
        private DataGridViewTextBoxColumn colLeftCount;
        private DataGridViewTextBoxColumn colMiddleCount;
        private DataGridViewTextBoxColumn colRightCount;
    }
}
