/*
 * Builds the menu tabs and panels of a Ribbon out of WinForms UserControls, whether found in
 * loaded assemblies or passed in directly, and routes ribbon events back to the source controls.
 * Each UserControl's child controls are sorted into column order and turned into ribbon buttons,
 * text boxes, combo boxes and check boxes. GroupBoxes become separators or separate named panels.
 * mName holds the panel name that InPanels switches back to after each panel is flushed. Every
 * ribbon item keeps its source control in Tag, and the static handlers use Implement to raise that
 * control's own registered handlers through reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Grand;
using OfficeToolStrip;

namespace BasePlate
{
    /// <summary>
    /// 菜单句柄
    /// </summary>
    public class MenuHandle
    {
        /// <summary>
        /// 预处理
        /// </summary>
        private Ribbon mRibbon;

        /// <summary>
        /// 开关内容名
        /// </summary>
        private string mName;

        /// <summary>
        /// 界面的对象
        /// </summary>
        private object mTag;

        /// <summary>
        /// 构造函数
        /// </summary>
        public MenuHandle(Ribbon ribbon)
        {
            mRibbon = ribbon;
        }

        /// <summary>
        /// 加载默认菜单UserControl
        /// </summary>
        public void Load()
        {
            // All assemblies already loaded into the current AppDomain are scanned, but only those
            // whose full name starts with "ETform," get past the chain of checks and reach
            // Load(Assembly).
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                string str = assembly.FullName;

                if (str.StartsWith("ICSharpCode.SharpZipLib,"))
                {
                    continue;
                }
                if (str.StartsWith("Etable,"))
                {
                    continue;
                }
                if (str.StartsWith("RibbonTool,"))
                {
                    continue;
                }
                if (str.StartsWith("XPushPanel,"))
                {
                    continue;
                }
                if (str.StartsWith("EControls,"))
                {
                    continue;
                }
                if (str.StartsWith("Grand.PackageDesigner,"))
                {
                    continue;
                }
                if (!str.StartsWith("ETform,"))
                {
                    continue;
                }

                Load(assembly);
            }
        }

        /// <summary>
        /// 加载默认菜单
        /// </summary>
        public void Load(Assembly assembly)
        {
            string fullName = assembly.FullName;
            if (fullName.StartsWith("Grand.PackageDesigner,"))
            {
                return;
            }
            // Only classes deriving from UserControl that declare RibbonPanelAttribute themselves
            // (inherit is false) are used; the attribute's MenuName, Name and Index choose the
            // tab, the panel and the insert position.
            Type[] types = assembly.GetTypes();
            foreach (Type type in types)
            {
                if (type.IsClass && typeof(System.Windows.Forms.UserControl).IsAssignableFrom(type))
                {
                    object[] attributes = type.GetCustomAttributes(typeof(RibbonPanelAttribute), false);
                    if (attributes != null && attributes.Length > 0)
                    {
                        try
                        {
                            object userControl = Activator.CreateInstance(type);

                            if (userControl is System.Windows.Forms.UserControl)
                            {
                                System.Windows.Forms.UserControl control = (System.Windows.Forms.UserControl)userControl;

                                string menuName = ((RibbonPanelAttribute)attributes[0]).MenuName;

                                LoadMenu(menuName, ((RibbonPanelAttribute)attributes[0]).Name, ((RibbonPanelAttribute)attributes[0]).Index, control);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A type whose constructor throws is reported in a message box and
                            // skipped, so the remaining types in the assembly still load.
                            MessageBox.Show(type.Name + "构造错误：" + ex.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 加载默认菜单UserControl
        /// </summary>
        public void Load(System.Windows.Forms.UserControl control)
        {
            // Unlike Load(Assembly), the attribute's Index is ignored and Int32.MaxValue is
            // passed, so a new tab is clamped to the last allowed slot and its panels are
            // appended; a control without the attribute goes to a fixed default tab and panel.
            object[] attributes = control.GetType().GetCustomAttributes(typeof(RibbonPanelAttribute), false);
            if (attributes != null && attributes.Length > 0)
            {
                LoadMenu(((RibbonPanelAttribute)attributes[0]).MenuName, ((RibbonPanelAttribute)attributes[0]).Name, Int32.MaxValue, control);
            }
            else
            {
                LoadMenu("功能", "默认", Int32.MaxValue, control);
            }
        }

        /// <summary>
        /// 加载默认菜单
        /// </summary>
        private void LoadMenu(string menu, string name, int id, System.Windows.Forms.UserControl control)
        {
            // mName must be set before the walk, because InPanels opens the next panel under this
            // name after every flush.
            mName = name;
            mTag = control;

            RibbonTab item = null;
            foreach (RibbonTab tab in mRibbon.Tabs)
            {
                if (tab.Text == menu)
                {
                    item = tab;
                    break;
                }
            }

            // A new tab's position is clamped to between 1 and Count-1; e.g. with 4 tabs, id
            // Int32.MaxValue gives index 3 and id 0 gives index 1.
            if (item == null)
            {
                item = new RibbonTab(menu);
                int index = id;
                if (index < 1)
                {
                    index = 1;
                }
                else if (index > mRibbon.Tabs.Count - 1)
                {
                    index = mRibbon.Tabs.Count - 1;
                }
                mRibbon.Tabs.Insert(index, item);
            }

            RibbonPanel homePanel = null;
            // A negative id reuses an existing panel of the same name in the tab, and its absolute
            // value becomes the insert position for new panels; e.g. -2 inserts at position 2.
            if (id < 0)
            {
                id = -id;
                foreach (RibbonPanel panel in item.Panels)
                {
                    if (panel.Text == name)
                    {
                        homePanel = panel;
                        break;
                    }
                }
            }

            if (homePanel == null)
            {
                homePanel = new RibbonPanel(name);
            }

            // The walk fills panels and flushes them at named GroupBoxes, and the last InPanels
            // call adds the panel that is still open to the tab.
            LoadMenu(item, ref homePanel, ref id, control.Controls);
            InPanels(item, ref homePanel, ref id);
        }

        /// <summary>
        /// 创建菜单
        /// </summary>
        private void LoadMenu(RibbonTab tab, ref RibbonPanel panel, ref int id, Control.ControlCollection controls)
        {
            List<Control> lists = new List<Control>();
            foreach (Control control in controls)
            {
                lists.Add(control);
            }
            // Controls that overlap horizontally are ordered by Top, and the rest by Left, so
            // items come out column by column from left to right and top to bottom within a
            // column; e.g. one at Left 0, Width 50, Top 30 and one at Left 20, Top 0 overlap, so
            // the second comes first.
            lists.Sort(delegate(Control a, Control b)
            {
                if (a.Left < (b.Left + b.Width) && (a.Left + a.Width) > b.Left)
                {
                    return a.Top.CompareTo(b.Top);
                }
                else
                {
                    return a.Left.CompareTo(b.Left);
                }

            }
            );
            foreach (Control control in lists)
            {
                if (control is System.Windows.Forms.Button)
                {
                    LoadButton(panel, (System.Windows.Forms.Button)control);
                }
                else if (control is System.Windows.Forms.TextBox)
                {
                    LoadTextBox(panel, (System.Windows.Forms.TextBox)control);
                }
                else if (control is System.Windows.Forms.ComboBox)
                {
                    LoadComboBox(panel, (System.Windows.Forms.ComboBox)control);
                }
                else if (control is System.Windows.Forms.CheckBox)
                {
                    LoadCheckBox(panel, (System.Windows.Forms.CheckBox)control);
                }
                else if (control is System.Windows.Forms.GroupBox)
                {
                    System.Windows.Forms.GroupBox groupBox = (System.Windows.Forms.GroupBox)control;
                    if (string.IsNullOrWhiteSpace(groupBox.Text))
                    {
                        // An untitled GroupBox stays in the current panel, fenced by separators;
                        // the check stops two separators from landing side by side, and InPanels
                        // later drops any separator left at the end.
                        if (panel.Items.Count > 0 && !(panel.Items[panel.Items.Count - 1] is RibbonSeparator))
                        {
                            panel.Items.Add(new RibbonSeparator());
                        }
                        LoadMenu(tab, ref panel, ref id, control.Controls);
                        panel.Items.Add(new RibbonSeparator());
                    }
                    else
                    {
                        // For a titled GroupBox, mName is briefly set to the group's title so that
                        // InPanels flushes the current panel and opens, or reuses, a panel with
                        // that title, then mName is restored.
                        if (panel.Text != groupBox.Text)
                        {
                            string name = mName;
                            mName = groupBox.Text;
                            InPanels(tab, ref panel, ref id);
                            mName = name;
                        }

                        LoadMenu(tab, ref panel, ref id, control.Controls);

                        // Flushes the group's panel and switches back to a panel named mName, so
                        // controls after the group go there.
                        InPanels(tab, ref panel, ref id);
                    }
                }
            }
        }

        /// <summary>
        /// 创建菜单板块
        /// </summary>
        private void InPanels(RibbonTab tab, ref RibbonPanel panel, ref int id)
        {
            // An empty panel is never added to the tab, and a panel that already has an OwnerTab
            // is not added again.
            if (panel.Items.Count > 0)
            {
                if (panel.Items[panel.Items.Count - 1] is RibbonSeparator)
                {
                    panel.Items.RemoveAt(panel.Items.Count - 1);
                }
                if (panel.OwnerTab == null)
                {
                    // id is the insert position only while it is below the panel count; e.g. id 2
                    // with 5 panels inserts at position 2, otherwise the panel is appended.
                    if (tab.Panels.Count == 0 || id >= tab.Panels.Count)
                    {
                        tab.Panels.Add(panel);
                    }
                    else
                    {
                        tab.Panels.Insert(id, panel);
                    }
                }
            }

            // The next panel is the tab's panel titled mName if one exists, otherwise a new,
            // unattached one, which gets added at its own flush.
            RibbonPanel outItem = null;
            foreach (RibbonPanel p in tab.Panels)
            {
                if (p.Text == mName)
                {
                    outItem = p;
                    break;
                }
            }

            if (outItem == null)
            {
                outItem = new RibbonPanel(mName);
            }
            panel = outItem;
            // After the first flush, id is large enough that later panels are appended rather than
            // inserted.
            id = Int16.MaxValue;
        }

        /// <summary>
        /// Button 创建
        /// </summary>
        private void LoadButton(RibbonPanel panel, System.Windows.Forms.Button button)
        {
            // The ribbon button keeps the source Button in Tag so that Button_Click can raise its
            // handlers; a string Tag on the source becomes the tooltip.
            RibbonButton ribbonButton = new RibbonButton(button.Text);

            // 增加文本提示
            if (button.Tag != null && button.Tag is string)
            {
                ribbonButton.ToolTip = button.Tag as string;
            }
            ribbonButton.Tag = button;

            ribbonButton.Image = ribbonButton.SmallImage = button.Image;

            // Image beside text gives Medium size, and Overlay gives Large only when the text is
            // empty, otherwise None; any other relation keeps the button's default size mode.
            switch (button.TextImageRelation)
            {
                case System.Windows.Forms.TextImageRelation.ImageBeforeText:
                case System.Windows.Forms.TextImageRelation.TextBeforeImage:
                    ribbonButton.MaxSizeMode = RibbonElementSizeMode.Medium;
                    break;
                case System.Windows.Forms.TextImageRelation.Overlay:
                    if (button.Text == "")
                    {
                        ribbonButton.MaxSizeMode = RibbonElementSizeMode.Large;
                    }
                    else
                    {
                        ribbonButton.MaxSizeMode = RibbonElementSizeMode.None;
                    }
                    break;
                default:
                    break;
            }

            ribbonButton.Click += new System.EventHandler(Button_Click);

            // ribbon
            panel.Items.Add(ribbonButton);
        }

        /// <summary>
        /// TextBox 创建
        /// </summary>
        private void LoadTextBox(RibbonPanel panel, System.Windows.Forms.TextBox textBox)
        {
            RibbonTextBox ribbonTextBox = new RibbonTextBox();
            ribbonTextBox.TextBoxText = textBox.Text;
            ribbonTextBox.Enabled = textBox.Enabled;
            ribbonTextBox.Tag = textBox;
            ribbonTextBox.TextBoxWidth = textBox.Width;
            ribbonTextBox.TextAlign = textBox.TextAlign;
            // The caption is taken from a Label in the parent, probed one control-height to the
            // left at mid-height; e.g. Left 100, Top 20, Height 24 probes the point (76, 32).
            Control control = textBox.Parent.GetChildAtPoint(new Point(textBox.Left - textBox.Height, textBox.Top + textBox.Height / 2));
            if (control != null && control is System.Windows.Forms.Label)
            {
                ribbonTextBox.Text = (control as System.Windows.Forms.Label).Text;
                ribbonTextBox.LabelWidth = (control as System.Windows.Forms.Label).Width;
            }
            else
            {
                ribbonTextBox.Text = "";
            }
            ribbonTextBox.TextBoxValidated += new System.EventHandler(TextBox_Validated);

            // Gives the source TextBox a link back to its ribbon twin, unless its Tag is already
            // in use.
            if (textBox.Tag == null)
            {
                textBox.Tag = ribbonTextBox;
            }

            panel.Items.Add(ribbonTextBox);
        }

        /// <summary>
        /// ComboBox 创建
        /// </summary>
        private void LoadComboBox(RibbonPanel panel, System.Windows.Forms.ComboBox textBox)
        {
            RibbonComboBox ribbonComboBox = new RibbonComboBox();
            ribbonComboBox.TextBoxText = textBox.Text;
            if (textBox.Tag != null && textBox.Tag is System.Windows.Forms.HorizontalAlignment)
            {

                ribbonComboBox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)textBox.Tag);
            }
            ribbonComboBox.Tag = textBox;

            // Drop-down buttons are created in the order of the ComboBox items, so a drop-down
            // index equals the ComboBox index; the handlers below rely on this.
            for (int i = 0; i < textBox.Items.Count; i++)
            {
                RibbonButton button = new RibbonButton(textBox.Items[i].ToString());
                button.MinimumSize = new System.Drawing.Size(textBox.Width, textBox.Height);
                ribbonComboBox.DropDownItems.Add(button);
            }
            ribbonComboBox.TextBoxWidth = textBox.Width;
            Control control = textBox.Parent.GetChildAtPoint(new Point(textBox.Left - textBox.Height, textBox.Top + textBox.Height / 2));
            if (control != null && control is System.Windows.Forms.Label)
            {
                ribbonComboBox.Text = (control as System.Windows.Forms.Label).Text;
                ribbonComboBox.LabelWidth = (control as System.Windows.Forms.Label).Width;
            }
            else
            {
                ribbonComboBox.Text = "";
            }

            // A DropDownList ComboBox allows no free text, so editing is turned off in the ribbon
            // too.
            if (textBox.DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDownList)
            {
                ribbonComboBox.AllowTextEdit = false;
            }

            // Mirrors the current selection through the index alignment; SelectedIndex -1 leaves
            // nothing selected.
            if (textBox.SelectedIndex >= 0)
            {
                ribbonComboBox.SelectedItem = ribbonComboBox.DropDownItems[textBox.SelectedIndex];
            }

            panel.Items.Add(ribbonComboBox);
            ribbonComboBox.DropDownItemClicked += new RibbonComboBox.RibbonItemEventHandler(ComboBox_DropDownItemClicked);
            ribbonComboBox.TextBoxValidated += new System.EventHandler(ComboBox_Validated);
        }

        /// <summary>
        /// CheckBox 创建
        /// </summary>
        private void LoadCheckBox(RibbonPanel panel, System.Windows.Forms.CheckBox checkBox)
        {
            RibbonCheckBox ribbonCheckBox = new RibbonCheckBox();
            ribbonCheckBox.Checked = checkBox.Checked;
            ribbonCheckBox.Text = checkBox.Text;
            ribbonCheckBox.Tag = checkBox;

            panel.Items.Add(ribbonCheckBox);
            // The ribbon check box only pushes its state to the source CheckBox; setting Checked
            // there raises that control's own CheckedChanged.
            ribbonCheckBox.CheckBoxCheckChanged += new System.EventHandler(CheckBox_CheckedChanged);
        }

        /// <summary>
        /// Label 创建
        /// </summary>
        private void LoadLabel(RibbonPanel panel, System.Windows.Forms.Label label)
        {

        }



        /// <summary>
        /// 执行Button控件的Click事件
        /// </summary>
        private static void Button_Click(object sender, EventArgs e)
        {
            // The click is passed on by raising the handlers registered on the source control's
            // Click event.
            if (sender is RibbonItem)
            {
                RibbonItem item = sender as RibbonItem;
                if (item.Tag != null && item.Tag is Control)
                {
                    Implement("EventClick", item.Tag, e);
                }
            }
        }

        /// <summary>
        /// 执行TextBox控件的Validated事件
        /// </summary>
        private static void TextBox_Validated(object sender, EventArgs e)
        {
            if (sender is RibbonTextBox) 
            {
                RibbonTextBox textBox = sender as RibbonTextBox;
                // Text goes into the source TextBox, its Validated handlers run, and the text is
                // copied back, so any change those handlers make is shown in the ribbon.
                if (textBox.Tag != null && textBox.Tag is System.Windows.Forms.TextBox)
                {
                    (textBox.Tag as System.Windows.Forms.TextBox).Text = textBox.TextBoxText;
                    Implement("EventValidated", textBox.Tag, e);
                    textBox.TextBoxText = (textBox.Tag as System.Windows.Forms.TextBox).Text;
                }
            }
        }

        /// <summary>
        /// 执行ComboBox控件的Validated事件
        /// </summary>
        private static void ComboBox_Validated(object sender, EventArgs e)
        {
            if (sender is RibbonComboBox)
            {
                RibbonComboBox textBox = sender as RibbonComboBox;
                if (textBox.Tag != null && textBox.Tag is System.Windows.Forms.ComboBox)
                {
                    (textBox.Tag as System.Windows.Forms.ComboBox).Text = textBox.TextBoxText;
                    Implement("EventValidated", textBox.Tag, e);
                    textBox.TextBoxText = (textBox.Tag as System.Windows.Forms.ComboBox).Text;
                    // The selected drop-down button is renamed to the validated text, so the list
                    // matches what the handlers left.
                    if (textBox.SelectedItem != null)
                    {
                        if (textBox.SelectedItem is RibbonButton)
                        {
                            RibbonButton button = textBox.SelectedItem as RibbonButton;
                            if (button.Text != textBox.TextBoxText)
                            {
                                button.Text = textBox.TextBoxText;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 执行ComboBoxRibbon控件的DropDownItemClicked事件
        /// </summary>
        private static void ComboBox_DropDownItemClicked(object sender, RibbonItemEventArgs e)
        {
            RibbonComboBox textBox = sender as RibbonComboBox;
            if (textBox.Tag != null && textBox.Tag is System.Windows.Forms.ComboBox)
            {
                // Thanks to the index alignment, the clicked item's position in the drop-down is
                // also the index in the source ComboBox.
                int index = textBox.DropDownItems.IndexOf(e.Item);

                System.Windows.Forms.ComboBox comboBox = textBox.Tag as System.Windows.Forms.ComboBox;
                // Setting SelectedIndex to its current value raises no SelectedIndexChanged, so
                // re-picking the same item raises the handlers directly, with null event args.
                if (comboBox.SelectedIndex == index)
                {
                    Implement("EventSelectedIndexChanged", comboBox, null);
                }
                else
                {
                    comboBox.SelectedIndex = index;
                }
                // Handlers may have changed the selection, so the ribbon selection is re-synced:
                // cleared for -1, or moved when it no longer matches the clicked index.
                if (comboBox.SelectedIndex == -1)
                {
                    textBox.SelectedItem = null;
                }
                else
                {
                    if (index != comboBox.SelectedIndex)
                    {
                        textBox.SelectedItem = textBox.DropDownItems[comboBox.SelectedIndex];
                    }
                }
            }
        }

        /// <summary>
        /// 执行CheckBox控件的CheckedChanged事件
        /// </summary>
        private static void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            RibbonCheckBox box = sender as RibbonCheckBox;
            if (box.Tag != null && box.Tag is System.Windows.Forms.CheckBox)
            {
                (box.Tag as System.Windows.Forms.CheckBox).Checked = box.Checked;
            }
        }

        private static void Implement(string eventName, object sender, EventArgs e)
        {
            // The non-public Events property holds each control's EventHandlerList, and the static
            // key field named eventName is looked up first on Control, then on the sender's
            // runtime type.
            PropertyInfo pi = typeof(System.Windows.Forms.Control).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.ExactBinding);
            FieldInfo fi = typeof(System.Windows.Forms.Control).GetField(eventName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.ExactBinding);

            if (fi == null)
            {
                fi = sender.GetType().GetField(eventName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.ExactBinding);
            }

            // The renamed retry no longer starts with "Event", so the recursion goes at most one
            // level deep.
            if (fi == null && eventName.StartsWith("Event"))
            {
                // Mono names these keys the other way round ("ClickEvent" for "EventClick").
                Implement(eventName.Substring(5) + "Event", sender, e);
                return;
            }

            if (pi == null || fi == null)
            {
                return;
            }

            EventHandlerList eventHandlerList = pi.GetValue(sender, null) as EventHandlerList;
            // The key is read with a null target because the lookup expects a static field.
            object eventKey = fi.GetValue(null);

            if (eventHandlerList == null || eventKey == null)
            {
                return;
            }

            // The stored delegate is cast to EventHandler and called with the source control as
            // sender; if no handler is registered, nothing happens.
            EventHandler eventHandler = (EventHandler)eventHandlerList[eventKey];
            if (eventHandler != null)
            {
                eventHandler(sender, e);
            }
        }
    }
}
