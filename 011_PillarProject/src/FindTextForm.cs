/*
 * Holds the find dialog and the search it drives. FindText shows a fresh form, and only on OK with
 * non-empty text does it remember the text and walk every entity through Editor.ForEach. Each text
 * entity is tested with Match, which reads the form's checkbox states. The current selection is
 * then replaced with the hits and the view is redrawn.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Snow;

namespace PillarProject
{
    /// <summary>
    /// The main window's find command: asks for a text and selects every text entity of the open
    /// floor that contains it (or equals it, with 全字匹配), case-blind unless 区分大小写.
    /// </summary>
    internal class FindTextForm : Form
    {
        /// <summary>
        /// Static, so it is shared by all instances and the next dialog opens prefilled; it is set
        /// only after an OK with non-empty text.
        /// </summary>
        private static string _Text = "";
        private readonly TextBox textBox1 = new TextBox { Location = new System.Drawing.Point(10, 10), Size = new System.Drawing.Size(220, 25) };
        private readonly CheckBox checkBox1 = new CheckBox { Text = "区分大小写", AutoSize = true, Location = new System.Drawing.Point(10, 42) };
        private readonly CheckBox checkBox2 = new CheckBox { Text = "全字匹配", AutoSize = true, Location = new System.Drawing.Point(120, 42) };

        private FindTextForm()
        {
            Button ok = new Button { Text = "查找", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(74, 72), Size = new System.Drawing.Size(76, 28) };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(154, 72), Size = new System.Drawing.Size(76, 28) };
            Controls.AddRange(new Control[] { textBox1, checkBox1, checkBox2, ok, cancel });
            textBox1.Text = _Text;
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(240, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        internal bool Match(string text)
        {
            if (text == null) return false;
            StringComparison cmp = checkBox1.Checked ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            // Whole-word mode compares the entire text rather than word boundaries: with 全字匹配 and
            // "C1", the text "KZ C1" does not match, while substring mode matches it.
            return checkBox2.Checked ? string.Equals(text, textBox1.Text, cmp) : text.IndexOf(textBox1.Text, cmp) >= 0;
        }

        internal static void FindText(Editor e)
        {
            FindTextForm form = new FindTextForm();
            // Cancel or an empty box returns before anything changes; an empty needle would
            // otherwise match every text through IndexOf.
            if (e.ShowDialog(form) != DialogResult.OK || form.textBox1.Text == "") return;
            _Text = form.textBox1.Text;
            List<Entity> found = new List<Entity>();
            e.ForEach(delegate (Entity ent)
            {
                if (ent is IText && form.Match(((IText)ent).Text)) found.Add(ent);
            });
            // The old selection is cleared even when nothing is found, so a failed search leaves
            // nothing selected.
            e.ClearSeleEntityS();
            if (found.Count > 0) e.AddSelection(found);
            else e.MsgBox("没有找到 " + _Text);
            e.Draw();
        }
    }
}
