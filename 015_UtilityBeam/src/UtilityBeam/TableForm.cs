/*
 * Shows a table in a grid dialog, lets the user edit it, and hands the result back through TClass.
 * The caller passes a TableClass and a table name to the constructor; on Load the grid is reset to
 * one column, then ShowTable rebuilds the columns to match TClass.DTable and copies the rows in
 * through DataGridHelper. Editing handlers add or remove columns, double the numbers in cells, or
 * widen the grid to fit clipboard text. Saving and reloading go through SnowFile: the grid is
 * turned back into a DataTable for writing, and a loaded file replaces TClass's contents before
 * ShowTable redraws it. OK turns the grid into a new TableClass, sets DialogResult.OK and closes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Snow;
using Etable;

namespace UtilityBeam
{
    /// <summary>
    /// ウィンドウ表示されるフォームクラス。
    /// </summary>
    public class TableForm : Form
    {

        /// <summary>
        /// OKのときに、選択したオブジェクト。
        /// </summary>
        public TableClass TClass;

        /// <summary>
        /// テーブル名。
        /// </summary>
        string thisName = null;

        /// <summary>
        /// 列横幅の変更用変数
        /// </summary>
        private int rightWide = 90;


        //
        //描画オブジェクト
        //	
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The grid that every handler reads and writes; TClass is copied into it by ShowTable and
        /// rebuilt from it on OK or save.
        /// </summary>
        private TableGrid dataT;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button_plus;
        private System.Windows.Forms.Button button_load;
        private System.Windows.Forms.Button button_save;
        private System.Windows.Forms.Button button_copy;
        private System.Windows.Forms.Button button_minus;
        private System.Windows.Forms.Button button_wide;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TableForm()
        {
            InitializeComponent();
            // With no TableClass given, ShowTable returns at once on Load, so the grid keeps the
            // single column made by ResetColumns.
            TClass = null;
            thisName = null;
            rightWide = 90;
            components = null;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="tclass"></param>
        /// <param name="TableName"></param>
        public TableForm(TableClass tclass, string TableName)
        {
            InitializeComponent();
            TClass = null;
            thisName = null;
            rightWide = 90;
            components = null;


            // TClass is replaced again on OK and on save, so the caller reads the edited table
            // from this field rather than from the object it passed in.
            TClass = tclass;
            thisName = TableName;
            this.Text = TableName + StringResources.StringTable.GetString2(80518);
            // For one particular table name the doubling button is hidden and columns get wider:
            // with 110 the first column is 120 wide and the rest 110, instead of 100 and 90.
            if ( TableName == StringResources.StringTable.GetString2(80528))
            {
                button_wide.Visible = false;
                rightWide = 110;
            }
            dataT.isSift = false;
            // These settings come after InitializeComponent and override its values: header
            // auto-size becomes user resizing, row headers go from 30 to 35 wide and rows from 30
            // to 25 high.
            dataT.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            dataT.ColumnHeadersHeight = 30;
            dataT.RowHeadersWidth = 35;
            dataT.RowTemplate.Height = 25;
        }
        /// <summary>
        /// 最初の読み込みこみ時のイベントハンドラ。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TableForm_Load(object sender, EventArgs e)
        {
            // The reset comes first so the grid has a column even when ShowTable finds no table to
            // show.
            ResetColumns();
            ShowTable();

        }

        /// <summary>
        /// [外部エディター]ボタンをクリックした時のイベントハンドラ。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            string path = Application.StartupPath + StringResources.StringTable.GetString2(80538);
            if (System.IO.File.Exists(path))
            {
                // Disposing the Process object only releases this program's handle to it; the
                // started program keeps running.
                using (System.Diagnostics.Process process = new System.Diagnostics.Process())
                {
                    process.StartInfo.FileName = path;
                    process.Start();
                }
            }
            else
            {
                MessageBox.Show(StringResources.StringTable.GetString2(80574), StringResources.StringTable.GetString2(80594));
            }
        }

        /// <summary>
        /// [OK]ボタンをクリックした時のイベントハンドラ。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_plus_Click(object sender, EventArgs e)
        {
            // A new TableClass is built from the grid's current cells, so TClass holds what the
            // user sees at the moment OK is pressed.
            TClass = new TableClass(DataGridHelper.DataGridViewToDataTable(dataT));
            DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// 表の列を指定した数で作り直す。
        /// </summary>
        /// <param name="count">列数</param>
        private void ResetColumns(int count = 1)
        {

            // Any existing columns and their cell data are discarded; callers must fill the rows
            // again afterwards, as ShowTable does.
            dataT.Columns.Clear();

            
            string[] temp41 = new string[count];
            string[] temp42 = new string[count];
            int[] temp43 = new int[count];
            for (int i = 0; i < count; i++)
            {
                // The first column carries the table name as its header and is 10 wider than the
                // others; for example with rightWide 90 and count 3 the widths are 100, 90 and 90.
                if (i == 0)
                {
                    temp41[i] = StringResources.StringTable.GetString2(80602);
                    temp42[i] = thisName;
                    temp43[i] = rightWide + 10;
                }
                else
                {
                    temp41[i] = StringResources.StringTable.GetString2(80612) + i;
                    temp42[i] = "";
                    temp43[i] = rightWide;
                }
            }
            dataT.NewTable(temp41, temp42, temp43, 25, 0, 0);        
            
        }

        /// <summary>
        /// 保持しているテーブルを表に表示する。
        /// </summary>
        private void ShowTable()
        {
            if (TClass == null) return;
            DataTable table = TClass.DTable;
            if (table != null)
            {
                // The column count must match the DataTable before its rows are copied in; a null
                // DTable leaves the grid as it was.
                ResetColumns(table.Columns.Count);
                DataGridHelper.DataTableToDataGridView(table, dataT);
            }
        }

        /// <summary>
        /// 表の内容をファイルに保存する。
        /// </summary>
        /// <param name="Name">テーブル名</param>
        public void saveUrl(string Name)
        {
            string folder = Application.StartupPath + StringResources.StringTable.GetString2(80622);
            if (!System.IO.Directory.Exists(folder))
            {
                System.IO.Directory.CreateDirectory(folder);
            }
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = StringResources.StringTable.GetString2(80634);
            dialog.InitialDirectory = folder;
            // The suggested file name is the table name, a separator and the current time in a
            // format taken from the string table, so each save proposes a new name.
            dialog.FileName = Name + StringResources.StringTable.GetString2(80664) + DateTime.Now.ToString(StringResources.StringTable.GetString2(80670));
            if (dialog.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) return;
            string fileName = dialog.FileName;
            // A cancelled dialog or a blank name ends the method before TClass is touched.
            if (fileName.Trim() == "") return;
            SnowFile file = new SnowFile();
            // TClass is replaced with the grid contents here as well, so after a save it matches
            // the written file even if the form is not closed with OK.
            TClass = new TableClass(DataGridHelper.DataGridViewToDataTable(dataT));
            TClass.WriteFile(file);
            file.SaveFile(fileName);
        }

        /// <summary>
        /// ファイルからテーブルを読み込む。
        /// </summary>
        /// <param name="name">テーブル名</param>
        private void LoadTable(string name)
        {
            string folder = Application.StartupPath + StringResources.StringTable.GetString2(80690);
            if (!System.IO.Directory.Exists(folder))
            {
                System.IO.Directory.CreateDirectory(folder);
            }
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = folder;
            dialog.Multiselect = true;
            dialog.Title = StringResources.StringTable.GetString2(80702) + name + StringResources.StringTable.GetString2(80712);
            dialog.Filter = name + StringResources.StringTable.GetString2(80724);
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (dialog.FileNames.Length != 0)
                {
                    // Multiselect is on, but only FileName, the first selected file, is opened.
                    SnowFile file = SnowFile.OpenFile(dialog.FileName);
                    // A fresh TableClass is created when none exists so ReadFile has a target; an
                    // existing one is filled in place.
                    if (TClass == null) TClass = new TableClass();
                    TClass.ReadFile(file);
                }
            }
        }

        /// <summary>
        /// [再読込]のイベントハンドラ。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Reload_Click(object sender, EventArgs e)
        {
            // LoadTable only changes TClass; ShowTable must follow to rebuild the columns and show
            // the loaded rows.
            LoadTable(thisName);
            ShowTable();
        }

        /// <summary>
        /// セーブテーブル
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Save_Click(object sender, EventArgs e)
        {
            saveUrl(thisName);
        }

        /// <summary>
        /// 選択したセルの右隣に空白列を追加する。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddColumn_Click(object sender, EventArgs e)
        {
            DataGridViewTextBoxColumn NewColumn = new DataGridViewTextBoxColumn();
            // Nothing happens unless exactly one cell is selected, which fixes the column to
            // insert after.
            if (dataT.SelectedCells!=null && dataT.SelectedCells.Count == 1)
            {
                int c1 = dataT.SelectedCells[0].ColumnIndex;
                // The name uses the column count before insertion; with three columns and column 0
                // selected, the name ends in 2 and the column goes in at index 1.
                int c2 = dataT.Columns.Count - 1;
                //列の名前、列見出しのテキストを指定
                NewColumn.Name = StringResources.StringTable.GetString2(80762) + c2;
                NewColumn.HeaderText = "";
                //カラム追加
                dataT.Columns.Insert(c1 + 1, NewColumn);
                //列ヘッダーの並べ替え不能を設定。
                dataT.Columns[c1 + 1].SortMode = DataGridViewColumnSortMode.NotSortable;
                // New columns get a fixed width of 90 and do not follow rightWide.
                dataT.Columns[c1 + 1].Width = 90;                
            }

        }
        /// <summary>
        /// [列削除]ボタンを押した時のイベントハンドラ。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemoveColumn_Click(object sender, EventArgs e)
        {
            //カレント
            if (dataT.Columns.Count > 1)
            {
                // At least one column is always left, since removal only happens while two or more
                // exist.
                dataT.Columns.RemoveAt(dataT.CurrentCell.ColumnIndex);
            }
            
        }
        /// <summary>
        /// [全２倍]ボタンを押した時のイベントハンドラ。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DoubleAll_Click(object sender, EventArgs e)
        {
            //2倍して、後ろに残ったものを維持。
            Regex w_regex = new Regex(StringResources.StringTable.GetString2(80778));
            // Cells that are null, blank or that don't match the pattern stay as they are. A cell
            // that matches has its number group doubled and the rest of the match appended, so 12
            // followed by a suffix becomes 24 followed by the same suffix.
            foreach (DataGridViewRow row in dataT.Rows)
            {
                for (int r = 0; r < row.Cells.Count; r++)
                {
                    if (row.Cells[r].Value == null) continue;
                    string str = row.Cells[r].Value.ToString();
                    if (string.IsNullOrWhiteSpace(str)) continue;
                    if (!w_regex.IsMatch(str)) continue;

                    Match m = w_regex.Match(str);
                    row.Cells[r].Value= (int.Parse(m.Groups[StringResources.StringTable.GetString2(80858)].Value) * 2) + m.Groups[StringResources.StringTable.GetString2(80864)].Value;
                }
            }
        }

        /// <summary>
        /// Ctrl+Vキーボード入力時のイベントハンドラ。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataT_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData holds the modifiers too, so only Ctrl+V exactly passes; Ctrl+Shift+V returns
            // here.
            if (e.KeyData != (Keys.Control | Keys.V)) return;

            IDataObject w_dao = Clipboard.GetDataObject();
            if (w_dao.GetDataPresent(DataFormats.Text))
            {

                string str = (string)w_dao.GetData(DataFormats.UnicodeText);
                int rowNum = dataT.CurrentCell.RowIndex;
                int cellNum = dataT.CurrentCell.ColumnIndex;

                string[] words1 = str.Split(new string[] { StringResources.StringTable.GetString2(80870) }, StringSplitOptions.None);
                if (words1.Length > 0)
                {
                    // Only the first line of the clipboard text is split into fields, and its
                    // field count alone decides how wide the grid must be.
                    string[] words2 = words1[0].Split(new string[] { StringResources.StringTable.GetString2(80878) }, StringSplitOptions.None);
                    // Columns are only ever added here; for example a two-column grid and a
                    // five-field first line give new columns at indexes 2, 3 and 4, each 100 wide.
                    // No cell values are written by this handler.
                    if (dataT.ColumnCount < words2.Length)//ヘッダーを含まない表データを仮定。
                    {
                        //テーブルに幅が足りなければ、列を増やす。
                        for (int i = dataT.ColumnCount; i < words2.Length; i++)
                        {
                            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                            //列の名前、列見出しのテキストを指定
                            column.Name = StringResources.StringTable.GetString2(80884) + i;
                            column.HeaderText = "";
                            //カラム追加
                            dataT.Columns.Add(column);
                            //列ヘッダーの並べ替え不能を設定。
                            dataT.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                            dataT.Columns[i].Width = 100;
                        }
                    }
                }

            }
        }

        #region TableFormの開発デザイナ生成ソースを貼り付け。
        /// <summary>
        /// リソースをクリーンアップします。
        /// </summary>
        /// <param name="disposing">管理されたリソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            // components is set to null in both constructors, so this branch does not run unless
            // something assigns it later.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base Form disposal also disposes the controls added to Controls, including the
            // grid and the buttons.
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new DataGridViewCellStyle();
            this.button1 = new System.Windows.Forms.Button();
            this.button_plus = new System.Windows.Forms.Button();
            this.button_load = new System.Windows.Forms.Button();
            this.button_copy = new System.Windows.Forms.Button();
            this.button_save = new System.Windows.Forms.Button();
            this.button_minus = new System.Windows.Forms.Button();
            this.dataT = new Etable.TableGrid();
            this.button_wide = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataT)).BeginInit();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button1.Font = new System.Drawing.Font(StringResources.StringTable.GetString2(80902), 10F);
            this.button1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.button1.Location = new System.Drawing.Point(135, 427);
            this.button1.Margin = new System.Windows.Forms.Padding(2);
            this.button1.Name = StringResources.StringTable.GetString2(80910);
            this.button1.Size = new System.Drawing.Size(71, 28);
            this.button1.TabIndex = 12;
            this.button1.Text = StringResources.StringTable.GetString2(80936);
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button_plus
            // 
            this.button_plus.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.button_plus.Font = new System.Drawing.Font(StringResources.StringTable.GetString2(80944), 10F);
            this.button_plus.Location = new System.Drawing.Point(545, 427);
            this.button_plus.Name = StringResources.StringTable.GetString2(80952);
            this.button_plus.Size = new System.Drawing.Size(71, 28);
            this.button_plus.TabIndex = 13;
            this.button_plus.Text = StringResources.StringTable.GetString2(80968);
            this.button_plus.UseVisualStyleBackColor = true;
            this.button_plus.Click += new System.EventHandler(this.button_plus_Click);
            // 
            // button_load
            // 
            this.button_load.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.button_load.Font = new System.Drawing.Font(StringResources.StringTable.GetString2(80976), 10F);
            this.button_load.Location = new System.Drawing.Point(463, 427);
            this.button_load.Margin = new System.Windows.Forms.Padding(2);
            this.button_load.Name = StringResources.StringTable.GetString2(80984);
            this.button_load.Size = new System.Drawing.Size(71, 28);
            this.button_load.TabIndex = 12;
            this.button_load.Text = StringResources.StringTable.GetString2(81004);
            this.button_load.UseVisualStyleBackColor = true;
            this.button_load.Click += new System.EventHandler(this.Save_Click);
            // 
            // button_save
            // 
            this.button_save.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_save.Font = new System.Drawing.Font(StringResources.StringTable.GetString2(81012), 10F);
            this.button_save.Location = new System.Drawing.Point(217, 427);
            this.button_save.Margin = new System.Windows.Forms.Padding(2);
            this.button_save.Name = StringResources.StringTable.GetString2(81020);
            this.button_save.Size = new System.Drawing.Size(71, 28);
            this.button_save.TabIndex = 12;
            this.button_save.Text = StringResources.StringTable.GetString2(81040);
            this.button_save.UseVisualStyleBackColor = true;
            this.button_save.Click += new System.EventHandler(this.Reload_Click);
            // 
            // button_copy
            // 
            this.button_copy.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.button_copy.Location = new System.Drawing.Point(299, 427);
            this.button_copy.Name = StringResources.StringTable.GetString2(81048);
            this.button_copy.Size = new System.Drawing.Size(71, 28);
            this.button_copy.TabIndex = 14;
            this.button_copy.Text = StringResources.StringTable.GetString2(81072);
            this.button_copy.UseVisualStyleBackColor = true;
            this.button_copy.Click += new System.EventHandler(this.AddColumn_Click);
            // 
            // button_minus
            // 
            this.button_minus.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.button_minus.ForeColor = System.Drawing.Color.Red;
            this.button_minus.Location = new System.Drawing.Point(381, 427);
            this.button_minus.Name = StringResources.StringTable.GetString2(81082);
            this.button_minus.Size = new System.Drawing.Size(71, 28);
            this.button_minus.TabIndex = 14;
            this.button_minus.Text = StringResources.StringTable.GetString2(81106);
            this.button_minus.UseVisualStyleBackColor = true;
            this.button_minus.Click += new System.EventHandler(this.RemoveColumn_Click);
            // 
            // dataT
            // 
            dataGridViewCellStyle14.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(255)))), ((int)(((byte)(240)))));
            this.dataT.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle14;
            this.dataT.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.dataT.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle15.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle15.Font = new System.Drawing.Font(StringResources.StringTable.GetString2(81118), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle15.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle15.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle15.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle15.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataT.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle15;
            this.dataT.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle16.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle16.Font = new System.Drawing.Font(StringResources.StringTable.GetString2(81126), 10.5F);
            dataGridViewCellStyle16.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle16.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle16.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle16.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataT.DefaultCellStyle = dataGridViewCellStyle16;
            this.dataT.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.dataT.Location = new System.Drawing.Point(0, 1);
            this.dataT.Margin = new System.Windows.Forms.Padding(2);
            this.dataT.Name = StringResources.StringTable.GetString2(81134);
            dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle17.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle17.Font = new System.Drawing.Font(StringResources.StringTable.GetString2(81162), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle17.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle17.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle17.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle17.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataT.RowHeadersDefaultCellStyle = dataGridViewCellStyle17;
            this.dataT.RowHeadersWidth = 30;
            this.dataT.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            this.dataT.RowTemplate.Height = 30;
            this.dataT.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataT.Size = new System.Drawing.Size(712, 419);
            this.dataT.TabIndex = 6;
            // 
            // button_wide
            // 
            this.button_wide.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_wide.Font = new System.Drawing.Font(StringResources.StringTable.GetString2(81170), 10F);
            this.button_wide.Location = new System.Drawing.Point(53, 427);
            this.button_wide.Margin = new System.Windows.Forms.Padding(2);
            this.button_wide.Name = StringResources.StringTable.GetString2(81178);
            this.button_wide.Size = new System.Drawing.Size(71, 28);
            this.button_wide.TabIndex = 16;
            this.button_wide.Text = StringResources.StringTable.GetString2(81202);
            this.button_wide.UseVisualStyleBackColor = true;
            this.button_wide.Click += new System.EventHandler(this.DoubleAll_Click);
            // 
            // TableForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(712, 464);
            this.Controls.Add(this.button_wide);
            this.Controls.Add(this.button_minus);
            this.Controls.Add(this.button_copy);
            this.Controls.Add(this.button_plus);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button_save);
            this.Controls.Add(this.button_load);
            this.Controls.Add(this.dataT);
            this.Name = StringResources.StringTable.GetString2(81214);
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringResources.StringTable.GetString2(81236);
            this.TopMost = true;
            this.Load += new System.EventHandler(this.TableForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataT)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
