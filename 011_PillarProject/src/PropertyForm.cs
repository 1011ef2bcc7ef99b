using System.Windows.Forms;

namespace PillarProject
{
    /// <summary>
    /// The main window's property window: one tool window showing the selected entity in a
    /// property grid. ShowForm(owner, null, true) opens it; a selection change calls it with the
    /// entity and show = false, which only updates the window when it is open (null keeps what it
    /// shows). Edits redraw the
    /// owner.
    /// </summary>
    internal class PropertyForm : Form
    {
        private static PropertyForm _Form;
        private readonly PropertyGrid propertyGrid1 = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };

        private PropertyForm(Form owner)
        {
            Controls.Add(propertyGrid1);
            propertyGrid1.PropertyValueChanged += (s, e) => owner.Invalidate(true);
            Owner = owner;
            Text = "属性";
            ClientSize = new System.Drawing.Size(260, 420);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Location = new System.Drawing.Point(owner.Right - 280, owner.Top + 120);
        }

        internal static void ShowForm(Form owner, object obj, bool show)
        {
            if (_Form == null || _Form.IsDisposed)
            {
                if (!show) return;
                _Form = new PropertyForm(owner);
            }
            if (obj != null) _Form.propertyGrid1.SelectedObject = obj;
            if (show && !_Form.Visible) _Form.Show(owner);
        }
    }
}
