/*
 * Lets a user edit per-key count changes in a modal grid, then applies them to OutGuJin_Put lists.
 * The constructor copies the caller's RowData list, Load writes each entry into one grid row, and
 * the OK or Cancel button sets DialogResult and closes the form. After OK, GetRowDataAt rebuilds a
 * RowData from each edited row and works out its type and numbers again from the key text.
 * ChangeNum and ChangeGuJinNum then either impose a row's fixed count or spread its added count,
 * and RowData can also be saved to and loaded from XML nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using Grand;
namespace PillarProject
{
    public class GuJinNumChangeForm : Form
    {

        /// <summary>
        /// One grid row: key text, an added count (mNumChange), a fixed count (mNum, where 0 means
        /// none), the key's type and up to two numbers parsed from the key.
        /// </summary>
        internal class RowData
        {
            internal string mJianJu;
            internal int mNumChange;
            internal int mNum;
            internal int mTp;
            internal int mJJ1;
            internal int mJJ2;
            internal RowData()
            {
            }
            /// <summary>
            /// Reads columns 0-2 in the order Load writes them, and numeric cells are truncated to
            /// int. mTp must be set before GetJianJu, because GetJianJu branches on it.
            /// </summary>
            internal RowData(DataGridViewRow row)
            {
                mJianJu = row.Cells[0].Value.ToString();
                mNumChange = (int) Grand.Text.Val(row.Cells[1].Value.ToString());
                mNum = (int)Grand.Text.Val(row.Cells[2].Value.ToString());
                mTp = GetGuJinType();
                GetJianJu();
            }
            /// <summary>
            /// Compares only the type and the two parsed numbers, so "100/200" and "100 200" are
            /// equal and the counts are ignored.
            /// </summary>
            internal bool IsEqual(RowData rd)
            {
                return mTp == rd.mTp && mJJ1 == rd.mJJ1 && mJJ2 == rd.mJJ2;
            }
            /// <summary>
            /// Builds key text that parses back to the same pair: a JJ2 of 0 gives type 0 and
            /// "JJ1", otherwise type 1 and "JJ1/JJ2".
            /// </summary>
            internal static RowData GetRowData(JB_2ZJ_2JJ jb)
            {
                RowData ret = new RowData();

                if (jb.JJ2 == 0)
                {
                    ret.mTp = 0;
                    ret.mJianJu = string.Concat(jb.JJ1);
                }
                else
                {
                    ret.mTp = 1;
                    ret.mJianJu = jb.JJ1 + "/" + jb.JJ2;
                }
                ret.mJJ1 = jb.JJ1;
                ret.mJJ2 = jb.JJ2;
                return ret;
            }
            internal void WriteDire(XmlWriteNode node)
            {
                node.Add("KeyJJ", mJianJu);
                node.Add("NumChange", mNumChange);
                node.Add("Num", mNum);
                node.Add("Type", mTp);
                node.Add("JJ1", mJJ1);
                node.Add("JJ2", mJJ2);
            }
            /// <summary>
            /// A missing JJ1 reads as 100, while the other numbers default to 0.
            /// </summary>
            internal void ReadFromXml(XmlReadNode node)
            {
                mJianJu = node.Read<string>("KeyJJ","");
                mNumChange = node.Read<int>("NumChange", 0);
                mNum = node.Read<int>("Num", 0);
                mTp = node.Read<int>("Type", 0);
                mJJ1 = node.Read<int>("JJ1", 100);
                mJJ2 = node.Read<int>("JJ2", 0);
            }
            /// <summary>
            /// Returns 0 when every character is a digit, 2 when none is ASCII, and 1 otherwise.
            /// For example, "150" gives 0, "100/200" gives 1 because of the ASCII '/', and an empty
            /// key gives 0.
            /// </summary>
            int GetGuJinType()
            {
                bool f1 = true;
                bool f2 = true;
                for (int i = 0; i < mJianJu.Length; i++)
                {
                    if (!char.IsDigit(mJianJu[i]))
                    {
                        if (f1)
                        {
                            f1 = false;
                        }
                    }
                    if (mJianJu[i] < 127)
                    {
                        if (f2)
                            f2 = false;
                    }
                }
                if (f1)
                    return 0;
                if (f2)
                    return 2;
                return 1;
            }
            /// <summary>
            /// Type 1 needs exactly two parts after splitting on '/', space, ',' or '_'. Any other
            /// part count leaves both numbers unchanged, and type 2 sets nothing.
            /// </summary>
            void GetJianJu()
            {
                if (mTp == 0)
                {
                    mJJ1 = (int) Grand.Text.Val(mJianJu);
                    return;
                }
                if (mTp == 1)
                {
                    string[] ss = mJianJu.Split('/',' ',',','_');
                    if (ss.Length == 2)
                    {
                        mJJ1 = (int) Grand.Text.Val(ss[0]);
                        mJJ2 = (int)Grand.Text.Val(ss[1]);
                    }
                }
            }
            /// <summary>
            /// A nonzero mNum replaces num, and a negative one becomes 0. Otherwise mNumChange is
            /// added and the sum is clamped at 0, so num 4 with a change of -6 gives 0.
            /// </summary>
            internal int ChangeNum(int num)
            {
                if (mNum == 0)
                {
                    if (num + mNumChange <= 0)
                        return 0;
                    return num + mNumChange;
                }
                if (mNum <= 0)
                    return 0;
                return mNum;
            }
            /// <summary>
            /// Changes only core positions when fHeXin is true and only non-core ones otherwise.
            /// The counts are changed on the objects shared with gujins, so the caller's list sees
            /// them.
            /// </summary>
            internal void ChangeGuJinNum(List<OutGuJin_Put> gujins,bool fHeXin)
            {
                if (gujins.Count == 0)
                    return;
                List<OutGuJin_Put> ps = new List<OutGuJin_Put>();
                if (fHeXin)
                {
                    ps = (from p in gujins where p.mPos == GuJinPos.Core select p).ToList();
                }
                else
                {
                    ps = (from p in gujins where p.mPos != GuJinPos.Core select p).ToList();
                }
                if (ps.Count == 0)
                    return;
                int i = 0;
                if (mNum != 0)
                {
                    for (; i < ps.Count; i++)
                    {
                        ps[i].mNum = mNum;
                    }
                }
                else
                {
                    int[] chs = GetNumChange(ps.Count);
                    for (int j = 0; j < ps.Count; j++)
                    {
                        ps[j].mNum += chs[j];
                    }
                }
            }
            /// <summary>
            /// Splits mNumChange over count entries. Example: 7 over 3 gives n=2 and n2=1, so
            /// the result is [3,2,2]. If |mNumChange| &lt; count, n is 0 and every entry stays 0.
            /// </summary>
            internal int[] GetNumChange(int count)
            {
                int[] ret = new int[count];
                if (mNumChange == 0)
                    return ret;
                // The cast applies to mNumChange before dividing, so this is integer division that
                // truncates toward zero. For example, -7 over 3 gives n = -2 and n2 = -1, so the
                // result is [-3,-2,-2].
                int n = (int)(double)mNumChange / count;
                if (n == 0)
                    return ret;
                int n2 = mNumChange % count;
                for (int i = 0; i < ret.Length; i++)
                {
                    ret[i] = n;
                }
                for (int i = 0; i < Math.Abs(n2); i++)
                {
                    ret[i] += Math.Sign(n2);
                }
                return ret;
            }
        }
        internal List<RowData> mGuJinChange;
        internal GuJinNumChangeForm(List<RowData> gujinChange, int tp)
        {
            InitializeComponent();
            mGuJinChange = gujinChange.ToList();
        }

        void GuJinNumChangeForm_Load(object sender, EventArgs e)
        {

            for (int i = 0; i < mGuJinChange.Count; i++)
            {
                dataGridView1.Rows.Add();
                int v = dataGridView1.Rows.Count - 1;
                dataGridView1.Rows[v].Cells[0].Value = mGuJinChange[i].mJianJu;
                dataGridView1.Rows[v].Cells[1].Value = mGuJinChange[i].mNumChange;
                dataGridView1.Rows[v].Cells[2].Value = mGuJinChange[i].mNum;
            }
            dataGridView1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        }

        void button1_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        void button2_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// Re-reads the possibly edited row, so call it after the dialog returns. Row i matches
        /// mGuJinChange[i] because Load adds rows in list order.
        /// </summary>
        internal RowData GetRowDataAt(int index)
        {
            return new RowData(dataGridView1.Rows[index]);
        }
        #region 设计器代码
        IContainer components = null;
        DataGridView dataGridView1;
        Button button1;
        Button button2;

        DataGridViewTextBoxColumn Column1;
        DataGridViewTextBoxColumn Column2;
        DataGridViewTextBoxColumn Column3;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Rows can't be added or deleted and column 0 is read-only, so row indexes and key texts
        /// stay aligned with mGuJinChange while columns 1 and 2 are edited.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();

            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.ButtonFace;
            this.dataGridView1.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3});
            this.dataGridView1.Location = new System.Drawing.Point(12, 12);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.Size = new System.Drawing.Size(343, 215);
            this.dataGridView1.TabIndex = 0;

            this.button1.Location = new System.Drawing.Point(182, 237);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "确定";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            
            this.button2.Location = new System.Drawing.Point(277, 237);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 2;
            this.button2.Text = "取消";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            

            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column1.DefaultCellStyle = dataGridViewCellStyle2;
            this.Column1.HeaderText = "等分/尖距";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column2.DefaultCellStyle = dataGridViewCellStyle3;
            this.Column2.HeaderText = "数量附加";
            this.Column2.Name = "Column2";
            this.Column2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column3.DefaultCellStyle = dataGridViewCellStyle4;
            this.Column3.HeaderText = "指定数量";
            this.Column3.Name = "Column3";
            this.Column3.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(364, 267);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.dataGridView1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GuJinNumChangeForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "附加箍筋选择修改";
            this.Load += new System.EventHandler(this.GuJinNumChangeForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
