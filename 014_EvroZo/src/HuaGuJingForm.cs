/*
 * A modal settings dialog that loads five persisted values from ConfigKeeper into text boxes and
 * writes each one back when its box passes validation. After each save the box is refilled from
 * the stored value, so the user sees the normalized form. ParseDeleteItems turns free-form
 * multi-line text into normalized tokens: sizes, direction spans, section codes and levels.
 * DrawRoadEdges is a separate static command loop that asks an editor for point pairs and adds a
 * GuJinRoad entity for each pair more than 100 units apart.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grand;
using Snow;
using System.Text.RegularExpressions;
using System.Windows.Forms;


namespace EvroZo
{
    public class HuaGuJingForm : Form
    {
        /// <summary>
        /// Holds the instance created by the latest ShowForm call and is replaced on every call.
        /// </summary>
        public static HuaGuJingForm GForm;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DialogResult ShowForm(Point pt)
        {
            GForm = new HuaGuJingForm();

            // The designer code sets StartPosition to Manual, so this location is used as given
            // rather than being recentred. ShowDialog blocks until the form closes and returns OK
            // only when okButton closes it.
            GForm.Location = pt;

            return GForm.ShowDialog();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HuaGuJingForm()
        {
            // Must run first: the stored values below overwrite the placeholder texts set by the
            // designer code, such as "1*1".
            InitializeComponent();
            symbolTextBox.Text = GujinRing.ToString();
            sizeTextBox.Text = GujinSize.ToString();
            prefixTextBox.Text = BeamName;
            var deleteItems = GujingDelete;
            // Joined with "\r\n", the same line break that ParseDeleteItems strips when it splits
            // the text.
            deleteTextBox.Text = String.Join("\r\n", deleteItems, 0, deleteItems.Length);
            drawingTextBox.Text = GujingPA;

            // Validated is raised when a box loses focus and passes validation, so each setting is
            // saved field by field rather than when OK is pressed.
            symbolTextBox.Validated += symbolTextBox_Validated;
            sizeTextBox.Validated += sizeTextBox_Validated;
            prefixTextBox.Validated += prefixTextBox_Validated;
            deleteTextBox.Validated += deleteTextBox_Validated;
            drawingTextBox.Validated += drawingTextBox_Validated;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void prefixTextBox_Validated(object sender, EventArgs e)
        {
            BeamName = prefixTextBox.Text;
            // Reads back through the getter, so the box shows what was stored; the setter trims,
            // so " 梁 " is shown as "梁".
            prefixTextBox.Text = BeamName;
        }

        #region 各种设置字段的读取和设置
        /// <summary>
        /// Passes "梁" to GetValue as the default. Each property read goes to ConfigKeeper, so
        /// nothing is cached on the form.
        /// </summary>
        internal static string BeamName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return ConfigKeeper.GetValue("BeamName", "梁");
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                ConfigKeeper.SetValue("BeamName", value.Trim());
            }
        }

        /// <summary>
        /// Passes a default-constructed BeamRing to GetValue as the fallback.
        /// </summary>
        internal static BeamRing GujinRing
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return ConfigKeeper.GetValue("GujinRing", new BeamRing());
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                ConfigKeeper.SetValue("GujinRing", value);
            }
        }

        internal static BeamSize GujinSize
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return ConfigKeeper.GetValue("GujinSize", new BeamSize());
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                ConfigKeeper.SetValue("GujinSize", value);
            }
        }

        internal static string GujingPA
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return ConfigKeeper.GetValue("GujingPA", "PA*、大样*");
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                ConfigKeeper.SetValue("GujingPA", value.Trim());
            }
        }

        /// <summary>
        /// Kept as a list of values rather than one string; the fallback is an empty array.
        /// </summary>
        internal static string[] GujingDelete
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return ConfigKeeper.GetValues("GujingDelete", new string[0]);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                ConfigKeeper.SetValues("GujingDelete", value);
            }
        }
        #endregion

        /// <summary>
        /// Each line is handled by the first branch it matches: size, compass direction, section
        /// code, then level. Lines that match no branch are dropped, so the result can be shorter
        /// than the input.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string[] ParseDeleteItems(string text)
        {
            // Splitting on '\n' alone leaves a trailing '\r' on each line but the last, since the
            // box joins lines with "\r\n"; it is trimmed from each line below.
            var lines = text.Split('\n');

            List<string> items = new List<string>();
            for (int i = 0; i < lines.Length; i++)
            {
                var line = lines[i].TrimEnd('\r');

                // If Extract parses a size, the line becomes "Width*Height1" and no later branch
                // is tried.
                BeamSize? size = BeamSize.Extract(ref line, false);

                if (size != null)
                {
                    items.Add($"{size.Value.Width}*{size.Value.Height1}");
                }
                else if (Regex.IsMatch(line, @"West|East|South|North", RegexOptions.IgnoreCase))
                {
                    // Only the first direction word is used; it is then removed so the loop below
                    // sees only the numbers.
                    var direction = Regex.Match(line, @"West|East|South|North", RegexOptions.IgnoreCase);

                    line = new Regex(@"West|East|South|North", RegexOptions.IgnoreCase).Replace(line, @"", 1);

                    var spans = new List<string>();
                    while (true)
                    {
                        // Collects numbers from left to right, deleting each one after reading it.
                        // For " 12 3.5 100" it takes "12", then "3.5", then "100", then stops when
                        // no number is left. A number shorter than 2 or longer than 4 characters,
                        // such as "5", ends the loop.
                        Regex numberRegex = new Regex(@"[0-9]*[.]{0,1}[0-9]+");

                        if (!numberRegex.IsMatch(line)) break;

                        Match number = numberRegex.Match(line);
                        if (number.Value.Length < 2 || number.Value.Length > 4) break;

                        spans.Add(number.Value);

                        line = numberRegex.Replace(line, @"", 1);
                    }

                    // A direction line is added only when an earlier line already produced an
                    // item, so a direction line at the top of the text is dropped.
                    if (items.Count > 0)
                    {
                        // "west 12 30" becomes "WEST跨12+30"; if no number qualified, the entry
                        // ends with "跨" and nothing after it.
                        items.Add($"{direction.Value.ToUpper()}跨{string.Join("+", spans)}");
                    }
                }
                else if (Regex.IsMatch(line, @"R\d+x\d+|C\d+x\d+|L\d+x\d+|MHL\d+x\d+|MHC\d+x\d+|MHR\d+x\d+|DAL\d+x\d+|DALLa\d+a\d+g\d+y\d+|DALLaMR\d+a\d+g\d+y\d", RegexOptions.IgnoreCase))
                {
                    // Regex.Match returns the leftmost match, so "MHL10x5" yields "MHL10x5" rather
                    // than a shorter code. Case is ignored; ToUpper then stores the 'x' as
                    // 'X'.
                    var code = Regex.Match(line, @"R\d+x\d+|C\d+x\d+|L\d+x\d+|MHL\d+x\d+|MHC\d+x\d+|MHR\d+x\d+|DAL\d+x\d+|DALLa\d+a\d+g\d+y\d+|DALLaMR\d+a\d+g\d+y\d", RegexOptions.IgnoreCase);
                    items.Add($"{code.Value.ToUpper()}");
                }
                else if (Regex.IsMatch(line, @"S\d.*"))
                {
                    // Unlike the other branches this match is case-sensitive; it keeps everything
                    // from "S" and a digit to the end of the line, so "x S1 +3.00" gives "标高S1
                    // +3.00".
                    var level = Regex.Match(line, @"S\d.*");
                    items.Add($"标高{level.Value}");
                }
            }

            return items.ToArray();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void symbolTextBox_Validated(object sender, EventArgs e)
        {
            var text = symbolTextBox.Text;
            // If parsing fails, the stored ring is left unchanged and the line below puts the
            // previous value back in the box.
            BeamRing? ring = BeamRing.Extract(ref text, false);

            if (ring != null)
            {
                GujinRing = ring.Value;
            }

            symbolTextBox.Text = GujinRing.ToString();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void sizeTextBox_Validated(object sender, EventArgs e)
        {
            var text = sizeTextBox.Text;
            // Same pattern as the symbol box: only a parsed size replaces the stored one, and the
            // box always shows the stored value afterwards.
            BeamSize? size = BeamSize.Extract(ref text, false);

            if (size != null)
            {
                GujinSize = size.Value;
            }

            sizeTextBox.Text = GujinSize.ToString();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void drawingTextBox_Validated(object sender, EventArgs e)
        {
            GujingPA = drawingTextBox.Text;
            drawingTextBox.Text = GujingPA;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void deleteTextBox_Validated(object sender, EventArgs e)
        {
            // Rewriting the box with the parsed items removes unrecognized lines and shows each
            // accepted line in its normalized form.
            var items = ParseDeleteItems(deleteTextBox.Text);
            GujingDelete = items;
            deleteTextBox.Text = String.Join("\r\n", items, 0, items.Length);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void okButton_Click(object sender, EventArgs e)
        {
            // This value is what ShowForm passes back to its caller.
            DialogResult = DialogResult.OK;

            Close();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DrawRoadEdges(Editor editor)
        {
            // Repeats until either prompt returns a status other than Normal, such as when the
            // user cancels.
            while (true)
            {
                PromptPointResult startResult = editor.GetPoint("\n点取洞口路边线起点");
                if (startResult.Status != PromptStatus.Normal) break;
                PromptPointResult endResult = editor.GetPoint("\n点取洞口路边线终点", startResult.Value);
                if (endResult.Status != PromptStatus.Normal) break;

                // The offset between the two 3D points, projected to 2D; its length decides
                // whether the pair is accepted.
                Vector2d offset = (startResult.Value - endResult.Value).To2d();

                // Pairs 100 units apart or closer are ignored without a message, and the loop
                // prompts again.
                if (offset.Length() > 100)
                {
                    GuJinRoad road = new GuJinRoad(startResult.Value.To2d(), endResult.Value.To2d());
                    // Each road gets its own StartRecord/EndRecord pair, so every edge is recorded
                    // on its own.
                    editor.StartRecord();
                    editor.AddEntity(road, true);
                    editor.EndRecord();
                }
            }
        }

        #region 窗体控件代码

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Managed resources are released only when disposing is true; the base class disposes
            // the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.sizeTextBox = new System.Windows.Forms.TextBox();
            this.sizeLabel = new System.Windows.Forms.Label();
            this.symbolTextBox = new System.Windows.Forms.TextBox();
            this.symbolLabel = new System.Windows.Forms.Label();
            this.prefixTextBox = new System.Windows.Forms.TextBox();
            this.prefixLabel = new System.Windows.Forms.Label();
            this.deleteTextBox = new System.Windows.Forms.TextBox();
            this.deleteLabel = new System.Windows.Forms.Label();
            this.drawingTextBox = new System.Windows.Forms.TextBox();
            this.drawingLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // sizeTextBox
            // 
            this.sizeTextBox.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.sizeTextBox.Location = new System.Drawing.Point(50, 66);
            this.sizeTextBox.Name = "sizeTextBox";
            this.sizeTextBox.Size = new System.Drawing.Size(103, 23);
            this.sizeTextBox.TabIndex = 3;
            this.sizeTextBox.Text = "1*1";
            this.sizeTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // sizeLabel
            // 
            this.sizeLabel.AutoSize = true;
            this.sizeLabel.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.sizeLabel.Location = new System.Drawing.Point(12, 69);
            this.sizeLabel.Name = "sizeLabel";
            this.sizeLabel.Size = new System.Drawing.Size(35, 14);
            this.sizeLabel.TabIndex = 2;
            this.sizeLabel.Text = "尺寸";
            // 
            // symbolTextBox
            // 
            this.symbolTextBox.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.symbolTextBox.Location = new System.Drawing.Point(50, 36);
            this.symbolTextBox.Name = "symbolTextBox";
            this.symbolTextBox.Size = new System.Drawing.Size(103, 23);
            this.symbolTextBox.TabIndex = 1;
            this.symbolTextBox.Text = "1/1";
            this.symbolTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // symbolLabel
            // 
            this.symbolLabel.AutoSize = true;
            this.symbolLabel.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.symbolLabel.Location = new System.Drawing.Point(12, 39);
            this.symbolLabel.Name = "symbolLabel";
            this.symbolLabel.Size = new System.Drawing.Size(35, 14);
            this.symbolLabel.TabIndex = 0;
            this.symbolLabel.Text = "符号";
            // 
            // prefixTextBox
            // 
            this.prefixTextBox.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.prefixTextBox.Location = new System.Drawing.Point(50, 8);
            this.prefixTextBox.Name = "prefixTextBox";
            this.prefixTextBox.Size = new System.Drawing.Size(103, 23);
            this.prefixTextBox.TabIndex = 5;
            this.prefixTextBox.Text = "Beam_";
            this.prefixTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // prefixLabel
            // 
            this.prefixLabel.AutoSize = true;
            this.prefixLabel.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.prefixLabel.Location = new System.Drawing.Point(12, 12);
            this.prefixLabel.Name = "prefixLabel";
            this.prefixLabel.Size = new System.Drawing.Size(35, 14);
            this.prefixLabel.TabIndex = 4;
            this.prefixLabel.Text = "前缀";
            // 
            // deleteTextBox
            // 
            this.deleteTextBox.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.deleteTextBox.Location = new System.Drawing.Point(50, 123);
            this.deleteTextBox.Multiline = true;
            this.deleteTextBox.Name = "deleteTextBox";
            this.deleteTextBox.Size = new System.Drawing.Size(103, 124);
            this.deleteTextBox.TabIndex = 6;
            this.deleteTextBox.Text = "PA*、大样*";
            // 
            // deleteLabel
            // 
            this.deleteLabel.AutoSize = true;
            this.deleteLabel.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.deleteLabel.Location = new System.Drawing.Point(12, 126);
            this.deleteLabel.Name = "deleteLabel";
            this.deleteLabel.Size = new System.Drawing.Size(35, 14);
            this.deleteLabel.TabIndex = 7;
            this.deleteLabel.Text = "删除";
            // 
            // drawingTextBox
            // 
            this.drawingTextBox.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.drawingTextBox.Location = new System.Drawing.Point(50, 95);
            this.drawingTextBox.Name = "drawingTextBox";
            this.drawingTextBox.Size = new System.Drawing.Size(103, 23);
            this.drawingTextBox.TabIndex = 9;
            this.drawingTextBox.Text = "PA*、大样*";
            this.drawingTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // drawingLabel
            // 
            this.drawingLabel.AutoSize = true;
            this.drawingLabel.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.drawingLabel.Location = new System.Drawing.Point(12, 98);
            this.drawingLabel.Name = "drawingLabel";
            this.drawingLabel.Size = new System.Drawing.Size(35, 14);
            this.drawingLabel.TabIndex = 8;
            this.drawingLabel.Text = "图档";
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(84, 255);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(69, 26);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "确定";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // HuaGuJingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(172, 290);
            this.Controls.Add(this.drawingTextBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.drawingLabel);
            this.Controls.Add(this.deleteLabel);
            this.Controls.Add(this.prefixLabel);
            this.Controls.Add(this.deleteTextBox);
            this.Controls.Add(this.symbolLabel);
            this.Controls.Add(this.prefixTextBox);
            this.Controls.Add(this.symbolTextBox);
            this.Controls.Add(this.sizeLabel);
            this.Controls.Add(this.sizeTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MinimizeBox = false;
            this.Name = "HuaGuJingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "桁架设置";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox sizeTextBox;
        private System.Windows.Forms.Label sizeLabel;
        private System.Windows.Forms.TextBox symbolTextBox;
        private System.Windows.Forms.Label symbolLabel;
        private System.Windows.Forms.TextBox prefixTextBox;
        private System.Windows.Forms.Label prefixLabel;
        /// <summary>
        /// The only multi-line box; its contents are passed through ParseDeleteItems and stored as
        /// GujingDelete.
        /// </summary>
        private System.Windows.Forms.TextBox deleteTextBox;
        private System.Windows.Forms.Label deleteLabel;
        private System.Windows.Forms.TextBox drawingTextBox;
        private System.Windows.Forms.Label drawingLabel;
        private System.Windows.Forms.Button okButton;

        #endregion

        #endregion 窗体控件代码
    }
}
