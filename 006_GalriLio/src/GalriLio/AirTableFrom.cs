/*
 * A window that edits a Table2 in a grid. It loads and saves that table as .Dt files in an
 * Airtable folder under the startup folder, and applies one row to a drawing the user picks. Both
 * ShowTable and the form's Load event run AirTable_Load, which creates the folder, rebuilds the
 * grid from Dt through dt_Load, then lists the saved files through readf. Saving turns the grid
 * back into a Table2 and lists the files again, and choosing a file name loads that file into Dt.
 * Apply puts a copy of the grid and the chosen row index into VerClass statics, then runs a
 * command on a picked SnowDraw.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TableData;
using Snow;
using Etable;
using CadCommands;
using Resources;

namespace GalriLio
{
	/// <summary>
	/// Table Form
	/// </summary>
	public class AirTableFrom:Form
	{
		/// <summary>
		/// The table the grid shows. While it is null, dt_Load leaves the grid with no columns.
		/// Saving, choosing a file and New each replace it.
		/// </summary>
		internal Table2 Dt;
		internal string saveDirectory;
		private System.ComponentModel.IContainer components = null;
		private Button buttonApply;
		private TableGrid dgv;
		private Button buttonDeleteColumn;
		private Button buttonInsertColumn;
		private Button buttonSave;
		private ComboBox comboBox1;
		private Button buttonNew;

		public AirTableFrom()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			this.Dt=null;
			// Ends in a slash because the file names from the combo box are added straight onto
			// this path.
			saveDirectory=VerClass.StartupFolder+"/Airtable/";
			// These settings run after InitializeComponent, so they override the designer's header
			// sizing, row height and row header width.
			this.dgv.ColumnHeadersHeightSizeMode=DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
			this.dgv.ColumnHeadersHeight=30;
			this.dgv.RowHeadersWidth=35;
			this.dgv.RowTemplate.Height=25;
		}

		internal void ShowTable(Table2 a)
		{
			this.Dt=a;
			// Calls the Load handler directly, so the grid and file list also refresh on a form
			// that is already showing.
			AirTable_Load(null, null);
		}

		void AirTable_Load(object sender, EventArgs e)
		{
			if(!Directory.Exists(this.saveDirectory))
				Directory.CreateDirectory(this.saveDirectory);
			//经过属性DataTable来读取
			dt_Load();
			readf();
		}

		void readf()
		{
			this.comboBox1.Items.Clear();
			DirectoryInfo TheFolder=new DirectoryInfo(this.saveDirectory);
			// Only bare file names go into the list, so the selection handler puts saveDirectory
			// in front of them.
			foreach (FileInfo NextFolder in TheFolder.GetFiles("*.Dt")) {
				this.comboBox1.Items.Add(NextFolder.Name);
			}
		}
		/// <summary>
		/// Builds the grid columns from the given row, using each cell's text as a column name.
		/// Every column gets width 90, and the titles stay null.
		/// </summary>
		void Sa(DataRow h)
		{
			this.dgv.Columns.Clear();
			int Nom=h.Table.Columns.Count;
			string[] ColName=new string[Nom];
			string[] TitleN=new string[Nom];
			int[] Wid=new int[Nom];
			for (int i=0; i < Nom; i++) {
				ColName[i]=h[i].ToString();
				Wid[i]=90;
			}

			this.dgv.NewTable(ColName, TitleN, Wid, 25, 0, 0);
		}
		private void dt_Load()
		{
			this.dgv.Columns.Clear();
			if (this.Dt == null)
				return;
			DataTable dt=this.Dt.ToDataTable();
			if (dt != null) {
				// The table's first row gives the column names, so a table with no rows makes
				// Rows[0] throw.
				Sa(dt.Rows[0]);
				DataGridHelper.DataTableToDataGridView(dt, this.dgv);
				// Restores the saved widths after the data is copied, replacing the 90 that Sa
				// set.
				for (int i=0; i < this.dgv.Columns.Count; i++)
					dgv.Columns[i].Width=Dt.GetColumnWidth(i);
			}
		}

		void ScolumndToolStripMenuItem_Click(object sender, EventArgs e)
		{			
			//删除列
			if (this.dgv.Columns.Count > 1) {
				this.dgv.Columns.RemoveAt(this.dgv.CurrentCell.ColumnIndex);
			}
		}

		void AncolumndToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var c11=new DataGridViewTextBoxColumn();
			if (dgv.SelectedCells != null && dgv.SelectedCells.Count == 1) {
				int a1=this.dgv.SelectedCells[0].ColumnIndex;
				// With 5 columns the new column is named "Column4".
				int a13=this.dgv.Columns.Count-1;
				c11.Name="Column"+a13.ToString();
				c11.HeaderText="";
				// Inserts only when exactly one cell is selected, just to the right of that cell's
				// column.
				this.dgv.Columns.Insert(a1+1, c11);
				this.dgv.Columns[a1+1].SortMode=DataGridViewColumnSortMode.NotSortable;
				this.dgv.Columns[a1+1].Width=90;
			}
		}

		void KtableToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (this.dgv.CurrentCell == null) {
				MessageBox.Show("El registro está vacío", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			VerClass.NoSelectionIndex=this.dgv.CurrentCell.RowIndex;
			// Accepts rows 1 through Rows.Count-2, so row 0 and the last row are refused. With 6
			// rows, indexes 1 to 4 pass.
			if (VerClass.NoSelectionIndex >= this.dgv.Rows.Count-1 || VerClass.NoSelectionIndex < 1) {
				MessageBox.Show("El registro está vacío", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			// The grid and row index go to the command through shared static state, not as
			// arguments.
			VerClass.ActiveState=new Table2(DataGridHelper.DataGridViewToDataTable(this.dgv));
			SnowDraw a=EditorCommands.PickSnowDraw();
			if (a == null)
				return;
			a.Command(new SnowDraw.CommandVoid(EditorCommands.ApplyRowStyle), true);
		}

		void BsaveToolStripMenuItem_Click(object sender, EventArgs e)
		{
			//另存为
			saveUrl();
			readf();
		}

		public void saveUrl()
		{
			if(!Directory.Exists(this.saveDirectory))
				Directory.CreateDirectory(this.saveDirectory);
			SaveFileDialog saveFileDialog1=new SaveFileDialog();
			saveFileDialog1.Filter="文本文件|*.dt";  //当前目录下的文本文件*.dt
			saveFileDialog1.InitialDirectory=this.saveDirectory;
			//获取当前时间同时转为string 
			saveFileDialog1.FileName="Table"+DateTime.Now.ToString("yyyyMMdd HHmmss");
			if (saveFileDialog1.ShowDialog() != DialogResult.OK)
				return;
			string url=saveFileDialog1.FileName;
			if (url.Trim() == "")
				return;
			// The grid, with its edits, becomes the current table before it is written.
			this.Dt=new Table2(DataGridHelper.DataGridViewToDataTable(this.dgv));
			this.Dt.Save(url);
		}

		void CbbToolStripComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			//从文件中读取数据
			string url=this.saveDirectory+this.comboBox1.SelectedItem?.ToString();
			// With nothing selected the path is just the folder. A null result leaves the grid as
			// it is.
			Table2 dt=Table2.Load(url);
			if (dt == null)
				return;
			this.Dt=dt;
			dt_Load();
		}

		void ShowTableFileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Dt=Table2.CreateSample();
			// Rebuilding the grid from the sample table drops any edits that were not saved.
			dt_Load();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			DataGridViewCellStyle alternatingStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle columnHeaderStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle rowHeaderStyle = new DataGridViewCellStyle();
			this.buttonApply = new Button();
			this.dgv = new TableGrid();
			this.buttonDeleteColumn = new Button();
			this.buttonInsertColumn = new Button();
			this.buttonSave = new Button();
			this.comboBox1 = new ComboBox();
			this.buttonNew = new Button();
			((System.ComponentModel.ISupportInitialize)(this.dgv)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonApply
			// 
			this.buttonApply.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.buttonApply.Font = new Font(StringTable.Get(12644), 10F);
			this.buttonApply.Location = new Point(535, 235);
			this.buttonApply.Name = StringTable.Get(12652);
			this.buttonApply.Size = new Size(71, 28);
			this.buttonApply.TabIndex = 16;
			this.buttonApply.Text = StringTable.Get(12668);
			this.buttonApply.UseVisualStyleBackColor = true;
			this.buttonApply.Click += new EventHandler(this.KtableToolStripMenuItem_Click);
			// 
			// dgv
			// 
			alternatingStyle.BackColor = Color.FromArgb(237, 255, 240);
			this.dgv.AlternatingRowsDefaultCellStyle = alternatingStyle;
			this.dgv.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.dgv.BackgroundColor = SystemColors.Window;
			columnHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			columnHeaderStyle.BackColor = SystemColors.Control;
			columnHeaderStyle.Font = new Font(StringTable.Get(12676), 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
			columnHeaderStyle.ForeColor = SystemColors.WindowText;
			columnHeaderStyle.SelectionBackColor = SystemColors.Highlight;
			columnHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
			columnHeaderStyle.WrapMode = DataGridViewTriState.True;
			this.dgv.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
			this.dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			cellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			cellStyle.BackColor = SystemColors.Window;
			cellStyle.Font = new Font(StringTable.Get(12684), 10.5F);
			cellStyle.ForeColor = SystemColors.ControlText;
			cellStyle.SelectionBackColor = SystemColors.Highlight;
			cellStyle.SelectionForeColor = SystemColors.HighlightText;
			cellStyle.WrapMode = DataGridViewTriState.True;
			this.dgv.DefaultCellStyle = cellStyle;
			this.dgv.ImeMode = ImeMode.NoControl;
			this.dgv.Location = new Point(1, 2);
			this.dgv.Margin = new Padding(2);
			this.dgv.Name = StringTable.Get(12692);
			rowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			rowHeaderStyle.BackColor = SystemColors.Control;
			rowHeaderStyle.Font = new Font(StringTable.Get(12720), 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
			rowHeaderStyle.ForeColor = SystemColors.WindowText;
			rowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
			rowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
			rowHeaderStyle.WrapMode = DataGridViewTriState.True;
			this.dgv.RowHeadersDefaultCellStyle = rowHeaderStyle;
			this.dgv.RowHeadersWidth = 30;
			this.dgv.RowTemplate.DefaultCellStyle.SelectionForeColor = Color.Black;
			this.dgv.RowTemplate.Height = 30;
			this.dgv.RowTemplate.Resizable = DataGridViewTriState.True;
			this.dgv.Size = new Size(1022, 228);
			this.dgv.TabIndex = 7;
			// 
			// buttonDeleteColumn
			// 
			this.buttonDeleteColumn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.buttonDeleteColumn.ForeColor = Color.Red;
			this.buttonDeleteColumn.Location = new Point(379, 235);
			this.buttonDeleteColumn.Name = StringTable.Get(12728);
			this.buttonDeleteColumn.Size = new Size(71, 28);
			this.buttonDeleteColumn.TabIndex = 17;
			this.buttonDeleteColumn.Text = StringTable.Get(12752);
			this.buttonDeleteColumn.UseVisualStyleBackColor = true;
			this.buttonDeleteColumn.Click += new EventHandler(this.ScolumndToolStripMenuItem_Click);
			// 
			// buttonInsertColumn
			// 
			this.buttonInsertColumn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.buttonInsertColumn.Location = new Point(301, 235);
			this.buttonInsertColumn.Name = StringTable.Get(12764);
			this.buttonInsertColumn.Size = new Size(71, 28);
			this.buttonInsertColumn.TabIndex = 18;
			this.buttonInsertColumn.Text = StringTable.Get(12788);
			this.buttonInsertColumn.UseVisualStyleBackColor = true;
			this.buttonInsertColumn.Click += new EventHandler(this.AncolumndToolStripMenuItem_Click);
			// 
			// buttonSave
			// 
			this.buttonSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.buttonSave.Font = new Font(StringTable.Get(12798), 10F);
			this.buttonSave.Location = new Point(457, 235);
			this.buttonSave.Margin = new Padding(2);
			this.buttonSave.Name = StringTable.Get(12806);
			this.buttonSave.Size = new Size(71, 28);
			this.buttonSave.TabIndex = 19;
			this.buttonSave.Text = StringTable.Get(12826);
			this.buttonSave.UseVisualStyleBackColor = true;
			this.buttonSave.Click += new EventHandler(this.BsaveToolStripMenuItem_Click);
			// 
			// comboBox1
			// 
			this.comboBox1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBox1.Font = new Font(StringTable.Get(12834), 15F);
			this.comboBox1.FormattingEnabled = true;
			this.comboBox1.Location = new Point(12, 235);
			this.comboBox1.Name = StringTable.Get(12842);
			this.comboBox1.Size = new Size(204, 28);
			this.comboBox1.TabIndex = 21;
			this.comboBox1.SelectedIndexChanged += new EventHandler(this.CbbToolStripComboBox_SelectedIndexChanged);
			// 
			// buttonNew
			// 
			this.buttonNew.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.buttonNew.Location = new Point(223, 235);
			this.buttonNew.Name = StringTable.Get(12862);
			this.buttonNew.Size = new Size(71, 28);
			this.buttonNew.TabIndex = 22;
			this.buttonNew.Text = StringTable.Get(12884);
			this.buttonNew.UseVisualStyleBackColor = true;
			this.buttonNew.Click += new EventHandler(this.ShowTableFileToolStripMenuItem_Click);
			// 
			// AirTableFrom
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(1024, 265);
			this.Controls.Add(this.buttonNew);
			this.Controls.Add(this.comboBox1);
			this.Controls.Add(this.buttonSave);
			this.Controls.Add(this.buttonDeleteColumn);
			this.Controls.Add(this.buttonInsertColumn);
			this.Controls.Add(this.dgv);
			this.Controls.Add(this.buttonApply);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = StringTable.Get(12894);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.Text = StringTable.Get(12922);
			this.TopMost = true;
			this.Load += new EventHandler(this.AirTable_Load);
			((System.ComponentModel.ISupportInitialize)(this.dgv)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
