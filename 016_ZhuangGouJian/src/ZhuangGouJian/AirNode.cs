/*
 * Edits one component's figures in a drawing control that fills the left split panel, and lists
 * saved components from a cached directory tree in the right panel. AirNode_Load restores the
 * window geometry from settings and creates the drawing control. It binds that control either to a
 * CiviFigureList passed to the internal constructor or to one built from the point list, then
 * fills the tree. Toolbar handlers send drawing commands or save the current figures to a file,
 * and tree handlers rename, delete, paste and create files and folders on disk, keeping each
 * node's CacheNode Tag in step. Hovering a file node previews it in a drop-down, and
 * double-clicking loads it into the editor.
 */
using DirectoryCache;
using Forming;
using Grand;
using Snow;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
namespace ZhuangGouJian
{
    /// <summary>
    /// 构建编辑窗口
    /// </summary>
    public class AirNode : Form
    {
        /// <summary>
        /// Assigned only in AirNode_Load, so every toolbar handler that calls forming.Command
        /// depends on Load having run first.
        /// </summary>
        private Forming.Forming forming;                 // 绘图控件
        /// <summary>
        /// Null means a brand-new component. The internal constructor, the new button and a tree
        /// double-click set it. Load, the save handler and sure_Click branch on it.
        /// </summary>
        internal CiviFigureList CurrentFigureSet;        // 构件数据
        /// <summary>
        /// Read only in AirNode_Load, and only when CurrentFigureSet is null, to build the initial
        /// figure list.
        /// </summary>
        private IList<Point2d> ptList;                   // 空间点列集合
        private ToolStripDropDown dropDown;              // 树形控件随动窗口
        /// <summary>
        /// Created once and reused for every hover preview. Its entities are cleared whenever the
        /// drop-down closes.
        /// </summary>
        private Forming.Forming xlhForming = new Forming.Forming(); // 预览绘图控件
        private ToolStripControlHost host;               // 窗口载体
        /// <summary>
        /// Set true in ShowXLHDropDown and false in dropDown_Closed. It lets the hover handler skip
        /// reloading a preview that is already shown.
        /// </summary>
        private bool IsToolStrip = false;                // 标识随动窗口是否打开
        /// <summary>
        /// Set by ren_Click and read by Edit_Shua, which resets it to null when the rename is
        /// committed.
        /// </summary>
        private TreeNode clickTreeNode;                  // 操作树形节点

        /// <summary>
        /// 空的构建编辑器
        /// </summary>
        public AirNode()
        {
            // InitializeComponent must run before InitForm, because InitForm walks
            // toolStripDropDownButton3's designer-created items.
            InitializeComponent();
            InitForm();
        }

        /// <summary>
        /// 构建编辑器
        /// </summary>
        /// <param name="pts">空间点列集合</param>
        public AirNode(IList<Point2d> pts) : this()
        {
            // Only stores the points. AirNode_Load turns them into a CiviFigureList when no
            // existing component was given.
            ptList = pts;
        }
        /// <summary>
        /// 构建编辑器
        /// </summary>
        /// <param name="data">构建数据</param>
        internal AirNode(CiviFigureList data) : this()
        {
            // Runs after this(), so it overrides the null that InitForm put in CurrentFigureSet
            // and switches the form into edit-existing mode.
            CurrentFigureSet = data;

            // The frame outline is normalized before the first draw, the same call
            // numeric_Rebar_Change makes after changing widths.
            CurrentFigureSet.KuangFigure.Geometry.NormalizeOutline();
            // The title doubles as the component name: sure_Click copies it into the handed-over
            // Id and compares it with a resource string.
            this.Text = data.Id;
            XlhID.Text = data.Content;

            // In edit-existing mode, sure (its Click runs toolStripButton2_Click) is shown.
            // toolStripButton5 (runs sure_Click), toolStripButton7 and Update3dModel are hidden.
            sure.Visible = true;
            toolStripButton7.Visible = false;
            toolStripButton5.Visible = false;
            Update3dModel.Visible = false;
        }

        private void InitForm()
        {
            // Each material item gets the shared Paint handler and its index as Tag. Both the
            // paint switch and DropDownItemClicked read that Tag as an int.
            for (int i = 0; i < toolStripDropDownButton3.DropDownItems.Count; i++)
            {
                toolStripDropDownButton3.DropDownItems[i].Paint += new PaintEventHandler(toolStripDropDownButton3_Paint);
                toolStripDropDownButton3.DropDownItems[i].Tag = i;
            }
            // The save handler later compares this.Text with a resource entry to decide whether to
            // generate a default name.
            this.Text = StringTable.ResourceStrings.GetString(4976);
            // Resets to null so the public constructors start in new-component mode; the internal
            // constructor assigns it again afterwards.
            CurrentFigureSet = null;
        }

        #region 绘图事件
        /// <summary>
        /// 绘图结束后事件
        /// </summary>
        private void forming_EndDraw(FigureCollection f, Forming.Monitor m)
        {
            ((CiviFigureList)f).DrawLines(m);
        }
        /// <summary>
        /// 绘图开始时事件
        /// </summary>
        private void forming_StartDraw(FigureCollection f, Forming.Monitor m)
        {
        }
        #endregion

        #region 窗体事件
        private void AirNode_Load(object sender, EventArgs e)
        {
            // Shows the last width value the user accepted, which numeric_Rebar_Change stores as
            // ScaleDivisions.
            numeric_Rebar.Text = Properties.Settings.Default.ScaleDivisions.ToString();
            // An existing component keeps the serial code the internal constructor gave it.
            if (CurrentFigureSet == null)
                XlhID.Text = Properties.Settings.Default.AngleSetting;
            // int.MaxValue in either setting means no position was saved, and the designer's
            // CenterScreen start position is kept.
            if (Properties.Settings.Default.PositionX != int.MaxValue
                && Properties.Settings.Default.PositionY != int.MaxValue)
            {
                this.Location = new Point(Properties.Settings.Default.PositionX, Properties.Settings.Default.PositionY);
            }
            // Size and splitter width are restored unconditionally from settings written by
            // Form_Closing.
            this.Size = new Size(Properties.Settings.Default.Width, Properties.Settings.Default.Height);
            splitContainer1.SplitterDistance = Properties.Settings.Default.PanelWidth;

            // Hooked only after both boxes are filled from settings. Validated fires when a box
            // loses focus, which writes the edited value back.
            numeric_Rebar.Validated += new EventHandler(numeric_Rebar_Change);
            XlhID.Validated += new EventHandler(Xlh_Change);

            // Created in code rather than the designer, with EndDraw routed to forming_EndDraw,
            // which casts Entitys to CiviFigureList. Every assignment to Entitys in this form uses
            // that type.
            forming = new Forming.Forming();
            forming.EndDraw = forming_EndDraw;
            forming.StartDraw = forming_StartDraw;
            forming.Dock = DockStyle.Fill;
            forming.BackColor = System.Drawing.Color.Black;
            forming.TabIndex = 0;
            this.splitContainer1.Panel1.Controls.Add(forming);
            // An existing component is edited in place; otherwise a new list is built from ptList,
            // which may be null for the parameterless constructor.
            if (CurrentFigureSet != null)
                forming.Entitys = CurrentFigureSet;
            else
                forming.Entitys = new CiviFigureList(ptList);
            // ShowAll(0f) follows every replacement of Entitys in this form (here, the new button
            // and double-click).
            forming.ShowAll(0f);
            initTreeView();
        }
        /// <summary>
        /// Rebuilds the whole tree from CacheNode.LoadTree(null). Top-level entries become root
        /// nodes, and directory entries get one level of child nodes. Each node's Tag holds its
        /// CacheNode, which every tree handler casts. ImageList and nodes are cleared first so
        /// repeated calls do not duplicate entries.
        /// </summary>
        private void initTreeView()
        {
            Func<CacheNode, TreeNode> add = (n) =>
            {
                TreeNode node = new TreeNode();
                node.Text = n.GetName();
                node.Tag = n;
                return node;
            };
            List<CacheNode> dataNames = CacheNode.LoadTree(null);
            ImageList.Images.Clear();
            TreeView.Nodes.Clear();
            foreach (CacheNode B in dataNames)
            {
                TreeNode t = add(B);
                if (B.IsDirectory())
                {
                    B.Children.ForEach(F => t.Nodes.Add(add(F)));
                }
                TreeView.Nodes.Add(t);
            }
        }
        /// <summary>
        /// 指令按钮
        /// </summary>
        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            // Wired to toolStripButton4; starts the linked-polyline command in the drawing
            // control.
            forming.Command(DrawingCommands.DrawCommands2.DrawLinkedPolyline);
        }
        /// <summary>
        /// 指令按钮
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // Wired to the xg button. It previews and saves the current figures to a file under a
            // user-chosen name, then reloads the tree.
            CiviFigureList data = (CiviFigureList)(forming.Entitys);
            // 检查是否是首次新建节点
            string nodeName = this.Text;
            // A default name is generated only for a new component whose title still equals
            // resource entry 4996. Otherwise the title is offered as the name.
            if (CurrentFigureSet == null && this.Text == StringTable.ResourceStrings.GetString(4996))
            {
                nodeName = "构件";
                // The default number is the highest "page" captured by the regex plus one. For
                // example, matching files with pages 3 and 7 give pageCount 7 and the name "构件8".
                // A missing folder or no matches gives "构件2", because the count starts at 1.
                int pageCount = 1;
                string path = DrawingDefaults.DrawingSettings.AppFolder + StringTable.ResourceStrings.GetString(5024);
                if (Directory.Exists(path))
                {
                    Regex regex = new Regex(StringTable.ResourceStrings.GetString(5030));
                    DirectoryInfo dirInfo = new DirectoryInfo(path);
                    List<FileInfo> infos = dirInfo.GetFiles("*" + DrawingDefaults.DrawingSettings.DefaultLabel)
                        .Where(F => regex.IsMatch(F.Name)).ToList();
                    foreach (FileInfo info in infos)
                    {
                        Match m = regex.Match(info.Name);
                        // int.Parse throws unless the regex's page group captures only digits.
                        int page = int.Parse(m.Groups["page"].Value);
                        if (pageCount < page) pageCount = page;
                    }
                }
                nodeName += (pageCount + 1).ToString();
            }
            // 预览窗口
            AirNodePview xx = new AirNodePview(data.GetImg(140, 140), nodeName);
            DialogResult dr = xx.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                // A blank name shows a message and leaves before anything is written or the tree
                // is refreshed.
                if (string.IsNullOrEmpty(xx.Txt.Trim()))
                {
                    MessageBox.Show("请输入名称！");
                    return;
                }
                // Example: with SaveDir "A", different from resource 5106, the file goes to
                // AppFolder + resource 5100 + "A\" + name + DefaultLabel. The subfolder is created
                // first if needed.
                string fileName = DrawingDefaults.DrawingSettings.AppFolder + StringTable.ResourceStrings.GetString(5100);
                if (Properties.Settings.Default.SaveDir != StringTable.ResourceStrings.GetString(5106))
                {
                    fileName = fileName + Properties.Settings.Default.SaveDir + "\\";
                    if (!Directory.Exists(fileName))
                        Directory.CreateDirectory(fileName);
                }
                fileName = fileName + xx.Txt.Trim() + DrawingDefaults.DrawingSettings.DefaultLabel;
                // The stored 24x24 icon matches the ImageList image size. The serial code from
                // XlhID is written into Content before saving.
                data.Img = data.GetImg(24, 24);
                data.Content = XlhID.Text;
                data.SaveFile(fileName);
            }
            // The tree is reloaded so a newly saved file appears in it.
            xx.Dispose();
            initTreeView();
        }
        /// <summary>
        /// Wired to toolStripButton6, not toolStripButton5.
        /// </summary>
        private void toolStripButton5_Click(object sender, EventArgs e)
        {
            forming.Command(DrawingCommands.DrawCommands2.DrawFencePolyline);
        }
        /// <summary>
        /// Wired to toolStripButton1 in the designer.
        /// </summary>
        private void toolStripButton6_Click(object sender, EventArgs e)
        {
            forming.Command(DrawingCommands.DrawCommands2.DrawOffsetChain);
        }
        /// <summary>
        /// 新建
        /// </summary>
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            // Wired to Update3dModel. After this, CurrentFigureSet is non-null, so the save
            // handler no longer generates a default name.
            CurrentFigureSet = new CiviFigureList(null);
            if (CurrentFigureSet != null)
                forming.Entitys = CurrentFigureSet;
            else
                forming.Entitys = new CiviFigureList(null);
            forming.ShowAll(0f);
        }
        /// <summary>
        /// 材质分配
        /// </summary>
        private void toolStripDropDownButton3_Paint(object sender, PaintEventArgs e)
        {
            // Each item is painted over its content rectangle: a white fill, a label, and a
            // 2-pixel red polyline sample chosen by Tag 0–3. Any other Tag gets only the white
            // fill.
            Rectangle rt = ((ToolStripItem)sender).ContentRectangle;
            e.Graphics.FillRectangle(new SolidBrush(Color.White), rt);
            Point[] pts = null;
            Pen pen = new Pen(Color.Red, 2);
            switch ((int)((ToolStripItem)sender).Tag)
            {
                case 0:
                    pts = new Point[] { new Point(25, 10), new Point(59, 10) };
                    e.Graphics.DrawLines(pen, pts);
                    e.Graphics.DrawString("壳体", new Font("微软雅黑", 9.0f), Brushes.Black, new PointF(2, 6));
                    break;
                case 1:
                    pts = new Point[] { new Point(25, 5), new Point(57, 5), new Point(57, 18) };
                    e.Graphics.DrawLines(pen, pts);
                    e.Graphics.DrawString("骨　架", new Font("微软雅黑", 9.0f), Brushes.Black, new PointF(2, 6));
                    break;
                case 2:
                    pts = new Point[] { new Point(25, 15), new Point(57, 15), new Point(57, 10), new Point(45, 5) };
                    e.Graphics.DrawString("节点墙", new Font("微软雅黑", 9.0f), Brushes.Black, new PointF(2, 6));
                    e.Graphics.DrawLines(pen, pts);
                    break;
                case 3:
                    pts = new Point[] { new Point(25, 15), new Point(57, 15), new Point(57, 10), new Point(45, 10) };
                    e.Graphics.DrawString("节点门", new Font("微软雅黑", 9.0f), Brushes.Black, new PointF(2, 6));
                    e.Graphics.DrawLines(pen, pts);
                    break;
            }
        }
        /// <summary>
        /// 材质分配
        /// </summary>
        private void toolStripDropDownButton3_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Maps item index to offset value: 0 stays 0, while 1, 2 and 3 become 2, 3 and 4.
            // SetOffsetOnFigures then runs with that value.
            DrawingCommands.DrawCommands2.OffsetValue = (int)e.ClickedItem.Tag;
            if (DrawingCommands.DrawCommands2.OffsetValue > 0)
                DrawingCommands.DrawCommands2.OffsetValue++;
            forming.Command(DrawingCommands.DrawCommands2.SetOffsetOnFigures);
        }
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            // Wired to the sure button, which is visible only after the internal constructor has
            // set CurrentFigureSet. Setting DialogResult closes the form when it is shown modally.
            CurrentFigureSet.Content = XlhID.Text;
            this.DialogResult = DialogResult.OK;
        }
        private void toolStripButton2_Click_1(object sender, EventArgs e)
        {
            // Wired to toolStripButton2, the button with the "OK" text.
            forming.Command(DrawingCommands.DrawCommands2.DrawThreePointFigure);
        }
        private void numeric_Rebar_Change(object sender, EventArgs e)
        {
            // Runs on Validated. Only a first number from 0 to 200 is accepted; otherwise the box
            // keeps whatever was typed.
            CiviFigureList data = (CiviFigureList)(forming.Entitys);
            // 框架
            KuangFigure kuang = data.KuangFigure;
            if (kuang == null) return;
            // 采纳用户配置值
            List<int> list = Grand.Text.ToIntS(numeric_Rebar.Text);
            if (list == null) return;
            if (list[0] < 0 || list[0] > 200) return;
            // The box is rewritten with the parsed number. If it equals the first point's width,
            // nothing changes and nothing is saved.
            numeric_Rebar.Text = list[0].ToString();
            if (kuang.Geometry.Points[0].width == list[0])
                return;
            // 设置本壳层值
            for (int i = 0; i < kuang.Geometry.Points.Length; i++)
                kuang.Geometry.Points[i].width = (byte)list[0];
            kuang.Geometry.NormalizeOutline();
            // 保存用户参数
            Properties.Settings.Default.ScaleDivisions = list[0];
            Properties.Settings.Default.Save();
        }
        /// <summary>
        /// 对接魔盒
        /// </summary>
        private void sure_Click(object sender, EventArgs e)
        {
            // Wired to toolStripButton5. It needs an active drawing, a title other than resource
            // entry 5188, and a loaded component.
            SnowDraw form = DrawCommands.DrawCommands2.GetActiveDrawing();
            if (form == null || this.Text == StringTable.ResourceStrings.GetString(5188) || this.CurrentFigureSet == null) return;
            // 记录魔盒构建，稍后通知父窗体，触发关闭和魔盒建造
            DrawingDefaults.DrawingSettings.Figures = this.CurrentFigureSet.CopyFigure();
            DrawingDefaults.DrawingSettings.Figures.Content = XlhID.Text;
            DrawingDefaults.DrawingSettings.Figures.Id = this.Text;
            this.Close();
            form.Command(DrawCommands.DrawCommands2.DrawPolylineCommand, true);
        }
        private void toolStripButton7_Click(object sender, EventArgs e)
        {
            // Wired to toolStripButton7. The form closes before the scaled-polyline command starts
            // on the active drawing.
            SnowDraw form = DrawCommands.DrawCommands2.GetActiveDrawing();
            if (form == null) return;
            this.Close();
            form.Command(DrawCommands.DrawCommands2.DrawScaledPolyline, true);
        }
        void Xlh_Change(object sender, EventArgs e)
        {
            // Persists the serial code as AngleSetting, which AirNode_Load shows again for the
            // next new component.
            Properties.Settings.Default.AngleSetting = XlhID.Text;
            Properties.Settings.Default.Save();
        }
        private void toolStripButton8_Click(object sender, EventArgs e)
        {
            // Wired to PrApply.
            forming.Command(DrawingCommands.DrawCommands2.DrawLineFigure);
        }
        private void toolStripButton9_Click(object sender, EventArgs e)
        {
            // Wired to Backup.
            forming.Command(DrawingCommands.DrawCommands2.OffsetSelectedLines);
        }
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close. It writes real coordinates over the int.MaxValue sentinel, so
            // the next Load restores this position.
            Properties.Settings.Default.PositionX = this.Location.X;
            Properties.Settings.Default.PositionY = this.Location.Y;
            Properties.Settings.Default.Width = this.Size.Width;
            Properties.Settings.Default.Height = this.Size.Height;
            Properties.Settings.Default.PanelWidth = this.splitContainer1.SplitterDistance;
            Properties.Settings.Default.Save();
        }
        void form_AddNode(string a)
        {
            // Callback given to the drawing command by BzButton_Click. The selected text becomes
            // the title, which is then used as the save name and in sure_Click.
            this.Text = a;
        }
        void BzButton_Click(object sender, EventArgs e)
        {
            SnowDraw form = DrawCommands.DrawCommands2.GetActiveDrawing();
            if (form == null) return;
            // The callback is registered before the command starts, so the selection can deliver
            // its text back to form_AddNode.
            DrawCommands.DrawCommands2.PendingTextCallback = form_AddNode;
            form.Command(DrawCommands.DrawCommands2.SelectTextForCallback, true);
        }
        void dropDown_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Closing the preview empties its entities and clears the flag, so the next hover
            // always reloads.
            xlhForming.Clear();
            IsToolStrip = false;
        }
        void ShowXLHDropDown()
        {
            // The drop-down and its host are created once and reused. Only the position is
            // computed on each call.
            if (dropDown == null)
            {
                dropDown = new ToolStripDropDown();
                xlhForming.Size = new System.Drawing.Size(280, 280);
                host = new ToolStripControlHost(xlhForming);
                host.AutoSize = false;
                dropDown.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
                dropDown.Items.Add(host);
                dropDown.Closed += new ToolStripDropDownClosedEventHandler(dropDown_Closed);
            }
            Point p = TreeView.PointToScreen(new Point(TreeView.Left, TreeView.Top));
            // Shifts the 280-pixel preview 288 pixels left of the tree's point, leaving 8 pixels
            // between them, and 2 pixels up.
            p.X -= 288;
            p.Y -= 2;
            dropDown.Show(p);
            this.IsToolStrip = true;
        }
        void TreeView_NodeMouseHover(object sender, TreeNodeMouseHoverEventArgs e)
        {
            // Only file nodes are previewed. Hovering a folder node or a node without a Tag closes
            // an open preview instead.
            if (e.Node != null && e.Node.Tag != null)
            {
                CacheNode B = (CacheNode)e.Node.Tag;
                if (!B.IsDirectory())
                {
                    if (IsToolStrip)
                    {
                        if (xlhForming.Entitys.Equals(B.File))
                            return;
                    }
                    // The cached file's figures replace the preview's entities, then the drop-down
                    // opens and the view is fitted.
                    B.File.IsPrint = true;
                    // 存放图元
                    xlhForming.Entitys.Clear();
                    xlhForming.Entitys.AddRange(B.File.GetList());
                    // 展示图元
                    this.ShowXLHDropDown();
                    xlhForming.ShowAll(0f);
                    return;
                }
            }
            if (IsToolStrip)
                this.dropDown.Close();
        }
        void TreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A single right-click opens the menu at the click point without changing
            // SelectedNode. The menu handlers act on TreeView.SelectedNode.
            if (e.Button == MouseButtons.Right && e.Clicks == 1)
            {
                contextMenuStrip.Show(TreeView, e.Location);
            }
        }
        private void Edit_Shua(object sender, EventArgs e)
        {
            // A folder node from cre_Click still has a null RootPath. It sits at index 0 and is
            // removed here, because initTreeView rebuilds the tree once the folder exists.
            if (clickTreeNode != null && clickTreeNode.Tag != null && ((CacheNode)clickTreeNode.Tag).RootPath == null)
                TreeView.Nodes.RemoveAt(0);
            if (clickTreeNode != null)
            {
                // Strips the "[文件夹] " prefix before comparing, so typing it does not become part
                // of the name.
                string newName = NameBox.Text.Trim().Replace("[文件夹] ", "");
                CacheNode t = (CacheNode)clickTreeNode.Tag;
                if (t.GetName() == newName)
                    return;
                clickTreeNode.Text = newName;
                if (t.IsDirectory())
                {
                    // 新建文件夹
                    if (t.RootPath == null)
                    {
                        // New folders are always created under AppFolder + "\wwwroot\preset\", and
                        // the tree is then rebuilt from disk.
                        t.RootPath = DrawingDefaults.DrawingSettings.AppFolder + "\\wwwroot\\preset\\";
                        if (!Directory.Exists(t.RootPath + newName))
                            Directory.CreateDirectory(t.RootPath + newName);
                        initTreeView();
                    }
                    else
                    {
                        // An existing folder is renamed on disk from RootPath + old name to
                        // RootPath + new name.
                        DirectoryInfo info = new DirectoryInfo(t.RootPath + t.GetName());
                        info.MoveTo(t.RootPath + newName);
                    }
                    t.DirectoryName = newName;
                }
                else
                {
                    // A top-level file moves from its ModelName to RootPath + new name + resource
                    // suffix 5216. A file inside a folder has both paths built from the parent's
                    // RootPath and name with suffixes 5250 and 5236. Id and ModelName are updated
                    // after the move.
                    string newPath = t.RootPath + newName + StringTable.ResourceStrings.GetString(5216);
                    TreeNode pn = clickTreeNode.Parent;
                    string oldPath = t.File.ModelName;
                    if (pn != null)
                    {
                        CacheNode p = (CacheNode)pn.Tag;
                        newPath = p.RootPath + p.GetName() + "\\" + newName + StringTable.ResourceStrings.GetString(5250);
                        oldPath = p.RootPath + p.GetName() + "\\" + t.GetName() + StringTable.ResourceStrings.GetString(5236);
                    }
                    File.Move(oldPath, newPath);
                    t.File.Id = newName;
                    t.File.ModelName = newPath;
                }
                clickTreeNode.Tag = t;
            }
            // Hides and clears the edit box and drops the node reference, ending the rename.
            NameBox.Visible = false;
            NameBox.Text = "";
            clickTreeNode = null;
        }
        /// <summary>
        /// Starts an inline rename. NameBox is placed over the selected node and focused, and
        /// Edit_Shua commits when the box loses focus or Enter is pressed.
        /// </summary>
        private void ren_Click(object sender, EventArgs e)
        {
            clickTreeNode = TreeView.SelectedNode;
            if (clickTreeNode == null || clickTreeNode.Tag == null) return;
            NameBox.LostFocus += new EventHandler(Edit_Shua);
            CacheNode B = (CacheNode)clickTreeNode.Tag;
            NameBox.Visible = true;
            NameBox.Width = TreeView.Width - 26;
            NameBox.TabIndex = 1;
            // The box sits 25 pixels in and 1 pixel below the node's top, with width equal to the
            // tree width minus 26.
            Point p = new Point(0, clickTreeNode.Bounds.Y);
            NameBox.Text = B.GetName();
            NameBox.Location = new Point(p.X + 25, p.Y + 1);
            NameBox.Focus();
        }
        private void del_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.TreeNode t = TreeView.SelectedNode;
            if (t == null || t.Tag == null) return;
            CacheNode B = (CacheNode)t.Tag;
            // Only folders ask for confirmation. The dialog is owned by the first open, undisposed
            // AirNode, and Directory.Delete with true removes all contents.
            if (B.IsDirectory())
            {
                Form f = null;
                foreach (Form c in Application.OpenForms)
                {
                    if (c is AirNode && !c.IsDisposed)
                    {
                        f = c;
                        break;
                    }
                }
                if (MessageBox.Show(f, "确定删除文件夹【" + B.DirectoryName + "】吗?\r\n删除后不可恢复！", "提示", MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return;
                }
                Directory.Delete(B.RootPath + B.DirectoryName, true);
            }
            else
                File.Delete(B.File.ModelName);
            // Child nodes are removed from their parent and root nodes from the tree, with no
            // reload from disk.
            if (t.Parent != null)
            {
                t.Parent.Nodes.Remove(t);
            }
            else
                TreeView.Nodes.Remove(t);
        }
        private void paste_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.IDataObject iData = Clipboard.GetDataObject();
            // Only file-drop clipboard data is pasted, such as what CopyCPath_Click puts there.
            if (iData.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
            {
                System.Windows.Forms.TreeNode t = TreeView.SelectedNode;
                if (t == null || t.Tag == null) return;
                CacheNode B = (CacheNode)t.Tag;
                // A folder node pastes inside that folder, while a file node pastes into the
                // directory given by its RootPath.
                string path = B.RootPath;
                if (B.IsDirectory())
                {
                    path = path + B.DirectoryName + "\\";
                }
                string[] ss = (string[])iData.GetData(DataFormats.FileDrop);
                handlePaste(ss, path);
            }
        }
        private void handlePaste(string[] paths, string path)
        {
            // Null or empty input returns early. AppFolder is created if missing before the files
            // are copied, and the tree is then rebuilt.
            if (paths == null || paths.Length == 0) return;
            // 首次建立零部件目录
            if (!Directory.Exists(DrawingDefaults.DrawingSettings.AppFolder))
                Directory.CreateDirectory(DrawingDefaults.DrawingSettings.AppFolder);
            CiviFigureList.CopyFiles(paths, path);
            initTreeView();
        }
        private void CopyCPath_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.TreeNode t = TreeView.SelectedNode;
            if (t == null || t.Tag == null) return;
            CacheNode B = (CacheNode)t.Tag;
            string path = "";
            if (B.IsDirectory()) path = B.RootPath + B.DirectoryName;
            else
            {
                path = B.File.ModelName;
            }
            // The single path goes onto the clipboard as a file-drop list, the format paste_Click
            // checks for.
            StringCollection ss = new StringCollection();
            ss.Add(path);
            Clipboard.SetFileDropList(ss);
        }
        private void ck_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.TreeNode t = TreeView.SelectedNode;
            if (t == null || t.Tag == null) return;
            CacheNode B = (CacheNode)t.Tag;
            // 打开目录
            System.Diagnostics.Process.Start(B.RootPath + B.DirectoryName);
        }
        private void cre_Click(object sender, EventArgs e)
        {
            // Inserts an unsaved folder node at the top, whose CacheNode has only a name and a
            // null RootPath. It is selected and renaming starts at once; Edit_Shua creates the
            // folder on disk.
            System.Windows.Forms.TreeNode N = new System.Windows.Forms.TreeNode("新建文件夹");
            CacheNode D = new CacheNode() { DirectoryName = "新建文件夹" };
            N.Tag = D;
            TreeView.Nodes.Insert(0, N);
            TreeView.SelectedNode = TreeView.Nodes[0];
            ren_Click(null, null);
        }
        private void NameBoxPressEnter(object sender, KeyPressEventArgs e)
        {
            // Enter commits the rename the same way losing focus does.
            if (e.KeyChar == '\r' && clickTreeNode != null && clickTreeNode.Tag != null)
            {
                Edit_Shua(null, null);
            }
        }
        private void TreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            System.Windows.Forms.TreeNode t = e.Node;
            if (t == null || t.Tag == null) return;
            CacheNode B = (CacheNode)t.Tag;
            // Folder nodes are ignored; only file nodes load into the editor.
            if (B.IsDirectory()) return;
            // Editing works on B.File.CopyFigure(), not on the cached B.File. Title and serial code come
            // from the loaded component.
            CurrentFigureSet = B.File.CopyFigure();
            // The previous collection is emptied before the copy is assigned, and the view is then
            // refitted.
            forming.Entitys.Clear();
            forming.Entitys = CurrentFigureSet;
            forming.ShowAll(0f);
            this.Text = B.GetName();
            XlhID.Text = CurrentFigureSet.Content;
        }
        private void TreeView_DragDrop(object sender, DragEventArgs e)
        {
            // Dropped paths are collected. When the drop lands on a folder node or a child node,
            // directories are removed from the list, and i-- keeps the index right after each
            // RemoveAt.
            List<string> dropFiles = ((string[])e.Data.GetData(DataFormats.FileDrop)).ToList();
            Point cp = TreeView.PointToClient(new Point(e.X, e.Y));
            TreeNode dropNode = TreeView.GetNodeAt(cp);
            string webpath = DrawingDefaults.DrawingSettings.AppFolder + StringTable.ResourceStrings.GetString(5356);
            if (dropNode != null)
            {
                if (((CacheNode)dropNode.Tag).IsDirectory() || dropNode.Parent != null)
                {
                    for (int i = 0; i < dropFiles.Count; i++)
                    {
                        if (Directory.Exists(dropFiles[i])) dropFiles.RemoveAt(i--);
                    }
                }
            }
            // Files are always copied to AppFolder + resource 5356, whichever node they land on.
            handlePaste(dropFiles.ToArray(), webpath);
        }
        private void TreeView_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted, as a copy. AllowDrop is enabled on the tree in the
            // designer.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // Disposes the designer container that owns ImageList and contextMenuStrip.
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout. Several Click handlers are named after other buttons: xg runs
        /// toolStripButton1_Click, sure runs toolStripButton2_Click, toolStripButton5 runs
        /// sure_Click, Update3dModel runs toolStripButton3_Click, toolStripButton6 runs
        /// toolStripButton5_Click, and toolStripButton1 runs toolStripButton6_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AirNode));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.NameBox = new System.Windows.Forms.TextBox();
            this.TreeView = new System.Windows.Forms.TreeView();
            this.ImageList = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.xg = new System.Windows.Forms.ToolStripButton();
            this.bz = new System.Windows.Forms.ToolStripButton();
            this.sure = new System.Windows.Forms.ToolStripButton();
            this.Update3dModel = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton7 = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.numeric_Rebar = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownButton3 = new System.Windows.Forms.ToolStripDropDownButton();
            this.ctl0 = new System.Windows.Forms.ToolStripMenuItem();
            this.ctl1 = new System.Windows.Forms.ToolStripMenuItem();
            this.ctl2 = new System.Windows.Forms.ToolStripMenuItem();
            this.ctl3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.XlhID = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.PrApply = new System.Windows.Forms.ToolStripButton();
            this.Backup = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.del = new System.Windows.Forms.ToolStripMenuItem();
            this.ren = new System.Windows.Forms.ToolStripMenuItem();
            this.paste = new System.Windows.Forms.ToolStripMenuItem();
            this.CopyCPath = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.cre = new System.Windows.Forms.ToolStripMenuItem();
            this.ck = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 28);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.NameBox);
            this.splitContainer1.Panel2.Controls.Add(this.TreeView);
            this.splitContainer1.Size = new System.Drawing.Size(624, 515);
            this.splitContainer1.SplitterDistance = 483;
            this.splitContainer1.TabIndex = 0;
            // 
            // NameBox
            // 
            this.NameBox.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.NameBox.Location = new System.Drawing.Point(0, 1);
            this.NameBox.Name = "NameBox";
            this.NameBox.Size = new System.Drawing.Size(137, 26);
            this.NameBox.TabIndex = 4;
            this.NameBox.Visible = false;
            this.NameBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NameBoxPressEnter);
            // 
            // TreeView
            // 
            this.TreeView.AllowDrop = true;
            this.TreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TreeView.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TreeView.ItemHeight = 22;
            this.TreeView.Location = new System.Drawing.Point(0, 0);
            this.TreeView.Name = "TreeView";
            this.TreeView.Size = new System.Drawing.Size(137, 515);
            this.TreeView.TabIndex = 1;
            this.TreeView.NodeMouseHover += new System.Windows.Forms.TreeNodeMouseHoverEventHandler(this.TreeView_NodeMouseHover);
            this.TreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.TreeView_NodeMouseClick);
            this.TreeView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.TreeView_NodeMouseDoubleClick);
            this.TreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.TreeView_DragDrop);
            this.TreeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.TreeView_DragEnter);
            // 
            // ImageList
            // 
            this.ImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ImageList.ImageSize = new System.Drawing.Size(24, 24);
            this.ImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.xg,
            this.bz,
            this.sure,
            this.Update3dModel,
            this.toolStripButton7,
            this.toolStripLabel1,
            this.numeric_Rebar,
            this.toolStripSeparator3,
            this.toolStripDropDownButton3,
            this.toolStripButton4,
            this.toolStripButton6,
            this.toolStripButton1,
            this.toolStripSeparator1,
            this.toolStripLabel2,
            this.XlhID,
            this.toolStripSeparator2,
            this.PrApply,
            this.Backup,
            this.toolStripButton2,
            this.toolStripButton5});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(624, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // xg
            // 
            this.xg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.xg.Image = ((System.Drawing.Image)(resources.GetObject("xg.Image")));
            this.xg.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.xg.Name = "xg";
            this.xg.Size = new System.Drawing.Size(23, 22);
            this.xg.Text = "toolStripButton1";
            this.xg.ToolTipText = "新构件";
            this.xg.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // bz
            // 
            this.bz.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bz.Image = global::ZhuangGouJian.Properties.Resources.ToolBitmap07();
            this.bz.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bz.Name = "bz";
            this.bz.Size = new System.Drawing.Size(23, 22);
            this.bz.Text = "构件3D";
            this.bz.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bz.ToolTipText = "自定义态势模型";
            this.bz.Click += new System.EventHandler(this.BzButton_Click);
            // 
            // sure
            // 
            this.sure.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.sure.Image = ((System.Drawing.Image)(resources.GetObject("sure.Image")));
            this.sure.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sure.Name = "sure";
            this.sure.Size = new System.Drawing.Size(23, 22);
            this.sure.Text = "toolStripButton2";
            this.sure.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.sure.ToolTipText = "保存至构建库";
            this.sure.Visible = false;
            this.sure.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // Update3dModel
            // 
            this.Update3dModel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.Update3dModel.Image = ((System.Drawing.Image)(resources.GetObject("Update3dModel.Image")));
            this.Update3dModel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Update3dModel.Name = "Update3dModel";
            this.Update3dModel.Size = new System.Drawing.Size(23, 22);
            this.Update3dModel.Text = ".";
            this.Update3dModel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.Update3dModel.ToolTipText = "刷新 3D-模型 缓存文件";
            this.Update3dModel.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // toolStripButton7
            // 
            this.toolStripButton7.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton7.Image = global::ZhuangGouJian.Properties.Resources.修改;
            this.toolStripButton7.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton7.Name = "toolStripButton7";
            this.toolStripButton7.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton7.Text = "3D预览";
            this.toolStripButton7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripButton7.ToolTipText = "3D 构件预览";
            this.toolStripButton7.Click += new System.EventHandler(this.toolStripButton7_Click);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(44, 22);
            this.toolStripLabel1.Text = "钢筋：";
            // 
            // numeric_Rebar
            // 
            this.numeric_Rebar.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.numeric_Rebar.Name = "numeric_Rebar";
            this.numeric_Rebar.Size = new System.Drawing.Size(40, 25);
            this.numeric_Rebar.Text = "6";
            this.numeric_Rebar.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numeric_Rebar.ToolTipText = "钢筋数量";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripDropDownButton3
            // 
            this.toolStripDropDownButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton3.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctl0,
            this.ctl1,
            this.ctl2,
            this.ctl3});
            this.toolStripDropDownButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton3.Image")));
            this.toolStripDropDownButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton3.Name = "toolStripDropDownButton3";
            this.toolStripDropDownButton3.Size = new System.Drawing.Size(69, 22);
            this.toolStripDropDownButton3.Text = "选择材质";
            this.toolStripDropDownButton3.ToolTipText = "选择构造层材质";
            this.toolStripDropDownButton3.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripDropDownButton3_DropDownItemClicked);
            // 
            // ctl0
            // 
            this.ctl0.Name = "ctl0";
            this.ctl0.Size = new System.Drawing.Size(68, 22);
            // 
            // ctl1
            // 
            this.ctl1.Name = "ctl1";
            this.ctl1.Size = new System.Drawing.Size(68, 22);
            // 
            // ctl2
            // 
            this.ctl2.Name = "ctl2";
            this.ctl2.Size = new System.Drawing.Size(68, 22);
            // 
            // ctl3
            // 
            this.ctl3.Name = "ctl3";
            this.ctl3.Size = new System.Drawing.Size(68, 22);
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton4.Image = global::ZhuangGouJian.Properties.Resources.自由画;
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton4.Text = "toolStripButton4";
            this.toolStripButton4.ToolTipText = "缩放";
            this.toolStripButton4.Click += new System.EventHandler(this.toolStripButton4_Click);
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton6.Image = global::ZhuangGouJian.Properties.Resources.ToolBitmap15();
            this.toolStripButton6.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton6.Text = "toolStripButton6";
            this.toolStripButton6.ToolTipText = "旋转";
            this.toolStripButton6.Click += new System.EventHandler(this.toolStripButton5_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = global::ZhuangGouJian.Properties.Resources.ToolBitmap16();
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "toolStripButton1";
            this.toolStripButton1.ToolTipText = "镜像";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton6_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(53, 22);
            this.toolStripLabel2.Text = "编　码：";
            // 
            // XlhID
            // 
            this.XlhID.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.XlhID.Name = "XlhID";
            this.XlhID.Size = new System.Drawing.Size(60, 25);
            this.XlhID.Text = "00000000";
            this.XlhID.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // PrApply
            // 
            this.PrApply.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.PrApply.Image = ((System.Drawing.Image)(resources.GetObject("PrApply.Image")));
            this.PrApply.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.PrApply.Name = "PrApply";
            this.PrApply.Size = new System.Drawing.Size(23, 22);
            this.PrApply.Text = "设置墙";
            this.PrApply.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.PrApply.ToolTipText = "设置激活房间配置信息";
            this.PrApply.Click += new System.EventHandler(this.toolStripButton8_Click);
            // 
            // Backup
            // 
            this.Backup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.Backup.Image = ((System.Drawing.Image)(resources.GetObject("Backup.Image")));
            this.Backup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Backup.Name = "Backup";
            this.Backup.Size = new System.Drawing.Size(23, 22);
            this.Backup.Text = "备份";
            this.Backup.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.Backup.ToolTipText = "备份当前构件";
            this.Backup.Click += new System.EventHandler(this.toolStripButton9_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton2.Text = "OK";
            this.toolStripButton2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripButton2.ToolTipText = "应用";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click_1);
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton5.Image = global::ZhuangGouJian.Properties.Resources.ToolBitmap14();
            this.toolStripButton5.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton5.Text = "toolStripButton5";
            this.toolStripButton5.ToolTipText = "平移";
            this.toolStripButton5.Click += new System.EventHandler(this.sure_Click);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.del,
            this.ren,
            this.paste,
            this.CopyCPath,
            this.toolStripSeparator4,
            this.cre,
            this.ck});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(149, 142);
            // 
            // del
            // 
            this.del.ForeColor = System.Drawing.Color.Red;
            this.del.Name = "del";
            this.del.Size = new System.Drawing.Size(148, 22);
            this.del.Text = "删除至回收站";
            this.del.Click += new System.EventHandler(this.del_Click);
            // 
            // ren
            // 
            this.ren.Name = "ren";
            this.ren.Size = new System.Drawing.Size(148, 22);
            this.ren.Text = "重命名";
            this.ren.Click += new System.EventHandler(this.ren_Click);
            // 
            // paste
            // 
            this.paste.Name = "paste";
            this.paste.Size = new System.Drawing.Size(148, 22);
            this.paste.Text = "粘贴";
            this.paste.Click += new System.EventHandler(this.paste_Click);
            // 
            // CopyCPath
            // 
            this.CopyCPath.Name = "CopyCPath";
            this.CopyCPath.Size = new System.Drawing.Size(148, 22);
            this.CopyCPath.Text = "复制本构件路径";
            this.CopyCPath.Click += new System.EventHandler(this.CopyCPath_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(145, 6);
            // 
            // cre
            // 
            this.cre.Name = "cre";
            this.cre.Size = new System.Drawing.Size(148, 22);
            this.cre.Text = "创建文件夹";
            this.cre.Click += new System.EventHandler(this.cre_Click);
            // 
            // ck
            // 
            this.ck.Name = "ck";
            this.ck.Size = new System.Drawing.Size(148, 22);
            this.ck.Text = "查看构建文件夹";
            this.ck.Click += new System.EventHandler(this.ck_Click);
            // 
            // AirNode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(624, 543);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.splitContainer1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "构件编辑器";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "构件编辑器";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Load += new System.EventHandler(this.AirNode_Load);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Owns the components created with it and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ImageList ImageList;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton3;
        private System.Windows.Forms.ToolStripMenuItem ctl0;
        private System.Windows.Forms.ToolStripMenuItem ctl1;
        private System.Windows.Forms.ToolStripMenuItem ctl2;
        private System.Windows.Forms.ToolStripButton sure;
        private System.Windows.Forms.ToolStripButton xg;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.ToolStripButton toolStripButton6;
        private System.Windows.Forms.ToolStripButton Update3dModel;
        private System.Windows.Forms.ToolStripButton PrApply;
        /// <summary>
        /// Holds the width value, 0 to 200, applied to every frame point by numeric_Rebar_Change.
        /// </summary>
        private System.Windows.Forms.ToolStripTextBox numeric_Rebar;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        /// <summary>
        /// Holds the serial code, saved into Content and persisted as AngleSetting.
        /// </summary>
        private System.Windows.Forms.ToolStripTextBox XlhID;
        private System.Windows.Forms.ToolStripButton toolStripButton7;
        private System.Windows.Forms.ToolStripMenuItem ctl3;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripButton toolStripButton8Placeholder_unused_guard = null;
        private System.Windows.Forms.ToolStripButton Backup;
        private System.Windows.Forms.ToolStripButton toolStripButton5;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton bz;
        private System.Windows.Forms.TreeView TreeView;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem del;
        private System.Windows.Forms.ToolStripMenuItem ren;
        private System.Windows.Forms.ToolStripMenuItem paste;
        private System.Windows.Forms.ToolStripMenuItem CopyCPath;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem ck;
        /// <summary>
        /// Hidden edit box placed over a tree node during inline rename.
        /// </summary>
        private System.Windows.Forms.TextBox NameBox;
        private System.Windows.Forms.ToolStripMenuItem cre;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
    }
}
