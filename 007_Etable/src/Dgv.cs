using System;
using System.IO;
using System.Windows.Forms;

namespace Etable
{
    /// <summary>
    /// Schedule grid base: zoom factor, the row context menu and the hidden-rows box, value
    /// conversions, and file helpers the hosts call statically.
    /// </summary>
    public class Dgv : DataGridHelper
    {
        /// <summary>
        /// Display zoom; column widths, fonts and row heights are stored unzoomed.
        /// </summary>
        public float fZoom = 1f;
        /// <summary>
        /// Cleared while the grid changes sizes or values itself, so handlers don't record them.
        /// </summary>
        public bool isUpdate = true;
        /// <summary>
        /// Row menu; its item texts are the options of DgvGJ.SetRowStyle.
        /// </summary>
        public ContextMenuStrip Ctm1 = new ContextMenuStrip();
        /// <summary>
        /// Shown while rows are hidden; unticking it shows them again.
        /// </summary>
        protected CheckBox checkBox1 = new CheckBox();

        public Dgv()
        {
            foreach (string s in new[] { "切换背景颜色", "单行高度", "段落", "多行", "行换片备用", "隐藏行", "显示隐藏行" })
                Ctm1.Items.Add(s);
            checkBox1.Text = "";
            checkBox1.AutoSize = true;
            checkBox1.Visible = false;
            checkBox1.CheckedChanged += CheckBox1_CheckedChanged;
            Controls.Add(checkBox1);
        }

        void CheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox1.Checked)
                return;
            foreach (DataGridViewRow r in Rows)
                if (!r.IsNewRow)
                    r.Visible = true;
            checkBox1.Hide();
        }

        /// <summary>
        /// A cell value as a whole number (its leading number truncated), 0 when there is none.
        /// </summary>
        public static int TextToInt(object value)
        {
            return (int)TextToNum(value);
        }

        /// <summary>
        /// Stored flags: any number other than 0 is true.
        /// </summary>
        public static bool NumToBool(int value)
        {
            return value != 0;
        }

        /// <summary>
        /// UTF-8 text as Base64, for passing names on a command line.
        /// </summary>
        public static string StringToBase64(string s)
        {
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(s ?? ""));
        }

        /// <summary>
        /// Root of a fixed drive other than the system drive, E: before D: before the rest;
        /// "" when there is none.
        /// </summary>
        public static string GetFreeDisk()
        {
            string sys = Path.GetPathRoot(Environment.SystemDirectory) ?? "";
            string found = "";
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                if (d.DriveType != DriveType.Fixed || !d.IsReady || string.Equals(d.Name, sys, StringComparison.OrdinalIgnoreCase) || d.Name == "/")
                    continue;
                if (d.Name.StartsWith("E", StringComparison.OrdinalIgnoreCase))
                    return d.Name;
                if (found.Length == 0 || d.Name.StartsWith("D", StringComparison.OrdinalIgnoreCase))
                    found = d.Name;
            }
            return found;
        }

        /// <summary>
        /// Copies a folder tree; files whose names end with <paramref name="skipExtension"/>
        /// (when not empty) are left out. Existing files are overwritten.
        /// </summary>
        public static void CopyDirectory(string source, string target, string skipExtension)
        {
            Directory.CreateDirectory(target);
            foreach (string f in Directory.GetFiles(source))
            {
                if (skipExtension.Length > 0 && f.EndsWith(skipExtension, StringComparison.OrdinalIgnoreCase))
                    continue;
                File.Copy(f, Path.Combine(target, Path.GetFileName(f)), true);
            }
            foreach (string d in Directory.GetDirectories(source))
                CopyDirectory(d, Path.Combine(target, Path.GetFileName(d)), skipExtension);
        }
    }
}
