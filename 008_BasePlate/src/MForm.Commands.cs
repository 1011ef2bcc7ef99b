/*
 * Routes string commands from the drawing tools and handles the main form's project, file,
 * clipboard and print actions. Command trims and lower-cases a key and answers from the MDI host
 * eFormMDI1 (its "snowdraw" and "drawing" properties), from project.DrawingS, or from a ribbon
 * listing built by get_allitems. Opening, creating and saving share the project field, savePath
 * and FileCatalog, and every new EProject is wired to FileCatalog.AddDrawing and its
 * AddDrawingEvent before any file is read into it. Copy and Paste move selected entities through
 * the clipboard as one byte array: a fixed header, an Int32 count, then a type name and serialized
 * body per entity.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Etable;
using EvroZo;
using Grand;
using HttpHelper;
using OfficeToolStrip;
using Snow;

namespace BasePlate
{
    public partial class MForm : Form
    {

        /// <summary>
        /// Loads a named image from the "&lt;assembly name&gt;.Properties.Resources" table of the
        /// assembly that defines ty. A blank name or a missing resource gives null; a resource that
        /// is not a Bitmap makes the cast throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Image GetDllImage(Type ty, string n)
        {
            if (string.IsNullOrWhiteSpace(n))
            {
                return null;
            }
            string fullName = ty.Assembly.GetName().Name + ".Properties.Resources";
            ResourceManager resourceManager = new ResourceManager(fullName, ty.Assembly);
            if (resourceManager == null)
            {
                return null;
            }
            return (Bitmap)resourceManager.GetObject(n);
        }

        /// <summary>
        /// Returns a value whose type depends on the key: a SnowDraw, an editor, a bool, a path
        /// string, a count, per-drawing data or a ribbon dictionary. A blank key gives null, and so
        /// does every case that ends with break ("z2", "a", "save"), even when it did its work.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private object Command(string txt, object val)
        {
            if (string.IsNullOrWhiteSpace(txt))
            {
                return null;
            }
            // Every case label is lower case, so matching is effectively case-insensitive: " Save
            // " becomes "save" and runs SaveFile.
            txt = txt.Trim().ToLower();
            switch (txt)
            {
                case "ls"://列表

                    // Returns true only when the catalog has a current list; false tells the
                    // caller nothing was shown.
                    if (FileCatalog.Current != null)
                    {
                        // Shows only the first catalog entry.
                        eFormMDI1.AddForm(FileCatalog.Current[0].Show());
                        return true;
                    }
                    return false;
                case "q": //获取图形编辑器     
                    // A null property value passes the cast, so q can return null; the cast throws
                    // only if the property holds some other type.
                    Snow.SnowDraw aa = (Snow.SnowDraw)eFormMDI1.GetProperty("snowdraw");
                    return aa;

                case "w": //获取图形编辑器当前的编辑器对象 
                    aa = (Snow.SnowDraw)eFormMDI1.GetProperty("snowdraw");
                    if (aa != null)
                    {
                        return aa.GetEditor;
                    }
                    return null;

                case "z2"://增加一个子窗体  

                    // A licence state of 0 blocks adding child forms; the message box is shown and
                    // nothing is added.
                    if (Etable.Start.@set.Sstate == 0)
                    {
                        MessageBox.Show(ConstV.DecompressFromBase64("点此购买正式版"), title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return null;
                    }

                    // val must be a Form; any other type throws InvalidCastException here, before
                    // the form is added.
                    Form f = (Form)val;

                    eFormMDI1.AddForm(f);



                    // Looked up again after AddForm so the handler attaches to the editor the new
                    // form registers under "snowdraw".
                    aa = (Snow.SnowDraw)eFormMDI1.GetProperty("snowdraw");
                    // Cleared so the grid does not keep editing an entity from the editor that was
                    // active before the new form.
                    PropertyGrid.SelectedObject = null;

                    if (aa != null)
                    {
                        // From now on selection changes in this editor reach the property grid
                        // through SeleEntityChanged.
                        aa.SeleEntityChanged += new Snow.SnowDraw.SeleEntityChangedEvent(SeleEntityChanged);
                    }
                    break;
                //属性查询
                case "a"://属性查询 按 值Key方式     value 数组  string,object,......
                    // val must be an object[] of alternating key and value. Reading stops at the
                    // first non-string key, and an odd trailing key is ignored: {"h", 3, "w"} adds
                    // only h = 3.
                    Drawing dw = (Drawing)eFormMDI1.GetProperty("drawing");
                    if (dw != null && val != null)
                    {
                        if (val.GetType() == typeof(object[]))
                        {
                            object[] ar = (object[])val;
                            if (ar.Length > 1)
                            {
                                for (int i = 1; i < ar.Length; i += 2)
                                {
                                    if (!(ar[i - 1] is string))
                                    {
                                        break;
                                    }
                                    dw.AddValue((string)ar[i - 1], ar[i]);
                                }
                            }
                        }
                    }

                    break;
                case "z8":
                    // z8 reads one value by its string key from the active Drawing; a null or
                    // non-string val, or no active drawing, gives null.
                    Drawing dx = (Drawing)eFormMDI1.GetProperty("drawing");
                    if (dx != null && val != null && val is string)
                    {
                        return dx.GetValue((string)val);
                    }
                    return null;
                case "last_path":
                    // Empty string when the project has never been saved, was just created, or
                    // failed to open.
                    return savePath;
                case "save":
                    SaveFile();
                    break;
                case "drawing_count":
                    // Before any project drawings exist, the count comes from the file catalog
                    // instead.
                    if (project.DrawingS == null)
                    {
                        return FileCatalog.Count;
                    }
                    else
                    {
                        return project.DrawingS.Count;
                    }
                case "drawing_ent":
                    // For the drawing_* keys, val must be a boxed int inside project.DrawingS.
                    // Anything else throws from the cast or the indexer.
                    return project.DrawingS[(int)val].EntityS;
                case "drawing_elevation":
                    return project.DrawingS[(int)val].Elevation;
                case "drawing_point":
                    return project.DrawingS[(int)val].OriginPoint;
                case "drawing_floors":
                    return project.DrawingS[(int)val].Floors;
                case "drawing_height":
                    return project.DrawingS[(int)val].Height;
                // The typed variants compare the exact runtime type, so subclasses are not listed:
                // all_copybutton returns only items whose type is RibbonCheckBox itself.
                case "all_item":
                    return get_allitems();
                case "all_txtitem":
                    return get_allitems(typeof(RibbonTextBox));
                case "all_button":
                    return get_allitems(typeof(RibbonButton));
                case "all_copybutton":
                    return get_allitems(typeof(RibbonCheckBox));
                default: // any other key is a tool's command label: the tool asks for the active drawing's SnowDraw
                    return eFormMDI1.GetProperty("snowdraw");
            }
            return null;
        }


        /// <summary>
        /// Walks every tab, panel and top-level panel item of ribbon1 and keys each as
        /// "TypeName|tab|panel|text". t filters by exact type; separators are always left out.
        /// Duplicate keys get a number appended, starting at 2: a second
        /// "RibbonButton|Home|File|Open" becomes "...Open2"; a third finds "...Open2" taken, goes
        /// round again with i = 3 and becomes "...Open3".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, RibbonItem> get_allitems(Type t = null)
        {
            Dictionary<string, RibbonItem> dictionary = new Dictionary<string, RibbonItem>();
            foreach (RibbonTab rt0 in ribbon1.Tabs)
            {
                foreach (RibbonPanel rp0 in rt0.Panels)
                {
                    foreach (RibbonItem ri0 in rp0.Items)
                    {
                        if (t == null || ri0.GetType() == t)
                        {
                            if (!(ri0 is RibbonSeparator))
                            {
                                // Items inside drop-downs are not visited; only items placed
                                // directly on a panel get a key.
                                string str1 = ri0.GetType().Name + "|" + rt0.Text + "|" + rp0.Text + "|" + ri0.Text;

                                int i = 1;
                                while (dictionary.ContainsKey(str1))
                                {
                                    i++;
                                    if (!dictionary.ContainsKey(str1 + i))
                                    {
                                        str1 = str1 + i;
                                    }
                                }
                                dictionary.Add(str1, ri0);
                            }
                        }
                    }
                }
            }


            return dictionary;
        }

        /// <summary>
        /// Builds an entity from a type name and arguments. Only "MultiLines" is recognised, and it
        /// needs a DbPolyline as the first argument; any other name, a missing argument or a wrong
        /// type gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Entity CreatorEntity(string name, object[] vs)
        {
            switch (name)
            {
                case "MultiLines":
                    if (vs == null || vs.Length == 0 || !(vs[0] is DbPolyline))
                    {
                        return null;
                    }
                    return new MultiLines((DbPolyline)vs[0]);
            }
            return null;
        }

        /// <summary>
        /// Selection handler attached by the z2 command; it mirrors the editor's selection into
        /// PropertyGrid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SeleEntityChanged(List<Snow.Entity> sender)
        {
            if (PropertyGrid == null)
                return;

            // The grid edits exactly one entity. An empty or multiple selection clears it.
            if (sender == null || sender.Count != 1)
            { 
                PropertyGrid.SelectedObject = null;
                return;
            }
         
            PropertyGrid.SelectedObject = sender[0];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Button_OpenFile_Click(object sender, EventArgs e)
        {
            OpenFile();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Button_search_Click(object sender, EventArgs e)
        {
            OpenFile();
        }

        /// <summary>
        /// Asks for a .eb project starting in the Outpath folder under the startup directory,
        /// creating that folder first so the dialog can open there. A file with another extension
        /// is refused with a message and the current project is left as it was.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenFile()
        {
            OpenFileDialog fsFileDialog = new OpenFileDialog();

            fsFileDialog.Filter = "Etable工程(*.eb)|*.eb";

            string starpath0 = Application.StartupPath + @"\Outpath";
            if (!Directory.Exists(starpath0))
            {
                Directory.CreateDirectory(starpath0);

            }

            fsFileDialog.InitialDirectory = starpath0;
            fsFileDialog.Title = "打开合规工程";
            if (fsFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Lower-casing the extension accepts "PLAN.EB" as well as "plan.eb".
                if (Path.GetExtension(fsFileDialog.FileName).ToLower() == ".eb")
                {
                    myOpenFile(fsFileDialog.FileName);
                }
                else
                {
                    MessageBox.Show("绘板不支持打开【" + Path.GetExtension(fsFileDialog.FileName) + "】格式文件!");
                }
            }
        }
        /// <summary>
        /// Replaces the current project with one read from txt. The old project is closed first,
        /// and the new EProject is wired to the catalog before OpenFileGJ so the drawings it reads
        /// get listed. The path enters the recent-files list only on success. On any exception an
        /// empty project takes over, savePath is cleared, the message is shown, and the old project
        /// stays closed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void myOpenFile(string txt)
        {
            try
            {
                project.CloseAll();
                project = new EProject(true);

                FileCatalog.AddDrawing = (project.AddDrawing);
                project.AddDrawingEvent += AddDrawing;
                project.OpenFileGJ(txt);
                AddPath(txt);
                savePath = txt;

                SetTitle(savePath);

                SetColor();
                FileCatalog.FilePath = "";
            }
            catch (Exception ee)
            {
                project = new EProject(true);

                FileCatalog.AddDrawing = (project.AddDrawing);
                project.AddDrawingEvent += AddDrawing;
                savePath = "";
                SetTitle(savePath);
                MessageBox.Show(ee.Message, "文件打开异常");
            }
        }
        /// <summary>
        /// path goes through ThisPlate.ReplacePath twice, the same pair of calls the recent-files
        /// menu uses, and the result is shown in brackets after the title.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetTitle(string path)
        {

            // An empty path shows the bare title. label1 always mirrors the window text.
            if (path == "")
            {
                Text = title;
            }
            else
            {
                ThisPlate.ReplacePath(ref path, 0, true);
                ThisPlate.ReplacePath(ref path, 1, true);
                Text = title + "【" + path + "】";
            }
            label1.Text = Text;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetColor()
        {
        }

        /// <summary>
        /// Rebuilds the catalog tree on every AddDrawingEvent: one node per drawing in list order,
        /// named after the drawing, with the drawing object in Tag and image index 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddDrawing()
        {
            FileCatalog.NodesClear();
            for (int i = 0; i < project.DrawingS.Count; i++)
            {
                TreeNode tn = new TreeNode(project.DrawingS[i].Name);
                tn.Tag = project.DrawingS[i];
                tn.ImageIndex = 0;
                FileCatalog.AddNode(tn);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Button_SaveFile_Click(object sender, EventArgs e)
        {
            SaveFile();
        }
        /// <summary>
        /// Saves to savePath and asks for a path only when none is set, so later saves write
        /// silently to the same file. On success the path is added to the recent-files list and
        /// shown in the title.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveFile()
        {
            Point2d[] p2ds =new Point2d[5] { new Point2d(), new Point2d(500, 500), new Point2d(3000, 500), new Point2d(3500, 0), new Point2d(3500, 0) };

            Snow.Utility.OffsetPolyline(p2ds, 100, 0);

            
            // An unsaved project with no drawings is refused; the save dialog is not offered.
            if (project.DrawingS.Count == 0 && savePath == "")
            {
                MessageBox.Show("当前工程未绘制任何图形，请先绘制图形在保存为合规文件", "请注意", MessageBoxButtons.OK, MessageBoxIcon.Question);
                return;
            }

            if (savePath == "")
            {
                SaveFileDialog fsFileDialog = new SaveFileDialog();
                fsFileDialog.Filter = "Etable工程(*.eb)|*.eb";//过滤文件类型
                fsFileDialog.Title = "保存合规文见(自动加载NC)";
                string starpath0 = Application.StartupPath;
                starpath0 += @"\Outpath";
                if (!Directory.Exists(starpath0))
                {
                    Directory.CreateDirectory(starpath0);
                }

                fsFileDialog.InitialDirectory = starpath0;
                if (fsFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Keeping the chosen path here means this and every later save skip the dialog
                    // until a new project or a failed open clears it.
                    savePath = fsFileDialog.FileName;
                }
            }
            // Still empty here means the dialog was cancelled.
            if (savePath == "")
            {
                return;
            }

            // The previous file is copied to "<path>.bak" before it is overwritten, and the copy
            // replaces any older .bak.
            if (File.Exists(savePath))
            {
                File.Copy(savePath, savePath + ".bak", true);
            }
            // There is no try block, so a failing write reaches the caller after the .bak copy has
            // already been made.
            project.SaveFile(savePath);
            AddPath(savePath);

            SetTitle(savePath);


        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Button_NewFile_Click(object sender, EventArgs e)
        {

            // Same wiring order as opening a file. Clearing savePath makes the next save ask for a
            // path.
            project.CloseAll();
            project = new EProject(true);

            FileCatalog.AddDrawing = (project.AddDrawing);
            project.AddDrawingEvent += AddDrawing;


            FileCatalog.NodesClear();
            savePath = "";

            SetTitle(savePath);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Button_OpenDWG_Click(object sender, EventArgs e)
        {
            OpenDwg();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Button_SaveAsDwg_Click(object sender, EventArgs e)
        {
            SaveAsDwg();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenDwg()
        {

            // One CADForm is reused until it is disposed.
            if (JC_Form == null || JC_Form.IsDisposed)
            {
                JC_Form = new CADForm(project);
            }
            eFormMDI1.AddForm(JC_Form);
            JC_Form.OpenDXF();

        }
        /// <summary>
        /// Writes the editor returned by SnowAttribute.Command("q") to a DXF file. Nothing happens
        /// when there is no editor or the dialog is cancelled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveAsDwg()
        {
            SnowDraw sd0 = (SnowDraw)SnowAttribute.Command("q", null);
            if (sd0 == null)
            {
                return;
            }
            SaveFileDialog fsFileDialog = new SaveFileDialog();

            fsFileDialog.Filter = "dwg文件(*.dxf)|*.dxf";//过滤文件类型

            fsFileDialog.Title = "保存为Dxf格式";
            if (fsFileDialog.ShowDialog() == DialogResult.OK)
            {
                string fuilt = fsFileDialog.FileName;
                // The extension check ignores case, so "plan.DXF" is kept as is and "plan" becomes
                // "plan.dxf".
                if (!fuilt.EndsWith(".dxf", StringComparison.CurrentCultureIgnoreCase))
                {
                    fuilt += ".dxf";
                }
                sd0.SaveDWG(fuilt);
            }
        }

        /// <summary>
        /// Sends at most one report while rec stays at zero. The Start.set fields Sno, Sid and
        /// Sstate, the MAC identifier from NetworkProbe, two fixed tags and the product version are
        /// serialized as a JSON string array and posted. rec then becomes positive, so later calls,
        /// including every timer tick, return at once, and the send time is stored as ticks under
        /// "rec_add".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SendUsageReport()
        {
            if (rec > 0)
            {
                return;
            }
            JavaScriptSerializer jss = new JavaScriptSerializer();


            string sa = Start.set.Sno;

            string sb = Start.set.Sid;


            string sc = Start.set.Sstate + "";

            string sd = NetworkProbe.GetMacID();



            // Array order is fixed: Sno, Sid, Sstate, MAC id, "Jl1", product version, "EForm".
            string[] hg = new string[7] { sa, sb, sc, sd, "Jl1", Application.ProductVersion, "EForm" };

            string josn2 = jss.Serialize(hg);

            HttpHelper.HttpSendWebMan hshw = new HttpSendWebMan("reports.example");

            hshw.AutoHandle("et/a1?id=0", josn2);

            rec++;

            Grand.ConfigKeeper.SetValue("rec_add", DateTime.Now.Ticks);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Button_undo_Click(object sender, EventArgs e)
        {
            Undo();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Button_redo_Click(object sender, EventArgs e)
        {
            Redo();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Button_copy_Click(object sender, EventArgs e)
        {
            Copy();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Button_paste_Click(object sender, EventArgs e)
        {
            Paste();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Button_print_Click(object sender, EventArgs e)
        {
            Print();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Button_toCAD_Click(object sender, EventArgs e)
        {
            ExportToCad();
        }
        /// <summary>
        /// Calls a method named PushRecord on the active child form by reflection, whether it is
        /// public or not and static or instance; forms without it are ignored. Overloads of that
        /// name make GetMethod throw AmbiguousMatchException, and because Invoke passes no
        /// arguments the method must take none.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Undo()
        {
            Form f = eFormMDI1.CurrentForm;
            if (f == null)
            {
                return;
            }

            MethodInfo mi = f.GetType().GetMethod("PushRecord", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);


            if (mi == null)
            {
                return;
            }

            mi.Invoke(f, null);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Redo()
        {

            Form f = eFormMDI1.CurrentForm;
            if (f == null)
            {
                return;
            }

            MethodInfo mi = f.GetType().GetMethod("PopRecord", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);

            if (mi == null)
            {
                return;
            }
            mi.Invoke(f, null);

        }
        /// <summary>
        /// Checks the licence, then starts the region-picking Printing command on the editor that
        /// SnowAttribute.Command("print_form") returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Print()
        {
            // Printing is only offered when the licence check passes.
            if (LicenseStatus.GetS() == false)
            {
                MessageBox.Show(ConstV.DecompressFromBase64("点此购买正式版"), title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return;
            }
            SnowDraw sd0 = (SnowDraw)SnowAttribute.Command("print_form", null);
            if (sd0 == null)
            {
                return;
            }
            sd0.Command(Printing);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Printing(Editor t)
        {
            PromptPointResult en1 = t.GetPoint("指定第一点");
            if (en1.Status != PromptStatus.OK)
            {
                return;
            }


            PromptPointResult en2 = t.GetPoint("指定第二个点", new Rectang2DJig(en1.Value.To2d(), System.Drawing.Color.White, 1));
            if (en2.Status != PromptStatus.OK)
            {
                return;
            }

            Point3d p1 = en1.Value;

             Bound2d b2 = new Bound2d(p1.To2d(), en2.Value.To2d()); 
            

            // Regions under 100 units in width or height are ignored.
            if (b2.Width < 100 || b2.Height < 100)
            {
                return;
            }


            // The search and the print form both use the X1,Y1 and X2,Y2 corners of the same
            // bound, at z 0.
            List<Entity> el = t.FindEntityAll(new Point3d(b2.X1, b2.Y1, 0), new Point3d(b2.X2, b2.Y2, 0), false);

            // The print form opens only when the region holds at least one entity.
            if (el.Count == 0)
            {
                return;
            }

            PrintingForm form = new PrintingForm(t, new Point2d(b2.X1, b2.Y1), new Point2d(b2.X2, b2.Y2), el);

            t.ShowDialog(form);
        }

        /// <summary>
        /// Hands DrawCADTool.Draw to the editor returned by "q" as a command; with no editor it
        /// does nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportToCad()
        {
            SnowDraw sd0 = (SnowDraw)SnowAttribute.Command("q", null);
            if (sd0 == null)
            {
                return;
            }
            sd0.Command(DrawCADTool.Draw);
        }
        /// <summary>
        /// Serializes the current selection in the layout Paste reads back: header bytes, an Int32
        /// count, then for each entity its full type name followed by its WriteFiele data. With no
        /// editor or an empty selection nothing is copied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Copy()
        {

            SnowDraw sd0 = (SnowDraw)SnowAttribute.Command("form_snow", null);
            if (sd0 == null)
            {
                return;
            }


            if (sd0.SeleEntityS.Count == 0)
            {
                return;
            }

            byte[] fw = new byte[11] { 1, 3, 7, 8, 0, 8, 8, 7, 8, 3, 3 };

            SnowFile sf0 = new SnowFile();

            sf0.Write(fw);

            sf0.WriteInt32(sd0.SeleEntityS.Count);

            for (int i = 0; i < sd0.SeleEntityS.Count; i++)
            {
                // The full type name is what Paste passes to UtilityB.Newobject, so an entity type
                // must be creatable from that name to paste.
                sf0.WriteString(sd0.SeleEntityS[i].GetType().FullName);
                sd0.SeleEntityS[i].WriteFiele(sf0);
            }
            sd0.Reduction();

            byte[] fw1 = sf0.ToArray();

            sf0.Close();
            // Passing true keeps the data on the clipboard after the application exits.
            Clipboard.SetDataObject(fw1, true); //复制到剪切板 
        }

        /// <summary>
        /// 从剪切板粘贴自定义数据
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Paste()
        {
            SnowDraw sd0 = (SnowDraw)SnowAttribute.Command("form_snow", null);
            if (sd0 == null)
            {
                return;
            }
            IDataObject data = Clipboard.GetDataObject();//从剪切板中获取数据 

            if (data == null)
            {
                return;
            }
            if (!data.GetDataPresent(typeof(byte[])))
            {
                return;
            }
            byte[] by1 = (byte[])data.GetData(typeof(byte[])); //将获取的数据转换为指定的格式 


            // Buffers shorter than 30 bytes are rejected before the header is compared.
            if (by1.Length < 30)
            {
                return;
            }

            // The header must match the 11 bytes Copy writes.
            if (!(by1[0] == 1 && by1[1] == 3 && by1[2] == 7 && by1[3] == 8 && by1[4] == 0 && by1[5] == 8 && by1[6] == 8 && by1[7] == 7 && by1[8] == 8 && by1[9] == 3 && by1[10] == 3))
            {
                return;
            }

            SnowFile sf0 = new SnowFile(by1);

            // Reading starts after the 11-byte header.
            sf0.Position = 11;

            // ih1 is the count Copy wrote; zero means there is nothing to paste.
            int ih1 = sf0.ReadInt32();

            if (ih1 == 0)
            {
                return;
            }

            List<Entity> el1 = new List<Entity>();

            for (int i = 0; i < ih1; i++)
            {
                string name1 = sf0.ReadString();

                object ds = EvroZo.UtilityB.Newobject(name1);

                // Stops at the first type name that cannot be created. Entities read before it are
                // still pasted.
                if (ds == null)
                {
                    break;
                }

                // The cast throws if the created object is not an Entity.
                Entity st = (Entity)ds;
                st.ReadFiele(sf0);
                el1.Add(st);

            }

            sf0.Close();

            if (el1.Count == 0)
            {
                return;
            }
            // The pasted entities are handed to the editor inside a ClipboardEntityTool.
            sd0.setTool(new ClipboardEntityTool(el1));

        }
    }
}
