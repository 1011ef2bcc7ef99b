/*
 * Keeps a list box in step with WallShapeSet.CurrentSet by rebuilding it after every add or
 * delete. A selection is mapped to a shape by relying on row i of the list being CurrentSet[i].
 */
using System;
using System.Windows.Forms;

namespace PillarProject
{
    /// <summary>
    /// Window of the wall section types (WallShapeSet.CurrentSet): the list of their names, the
    /// selected type's values in a property grid (WallShapeData's categories and editors), a type
    /// added under the name typed (a blank or taken name adds none) and the selected one deleted.
    /// </summary>
    internal class WallShapeForm : Form
    {
        private ListBox listBox1;
        private PropertyGrid propertyGrid1;
        private TextBox textBox1;
        private Button button1;
        private Button button2;

        internal WallShapeForm()
        {
            InitializeComponent();
            RefreshList();
        }

        private void RefreshList()
        {
            listBox1.Items.Clear();
            foreach (WallShapeData sp in WallShapeSet.CurrentSet)
                listBox1.Items.Add(sp.Name);
            // After a rebuild nothing is selected, so the grid is cleared rather than left showing
            // an object that may have been removed.
            propertyGrid1.SelectedObject = null;
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            int i = listBox1.SelectedIndex;
            propertyGrid1.SelectedObject = i < 0 ? null : WallShapeSet.CurrentSet[i];
        }

        private void button1_Click(object sender, EventArgs e)
        {
            string name = textBox1.Text.Trim();
            // A name counts as taken when GetShapeData finds a shape for it. Because the text is
            // trimmed first, " A" and "A" are the same name.
            if (name == "" || WallShapeSet.CurrentSet.GetShapeData(name) != null)
                return;
            WallShapeData sp = new WallShapeData();
            sp.Name = name;
            WallShapeSet.CurrentSet.Add(sp);
            RefreshList();
            // Setting the index raises SelectedIndexChanged, which puts the last listed row into
            // the grid.
            listBox1.SelectedIndex = listBox1.Items.Count - 1;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            int i = listBox1.SelectedIndex;
            if (i < 0)
                return;
            WallShapeSet.CurrentSet.RemoveAt(i);
            RefreshList();
        }

        private void InitializeComponent()
        {
            listBox1 = new ListBox { Location = new System.Drawing.Point(10, 10), Size = new System.Drawing.Size(150, 280), IntegralHeight = false };
            propertyGrid1 = new PropertyGrid { Location = new System.Drawing.Point(170, 10), Size = new System.Drawing.Size(280, 344), ToolbarVisible = false };
            textBox1 = new TextBox { Location = new System.Drawing.Point(10, 298), Size = new System.Drawing.Size(150, 25) };
            button1 = new Button { Text = "添加", Location = new System.Drawing.Point(10, 328), Size = new System.Drawing.Size(72, 26) };
            button2 = new Button { Text = "删除", Location = new System.Drawing.Point(88, 328), Size = new System.Drawing.Size(72, 26) };
            listBox1.SelectedIndexChanged += listBox1_SelectedIndexChanged;
            button1.Click += button1_Click;
            button2.Click += button2_Click;
            Controls.AddRange(new Control[] { listBox1, propertyGrid1, textBox1, button1, button2 });
            ClientSize = new System.Drawing.Size(460, 364);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "WallShapeForm";
        }
    }
}
