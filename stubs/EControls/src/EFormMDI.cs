// Stand-in for the outside control library EControls (not on any registry), written from its callers in
// 008_BasePlate and 014_EvroZo (FileCatalog): EFormMDI, an area of tabbed child windows (the drawing windows).
using System;
using System.Reflection;
using System.Windows.Forms;

namespace EControls
{
    public class EFormMDI : UserControl
    {
        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };

        public EFormMDI()
        {
            Controls.Add(_tabs);
            // A double click on a tab closes its window.
            _tabs.MouseDoubleClick += (s, e) => CurrentForm?.Close();
        }

        /// <summary>The window of the selected tab, or null when none is open.</summary>
        public Form CurrentForm => _tabs.SelectedTab?.Tag as Form;

        /// <summary>Shows the form in a tab of its own and selects it; a form shown already is only selected.</summary>
        public void AddForm(Form form)
        {
            if (form == null)
            {
                return;
            }
            foreach (TabPage open in _tabs.TabPages)
            {
                if (open.Tag == form)
                {
                    _tabs.SelectedTab = open;
                    return;
                }
            }
            TabPage page = new TabPage(form.Text) { Tag = form };
            form.TopLevel = false;
            form.FormBorderStyle = FormBorderStyle.None;
            form.Dock = DockStyle.Fill;
            form.TextChanged += (s, e) => page.Text = form.Text;
            form.FormClosed += (s, e) =>
            {
                // Focus held in the page goes to the tabs first: else Mono selects the next control (the tabs) while
                // the page goes, and the tabs' Enter reads a selection that no longer exists.
                if (page.Contains(ActiveControl)) ActiveControl = _tabs;
                _tabs.TabPages.Remove(page);
                page.Dispose();
            };
            page.Controls.Add(form);
            _tabs.TabPages.Add(page);
            _tabs.SelectedTab = page;
            form.Show();
        }

        /// <summary>
        /// A public property of the current window, named by key (case ignored) either as it is or with a "Get"
        /// before it (JCForm.GetSnowDraw answers "snowdraw"); null when no window is open or it has no such property.
        /// </summary>
        public object GetProperty(string key)
        {
            Form form = CurrentForm;
            if (form == null || string.IsNullOrEmpty(key))
            {
                return null;
            }
            BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            PropertyInfo property = form.GetType().GetProperty(key, flags) ?? form.GetType().GetProperty("Get" + key, flags);
            return property?.GetValue(form, null);
        }
    }
}
