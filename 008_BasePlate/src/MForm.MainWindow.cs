/*
 * Handles the main window's own frame and side actions: folding the drawing catalog, the
 * borderless title bar (dragging, minimise, maximise, close, hover colours and edge resizing), the
 * recent-files list, help and tutorial launching, and timed saving. SetPanel2 wires the title-bar
 * picture boxes, panel2 and label1 to these handlers, and each call adds them again, so it should
 * run once. The recent-files list lives in ConfigKeeper under "FilePaths" as paths joined by the
 * character with code 5. AddPath appends to it, and AddPathMenuItem turns it into drop-down
 * buttons whose clicks reopen files through myOpenFile.
 */
using EvroZo;
using Grand;
using OfficeToolStrip;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
namespace BasePlate
{
    public partial class MForm : Form
    {
        #region 主界面

        /// <summary>
        /// 折叠图样目录树
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripLabel_fold_Click(object sender, EventArgs e)
        {
            // The label's text is the fold state. Folding saves the splitter distance in left and
            // shrinks the pane to 25; unfolding restores left.
            if (toolStripLabel_fold.Text == "折叠")
            {
                left = splitContainer1.SplitterDistance;
                splitContainer1.SplitterDistance = 25;
                toolStripLabel_fold.Text = "展开";
                toolStripLabel_fold.Image = global::BasePlate.Properties.Resources.left2;
            }
            else
            {
                splitContainer1.SplitterDistance = left;
                toolStripLabel_fold.Text = "折叠";

                toolStripLabel_fold.Image = global::BasePlate.Properties.Resources.left;
            }
        }
        /// <summary>
        /// 保存基本设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_saveSetting_Click_1(object sender, EventArgs e)
        {
            // Show is modeless, so ConfigKeeper.Save runs at once and does not wait for the save
            // form.
            new SaveForm(timer1, SaveFile).Show(this);
            ConfigKeeper.Save();
        }

        /// <summary>
        /// Every tick shows the save form, saves the configuration and tries the usage report,
        /// which sends at most once.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            Button_saveSetting_Click_1(sender, e);
            SendUsageReport();
        }

        /// <summary>
        /// 鼠标偏移
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_mouse_Click(object sender, EventArgs e)
        {
            ToolForm frm = new ToolForm();
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                System.Windows.Forms.FormCollection fc = System.Windows.Forms.Application.OpenForms;
                for (int i = 0; i < fc.Count; i++)
                {
                    if (fc[i] is EvroZo.CADForm)
                    { }
                    else if (fc[i] is EvroZo.JCForm)
                    { }

                }
            }
        }

        /// <summary>
        /// 笛卡尔软件教程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_help_Click(object sender, EventArgs e)
        {
            // Starts every .mp4 in OtherHelp whose full path contains the tutorial name, and falls
            // back to openUrl only when none was found.
            String dir = System.Windows.Forms.Application.StartupPath + "\\OtherHelp\\";
            Boolean help = true;
            if (Directory.Exists(dir))
            {
                String[] files = Directory.GetFiles(dir);

                foreach (String item in files)
                {
                    if (item.Contains("笛卡尔绘图软件") && item.EndsWith(".mp4"))
                    {
                        Process.Start(item);
                        help = false;
                    }
                }
            }
            if (help)
            {
                openUrl("8305");
            }
        }
        /// <summary>
        /// Opens url through the shell. With no network it only shows a message and still goes on.
        /// A blank url returns, and a Win32Exception from the shell, such as no program registered
        /// for the target, is swallowed.
        /// </summary>
        public static void openUrl(String url)
        {
            if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
            {
                System.Windows.Forms.MessageBox.Show("请使用正版软件。");
            }

            if (String.IsNullOrWhiteSpace(url))
            {
                return;
            }
            try
            {
                // using accepts the null that Process.Start can return and only releases the
                // handle; the started program keeps running.
                using (Process p = Process.Start(new ProcessStartInfo(url) { UseShellExecute = true }))
                {
                }
            }
            catch (System.ComponentModel.Win32Exception)
            {
            }
        }
        /// <summary>
        /// 小E帮助**
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_xiaoE_Click(object sender, EventArgs e)
        {
            OpenHelp("小E【ccamEv7.0(2021-06-07版)】");
        }
        /// <summary>
        /// 视频教程**
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_video_Click(object sender, EventArgs e)
        {
            OpenHelp("笛卡尔软件教程");
        }

        /// <summary>
        /// Starts a help package named name, installing it first if needed. It returns if a process
        /// of that name is running, then looks for "&lt;drive&gt;EHelp\&lt;name&gt;\" on each fixed
        /// drive, and otherwise picks a disk from Etable.Dgv.GetFreeDisk and copies any local EHelp
        /// folder there. If "&lt;name&gt;.exe" is missing it downloads and extracts Help.dat and
        /// returns without launching, so a later call starts the program.
        /// </summary>
        private void OpenHelp(String name)
        {
            // Process names carry no ".exe", so this matches only when the running program's name
            // equals name.
            if (Process.GetProcessesByName(name).Length > 0)
            {
                return;
            }


            #region 1.判断是否安装在其他分区
            String ePath = "";

            DriveInfo[] drives = DriveInfo.GetDrives();
            foreach (DriveInfo item in drives)
            {
                // DriveInfo.Name ends with a backslash, such as "D:\", giving "D:\EHelp\<name>\";
                // the first fixed drive that has the folder wins.
                if (item.DriveType == DriveType.Fixed && Directory.Exists(item.Name + @"EHelp\" + name + "\\"))
                {
                    ePath = item.Name + @"EHelp\" + name + "\\";
                    break;
                }
            }
            #endregion


            #region 2.创建路径
            if (ePath.Length == 0)
            {
                String dir = Etable.Dgv.GetFreeDisk();
                if (dir.Length == 0)
                {
                    System.Windows.Forms.MessageBox.Show("没有发现硬盘。如有多分区，请在E盘或D盘建立EHelp文件夹安装", "提示",
                          MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // "EHelp" is relative, so it is resolved against the current working directory,
                // not the startup path. Directory.Move throws if the source folder is not in the
                // copy.
                if (Directory.Exists(@"EHelp"))
                {
                    Etable.Dgv.CopyDirectory(@"EHelp", dir + @"EHelp", "");
                    Directory.Move(dir + @"EHelp\" + @"ccamEv7.0(2021-06-07版)",
                        dir + @"EHelp\" + @"#小E【ccamEv7.0(2021-06-07版)】");
                }
                ePath = dir + @"EHelp\" + name + "\\";
            }

            #endregion


            #region 3.打开帮助
            String fileName = ePath + name + ".exe";

            if (!File.Exists(fileName))
            {
                if (!Etable.NetworkProbe.IsConnected())
                {
                    System.Windows.Forms.MessageBox.Show("请使用正版软件。", "提示");
                    return;
                }
                #region 1.判断是否有文件
                if (!Directory.Exists(ePath))
                {
                    Directory.CreateDirectory(ePath);

                }
                String HelpDat = ePath + "Help.dat";
                if (!File.Exists(HelpDat))
                {
                    // Help.dat starts as a copy of OtherHelp\7z.dat, and DownUpdate is then given
                    // that path; extraction runs only when DownUpdate returns true.
                    File.Copy(System.Windows.Forms.Application.StartupPath + "\\OtherHelp\\7z.dat", HelpDat);

                }
                #endregion

                if (Etable.CommonSetup.DownUpdate(ePath + "Help.dat", "http://downloads.example/EOtherPart/OtherHelp/"))
                {
                    #region 1.解压
                    // Arguments for 7z.exe: extract the archive, write into ePath without its
                    // trailing backslash, and pick one of two password switches by name.
                    String[] cmd = {
                        "x \"" + ePath + "Help.dat\"",
                        "\"-o" + ePath.TrimEnd('\\') + "\"",
                        (name == "小E【ccamEv7.0(2021-06-07版)】" ? "-p<ARCHIVE_PASSWORD>" : "-p<HELP_ARCHIVE_PASSWORD>"),
                    };
                    // Process.Start does not wait for the extraction; Dispose and Close only
                    // release the handle, so the method returns while 7z may still be running.
                    Process p = Process.Start(ePath + "7z.exe", string.Join(" ", cmd));
                    p.Dispose();
                    p.Close();
                    #endregion
                }

                return;
            }
            else
            {
                if (File.Exists(fileName))
                {
                    Process.Start(fileName, " -Xmn256m -Xms4096m");
                }
            }
            #endregion
        }
        /// <summary>
        /// 关于软件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_about_Click(object sender, EventArgs e)
        {
            BasePlate.关于.FormAbout about = new BasePlate.关于.FormAbout();
            about.ShowDialog();
        }
        private void ComboBox_color_DropDownItemClicked(object sender, RibbonItemEventArgs e)
        {

        }
        /// <summary>
        /// c stays unchanged when the dialog is cancelled.
        /// </summary>
        public void ChooseColor(ref System.Drawing.Color c)
        {
            if (colorDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                c = colorDialog1.Color;
            }
        }

        /// <summary>
        /// 添加最近打开的文件目录
        /// </summary>
        private void AddPathMenuItem()
        {
            // The stored list is split on the code-5 character and reversed so the newest entry
            // comes first: "a.eb" then "b.eb" gives buttons b.eb, a.eb. Missing files get no
            // button but stay in the stored list.
            String FilePaths = ConfigKeeper.GetValue("FilePaths", "");
            if (!String.IsNullOrWhiteSpace(FilePaths))
            {
                String[] fileNames = FilePaths.Split(new Char[]{
                    (Char)5}).AsEnumerable().Reverse().ToArray();

                foreach (String fileName in fileNames)
                {
                    if (File.Exists(fileName))
                    {
                        String f = fileName;
                        ThisPlate.ReplacePath(ref f, 0, true);
                        ThisPlate.ReplacePath(ref f, 1, true);
                        RibbonButton button = new RibbonButton();
                        button.Text = f;
                        button.Click += new EventHandler(Button_File_Click);
                        Button_OpenFile.DropDownItems.Add(button);
                    }

                }
            }


        }


        /// <summary>
        /// The button text is turned back into a real path by running ReplacePath with false on the
        /// two calls AddPathMenuItem made with true.
        /// </summary>
        private void Button_File_Click(object sender, EventArgs e)
        {
            Application.DoEvents();//防止重复点击！
            RibbonButton item = (RibbonButton)sender;

            string file = item.Text;
            EvroZo.ThisPlate.ReplacePath(ref file, 0, false);
            EvroZo.ThisPlate.ReplacePath(ref file, 1, false);
            if (!File.Exists(file))
            {
                System.Windows.Forms.MessageBox.Show("文件不存在，可能已被删除", "提示");
            }
            else
            {
                try
                {
                    if (Path.GetExtension(file).ToLower() == ".eb")
                    {
                        myOpenFile(file);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("请修改文件后缀至" + Path.GetExtension(file) + "格式打开");
                    }
                }
                catch (Exception ex)
                {
                    project = new EvroZo.EProject(true);
                    project.AddDrawingEvent += AddDrawing;
                    System.Windows.Forms.MessageBox.Show(ex.Message, "提示");

                }
                XPanel.PushPanelItem item2 = (XPanel.PushPanelItem)FileCatalog.Parent;
                Action<EvroZo.FileShowForm> close = EvroZo.FileShowForm.CloseForm;
            }


        }


        /// <summary>
        /// 添加最近打开的文件目录
        /// </summary>
        private void AddPath(String p)
        {
            // Appends p unless an identical entry exists. The match is exact and case-sensitive,
            // and an existing entry is not moved to the end. Example: "a.eb" and "b.eb" plus
            // "c.eb" stores the three joined by code 5. The change is saved at once.
            String arr = ConfigKeeper.GetValue("FilePaths", "");
            if (!String.IsNullOrWhiteSpace(arr))
            {
                String[] strs = arr.Split(new Char[] { (Char)5 });
                if (strs.Contains(p))
                {
                    return;
                }
                arr = arr + (Char)5;
            }
            arr = arr + p;
            ConfigKeeper.SetValue("FilePaths", arr);
            ConfigKeeper.Save();
        }


        /// <summary>
        /// 图像后处理
        /// </summary>
        public void SetPanel2()
        {
            // Wires the title-bar controls. panel2 and label1 share the drag and
            // double-click-to-maximise handlers, so the whole title strip behaves as one.
            PictureBox[] pictureBoxs = new PictureBox[] {
                 this.pictureBox_close,
        this.pictureBox_max,
        this.pictureBox_min,
        this.pictureBox_redo,
        this.pictureBox_save,
        this.pictureBox_undo,};

            foreach (PictureBox item in pictureBoxs)
            {
                ///鼠标进入
                item.MouseEnter += pictureBox_MouseEnter;
                ///鼠标离开
                item.MouseLeave += pictureBox_MouseLeave;
            }

            ///保存
            pictureBox_save.Click += pictureBox_save_Click;

            ///撤销
            pictureBox_redo.Click += pictureBox_redo_Click;

            ///前进
            pictureBox_undo.Click += pictureBox_undo_Click;

            ///最大化
            pictureBox_max.Click += MaxForm;
            panel2.DoubleClick += MaxForm;
            label1.DoubleClick += MaxForm;

            ///关闭
            pictureBox_close.Click += pictureBox_close_Click;

            ///最小化
            pictureBox_min.Click += pictureBox_min_Click;
            panel2.MouseDown += panel2_MouseDown;
            panel2.MouseMove += panel2_MouseMove;
            panel2.MouseUp += panel2_MouseUp;
            label1.MouseDown += panel2_MouseDown;
            label1.MouseMove += panel2_MouseMove;
            label1.MouseUp += panel2_MouseUp;
        }

        private void pictureBox_close_Click(object sender, EventArgs e)
        {
            // Calls the closing handler directly with null arguments instead of Close(), so that
            // handler must cope with a null sender and e.
            this.MForm_FormClosing(null, null);

        }

        private void pictureBox_min_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Toggles maximised state. When restoring, it centres the window in the working area: with
        /// a 1920×1040 area and a 1200×800 window the location is (360, 120).
        /// </summary>
        private void MaxForm(object s, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Maximized)
            {
                this.WindowState = FormWindowState.Normal;

                /// 移动到屏幕中间四分之一处
                this.Location = new System.Drawing.Point(SystemInformation.WorkingArea.Width / 2 - this.Size.Width / 2, SystemInformation.WorkingArea.Height / 2 - this.Size.Height / 2);
            }
            else
            {
                this.WindowState = FormWindowState.Maximized;

            }
        }

        private void pictureBox_MouseEnter(object sender, EventArgs e)
        {
            PictureBox pictureBox = sender as PictureBox; 
            // The close button gets a reddish hover colour and the others blue-grey; leaving
            // always resets to transparent.
            if (pictureBox.Name == "pictureBox_close")
            {
                pictureBox.BackColor = System.Drawing.Color.FromArgb(255, 170, 170);
            }
            else
            {
                pictureBox.BackColor = System.Drawing.Color.FromArgb(189, 205, 223);

            }
        }

        private void pictureBox_MouseLeave(object sender, EventArgs e)
        {
            PictureBox pictureBox = sender as PictureBox;
            pictureBox.BackColor = System.Drawing.Color.Transparent;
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

        private void panel2_MouseDown(object sender, MouseEventArgs e)
        {
            // Screen coordinates are stored so MouseMove can move the window by the pointer's
            // delta.
            if (e.Button == MouseButtons.Left)
            {
                beginMove = true;
                currentXPosition = Control.MousePosition.X;//鼠标的X坐标为当前窗体左上角X坐标
                currentYPosition = Control.MousePosition.Y;//鼠标的Y坐标为当前窗体左上角Y坐标
            }
        }

        private void panel2_MouseMove(object sender, MouseEventArgs e)
        {
            // Example: pressing at screen x 500 and moving to 520 adds 20 to Left and stores 520
            // for the next move.
            if (beginMove)
            {
                //根据鼠标指针计算窗体左上角坐标
                this.Left += Control.MousePosition.X - currentXPosition;
                this.Top += Control.MousePosition.Y - currentYPosition;
                //重置鼠标指针位置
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

        /// <summary>
        /// Lets the base class answer first, then replaces the hit-test result within 10 pixels of
        /// the edges when the window is not maximised, so the borderless form can be resized.
        /// Corners take priority over edges: X &lt; 10 with Y &lt; 10 gives HTTOPLEFT. Points with
        /// X exactly 10 or Width − 10 fall through and keep the base result.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            switch (m.Msg)
            {
                case MessageHandler.WM_NCHITTEST://鼠标指针移动到窗体边缘.
                    // LParam packs the screen point, with x in the low 16 bits and y in the high
                    // 16 bits.
                    System.Drawing.Point p = new System.Drawing.Point((int)m.LParam & 0xFFFF, (int)m.LParam >> 16 & 0xFFFF);
                    p = this.PointToClient(p);
                    if (WindowState != FormWindowState.Maximized)
                    {
                        if (p.X < 10)
                        {
                            if (p.Y < 10)
                            {
                                m.Result = (IntPtr)MessageHandler.HTTOPLEFT;
                            }
                            else if (p.Y > this.Height - 10)
                            {
                                m.Result = (IntPtr)MessageHandler.HTBOTTOMLEFT;
                            }
                            else
                            {
                                m.Result = (IntPtr)MessageHandler.HTLEFT;
                            }
                        }
                        else if (p.X > this.Width - 10)
                        {
                            if (p.Y < 10)
                            {
                                m.Result = (IntPtr)MessageHandler.HTTOPRIGHT;
                            }
                            else if (p.Y > this.Height - 10)
                            {
                                m.Result = (IntPtr)MessageHandler.HTBOTTOMRIGHT;
                            }
                            else
                            {
                                m.Result = (IntPtr)MessageHandler.HTRIGHT;
                            }
                        }
                        else if (10 < p.X && p.X < this.Width - 10)
                        {
                            if (p.Y < 10)
                            {
                                m.Result = (IntPtr)MessageHandler.HTTOP;
                            }
                            else if (p.Y > this.Height - 10)
                            {
                                m.Result = (IntPtr)MessageHandler.HTBOTTOM;
                            }
                            else
                            {
                            }
                        }
                    }

                    break;
                default:
                    break;
            }
            
        }

        #endregion
        private void ribbonButton24_Click(object sender, EventArgs e)
        {
            // Each click opens another modeless EForm.
            EForm fm = new EForm();
            fm.Show();
            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
    /// <summary>
    /// Win32 values for WM_NCHITTEST and its hit-test results, used by WndProc; they must equal the
    /// Windows definitions for the resize cursors to work.
    /// </summary>
    public class MessageHandler
    {
        public const int WM_NCHITTEST = 0x0084;
        public const int HTTOPLEFT = 13;
        public const int HTBOTTOMLEFT = 0x10;
        public const int HTLEFT = 10;
        public const int HTTOPRIGHT = 14;
        public const int HTBOTTOMRIGHT = 17;
        public const int HTRIGHT = 11;
        public const int HTTOP = 12;
        public const int HTBOTTOM = 15;
    }
}
