/*
 * Hosts the main drawing window: a borderless form with its own title bar, a ribbon, a side panel
 * with the file catalog and property grid, and an MDI area where drawing views open. Plugins reach
 * the form through the Command and CreatorEntity delegates, which the constructor assigns to
 * SnowAttribute before any plugin assembly is loaded, so plugin start-up code can already issue
 * commands. Projects are opened and saved in two modes chosen by OldVersion: .fangan files go
 * through EProject, the other formats go through FileCatalog as XML plus a data folder. The fields
 * project, savePath and OldVersion are shared by the open, save and close paths and must be
 * changed together. Recent paths, the splitter width and the size-check date are kept in the
 * ConfigKeeper file created in the constructor.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using Snow;
using System.Reflection;
using System.Resources;
using System.Linq;
using Grand;
using EvroZo;
using ICSharpCode.SharpZipLib.Zip;
using System.Runtime.InteropServices;
using System.Net;
using System.Text;
using System.Net.NetworkInformation;
using System.Threading;
using Etable;
using OfficeToolStrip;

namespace BasePlate
{
    public partial class EForm : Form
    {
        #region 构造函数与成员变量
        /// <summary>
        /// The open project. It is replaced, not reset, on every open, and EProject.GetCurrent
        /// reads this field through a closure, so callers always see the latest instance.
        /// </summary>
        internal EProject project;
        /// <summary>
        /// True after a .fangan file was opened through myOpenFile; SaveFile, SaveFile2 and
        /// EForm_FormClosing branch on it to pick the save format and closing behaviour.
        /// </summary>
        internal bool OldVersion;

        /// <summary>
        /// 文件目录管理器
        /// </summary>
        private FileCatalog FileCatalog;
        //属性面板
        private PropertyGrid PropertyGrid;
        /// <summary>
        /// Empty until a file is opened or saved; SaveFile1 and SaveFile2 treat an empty value as
        /// "ask the user for a location".
        /// </summary>
        private string savePath;
        /// <summary>
        /// Fixed prefix of the window caption; SetTitle appends the current path in square
        /// brackets.
        /// </summary>
        private string title;
        /// <summary>
        /// Its jcsfcs check runs in EForm_Load, Loaddll, ToTable and Print; in the first two a
        /// false result ends the process, in the others only the action is refused.
        /// </summary>
        HiMet met;
        /// <summary>
        /// Window handle taken from a "--handle" command-line argument; WndProc answers message
        /// 0x0406 with it and ToMainform sends data to it.
        /// </summary>
        IntPtr intHandle;
        /// <summary>
        /// Greater than zero means the folder-size check is already done for this session, either
        /// because it ran once or because the last run was less than 10 days ago.
        /// </summary>
        private int checkSize;

        /// <summary>
        /// Order matters here: the config file must exist before the menu handler and later config
        /// reads, the property control must exist before FloatPropertyForm docks it and FileCatalog
        /// binds to its grid, and the SnowAttribute delegates must be set before Loaddll runs
        /// plugin start-up methods.
        /// </summary>
        public EForm()
        {
            // Placeholder project so that Command and the close path have a non-null project
            // before any file is opened.
            project = new EvroZo.EProject(false);
            savePath = "";
            title = "施工图CAD软件";

            met = new Etable.HiMet();

            intHandle = IntPtr.Zero;
            // Default width restored by the fold label when nothing was folded first.
            this.left = 200;
            this.InitializeComponent();
            // The delegate captures this form, not the current object, so later assignments to
            // project in myOpenFile are visible to callers.
            EvroZo.EProject.GetCurrent = delegate { return project; };
            Grand.ConfigKeeper.Create(System.Windows.Forms.Application.StartupPath + "\\ETform基础界面配置文件.ini");
            // Loads the ribbon items defined by the host's own configuration; plugin assemblies
            // are added later in Loaddll(Assembly).
            new MenuHandle(this.ribbon1).Load();

            this.Icon = BasePlate.Properties.Resources.ETform;
            this.Text = title;
            this.label1.Text = this.Text;
            // Needed because the form has no border: without it, maximizing would cover the
            // taskbar.
            this.MaximizedBounds = Screen.PrimaryScreen.WorkingArea;

            _EntityPropertyControl = new EntityPropertyControl();
            PropertyGrid = _EntityPropertyControl.PropertyGrid;


            // Starts with the property grid docked in the side panel rather than floating.
            FloatPropertyForm(false);

            // The catalog opens drawings into eFormMDI1 and shows the selected entity in the
            // shared property grid.
            FileCatalog = new EvroZo.FileCatalog(eFormMDI1, _EntityPropertyControl.PropertyGrid);


            PanelItem目录.AddControl(FileCatalog);

            Snow.SnowAttribute.Command = Command;
            Snow.SnowAttribute.CreatorEntity = CreatorEntity;

            this.Loaddll();
            // Runs after Loaddll so that tabs added by plugins can also be activated from the
            // start-up data.
            OpenTab();
        }
        #endregion

        #region 操作事件

        /// <summary>
        /// Runs once the form is shown: checks start-up permission, fills the recent-files menu,
        /// handles the command line, arms the reminder timer, restores the splitter and wires the
        /// custom title bar.
        /// </summary>
        private void EForm_Load(object sender, EventArgs e)
        {
            // A false result ends the process immediately with exit code 0.
            if (!met.jcsfcs())
            {
                System.Environment.Exit(0);
            }
            //在文件菜单添加文件路径列表
            AddPathMenuItem();

            // Element 0 is the program path, so a length above 1 means one extra argument was
            // given; only that first extra argument is used.
            string[] strs = Environment.GetCommandLineArgs();
            if (strs.Length > 1)
            {
                // "--handle123" sets intHandle to 123; int.Parse throws if the rest is not a
                // number.
                if (strs[1].StartsWith("--handle"))
                {
                    this.intHandle = new System.IntPtr(int.Parse(strs[1].Replace("--handle", "")));

                }
                else
                {

                    // Any other argument is opened as a .fangan project, whatever its extension.
                    myOpenFile(strs[1]);
                }
            }

            // Interval in minutes; the default is 10.
            int reTime = Grand.ConfigKeeper.GetValue<int>("再次检查软件大小的时间", 10);
            // Normalisation example: -5 becomes 5, 90 is capped at 60 and 0 falls back to 10
            // minutes, so the interval always lies between 60,000 and 3,600,000 ms and the check
            // below always passes.
            reTime = Math.Abs(reTime);
            if (reTime > 60) { reTime = 60; }
            this.timer1.Interval = (reTime == 0 ? 10 : reTime) * 60 * 1000;
            if (this.timer1.Interval > 50000)
            {
                this.timer1.Start();
            }
            // The default of 10 ticks is a date in year 1, so on first run the test below fails,
            // checkSize stays 0 and CkSize performs its check on the first timer tick.
            DateTime dd = new DateTime(Grand.ConfigKeeper.GetValue<long>("上次检查软件大小的日期", 10));
            // If the last check was less than 10 days ago the size check is switched off for this
            // session.
            if (dd.Date.AddDays(10) > DateTime.Now.Date)
            {
                checkSize++;
            }

            // Only widths strictly between 100 and 500 are accepted; out-of-range saved values
            // leave the designer width in place.
            int splLeft = Grand.ConfigKeeper.GetValue<int>("软件分割线左侧宽度", 300);
            if (splLeft > 100 && splLeft < 500)
            {
                this.splitContainer1.SplitterDistance = splLeft;
            }
            SetPanel2();
            try
            {
                // Errors here are swallowed so that start-up continues.
                Loads.FileRelation();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Also called directly from the title bar close button with null arguments, so e must be
        /// checked before use.
        /// </summary>
        private void EForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Grand.ConfigKeeper.Save();

            int splLeft = this.splitContainer1.SplitterDistance;
            if (splLeft > 100 && splLeft < 500)
            {
                Grand.ConfigKeeper.SetValue<int>("软件分割线左侧宽度", splLeft);
            }
            BasePlate.Properties.Settings.Default.Save();
            // In .fangan mode the user is asked whether to save; in catalog mode the catalog
            // closes its own forms instead.
            if (this.OldVersion)
            {
                // No prompt is shown when the project has no drawings.
                if (project.DrawingS != null && project.DrawingS.Count != 0)
                {
                    DialogResult res = System.Windows.Forms.MessageBox.Show("文件已更改，是否保存(Y)或放弃更改(N)", "提示", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (res == DialogResult.Cancel)
                    {
                        // When called from the close button e is null, so Cancel just returns and
                        // the window stays open.
                        if (e != null)
                        { e.Cancel = true; }
                        return;
                    }
                    else if (res == DialogResult.Yes)
                    {
                        this.SaveFile();
                    }
                }
            }
            else
            {
                FileCatalog.CloseForm();
            }
            // Ends the process in every case that reaches here, so no normal form close sequence
            // follows.
            System.Environment.Exit(0);
        }

        /// <summary>
        /// One property control shared by two hosts: it is moved between the side panel item and
        /// the floating window, never copied.
        /// </summary>
        EntityPropertyControl _EntityPropertyControl;
        /// <summary>
        /// Created on first float and recreated if the user closed it, since closing disposes it.
        /// </summary>
        Form _EntityPropertyForm;

        /// <summary>
        /// 属性窗体所在的面板发生改变时触发的事件
        /// </summary>
        /// <param name="f1"></param>
        public void FloatPropertyForm(bool f1)
        {
            // True floats the grid in its own window; false docks it back into the side panel
            // item.
            if (f1)
            {
                // Collapses the panel item so the side panel leaves no empty gap while the grid
                // floats.
                this.PanelItem图形属性.Height = 0;
                this.PanelItem图形属性.PanelHeight = 0;
                this.PanelItem图形属性.Visible = false;
                if (_EntityPropertyForm == null || _EntityPropertyForm.IsDisposed)
                {
                    _EntityPropertyForm = new Form();
                    _EntityPropertyForm.Size = new Size(250, 450);
                    _EntityPropertyForm.Controls.Add(this._EntityPropertyControl);
                    _EntityPropertyControl.Dock = DockStyle.Fill;
                    _EntityPropertyForm.MaximizeBox = _EntityPropertyForm.MinimizeBox = false;
                    _EntityPropertyForm.ShowInTaskbar = _EntityPropertyForm.ShowIcon = false;
                    _EntityPropertyForm.StartPosition = FormStartPosition.Manual;
                    _EntityPropertyForm.Text = "属性窗口";
                    _EntityPropertyForm.FormClosing += EntityPropertyForm_FormClosingEventHandler;
                }
                // Places the window at the main form's right edge, 220 px below its top; for a
                // form at (0,0) with width 1360 the 250-wide window goes to (1110, 220).
                _EntityPropertyForm.Location = new Point(this.Location.X + Size.Width - _EntityPropertyForm.Width,
                    this.Location.Y + 220);
                _EntityPropertyForm.Show(this);
            }
            else
            {

                // The control can be a child of only one parent, so it is taken out of a live
                // floating window before being added back to the panel item.
                if (_EntityPropertyForm != null && !_EntityPropertyForm.IsDisposed)
                {
                    _EntityPropertyForm.Controls.Remove(this._EntityPropertyControl);
                    this.PanelItem图形属性.Visible = true;
                }
                this.PanelItem图形属性.AddControl(this._EntityPropertyControl);
                this.PanelItem图形属性.Height = 24;
                // The panel item takes the control's current height so the docked grid is shown in
                // full.
                this.PanelItem图形属性.PanelHeight = _EntityPropertyControl.Height;
            }
        }
        /// <summary>
        /// Closing the floating window docks the grid back first; the close then proceeds and
        /// disposes the window, which FloatPropertyForm(true) later rebuilds.
        /// </summary>
        private void EntityPropertyForm_FormClosingEventHandler(object sender, FormClosingEventArgs e)
        {
            (sender as Form).Visible = false;
            FloatPropertyForm(false);
            e.Cancel = false;
        }

        /// <summary>
        /// Only a right click opens the menu that floats the grid.
        /// </summary>
        private void PanelItem图形属性_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                contextMenuStrip1.Show(this.PanelItem图形属性, e.Location);
            }
        }
        private void 悬浮属性栏ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.FloatPropertyForm(true);
        }

        /// <summary>
        /// Uses the third element of Program.data as the caption of the ribbon tab to activate; any
        /// missing, null or empty value leaves the ribbon as it is.
        /// </summary>
        public void OpenTab()
        {
            if (Program.data == null)
                return;
            if (Program.data.Length < 3)
                return;
            String item = Program.data[2];
            if (item == null)
                return;
            if (item.Length == 0)
                return;
            foreach (RibbonTab tab0 in ribbon1.Tabs)
            {
                if (tab0.Text == item)
                {
                    ribbon1.ActiveTab = tab0;
                    // For this one tab, the item with the matching text inside the matching panel
                    // is also clicked, starting that tool at once.
                    if (item == "网络墨卡托")
                    {
                        foreach (RibbonPanel panel0 in tab0.Panels)
                        {
                            if (panel0.Text == "墨卡托转换")
                            {
                                foreach (RibbonItem item0 in panel0.Items)
                                {
                                    if (item0.Text == "转AutoCAD")
                                    {
                                        item0.OnClick(null);
                                    }
                                }
                            }
                        }
                    }
                    // Only the first tab whose caption matches is used.
                    break;
                }
            }
        }
        #endregion
        #region 功能区
        /// <summary>
        /// Central command router assigned to SnowAttribute.Command; keys are trimmed and
        /// lower-cased, so they are case-insensitive. Cases that break out of the switch return
        /// null.
        /// </summary>
        object Command(string txt, object val)
        {
            if (string.IsNullOrWhiteSpace(txt))
                return null;
            txt = txt.Trim().ToLower();
            switch (txt)
            {
                case "currentfiledrawing":
                    // Current is indexed at 0, so the catalog's current entry must hold at least
                    // one item here.
                    if (FileCatalog.Current != null)
                    {
                        this.eFormMDI1.AddForm(FileCatalog.Current[0].Show());
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case "snowdraw":
                    {
                        return (SnowDraw)eFormMDI1.GetProperty("snowdraw");
                    }
                // Each added form hooks SeleEntityChanged on its SnowDraw, so selections in any
                // drawing view drive the shared property grid.
                case "addform":
                    {
                        Form f = (Form)val;
                        this.eFormMDI1.AddForm(f);
                        SnowDraw d = (SnowDraw)this.eFormMDI1.GetProperty("snowdraw");

                        // Clears the grid so it does not keep showing an entity from the
                        // previously active view.
                        this.PropertyGrid.SelectedObject = null;
                        if (d != null)
                        {
                            d.SeleEntityChanged += SeleEntityChanged;
                        }

                    }
                    break;
                case "setdrawingvalue":
                    // val must be exactly object[]; an array of another element type does not
                    // match this GetType test. Expected content is {int hash, string key, value}.
                    if (val != null && val.GetType() == typeof(object[]))
                    {
                        object[] vs = (object[])val;
                        //参数数量为3个，分别是图层的hashcode值，键名和键值
                        if (vs.Length == 3 && vs[0] is int && vs[1] is string)
                        {
                            int hs = (int)vs[0];
                            Drawing dg = (Drawing)this.eFormMDI1.GetProperty("drawing");
                            // The active view's drawing is checked first; otherwise the first
                            // drawing in the project with the same hash receives the value.
                            if (dg != null && dg.EntitySHashCode == hs)
                            {
                                dg.AddValue(vs[1] as string, vs[2]);
                            }
                            else
                            {
                                for (int I = 0; I < project.DrawingS.Count; I++)
                                {
                                    if (project.DrawingS[I].EntitySHashCode == hs)
                                    {
                                        project.DrawingS[I].AddValue(vs[1] as string, vs[2]);
                                        break;
                                    }
                                }

                            }
                        }
                    }
                    break;
                case "getdrawingvalue":
                    // Same lookup as setdrawingvalue but with {int hash, string key}; null is
                    // returned when nothing matches.
                    if (val != null && val.GetType() == typeof(object[]))
                    {
                        object[] vs = (object[])val;
                        if (vs.Length == 2 && vs[0] is int && vs[1] is string)
                        {
                            int hs = (int)vs[0];
                            Drawing dg = (Drawing)this.eFormMDI1.GetProperty("drawing");
                            if (dg != null && dg.EntitySHashCode == hs)
                            {
                                return dg.GetValue(vs[1] as string);
                            }
                            else
                            {
                                for (int I = 0; I < project.DrawingS.Count; I++)
                                {
                                    if (project.DrawingS[I].EntitySHashCode == hs)
                                    {
                                        return project.DrawingS[I].GetValue(vs[1] as string);
                                    }
                                }

                            }
                        }
                    }
                    return null;
                case "getcurrentdrawingvalue":
                    Drawing g = (Drawing)this.eFormMDI1.GetProperty("drawing");
                    // Despite the key, this writes key/value pairs into the active drawing.
                    // Example: {"a",1,"b",2,"c"} sets a=1 and b=2; the trailing "c" has no value
                    // and is skipped, and a non-string key stops the loop.
                    if (g != null && val != null && val.GetType() == typeof(object[]))
                    {
                        object[] vs = (object[])val;
                        if (vs.Length > 1)
                        {
                            for (int I = 1; I < vs.Length; I += 2)
                            {
                                if (!(vs[I - 1] is string))
                                {
                                    break;
                                }
                                g.AddValue(vs[I - 1] as string, vs[I]);
                            }
                        }
                    }
                    break;
                case "getcurrentdrawingvalue1":
                    Drawing g1 = (Drawing)this.eFormMDI1.GetProperty("drawing");
                    // Reads a single value by key from the active view's drawing; any non-string
                    // val gives null.
                    if (g1 != null && val != null && val is string)
                    {
                        return g1.GetValue(val as string);
                    }
                    return null;

                case "getsavepath":
                    return this.savePath;
                case "_qsave":
                case "savefile":
                    this.SaveFile();
                    break;
                case "savefile2":
                    this.SaveFile2(false);
                    break;
                case "getdrawingcount":
                    // When no project drawings exist the catalog's count is used instead.
                    if (project.DrawingS == null) { return FileCatalog.Count; }
                    return project.DrawingS.Count;
                case "getdrawentity":
                    // val must be an int index into project.DrawingS; a wrong type or an
                    // out-of-range index throws to the caller.
                    return project.DrawingS[(int)val].EntityS;
                case "getdrawelevation":
                    return project.DrawingS[(int)val].Elevation;
                case "getdraworigin":
                    return project.DrawingS[(int)val].OriginPoint;
                case "getdrawlayerz":
                    return project.DrawingS[(int)val].Floors;
                case "getallitems":
                    return get_allitems(null);
                case "getallitemsliang":
                    return get_allitems(null, true);
                case "gettextboxes":
                    return get_allitems(typeof(RibbonTextBox));
                case "getbuttons":
                    return get_allitems(typeof(RibbonButton));
                case "getcheckbox":
                    return get_allitems(typeof(RibbonCheckBox));
                case "getcurrentformdatabackfun":
                    // Registers the callback used by BackGarvoria and by message 0x0418 in
                    // WndProc; a value of another type leaves the current callback unchanged.
                    if (val is Action<object>)
                    {
                        this.onBackGarvoria = (Action<object>)val;
                    }
                    return null;
                case "formminimized":
                    this.WindowState = FormWindowState.Minimized;
                    return null;
                case "formwindowstatemax":
                    this.WindowState = FormWindowState.Maximized;
                    return null;
                case "formwindowstatenormal":
                    this.WindowState = FormWindowState.Normal;
                    return null;
                case "formclosing":
                    // Returns the start-up data array, which may be null.
                    return Program.data;
                case "utilitybeam": // 015's pick commands ask whether a canvas is there to run on
                    return eFormMDI1.GetProperty("snowdraw") != null;
                default: // any other key is a tool's command label: the tool asks for the active drawing's SnowDraw
                    if (val is Form) goto case "addform"; // a window handed under its own key ("View3D", "构件编辑", ...) is shown
                    return eFormMDI1.GetProperty("snowdraw");
            }
            return null;
        }

        /// <summary>
        /// Collects ribbon items keyed by "TypeName Tab_Panel_Text"; t filters by exact runtime
        /// type, so subclasses of t are left out, and garvoria keeps only tabs whose caption
        /// contains "两阶".
        /// </summary>
        public Dictionary<string, RibbonItem> get_allitems(Type t, bool garvoria = false)
        {
            Dictionary<string, RibbonItem> ds = new Dictionary<string, RibbonItem>();
            string txt = "";
            foreach (RibbonTab tab0 in ribbon1.Tabs)
            {
                if (garvoria && !tab0.Text.Contains("两阶"))
                    continue;
                foreach (RibbonPanel panel0 in tab0.Panels)
                {
                    foreach (RibbonItem item0 in panel0.Items)
                    {
                        if (t != null)
                        {
                            if (item0.GetType() != t) { continue; }
                        }
                        if (item0 is RibbonSeparator) { continue; }
                        string names = item0.GetType().Name + " " + tab0.Text + "_" + panel0.Text + "_" + item0.Text;
                        int i = 1;
                        // Duplicate keys get a numeric suffix: the second "RibbonButton A_B_C"
                        // becomes "RibbonButton A_B_C2" and a third becomes "...C3", because i
                        // keeps rising until a free suffix is found.
                        while (ds.ContainsKey(names))
                        {
                            i++;
                            if (!ds.ContainsKey(names + i)) { names = names + i; }
                        }
                        ds.Add(names, item0);
                        txt += names + "\r\n";
                    }
                }
            }
            return ds;
        }

        /// <summary>
        /// Factory assigned to SnowAttribute.CreatorEntity; only "MultiLines" is known, and it
        /// needs a DbPolyline as the first argument, otherwise null is returned.
        /// </summary>
        private Snow.Entity CreatorEntity(string name, object[] vs)
        {
            switch (name)
            {
                case "MultiLines":
                    if (vs == null || vs.Length == 0 || vs[0] is DbPolyline == false) { return null; }
                    return new MultiLines(vs[0] as DbPolyline);
            }
            return null;
        }
        /// <summary>
        /// The grid shows an entity only when exactly one is selected; none or several clear it.
        /// </summary>
        private void SeleEntityChanged(List<Snow.Entity> sender)
        {
            if (PropertyGrid == null) { return; }
            if (sender == null || sender.Count != 1)
            {
                PropertyGrid.SelectedObject = null;
                return;
            }
            PropertyGrid.SelectedObject = sender[0];
        }
        #endregion

        #region 加载模块
        /// <summary>
        /// 初始化
        /// </summary>
        void Loaddll()
        {
            // A false result ends the process before any plugin is loaded.
            if (!met.jcsfcs())
            {
                System.Environment.Exit(0);
            }

            // The EvroZo assembly is always processed first, so its menus and panels come before
            // any listed plugin.
            Loaddll(typeof(EvroZo.EProject).Assembly);
            string s_dllFile = Application.StartupPath + "\\插件";
            if (!Directory.Exists(s_dllFile))
            {
                return;
            }
            s_dllFile += "\\plugins.txt";
            if (!System.IO.File.Exists(s_dllFile))
            {
                return;
            }
            // The list is read as GB2312 text; each line is one path, "{AppPath}" is replaced by
            // the start-up folder, and blank lines or lines starting with "#" are skipped.
            using (StreamReader reader = new StreamReader(s_dllFile, Encoding.GetEncoding("GB2312")))
            {
                while (!reader.EndOfStream)
                {
                    string path = reader.ReadLine().Trim().Replace("{AppPath}", System.Windows.Forms.Application.StartupPath);
                    if (path == "" || path.StartsWith("#"))
                    { continue; }
                    Loaddll(path);
                }
            }
        }
        /// <summary>
        /// 加载程序集
        /// </summary>
        /// <param name="pth"></param>
        void Loaddll(string pth)
        {

            // A listed path that does not exist is skipped silently; a file that is not a loadable
            // assembly makes LoadFile throw.
            if (!File.Exists(pth))
            {
                return;
            }
            //添加插件
            Assembly ass = Assembly.LoadFile(pth);
            if (ass == null)
            {
                return;
            }
            Loaddll(ass);
        }
        /// <summary>
        /// 加载程序集
        /// </summary>
        /// <param name="ass">要加载的程序集</param>
        void Loaddll(Assembly ass)
        {
            if (ass == null)
            {
                return;
            }
            // Assemblies whose full name starts with "System.Drawing" are ignored.
            if (ass.FullName.StartsWith("System.Drawing"))
            {
                return;
            }
            // Adds the assembly's ribbon items and records the assembly in UtilityB.AssemblyS
            // before any of its types are scanned.
            new MenuHandle(ribbon1).Load(ass);
            UtilityB.AssemblyS.Add(ass);
            Type[] types = ass.GetExportedTypes();
            foreach (Type t in types)
            {
                // Only types whose direct base is UserControl count as panels; a deeper subclass
                // goes to LoadingEvent like any other type, and a direct UserControl subclass
                // without SnowAttribute is skipped entirely.
                if (t.BaseType == typeof(UserControl))
                {
                    object[] objs = t.GetCustomAttributes(typeof(SnowAttribute), false);
                    if (objs != null && objs.Length > 0)
                    {
                        // A panel that fails to construct or whose image cannot be loaded is
                        // skipped so the remaining types still load.
                        try
                        {
                            UserControl obj = (UserControl)Activator.CreateInstance(t);
                            Image bitmap = GetDllImage(obj.GetType(), ((SnowAttribute)objs[0]).ImageName);
                            this.pushPanel1.Items.AddItemControl(obj, ((SnowAttribute)objs[0]).ControlName, false, bitmap);

                            LoadingEvent(t, obj);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else
                {
                    LoadingEvent(t, null);
                }
            }
        }

        /// <summary>
        /// Runs every non-virtual method marked with Snow.LoadingEvent: static ones receive the
        /// ribbon, instance ones receive this form.
        /// </summary>
        void LoadingEvent(Type t, object cobj)
        {
            MethodInfo[] ms = t.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
            if (ms.Length > 0)
            {
                foreach (MethodInfo m in ms)
                {
                    if (m.IsConstructor || m.IsVirtual) { continue; }
                    object[] objs = m.GetCustomAttributes(typeof(Snow.LoadingEvent), false);
                    if (objs.Length > 0)
                    {
                        if (m.IsStatic)
                        {
                            m.Invoke(null, new object[] { this.ribbon1 });
                        }
                        else
                        {
                            // For non-panel types one instance is created on the first marked
                            // instance method and reused for later ones; for panels the already
                            // created control is used.
                            if (cobj == null)
                            {
                                cobj = Activator.CreateInstance(t);
                            }
                            m.Invoke(cobj, new object[] { this });
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Looks the image up in the plugin's own resources: for an assembly named "Foo" the
        /// resource base name is "Foo.Properties.Resources". An empty name gives null; a resource
        /// that is not a Bitmap makes the cast throw, which the caller catches.
        /// </summary>
        Image GetDllImage(Type ty, string n)
        {
            if (string.IsNullOrWhiteSpace(n)) { return null; }
            string className = ty.Assembly.GetName().Name + ".Properties.Resources";// get the namespace of Resources class.
            ResourceManager rm = new ResourceManager(className, ty.Assembly);
            if (rm == null)
            {
                return null;
            }
            return (Bitmap)rm.GetObject(n, null);
        }


        #endregion

        #region 打开保存、转换
        /// <summary>
        /// Callback set through the "getcurrentformdatabackfun" command; it receives data from
        /// BackGarvoria and from message 0x0418.
        /// </summary>
        public Action<object> onBackGarvoria;

        /// <summary>
        /// 将数据交给当前注册的回调处理
        /// </summary>
        /// <param name="data"></param>
        /// <param name="e"></param>
        public void BackGarvoria(object data, EventArgs e)
        {
            // Without a registered callback the data is dropped and the user is told to select a
            // drawing first.
            if (onBackGarvoria == null)
            {
                MessageBox.Show("请先选择一张图纸");
                return;
            }
            onBackGarvoria(data);
        }

        #region 选项卡：操作
        /// <summary>
        /// 操作选项卡：打开文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_OpenFile_Click(object sender, EventArgs e)
        {
            OpenFile();
        }

        private void Button_search_Click(object sender, EventArgs e)
        {
            OpenFile();
        }

        /// <summary>
        /// .fangan files go through the EProject path; every other extension allowed by the filter
        /// goes through the catalog path.
        /// </summary>
        private void OpenFile()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "ETform、方案计算过程文件|*.fangan;*.mywpf;*.GaoLiao;*.gllc;*.sheet|ETform文件(*.fangan,*.gllc,*.mywpf,*.GaoLiao,*.sheet)|*.fangan;*.gllc;*.mywpf;*.GaoLiao;*.sheet|方案文件(*.fangan)|*.fangan|方案计算过程|*.gllc";

            // The default folder is created under the start-up folder so the dialog always opens
            // in an existing directory.
            string fdir = System.Windows.Forms.Application.StartupPath + "\\施工图ETform文件";
            if (!Directory.Exists(fdir))
            {
                Directory.CreateDirectory(fdir);
            }
            dialog.InitialDirectory = fdir;
            dialog.Title = "请选择文件";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                if (Path.GetExtension(dialog.FileName).ToLower() == ".fangan")
                {
                    myOpenFile(dialog.FileName);
                }
                else
                {
                    myOpenFile2(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// Opens a .fangan project; any failure clears savePath and the title, while the new
        /// project object created before the failure stays in place.
        /// </summary>
        private void myOpenFile(string txt)
        {
            try
            {
                project.CloseAll();


                project = new EvroZo.EProject(true);
                // Both hooks must be set before OpenFileGJ so that drawings added while loading
                // rebuild the catalog tree.
                FileCatalog.AddDrawing = this.project.AddDrawing;
                project.AddDrawingEvent += this.AddDrawing;

                project.OpenFileGJ(txt);

                AddPath(txt);
                savePath = txt;
                SetTitle(savePath);
                this.SetColor();
                OldVersion = true;
                // Empties the catalog path, which is only used in catalog mode.
                FileCatalog.FilePath = "";
            }
            catch (Exception ex)
            {
                savePath = "";
                SetTitle(savePath);
                MessageBox.Show(ex.Message, "错误");
            }

        }
        /// <summary>
        /// Opens a catalog-format file. Unlike myOpenFile there is no try block, so exceptions
        /// reach the caller; Button_File_Click catches them.
        /// </summary>
        private void myOpenFile2(string txt)
        {
            project.CloseAll();
            this.OldVersion = false;
            project = new EvroZo.EProject(false);
            this.FileCatalog.OpenXmlFile(txt);
            this.FileCatalog.FilePath += "数据集"; // the folder SaveFile2 writes the drawings to

            AddPath(txt);
            savePath = txt;
            SetTitle(savePath);
            this.SetColor();

            // A backup of the source folder is made only when the catalog loaded at least one
            // entry.
            if (this.FileCatalog.Count > 0)
            {
                FileInfo fileInfo = new FileInfo(txt);
                string inDir = fileInfo.DirectoryName;//文件所在文件夹
                string tim = DateTime.Now.ToString("yyyyMMddHHmmss");
                // The cache folder name is the source folder's name followed by a 14-digit
                // timestamp, so each open gets a fresh folder.
                string outDir = System.Windows.Forms.Application.StartupPath + "\\打开文件缓存\\" + fileInfo.Directory.Name + tim;
                if (!Directory.Exists(outDir))
                {
                    Directory.CreateDirectory(outDir);
                }

                this.CopyDirectory(inDir, outDir);
            }
        }
        /// <summary>
        /// Copies every file directly inside PathA into PathB, overwriting existing files, but
        /// descends only into subfolders named "合并"; the same rule applies at each deeper level.
        /// </summary>
        public void CopyDirectory(string PathA, string PathB)
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(PathA);//PathA为A目录路径
                FileSystemInfo[] fileinfo = dir.GetFileSystemInfos();
                foreach (FileSystemInfo File in fileinfo)
                {
                    if (File is DirectoryInfo)
                    {
                        if (File.Name != "合并") { continue; }
                        if (!Directory.Exists(PathB + @"\" + File.Name))
                        {
                            Directory.CreateDirectory(PathB + @"\" + File.Name);
                        }
                        CopyDirectory(File.FullName, PathB + @"\" + File.Name);  //递归  
                    }
                    else
                    {
                        System.IO.File.Copy(File.FullName, PathB + @"\" + File.Name, true);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("出错了！", e.Message);
            }
        }
        /// <summary>
        /// 修改标题栏，编辑方案名
        /// </summary>
        /// <param name="path"></param>
        private void SetTitle(string path)
        {
            // The path is passed through ReplacePath in both modes before being shown;
            // Button_File_Click applies the same calls with false when turning menu text back into
            // a path.
            EvroZo.ThisPlate.ReplacePath(ref path);
            EvroZo.ThisPlate.ReplacePath(ref path, 1);
            this.Text = title + "[" + path + "]";
            this.label1.Text = this.Text;
        }

        private void SetColor()
        {
        }

        /// <summary>
        /// Rebuilds the whole tree from project.DrawingS on each call; each node's Tag holds its
        /// Drawing.
        /// </summary>
        private void AddDrawing()
        {
            this.FileCatalog.NodesClear();
            TreeNode n = null;
            for (int I = 0; I < project.DrawingS.Count; I++)
            {
                n = new System.Windows.Forms.TreeNode(project.DrawingS[I].Name);
                n.Tag = project.DrawingS[I];
                n.ImageIndex = 0;
                FileCatalog.AddNode(n);
            }
        }

        /// <summary>
        /// 操作选项卡：保存文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_SaveFile_Click(object sender, EventArgs e)
        {
            SaveFile();
        }
        /// <summary>
        /// 保存
        /// </summary>
        private void SaveFile()
        {
            // Catalog mode always saves with its forms; .fangan mode uses the project writer.
            if (!OldVersion)
            {
                SaveFile2(true);
                return;
            }
            SaveFile1();

        }
        private void SaveFile1()
        {
            Point2d[] pts ={
                new Point2d(0,0),
                new Point2d(500,500),
                new Point2d(3000,500),
                new Point2d(3500,0),
                new Point2d(3500,0),
            };
            Snow.Utility.OffsetPolyline(pts, 100);
            // Nothing is saved when there are no drawings and no known file.
            if (project.DrawingS.Count == 0 && savePath == "")
            {
                MessageBox.Show("当前软件没有打开图纸", "提示", MessageBoxButtons.OK,
                    MessageBoxIcon.Question);
                return;
            }
            if (savePath == "")
            {
                SaveFileDialog fg = new SaveFileDialog();
                fg.Filter = "方案计算过程文件|*.fangan";
                fg.Title = "";
                string temPath = Application.StartupPath;
                temPath += @"\施工图ETform文件";
                if (!Directory.Exists(temPath))
                {
                    Directory.CreateDirectory(temPath);
                }
                fg.InitialDirectory = temPath;
                if (fg.ShowDialog() == DialogResult.OK)
                {
                    savePath = fg.FileName;
                }
            }
            // Still empty here means the dialog was cancelled.
            if (savePath == "")
            {
                return;
            }

            // The previous file is kept as "<path>.bak", overwriting any older backup, before the
            // project writes over it.
            if (File.Exists(savePath))
            {
                File.Copy(savePath, savePath + ".bak", true);
            }
            project.SaveFile(savePath);
            AddPath(savePath);
            SetTitle(savePath);
        }
        /// <summary>
        /// Saves in catalog mode. A new save puts everything in a folder named after the file:
        /// choosing C:\work\plan.mywpf gives C:\work\plan\plan.mywpf with drawing data in
        /// C:\work\plan\数据集.
        /// </summary>
        private void SaveFile2(bool saveForm)
        {
            if (OldVersion)
            { return; }
            string s = "";
            if (savePath == "")
            {
                SaveFileDialog fg = new SaveFileDialog();
                fg.Filter = "结构化ETform文件|*.mywpf";
                fg.Title = "";
                string temPath = Application.StartupPath;
                temPath += @"\施工图ETform文件";
                if (!Directory.Exists(temPath))
                {
                    Directory.CreateDirectory(temPath);
                }
                fg.InitialDirectory = temPath;
                if (fg.ShowDialog() == DialogResult.OK)
                {
                    savePath = fg.FileName;

                    string dir = System.IO.Path.GetDirectoryName(savePath);
                    string fie = System.IO.Path.GetFileNameWithoutExtension(savePath);
                    if (dir[dir.Length - 1] != '\\') { dir += @"\"; }
                    s = dir + fie;
                    // Refuses to reuse an existing folder with the chosen name; savePath has
                    // already been set to the picked file at this point.
                    if (Directory.Exists(s))
                    {
                        MessageBox.Show("请修改文件名相同的文件夹名", "该文件名已存在");
                        return;
                    }
                    Directory.CreateDirectory(dir + fie);
                    savePath = s + @"\" + fie + ".mywpf";
                }
                else { return; }
            }
            else
            {
                // For a known path the folder containing the file is the project folder.
                s = Path.GetDirectoryName(savePath);
                if (!Directory.Exists(s))
                {
                    Directory.CreateDirectory(s);
                }
            }


            string d = s + @"\数据集";
            if (!Directory.Exists(d))
            {
                Directory.CreateDirectory(d);
            }
            // FilePath must point at the data folder before SaveXmlFile so the written XML and the
            // saved drawings agree on their location.
            FileCatalog.FilePath = d;
            XmlWriteNode f = FileCatalog.SaveXmlFile();
            f.SaveFile(savePath);
            // saveForm false, used by the "savefile2" command, writes only the XML index and skips
            // FileCatalog.SaveFile.
            if (saveForm)
            {
                FileCatalog.SaveFile();
            }


            AddPath(savePath);
            SetTitle(savePath);
        }
        /// <summary>
        /// 开打dwg
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_OpenDWG_Click(object sender, EventArgs e)
        {
            OpenDwg();
        }
        /// <summary>
        /// 另存为dwg
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_SaveAsDwg_Click(object sender, EventArgs e)
        {
            SaveAsDwg();
        }

        /// <summary>
        /// Single CAD window reused across calls until it is disposed.
        /// </summary>
        CADForm JC_Form;
        /// <summary>
        /// 打开dwg
        /// </summary>
        private void OpenDwg()
        {
            if (this.JC_Form == null || this.JC_Form.IsDisposed)
            {
                JC_Form = new CADForm(project);
            }
            this.eFormMDI1.AddForm(JC_Form);
            JC_Form.OpenDXF();
        }
        /// <summary>
        /// 另存为dwg
        /// </summary>
        private void SaveAsDwg()
        {
            // Goes through the command router, which returns the active view's SnowDraw; with no
            // drawing open nothing happens.
            Snow.SnowDraw view = (Snow.SnowDraw)Snow.SnowAttribute.Command("snowdraw", null);
            if (view == null)
            {
                return;
            }
            SaveFileDialog s = new SaveFileDialog();
            s.Filter = "CAD文件(dwg)|*.dwg";
            s.Title = "请选择文件保存的位置";
            if (s.ShowDialog() == DialogResult.OK)
            {
                string path = s.FileName;
                // The extension check ignores case: "plan.DWG" is kept as is, "plan" becomes
                // "plan.dwg".
                if (!path.EndsWith(".dwg", StringComparison.CurrentCultureIgnoreCase))
                {
                    path += ".dwg";
                }
                view.SaveDWG(path);
            }

        }
        /// <summary>
        /// 撤回
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_undo_Click(object sender, EventArgs e)
        {
            Undo();
        }
        /// <summary>
        /// 重做
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_redo_Click(object sender, EventArgs e)
        {
            Redo();
        }
        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_copy_Click(object sender, EventArgs e)
        {
            Copy();
        }
        /// <summary>
        /// 粘贴
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_paste_Click(object sender, EventArgs e)
        {
            Paste();
        }
        /// <summary>
        ///打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_print_Click(object sender, EventArgs e)
        {
            Print();
        }
        /// <summary>
        /// 转T或D图层
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_toCAD_Click(object sender, EventArgs e)
        {
            toCAD();
        }

        private void Button_toTable_Click_1(object sender, EventArgs e)
        {
            ToTable();
        }
        #region 墨卡托
        /// <summary>
        /// 墨卡托坐标返回至IDPE
        /// </summary>
        public void ToMainform()
        {
            string data = "";
            // Sends empty data with message 0x0420 to the window given by --handle.
            Grand.API.SendData(this.intHandle, data, "WindowsFormsApplication3", 0x0420);
        }
        #endregion
        #region 功能代码
        /// <summary>
        /// 撤销
        /// </summary>
        private void Undo()
        {
            // Undo and Redo call a method by name on the active MDI form through reflection; forms
            // without that method are ignored.
            Form view = eFormMDI1.CurrentForm;
            if (view == null)
            {
                return;
            }
            MethodInfo m = view.GetType().GetMethod("PushRecord", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
            if (m == null)
            {
                return;
            }
            m.Invoke(view, null);
        }
        /// <summary>
        /// 重做
        /// </summary>
        private void Redo()
        {
            Form view = eFormMDI1.CurrentForm;
            if (view == null)
            {
                return;
            }
            MethodInfo m = view.GetType().GetMethod("PopRecord", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
            if (m == null)
            {
                return;
            }
            m.Invoke(view, null);
        }

        /// <summary>
        /// 生成四线表
        /// </summary>
        void ToTable()
        {
            // Refused when the jcsfcs check fails; the program keeps running.
            if (!met.jcsfcs())
            {
                MessageBox.Show(ConstV.DecompressFromBase64("对不起，您的版本已过期，请在线升级后继续使用本软件!"), "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // This key matches no named case, so the router's default branch returns the active
            // SnowDraw; the same holds for the keys used in Print, toCAD, Copy and Paste.
            SnowDraw view = (SnowDraw)Snow.SnowAttribute.Command("ffd66f27e2044dadbd450a51c1da8be2", null);
            if (view == null)
            {
                return;
            }
            Form form = view.FindForm();
            // If the view's form supplies its own output method, it is called as a static method
            // with a new BookOutput and the view, and the result is sent; otherwise the generic
            // drawing tool is started.
            MethodInfo m = OutLiaoBiaoTool.FindActionB(form);
            if (m != null)
            {
                BookOutput output = new BookOutput();
                m.Invoke(null, new object[] { output, view });
                output.SendOut();
                return;
            }
            view.Command(OutLiaoBiaoTool.Draw, true);
        }
        /// <summary>
        /// 方案打印
        /// </summary>
        void Print()
        {
            if (!met.jcsfcs())
            {
                MessageBox.Show(ConstV.DecompressFromBase64("对不起，您的版本已过期，请在线升级后继续使用本软件!"), "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            SnowDraw view = (SnowDraw)Snow.SnowAttribute.Command("f08d3bf7f3c94809aa0e93ed0dec5078", null);
            if (view == null)
            {
                return;
            }
            view.Command(Printing, true);
        }
        /// <summary>
        /// 方案打印过程
        /// </summary>
        /// <param name="t"></param>
        static void Printing(Snow.Editor t)
        {
            Snow.PromptPointResult p1 = t.GetPoint("请选择要打印区域的第一个点");
            if (p1.Status != PromptStatus.OK)
            {
                return;
            }
            Snow.PromptPointResult p2 = t.GetPoint("请选择要打印区域的第二个点", new Snow.Rectang2DJig(p1.Value.To2d(), Color.White, 1));
            if (p2.Status != PromptStatus.OK)
            {
                return;
            }
            Grand.Bound2d r = new Bound2d(p1.Value.To2d(), p2.Value.To2d());
            if (r.Width < 100 || r.Height < 100)
            {
                return;
            }
            List<Snow.Entity> entitys = t.FindEntityAll(new Point3d(r.X1, r.Y1, 0), new Point3d(r.X2, r.Y2, 0));
            if (entitys.Count == 0)
            {
                return;
            }
            PrintingForm form = new PrintingForm(t, new Point2d(r.X1, r.Y1), new Point2d(r.X2, r.Y2), entitys);
            t.ShowDialog(form);
        }
        /// <summary>
        /// 打开cad图层记录工具
        /// </summary>
        void toCAD()
        {
            SnowDraw view = (SnowDraw)Snow.SnowAttribute.Command("205adebf55b84c0193a7ac7210baf8d5", null);
            if (view == null)
            {
                return;
            }
            view.Command(DrawCADTool.Draw, true);
        }
        /// <summary>
        /// 复制
        /// </summary>
        void Copy()
        {
            SnowDraw view = (SnowDraw)Snow.SnowAttribute.Command("2727c571ea9341269a861b5fcdb5c384", null);
            if (view == null || view.SeleEntityS.Count == 0)
            {
                return;
            }
            byte[] bs = { 1, 3, 7, 8, 0, 8, 8, 7, 8, 3, 3 };
            SnowFile stream = new SnowFile();
            stream.Write(bs);
            stream.WriteInt32(view.SeleEntityS.Count);
            for (int i = 0; i < view.SeleEntityS.Count; i++)
            {
                stream.WriteString(view.SeleEntityS[i].GetType().FullName);
                view.SeleEntityS[i].WriteFiele(stream);
            }
            // Called after the entities are written, so the written data reflects the selection as
            // it was.
            view.Reduction();

            byte[] buf = stream.ToArray();
            stream.Close();
            Clipboard.SetDataObject(buf, true);
        }
        /// <summary>
        /// 粘贴
        /// </summary>
        void Paste()
        {
            SnowDraw view = (SnowDraw)Snow.SnowAttribute.Command("2f5bb5db2e0246eea201c2ef99cbdfd1", null);
            if (view == null)
            {
                return;
            }

            IDataObject iData = Clipboard.GetDataObject();
            if (iData == null || !iData.GetDataPresent(typeof(byte[])))
            {
                return;
            }
            byte[] buf = (byte[])iData.GetData(typeof(byte[]));
            if (buf.Length < 30)
            {
                return;
            }
            if (buf[0] != 1 || buf[1] != 3 || buf[2] != 7 || buf[3] != 8 || buf[4] != 0 || buf[5] != 8 || buf[6] != 8 || buf[7] != 7 || buf[8] != 8 || buf[9] != 3 || buf[10] != 3)
            {
                return;
            }
            SnowFile stream = new SnowFile(buf);
            // Skips the marker; the count and the entity records follow it.
            stream.Position = 11;
            int count = stream.ReadInt32();
            if (count == 0)
            {
                return;
            }
            List<Snow.Entity> entitys = new List<Snow.Entity>();
            for (int j = 0; j < count; j++)
            {
                string fn = stream.ReadString();
                // Entities are rebuilt by type name; the first unknown type stops reading, and the
                // entities read before it are still pasted.
                object v = UtilityB.Newobject(fn);
                if (v == null)
                {
                    break;
                }
                Snow.Entity en = (Snow.Entity)v;
                en.ReadFiele(stream);
                entitys.Add(en);
            }
            stream.Close();
            if (entitys.Count == 0)
            {
                return;
            }
            // The entities are handed to an interactive tool rather than added directly, so the
            // user places them.
            view.setTool(new ClipboardEntityTool(entitys));
        }

        #endregion

        #region 文件目录

        /// <summary>
        /// Splitter width saved when the side panel is folded and restored when it is shown again.
        /// </summary>
        int left;
        private void toolStripLabel_fold_Click(object sender, EventArgs e)
        {
            // The label text doubles as the state flag: "折叠" means expanded, and clicking folds
            // the panel to 25 px.
            if (this.toolStripLabel_fold.Text == "折叠")
            {
                this.left = this.splitContainer1.SplitterDistance;
                this.splitContainer1.SplitterDistance = 25;
                this.toolStripLabel_fold.Text = "展现";
                this.toolStripLabel_fold.Image = BasePlate.Properties.Resources.left2;
            }
            else
            {
                this.splitContainer1.SplitterDistance = this.left;
                this.toolStripLabel_fold.Text = "折叠";
                this.toolStripLabel_fold.Image = BasePlate.Properties.Resources.left;
            }
        }
        #endregion
        #region 保存设置
        private void Button_saveSetting_Click_1(object sender, EventArgs e)
        {
            // The settings window receives the timer and the save routine, so it can change the
            // reminder interval and save directly.
            SaveForm saveF = new SaveForm(timer1, this.SaveFile);
            saveF.Show(this);
        }

        /// <summary>
        /// Each tick reopens the backup settings window and then runs the size check; nothing
        /// happens while the main form is hidden.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (!this.Visible) { return; }
            this.Button_saveSetting_Click_1(sender, e);
            this.CkSize();
        }
        public void CkSize()
        {
            // Runs at most once per session and not at all within 10 days of the last run.
            if (checkSize > 0) { return; }
            string dir = Application.StartupPath + "\\ETABLE";
            long size = GetDiLength(dir);
            // Bytes are converted to whole megabytes; only above 1024 MB is the user warned, with
            // gigabytes shown to two decimals, so 1536 MB is reported as "1.5G".
            size = size / 1024 / 1024;
            string ds = size + "M";
            if (size > 1024)
            {
                ds = Math.Round(size / 1024.0, 2) + "G";
                string txt = "ETABLE文件夹最新大小[" + ds + "]，它包括\r\n文件夹[" + n_dir + "]和文件[" + n_file + "]，如果有不需要文件，请先删除。";

                MessageBox.Show(txt, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            // The time of this check is stored even when no warning was shown, which suppresses
            // the check for the next 10 days.
            Grand.ConfigKeeper.SetValue<long>("上次检查软件大小的日期", DateTime.Now.Ticks);
            checkSize++;
        }
        /// <summary>
        /// Running totals filled by GetDiLength; CkSize reads n_dir and n_file for its message.
        /// </summary>
        long len;
        int n_dir;
        int n_file;
        /// <summary>
        /// Walks the folder tree recursively and adds file sizes and counts to the fields above;
        /// each recursive call adds to the same fields, and the value returned is the field total.
        /// A missing folder returns 0.
        /// </summary>
        public long GetDiLength(string dirPath)
        {

            if (!Directory.Exists(dirPath))
                return 0;
            System.IO.DirectoryInfo di = new DirectoryInfo(dirPath);
            foreach (System.IO.FileInfo fileinfo in di.GetFiles())
            {
                len = len + fileinfo.Length;
                n_file++;
            }
            System.IO.DirectoryInfo[] dis = di.GetDirectories();
            n_dir += dis.Length;
            if (dis.Length > 0)
            {
                for (int i = 0; i < dis.Length; i++)
                {
                    GetDiLength(dis[i].FullName);
                }
            }
            return len;
        }

        #endregion
        #endregion
        #endregion
        #region 其他菜单
        private void Button_help_Click(object sender, EventArgs e)
        {
            // Starts every .exe in the plugin folder whose path contains "功能介绍"; nothing happens
            // if the folder does not exist.
            string dir = Application.StartupPath + "\\插件";
            if (Directory.Exists(dir))
            {
                string[] files = Directory.GetFiles(dir);
                foreach (string file in files)
                {
                    if (file.Contains("功能介绍") && file.EndsWith(".exe"))
                    {
                        System.Diagnostics.Process.Start(file);
                    }
                }
            }
        }
        /// <summary>
        /// Opens the link in a new browser window; quotes are removed from the URL so it stays one
        /// argument. The network warning does not stop the launch.
        /// </summary>
        private static void openUrl(string url)
        {
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                MessageBox.Show("未连通互联网。");
            }
            using (Process process = new Process())
            {
                process.StartInfo.FileName = "chrome";
                process.StartInfo.Arguments = "--new-window \"" + (url ?? "").Replace("\"", "") + "\"";
                process.StartInfo.UseShellExecute = true;

                process.Start();
            }
        }

        /// <summary>
        /// This button is hidden in the designer. If the Ykj process is running the user must
        /// confirm first; then the files() check decides between downloading the package and
        /// starting the installed program.
        /// </summary>
        private void Button_xiaoE_Click(object sender, EventArgs e)
        {
            //退出小E 干活。
            if (Process.GetProcessesByName("Ykj").Length > 0)
            {
                DialogResult dress = System.Windows.Forms.MessageBox.Show("检测到系统中有小E\n需要退出小E才能升级。", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                if (dress == DialogResult.No)
                {
                    return;
                }
            }
            if (files())
            {//如果判定为要下载
                if (System.Windows.Forms.MessageBox.Show("确定要升级吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    if (!IsConnectedInternet())
                    {
                        MessageBox.Show("未连通互联网", "提示");
                        return;
                    }
                    //开始下载
                    down();
                }
            }
            else
            {
                // All required files are present, so the program is started directly.
                System.Diagnostics.Process pro = System.Diagnostics.Process.Start(localPath + "\\Ykj.exe");
                pro.Dispose();
                pro.Close();
            }
        }

        /// <summary>
        /// Returns true when a download is needed. If any listed file is missing, every listed file
        /// that does exist and every file in the Action subfolder is deleted first, so the download
        /// starts from a clean set.
        /// </summary>
        private static bool files()
        {
            //检查文件都在不在
            if (!Directory.Exists(localPath))
            {
                return true;
            }
            List<string> filenames = new List<string>();
            filenames.Add("\\Ykj.exe");
            filenames.Add("\\Action.dll");
            filenames.Add("\\Config");
            filenames.Add("\\DrawingProvider.dll");
            filenames.Add("\\GetFtoken.dll");
            filenames.Add("\\HtmlAgilityPack.dll");
            filenames.Add("\\ICSharpCode.SharpZipLib.dll");
            filenames.Add("\\No0ti0fi0cati0onMe0ssage.Model.dll");
            filenames.Add("\\No0ti0fi0cati0onMe0ssage.Uti.dll");
            filenames.Add("\\Notification.dll");
            filenames.Add("\\RefreshProj.dll");
            filenames.Add("\\RefreshProj_grd.dll");
            filenames.Add("\\Refresh_grd.dll");
            filenames.Add("\\RestoreP.dll");
            filenames.Add("\\RestoreP.exe");
            filenames.Add("\\RestoreP.pdb");
            filenames.Add("\\System.Windows.Controls.Input.Toolkit.dll");
            filenames.Add("\\新功能.txt");
            filenames.Add("\\插件\\软件功能介绍.exe");
            foreach (string fileName in filenames)//如果文件不存在
            {
                if (!File.Exists(localPath + fileName))
                {
                    foreach (string fileName2 in filenames)
                    {
                        if (File.Exists(localPath + fileName2))
                        {
                            File.Delete(localPath + fileName2);
                        }
                    }
                    string path = localPath + "\\Action";
                    if (Directory.Exists(path))
                    {
                        DirectoryInfo theFolder = new DirectoryInfo(path);
                        System.IO.FileInfo[] listInfo = theFolder.GetFiles();
                        foreach (System.IO.FileInfo file in listInfo)
                        {
                            file.Delete();
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Guard against a second download thread; the path fields are shared by files(),
        /// ThreadMethod and the start of the installed program.
        /// </summary>
        private static Thread myThread = null;
        private static string localPath = "";
        private static string fileName = "";

        /// <summary>
        /// The download runs on a background thread so the UI stays responsive; background threads
        /// do not keep the process alive on exit.
        /// </summary>
        private static void down()
        {
            if (myThread != null && myThread.IsAlive)
            {
                MessageBox.Show("请勿重复开启升级线程。", "提示");
                return;
            }
            myThread = new Thread(new ThreadStart(ThreadMethod));
            myThread.IsBackground = true;
            myThread.Name = "下载线程";
            myThread.Start();
        }

        /// <summary>
        /// 通过url下载指定文件到本地指定路径
        /// </summary>
        /// <param name="strUrlFilePath"></param>
        /// <param name="strLocalDirPath"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static bool DownLoadFile(string strUrlFilePath, string strLocalDirPath, string fileName)
        {
            // The local target is strLocalDirPath and fileName joined with no separator, so
            // fileName is expected to start with a backslash, as in "\\Ykj.exe".
            WebClient webClient = new WebClient();//实例化WebClient  
            string strLocalFilePath = strLocalDirPath + fileName;//文件存储路径      
            WebRequest webRequest = null;
            try
            {
                webRequest = WebRequest.Create(strUrlFilePath);//创建WebRequest对象  
            }
            catch (Exception ex)
            {
                MessageBox.Show("下载文件配置出现问题：" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            try
            {
                //直接下载文件  
                webClient.DownloadFile(strUrlFilePath, strLocalFilePath);

                // 释放资源  
                webClient.Dispose();
                webRequest.Abort();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("下载过程出错：" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                webClient.Dispose();
                webRequest.Abort();
                return false;
            }

        }

        private static bool IsConnectedInternet()
        {
            //检测本机是否连接互联网，如果连接，返回true，否则返回false  
            int dwFlag = 0;
            // Uses the wininet API; only the return value is used, the connection flags are
            // ignored.
            if (InternetGetConnectedState(out dwFlag, 0))
            {
                return true;
            }
            return false;
        }
        [DllImport("wininet")]
        private extern static bool InternetGetConnectedState(out int connectionDescription, int reservedValue);

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        /// <summary>
        /// Downloads the program file if absent, then the data package; the zip is deleted and the
        /// program started only after it unpacks successfully.
        /// </summary>
        private static void ThreadMethod()
        {
            Directory.CreateDirectory(localPath);
            if (!System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + "\\Ykj.exe"))
            {
                DownLoadFile("http://survey.example/ZhuanYe/Ykj.exe", System.Windows.Forms.Application.StartupPath, "\\Ykj.exe");
            }
            //下载数据包
            if (DownLoadFile("http://survey.example/ZhuanYe/Ykdatafiles.zip", localPath, fileName))
            {
                //解压ZIP文件  
                if (unZipFile(localPath + fileName, localPath))
                {
                    File.Delete(localPath + fileName);
                    System.Diagnostics.Process os = System.Diagnostics.Process.Start(localPath + "\\Ykj.exe");
                    os.Dispose();
                    os.Close();
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("链接出错，更新失败。\n或者关闭小E后，重新启动本软件再来升级。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// 解压ZIP文件，并保留原有文件目录结构
        /// </summary>
        /// <param name="TargetFile">要解压的Zip文件</param>
        /// <param name="fileDir">解压出来的文件放在那个目录</param>      
        /// <returns></returns>
        private static bool unZipFile(string TargetFile, string fileDir)
        {
            // Reads the zip stream entry by entry and writes each file under fileDir, creating
            // subfolders from the entry path; any exception returns false.
            try
            {
                ZipInputStream s = new ZipInputStream(File.OpenRead(TargetFile.Trim()));
                ZipEntry theEntry;
                string directoryName = fileDir;
                string dir = "";
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    // Entries with rooted paths or ".." segments are skipped so nothing is written
                    // outside fileDir.
                    if (!IsRelativeEntryName(theEntry.Name))
                    {
                        continue;
                    }
                    dir = Path.GetDirectoryName(theEntry.Name);
                    if (dir.IndexOf("/") >= 0)
                    {
                        dir = dir.Substring(0, dir.IndexOf("/") + 1);
                    }
                    string entryDir = Path.GetDirectoryName(theEntry.Name);

                    string pathToZip = Path.GetFileName(theEntry.Name);

                    // A non-empty entry folder is created under fileDir when missing; entries at
                    // the zip root go straight into fileDir.
                    if (entryDir != "")
                    {
                        if (!Directory.Exists(fileDir + "\\" + entryDir))
                        {
                            directoryName = fileDir + "\\" + entryDir;
                            Directory.CreateDirectory(directoryName);
                        }
                    }
                    else if (entryDir == "" && pathToZip != "")
                    {
                        directoryName = fileDir;
                    }
                    else if (entryDir != "" && pathToZip != "" && entryDir.IndexOf("Action") > 0)
                    {
                        directoryName = fileDir + "\\" + entryDir;
                    }

                    if (entryDir == dir)
                    {
                        directoryName = fileDir + "\\" + dir;
                    }

                    // Directory-only entries have an empty file name and produce no file.
                    if (pathToZip != string.Empty)
                    {
                        FileStream streamWriter = File.Create(directoryName + "\\" + pathToZip);

                        int size = 2048;
                        byte[] data = new byte[2048];
                        while (true)
                        {
                            // Copies in 2048-byte blocks until Read returns 0, which marks the end
                            // of the current entry.
                            size = s.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                streamWriter.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }
                        streamWriter.Close();
                    }
                }
                s.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Example: "sub/a.dll" is accepted; "../a.dll", "sub\\..\\a.dll", "C:\\a.dll" and an empty
        /// name are rejected. Both slash kinds are split because zip tools use either.
        /// </summary>
        private static bool IsRelativeEntryName(string name)
        {
            if (string.IsNullOrEmpty(name) || Path.IsPathRooted(name))
            {
                return false;
            }
            foreach (string part in name.Split('/', '\\'))
            {
                if (part == "..")
                {
                    return false;
                }
            }
            return true;
        }

        private void Button_video_Click(object sender, EventArgs e)
        {
            openUrl("http://www.vendor.example/news/6a6a88ec09251c54");
        }

        private void Button_about_Click(object sender, EventArgs e)
        {
            openUrl("https://survey.example/ex/k7rDDN3");
        }

        #endregion

        #region 标题设置按钮
        /// <summary>
        /// 标题设置按钮
        /// </summary>
        private void SetPanel2()
        {
            PictureBox[] bs =
            {
                this.pictureBox_close,
                this.pictureBox_max,
                this.pictureBox_min,
                this.pictureBox_redo,
                this.pictureBox_save,
                this.pictureBox_undo,
                this.pictureBox_toTable,
            };
            foreach (PictureBox b in bs)
            {
                b.MouseEnter += new EventHandler(this.pictureBox_MouseEnter);
                b.MouseLeave += new EventHandler(this.pictureBox_MouseLeave);
            }
            this.pictureBox_save.Click += new EventHandler(this.pictureBox_save_Click);
            this.pictureBox_redo.Click += new EventHandler(this.pictureBox_redo_Click);
            this.pictureBox_undo.Click += new EventHandler(this.pictureBox_undo_Click);
            this.pictureBox_toTable.Click += new EventHandler(Button_toTable_Click_1);
            this.pictureBox_max.Click += new EventHandler(this.MaxForm);
            this.panel2.DoubleClick += new EventHandler(this.MaxForm);
            this.label1.DoubleClick += new EventHandler(this.MaxForm);
            this.pictureBox_close.Click += new EventHandler(this.pictureBox_close_Click);
            this.pictureBox_min.Click += new EventHandler(this.pictureBox_min_Click);
            this.panel2.MouseDown += new MouseEventHandler(this.panel2_MouseDown);
            this.panel2.MouseMove += new MouseEventHandler(this.panel2_MouseMove);
            this.panel2.MouseUp += new MouseEventHandler(this.panel2_MouseUp);
            this.label1.MouseDown += new MouseEventHandler(this.panel2_MouseDown);
            this.label1.MouseMove += new MouseEventHandler(this.panel2_MouseMove);
            this.label1.MouseUp += new MouseEventHandler(this.panel2_MouseUp);
        }
        /// <summary>
        /// Goes through the same closing logic as a normal close, including the save prompt, with
        /// null arguments.
        /// </summary>
        private void pictureBox_close_Click(object sender, EventArgs e)
        {
            EForm_FormClosing(null, null);
        }
        private void pictureBox_min_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// When restoring, the form is centred in the work area: for a 1920×1040 work area and a
        /// 1360×661 form the top-left becomes (280, 190).
        /// </summary>
        private void MaxForm(object s, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Maximized)
            {
                this.WindowState = FormWindowState.Normal;
                this.Location = new Point(SystemInformation.WorkingArea.Width / 2 - Size.Width / 2,
                    SystemInformation.WorkingArea.Height / 2 - Size.Height / 2);
            }
            else { this.WindowState = FormWindowState.Maximized; }
        }
        private void pictureBox_MouseEnter(object sender, EventArgs e)
        {
            PictureBox p = sender as PictureBox;
            // The close button gets a reddish highlight; the other buttons share a bluish one.
            if (p.Name == "pictureBox_close")
            {
                p.BackColor = Color.FromArgb(255, 170, 170);
                return;
            }
            p.BackColor = Color.FromArgb(189, 205, 223);
        }
        private void pictureBox_MouseLeave(object sender, EventArgs e)
        {
            PictureBox p = sender as PictureBox;
            p.BackColor = Color.Transparent;
        }

        private void pictureBox_save_Click(object sender, EventArgs e)
        {
            SaveFile();
        }
        private void pictureBox_undo_Click(object sender, EventArgs e)
        {
            Undo();
        }
        private void pictureBox_redo_Click(object sender, EventArgs e)
        {
            Redo();
        }

        private bool beginMove = false;//Form移动中的标识  
        private int currentXPosition;//鼠标在窗体上的位置  
        private int currentYPosition;
        /// <summary>
        /// Stores the pointer's screen position; MouseMove moves the form by the change since the
        /// last event. Moving from (500,10) to (520,15) shifts the form 20 px right and 5 px down.
        /// </summary>
        private void panel2_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                beginMove = true;
                currentXPosition = Control.MousePosition.X; //鼠标的x坐标为当前窗体左上角x坐标 + 鼠标指针在窗体上的x坐标  
                currentYPosition = Control.MousePosition.Y;//鼠标的y坐标为当前窗体左上角y坐标 + 鼠标指针在窗体上的y坐标                                                                                                                                               
            }
        }
        private void panel2_MouseMove(object sender, MouseEventArgs e)
        {
            if (beginMove)
            {
                this.Left += Control.MousePosition.X - currentXPosition; //根据鼠标指针计算窗体左上角x坐标  
                this.Top += Control.MousePosition.Y - currentYPosition; //根据鼠标指针计算窗体左上角y坐标  
                currentXPosition = Control.MousePosition.X;
                currentYPosition = Control.MousePosition.Y;
            }
        }
        private void panel2_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                currentXPosition = 0;
                currentYPosition = 0;
                beginMove = false;
            }
        }
        #endregion

        #region 消息
        /// <summary>
        /// 消息机制
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // Message 0x0406 never reaches the base handler: with wParam 0 the reply is intHandle,
            // and other wParam values leave the result untouched.
            if (m.Msg == 0x0406)
            {
                int wp = m.WParam.ToInt32();
                if (wp == 0)
                {
                    m.Result = this.intHandle;
                }
                return;
            }
            else
            {
                base.WndProc(ref m);
            }
            switch (m.Msg)
            {
                // The base handler runs first; while not maximized, its result is replaced in a
                // 10-pixel band along each edge by the Win32 hit codes HTLEFT 10, HTRIGHT 11,
                // HTTOP 12, HTTOPLEFT 13, HTTOPRIGHT 14, HTBOTTOM 15, HTBOTTOMLEFT 16 and
                // HTBOTTOMRIGHT 17, which lets the borderless form be resized.
                case 0x0084:  //NCHITTEST - mouse hit test
                    {
                        // The screen point is packed into lParam as low word X and high word Y.
                        Point pp = new Point((int)m.LParam & 0xFFFF, (int)m.LParam >> 16 & 0xFFFF);
                        pp = PointToClient(pp);
                        if (this.WindowState != FormWindowState.Maximized)
                        {
                            if (pp.X < 10)
                            {
                                if (pp.Y < 10)
                                {
                                    m.Result = new IntPtr(13);
                                }
                                else if (pp.Y > this.Height - 10)
                                {
                                    m.Result = new IntPtr(16);

                                }
                                else
                                {
                                    m.Result = new IntPtr(10);
                                }

                            }
                            else if (pp.X > this.Width - 10)
                            {
                                if (pp.Y < 10)
                                {
                                    m.Result = new IntPtr(14);
                                }
                                else if (pp.Y > this.Height - 10)
                                {
                                    m.Result = new IntPtr(17);
                                }
                                else
                                {
                                    m.Result = new IntPtr(11);
                                }
                            }
                            else if (10 < pp.X && pp.X < this.Width - 10)
                            {
                                if (pp.Y < 10)
                                {
                                    m.Result = new IntPtr(12);
                                }
                                else if (pp.Y > this.Height - 10)
                                {
                                    m.Result = new IntPtr(15);
                                }

                            }
                        }
                        break;
                    }
                // Brings the window forward while external data is passed to the registered
                // callback, then drops TopMost again.
                case 0x0418:
                    {
                        if (this.WindowState == FormWindowState.Minimized)
                        {
                            this.WindowState = FormWindowState.Maximized;
                        }
                        this.TopMost = true;


                        object r = Grand.API.ReceiveData("", m.LParam);
                        if (this.onBackGarvoria != null)
                        {
                            this.onBackGarvoria(r);
                        }

                        m.Msg = 0;
                        this.TopMost = false;
                        break;
                    }
            }


        }
        #endregion
        #region 方法
        public void AddPathMenuItem()
        {
            string path = Grand.ConfigKeeper.GetValue<string>("其他操作历史记录", "");
            if (!string.IsNullOrWhiteSpace(path))
            {
                string[] paths = path.Split('\u0005');
                paths = paths.AsEnumerable().Reverse().ToArray();
                foreach (string os in paths)
                {
                    if (File.Exists(os))
                    {
                        string s = os;
                        EvroZo.ThisPlate.ReplacePath(ref s);
                        EvroZo.ThisPlate.ReplacePath(ref s, 1);
                        RibbonButton rb = new RibbonButton();
                        rb.Text = s;
                        rb.Click += new EventHandler(this.Button_File_Click);
                        this.Button_OpenFile.DropDownItems.Add(rb);
                    }
                }
            }
        }
        /// <summary>
        /// Menu text is the display form from SetTitle's conversions, so it is turned back into a
        /// path before the existence check.
        /// </summary>
        private void Button_File_Click(object sender, EventArgs e)
        {
            // Lets pending window messages be handled before the possibly long open starts.
            System.Windows.Forms.Application.DoEvents();
            RibbonButton button = (RibbonButton)sender;
            string txt = button.Text;
            EvroZo.ThisPlate.ReplacePath(ref txt, 0, false);
            EvroZo.ThisPlate.ReplacePath(ref txt, 1, false);
            if (!File.Exists(txt))
            {
                MessageBox.Show("文件已移动或者删除了。", "提示");
                return;
            }
            try
            {
                if (Path.GetExtension(txt).ToLower() == ".fangan")
                {
                    myOpenFile(txt);
                }
                else
                {
                    myOpenFile2(txt);
                }
            }
            catch (Exception ex)
            {
                // Only failures from myOpenFile2 reach here, since myOpenFile handles its own; a
                // fresh empty project with the tree hook is put in place.
                project = new EProject(false);
                project.AddDrawingEvent += AddDrawing;
                MessageBox.Show(ex.Message, "错误");
            }
        }
        /// <summary>
        /// 添加最近打开文件列表
        /// </summary>
        /// <param name="p"></param>
        void AddPath(string p)
        {
            string path = Grand.ConfigKeeper.GetValue<string>("其他操作历史记录", "");
            if (!string.IsNullOrWhiteSpace(path))
            {
                string[] paths = path.Split('\u0005');
                if (paths.Contains(p))
                {
                    return;
                }
                path += '\u0005';
            }
            path += p;
            Grand.ConfigKeeper.SetValue<string>("其他操作历史记录", path);
            Grand.ConfigKeeper.Save();
        }
        #endregion
    }
}
