/*
 * A find-and-replace dialog over the text entities of an Editor document, plus a tool that reopens
 * that dialog and a small modal text-input box. Find collects every IText entity whose text
 * matches the search string, either across the whole document or within the current selection, and
 * passes the matches to doc.AddSelection. Replace first decodes &#N; references in the replacement
 * text, then rewrites each matching entity's text. SearchText, SpaceChar and ReplaceDoc read the
 * checkboxes at the moment they run, so the result depends on the form's current control state.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Snow;
using Grand;

namespace EvroZo
{
    public class FindTextForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// The document that is searched and modified; the copy constructor shares it with the new
        /// form.
        /// </summary>
        Editor doc;
        System.ComponentModel.IContainer components = null;
        System.Windows.Forms.Label label1;
        System.Windows.Forms.TextBox textBoxS;
        System.Windows.Forms.TextBox textBoxD;
        System.Windows.Forms.Label label2;
        System.Windows.Forms.Button buttonReplace;
        System.Windows.Forms.Label label3;
        System.Windows.Forms.ComboBox comboBox1;
        System.Windows.Forms.Button buttonCancel;
        System.Windows.Forms.CheckBox checkBoxC;
        System.Windows.Forms.Button buttonFind;
        System.Windows.Forms.CheckBox checkBoxA;

        public FindTextForm(Editor sd)
        {
            InitializeComponent();
            doc = sd;
            comboBox1.SelectedIndex = 0;
        }
        /// <summary>
        /// Builds a new form with the same document, scope, texts and checkbox states as f.
        /// TextFindFormSeleTool uses it to show the dialog again with the earlier settings.
        /// </summary>
        public FindTextForm(FindTextForm f)
        {
            InitializeComponent();
            doc = f.doc;
            comboBox1.SelectedIndex = f.comboBox1.SelectedIndex;
            textBoxS.Text = f.textBoxS.Text;
            textBoxD.Text = f.textBoxD.Text;
            checkBoxC.Checked = f.checkBoxC.Checked;
            checkBoxA.Checked = f.checkBoxA.Checked;
        }
		
        void FindTextForm_Load(object a, EventArgs b)
        {

        }
		
        void buttonReplace_Click(object a, EventArgs b)
        {
            if (textBoxS.Text == "")
            {
                System.Windows.Forms.MessageBox.Show("请填写要替换的文本", "提示");
                return;
            }
            string txt= textBoxD.Text;
            // Decodes numeric character references in the replacement text, leftmost first, until
            // none remain: "a&#65;b" becomes "aAb". The text is rescanned after each decode, so a
            // decoded '&' can form a new reference that is decoded in turn.
            while (Regex.IsMatch(txt, @"&#(?<ls>[0-9]+);"))
            {
                Match s= Regex.Match(txt, @"&#(?<ls>[0-9]+);");
                int ls = (int)Grand.Text.Val(s.Groups["ls"].Value);
                char c = (char)ls;
                string str = new string(new char[1] { c });
                txt = new Regex(@"&#(?<ls>[0-9]+);").Replace(txt, str, 1);
            }
            // Index 0 (the first combo item) scans every entity through doc.ForEach. Any other
            // index works only on doc.PresentSele().
            if (comboBox1.SelectedIndex == 0)
            {
                doc.ForEach(delegate(Entity u)
                {
                    if (u is IText)
                    {

                        ReplaceDoc(u, txt);
                    }
                });
            }
            else
            {
                Entity[] vs = doc.PresentSele();
                // A null selection replaces nothing, but the form still closes with Yes.
                if (vs != null)
                {
                    for (int i = 0; i < vs.Length; i++)
                    {
                        if (vs[i] is IText)
                        {
                            ReplaceDoc(vs[i], txt);
                        }
                    }
                }
            }
            // Yes marks a completed find or replace, so callers can tell it apart from the cancel
            // button, which returns OK.
            DialogResult = System.Windows.Forms.DialogResult.Yes;
            Close();
        }
		
        void buttonFind_Click(object sender, EventArgs e)
        {
            if (textBoxS.Text == "")
            {
                System.Windows.Forms.MessageBox.Show("请填写要查找的文本", "提示");
                return;
            }
            if (comboBox1.SelectedIndex == 0)
            {
                List<Entity> el = new List<Entity>();
                doc.ForEach(delegate(Entity u)
                {
                    if (u is IText&&SearchText((u as IText).Text, textBoxS.Text))
                    {
                        el.Add(u);
                    }
                });
                // AddSelection is called only when at least one entity matched.
                if (el.Count > 0)
                    doc.AddSelection(el);
            }
            else
            {
                Entity[] vs = doc.PresentSele();
                List<Entity> el = new List<Entity>();
                if (vs != null)
                {
                    for (int i = 0; i < vs.Length; i++)
                    {
                        if (vs[i] is IText && SearchText((vs[i] as IText).Text, textBoxS.Text))
                        {
                            el.Add(vs[i]);
                        }
                    }
                }
                if (el.Count > 0)
                    doc.AddSelection(el);
            }
            DialogResult = System.Windows.Forms.DialogResult.Yes;
            Close();
        }
        /// <summary>
        /// Returns true when b occurs in a starting at index c, comparing one character at a time,
        /// case-folded with Char.ToUpper unless checkBoxC is checked. Example: a="abcd", b="cd",
        /// c=2 compares 'c' and 'd' and returns true; with c=3 it reaches c=4 &gt;= a.Length and
        /// returns false.
        /// </summary>
        bool SpaceChar(string a, string b, int c)
        {
            for (int i = 0; i < b.Length; i++)
            {
                if (c >= a.Length)
                {
                    return false;
                }
				
                if (checkBoxC.Checked)
                {
                    if (a[c] != b[i])
                    {
                        return false;
                    }
                }
                else if (Char.ToUpper(a[c]) != Char.ToUpper(b[i]))
                {
                    return false;
                }
                c++;
            }
            return true;
        }
        /// <summary>
        /// With checkBoxA checked, a must first equal b exactly, and this comparison is
        /// case-sensitive even if checkBoxC is off. The loop then tries every start index whose
        /// first character matches b[0]. Because of b[0], b must not be empty, which both callers
        /// enforce. An empty a returns false.
        /// </summary>
        bool SearchText(string a, string b)
        {
            if (checkBoxA.Checked)
            {
                if (a != b)
                {
                    return false;
                }
            }
            for (int i = 0; i < a.Length; i++)
            {
                bool c = checkBoxC.Checked ? a[i] == b[0] : (Char.ToUpper(a[i]) == Char.ToUpper(b[0]));
                if (c && SpaceChar(a, b, i))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Replaces every non-overlapping occurrence of b in a with c, always ignoring case. The
        /// first loop records match starts from left to right and skips past each match. The second
        /// loop edits from the last match back, so earlier indices stay valid. Example: a="aXa",
        /// b="A", c="bb" records 0 and 2, then gives "aXbb" and finally "bbXbb".
        /// </summary>
        string ReplaceChar(string a, string b, string c)
        {
            List<int> ss = new List<int>();
            for (int i = 0; i < a.Length; i++)
            {
                if (Char.ToUpper(a[i]) == Char.ToUpper(b[0]) && SpaceChar(a, b, i))
                {
                    ss.Add(i);
                    // This line plus the loop's i++ moves i to just past the match, so an
                    // overlapping match is never recorded.
                    i += b.Length - 1;
                }
            }
            for (int i = ss.Count - 1; i >= 0; i--)
            {
                a = a.Remove(ss[i], b.Length);
                // When c is empty, the removal alone deletes the match.
                if (c != "")
                {
                    a = a.Insert(ss[i], c);
                }
            }
            return a;
        }
        /// <summary>
        /// Changes only entities that SearchText accepts, so entities that don't match get no
        /// RevokeModify record. The record is added before Text is changed. With checkBoxA checked,
        /// a match means the whole text equals the search string, so the whole text is replaced.
        /// </summary>
        void ReplaceDoc(Entity u, string a)
        {
            IText tu = (IText)u;
            if (SearchText(tu.Text, textBoxS.Text))
            {
                doc.AddRecord(new RevokeModify(u));
                if (checkBoxC.Checked)
                {
                    // string.Replace is an ordinal, case-sensitive replacement, which fits the
                    // checked case option.
                    tu.Text = tu.Text.Replace(textBoxS.Text, a);
                }
                else
                {
                    tu.Text = ReplaceChar(tu.Text, textBoxS.Text, a);
                }
                // Called after each text change, and only for entities that were actually
                // modified.
                u.Created();
            }
        }
        void buttonCancel_Click(object a, EventArgs b)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindTextForm));
            label1 = new System.Windows.Forms.Label();
            textBoxS = new System.Windows.Forms.TextBox();
            textBoxD = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            buttonReplace = new System.Windows.Forms.Button();
            label3 = new System.Windows.Forms.Label();
            comboBox1 = new System.Windows.Forms.ComboBox();
            buttonCancel = new System.Windows.Forms.Button();
            checkBoxC = new System.Windows.Forms.CheckBox();
            buttonFind = new System.Windows.Forms.Button();
            checkBoxA = new System.Windows.Forms.CheckBox();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(12, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(53, 12);
            label1.TabIndex = 0;
            label1.Text = "查找内容";
            // 
            // textBoxS
            // 
            textBoxS.Location = new System.Drawing.Point(14, 26);
            textBoxS.Name = "textBoxS";
            textBoxS.Size = new System.Drawing.Size(199, 21);
            textBoxS.TabIndex = 1;
            // 
            // textBoxD
            // 
            textBoxD.Location = new System.Drawing.Point(14, 88);
            textBoxD.Name = "textBoxD";
            textBoxD.Size = new System.Drawing.Size(199, 21);
            textBoxD.TabIndex = 3;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(12, 71);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(41, 12);
            label2.TabIndex = 2;
            label2.Text = "替换为";
            // 
            // buttonReplace
            // 
            buttonReplace.Location = new System.Drawing.Point(235, 93);
            buttonReplace.Name = "buttonReplace";
            buttonReplace.Size = new System.Drawing.Size(55, 23);
            buttonReplace.TabIndex = 4;
            buttonReplace.Text = "替换";
            buttonReplace.UseVisualStyleBackColor = true;
            buttonReplace.Click += new EventHandler(buttonReplace_Click);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(237, 9);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(53, 12);
            label3.TabIndex = 5;
            label3.Text = "查找范围";
            // 
            // comboBox1
            // 
            comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBox1.FormattingEnabled = true;
            comboBox1.Items.AddRange(new object[] { "全部", "选中" });
            comboBox1.Location = new System.Drawing.Point(235, 26);
            comboBox1.Name = "comboBox1";
            comboBox1.Size = new System.Drawing.Size(74, 20);
            comboBox1.TabIndex = 6;
            // 
            // buttonCancel
            // 
            buttonCancel.BackColor = System.Drawing.Color.White;
            buttonCancel.Image = (System.Drawing.Image)resources.GetObject("buttonCancel.Image");
            buttonCancel.Location = new System.Drawing.Point(325, 24);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(25, 25);
            buttonCancel.TabIndex = 7;
            buttonCancel.UseVisualStyleBackColor = false;
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            // 
            // checkBoxC
            // 
            checkBoxC.AutoSize = true;
            checkBoxC.Location = new System.Drawing.Point(235, 63);
            checkBoxC.Name = "checkBoxC";
            checkBoxC.Size = new System.Drawing.Size(84, 16);
            checkBoxC.TabIndex = 8;
            checkBoxC.Text = "区分大小写";
            checkBoxC.UseVisualStyleBackColor = true;
            // 
            // buttonFind
            // 
            buttonFind.Location = new System.Drawing.Point(295, 93);
            buttonFind.Name = "buttonFind";
            buttonFind.Size = new System.Drawing.Size(55, 23);
            buttonFind.TabIndex = 9;
            buttonFind.Text = "查找";
            buttonFind.UseVisualStyleBackColor = true;
            buttonFind.Click += new EventHandler(buttonFind_Click);
            // 
            // checkBoxA
            // 
            checkBoxA.AutoSize = true;
            checkBoxA.Location = new System.Drawing.Point(141, 63);
            checkBoxA.Name = "checkBoxA";
            checkBoxA.Size = new System.Drawing.Size(72, 16);
            checkBoxA.TabIndex = 10;
            checkBoxA.Text = "全字匹配";
            checkBoxA.UseVisualStyleBackColor = true;
            // 
            // FindTextForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(370, 125);
            Controls.Add(checkBoxA);
            Controls.Add(buttonFind);
            Controls.Add(checkBoxC);
            Controls.Add(buttonCancel);
            Controls.Add(comboBox1);
            Controls.Add(label3);
            Controls.Add(buttonReplace);
            Controls.Add(textBoxD);
            Controls.Add(label2);
            Controls.Add(textBoxS);
            Controls.Add(label1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FindTextForm";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "查找替换";
            Load += new EventHandler(FindTextForm_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
    /// <summary>
    /// A tool that keeps a FindTextForm. Initialization calls EndRecord and Reduction on the
    /// document and sets a mouse label. A right click clears the tool through setTool2(null).
    /// </summary>
    public class TextFindFormSeleTool : ToolBase
    {
        FindTextForm fth;
        public TextFindFormSeleTool(FindTextForm t)
        {
            fth = t;
        }
        public override bool Initialization()
        {
            Doc.EndRecord();
            Doc.Reduction();
            Doc.SetMouseString3("批量替换");
            return true;
        }

        public override void LMouseDown(System.Drawing.Point pt)
        {
        }
        public override void RMouseDown(System.Drawing.Point pt)
        {
            Doc.setTool2(null);
        }
		
        /// <summary>
        /// Shows a new copy of the stored form modally, so the dialog reappears with its earlier
        /// scope, texts and options.
        /// </summary>
        public override void LoseFocus()
        {
            FindTextForm frm = new FindTextForm(fth);
            frm.ShowDialog();
        }
    }
    public class InputBox : System.Windows.Forms.Form
    {
        System.ComponentModel.IContainer components = null;
        System.Windows.Forms.Label label_tips;
        System.Windows.Forms.TextBox textBox1;
        System.Windows.Forms.Button buttonNo;
        System.Windows.Forms.Button buttonOK;

        InputBox()
        {
            InitializeComponent();
        }
		
        void InputBox_Load(object a, EventArgs b)
        {

        }
		
        void buttonOK_Click(object a, EventArgs b)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }
		
        void buttonNo_Click(object a, EventArgs b)
        {
            DialogResult = System.Windows.Forms.DialogResult.No;
            Close();
        }
		
        /// <summary>
        /// Shows a modal prompt prefilled with txt. It returns the new text only when OK is pressed
        /// and the text differs from txt; otherwise it returns null. Example: Show("t", "p", "abc")
        /// with OK pressed and no edit returns null. Enter triggers buttonOK through AcceptButton,
        /// and Escape triggers buttonNo through CancelButton.
        /// </summary>
        public static string Show(string title, string tips, string txt = "",System.Windows.Forms.IWin32Window owner=null)
        {
            InputBox inputBox = new InputBox();
            inputBox.Text = title;
            inputBox.label_tips.Text = tips;
            inputBox.textBox1.Text = txt;
            inputBox.Focus();
            if (inputBox.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK
                && inputBox.textBox1.Text!=txt)
            {
                return inputBox.textBox1.Text;
            }
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            label_tips = new System.Windows.Forms.Label();
            textBox1 = new System.Windows.Forms.TextBox();
            buttonNo = new System.Windows.Forms.Button();
            buttonOK = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // label_tips
            // 
            label_tips.AutoSize = true;
            label_tips.Font = new System.Drawing.Font("宋体", 10F);
            label_tips.Location = new System.Drawing.Point(24, 20);
            label_tips.Name = "label_tips";
            label_tips.Size = new System.Drawing.Size(49, 14);
            label_tips.TabIndex = 0;
            label_tips.Text = "提示";
            // 
            // textBox1
            // 
            textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            textBox1.Font = new System.Drawing.Font("宋体", 12F);
            textBox1.Location = new System.Drawing.Point(27, 42);
            textBox1.Name = "textBox1";
            textBox1.Size = new System.Drawing.Size(211, 26);
            textBox1.TabIndex = 1;
            // 
            // buttonNo
            // 
            buttonNo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonNo.Location = new System.Drawing.Point(163, 89);
            buttonNo.Name = "buttonNo";
            buttonNo.Size = new System.Drawing.Size(75, 23);
            buttonNo.TabIndex = 5;
            buttonNo.Text = "取消";
            buttonNo.UseVisualStyleBackColor = true;
            buttonNo.Click += new EventHandler(buttonNo_Click);
            // 
            // buttonOK
            // 
            buttonOK.BackColor = System.Drawing.Color.White;
            buttonOK.Location = new System.Drawing.Point(80, 89);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(75, 23);
            buttonOK.TabIndex = 4;
            buttonOK.Text = "确定";
            buttonOK.UseVisualStyleBackColor = false;
            buttonOK.Click += new EventHandler(buttonOK_Click);
            // 
            // InputBox
            // 
            AcceptButton = buttonOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = buttonNo;
            ClientSize = new System.Drawing.Size(266, 124);
            Controls.Add(buttonNo);
            Controls.Add(buttonOK);
            Controls.Add(textBox1);
            Controls.Add(label_tips);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "InputBox";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "InputBox";
            Load += new EventHandler(InputBox_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
