/*
 * A single modeless AutoCAD window that searches the user's selected TEXT entities for a typed
 * string and centers the view on a chosen match. The search button stores the trimmed query in a
 * static field. SearchTexts then prompts for a selection, collects the matches into a static list
 * and posts message 0x113f to the form. When WndProc receives that message, it copies the list
 * into the list box and empties it. Choosing an entry opens its entity and moves the view center
 * to the middle of the entity's extents.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;

namespace Plus
{
    /// <summary>
    /// 检索窗口
    /// </summary>
    public class RetrievalForm : Form
    {
        private System.ComponentModel.IContainer components;//容器
        private Label label1;
        private TextBox textBox1;
        private Button button1;
        private ListBox listBox1;

        /// <summary>
        /// Trimmed query shared with the static SearchTexts; an empty value makes the search return
        /// before any selection prompt.
        /// </summary>
        private static string Str = "";
        /// <summary>
        /// Matches handed from SearchTexts to WndProc; the list is filled before the message is
        /// posted and cleared once the list box has copied it.
        /// </summary>
        private static List<SearchResult> MyListBoxItems = new List<SearchResult>();
        /// <summary>
        /// The one open window; ShowForm reuses it, and SearchTexts posts to its handle.
        /// </summary>
        private static RetrievalForm instance = null;

        /// <summary>
        /// 检索窗口
        /// </summary>
        public RetrievalForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 显示为无模式对话框
        /// </summary>
        public static void ShowForm()
        {
            // A new window is created only when none exists or the old one was closed and
            // disposed; otherwise the call does nothing.
            if (instance == null || instance.IsDisposed)
            {
                instance = new RetrievalForm();
                Autodesk.AutoCAD.ApplicationServices.Application.ShowModelessDialog(instance);
            }
        }

        /// <summary>
        /// 检索按钮
        /// </summary>
        private void Button1Click(Object sender, EventArgs e)
        {
            // Str must be set before SearchTexts runs, because SearchTexts reads the static field
            // rather than the text box.
            Str = textBox1.Text.Trim();
            Desk.GetFocus();
            SearchTexts();
        }

        /// <summary>
        /// 检索列表框
        /// </summary>
        private void ListBox1SelectedIndexChanged(Object sender, EventArgs e)
        {
            if (listBox1.SelectedItem != null)
            {
                SearchResult myListBoxItem = (SearchResult)listBox1.SelectedItem;
                Transaction trans = Desk.Transaction();
                try
                {
                    // A null or erased id is skipped, and the view stays where it is.
                    if (!myListBoxItem.Id.IsNull && !myListBoxItem.Id.IsErased)
                    {
                        Entity entity = (Entity)trans.GetObject(myListBoxItem.Id, OpenMode.ForRead);
                        if (entity != null)
                        {
                            // The view centers on the middle of the entity's geometric extents.
                            // The transaction is committed only on this path but disposed in every
                            // case.
                            Bounds2.BoundingBox2d extents = new Bounds2.BoundingBox2d(entity.GeometricExtents);
                            View.SetCenterPoint(extents.Center());

                            trans.Commit();
                            Desk.GetFocus();
                        }
                    }
                }
                finally
                {
                    if (trans != null)
                    {
                        ((IDisposable)trans).Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// 检索结果
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            // Other messages go only to the base handler. When the posted list is empty, the list
            // box keeps its previous entries.
            if (m.Msg == 0x113f && MyListBoxItems != null && MyListBoxItems.Count > 0)
            {
                listBox1.Items.Clear();
                for (Int32 index = 0; index < MyListBoxItems.Count; ++index)
                {
                    listBox1.Items.Add(MyListBoxItems[index]);
                }
                MyListBoxItems.Clear();
            }
        }

        /// <summary>
        /// 匹配文字，发送显示消息
        /// </summary>
        private static void SearchTexts()
        {
            if (instance == null || instance.IsDisposed) return;
            if (Str == "") return;
            //选择表达式
            TypedValue[] filter = new TypedValue[]
                {
                      new TypedValue((Int32)DxfCode.Start, "TEXT"),
                };

            //创建过滤器
            SelectionFilter selectionFilter = new SelectionFilter(filter);
            //拾取集
            PromptSelectionResult promptSelectionResult = Desk.Editor.GetSelection(selectionFilter);
            // Cancelling the selection returns here and leaves the earlier results and the list
            // box untouched.
            if (promptSelectionResult.Status != PromptStatus.OK) return;
            // A fresh list replaces any results not yet shown.
            MyListBoxItems = new List<SearchResult>();

            Transaction trans = Desk.Transaction();
            try
            {

                foreach (SelectedObject selectedObject in promptSelectionResult.Value)
                {
                    // The filter admits only TEXT entities, so each selected object is opened as
                    // DBText.
                    DBText dBText = (DBText)trans.GetObject(selectedObject.ObjectId, OpenMode.ForRead);
                    string string1 = ColumnLetter.ReplaceDigitsWithLetters(dBText.TextString);
                    // The match runs on the converted string rather than the raw text, using
                    // case-sensitive ordinal Contains. The converted string is also what the list
                    // shows.
                    if (string1.Contains(Str))
                    {
                        MyListBoxItems.Add(new SearchResult(selectedObject.ObjectId, string1));
                    }

                }

            }
            finally
            {
                if (trans != null)
                {
                    ((IDisposable)trans).Dispose();
                }
            }

            // Posting instead of filling the list box here lets the form's message loop do the
            // update; WndProc recognizes the same 0x113f id.
            UserPrompts.PostMessage(instance.Handle, 0x113f, 0, 0);
        }

        /// <summary>
        /// 清理所有正在使用的资源
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.textBox1 = new TextBox();
            this.button1 = new Button();
            this.listBox1 = new ListBox();
            this.SuspendLayout();
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "检索";
            // textBox1
            this.textBox1.Font = new System.Drawing.Font(this.Font.FontFamily, 12F);
            this.textBox1.Location = new System.Drawing.Point(59, 6);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(100, 26);
            this.textBox1.TabIndex = 1;
            this.textBox1.TextAlign = HorizontalAlignment.Center;
            // button1
            this.button1.Location = new System.Drawing.Point(176, 8);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(50, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "检索";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.Button1Click);
            // listBox1
            this.listBox1.Font = new System.Drawing.Font(this.Font.FontFamily, 12F);
            this.listBox1.FormattingEnabled = true;
            this.listBox1.ItemHeight = 16;
            this.listBox1.Location = new System.Drawing.Point(12, 37);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(223, 260);
            this.listBox1.TabIndex = 3;
            this.listBox1.SelectedIndexChanged += new EventHandler(this.ListBox1SelectedIndexChanged);
            // RetrievalForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(247, 314);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RetrievalForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "检索";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// 列表框项目
        /// </summary>
        internal struct SearchResult
        {
            public ObjectId Id;
            public string Preview;

            public SearchResult(ObjectId id, string text)
            {
                Id = id;

                // Previews keep at most 20 characters: a 25-character text shows its first 20,
                // while an 8-character one shows in full.
                if (text.Length <= 20)
                {
                    Preview = text;
                }
                else
                {
                    Preview = text.Substring(0, 20);
                }

            }

            /// <summary>
            /// The list box displays each item through ToString, so every entry appears as its
            /// truncated preview.
            /// </summary>
            public override string ToString()
            {
                return Preview;
            }
        }
    }
}
