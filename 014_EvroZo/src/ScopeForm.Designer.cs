using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvroZo
{
	public partial class ScopeForm : Form
	{
		#region Designer
		private System.ComponentModel.IContainer components = null;
		private DataGridView dataGridView1;
		private DataGridViewTextBoxColumn strCol;
		private DataGridViewTextBoxColumn shapeCol;
		//快捷選單
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem elementForm;
		private System.Windows.Forms.ToolStripMenuItem faceForm;
		private System.Windows.Forms.ToolStripMenuItem actionForm;
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
			dataGridView1 = new DataGridView();
			strCol = new DataGridViewTextBoxColumn();
			shapeCol = new DataGridViewTextBoxColumn();
			//快捷選單
			contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
			elementForm = new System.Windows.Forms.ToolStripMenuItem();
			faceForm = new System.Windows.Forms.ToolStripMenuItem();
			actionForm = new System.Windows.Forms.ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			//this
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			//dataGridView1
			dataGridView1.AllowUserToResizeRows = false;
			dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			dataGridView1.BackgroundColor = Color.White;
			dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = SystemColors.Control;
			dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
			dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
				strCol,
				shapeCol});
			dataGridView1.ContextMenuStrip = contextMenuStrip1;
			dataGridView1.Dock = DockStyle.Fill;
			dataGridView1.Location = new Point(0, 0);
			dataGridView1.MultiSelect = false;
			dataGridView1.Name = "dataGridView1";
			dataGridView1.RowHeadersVisible = false;
			dataGridView1.RowTemplate.DefaultCellStyle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			dataGridView1.RowTemplate.Height = 23;
			dataGridView1.SelectionMode = DataGridViewSelectionMode.CellSelect;
			dataGridView1.Size = new Size(248, 247);
			dataGridView1.TabIndex = 0;
			//strCol
			dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			strCol.DefaultCellStyle = dataGridViewCellStyle2;
			strCol.FillWeight = 101.5228F;
			strCol.HeaderText = "區塊描述";
			strCol.MaxInputLength = 20;
			strCol.Name = "strCol";
			strCol.SortMode = DataGridViewColumnSortMode.NotSortable;
			//shapeCol
			dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			shapeCol.DefaultCellStyle = dataGridViewCellStyle3;
			shapeCol.FillWeight = 98.47716F;
			shapeCol.HeaderText = "形狀";
			shapeCol.MaxInputLength = 20;
			shapeCol.Name = "shapeCol";
			shapeCol.SortMode = DataGridViewColumnSortMode.NotSortable;
			//快捷選單
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				elementForm,
				faceForm,
				actionForm});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(113, 70);
			this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(contextMenuStrip1_Opening);
			//刪除框格
			this.elementForm.Name = "elementForm";
			this.elementForm.Size = new System.Drawing.Size(112, 22);
			this.elementForm.Text = "刪除(&D)";
			this.elementForm.Click += new System.EventHandler(menuItem1_Click);
			//和上一格交換
			this.faceForm.Name = "faceForm";
			this.faceForm.Size = new System.Drawing.Size(112, 22);
			this.faceForm.Text = "向上交換(&U)";
			this.faceForm.Click += new System.EventHandler(menuItem2_Click);
			//和下一格交換
			this.actionForm.Name = "actionForm";
			this.actionForm.Size = new System.Drawing.Size(112, 22);
			this.actionForm.Text = "向下交換(&D)";
			this.actionForm.Click += new System.EventHandler(menuItem3_Click);
			//ScopeForm
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(248, 247);
			this.Controls.Add(this.dataGridView1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SCOPE09";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "放大字型形態";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSetting_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			//ContextMenuStrip1
			contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
