using System;
using System.IO;
using System.Windows.Forms;

namespace PillarProject
{
    /// <summary>
    /// Asks for a project name and the folder the project is kept in. For a new project OK replaces
    /// the open building with an empty one of that name, based in that folder; for "save as" the
    /// caller takes the pair from GetAll.
    /// </summary>
    internal class OpenFileForm : Form
    {
        private PillarForm mPillar;
        private bool fNew;

        private TextBox textBox1;
        private TextBox textBox2;
        private Button button1;
        private Button button2;
        private Button button3;

        internal OpenFileForm(PillarForm pillar, bool fNew)
        {
            InitializeComponent();
            mPillar = pillar;
            this.fNew = fNew;
            textBox2.Text = pillar.PathString == "" ? Application.StartupPath : pillar.PathString;
        }

        /// <summary>The project name as typed, trimmed.</summary>
        internal string FileString => textBox1.Text.Trim();

        /// <summary>The folder the project is based in.</summary>
        internal string Folder => textBox2.Text.Trim();

        /// <summary>
        /// { name, folder } for PillarForm.SaveFile, the folder ending in "\" because SaveFile appends
        /// the name to it directly; null when no name was given.
        /// </summary>
        internal string[] GetAll()
        {
            if (FileString == "") return null;
            string folder = Folder.EndsWith("\\") || Folder.EndsWith("/") ? Folder : Folder + "\\";
            return new string[] { FileString, folder };
        }

        /// <summary>A path as the title bar shows it: "a/b\c" gives "a\b\c".</summary>
        internal static string Replace(string path)
        {
            return path.Replace('/', '\\');
        }

        private void button1_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = Folder;
            if (dialog.ShowDialog2(this) == DialogResult.OK)
            {
                textBox2.Text = dialog.SelectedPath;
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // The dialog stays open until the name can be a file name and a folder is given.
            if (FileString == "" || FileString.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || Folder == "")
                return;
            if (fNew)
            {
                NewBuilding();
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Replaces the open building (its list leaves the window) by an empty one named FileString,
        /// based in Folder, so no floor or setting of the old project carries over.
        /// </summary>
        private void NewBuilding()
        {
            FloorGridView old = PillarForm.FloorGridView;
            if (old != null)
            {
                old.Parent?.Controls.Remove(old);
                old.Dispose();
            }
            PillarForm.FloorGridView = new FloorGridView();
            PillarForm.FloorGridView.Name = FileString;
            mPillar.InitFloorGridView();
            mPillar.SetBuilding(Folder);
        }

        private void InitializeComponent()
        {
            textBox1 = new TextBox();
            textBox2 = new TextBox();
            button1 = new Button();
            button2 = new Button();
            button3 = new Button();
            SuspendLayout();
            textBox1.Location = new System.Drawing.Point(12, 12);
            textBox1.Name = "textBox1";
            textBox1.Size = new System.Drawing.Size(360, 25);
            textBox1.TabIndex = 0;
            textBox2.Location = new System.Drawing.Point(12, 46);
            textBox2.Name = "textBox2";
            textBox2.Size = new System.Drawing.Size(276, 25);
            textBox2.TabIndex = 1;
            button1.Location = new System.Drawing.Point(296, 44);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(76, 28);
            button1.TabIndex = 2;
            button1.Text = "button1";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(button1_Click);
            button2.Location = new System.Drawing.Point(212, 84);
            button2.Name = "button2";
            button2.Size = new System.Drawing.Size(76, 28);
            button2.TabIndex = 3;
            button2.Text = "button2";
            button2.UseVisualStyleBackColor = true;
            button2.Click += new EventHandler(button2_Click);
            button3.DialogResult = DialogResult.Cancel;
            button3.Location = new System.Drawing.Point(296, 84);
            button3.Name = "button3";
            button3.Size = new System.Drawing.Size(76, 28);
            button3.TabIndex = 4;
            button3.Text = "button3";
            button3.UseVisualStyleBackColor = true;
            AcceptButton = button2;
            CancelButton = button3;
            ClientSize = new System.Drawing.Size(384, 124);
            Controls.Add(textBox1);
            Controls.Add(textBox2);
            Controls.Add(button1);
            Controls.Add(button2);
            Controls.Add(button3);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "OpenFileForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "OpenFileForm";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
