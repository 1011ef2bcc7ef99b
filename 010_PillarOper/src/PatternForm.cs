/*
 * Builds column cross-section shapes from drawing entities, lists them in ShapeTreeView, and edits
 * the selected one on the forming1 canvas next to a property grid. A capture runs one of two ways.
 * With IsCAD set, it selects entities through Grand.CAD automation. Otherwise it clears the static
 * collectors, disables itself, sends a WM_USER+5 request code to PickedForm, and pumps DoEvents
 * until WndProc gets a reply that re-enables it; meanwhile the static Add* methods fill
 * mOriginalSet, ZhuBiaoList, Layers or Layers2. ShiBie or ShiBie2 turns a captured set into a
 * Shape, and ShiBieZhu merges it into ShapeWare.ShapeWareSet and the tree. The Shape constructor
 * opens a reduced editing variant.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Forming;
using Grand;
using System.Reflection;
using System.IO;
using PillarOper.Dist;

namespace PillarOper
{
    public partial class PatternForm : Form
    {
        /// <summary>
        /// Base of the Win32 private message range. WM_USER+5 is used both for requests sent to
        /// PickedForm and for the replies handled in WndProc; WM_USER+6 is only received.
        /// </summary>
        const int WM_USER = 0x0400;
        /// <summary>
        /// GetWindow commands used in WndProc to walk a window's children: GW_CHILD gets the first
        /// child, and GW_HWNDNEXT steps to the next sibling.
        /// </summary>
        const int GW_CHILD = 5;
        const int GW_HWNDNEXT = 2;

        /// <summary>
        /// true为直接读取图形
        /// </summary>
        static bool IsCAD = false;
        /// <summary>
        /// Set by every constructor, so it always refers to the most recently created instance,
        /// whichever variant that was.
        /// </summary>
        internal static PatternForm patternForm = null;
        /// <summary>
        /// Set to true by ShiBieZhu after it adds or replaces a shape, and reset to false when the
        /// user picks another tree node. propertyGrid1_PropertyValueChanged reads it to decide
        /// whether an edited start elevation becomes the new default.
        /// </summary>
        static bool IsSiBie = false;
        /// <summary>
        /// Bounds of the last non-edit form, saved when it closes. Because the field is static, the
        /// next non-edit form opened in the same process gets these bounds in PatternForm_Load.
        /// </summary>
        static Nullable<Rectangle> QRECT = null;
        /// <summary>
        /// Only the two main constructors create this; the edit constructor leaves it null, so
        /// every use checks for null first.
        /// </summary>
        OperationManage OperManage;
        /// <summary>
        /// True only for forms built by the Shape constructor. It skips saving settings on close
        /// and shows the passed shape on load.
        /// </summary>
        bool IsEdit;
        /// <summary>
        /// Window that receives the WM_USER+5 requests. It is IntPtr.Zero unless the IntPtr
        /// constructor was used.
        /// </summary>
        IntPtr PickedForm;
        /// <summary>
        /// Default elevations for recognized shapes that come back with both mStart and mEnd at 0.
        /// The starting pair 1 and -1 fails the Bao_Start &lt; Bao_End test, so no default is
        /// applied until the property grid sets both values.
        /// </summary>
        internal static int Bao_Start = 1;
        internal static int Bao_End = -1;
        /// <summary>
        /// Non-null only while a drawing capture is pending. AddLine, AddPolyline and AddDim write
        /// into it without checking, so they must only be called during such a capture.
        /// </summary>
        static ZOriginalSet mOriginalSet = null;
        /// <summary>
        /// Receives texts from AddText only while mOriginalSet is null, which is the column-table
        /// request made by ZhuBiao.
        /// </summary>
        static List<DistiGrid.CTEXT> ZhuBiaoList = null;
        /// <summary>
        /// Non-null only while a layer pick is pending. AddLayer and AddLayer2 drop names when
        /// their list is null.
        /// </summary>
        static List<string> Layers = null;
        static List<string> Layers2 = null;

        /// <summary>
        /// Tree grouping mode passed to LoadTreeView: 0, 1 or 2, set by the three sort handlers. It
        /// is static, so the mode carries over to later instances, and only mode 2 shows the 设置标高
        /// menu item.
        /// </summary>
        static int ShapeTreeView_Mode = 0;
        
        /// <summary>
        /// The stored size is "width,height". "-1,-1" (the default) keeps the normal state, any 0
        /// part maximizes (FormClosing writes "0,0" for a maximized window), and anything else
        /// becomes the size: "800,600" gives 800x600. A stored value without a comma or with
        /// non-integer parts throws in Split indexing or int.Parse.
        /// </summary>
        public PatternForm()
        {
            PickedForm = IntPtr.Zero;
            InitializeComponent();
            string bounds = ConfigKeeper.GetValue<string>("PatternForm_Bounds", "-1,-1");
            string[] s = bounds.Split(',');
            Size size = new Size(int.Parse(s[0]), int.Parse(s[1]));
            if (size.Width == -1 || size.Height == -1)
            {
                this.WindowState = FormWindowState.Normal;
            }
            else if (size.Width == 0 || size.Height == 0)
            {
                this.WindowState = FormWindowState.Maximized;
            }
            else
            {
                this.Size = size;
            }
            // The undo manager wraps the canvas. The mouse-down jig type tells the canvas which
            // PillarVert jig handles mouse-down input.
            OperManage = new OperationManage(forming1);
            forming1.MouseDownJig = typeof(PillarVert.MouseDownSideJig);

            // Shows the static zoom as it is now; the IntPtr constructor reloads it from config
            // and writes it again.
            BiliBox.Text = ZOriginalSet.Zoom.ToString();
            ShapeTreeView.DrawMode = TreeViewDrawMode.OwnerDrawText;
            patternForm = this;
        }
        /// <summary>
        /// Runs the default constructor first, then restores the zoom from config (default 0.25).
        /// It adds three status-strip items at indexes 0 to 2 (stay-on-top checkbox, direct-CAD
        /// checkbox, quick-create button) and the diameter combo.
        /// </summary>
        public PatternForm(IntPtr form)
            : this()
        {
            PickedForm = form;
            ZOriginalSet.Zoom = ConfigKeeper.GetValue<double>("ZOriginalSet_Zoom", 0.25);
            BiliBox.Text = ZOriginalSet.Zoom.ToString();
            ShapeTreeView.DrawMode = TreeViewDrawMode.OwnerDrawText;
            patternForm = this;
            // The stay-on-top preference is read from config and applied to TopMost right after
            // the host is inserted; TopcheckBox_CheckedChanged saves it back.
            CheckBox tbtn1 = new CheckBox();
            tbtn1.Checked = ConfigKeeper.GetValue<bool>("PatternForm_TopMost", false);
            tbtn1.Text = "保持窗口在顶端(&E)";
            tbtn1.CheckedChanged += new EventHandler(TopcheckBox_CheckedChanged);
            //添加toolstrip控件
            ToolStripControlHost tsh1 = new ToolStripControlHost(tbtn1);
            statusStrip1.Items.Insert(0, tsh1);
            this.TopMost = tbtn1.Checked;

            CheckBox tbtn2 = new CheckBox();
            // IsCAD is static, so the checkbox starts from the value chosen in an earlier instance
            // rather than from config.
            tbtn2.Checked = IsCAD;
            tbtn2.Text = "直接读取CAD图形(&C)";
            tbtn2.CheckedChanged += new EventHandler(CADcheckBox_CheckedChanged);
            //添加toolstrip控件
            ToolStripControlHost tsh2 = new ToolStripControlHost(tbtn2);
            statusStrip1.Items.Insert(1, tsh2);

            // Opens the single QuickForm through tbutton1_Click.
            ToolStripButton tbtn3 = new ToolStripButton();
            tbtn3.Image = PillarOper.Properties.Resources.Quick;
            tbtn3.ToolTipText = "快速创建";
            tbtn3.Click += new System.EventHandler(tbutton1_Click);
            statusStrip1.Items.Insert(2, tbtn3);

            Add_diamComBox();

        }

        /// <summary>
        /// Its text is read by the steel-placing buttons through Helper.GetJbZj, and it is written
        /// by SetSteelText and by WM_USER+6 replies.
        /// </summary>
        DiamComBox diamComBox;
        /// <summary>
        /// Created on the first template-button click and reused afterwards.
        /// 添加柱ToolStripMenuItem_Click reloads its file list.
        /// </summary>
        ListComboBox mListComboBox;
        /// <summary>
        /// Hosts the combo at index 0 of toolStrip3 with a width of 70. In the edit constructor it
        /// is added after the untagged items are pruned, because the host has no Tag and would
        /// otherwise be removed.
        /// </summary>
        void Add_diamComBox()
        {
            diamComBox = new DiamComBox();
            ToolStripControlHost tsh = new ToolStripControlHost(diamComBox);
            tsh.Width = 70;
            toolStrip3.Items.Insert(0, tsh);
        }
        /// <summary>
        /// Keeps one QuickForm, owned by this form. A new one is made only when none exists or the
        /// old one was disposed; otherwise the click does nothing.
        /// </summary>
        void tbutton1_Click(object sender, EventArgs e)
        {
            if (QuickForm.Quick == null || QuickForm.Quick.IsDisposed)
            {
                QuickForm.Quick = new QuickForm(this);
                QuickForm.Quick.Show(this);
            }
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="shape"></param>
        public PatternForm(Shape shape)
        {
            // The edit constructor does not chain to this(), so OperManage stays null, no
            // status-strip items are added, and the saved size and zoom are not restored. It
            // removes the top tool strip and the tree panel and leaves the canvas and grid.
            PickedForm = IntPtr.Zero;
            IsEdit = true;
            ShowInTaskbar = false;
            ShowIcon = false;
            InitializeComponent();
            patternForm = this;
            this.Text = "编辑";
            // toolStrip1 is detached and disposed; any toolStrip1 handler that fires later would
            // not exist in this mode.
            this.Controls.Remove(toolStrip1);
            toolStrip1.Dispose();

            ShapeTreeView.Parent.Controls.Remove(ShapeTreeView);
            ShapeTreeView.Dispose();
            // The grid is moved into splitContainer1.Panel1 before splitContainer2 is disposed,
            // because disposing a control also disposes the controls it still contains.
            propertyGrid1.Parent = splitContainer1.Panel1;
            this.Controls.Remove(splitContainer2);
            splitContainer2.Dispose();

            //删除多余的按钮
            for (int i = toolStrip3.Items.Count - 1; i >= 0; --i)
            {
                // Only items whose designer Tag is "1" stay: the stirrup, angle, sleeve, tie,
                // lead, hook and LT buttons and one separator. The add-bar, support, line-select
                // and arc buttons have no Tag and are removed. Iterating from the end keeps
                // RemoveAt from shifting items not yet visited.
                if (toolStrip3.Items[i].Tag == null)
                {
                    toolStrip3.Items.RemoveAt(i);
                }
            }
            Add_diamComBox();
            //加入完成按钮
            ToolStripButton item = new ToolStripButton("完成");
            // The 完成 button closes the form with DialogResult.OK through SavaeAndClose, so a
            // ShowDialog caller can tell completion from a plain close.
            toolStrip3.Items.Add(item);
            item.Click += new EventHandler(SavaeAndClose);

            // Builds the shape's view data before the canvas gets it; PatternForm_Load then calls
            // ShowAll because IsEdit is set.
            shape.CreatorView();
            forming1.Entitys = shape;
        }
        void SavaeAndClose(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Called from outside while a drawing capture is pending. Like AddPolyline and AddDim, it
        /// needs mOriginalSet to be non-null.
        /// </summary>
        public static void AddLine(string layer, int color, Point2d sp, Point2d ep)
        {
            mOriginalSet.Add(new ZLine(layer, color, sp, ep));
        }
        public static void AddPolyline(string layer, int color, bool closed, double width, IList<Point2d> points, IList<double> bulges)
        {
            mOriginalSet.Add(new ZPolyline(layer, color, closed, width, points, bulges));
        }
        /// <summary>
        /// Routes text by the pending request. During a drawing capture it becomes a ZText in
        /// mOriginalSet; during a column-table request only the text, point, width and height go to
        /// ZhuBiaoList; otherwise it is dropped.
        /// </summary>
        public static void AddText(string layer, int color, string text, Point2d mPoint, double angle, double width, double height, int alignment = 0)
        {
            if (mOriginalSet != null)
            {
                mOriginalSet.Add(new ZText(layer, color, text, mPoint, angle, width, height, alignment));
                return;
            }
            if (ZhuBiaoList != null)
            {
                ZhuBiaoList.Add(new DistiGrid.CTEXT(text, mPoint, width, height));
            }
        }
        /// <summary>
        /// Circles are dropped when no drawing capture is pending.
        /// </summary>
        public static void AddCircle(Point2d pt, double r)
        {
            if (mOriginalSet != null)
            {
                mOriginalSet.Add(new ZCircle(pt, r));
            }
        }
        /// <summary>
        /// Fence polygon for ShiBie2. The other side can set it during a request through SetBound,
        /// or the direct-CAD path sets it itself. ShiBie2 later overwrites the vertices in place
        /// with shifted and scaled coordinates.
        /// </summary>
        static Point2d[] _Bians = null;
        /// <summary>
        /// 设置识别区域
        /// </summary>
        /// <param name="pts"></param>
        public static void SetBound(Point2d[] pts)
        {
            _Bians = pts;
        }
        /// <summary>
        /// Requires a pending drawing capture, like AddLine.
        /// </summary>
        public static void AddDim(string layer, int color, bool isR, double zoom, double textHeight, double lenght, string textOverride, Point2d[] dimPoint, double angle)
        {
            mOriginalSet.Add(new ZDimension(layer, color, isR, zoom, textHeight, lenght, textOverride, dimPoint, angle));
        }
        /// <summary>
        /// Fills Layers only during the toolStripButton15 request. Unlike the direct-CAD path,
        /// repeated names are not removed here.
        /// </summary>
        public static void AddLayer(string layer)
        {
            if (Layers == null)
            {//栏选图层
                return;
            }
            Layers.Add(layer);
        }
        /// <summary>
        /// Same as AddLayer, but for the toolStripButton30 request, and it fills Layers2.
        /// </summary>
        public static void AddLayer2(string layer)
        {
            if (Layers2 == null)
            {//栏选构件图层
                return;
            }
            Layers2.Add(layer);
        }

        /// <summary>
        /// Static, so the choice applies to every capture in this and later instances until it is
        /// unchecked.
        /// </summary>
        void CADcheckBox_CheckedChanged(object sender, EventArgs e)
        {
            IsCAD = (sender as CheckBox).Checked;
        }
        /// <summary>
        /// Applies the stay-on-top choice and saves it. The WM_USER+5 replies and the capture
        /// methods read it back from config to restore TopMost after a pick.
        /// </summary>
        void TopcheckBox_CheckedChanged(object sender, EventArgs e)
        {
            bool value = (sender as CheckBox).Checked;
            this.TopMost = value;
            ConfigKeeper.SetValue<bool>("PatternForm_TopMost", value);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
        }
        /// <summary>
        /// Handles activation of a named frame window, replies to WM_USER+5 requests, and WM_USER+6
        /// data pushes. Every path except the batch-complete reply then falls through to
        /// base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 6)
            {//WM_ACTIVATE
                // 当窗体正被激活时		
                string temp = API.GetWindowText(m.LParam);
                // When the window named in LParam has this exact title, it is retitled
                // "PillarOper".
                if (temp == "AfxMDIFrame42s")
                {
                    API.SetWindowText(m.LParam, "PillarOper");
                    //重命名柱大样窗口
                    int i = 0;
                    // Visits at most the first two child windows. i counts every child visited,
                    // not only matches, so a child of the given class at position 0 gets "Message"
                    // and one at position 1 gets "DrawingArea".
                    for (IntPtr h = API.GetWindow(m.LParam, GW_CHILD); h != IntPtr.Zero && i < 2; h = API.GetWindow(h, GW_HWNDNEXT), i++)
                    {
                        string className = API.GetClassName(h);
                        if (className == "ACL:60f80001")
                        {
                            API.SetWindowText(h, i == 0 ? "Message" : "DrawingArea");
                        }
                    }

                }
            }
            // Replies to the request codes sent with WM_USER+5: 1 and 5 end ShiBie and ShiBie2
            // captures, 2 ends the column-table request, 3 ends the scale request, 4 and 7 end
            // layer picks, and 6 carries batch results. Setting Enabled back to true is what ends
            // the DoEvents wait loops in the request methods.
            if (m.Msg == WM_USER + 5)
            {//消息用于和CAD通信
                if (m.WParam.ToInt32() == 1 || m.WParam.ToInt32() == 5)
                {
                    this.Enabled = true;
                    this.TopMost = ConfigKeeper.GetValue<bool>("PatternForm_TopMost", false);
                    API.SetForegroundWindow(this.Handle.ToInt32());
                }
                else if (m.WParam.ToInt32() == 2)
                {
                    this.Enabled = true;
                    this.TopMost = ConfigKeeper.GetValue<bool>("PatternForm_TopMost", false);
                    API.SetForegroundWindow(this.Handle.ToInt32());
                }
                else if (m.WParam.ToInt32() == 3)
                {//设置比例
                    this.Enabled = true;
                    this.TopMost = ConfigKeeper.GetValue<bool>("PatternForm_TopMost", false);
                    API.SetForegroundWindow(this.Handle.ToInt32());
                    if (m.LParam != IntPtr.Zero)
                    {
                        // The zoom arrives as thousandths in LParam: 250 becomes 0.25 and 1234
                        // becomes 1.234. It is saved only when it differs;
                        // toolStripDropDownButton1_Click copies it into BiliBox after its wait
                        // loop ends.
                        double v = Math.Round(m.LParam.ToInt32() / 1000.0, 3);
                        if (v != ZOriginalSet.Zoom)
                        {
                            ZOriginalSet.Zoom = v;
                            ConfigKeeper.SetValue<double>("ZOriginalSet_Zoom", ZOriginalSet.Zoom);
                        }
                    }
                }
                else if (m.WParam.ToInt32() == 4 || m.WParam.ToInt32() == 7)
                {
                    this.Enabled = true;
                    this.TopMost = ConfigKeeper.GetValue<bool>("PatternForm_TopMost", false);
                    API.SetForegroundWindow(this.Handle.ToInt32());
                }
                else if (m.WParam.ToInt32() == 6)
                {
                    // Batch sub-protocol in LParam. 0 ends the batch: the form is enabled and
                    // shown again, which ends the wait in toolStripButton25_Click. 1 opens a new
                    // collection set. 2 closes it and recognizes it, so a 2 needs a preceding 1.
                    if (m.LParam.ToInt32() == 0) {
                        this.Enabled = true;
                        this.Visible = true;
                        API.SetForegroundWindow(this.Handle.ToInt32());
                    }
                    
                    else if (m.LParam.ToInt32() == 1)
                    {//开始筛选多段线
                        mOriginalSet = new ZOriginalSet();
                    }
                    else if (m.LParam.ToInt32() == 2)
                    {//筛选多段线完成
                        // Recognized with addtxt true, so the batch path keeps the drawing texts
                        // as figures. Clearing mOriginalSet afterwards sends later stray callbacks
                        // to ZhuBiaoList or drops them.
                        var z = ShiBie(mOriginalSet, true);
                        mOriginalSet = null;
                        if (z != null)
                        {
                            // Same default-elevation rule as ShiBieZhu. Batch shapes are added
                            // without the duplicate check and get the new-shape icons 3 and 4.
                            if (z.mStart == 0 && z.mEnd == 0 && Bao_Start < Bao_End)
                            {
                                z.mStart = Bao_Start;
                                z.mEnd = Bao_End;
                            }
                            ShapeWare.ShapeWareSet.AddShape(z);
                            TreeNode node = new TreeNode(z.NameAndGaoText);
                            node.ImageIndex = 3;
                            node.SelectedImageIndex = 4;
                            node.Tag = z;
                            ShapeTreeView.Nodes.Add(node);
                            node.ContextMenuStrip = contextMenuStrip1;
                            m.Result = new IntPtr(1);
                        }
                        m.Result = IntPtr.Zero;
                        // Returns before base.WndProc, so this reply is consumed here and gets no
                        // default processing.
                        return;
                    }
                }
            }
            // WParam 0 copies the current PillarVert.IN_SLJBZJ value into the diameter combo, so
            // the placing buttons pick it up on their next click.
            if (m.Msg == WM_USER + 6)
            {//LISP传递数据给C#
                if (m.WParam.ToInt32() == 0)//设置钢筋字段
                {
                    this.diamComBox.Text = PillarVert.IN_SLJBZJ.ToString();
                }
            }
            base.WndProc(ref m);

        }

        /// <summary>
        /// h 0 sets the diameter text and then sends message 0x0204 to the canvas with zero
        /// parameters. h 1 converts the text to JB_2ZJ_2JJ with that type's explicit conversion,
        /// stores it in LeadWire.SETJB, and starts the same tie command as toolStripButton12. Other
        /// h values do nothing.
        /// </summary>
        internal void SetSteelText(object txt, int h)
        {
            if (h == 0)
            {
                this.diamComBox.Text = txt.ToString();
                API.SendMessage(this.forming1.Handle, 0x0204, 0, 0);
            }
            else if (h == 1)
            {//设置拉筋类型
                LeadWire.SETJB = (Grand.JB_2ZJ_2JJ)(txt.ToString());
                toolStripButton12_Click(null, null);
            }

        }

        //选取标高区域
        void toolStripButton1_Click(object sender, EventArgs e)
        {
            // Sends request code 0 synchronously. Unlike the other requests, it neither disables
            // the form nor waits for a reply.
            API.SendMessage(this.PickedForm, WM_USER + 5, 0, 0);
        }

        void PatternForm_Load(object sender, EventArgs e)
        {
            // The canvas calls EndDraw after it draws, and single selection is switched on here
            // because the designer sets it off.
            forming1.EndDraw = EndDraw;
            forming1.SelectOne = true;
            if (IsEdit)
            {
                forming1.ShowAll();
            }
            // Builds the tree from the store with the static grouping mode, marking the current
            // shape.
            ShapeWare.ShapeWareSet.LoadTreeView(this.ShapeTreeView, this.contextMenuStrip1, this.Current, ShapeTreeView_Mode);
            propertyGrid1.SelectedObject = null;

            propertyGrid1.ToolbarVisible = false;
            propertyGrid1.PropertySort = PropertySort.NoSort;
            if (IsEdit)
            {
                propertyGrid1.SelectedObject = Current;
            }

            // Saved bounds and the QuickForm reopen apply only to non-edit forms, and only after
            // an earlier one has closed in this process.
            if (!IsEdit&&QRECT.HasValue)
            {
                Bounds = QRECT.Value;
                if (QuickForm.IsShow)
                {
                    tbutton1_Click(null, null);
                }
                
            }
        }
        /// <summary>
        /// Canvas content when it is a Shape; null when the canvas is empty or holds another figure
        /// collection.
        /// </summary>
        public Shape Current
        {
            get
            {
                if (forming1.Entitys != null && forming1.Entitys is Shape)
                {
                    return forming1.Entitys as Shape;
                }
                return null;
            }
        }
        /// <summary>
        /// BiliBox parsed with Grand.Text.Val as a float, with 0 replaced by 1 so the zoom is never
        /// zero: "0.25" gives 0.25f and "0" gives 1f.
        /// </summary>
        float GetBili
        {
            get
            {
                double bl = Grand.Text.Val(BiliBox.Text);
                if (bl == 0)
                {
                    bl = 1;
                }
                return (float)bl;
            }
        }

        /// <summary>
        /// A node carrying a shape asks for confirmation, removes the shape from the store and
        /// clears the canvas, even when another shape was being shown. A node with no Tag is
        /// removed without a prompt.
        /// </summary>
        void DelNode(TreeNode node)
        {
            if (node == null)
            {
                return;
            }
            if (node.Tag != null)
            {
                var v = (Shape)node.Tag;
                if (MessageBox.Show("确定要删除 " + v.Name, "询问", MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }
                ShapeWare.ShapeWareSet.Remove(v);
                forming1.Entitys = null;
            }
            if (node.Parent == null)
            {
                ShapeTreeView.Nodes.Remove(node);
                return;
            }
            node.Parent.Nodes.Remove(node);

        }

        private void ShapeTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Runs only for shape nodes whose shape is not already on the canvas. Reselecting the
            // current node does nothing, and group nodes are ignored.
            if (e.Node.Tag != null && !e.Node.Tag.Equals(Current))
            {//高亮
                Shape z = (Shape)e.Node.Tag;
                propertyGrid1.SelectedObject = z;
                z.CreatorView2();
                forming1.Entitys = z;
                forming1.ShowAll();
                // Switching shapes resets IsSiBie, so the start elevation stops feeding the
                // default until the next recognition, and it calls OperManage.Clear when a manager
                // exists.
                IsSiBie = false;
                if (OperManage != null)
                {
                    OperManage.Clear();
                }
            }
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            var v = sender.GetType();
            var v2 = contextMenuStrip1.SourceControl;
        }

        private void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Edited elevations become the defaults that later recognized shapes without
            // elevations receive. The labels are the grid's names of StartText and EndText.
            if ((IsSiBie && e.ChangedItem.Label == "起标高") || e.ChangedItem.Label == "止标高")
            {
                var v = (Shape)propertyGrid1.SelectedObject;
                Bao_Start = v.mStart;
                Bao_End = v.mEnd;
            }
            // Edits to these three labels change NameAndGaoText, so the node text is refreshed.
            if (e.ChangedItem.Label == "名称" || e.ChangedItem.Label == "几何值" || e.ChangedItem.Label == "钢筋信息")
            {
                var v = (Shape)propertyGrid1.SelectedObject;
                UpdateTreeNode(v);
            }
        }
        /// <summary>
        /// Matches with Equals and searches only the top level of the tree, unlike _find, which
        /// also descends into group nodes.
        /// </summary>
        void UpdateTreeNode(Shape dy)
        {
            if (dy == null)
            {
                return;
            }
            foreach (TreeNode node in ShapeTreeView.Nodes)
            {
                if (node.Tag != null && dy.Equals(node.Tag))
                {
                    node.Text = dy.NameAndGaoText;
                    return;
                }
            }
        }

        /// <summary>
        /// The template list is created once with _AfterSelect as its callback and shown in screen
        /// coordinates just below the button.
        /// </summary>
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            if (mListComboBox == null)
            {
                mListComboBox = new ListComboBox(_AfterSelect);
            }
            var r = this.toolStripButton2.Bounds;
            var z = toolStrip2.PointToScreen(new Point(r.Left, r.Bottom));
            mListComboBox.Show(z);
        }

        /// <summary>
        /// Setting SelectedNode raises ShapeTreeView_AfterSelect, which puts the template shape on
        /// the canvas and in the grid; the grid assignment and ShowAll here repeat that after the
        /// HighLow pass. Icons 3 and 4 are the image list's new-shape pair.
        /// </summary>
        void _AfterSelect(Shape z)
        {
            if (mListComboBox != null)
            {
                mListComboBox.Hide();
            }
            ShapeWare.ShapeWareSet.AddShape(z);
            TreeNode node = new TreeNode(z.NameAndGaoText);
            node.ImageIndex = 3;
            node.SelectedImageIndex = 4;
            node.Tag = z;
            ShapeTreeView.Nodes.Add(node);
            ShapeTreeView.SelectedNode = node;
            node.ContextMenuStrip = contextMenuStrip1;
            this.Focus();
            propertyGrid1.SelectedObject = z;
            PillarMath.HighLow(z.Lines, z.Verts, true);
            forming1.ShowAll();
        }
        /// <summary>
        /// 从智能识别获取形体
        /// </summary>
        /// <returns></returns>
        Shape ShiBie()
        {
            // Captures a drawing selection and recognizes it through the two-argument ShiBie. It
            // returns null when the CAD connection, document or selection is missing or empty.
            ZOriginalSet es = null;
            ZOriginalSet.Zoom = GetBili;

            if (IsCAD)
            {
                Grand.CAD.AcadApption app = Grand.CAD.AcadApption.Connect();
                if (app == null) { return null; }
                Grand.CAD.AcadDocument doc = app.ActiveDocument;
                if (doc == null || doc.Utility == null) { return null; }
                this.TopMost = false;
                app.WindowState = Grand.CAD.AcWindowState.acMax;
                app.ForegroundWindow();
                // A null filter lets the user select entities of any type. TopMost is dropped
                // during the pick so the CAD window can come to the front, and restored from
                // config afterwards.
                Grand.CAD.AcadSelectionSet selection = doc.Utility.SelectEntityS((Grand.CAD.AcadTypeValue[])null);
                this.TopMost = Grand.ConfigKeeper.GetValue<bool>("PatternForm_TopMost", false);
                Grand.API.SetForegroundWindow(this.Handle.ToInt32());

                if (selection.Count == 0) { return null; }
                es = new ZOriginalSet();
                for (int i = 0; i < selection.Count; ++i)
                {
                    es.Add(selection[i]);
                }
            }
            else
            {//和CAD通信获得tb框
                // Clears the other collectors so AddText routes text into the new mOriginalSet and
                // layer callbacks are ignored. Then it sends request code 1 and waits until the
                // WndProc reply re-enables the form.
                Layers = null;
                Layers2 = null;
                ZhuBiaoList = null;
                this.Enabled = false;
                this.TopMost = false;
                mOriginalSet = new ZOriginalSet();
                API.SendMessage(PickedForm, WM_USER + 5, 1, 0);
                // DoEvents keeps messages flowing so the WM_USER+5 reply and the Add* callbacks
                // can arrive; the disabled form blocks user input meanwhile. The loop runs until a
                // reply sets Enabled back to true.
                while (!this.Enabled)
                {
                    Application.DoEvents();
                }
                es = mOriginalSet;
            }
            return ShiBie(es);
        }
        /// <summary>
        /// Builds a Shape from a collected set. Side lines come first and add their BOUN items to
        /// list, then DingWei uses the finished list, then circles and gujins are added. Null is
        /// returned when none of these produced a figure. Texts (only when addtxt is true) and
        /// Consults lines and polylines are added after that check, so they alone never make a
        /// shape.
        /// </summary>
        Shape ShiBie(ZOriginalSet ES, bool addtxt = false)
        {
            ES.Calculation();

            Shape shape = new Shape();
            List<PillarMath.BOUN> list = new List<PillarMath.BOUN>();
            SideLines[] dssx = ES.GetSideLines(null);
            if (dssx != null)
            {
                for (int i = 0; i < dssx.Length; ++i)
                {
                    dssx[i].GetJaiXian(list);
                }
                shape.AddRange(dssx);
            }
            // DingWei must run after every side line has added its items to list, which is why it
            // follows the loop.
            ES.DingWei(list);

            shape.GuJinText = ES.GJing;
            if (ES.SideCircles.Count > 0)
            {
                shape.AddRange((from se in ES.SideCircles select (Figure)se).ToArray());
            }
            if (ES.GuJins.Count > 0)
            {
                shape.AddRange((from se in ES.GuJins select (Figure)se).ToArray());
            }
            if (shape.Count == 0)
            {
                return null;
            }
            shape.mName = ES.Name;
            // An empty recognized name falls back to 复合大样; ShiBie2 uses 栏选复合大样 instead.
            if (shape.Name == "")
            {
                shape.mName = "复合大样";
            }
            // Baogao holds two values in metres separated by '*'. "3.6*7.2" gives mStart 3600 and
            // mEnd 7200, since the cast truncates toward zero. Any other part count is ignored,
            // while a non-numeric part throws in double.Parse.
            if (ES.Baogao != "")
            {
                string[] ts = ES.Baogao.Split(new char[] { '*' });
                if (ts.Length == 2)
                {//报告中的米转化为mm
                    shape.mStart = (int)(double.Parse(ts[0]) * 1000);
                    shape.mEnd = (int)(double.Parse(ts[1]) * 1000);
                }
            }
            // Only the batch path in WndProc passes true; interactive recognition drops the texts.
            if (addtxt)
            {
                for (int j = 0; j < ES.ZTexts.Count; ++j)
                {
                    var v = ES.ZTexts[j].GetFigure();
                    if (v != null)
                    {
                        shape.Add(v);
                    }
                }
            }
            //辅助线
            for (int i = 0; i < ES.Consults.Count; ++i)
            {
                // Consults entries other than ZLine and ZPolyline are skipped.
                if (ES.Consults[i] is ZLine)
                {
                    shape.Add(((ZLine)ES.Consults[i]).GetFigure());
                }
                else if (ES.Consults[i] is ZPolyline)
                {
                    shape.Add(((ZPolyline)ES.Consults[i]).GetFigure());
                }
            }


            return shape;
        }
        //识别比例大样
        void toolStripButton3_Click(object sender, EventArgs e)
        {
            // Recognizes a drawing selection and merges the result; ShiBieZhu returns at once when
            // recognition gave null.
            ZOriginalSet.Zoom = GetBili;
            var z = ShiBie();
            ShiBieZhu(z);
        }
        //栏选属于选区的形体识别
        void toolStripButton13_Click(object sender, EventArgs e)
        {
            // Fence capture followed by the same merge as toolStripButton3.
            var z = ShiBie2();
            ShiBieZhu(z);
        }
        /// <summary>
        /// Like ShiBie, but it limits recognition to a user-drawn polygon. Texts and Consults are
        /// not added, and the Baogao and name handling is repeated inline.
        /// </summary>
        Shape ShiBie2()
        {
            ZOriginalSet es = null;
            ZOriginalSet.Zoom = GetBili;
            // Cleared so a polygon from an earlier pick is never reused; the capture must supply a
            // new one, or null is returned.
            _Bians = null;
            if (IsCAD)
            {
                Grand.CAD.AcadApption app = Grand.CAD.AcadApption.Connect();
                if (app == null) { return null; }
                this.TopMost = false;
                app.WindowState = Grand.CAD.AcWindowState.acMax;
                app.ForegroundWindow();
                Grand.CAD.AcadDocument doc = app.ActiveDocument;
                if (doc == null || doc.Utility == null) { return null; }
                // Group code 0 with "INSERT" restricts the first selection to block references.
                // The polygon selection below is added after them.
                Grand.CAD.AcadSelectionSet selection = doc.Utility.SelectEntityS(new Grand.CAD.AcadTypeValue[] {
                    new Grand.CAD.AcadTypeValue(0,"INSERT")
                    });
                Grand.CAD.AcadEntity[] array = new Grand.CAD.AcadEntity[selection.Count];
                for (int i = 0; i < selection.Count; ++i)
                {
                    array[i] = selection[i];
                }
                // Polygon points are picked with a rubber band from the last accepted point. A
                // click within 10 units of the first point closes the polygon, and a click less
                // than 30 units from the last accepted point is ignored. From a start of (0,0), a
                // click at (5,5) (about 7.07 away) closes; a click at (20,0) is skipped.
                var v = doc.Utility.GetPoint("栏选多边形第一点");
                if (v.HasValue)
                {
                    List<Point2d> points = new List<Point2d>() { v.Value.To2d() };
                    while (true)
                    {
                        var z = doc.Utility.GetPoint(v.Value, "栏选多边形[下一点]");
                        if (!z.HasValue)
                        {
                            break;
                        }
                        else
                        {
                            //首尾重合退出
                            Vector2d v2 = points[0] - z.Value.To2d();
                            if (v2.Length() < 10)
                            {
                                break;
                            }
                            if ((v.Value.To2d() - z.Value.To2d()).Length() >= 30)
                            {
                                points.Add(z.Value.To2d());
                                v = z;
                            }
                        }
                    }
                    // At least four points are needed, the first plus three more.
                    // Snow.Polygon.Create may still return null, and then es stays null and the
                    // method returns null.
                    if (points.Count >= 4)
                    {
                        var po = Snow.Polygon.Create(points);
                        if (po != null)
                        {
                            _Bians = po.ToArray();
                            var v2 = doc.Utility.SelectByPolygon(6, _Bians, null);
                            es = new ZOriginalSet();
                            for (int i = 0; i < array.Length; ++i)
                            {
                                es.Add(array[i]);
                            }
                            for (int i = 0; i < v2.Count; ++i)
                            {
                                es.Add(v2[i]);
                            }
                        }
                    }

                }
                this.TopMost = Grand.ConfigKeeper.GetValue<bool>("PatternForm_TopMost", false);
                Grand.API.SetForegroundWindow(this.Handle.ToInt32());
            }
            else
            {//和CAD通信获得tb框
                // Message path: request code 5 is answered like code 1. The other side is expected
                // to call SetBound during the request, or the _Bians check below returns null.
                Layers = null;
                ZhuBiaoList = null;
                this.Enabled = false;
                this.TopMost = false;
                mOriginalSet = new ZOriginalSet();
                API.SendMessage(PickedForm, WM_USER + 5, 5, 0);
                while (!this.Enabled)
                {
                    Application.DoEvents();
                }
                es = mOriginalSet;
            }
            if (_Bians == null || es == null)
            {
                return null;
            }
            // Shifts each polygon vertex by the set's lower-left bound and scales it by Zoom
            // before GetSideLines uses it. With X1 = 1000 and Zoom = 0.25, a vertex at x = 1400
            // becomes 100. An empty bound uses the first vertex as the origin.
            var bound = es.Calculation();
            if (bound.IsEmpty)
            {
                bound.X1 = bound.X2 = _Bians[0].X;
                bound.Y1 = bound.Y2 = _Bians[0].Y;
            }
            for (int i = 0; i < _Bians.Length; ++i)
            {
                _Bians[i] = new Grand.Point2d((_Bians[i].X - bound.X1) * ZOriginalSet.Zoom, (_Bians[i].Y - bound.Y1) * ZOriginalSet.Zoom);
            }
            Shape shape = new Shape();
            List<PillarMath.BOUN> list = new List<PillarMath.BOUN>();
            SideLines[] dssx = es.GetSideLines(_Bians);
            if (dssx != null)
            {
                for (int i = 0; i < dssx.Length; ++i)
                {
                    dssx[i].GetJaiXian(list);
                }
                shape.AddRange(dssx);
            }
            es.DingWei(list);

            shape.GuJinText = es.GJing;
            if (es.SideCircles.Count > 0)
            {
                shape.AddRange((from se in es.SideCircles select (Figure)se).ToArray());
            }
            if (es.GuJins.Count > 0)
            {
                shape.AddRange((from se in es.GuJins select (Figure)se).ToArray());
            }
            if (shape.Count == 0)
            {
                return null;
            }
            shape.mName = es.Name;
            if (shape.Name == "")
            {
                shape.mName = "栏选复合大样";
            }
            if (es.Baogao != "")
            {
                string[] ts = es.Baogao.Split(new char[] { '*' });
                if (ts.Length == 2)
                {//报告中的米转化为mm
                    shape.mStart = (int)(double.Parse(ts[0]) * 1000);
                    shape.mEnd = (int)(double.Parse(ts[1]) * 1000);
                }
            }
            return shape;
        }
        /// <summary>
        /// Merges one recognized shape. It first applies the default elevations, then checks the
        /// store with Findequal. Yes copies the new values into the existing shape and keeps its
        /// node, No adds the shape as a separate entry, and Cancel drops it. A null shape only
        /// refocuses the form.
        /// </summary>
        void ShiBieZhu(Shape sp)
        {
            this.Focus();
            if (sp == null)
            {
                return;
            }
            // With Bao_Start 3000 and Bao_End 6000, a shape recognized with 0 and 0 gets 3000 to
            // 6000. With the initial 1 and -1, nothing changes.
            if (sp.mStart == 0 && sp.mEnd == 0 && Bao_Start < Bao_End)
            {
                sp.mStart = Bao_Start;
                sp.mEnd = Bao_End;
            }
            var v = ShapeWare.ShapeWareSet.Findequal(sp);
            bool replaced = false;
            if (v != null)
            {
                var result = MessageBox.Show(this, "存在相同的图形：" + sp.NameAndGaoText, "询问", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Cancel)
                {
                    return;
                }
                else if (result == DialogResult.Yes)
                {//替换值
                    // Selecting the node first raises AfterSelect, which may switch the canvas to
                    // v. SetValue with false then copies sp's data into v, and the canvas is
                    // pointed at v explicitly.
                    this.SetSelectedNode(v);
                    v.SetValue(sp, false);
                    this.UpdateTreeNode(v);
                    sp = v;
                    forming1.Entitys = sp;
                    replaced = true;
                }
            }
            if (!replaced)
            {
                ShapeWare.ShapeWareSet.AddShape(sp);
                TreeNode node = new TreeNode(sp.NameAndGaoText);
                node.ImageIndex = 3;
                node.SelectedImageIndex = 4;
                node.Tag = sp;
                ShapeTreeView.Nodes.Add(node);
                ShapeTreeView.SelectedNode = node;
                node.ContextMenuStrip = contextMenuStrip1;
            }
            propertyGrid1.SelectedObject = sp;
            PillarMath.HighLow(sp.Lines, sp.Verts, true);
            forming1.ShowAll();
            IsSiBie = true;
        }
        /// <summary>
        /// Starts a drawing command on the canvas; the canvas runs it against its current content.
        /// </summary>
        void toolStripButton6_Click(object sender, EventArgs e)
        {
            forming1.Command(Arounds.DrawAround);
        }
        //绘制角钢
        void toolStripButton7_Click(object sender, EventArgs e)
        {
            forming1.Command(Arounds.DrawAround2);
        }
        /// <summary>
        /// 设置筋直径
        /// </summary>
        void Set_IN_SLJBZJ()
        {

        }
        //添加主筋
        void toolStripButton8_Click(object sender, EventArgs e)
        {
            // The four bar-placing buttons (8, 4, 5, 24) all turn the diameter combo text into
            // PillarVert.IN_SLJBZJ with Helper.GetJbZj and pass it to QuickForm before the command
            // starts, so the command uses the value shown in the combo.
            PillarVert.IN_SLJBZJ =(Grand.SL_JB_ZJ)Helper.GetJbZj(diamComBox.Text);
            QuickForm.LoadA(PillarVert.IN_SLJBZJ);
            forming1.Command(PillarVert.__Place_PillarVert3);
        }
        //添加均布筋
        void toolStripButton4_Click(object sender, EventArgs e)
        {
            PillarVert.IN_SLJBZJ = (Grand.SL_JB_ZJ)Helper.GetJbZj(diamComBox.Text);
            QuickForm.LoadA(PillarVert.IN_SLJBZJ);
            forming1.Command(PillarVert.__Place_PillarVert);
        }
        //添加纵筋
        void toolStripButton5_Click(object sender, EventArgs e)
        {
            PillarVert.IN_SLJBZJ = (Grand.SL_JB_ZJ)Helper.GetJbZj(diamComBox.Text);
            QuickForm.LoadA(PillarVert.IN_SLJBZJ);
            forming1.Command(PillarVert.__Place_PillarVert2);
        }
        void toolStripButton10_Click(object sender, EventArgs e)
        {
            forming1.Command(PillarVert.__Place_PillarVert4);
        }
        //生成支座
        void toolStripButton11_Click(object sender, EventArgs e)
        {
            // Unlike the bar buttons, it starts its command without reading the diameter combo.
            forming1.Command(PillarVert.__Place_PillarVert5);
        }

        void PatternForm_FormClosing(object sender, FormClosingEventArgs e)
        {

            // Only non-edit forms save their bounds for the next instance, the zoom, and the size
            // string that the default constructor parses. "0,0" marks a maximized window.
            if (!IsEdit)
            {
                QRECT = Bounds;
                ConfigKeeper.SetValue<double>("ZOriginalSet_Zoom", ZOriginalSet.Zoom);
                if (this.WindowState == FormWindowState.Maximized)
                {
                    ConfigKeeper.SetValue<string>("PatternForm_Bounds", "0,0");
                }
                else
                {
                    ConfigKeeper.SetValue<string>("PatternForm_Bounds", this.Size.Width + "," + this.Size.Height);
                }
            }
            // The canvas is disposed in both modes when the form is closing.
            this.forming1.Dispose();
        }
        //绘制后加上构件线信息
        static void EndDraw(FigureCollection es, Monitor g)
        {
            // Draws the shape's steel text under its lines after each canvas draw. Nothing is
            // drawn for non-Shape content or empty text.
            if (es == null || !(es is Shape))
            {
                return;
            }
            Shape shape = es as Shape;
            string v = shape.GangJinText();
            if (v == "")
            {
                return;
            }
            var re = shape.LinesBound();
            // The text is centered on the lines' bounding box horizontally and placed 350 units
            // below Y1. For X1 0 and X2 800 that gives x = 400.
            Pointf p = new Grand.Pointf(re.X1 + (re.X2 - re.X1) * 0.5f, re.Y1 - 350);
            g.SetColor(Color.White);
            g.DrawText(v, p, 100, 0, 1, 0.7f);
        }

        //选择线段
        void toolStripButton16_Click(object sender, EventArgs e)
        {
            // Named canvas commands such as LSE run only when the canvas holds a Shape.
            if (!(forming1.Entitys is Shape))
            {
                return;
            }
            forming1.Command("LSE");
        }
        //选择图层
        void toolStripButton15_Click(object sender, EventArgs e)
        {
            // Sets ZOriginalSet.Layers from the layers of a user selection. The direct-CAD path
            // collects distinct layer names. The message path collects names through AddLayer
            // during request code 4. An empty result leaves the filter at null.
            if (IsCAD)
            {
                Grand.CAD.AcadApption ai = Grand.CAD.AcadApption.Connect();
                if (ai == null) { return; }
                Grand.CAD.AcadDocument ad = ai.ActiveDocument;
                if (ad == null||ad.Utility==null) { return; }

                this.TopMost = false;
                ai.WindowState = Grand.CAD.AcWindowState.acMax;
                ai.ForegroundWindow();
                Grand.CAD.AcadSelectionSet v1 = ad.Utility.SelectEntityS((Grand.CAD.AcadTypeValue[])null);
                this.TopMost = Grand.ConfigKeeper.GetValue<bool>("PatternForm_TopMost", false);
                Grand.API.SetForegroundWindow(this.Handle.ToInt32());
                var las = new List<string>(v1.Count);
                for (int a = 0; a < v1.Count; ++a)
                {
                    var v = v1[a].Layer;
                    if (!las.Contains(v))
                    {
                        las.Add(v);
                    }

                }
                ZOriginalSet.Layers = null;
                if (las.Count > 0)
                {
                    ZOriginalSet.Layers = las.ToArray();
                }
                return;
            }
            else
            {//发送通知给命令选择图层,用于图层筛选
                // A fresh list enables AddLayer; mOriginalSet and ZhuBiaoList are cleared so
                // drawing and text callbacks are ignored during this request.
                Layers = new List<string>();
                mOriginalSet = null;
                ZhuBiaoList = null;
                this.Enabled = false;
                this.TopMost = false;
                API.SendMessage(PickedForm, WM_USER + 5, 4, 0);
                while (!this.Enabled)
                {
                    Application.DoEvents();
                }
                ZOriginalSet.Layers = null;
                if (Layers.Count > 0)
                {
                    ZOriginalSet.Layers = Layers.ToArray();
                }
                // Cleared afterwards so later AddLayer calls are dropped.
                Layers = null;
            }
        }
        void toolStripButton30_Click(object sender, EventArgs e)
        {
            // Same flow as toolStripButton15_Click, but it fills ZOriginalSet.Layers2 and uses
            // request code 7 with AddLayer2.
            if (IsCAD)
            {
                Grand.CAD.AcadApption ai = Grand.CAD.AcadApption.Connect();
                if (ai == null) { return; }
                Grand.CAD.AcadDocument ad = ai.ActiveDocument;
                if (ad == null || ad.Utility == null) { return; }

                this.TopMost = false;
                ai.WindowState = Grand.CAD.AcWindowState.acMax;
                ai.ForegroundWindow();
                Grand.CAD.AcadSelectionSet v1 = ad.Utility.SelectEntityS((Grand.CAD.AcadTypeValue[])null);
                this.TopMost = Grand.ConfigKeeper.GetValue<bool>("PatternForm_TopMost", false);
                Grand.API.SetForegroundWindow(this.Handle.ToInt32());
                var las = new List<string>(v1.Count);
                for (int a = 0; a < v1.Count; ++a)
                {
                    var v = v1[a].Layer;
                    if (!las.Contains(v))
                    {
                        las.Add(v);
                    }

                }
                ZOriginalSet.Layers2 = null;
                if (las.Count > 0)
                {
                    ZOriginalSet.Layers2 = las.ToArray();
                }
                return;

            }
            else
            {
                //发送通知给命令选择图层,用于图层筛选
                Layers2 = new List<string>();
                mOriginalSet = null;
                ZhuBiaoList = null;
                this.Enabled = false;
                this.TopMost = false;
                API.SendMessage(PickedForm, WM_USER + 5, 7, 0);
                while (!this.Enabled)
                {
                    Application.DoEvents();
                }
                ZOriginalSet.Layers2 = null;
                if (Layers2.Count > 0)
                {
                    ZOriginalSet.Layers2 = Layers2.ToArray();
                }
                Layers2 = null;
            }
        }

        //标高比例
        void toolStripDropDownButton1_Click(object sender, EventArgs e)
        {
            // Derives the zoom from a measured length. The direct-CAD path takes two points and
            // ignores a distance of 50 or less, then asks for the matching centimetre value and
            // stores value / distance rounded to 3 places. A 4000-unit distance entered as 100
            // gives 0.025. The message path sends code 3, and the reply's LParam sets the zoom.
            if (IsCAD)
            {
                Grand.CAD.AcadApption ai = Grand.CAD.AcadApption.Connect();
                if (ai == null) { return; }
                ai.WindowState = Grand.CAD.AcWindowState.acMax;
                ai.ForegroundWindow();

                Grand.CAD.AcadDocument ad = ai.ActiveDocument;
                if (ad == null||ad.Utility==null) { return; }

                this.TopMost = false;
                var v = ad.Utility.GetPoint("比例实际长度");
                if (v.HasValue)
                {
                    var v2 = ad.Utility.GetPoint(v.Value, "与实际对应的长度");
                    if (v2.HasValue)
                    {
                        API.SetForegroundWindow(this.Handle.ToInt32());
                        double dis = (v2.Value - v.Value).Length();
                        if (dis <= 50)
                        {
                            return;
                        }
                        InputBox inputBox = new InputBox("生成平面图比例", "请输入这个实际长度所对应的cm值:", "");
                        if (inputBox.ShowDialog(this) != DialogResult.Cancel)
                        {
                            string text = inputBox.Value;
                            if (text != null)
                            {
                                double sr = Grand.Text.Val(text);
                                if (sr != 0)
                                {
                                    double bl = Math.Round(sr / dis, 3);
                                    if (bl != 0)
                                    {
                                        ZOriginalSet.Zoom = bl;
                                        BiliBox.Text = bl.ToString();
                                        return;
                                    }
                                }
                            }
                        }

                    }
                }
                this.TopMost = Grand.ConfigKeeper.GetValue<bool>("PatternForm_TopMost", false);
                Grand.API.SetForegroundWindow(this.Handle.ToInt32());
                this.Focus();
                return;
            }
            else
            {
                //发送通知给命令设置比例
                Layers = null;
                mOriginalSet = null;
                ZhuBiaoList = null;
                this.Enabled = false;
                this.TopMost = false;
                API.SendMessage(PickedForm, WM_USER + 5, 3, 0);
                while (!this.Enabled)
                {
                    Application.DoEvents();
                }
                // The wait loop has ended, so WndProc has already stored any new zoom; only the
                // text box is refreshed here.
                this.BiliBox.Text = ZOriginalSet.Zoom.ToString();
            }
        }
        public static Type ZhuBiaoForm = null;
        /// <summary>
        /// Captures column-table texts, either from block references picked directly or from
        /// AddText during request code 2. It returns null when nothing arrives. Both calls in this
        /// file pass no type, so the result comes from DistiGrid.GetShapes after the zoom is
        /// refreshed from BiliBox.
        /// </summary>
        List<Shape> ZhuBiao(Type form = null)
        {
            List<DistiGrid.CTEXT> txts = null;
            if (IsCAD)
            {
                Grand.CAD.AcadApption ai = Grand.CAD.AcadApption.Connect();
                if (ai == null) { return null; }
                ai.WindowState = Grand.CAD.AcWindowState.acMax;
                this.TopMost = false;
                ai.ForegroundWindow();
                Grand.CAD.AcadDocument ad = ai.ActiveDocument;
                if (ad == null||ad.Utility==null) { return null; }
                //限定类型为块
                Grand.CAD.AcadTypeValue[] ts = new Grand.CAD.AcadTypeValue[] {
                    new Grand.CAD.AcadTypeValue(0,"INSERT") };
                Grand.CAD.AcadSelectionSet v1 = ad.Utility.SelectEntityS(ts);
                this.TopMost = Grand.ConfigKeeper.GetValue<bool>("PatternForm_TopMost", false);
                Grand.API.SetForegroundWindow(this.Handle.ToInt32());
                if (v1.Count == 0)
                {
                    return null;
                }
                txts = new List<DistiGrid.CTEXT>(v1.Count);
                for (int i = 0; i < v1.Count; ++i)
                {
                    txts.Add(new DistiGrid.CTEXT(v1[i]));
                }
            }
            else
            {//发送通知给命令选择柱表文字
                Layers = null;
                mOriginalSet = null;
                ZhuBiaoList = new List<DistiGrid.CTEXT>();
                this.Enabled = false;
                this.TopMost = false;
                API.SendMessage(PickedForm, WM_USER + 5, 2, 0);
                while (!this.Enabled)
                {
                    Application.DoEvents();
                }
                // Only AddText fills this list during the request, because mOriginalSet is null
                // while it waits.
                txts = ZhuBiaoList;
            }
            if (txts.Count == 0)
            {
                return null;
            }
            if (form != null)
            {
                return ZhuBiaoForForm(form, txts);
            }
            ZOriginalSet.Zoom = GetBili;
            return DistiGrid.GetShapes(txts);
        }
        /// <summary>
        /// Hands the texts to a caller-supplied dialog type through reflection. constrs is passed
        /// as the constructor argument list, one element per text, each an object[] of text, x, y,
        /// width and height. Null is returned unless the dialog returns OK and the type exposes a
        /// readable int ZhuBiaoCount and a GetZhuBiaoInfo(int) that returns string[].
        /// </summary>
        List<Shape> ZhuBiaoForForm(Type form, List<DistiGrid.CTEXT> txts)
        {
            object[] constrs = new object[txts.Count];
            for (int i = 0; i < txts.Count; ++i)
            {
                constrs[i] = new object[] { txts[i].Text, txts[i].Point.X, txts[i].Point.Y, txts[i].Bound.Width, txts[i].Bound.Height };
            }
            var constructor = (Form)Activator.CreateInstance(form, constrs);
            if (constructor.ShowDialog() != DialogResult.OK)
            {
                return null;
            }
            var pro = form.GetProperty("ZhuBiaoCount");
            if (pro == null || !pro.CanRead)
            {
                return null;
            }
            var v = pro.GetValue(constructor, null);
            if (v == null || !(v is int))
            {
                return null;
            }
            int count = (int)v;
            MethodInfo med = form.GetMethod("GetZhuBiaoInfo", new Type[] { typeof(int) });
            if (med == null || med.ReturnType != typeof(string[]))
            {
                return null;
            }
            List<Shape> re = new List<Shape>();
            Shape last = null;
            // Each row's strings become cells 500 units apart on one line, sized 500 by 100, so
            // DistiGrid reads them as a single table row. Three strings sit at x 0, 500 and 1000.
            // Rows that are null or empty, or that yield no shape, are skipped.
            for (int i = 0; i < count; ++i)
            {
                var zb = (string[])(med.Invoke(constructor, new object[] { i }));
                if (zb != null && zb.Length > 0)
                {
                    List<DistiGrid.CTEXT> tcTEXTs = new List<DistiGrid.CTEXT>();
                    for (int ci = 0; ci < zb.Length; ++ci)
                    {
                        tcTEXTs.Add(new DistiGrid.CTEXT(zb[ci], new Point2d(ci * 500, 0), 500, 100));
                    }
                    DistiGrid dg = new DistiGrid(tcTEXTs);
                    var d = dg.GetShape();
                    if (d != null && d.Count > 0)
                    {
                        var bd = d.LinesBound();
                        string jb = string.Join("", zb);
                        // The joined row text is shown in yellow at half x-scale, 50 units above
                        // the bound, at half the bound width.
                        var tt = new Forming.fText(new Pointf((bd.X2 - bd.X1) / 2, bd.Y2 + 50), Grand.Text.Paraphrase(jb), 100);
                        tt.Alignment = 1;
                        tt.Xscale = 0.5f;
                        tt.Color = Color.Yellow;
                        d.Add(tt);
                        re.Add(d);
                        // A row without a name takes the previous kept row's name, so continuation
                        // rows of one column share it. A row named "A" followed by an unnamed row
                        // gives two shapes named "A".
                        if (d.Name == "" && last != null)
                        {
                            d.Name = last.Name;
                        }
                        last = d;
                    }

                }
            }
            return re;
        }

        void toolStripButton14_Click(object sender, EventArgs e)
        {
            // Each table shape goes through ShiBieZhu, so every duplicate asks its own question.
            var shapes = ZhuBiao();
            if (shapes == null)
            {
                return;
            }
            for (int z = 0; z < shapes.Count; ++z)
            {
                ShiBieZhu(shapes[z]);
            }
        }
        void SetSelectedNode(Shape sp)
        {
            // Selecting the found node raises AfterSelect when its shape is not the current one.
            TreeNode n = _find(ShapeTreeView.Nodes, sp);
            if (n != null)
            {
                ShapeTreeView.SelectedNode = n;
                n.EnsureVisible();
            }
        }
        /// <summary>
        /// Depth-first search. Nodes without a Tag are treated as groups and searched recursively.
        /// Matching uses == on object, which is reference equality, unlike the Equals used by
        /// UpdateTreeNode.
        /// </summary>
        TreeNode _find(TreeNodeCollection nods, Shape sp)
        {
            foreach (TreeNode item in nods)
            {
                if (item.Tag == null)
                {
                    var v = _find(item.Nodes, sp);
                    if (v != null)
                    {
                        return v;
                    }
                    continue;
                }
                if (sp == item.Tag)
                {
                    return item;
                }
            }
            return null;
        }

        private void 按顺序排列ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each sort handler stores its mode and rebuilds the tree from the store. It reselects
            // the node that LoadTreeView returns for the current shape, when there is one.
            ShapeTreeView_Mode = 0;
            var node = ShapeWare.ShapeWareSet.LoadTreeView(this.ShapeTreeView, this.contextMenuStrip1, this.Current, ShapeTreeView_Mode);
            if (node != null)
            {
                ShapeTreeView.SelectedNode = node;
            }
        }

        private void 按名称排列ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShapeTreeView_Mode = 1;
            var node = ShapeWare.ShapeWareSet.LoadTreeView(this.ShapeTreeView, this.contextMenuStrip1, this.Current, ShapeTreeView_Mode);
            if (node != null)
            {
                ShapeTreeView.SelectedNode = node;
            }
        }

        private void 按标高排列ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShapeTreeView_Mode = 2;
            var node = ShapeWare.ShapeWareSet.LoadTreeView(this.ShapeTreeView, this.contextMenuStrip1, this.Current, ShapeTreeView_Mode);
            if (node != null)
            {
                ShapeTreeView.SelectedNode = node;
            }
        }
        /// <summary>
        /// Copies the selected shape with Clone, appends "_复制" to its name, and adds it through
        /// ShapeWareSet.Add. The copy's node is inserted right after the original among its
        /// siblings, with the plain shape icons 1 and 2, and without selecting it.
        /// </summary>
        private void 复制ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var n = ShapeTreeView.SelectedNode;
            if (n == null)
            {
                return;
            }
            if (n.Tag != null)
            {
                Shape sp = (Shape)n.Tag;
                sp = sp.Clone();
                sp.Name += "_复制";
                ShapeWare.ShapeWareSet.Add(sp);
                TreeNode node = new TreeNode(sp.NameAndGaoText);
                node.ImageIndex = 1;
                node.SelectedImageIndex = 2;
                node.Tag = sp;
                node.ContextMenuStrip = contextMenuStrip1;
                var ns = n.Parent == null ? ShapeTreeView.Nodes : n.Parent.Nodes;
                ns.Insert(n.Index + 1, node);
            }
        }

        private void 删除ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Removes the selected node through DelNode, including the confirmation for shape
            // nodes.
            DelNode(ShapeTreeView.SelectedNode);
        }

        /// <summary>
        /// 添加图形(共用)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 添加柱ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Saves the selected shape as a .pil template under the 自定义柱大样 folder beside the
            // executable. An existing file is overwritten only after confirmation, and the folder
            // is created on first use.
            TreeNode tn = ShapeTreeView.SelectedNode;
            if (tn == null || tn.Tag == null)
            {
                return;
            }
            SaveMouldForm sa = new SaveMouldForm();
            if (sa.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            string der = Application.StartupPath + "\\自定义柱大样";
            //是否覆盖原来的文件
            string mc = sa.FileName;
            string mcc = der + "\\" + sa.FileName + ".pil";
            bool fileExit = File.Exists(mcc);
            if (fileExit)
            {
                if (MessageBox.Show("已经存在图纸" + mc + ",是否要覆盖原来的图纸？", "可能是复制文件", MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }
            }
            Shape z = tn.Tag as Shape;
            if (!Directory.Exists(der))
            {
                Directory.CreateDirectory(der);
            }
            z.SaveFile(mcc);
            // The template list is reloaded only for a new file, and only if it was already
            // created; an overwrite keeps the same entry.
            if (!fileExit && mListComboBox != null)
            {
                mListComboBox.LoadFile();
            }

        }

        //修改tree颜色
        private void ShapeTreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // The tree is owner-drawn for text, so the current shape's node text is painted red
            // and every other node uses default drawing.
            if (e.Node.Tag != null && e.Node.Tag.Equals(Current))
            {
                e.Graphics.DrawString(e.Node.Text, ShapeTreeView.Font, Brushes.Red, e.Bounds);
                e.DrawDefault = false;
            }
            else
            {
                e.DrawDefault = true;
            }
        }
        //重新识别当前图纸
        void 重新识别大样ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Recognizes the drawing again and copies the result into the shape on the canvas with
            // SetValue(…, true). The node and object stay the same, only their contents and node
            // text change, and OperManage is cleared afterwards.
            if (!(forming1.Entitys is Shape))
            {
                return;
            }
            Shape ysp = (Shape)forming1.Entitys;
            var z = ShiBie();
            this.Focus();
            if (z == null)
            {
                return;
            }
            ysp.SetValue(z, true);

            propertyGrid1.SelectedObject = ysp;
            PillarMath.HighLow(z.Lines, z.Verts, true);
            UpdateTreeNode(ysp);
            forming1.ShowAll();
            if (OperManage != null)
            {
                OperManage.Clear();
            }

        }
        //重新识别栏选图纸
        void 重新识别栏选ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same as 重新识别大样, but the new data comes from a fence capture through ShiBie2.
            if (!(forming1.Entitys is Shape))
            {
                return;
            }
            Shape ysp = (Shape)forming1.Entitys;
            var z = ShiBie2();
            this.Focus();
            if (z == null)
            {
                return;
            }
            ysp.SetValue(z, true);

            propertyGrid1.SelectedObject = ysp;
            PillarMath.HighLow(z.Lines, z.Verts, true);
            UpdateTreeNode(ysp);
            forming1.ShowAll();
            if (OperManage != null)
            {
                OperManage.Clear();
            }

        }
        //重新识别柱表
        void 重新识别柱表ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only the first shape of the table result is copied into the current shape; further
            // rows are ignored.
            if (!(forming1.Entitys is Shape))
            {
                return;
            }
            Shape ysp = forming1.Entitys as Shape;
            var z = ZhuBiao();
            if (z == null || z.Count == 0)
            {
                return;
            }
            ysp.SetValue(z[0], true);

            propertyGrid1.SelectedObject = ysp;
            UpdateTreeNode(ysp);
            PillarMath.HighLow(ysp.Lines, ysp.Verts, true);
            forming1.ShowAll();
            if (OperManage != null)
            {
                OperManage.Clear();
            }
        }

        void toolStripButton9_Click(object sender, EventArgs e)
        {
            forming1.Command(LeadWire.DrawLeadWire);
        }

        void toolStripButton12_Click(object sender, EventArgs e)
        {
            forming1.Command(LeadWire.DrawSetJB);
        }

        /// <summary>
        /// Converts picked lines to arcs in a loop until the user cancels a pick.
        /// </summary>
        void toolStripButton20_Click(object sender, EventArgs e)
        {
            forming1.Command(_LineToArc);
        }
        //线段转圆弧
        static void _LineToArc(Editor ed)
        {
            // Runs only when the editor content is a Shape. Each pick accepts only SideLines and
            // Arounds, converts each picked figure with the pick bound, and redraws.
            // ContentChange(0) is called before the figures change. Any non-OK pick status ends
            // the command.
            if (!(ed.Entitys is Shape))
            {
                return;
            }
            while (true)
            {
                var er = ed.PickEntitys("选取线梁[圆弧化]", n => n is Arounds || n is SideLines, null);
                if (er.Status != Forming.ResultStatus.OK)
                {
                    return;
                }
                ed.ContentChange(0);
                for (int i = 0; i < er.Value.Count; ++i)
                {
                    if (er.Value[i] is SideLines)
                    {
                        (er.Value[i] as SideLines).To_Arc(er.Bound);
                    }
                    else if (er.Value[i] is Arounds)
                    {
                        (er.Value[i] as Arounds).To_Arc(er.Bound);
                    }
                }
                ed.Draw();
            }
        }



        //撤销回退
        void toolStripButton21_Click(object sender, EventArgs e)
        {
            // OperManage is null in the edit form, so undo and redo do nothing there.
            if (OperManage != null)
            {
                OperManage.Undo();
            }
        }

        private void toolStripButton22_Click(object sender, EventArgs e)
        {
            if (OperManage != null)
            {
                OperManage.Mredo();
            }
        }

        void toolStripButton23_Click(object sender, EventArgs e)
        {
            forming1.Command(Arounds.DrawAround4);
        }


        void toolStripButton24_Click(object sender, EventArgs e)
        {
            PillarVert.IN_SLJBZJ = (Grand.SL_JB_ZJ)Helper.GetJbZj(diamComBox.Text);
            QuickForm.LoadA(PillarVert.IN_SLJBZJ);
            forming1.Command(PillarVert.__Place_PillarVert6);
        }

        /// <summary>
        /// LT, LTO, LTOO and LTO3 are named canvas commands; each button runs its command only when
        /// the canvas holds a Shape.
        /// </summary>
        private void toolStripButton10_Click_1(object sender, EventArgs e)
        {
            if (!(forming1.Entitys is Shape))
            {
                return;
            }
            forming1.Command("LT");
        }

        private void toolStripButton27_Click_1(object sender, EventArgs e)
        {
            if (!(forming1.Entitys is Shape))
            {
                return;
            }
            forming1.Command("LTO");
        }

        private void toolStripButton28_Click(object sender, EventArgs e)
        {
            if (!(forming1.Entitys is Shape))
            {
                return;
            }
            forming1.Command("LTOO");
        }

        private void toolStripButton29_Click(object sender, EventArgs e)
        {
            if (!(forming1.Entitys is Shape))
            {
                return;
            }
            forming1.Command("LTO3");
        }
        /// <summary>
        /// After the dialog returns OK, the form hides and disables itself, refreshes the zoom, and
        /// sends request code 6. Shapes then arrive through the LParam 1 and 2 replies in WndProc,
        /// and the LParam 0 reply shows and enables the form again, which ends the wait below.
        /// </summary>
        void toolStripButton25_Click(object sender, EventArgs e)
        {
            Form2 dlg = new Form2();
            if (dlg.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            //发送通知给命令批量识别大样
            this.Visible=false;
            this.Enabled = false;
            this.TopMost = false;
            ZOriginalSet.Zoom = GetBili;
            API.SendMessage(PickedForm, WM_USER + 5, 6, 0);
            while (!this.Enabled)
            {
                Application.DoEvents();
            }
            this.TopMost = Grand.ConfigKeeper.GetValue<bool>("PatternForm_TopMost", false);
        }

        /// <summary>
        /// Loads shapes from a .pil file and merges each through ShiBieZhu, so duplicates prompt as
        /// usual. A file whose Uri equals the store's current file is refused.
        /// </summary>
        void toolStripButton26_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dig = new System.Windows.Forms.OpenFileDialog();
            dig.Filter = "Shape文件(*.pil)|*.pil";
            dig.Title = "逐个识别大样文件(可以多选)";
            if (dig.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            if (ShapeWare.ShapeWareSet.FileName != "")
            {//保持当前图纸不可选中
                var v = new Uri(dig.FileName);
                var v2 = new Uri(ShapeWare.ShapeWareSet.FileName);
                if (v == v2)
                {
                    return;
                }
            }
            var re = ShapeWare.ReadShape(dig.FileName);

            if (re == null)
            {
                return;
            }

            for (int i = 0; i < re.Count; ++i)
            {
                ShiBieZhu(re[i]);
            }
        }

        private void toolStripButton27_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The four hook items set Arounds.HOOKVALUE to 3, 4, 2 and 0 in turn, then start the same
        /// DrawAround5 command, which reads the value.
        /// </summary>
        private void 度钩ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Arounds.HOOKVALUE = 3;
            forming1.Command(Arounds.DrawAround5);
        }

        private void 度钩ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            Arounds.HOOKVALUE = 4;
            forming1.Command(Arounds.DrawAround5);
        }

        private void 度钩ToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            Arounds.HOOKVALUE = 2;
            forming1.Command(Arounds.DrawAround5);
        }

        private void 度钩ToolStripMenuItem3_Click(object sender, EventArgs e)
        {
            Arounds.HOOKVALUE = 0;
            forming1.Command(Arounds.DrawAround5);
        }

        /// <summary>
        /// For a group node (no Tag), it asks once, removes every child shape from the store, and
        /// clears the canvas. For a node with a shape, only the removal from the top-level node
        /// collection runs.
        /// </summary>
        private void 删除ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            TreeNode tn = ShapeTreeView.SelectedNode;
            if (tn == null)
            {
                return;
            }
            if (tn.Tag == null)
            {
                string text = "是否删除 " + tn.Text + " 下所有图形？";
                if (MessageBox.Show(text, "询问", MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }
                for (int i = 0; i < tn.Nodes.Count; ++i)
                {
                    Shape v = (Shape)tn.Nodes[i].Tag;
                    ShapeWare.ShapeWareSet.Remove(v);
                }
                forming1.Entitys = null;
            }
            ShapeTreeView.Nodes.Remove(tn);
        }

        private void ShapeTreeViewMenu_Opening(object sender, CancelEventArgs e)
        {
            // 设置标高 is offered only in grouping mode 2.
            设置标高ToolStripMenuItem.Visible = ShapeTreeView_Mode == 2;
        }

        /// <summary>
        /// Applies one elevation pair to every shape in a group node. The first child seeds the
        /// Form2 dialog, GetValue returns the start and end, and the group text is rebuilt from the
        /// last child's GaoText plus the child count, such as "(5)". Shape nodes and empty groups
        /// are ignored.
        /// </summary>
        private void 设置标高ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode tn = ShapeTreeView.SelectedNode;
            if (tn == null)
            {
                return;
            }
            if (tn.Tag == null && tn.Nodes.Count > 0)
            {
                Shape sp = (Shape)tn.Nodes[0].Tag;
                Form2 dlg = new Form2(sp, "设置标高", "设置本层[" + tn.Text + "]下所有标高了吗？");
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    int[] baog = dlg.GetValue();
                    if (baog != null)
                    {
                        for (int i = 0; i < tn.Nodes.Count; ++i)
                        {
                            sp = (Shape)tn.Nodes[i].Tag;
                            sp.mStart = baog[0];
                            sp.mEnd = baog[1];
                        }
                        tn.Text = sp.GaoText + string.Format("({0})", tn.Nodes.Count);
                    }
                }
            }
        }
    }

}
