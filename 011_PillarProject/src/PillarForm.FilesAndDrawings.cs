/*
 * Project saving, backup and opening for the pillar form, plus its menu and toolbar handlers for
 * floors, drawings and the steel library, and a WndProc that handles custom window messages from
 * the pattern form and other windows. OpenFile sets mPathString to the project folder and, when a
 * .wad library is found there, makes a dated copy of that folder. SaveFile and CopyZhuDaYangFile
 * later write into mPathString. Most handlers return early when FloorGridView is null, so they do
 * nothing until a building is open. Floor handlers act on the first selected grid row or on
 * SetFocusFloorIndex, then redraw through sd.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Media;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Snow;
using System.IO;
using Grand;
using PillarOper;
using Etable;
using System.Xml.Schema;
namespace PillarProject
{
    public partial class PillarForm : Form
    {
        /// <summary>
        /// Writes the building XML and its folder of floor data. A duplicate floor name stops the
        /// save before any file or folder is touched. With path null, the target is mPathString
        /// plus "\" plus the building name. For example, mPathString "D:\P" and Name "B" give the
        /// XML "D:\P\B.xml" and the data folder "D:\P\B".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void SaveFile(string[] path)
        {
            if (FloorGridView == null)
            {
                return;
            }
            if (FloorGridView.HasRepeatFName())
            {
                MessageBox.Show(FloorGridView, "重复楼层名！");
                return;
            }

            // Runs before WriteDire, so whatever SaveToFloor stores is in place before the XML
            // tree is built from the grid.
            mWallGridView.SaveToFloor();
            XmlWriteNode xmlWriteByXmlWrite = new XmlWriteNode("PillarBuilding");
            // The root node is filled from the grid, with path[0] passed when an array is given
            // and an empty string otherwise.
            FloorGridView.WriteDire(xmlWriteByXmlWrite, path==null ? "" : path[0]);
            String who = mPathString; 
            if (path != null)
            {
                who = path[1];
            }
            if(!Directory.Exists(who))
            {
                Directory.CreateDirectory(who);
            }
            String dir = who;
            if (path != null)
            {
                // With a path array, path[1] is the base folder and path[0] the project's own
                // folder in it, which holds the XML (named path[0] too) and the library.
                dir += path[0]+"\\"+path[0];
                Directory.CreateDirectory(dir);
                
            }
            else
            
                dir += "\\" + FloorGridView.Name;
            string s = "";
            // A dir that already contains ".xml" is used as the file name as it stands. Otherwise
            // the extension is appended.
            if (dir.Contains(".xml"))
            {
                s = dir;
            }
            else
            {
                s = dir + ".xml";
            }
            Helper.SaveFile(xmlWriteByXmlWrite, s);
            // The library is saved with the same path argument, after the XML and before the floor
            // data folder is written.
            SaveZhuDaYang(path);

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
    
           // The data folder is created above if needed, because the null-path branch never
           // creates it.
           FloorGridView.SaveFile(dir);

            Text = CreateFileText + FloorGridView.Version + ",当前文件夹:" + OpenFileForm.Replace(dir);
        }

        /// <summary>
        /// Copies the whole project folder into the application's System folder, under the building
        /// name followed by a year-month-day stamp. Repeated calls on one day use the same target
        /// folder name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void SaveFileToPath()
        {
            if (FloorGridView == null)
            {
                return;
            }

            if (FloorGridView.HasRepeatFName())
            {
                MessageBox.Show(FloorGridView, "重复楼层名！");
                return;
            }
            XmlWriteNode xmlWriteByXmlWrite = new XmlWriteNode("PillarBuilding");
            FloorGridView.WriteDire(xmlWriteByXmlWrite, "");

            // Month and day are zero-padded to two digits. For example, month 3 and day 7 append
            // "0307" after the four-digit year.
            String now = DateTime.Now.Year + "";
            if (DateTime.Now.Month < 10)
                now += "0" + DateTime.Now.Month;
            else
                now += DateTime.Now.Month;
            if (DateTime.Now.Day < 10)
                now += "0" + DateTime.Now.Day;
            else
                now += DateTime.Now.Day ;


            String toWho = Application.StartupPath + "\\System\\" + FloorGridView.Name + now;
            String fromWho = mPathString;
            Utilty.CopyDirectory(fromWho, toWho, true);
        }
       
       

        /// <summary>
        /// Collects GetLinkSteel() from each entry of mJieTouList, keeping list order, and hands
        /// the list to SearchJieTou.CreateTable so the search table matches the loaded building.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void InitSearchTable()
        {
            List<LinkViewSteelTwo> mList = new List<LinkViewSteelTwo>();
            for (int i = 0; i < FloorGridView.mJieTouList.Count; i++)
            {
                LinkViewSteelTwo linkViewSteelTwo = FloorGridView.mJieTouList[i].GetLinkSteel();
                mList.Add(linkViewSteelTwo);
            }
            SearchJieTou.CreateTable(mList);
        }
       
        /// <summary>
        /// Loads a project file into the form. It keeps a single FloorGridView and clears its rows
        /// on reopen, clears the wall grid, the left list and the drawing, then lets the grid read
        /// the file. After that it refreshes titles, floor links and the search table, and starts
        /// the autosave timer. If the file's folder holds a .wad library, it loads that library and
        /// makes a dated backup.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OpenFile(string fileName)
        {
            _HistoryPath.Add(fileName);
            if (FloorGridView == null)
            {
                FloorGridView = new FloorGridView();
                InitFloorGridView();

            }
            else
            {
                FloorGridView.Rows.Clear();
                // fNew is raised only when an existing grid is reused. A first open goes through
                // InitFloorGridView instead.
                fNew = true;
            }
            mWallGridView.Rows.Clear();
            toolStrip5.Enabled = true;
            listView1.Clear();          //清除左侧筋号列表
            sd.LoadEntityS(new List<Entity>());
            sd.Draw();
            FloorGridView.Enabled = true;
            // The view is emptied with an empty entity list before the grid reads the new file.
            FloorGridView.OpenFile(fileName);

            string str = "竖向构件布筋系统 - ";
            // A Version of -1 is shown with the fixed label "2013". Any other value is shown as
            // its number.
            if (FloorGridView.Version == -1)

                str += " 版本:2013";

            else
            {
                str += " 版本:" + FloorGridView.Version;
            }
            Text = str + ",当前文件:" + OpenFileForm.Replace(fileName);
     
            // SetUpDown and SetFloor run only after OpenFile has filled the rows, and the search
            // table is built after them from the loaded data.
            FloorGridView.SetUpDown();
            FloorGridView.SetFloor();
            InitSearchTable();
            FloorGridView.ChangeTimer += new ChangeTimerEventHandler(ChangeTimer);
            
            // Internal is in minutes, so 5 gives 300000 ms. A WinForms Timer throws when Interval
            // is set below 1, so Internal must be at least one minute.
            timer1.Interval =FloorGridView.Internal*60*1000; 
            timer1.Start();
            // mPathString becomes the project folder that later saves and backups use.
            mPathString = Path.GetDirectoryName(fileName);
            DirectoryInfo mDirInfo = new DirectoryInfo(mPathString);
            // Only the first .wad found is read, in whatever order GetFiles returns.
            FileInfo[] mFileArray = mDirInfo.GetFiles("*.wad");

            if (mFileArray == null || mFileArray.Length < 1)
                return;
            else
            {
                // The new ShapeWare is built from the current global set and replaces it before
                // Read loads the file's contents into it.
                ShapeWare.ShapeWareSet = new ShapeWare(ShapeWare.ShapeWareSet);
                ShapeWare.ShapeWareSet.Read(mFileArray[0].FullName);
                // The backup runs only when a library was found. A folder without a .wad returns
                // before this line.
                SaveFileToPath();
            }
        
        }
        /// <summary>
        /// Opens the building settings dialog. Only an OK result applies SX() to the global
        /// ShapeWare set and repaints an open pattern form so it shows the change.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void 设置ToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            if (FloorGridView == null)
                return;
            SettingFormA ShapeWareSet = new SettingFormA(FloorGridView);
            if (ShapeWareSet.ShowDialog2(this) == DialogResult.OK)
            {
                ShapeWare.ShapeWareSet.SX();
                if (patternForm != null && !patternForm.IsDisposed)
                    patternForm.Invalidate();
            }
        }

        /// <summary>
        /// Rounds v with the rounding rule held in FloorGridView.NeiGuQuZheng and returns the
        /// result unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static int GetNeiWidth(int v)
        {
            return FloorGridView.NeiGuQuZheng.Round(v);
        }

        /// <summary>
        /// Keeps at most one pattern form. A new one is created and shown with this form's handle,
        /// and an open one is brought to the foreground instead of being duplicated.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void 柱大样ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (FloorGridView == null)
            {
                return;
            }
            if (patternForm == null || patternForm.IsDisposed)
            {
                patternForm = new PillarOper.PatternForm(Handle);
                patternForm.Show();
            }
            else
            {

                API.SetForegroundWindow(patternForm.Handle.ToInt32());
                return;
            }
        }





        /// <summary>
        /// Handles the custom messages exchanged with the pattern form and other windows. Message
        /// 1030 sets m.Result and returns without reaching base.WndProc. The Show_Dialog message
        /// and message 1029 set m.Msg to 0 after handling, so the base class receives a null
        /// message in their place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void WndProc(ref Message m)
        {

            if (m.Msg == Helper.Show_Dialog_Message)
            {
                if (patternForm != null && !patternForm.IsDisposed)
                {

                    // TopMost follows WParam only when the FormAsDialog setting is true. WParam 1
                    // sets it and any other value clears it.
                    bool zhiding = ConfigKeeper.GetValue<bool>("FormAsDialog", false);


                    if (zhiding)
                    {
                        patternForm.TopMost = m.WParam.ToInt32() == 1;
                    }

                }


                m.Msg = 0;
            }

            if (m.Msg == 1030)
            {
                // WParam picks the request: 0 returns OutMainForm in m.Result, 1 edits _EditDaYang
                // in a modal pattern form, and 2 exports the current floor to a table. Other
                // values do nothing.
                int UseArea = (int)m.WParam;
                if (UseArea == 0)
                {
                    m.Result = OutMainForm;
                    return;
                }
                else if (UseArea == 1)
                {
                    if (_EditDaYang != null)
                    {

                        // The current floor is looked up before the editor opens, and its return
                        // value is not used here.
                        GetCurFloor();
                        var ShapeWareSet = new PillarOper.PatternForm(_EditDaYang);
                        if (ShapeWareSet.ShowDialog2(this) == DialogResult.OK)
                        {
                            // SetValue reports through chongLian whether the edit needs the lower
                            // sticks reconnected. Only then does SetChongLian run on DownStickEnts
                            // with the building's mLianJieDis.
                            bool chongLian = false;
                            ((ShapePass)ShapeWareSet.Current).SetValue(ref chongLian);
          
                            if (chongLian)
                            {
                                StickEntity stick = _EditDaYang.mShape.Stick;
                                List<StickEntity> list = stick.DownStickEnts();

                                stick.SetChongLian(list,   FloorGridView.mLianJieDis,  true);

                            }

                            // Created() runs on every OK, whether or not reconnection happened,
                            // and the view is redrawn afterwards.
                            _EditDaYang.mShape.Stick.Created();

                           
                            sd.Draw();
                        }
                        // Cleared even when the dialog is cancelled, so each request edits
                        // _EditDaYang at most once.
                        _EditDaYang = null;
                    }


                }
                else if (UseArea == 2)
                {
                    PillarFloor mExportFloor = GetCurFloor();
                    ToTable(true, OutBook.__OutMod == 1, OutBook.__NotHeXin_Nei, mExportFloor, 1, OutBook.__Fixed,
                        new List<GuJinNumChangeForm.RowData>());

                    // mToTableEnts is emptied after the export, and the beep signals that it
                    // finished.
                    mToTableEnts.Clear();
                    SystemSounds.Beep.Play();
                }

                m.Result = IntPtr.Zero;
                return;
            }


            if (m.Msg == 1029)//通知我进入指定的功能。
            {
                if (FloorGridView != null)
                {
                    // id 0 saves the library with a null path. ids 1 through 7 start a pick,
                    // either on the open DWG reader or in the main view through ZhuJiaoHu.Manfunc.
                    // Other ids are ignored.
                    int id = m.WParam.ToInt32();
                    if (id == 0)
                    {
                        SaveZhuDaYang(null);
                    }
                    else if (0 < id && id < 8)
                    {
                        if (mReadDwg != null && !mReadDwg.IsDisposed)
                        {
                            mReadDwg.SelectEntitys(patternForm.Handle, id);//选择图纸上的对象
                        }
                        else
                        {
                            ZhuJiaoHu.Manfunc(sd, id, patternForm.Handle);
                        }

                    }
                }

                else
                    API.SendMessage(patternForm.Handle, 1029, m.WParam.ToInt32(), 0);
                // With no building open, the message is sent back to the pattern form with the
                // same WParam.
                m.Msg = 0;
            }
            else if (m.Msg == 1031)
            {
                if ((int)m.WParam == 0)
                {
                    // Command_Obj must hold a List<StickEntity> when this message arrives, or the
                    // cast throws.
                    List<StickEntity> list = (List<StickEntity>)Command_Obj;
                    LinkDisplayForm linkDisplayForm = new LinkDisplayForm(list, PillarFloor.Current);
                    linkDisplayForm.ShowDialog2(this);
                }

            }
            else if (m.Msg == 2000) //通筋，成段筋 
            {
                // WParam sets the matching type used by ChangeSteels. LParam bit 0 sets fChangDuan
                // and bit 1 sets fDiameter. For example, LParam 3 sets both and LParam 2 sets only
                // fDiameter.
                mPiPeiType = m.WParam.ToInt32();

                int val = (int)m.LParam;

                fChangDuan = ((val & 1) == 1) ? true : false;
                fDiameter = ((val & 2) == 2) ? true : false;

                // ChangeSteels then runs as an editor command in sd, which reads the three fields
                // stored above.
                sd.Command(ChangeSteels, true);

            }

            else if (m.Msg == 2020)
            {
                // Selects the entities that fall inside the box stored in PrintForm.Bound, then
                // opens a print form with them.
                List<Entity> ents2 = sd.SeleEntity2(PrintForm.Bound.Start.To3d(), PrintForm.Bound.End.To3d(), false, null);
                printForm = new PrintForm(ents2);
                printForm.ShowDialog2(this);
            }
            //打印窗口：刷新
            else if (m.Msg == 2021)
            {
                if (sd != null)
                    sd.Draw();
            }
            //向上单击标高
            else if (m.Msg == 1034)
            {
                // Messages 1034 and 1035 each start a level-changing command in sd, ChangeLevel
                // and ChangeLevel2 respectively.
                sd.Command(ChangeLevel, true);

            }
            //向下单击标高
            else if (m.Msg == 1035)
            {
                sd.Command(ChangeLevel2, true);
            }
            //统计表和画钢筋线
            else if (m.Msg == 1036)
            {
                // WParam 1 writes the measurement table for the current floor, and WParam 2 opens
                // the modify dialog. Other values do nothing.
                if (m.WParam.ToInt32() == 1)
                {
                    MeasureTable.WriteTable(GetCurFloor(), this);
                }
                else if (m.WParam.ToInt32() == 2)
                {
                    ModifyZhuangForm modfiForm = new ModifyZhuangForm();
                    modfiForm.ShowDialog(this);
                }

            }

            // Every message that did not return above still reaches the base handler, including
            // those whose Msg was set to 0.
            base.WndProc(ref m);

        }


        /// <summary>
        /// Prompts for stick entities, rejecting any other entity, and returns on any status other
        /// than OK. It applies the vertical steel of StickEditForm.BaseSteel to each selected stick
        /// using the mode and flags stored by message 2000. Message 2001 is then posted, not sent,
        /// to the stick edit window, so this command does not wait for that window to handle it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ChangeSteels(Editor e)
        {
            var ents = e.SelectEntityS("请选择要变化对象", new Func<Entity, bool>((t) =>
           {
               if (t is StickEntity)
                   return true;
               return false;
           }));
            if (ents.Status != PromptStatus.OK)
                return;

            VertSteel PiPeiSteel = StickEditForm.BaseSteel.mVertSteel;


            //再批量匹配
            for (int i = 0; i < ents.Value.Length; i++)
            {
                StickEntity stick = (StickEntity)ents.Value[i];
                stick.ChangeSteels(PiPeiSteel, mPiPeiType, fChangDuan, fDiameter);
            }

            API.PostMessage(StickEditForm.Hwnd, 2001, 0, 0);


        }

        /// <summary>
        /// Lets the user choose a .wad file, starting in the project folder, and hands the chosen
        /// file to CopyZhuDaYangFile. A cancelled dialog does nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void 导入柱大样库ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "请选择您要导入的钢筋库文件";
            openFileDialog.InitialDirectory = mPathString;
            openFileDialog.Filter = "钢筋库(.wad)|*.wad|所有文件(*.*)|*.*";
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog2(this) == DialogResult.OK)
            {
                CopyZhuDaYangFile(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Replaces the project's library with the given file, asking first only when a
        /// ShapeWare.wad already exists. Cancel leaves both the file and the loaded set as they
        /// were. The copy is skipped when both full paths match, ignoring case, because File.Copy
        /// throws when source and target are the same file. The global set is re-read from the
        /// target either way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void CopyZhuDaYangFile(string path)
        {

            // The picked library becomes the project's ShapeWare.wad, the file SaveZhuDaYang writes.
            string copyTo = Path.Combine(mPathString, "ShapeWare.wad");


            if (File.Exists(copyTo) && MessageBox.Show("当前目录已有ShapeWare.wad文件请确认是否覆盖！",
                    "警告", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
            {

            }
            else
            {
                if (!string.Equals(System.IO.Path.GetFullPath(path), System.IO.Path.GetFullPath(copyTo), StringComparison.OrdinalIgnoreCase))
                    File.Copy(path, copyTo, true);
                ShapeWare.ShapeWareSet.Read(copyTo);

            }

        }
        /// <summary>
        /// 在某层下面添加一层。
        /// </summary>

        [MethodImpl(MethodImplOptions.NoInlining)]
        void 添加ToolStripMenuItem_Click(object sender, EventArgs e)
        {

            if (FloorGridView == null)
                return;
            // The new floor is given a name from the grid and 3000 as its second constructor
            // value. Building is set before AddFloor receives it. This handler passes true as
            // AddFloor's flag, while toolStripButton1 passes false.
            string newFloorName = FloorGridView.GetNewFloorName();
            PillarFloor pillarFloor = new PillarFloor(newFloorName, 3000);
            pillarFloor.Building = FloorGridView;
            FloorGridView.AddFloor(pillarFloor,true);
        }

          [MethodImpl(MethodImplOptions.NoInlining)]
        void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // A SetFocusFloorIndex of -1 means no floor has focus, so nothing is added. The same
            // check guards AddDnFloor below.
            if (FloorGridView == null || SetFocusFloorIndex == -1)
                return;
            FloorGridView.AddUpFloor(SetFocusFloorIndex);
        }


          [MethodImpl(MethodImplOptions.NoInlining)]
        void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            if (FloorGridView == null || SetFocusFloorIndex == -1)
                return;
            FloorGridView.AddDnFloor(SetFocusFloorIndex);
        }

        /// <summary>
        /// Deletes the first selected floor after confirmation. When it is PillarFloor.Current, the
        /// current floor is cleared and the view is emptied and redrawn first, and SetUpDown runs
        /// after the removal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void 删除ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (FloorGridView == null || FloorGridView.SelectedRows.Count == 0)
                return;

            int index = FloorGridView.SelectedRows[0].Index;
            PillarFloor pf = FloorGridView[index];

            if (MessageBox.Show("确定删除楼层:" + pf.Name + "吗？",
                "提示", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {

                if (PillarFloor.Current == pf)
                {
                    PillarFloor.Current = null;
                    sd.LoadEntityS(new List<Entity>());
                    sd.Draw();
                }

                FloorGridView.RemoveFloor(pf);
                FloorGridView.SetUpDown();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void contextMenuStrip2_Opening(object sender, CancelEventArgs e)
        {
            // Cancelling the opening keeps the floor context menu from showing while no building
            // is loaded.
            if (FloorGridView == null)
                e.Cancel = true;
        }

        /// <summary>
        /// Exports the current floor to a DWG file. An extra radio button decides whether sticks
        /// are written as plain entities or as OutBook.Pillar objects. Only a Cancel result stops
        /// the export, and a missing or empty current floor stops it silently.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void 另存为DWGToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PrintTableForm printTable = new PrintTableForm();
            RadioButton noDim = new RadioButton();
            noDim.Text = "去掉构件";
            printTable.Set2(noDim);


            DialogResult result = printTable.ShowDialog(this);
            if (result == DialogResult.Cancel)
                return;

            PillarFloor cur = GetCurFloor();
            if (cur == null)
                return;
            if (cur.Ents.Count == 0)
                return;
            SaveFileDialog sfd = new SaveFileDialog();

            sfd.FileName = "剖面图" + FloorGridView.Name + "-" + cur.Name;
            sfd.Filter = "All Files(*.*)|*.*|DWG文件|*.dwg";
            sfd.InitialDirectory = Application.StartupPath;
            if (sfd.ShowDialog2(this) != DialogResult.OK)
                return;

            Geometry geo = Geometry.Get_DWG_Geometry();

            // DwgMode is 1 only while entities are drawn into the DWG geometry and is set back to
            // 0 before saving.
            StickEntity.DwgMode = 1;

            List<OutBook.Pillar> dims = new List<OutBook.Pillar>();
            OutBook mOutBook = new OutBook();


            for (int i = 0; i < cur.Ents.Count; i++)
            {
                // With the option unchecked, each stick is wrapped as a pillar and drawn in the
                // second loop, after all other entities. With it checked, sticks are drawn as they
                // are.
                if (!noDim.Checked && cur.Ents[i] is StickEntity)
                {
                    OutBook.Pillar mPillar = new OutBook.Pillar((StickEntity)cur.Ents[i], mOutBook);
                    dims.Add(mPillar);
                }
                else
                {
                    Geometry.Draw_DWG_Entity(geo, cur.Ents[i]);
                }

            }
            for (int i = 0; i < dims.Count; i++)
            {
                Geometry.Draw_DWG_Entity(geo, dims[i]);
            }
            StickEntity.DwgMode = 0;

            Geometry.Save_DWG_Geometry(geo, sfd.FileName);
        }

        /// <summary>
        /// Clips the open DWG reader to the first selected floor's entities. It needs both a
        /// selected row and a live reader, and toolStripButton3 does the same.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void 切割ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (FloorGridView == null || FloorGridView.SelectedRows.Count == 0)
                return;

            int index = FloorGridView.SelectedRows[0].Index;
            PillarFloor pf = FloorGridView[index];

            if (mReadDwg == null || mReadDwg.IsDisposed)
                return;

            mReadDwg.ClipDwg(pf.Ents);
        }
        /// <summary>
        /// 复制图纸
        /// </summary>

        [MethodImpl(MethodImplOptions.NoInlining)]
        void 复制图纸ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (FloorGridView == null || FloorGridView.SelectedRows.Count == 0)
                return;

            int index = FloorGridView.SelectedRows[0].Index;
            PillarFloor pf = FloorGridView[index];

            if (pf.DownFloor == null)
                return;

            pf.CloneFrom(pf.DownFloor);
            pf.Ents.ClearDwg();
            pf.Ents.AddDwgEnts(pf.DownFloor.Ents.GetDwgEnts());
            pf.Ents.mDimTypes = pf.DownFloor.Ents.mDimTypes;
            sd.Draw();
        }


        /// <summary>
        /// 样图复制全部
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void 复制全部(int mode)
        {
            if (FloorGridView == null || FloorGridView.SelectedRows.Count == 0)
                return;

            int index = FloorGridView.SelectedRows[0].Index;
            PillarFloor pf = FloorGridView[index];

            if (pf.DownFloor == null)
                return;

            // Unlike the drawing-only copy, this clears all entities, sticks included, before
            // rebuilding.
            pf.Ents.Clear();

            pf.Ents.AddDwgEnts(pf.DownFloor.Ents.GetDwgEnts());
            pf.Ents.mDimTypes = pf.DownFloor.Ents.mDimTypes;

            List<StickEntity> mSticks = pf.DownFloor.Ents.GetStickEnts();
            for (int i = 0; i < mSticks.Count; i++)
            {
                StickEntity stick = mSticks[i].Clone();
                stick.Floor = pf;

                List<StickEntity> downs = FloorGridView.GetDownEnts(stick);
                if (downs.Count > 0)
                {
                    // Sorting by floor level, ascending, puts the lowest-level lower stick at
                    // downs[0], and that stick sets where the clone starts.
                    downs.Sort(new Comparison<StickEntity>((t, y) =>
                    {
                        return t.Floor.Level.CompareTo(y.Floor.Level);
                    }));

                    // Example: downs[0] on level 3000 with mDisFloor 0 and Height 3000 gives topH
                    // 6000. On a floor at level 6000 the clone's mDisFloor is 0, and DisFloorTop
                    // is 0 + Height - Floor.Height.
                    int topH = downs[0].Floor.Level + downs[0].mDisFloor + downs[0].Height;

                    stick.mDisFloor = topH - stick.Floor.Level;
                    stick.DisFloorTop = stick.mDisFloor + stick.Height - stick.Floor.Height;
                }


                // Modes 0 and 1 call GetCurSteels with false as the last argument, and mode -1
                // passes true. The other arguments come from the form's check boxes and
                // fQiShiChang.
                if (mode >= 0)
                {
                    stick.GetCurSteels(downs, true, !mChangDuanBox.Checked, mJiaoMaoBox.Checked, FloorGridView.fQiShiChang, false, mOtherBox.Checked, false);
                    if (mode > 0)
                    {//长度不变。
                        for (int k = 0; k < stick.Shape.mVerts.Length; k++)
                        {
                            VertSteel vt = mSticks[i].Shape.mVerts[k];
                            // Only bars whose source DisTop is above 0 are adjusted. For example,
                            // an old length of 3500 against a new length of 3200 raises DisTop by
                            // 300, so the bar keeps its old length.
                            if (vt.DisTop > 0)
                            {
                                int old = vt.GetLength(mSticks[i]);
                                int newLen = stick.Shape.mVerts[k].GetLength(stick);
                                if (old != newLen)
                                {
                                    stick.Shape.mVerts[k].DisTop += old - newLen;
                                }
                            }

                        }
                    }
                }
                else
                {
                    stick.GetCurSteels(downs, true, !mChangDuanBox.Checked, mJiaoMaoBox.Checked, FloorGridView.fQiShiChang, false, mOtherBox.Checked, true);
                }
                pf.Ents.Add(stick);
            }


            sd.Draw();
        }

        /// <summary>
        /// The three copy-all menu items differ only in the mode they pass: 0, 1 and -1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void 桩高不变ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            复制全部(0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void 柱筋长度不变ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            复制全部(1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void 重新计算ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            复制全部(-1);

        }

        #region ToolStrip

        /// <summary>
        /// Adds a new floor the same way as the context menu's add item, except that AddFloor
        /// receives false as its flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void toolStripButton1_Click(object sender, EventArgs e)
        {
            if (FloorGridView == null)
                return;
            string newFloorName = FloorGridView.GetNewFloorName();
            PillarFloor pillarFloor = new PillarFloor(newFloorName, 3000);
            pillarFloor.Building = FloorGridView;
            FloorGridView.AddFloor(pillarFloor, false);
           
        }

        /// <summary>
        /// Toolbar delete. It matches the floor to remove against sd.Tag rather than
        /// PillarFloor.Current, and it empties the view without redrawing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void toolStripButton2_Click(object sender, EventArgs e)
        {
            if (FloorGridView == null || FloorGridView.SelectedRows.Count == 0)
                return;

            int index = FloorGridView.SelectedRows[0].Index;
            PillarFloor pf = FloorGridView[index];

            if (MessageBox.Show("确定删除楼层:" + pf.Name + "吗？",
                "提示", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {

                if (sd.Tag == pf)
                {
                    sd.Tag = null;
                    sd.LoadEntityS(new List<Entity>());
                }
                FloorGridView.RemoveFloor(pf);
                FloorGridView.SetUpDown();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void toolStripButton3_Click(object sender, EventArgs e)
        {
            if (FloorGridView == null || FloorGridView.SelectedRows.Count == 0)
                return;

            int index = FloorGridView.SelectedRows[0].Index;
            PillarFloor pf = FloorGridView[index];

            if (mReadDwg == null || mReadDwg.IsDisposed)
                return;

            mReadDwg.ClipDwg(pf.Ents);

        }

        /// <summary>
        /// Opens the settings dialog for the focused floor. Its result is not checked, and nothing
        /// is applied here afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void 属性ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SetFocusFloor == null)
                return;

            SettingFormA ShapeWareSet = new SettingFormA(SetFocusFloor);
            ShapeWareSet.ShowDialog2(this);
        }

        /// <summary>
        /// Runs the new-project menu handler, passing null for both sender and arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void toolStripButton12_Click(object sender, EventArgs e)
        {
            新建ToolStripMenuItem_Click_1(null, null);
        }

        #endregion

    }
}
