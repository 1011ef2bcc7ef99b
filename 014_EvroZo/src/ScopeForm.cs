/*
 * A small fixed tool window that edits a list of two-column text pairs. The full constructor loads
 * tab-separated lines through SetString and stores two caller-supplied normalizers: FunA rewrites
 * column 0 and FunB rewrites column 1 whenever the user finishes editing a cell. The static FunA0,
 * FunB0, FunA1, FunB1 and FunB2 match that normalizer signature. Cell edits, row deletes and
 * up/down swaps from the context menu set IsEdit. DataString reads the grid back as "col0\tcol1"
 * lines.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace EvroZo
{
	using Grand;	//JB_ZJ_JJ, JB_2ZJ_JJ,
	
	public partial class ScopeForm : Form
	{
		#region 欄位
		
		/// <summary>
		/// Set by any finished cell edit, delete or swap; nothing in this class clears it.
		/// </summary>
		public bool IsEdit;
		
		private Func<string, string> FunA;
		private Func<string, string> FunB;
		
		#endregion
		
		
		#region 建構子
		
		/// <summary>
		/// This constructor does not hook CellEndEdit, so FunA and FunB are never called on a form
		/// built this way.
		/// </summary>
		public ScopeForm() : base()
		{
			InitializeComponent();
		}
		
		public ScopeForm(
			string text,
			string col1text,
			string col2text,
			Point pt,
			string[] data,
			Func<string, string> fA,
			Func<string, string> fB)
			: this()
		{
			StartPosition = FormStartPosition.Manual;
			
			Location = pt;
			Text = text;
			
			dataGridView1.Columns[0].HeaderText = col1text;
			dataGridView1.Columns[1].HeaderText = col2text;
			
			// For example, the designer width of 248 gives (int)99.2 = 99 pixels.
			dataGridView1.Columns[0].Width = (int)(dataGridView1.Width * 0.4);
			
			SetString(data);
			
			dataGridView1.CellEndEdit += datagridview2_CellEndEdit;
			
			FunA = fA;
			FunB = fB;
		}
		
		#endregion
		
		
		#region 事件處理函式
		
		private void datagridview2_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			IsEdit = true;
			
			// Column 0 goes through FunA; any other column goes through FunB.
			if (e.ColumnIndex == 0)
			{
				ApplyFunA(e.RowIndex);
				return;
			}
			
			ApplyFunB(e.RowIndex);
		}
		
		private void ApplyFunA(int rowIndex)
		{
			if (rowIndex < 0)
			{
				return;
			}
			
			DataGridViewCell cell = dataGridView1[0, rowIndex];
			
			// A cell the user left empty keeps a null value and is not passed to the normalizer.
			if (cell.Value != null)
			{
				cell.Value = FunA(cell.Value.ToString());
			}
		}
		
		private void ApplyFunB(int rowIndex)
		{
			if (rowIndex < 0)
			{
				return;
			}
			
			DataGridViewCell cell = dataGridView1[1, rowIndex];
			
			if (cell.Value != null)
			{
				cell.Value = FunB(cell.Value.ToString());
			}
		}

		#endregion
		
		
		#region 成員函式
		
		/// <summary>
		/// The pattern tries its alternatives in order. "n-m" becomes the smaller number, a marker
		/// character and the larger one, so "5-3" and "3-5" both give "3』5". "4-4" gives "『4". A
		/// bare "12" stays "12". Any other text loses its leading whitespace. An empty string
		/// matches only the last alternative with empty groups and returns "". Digit runs too large
		/// for int make int.Parse throw.
		/// </summary>
		public static string FunA0(string txt)
		{
			string val = "";
			
			string patt = @"^(?<b3>(?<Number1>\d+)\s*-\s*(?<Number2>\d+))$|^(?<b4>\d+)$|^\s*(?<txt>.*)$";
			
			if (System.Text.RegularExpressions.Regex.IsMatch(txt, patt))
			{
				System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(txt, patt);
				
				if (m.Groups["txt"].Value != "")
				{
					val = m.Groups["txt"].Value + m.Groups["end"].Value;
				}
				else if (m.Groups["b3"].Value != "")
				{
					int a = int.Parse(m.Groups["Number1"].Value);
					int b = int.Parse(m.Groups["Number2"].Value);
					
					if (a == b)
					{
						val = "『" + b;
					}
					else if (a > b)
					{
						val = b + "』" + a;
					}
					else
					{
						val = a + "』" + b;
					}
				}
				else if (m.Groups["b4"].Value != "")
				{
					val = m.Groups["b4"].Value;
				}
			}
			
			return val;
		}
		
		/// <summary>
		/// Returns the ToString of the value JB_ZJ_JJ.Extract finds, or "" when it finds none.
		/// </summary>
		public static string FunB0(string txt)
		{
			string val = "";
			
			JB_ZJ_JJ? shape = JB_ZJ_JJ.Extract(ref txt);
			if (shape.HasValue)
			{
				val = shape.Value.ToString();
			}
			
			return val;
		}
		
		public static string FunA1(string txt)
		{
			return txt.Trim();
		}
		
		/// <summary>
		/// Builds an optional start value followed by up to two integers read from whatever text
		/// Extract leaves in txt. The second integer must follow the first immediately. For
		/// example, a remainder of "90-45" adds "90", then "-45", giving "90,-45". A remainder of
		/// "90,45" stops after "90". A space separates the numbers from a start value only when one
		/// was appended.
		/// </summary>
		public static string FunB1(string txt)
		{
			var ss = new System.Text.StringBuilder();
			
			//-------------------------------------------
			//開始角度
			
			JB_2ZJ_JJ? s = JB_2ZJ_JJ.Extract(ref txt, true);
			if (s.HasValue)
			{
				ss.Append(s.Value.ToString());
			}
			
			//-------------------------------------------
			//掃掠範圍
			
			string patt = @"^\d+|^-\d+";
			
			if (System.Text.RegularExpressions.Regex.IsMatch(txt, patt))
			{
				System.Text.RegularExpressions.Match m;
				
				m = System.Text.RegularExpressions.Regex.Match(txt, patt);
				
				if (ss.Length > 0) { ss.Append(' '); }
				
				ss.Append(m.Value);
				
				//去掉前面比對的值
				txt = new System.Text.RegularExpressions.Regex(patt).Replace(txt, "", 1);
				
				if (System.Text.RegularExpressions.Regex.IsMatch(txt, patt))
				{
					m = System.Text.RegularExpressions.Regex.Match(txt, patt);
					
					ss.Append(',');
					
					ss.Append(m.Value);
				}
			}
			
			return ss.ToString();
		}
		
		/// <summary>
		/// One value is returned alone. Two different values are joined as "s1~s2". Two equal
		/// values collapse to one.
		/// </summary>
		public static string FunB2(string txt)
		{
			JB_2ZJ_JJ? s1 = JB_2ZJ_JJ.Extract(ref txt);
			
			if (!s1.HasValue)
			{
				return "";
			}
			
			JB_2ZJ_JJ? s2 = JB_2ZJ_JJ.Extract(ref txt);
			
			if (!s2.HasValue || s1.Value == s2.Value)
			{
				return s1.Value.ToString();
			}
			else
			{
				return s1.Value.ToString() + "~" + s2.Value.ToString();
			}
		}
		
		//--------------------
		
		public string[] DataString()
		{
			List<string> val = new List<string>();
			
			// RowCount - 1 skips the trailing new-row placeholder. Value + "" turns a null cell
			// into "". A row missing either column is dropped.
			for (var i = 0; i < dataGridView1.RowCount - 1; i++)
			{
				string col0 = dataGridView1[0, i].Value + "";
				string col1 = dataGridView1[1, i].Value + "";
				
				if (!string.IsNullOrEmpty(col0) && !string.IsNullOrEmpty(col1))
				{
					val.Add(col0 + '\t' + col1);
				}
			}
			
			// Callers get null instead of an empty array when no complete row exists.
			if (val.Count == 0)
			{
				return null;
			}
			
			return val.ToArray();
		}
		
		public void SetString(string[] text)
		{
			// Rows are appended to any existing rows. Lines that do not split into exactly two
			// parts on a tab are silently skipped.
			if (text == null || text.Length == 0) { return; }
			
			for (var i = 0; i < text.Length; i++)
			{
				string[] t = text[i].Split('\t');
				
				if (t.Length == 2)
				{
					int index = dataGridView1.Rows.Add();
					
					DataGridViewRow row = dataGridView1.Rows[index];
					
					row.Cells[0].Value = t[0];
					row.Cells[1].Value = t[1];
				}
			}
		}
		
		#endregion
		
		
		#region 快捷選單
		
		void contextMenuStrip1_Opening(object obj, System.ComponentModel.CancelEventArgs arg)
		{
			var pos = System.Windows.Forms.Cursor.Position;
			
			pos = dataGridView1.PointToClient(pos);
			
			var mouseOverCell = dataGridView1.HitTest(pos.X, pos.Y);
			
			// The menu opens only over columns 0 or 1 of a real row; the new-row placeholder at
			// index RowCount - 1 is excluded.
			arg.Cancel = !(0 <= mouseOverCell.ColumnIndex && mouseOverCell.ColumnIndex < 2 &&
			               0 <= mouseOverCell.RowIndex && mouseOverCell.RowIndex < dataGridView1.RowCount - 1);
		}
		

		/// <summary>
		/// Acts on the current cell, not the cell under the cursor.
		/// </summary>
		void menuItem1_Click(object sender, System.EventArgs e)
		{
			DataGridViewCell cell = dataGridView1.CurrentCell;
			
			if (cell == null)
			{
				return;
			}
			
			DataGridViewRow row = dataGridView1.Rows[cell.RowIndex];
			
			if (row.IsNewRow)
			{
				return;
			}
			
			dataGridView1.Rows.Remove(row);
			
			IsEdit = true;
		}
		
		void menuItem2_Click(object sender, System.EventArgs e)
		{
			DataGridViewCell cell = dataGridView1.CurrentCell;
			
			if (cell == null || cell.RowIndex < 1)
			{
				return;
			}
			
			DataGridViewRow cRow = dataGridView1.Rows[cell.RowIndex];
			
			if (cRow.IsNewRow)
			{
				return;
			}
			
			DataGridViewRow pRow = dataGridView1.Rows[cell.RowIndex - 1];
			
			object cell0 = cRow.Cells[0].Value;
			object cell1 = cRow.Cells[1].Value;
			
			cRow.Cells[0].Value = pRow.Cells[0].Value;
			cRow.Cells[1].Value = pRow.Cells[1].Value;
			
			pRow.Cells[0].Value = cell0;
			pRow.Cells[1].Value = cell1;
			
			// Moves the current cell along with the swapped row, so repeated clicks keep moving
			// the same entry.
			dataGridView1.CurrentCell = dataGridView1[cell.ColumnIndex, cell.RowIndex - 1];
			
			IsEdit = true;
		}
		
		void menuItem3_Click(object sender, System.EventArgs e)
		{
			DataGridViewCell cell = dataGridView1.CurrentCell;
			
			// RowCount - 2 is the last real row, so that row is never swapped with the placeholder
			// below it.
			if (cell == null || cell.RowIndex >= dataGridView1.RowCount - 2)
			{
				return;
			}
			
			DataGridViewRow cRow = dataGridView1.Rows[cell.RowIndex];
			
			if (cRow.IsNewRow)
			{
				return;
			}
			
			DataGridViewRow nRow = dataGridView1.Rows[cell.RowIndex + 1];
			
			object cell0 = cRow.Cells[0].Value;
			object cell1 = cRow.Cells[1].Value;
			
			cRow.Cells[0].Value = nRow.Cells[0].Value;
			cRow.Cells[1].Value = nRow.Cells[1].Value;
			
			nRow.Cells[0].Value = cell0;
			nRow.Cells[1].Value = cell1;
			
			dataGridView1.CurrentCell = dataGridView1[cell.ColumnIndex, cell.RowIndex + 1];
			
			IsEdit = true;
		}
		
		void FormSetting_FormClosing(object sender, FormClosingEventArgs arg)
		{
			//有時修改了卻沒有被捉到，所以關閉表格離開編輯進入Enditing狀態
			dataGridView1.EndEdit();
		}
		#endregion
	}
}
