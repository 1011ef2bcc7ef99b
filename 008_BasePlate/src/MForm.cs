/*
 * The main drawing-editor window. The constructor first runs a license and update check, then
 * builds the property-grid and file-catalog panels around this form's project. Next it loads
 * plugin assemblies listed in a text file under the dll folder. For each plugin assembly it adds
 * ribbon menus, places selected SnowAttribute user controls in the push panel, and invokes every
 * Snow.LoadingEvent method with this form. MForm_Load applies config values and opens a file
 * passed on the command line. MForm_FormClosing saves config, offers to save drawings, and then
 * ends the process.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Reflection;
using EvroZo;
using Grand;

namespace BasePlate
{
    public partial class MForm : Form
    {
        /// <summary>
        /// Created first in the constructor, because the catalog and project wiring below depend on
        /// it. GetProject exposes it through EProject.GetCurrent.
        /// </summary>
        internal EProject project;
        private FileCatalog FileCatalog;
        private PropertyGrid PropertyGrid;
        private String savePath = "";
        public string title;
        /// <summary>
        /// GetS is checked in both Loaddll and MForm_Load; a false result shows a message and exits
        /// the process.
        /// </summary>
        private Etable.LicenseStatus LicenseStatus = new Etable.LicenseStatus();

        /// <summary>
        /// Incremented in MForm_Load when the stored "Rec" tick value falls on today's date.
        /// </summary>
        private int rec;
        
        [DllImport("user32.dll")]//使用win32 Api
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]//使用win32 Api
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        EntityPropertyControl _EntityPropertyControl;
        private CADForm JC_Form;

        private int left = 200;

        private bool isColorComboBox_SelectedIndexChanged;
        private bool beginMove;
        private int currentXPosition;
        private int currentYPosition;


        /// <summary>
        /// Assigned as the EProject.GetCurrent delegate, so code holding only EProject can reach
        /// this form's project.
        /// </summary>
        private EProject GetProject()
        {
            return project;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MForm()
        {
            project = new EvroZo.EProject(true);
            // Runs before any UI is built because it can call Environment.Exit.
            CheckLicenseAndUpdate();
            InitializeComponent();

            EProject.GetCurrent = GetProject;

            string version = Application.ProductVersion;
            title = "3D图纸编辑器(V:" + version;
            this.Text =  title;
            label1.Text = this.Text;
            // Keeps a maximized window inside the primary screen's working area, leaving the
            // taskbar visible.
            this.MaximizedBounds = Screen.PrimaryScreen.WorkingArea;
            
            _EntityPropertyControl = new EvroZo.EntityPropertyControl();
            this.PropertyGrid = _EntityPropertyControl.PropertyGrid;
            PanelItem图形属性.AddControl(_EntityPropertyControl);
            XuGaiControl xu = new XuGaiControl(); 

            // The catalog shares the same PropertyGrid shown in the property panel and hosts
            // drawings in eFormMDI1.
            FileCatalog = new FileCatalog(eFormMDI1, this._EntityPropertyControl.PropertyGrid);
            FileCatalog.AddDrawing = project.AddDrawing;
            // Together with the previous line this links both ways: the catalog adds drawings
            // through the project, and the project's AddDrawingEvent is handled by this form.
            project.AddDrawingEvent += new AddDrawingEvent(this.AddDrawing);
            PanelItem目录.AddControl(FileCatalog);

            new MenuHandle(this.ribbon1).Load();
            // Static hooks let plugin code reach this form's Command and CreatorEntity.
            Snow.SnowAttribute.Command = this.Command;
            Snow.SnowAttribute.CreatorEntity = this.CreatorEntity;
            // Called last, because plugins register menus on ribbon1 and their LoadingEvent
            // methods receive this fully built form.
            Loaddll();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MForm_Load(object sender, EventArgs e)
        {
            // Must run before the ConfigKeeper.GetValue calls below.
            Grand.ConfigKeeper.Create(Application.StartupPath + @"\Config.ini");

            if (!LicenseStatus.GetS())
            {
                MessageBox.Show(ConstV.DecompressFromBase64("初始化文件不存在"), title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Environment.Exit(0);
            }

            AddPathMenuItem();
            string[] paths = Environment.GetCommandLineArgs();
            if (paths.Length > 1)
            {
                // Only the first argument is opened; paths[0] is the executable itself.
                myOpenFile(paths[1]);
            }

            // Auto-save interval in minutes, default 10. A value of -5 becomes 5 and gives 300000
            // ms; 90 is capped at 60; 1 is raised to 3 and gives 180000 ms. The interval is
            // therefore always 180000 to 3600000 ms, so the timer always starts.
            int t = ConfigKeeper.GetValue("autosavetime", 10);

            t = Math.Abs(t);
            if (t >60) t = 60;
            timer1.Interval = (t < 3 ? 3 : t) * 60000;
            if (timer1.Interval > 50000)
                timer1.Start();

            // "Rec" holds DateTime ticks. The default of 10 ticks falls in year 1, so it never
            // matches today.
            DateTime date = new DateTime(Grand.ConfigKeeper.GetValue("Rec", 10L));
            if (date.Date== DateTime.Now.Date) rec++;

            // A stored width is used only when it lies strictly between 100 and 500; closing
            // applies the same range.
            int d = ConfigKeeper.GetValue("MenuWidth", 300);
            if (d>100 && d <500)
            {
                splitContainer1.SplitterDistance = d;
            }
            SetPanel2();

            // Errors from file association are swallowed so that startup continues.
            try
            {
                //加载文件关联
                Loads.FileRelation();
            }
            catch
            {
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Grand.ConfigKeeper.Save();

            int d = splitContainer1.SplitterDistance;
            if (d > 100 && d < 500)
            {
                Grand.ConfigKeeper.SetValue("MenuWidth", d);
            }
            BasePlate.Properties.Settings.Default.Save();
            // The prompt appears whenever at least one drawing is open, whatever its state.
            if (this.project.DrawingS != null && this.project.DrawingS.Count > 0)
            {
                DialogResult dr = MessageBox.Show("图形已更改，是否保存？", "BasePlate图纸", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dr == DialogResult.Cancel)
                {
                    // The null check allows this method to be called directly with a null
                    // argument.
                    if (e != null)
                        e.Cancel = true;
                    return;
                }

                if (dr == DialogResult.Yes)
                {
                    SaveFile();
                }
            }

            // Reached after Yes or No, so the process ends even if SaveFile was shown.
            Environment.Exit(0);
        }

        /// <summary>
        /// Requires a 32-character Sid. When a network is available, it posts a JSON array to the
        /// service and stores the reply through SetValue, then branches on the reply code. 200
        /// continues, 301 offers an optional update, 302 forces one, 300 exits, and any other code
        /// only shows a message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CheckLicenseAndUpdate()
        {
            Etable.CommonSetup.ReadSetup();
            Etable.Start stt = new Etable.Start("d_BasePlate");

            if (Etable.Start.set.Sid.Length != 32)
            {
                MessageBox.Show(ConstV.DecompressFromBase64("请先安装所需程序5dS设计师！"), "设置BasePlate 工具", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Environment.Exit(0);
            }

            //说明：校验
            string pth = Application.StartupPath + @"\qytq.dradavo";
            try
            {
                if (Etable.NetworkProbe.IsConnected())
                {
                    // Serialized as a four-string JSON array: program name, "BasePlate", "i", Sid.
                    string[] ps = new string[] { Etable.Start.set.ProgramName, "BasePlate", "i", Etable.Start.set.Sid };
                    string json = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(ps);
                    HttpHelper.ResponseEntity res = new HttpHelper.HttpSendWebMan("k_web").AutoHandle("/shareware/Handle", json);
                    Etable.Start.SetValue(Etable.Start.set.Allow, Etable.Start.set.Sid, res.Number, res.Tag, res.Code);
                    if (Etable.Start.set.Code != 200)
                    {
                        if (Etable.Start.set.Code == 301 || Etable.Start.set.Code == 302)
                        {
                            // res.Data is split on spaces, and the parts are used by index. vs[1]
                            // is the message text, vs[2] is handed to DownUpdate, vs[3] equal to
                            // "Delete" forces a fresh download, and vs[0] and vs[1] go to the
                            // launched program. Fewer than four parts throws, and the catch below
                            // handles it.
                            string[] vs = res.Data.Split(new char[] { ' ' });


                            string msg = vs[1] + (Etable.Start.set.Code == 302 ? "" : "\r\n更新主要是增加dll内置修改功能，如果有修改好的dll可以不需更新，继续使用");
                            // Code 302 offers only OK, so it always continues to the download; 301
                            // can be cancelled.
                            DialogResult dr = MessageBox.Show(msg, "有新版本提示", Etable.Start.set.Code == 302 ? MessageBoxButtons.OK : MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                            if (dr == DialogResult.OK || Etable.Start.set.Code == 302)
                            {
                                //下载程序
                                if (!File.Exists(pth) || vs[3] == ("Delete"))
                                {
                                    // A failed download exits the process instead of continuing
                                    // with the old state.
                                    bool b = Etable.CommonSetup.DownUpdate(pth, vs[2]);
                                    if (!b)
                                    {
                                        Environment.Exit(0);
                                    }

                                }
                                if (File.Exists(pth))
                                {
                                    string str = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
                                    // The current process name is passed Base64-encoded along with
                                    // the reply values; this process then exits and leaves the
                                    // work to the started program.
                                    System.Diagnostics.Process.Start(pth, vs[0] + " " + vs[1] + " " + res.Number + " " + res.Tag + " " + Etable.Dgv.StringToBase64(str)
                                        + " " + Etable.Start.set.ProgramName);
                                    Environment.Exit(0);
                                }
                            }

                        }
                        else if (Etable.Start.set.Code == 300)
                        {
                            MessageBox.Show(res.Message + ":失效\r\n联系管理员", "设置绘图工具", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                            Environment.Exit(0);

                        }
                        else if (Etable.Start.set.ProgramName == "d_BasePlate" && Etable.Start.set.Sid.Length != 32)
                        {
                            MessageBox.Show(ConstV.DecompressFromBase64("请先安装所需程序5dS设计师！"), "设置BasePlate 工具", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            Environment.Exit(0);
                        }
                        else
                        {
                            MessageBox.Show("设置绘图工具:\r\n" + "代码:" + Etable.Start.set.Code + "\r\n" + res.Message, "设置绘图工具", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);

                        }


                    }
                    // Runs on success when Sstate differs from Sstate_s. It calls Rew(""), and
                    // when Sstate is 2 it also keeps res.Data in testing.
                    if (Etable.Start.set.Code == 200 && Etable.Start.set.Sstate != Etable.Start.set.Sstate_s)
                    {
                        new Etable.LicenseStatus().Rew("");
                        if (Etable.Start.set.Sstate == 2)
                        {
                            Etable.Start.set.testing = res.Data;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown only when Allow is not 1; the message names this class and
                // method.
                if (Etable.Start.set.Allow!=1)
                MessageBox.Show(ex.Message + "\r\n" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name);
            }

            // Any file left at pth is deleted on every path that reaches here.
            if (File.Exists(pth)) File.Delete(pth);

            // A nonzero Sstate_s ends the process after the check.
            if (Etable.Start.set.Sstate_s != 0)
            {
                MessageBox.Show(ConstV.DecompressFromBase64("主程序以损坏，请重新安装设置绘图工具!"), "设置绘图工具", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Environment.Exit(0);
            }
            

        }

        /// <summary>
        /// Reads the list file as gb2312, one path per line. "Exedir" is replaced with the startup
        /// folder, blank lines and lines starting with "//" are skipped, and each remaining path is
        /// loaded. A missing folder or list file loads nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Loaddll()
        {
            if (!LicenseStatus.GetS())
            {
                MessageBox.Show(ConstV.DecompressFromBase64("初始化文件不存在"), title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Environment.Exit(0);
            }
            //首先加载相应的menu

            string pth = Application.StartupPath + @"\dll";
            if (!Directory.Exists(pth)) return;
            pth += @"\暗中观察.nod";
            if (!File.Exists(pth)) return;
            using (StreamReader sr = new StreamReader(pth, Encoding.GetEncoding("gb2312")))
            {
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine().Trim().Replace("Exedir", Application.StartupPath);
                    if (line == "" || line.StartsWith("//")) continue;
                    Loaddll(line);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Loaddll(string pth)
        {
            //说明：加载单个程序
            if (!File.Exists(pth)) return;
            // LoadFile throws for a file that is not a valid assembly, and that exception is not
            // caught in this method.
            System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFile(pth);
            if (assembly == null) return;
            new MenuHandle(this.ribbon1).Load(assembly);
            // Recorded in UtilityB.AssemblyS alongside its menus.
            EvroZo.UtilityB.AssemblyS.Add(assembly);
            Type[] types = assembly.GetExportedTypes();
            foreach (Type type in types)
            {
                //说明：如果界面接口
                if (type.BaseType == typeof(System.Windows.Forms.UserControl))
                {
                    object[] c = type.GetCustomAttributes(typeof(Snow.SnowAttribute), false);
                    if (c != null && c.Length > 0)
                    {
                        try
                        {
                            // Needs a public parameterless constructor; any exception in this
                            // block skips just this type.
                            System.Windows.Forms.UserControl uc = (UserControl)Activator.CreateInstance(type);

                            string name = ((Snow.SnowAttribute)c[0]).ControlName;

                            Image img = GetDllImage(uc.GetType(), ((Snow.SnowAttribute)c[0]).ImageName);
                            // Only controls named "属性" or containing "异形" are shown in the push
                            // panel, but every created control still gets its LoadingEvent methods
                            // run.
                            if (name == "属性" || name.Contains("异形"))
                            {
                                this.pushPanel1.Items.AddItemControl(uc, ((Snow.SnowAttribute)c[0]).ControlName, false, img);
                            }
                            // Passing the created control makes instance LoadingEvent methods run
                            // on the same object that may be displayed.
                            LoadingEvent(type, uc);
                        }
                        catch (Exception e)
                        {
                            continue;
                        }
                    }
                }
                else
                {
                    LoadingEvent(type, null);
                }
            }
        }

        /// <summary>
        /// 说明：扫描加载事件
        /// </summary>
        /// <param name="t">类型</param>
        /// <param name="cobj">实例化</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadingEvent(Type t, object cobj)
        {
            // Includes static and non-public methods; inherited private methods are not returned.
            MethodInfo[] mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (mi.Length > 0)
            {
                foreach (MethodInfo mif in mi)
                {
                    // Virtual methods are skipped, so a LoadingEvent mark on an override or an
                    // interface implementation is ignored.
                    if (mif.IsConstructor || mif.IsVirtual) continue;
                    object[] c = mif.GetCustomAttributes(typeof(Snow.LoadingEvent), false);
                    if (c.Length > 0)
                    {
                        if (mif.IsStatic)
                        {
                            // Each marked method must take one parameter that accepts this MForm;
                            // otherwise Invoke throws.
                            mif.Invoke(null, new object[] { this });
                        }
                        else
                        {
                            // An instance is created on first need and reused for the remaining
                            // marked methods of the same type.
                            if (cobj == null) cobj = Activator.CreateInstance(t);
                            mif.Invoke(cobj, new object[] { this });
                        }  
                    }
                }
            }
        }


    }//end
}
