/*
 * A WinForms user control that lists drawings in a flat TreeView, one top-level node per drawing,
 * and opens each one in a form inside the MDI main window. A node's Tag starts empty and gets a
 * Drawing on first left-click, which either reads the matching .set file under FilePath or starts
 * an empty drawing named after the node. The static Current array keeps shown drawings with the
 * most recently shown first: SetAndReShow moves a drawing to the front and the FormClosing handler
 * takes it out. OpenXmlFile rebuilds the node list from a project XML and sets FilePath,
 * SaveXmlFile writes the node names back, and SaveFile writes each changed open drawing to its own
 * .set file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using EControls;
using Snow;
using Snow.Forms;
using EvroZo;
using Grand;
namespace EvroZo{
    public class FileCatalog : UserControl{
        //+++  List 200805  +++//
        System.ComponentModel.IContainer components;
        TreeView entityTreeView;
        ImageList imageList1;
        ContextMenuStrip contextMenuStrip4;
        ToolStripMenuItem createNewDrawingToolStripMenuItem;
        ContextMenuStrip contextMenuStrip5;
        ToolStripMenuItem toolStripMenuItem2;
        ToolStripMenuItem toolStripMenuItem3;
        ToolStripMenuItem toolStripMenuItem4;
        ToolStripSeparator toolStripSeparator1;
        ToolStripMenuItem toolStripMenuItem5;
        ToolStripSeparator toolStripSeparator2;
        ToolStripMenuItem PositionToZeroToolStripMenuItem;
        ToolStripMenuItem toolStripMenuItem8;
        ToolStripMenuItem toolStripMenuItem9;
        //+++  +++  +++  +++  +++//
        public string FilePath;
        /// <summary>
        /// Set by the constructor; a second construction throws before reaching the assignment, so
        /// this keeps the first control.
        /// </summary>
        internal static FileCatalog Instance;
        /// <summary>
        /// Set true by AddNode and RemoveNode, cleared only by the parameterless SaveFile.
        /// </summary>
        public bool IsChange;
        //+++  List 191118  +++//
        private EFormMDI MainForm;
        private PropertyGrid PropertyGridView;
        /// <summary>
        /// Shown drawings, most recently shown at index 0; null when there are none, because
        /// CloseForm sets it to null instead of shrinking it to length zero.
        /// </summary>
        public static Drawing[] Current;
        /// <summary>
        /// When set, both new-drawing menu items call it with a fixed name and a null list instead
        /// of adding a bare node; OpenXmlFile clears it.
        /// </summary>
        public Action<string, List<Entity>> AddDrawing;
        //+++  +++  +++  +++  +++//
        public FileCatalog(EFormMDI f, PropertyGrid pg){
            FilePath = "";
            InitializeComponent();
            MainForm = f;
            PropertyGridView = pg;
            entityTreeView.NodeMouseClick += entityTreeView_NodeMouseClick;
            entityTreeView.LabelEdit = true;
            entityTreeView.AfterLabelEdit += entityTreeView_AfterLabelEdit;
            // The check runs after InitializeComponent and the event hookups, so a second instance
            // throws with its controls already built.
            if(Instance  != null){
                throw(new Exception("g發生重複"));
            }
            Instance = this;
        }
        //+++  List 210219  +++//
        void EntitySelectChangedEvent(List<Entity> sender){
            // The grid shows an entity only when exactly one is selected; a null or multi-entity
            // selection clears it, and with no grid nothing happens.
            if(PropertyGridView == null){
            }else if(sender == null || sender.Count != 1){
                PropertyGridView.SelectedObject = null;
            }else{
                PropertyGridView.SelectedObject = sender[0];
            }
        }
        //+++  +++  +++  +++  +++//
        //+++  List 191003  +++//
        public void NodesClear(){
            entityTreeView.Nodes.Clear();
        }
        //+++  +++  +++  +++  +++//
        //+++  List 200209  +++//
        internal void Add(string name,IList<Entity> es){
            TreeNode node = null;
            // An empty name takes the next auto number from AddNode(); any other name is made
            // unique among the top-level nodes.
            if(name == ""){
                node = AddNode();
            }else{
                //+++  名字重複編名  +++//
                int n = 1;
                string newName = name;
                bool found = true;
                // The whole list is scanned again after each rename because the suffixed name can
                // itself collide: with nodes "A" and "A#1", adding "A" gives "A#1" (n becomes 2),
                // then "A#1#2", since the suffix is appended to the already changed name.
                while(found){
                    found = false;
                    for(int i=0; i<entityTreeView.Nodes.Count; i++){
                        if(entityTreeView.Nodes[i].Text == newName){
                            newName = string.Format(newName + "#{0}",n);
                            n ++;
                            found = true;
                            break;
                        }
                    }
                }
                node = new TreeNode(newName);
                AddNode(node);
            }
            Drawing draw = new Drawing(EProject.GetCurrent());
            draw.Name = node.Text;
            // es is dereferenced directly, so it must not be null; each entity goes through Copy()
            // before it is added to the drawing.
            for(int i=0; i<es.Count; i++){
                draw.EntityS.Add(es[i].Copy());
            }
            node.Tag = draw;
            draw.Node = node;
            draw.catalog = this;
            // The Tag is already set, so SetAndReShow skips loading and just opens the form;
            // isChanged is set afterwards so the new drawing counts as unsaved.
            SetAndReShow(node);
            draw.isChanged = true;
        }
        //+++  +++  +++  +++  +++//
        //+++  List 191005  +++//
        public int Count{
            get{
                return entityTreeView.Nodes.Count;
            }
        }
        //+++  +++  +++  +++  +++//
        //+++  List 191005  +++//
        public void AddNode(TreeNode nd){
            entityTreeView.Nodes.Add(nd);
            nd.ContextMenuStrip = contextMenuStrip5;
            IsChange = true;
        }
        //+++  +++  +++  +++  +++//
        //+++  List 191005  +++//
        internal void RemoveNode(TreeNode nd){
            entityTreeView.Nodes.Remove(nd);
            IsChange = true;
        }
        //+++  +++  +++  +++  +++//
        //+++  List 210105  +++//
        void ToFront(Drawing p){
            // Example: Current = [A,B,C] and p = C gives [C,A,B]; p = D, not present, grows the
            // array to four and shifts to give [D,A,B,C]; p already at index 0 changes nothing.
            if(Current == null){
                Current = new Drawing[]{p};
            }else{
                if(Current[0] != p){
                    //+++  看看Current[]有沒有一模一樣的p  +++//
                    for(int i=0; i<Current.Length; i++){
                        if(Current[i] == p){
                            for(int j=i; j>0; j--){
                                Current[j] = Current[j-1];
                            }
                            Current[0] = p;
                            return;
                        }
                    }
                    //+++  +++  +++  +++  +++  +++  +++  +++  +++  +++//
                    Array.Resize<Drawing>(ref Current, Current.Length+1);
                    for(int i=Current.Length-1; i>0; i--){
                        Current[i] = Current[i-1];
                    }
                    Current[0] = p;
                }
            }
        }
        //+++  +++  +++  +++  +++  +++  +++  +++  +++  +++//
        //+++  210105 清掉  +++//
        void CloseForm(Object sender,FormClosingEventArgs e){
            // The sender must be a JCForm. Later entries shift left over the closing drawing and
            // the array shrinks by one: closing B in [A,B,C] gives [A,C,C], then [A,C].
            JCForm form = (JCForm)sender;
            Drawing p = form.GetDrawing;
            if(Current != null){
                for(int i=0; i<Current.Length; i++){
                    if(Current[i] == p){
                        //+++  移走i那格  +++//
                        for(int j=i; j<Current.Length-1; j++){
                            Current[j] = Current[j+1];
                        }
                        //+++  +++  +++  +++  +++  +++  +++  +++  +++//
                        if(Current.Length == 1){
                            Current = null;
                            return;
                        }
                        Array.Resize<Drawing>(ref Current, Current.Length-1);
                        return;
                        //+++  +++  +++  +++  +++  +++  +++  +++  +++//
                    }
                }
            }
        }
        //+++  +++  +++  +++  +++  +++  +++  +++  +++  +++//
        //+++  List 191005  +++//
        void entityTreeView_NodeMouseClick(Object sender,TreeNodeMouseClickEventArgs e){
            // A right-click only selects the node so the node menu handlers, which read
            // SelectedNode, act on it; middle and other buttons do nothing.
            if(e.Button != MouseButtons.Left){
                if(e.Button == MouseButtons.Right){
                    entityTreeView.SelectedNode = e.Node;
                }
                return;
            }
            if(PropertyGridView != null){
                PropertyGridView.SelectedObject = null;
            }
            TreeNode treeNode = e.Node;
            SetAndReShow(treeNode);
        }
        //+++  +++  +++  +++  +++//
        //+++  List 210105  +++//
        Drawing SetAndReShow(TreeNode treeNode){
            // Loads lazily: a node whose Tag is null gets its Drawing here, from disk when
            // FilePath exists and holds a .set file named after the node text.
            Drawing p = (Drawing)treeNode.Tag;
            if(p == null){
                //+++  新建 Load檔案  +++//
                p = new Drawing(EProject.GetCurrent());
                if(Directory.Exists(FilePath) && File.Exists(FilePath + @"\" + treeNode.Text + ".set")){
                    SnowFile s = SnowFile.OpenFile(FilePath + @"\" + treeNode.Text + ".set");
                    p.ReadFile2(s);
                }else{
                    p.Name = treeNode.Text;
                }
                //+++  +++  +++  +++  +++  +++  +++  +++//
                treeNode.Tag = p;
                p.Node = treeNode;
                // A drawing read from a file may carry a different name; the node text wins so
                // that SaveFile later writes to the file named after the node.
                if(p.Name != treeNode.Text){
                    p.Name = treeNode.Text;
                }
                p.catalog = this;
            }
            JCForm form = p.Show();
            form.GetSnowDraw.SeleEntityChanged += EntitySelectChangedEvent;
            // This check runs before MainForm.AddForm below, and the FormClosing handler that
            // updates Current is attached only on this branch.
            if(form.Parent == null){//+++  210825  +++//
                                    form.GetSnowDraw.SeleEntityChanged += EntitySelectChangedEvent;
                                    form.FormClosing += CloseForm;
            }
            MainForm.AddForm(form);
            // Runs on every click, including one on an already loaded drawing, so the clicked
            // drawing becomes Current[0].
            ToFront(p);
            return p;
        }
        //+++  +++  +++  +++  +++//
        //+++  List 191005  +++//
        public void CloseForm(){
            // Nodes whose Tag is still null were never loaded and have no form to close; every
            // node is removed afterwards.
            for(int i=0; i<entityTreeView.Nodes.Count; i++){
                TreeNode treeNode = entityTreeView.Nodes[i];
                Drawing p = (Drawing)treeNode.Tag;
                if(p != null){
                    p.CloseForm();
                }
            }
            entityTreeView.Nodes.Clear();
        }
        //+++  +++  +++  +++  +++//
        void entityTreeView_AfterLabelEdit(Object sender,NodeLabelEditEventArgs e){
            // Label is null when the edit ended without a change to the text.
            if(e.Label == null){
                e.CancelEdit = true;
                return;
            }
            string newName = e.Label.Trim();
            if(string.IsNullOrWhiteSpace(newName)){
                e.CancelEdit = true;
                return;
            }
            //+++  若重複 取消  +++//
            for(int i=0; i<this.Count; i++){
                if(entityTreeView.Nodes[i].Text == e.Label){
                    e.CancelEdit = true;
                    return;
                }
            }
            // The .set file is renamed only when a file for the old node text exists; the new-name
            // path is passed first and the old-name path second.
            if(Directory.Exists(FilePath) && File.Exists(FilePath + @"\" + e.Node.Text + ".set")){
                API.ReNameFile(FilePath + @"\" + e.Label + ".set",FilePath + @"\" + e.Node.Text + ".set");
            }
            //+++  +++  +++  +++  +++  +++  +++  +++  +++  +++//
            Drawing p = (Drawing)e.Node.Tag;
            if(p != null){
                p.Name = e.Label;
                p.isChanged = true;
            }
            // The node text changes only after the file and the loaded drawing are updated, and
            // then the SnowAttribute command is issued.
            e.Node.Text = e.Label;
            SnowAttribute.Command("寫入檔案", null);
        }
        void ToolStripMenuItem2_Click(Object sender,EventArgs e){
            // An empty path shows a message; otherwise the part before the last backslash is
            // opened, so "C:\p\a.set" opens "C:\p".
            string path = (string)SnowAttribute.Command("取得Set圖檔資料夾", null);
            if(path == ""){
                MessageBox.Show("先“開啟舊檔”","提示");
            }else{
                System.Diagnostics.Process.Start(path.Substring(0,path.LastIndexOf('\\')));
            }
        }
        void ToolStripMenuItem3_Click(Object sender,EventArgs e){
            // Assumes SelectedNode is set, which the right-click handler does before this menu can
            // open.
            if(MessageBox.Show("確定要『刪除』"+this.entityTreeView.SelectedNode.Text+"嗎?","" ,
                              MessageBoxButtons.YesNo,MessageBoxIcon.Asterisk) == DialogResult.Yes){
                TreeNode treeNode = this.entityTreeView.SelectedNode;
                Drawing p = (Drawing)treeNode.Tag;
                if(p != null){
                    p.CloseForm();
                }
                // The Tag is read again after p.CloseForm(): if it is null now, the .set file is
                // deleted from disk; otherwise the drawing is only removed from its project's
                // DrawingS.
                p = (Drawing)treeNode.Tag;//+++  為了確認  +++//
                if(p == null){
                    if(Directory.Exists(FilePath) && File.Exists(FilePath + @"\" + treeNode.Text + ".set")){
                        API.DeleteFile(FilePath + @"\" + treeNode.Text + ".set");
                    }
                }else{
                    p.EProject.DrawingS.Remove(p);
                }
                entityTreeView.Nodes.Remove(treeNode);
                SnowAttribute.Command("寫入檔案", null);
            }
        }
        void ToolStripMenuItem4_Click(Object sender,EventArgs e){
            this.entityTreeView.SelectedNode.BeginEdit();
        }
        /// <summary>
        /// Both new-drawing menu items, on the tree background and on a node, share this handler.
        /// </summary>
        void createNewDrawingToolStripMenuItem_Click(Object sender,EventArgs e){
            if(AddDrawing != null){
                AddDrawing("新圖檔",null);
            }else{
                AddNode();
            }
        }
        /// <summary>
        /// Picks one more than the highest number found after the pattern: nodes "圖檔#2" and "圖檔#7"
        /// give "圖檔#8". The pattern is not anchored, so the number can sit anywhere in the text,
        /// and a digit run too long for int makes int.Parse throw.
        /// </summary>
        TreeNode AddNode(){
            int number=0;//++++++  編號  ++++++//
            for(int i=0; i<entityTreeView.Nodes.Count; i++){
                if(Regex.IsMatch(entityTreeView.Nodes[i].Text,@"圖檔#[0-9]{1,}")){
                    Match ma = Regex.Match(entityTreeView.Nodes[i].Text,@"圖檔#([0-9]{1,})");
                    int value = int.Parse(ma.Groups[1].Value);
                    if(value > number){
                        number = value;
                    }
                }
            }
            number ++;//+++  +++  +++  +++  +++  +++  +++//
            TreeNode c1 = new TreeNode("圖檔#" + number);
            AddNode(c1);
            IsChange = true;
            return c1;
        }
        void entityTreeView_AfterSelect(Object sender,TreeViewEventArgs e){
        }
        //+++  210322  設原點  +++//
        void PositionToZeroToolStripMenuItem_Click(Object sender,EventArgs e){
            // Only drawings already loaded, with a non-null Tag, can be changed; an unloaded node
            // is ignored.
            if(entityTreeView.SelectedNode == null){
                return;
            }
            Drawing fp = (Drawing)entityTreeView.SelectedNode.Tag;
            if(fp == null){
                return;
            }
            fp.OriginPoint = Vector3d.ZERO;
        }
        //+++  210421 設標高  +++//
        void ToolStripMenuItem8_Click(Object sender,EventArgs e){
            if(entityTreeView.SelectedNode == null){
                return;
            }
            Drawing fp = (Drawing)entityTreeView.SelectedNode.Tag;
            if(fp == null){
                return;
            }
            // A null result leaves the elevation as it was; any other text goes through
            // Grand.Text.Val.
            string str = InputBox.Show("設標高","標高",fp.Elevation.ToString(),null);
            if(str != null){
                fp.Elevation = Grand.Text.Val(str);
            }
        }
        //=============================
        void ToolStripMenuItem9_Click(Object sender,EventArgs e){
            if(entityTreeView.SelectedNode == null){
                return;
            }
            Drawing fp = (Drawing)entityTreeView.SelectedNode.Tag;
            if(fp == null){
                return;
            }
            string[] ss = InputBox2.Show("設樓層","樓層",fp.Floors.ToString(),"樓高",fp.Height.ToString(),null);
            if(ss != null){
                // TryParse writes 0 when parsing fails, replacing these starting values; 0 fails
                // the range tests below, so the old value stays. Floors accept 1 to 999 and height
                // anything strictly between 0 and 100, and isChanged is set even when neither
                // value changes.
                int v1 = 1;
                double v2 = 3;
                int.TryParse(ss[0],out v1);
                double.TryParse(ss[1],out v2);
                if(v1>0 && v1<1000){
                    fp.Floors = v1;
                }
                if(v2>0 && v2<100){
                    fp.Height = v2;
                }
                fp.isChanged = true;
            }
        }
        //+++  200209  +++//
        public void SaveFile(){
            // Only loaded, open and changed drawings are written; unloaded nodes keep their files
            // on disk untouched.
            for(int i=0; i<entityTreeView.Nodes.Count; i++){
                TreeNode treeNode = entityTreeView.Nodes[i];
                Drawing p = (Drawing)treeNode.Tag;
                if(p != null && p.IsOpen && p.IsChange()){
                    SaveFile(p);
                }
            }
            IsChange = false;
        }
        //+++  ---  +++//
        internal void SaveFile(Drawing p){
            if(p != null){
                // The drawing fills the SnowFile, which is then written to FilePath plus Name and
                // ".set"; Name is kept equal to the node text by SetAndReShow and by rename.
                SnowFile sf = new SnowFile();
                p.ASnowFile(sf);
                ((ArrayStream)sf).SaveFile(FilePath + @"\" + p.Name + ".set");
            }
        }
        //+++  200106  +++//
        public XmlWriteNode SaveXmlFile(){
            // Writes the default color and the node names in tree order; the list element is left
            // out when there are no nodes.
            XmlWriteNode writeNode = new XmlWriteNode("技成設計檔");
            writeNode["預設顏色"] = Entity.DefaultColor;
            if(Count > 0){
                XmlWriteNode n1 = new XmlWriteNode("開啟的圖檔");
                for(int i=0; i<Count; i++){
                    XmlWriteNode n2 = new XmlWriteNode("檔名");
                    n2.Add("名稱",entityTreeView.Nodes[i].Text);
                    n1.Add(n2);
                }
                writeNode.Add(n1);
            }
            return writeNode;
        }
        //+++  +++  +++  +++  +++//
        //+++  200806  +++//
        public void OpenXmlFile(string path){
            // Closes current drawings and clears AddDrawing first. Only the first list element is
            // read, names that are empty are skipped, and new nodes get a null Tag and load on
            // their first click. FilePath is set even when the XML is missing or has another root
            // name.
            CloseForm();
            AddDrawing = null;
            XmlReadNode readNode = XmlReadNode.OpenFile(path);
            if(readNode != null && readNode.Name == "技成設計檔"){
                Entity.DefaultColor = readNode.Read("預設顏色" ,Color.White);
                for(int i=0; i<readNode.Count; i++){
                    XmlReadNode xx = readNode[i];
                    if(xx.Name == "開啟的圖檔"){
                        for(int j=0; j<xx.Count; j++){
                            XmlReadNode yy = xx[j];
                            if(yy.Name == "檔名"){
                                string s = yy.Read("名稱" ,"");
                                if(s != ""){
                                    TreeNode treeNode1 = new TreeNode(s);
                                    AddNode(treeNode1);
                                }
                            }
                        }
                        break;
                    }
                }
            }
            FilePath = Path.GetDirectoryName(path) + @"\";
        }
        protected override void Dispose(bool disposing){
            if(disposing && components != null){
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The tree's own menu, contextMenuStrip4, only creates drawings; contextMenuStrip5 is
        /// attached to each node by AddNode, and its toolStripMenuItem5 reuses the new-drawing
        /// handler.
        /// </summary>
        void InitializeComponent(){
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileCatalog));
            entityTreeView = new TreeView();
            contextMenuStrip4 = new ContextMenuStrip(components);
            createNewDrawingToolStripMenuItem = new ToolStripMenuItem();
            imageList1 = new ImageList(components);
            contextMenuStrip5 = new ContextMenuStrip(components);
            toolStripMenuItem2 = new ToolStripMenuItem();
            toolStripMenuItem3 = new ToolStripMenuItem();
            toolStripMenuItem4 = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            toolStripMenuItem5 = new ToolStripMenuItem();
            toolStripSeparator2 = new ToolStripSeparator();
            PositionToZeroToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem8 = new ToolStripMenuItem();
            toolStripMenuItem9 = new ToolStripMenuItem();
            contextMenuStrip4.SuspendLayout();
            contextMenuStrip5.SuspendLayout();
            this.SuspendLayout();
            //+++  entityTreeView  +++//
            entityTreeView.BackColor = Color.Linen;
            entityTreeView.ContextMenuStrip = contextMenuStrip4;
            entityTreeView.Dock = DockStyle.Fill;
            entityTreeView.HideSelection = false;
            entityTreeView.ImageIndex = 0;
            entityTreeView.ImageList = imageList1;
            entityTreeView.Location = new Point(0, 0);
            entityTreeView.Name = "entityTreeView";
            entityTreeView.SelectedImageIndex = 0;
            entityTreeView.Size = new Size(150, 183);
            entityTreeView.TabIndex = 0;
            entityTreeView.AfterSelect += entityTreeView_AfterSelect;
            //+++  contextMenuStrip4  +++//
            contextMenuStrip4.Items.AddRange(new ToolStripItem[]{createNewDrawingToolStripMenuItem});
            contextMenuStrip4.Name = "contextMenuStrip4";
            contextMenuStrip4.Size = new Size(125, 26);
            //+++  createNewDrawingToolStripMenuItem  +++//
            createNewDrawingToolStripMenuItem.Name = "createNewDrawingToolStripMenuItem";
            createNewDrawingToolStripMenuItem.Size = new Size(124, 22);
            createNewDrawingToolStripMenuItem.Text = "新增圖檔";
            createNewDrawingToolStripMenuItem.Click += createNewDrawingToolStripMenuItem_Click;
            //+++  imageList1  +++//
            imageList1.Images.Add((Image)resources.GetObject("file.png")); // the one picture of the list (no ImageListStreamer in the repository)
            imageList1.TransparentColor = Color.Transparent;
            imageList1.Images.SetKeyName(0, "file.png");
            //+++  contextMenuStrip5  +++//
            contextMenuStrip5.Items.AddRange(new ToolStripItem[]{toolStripMenuItem2, toolStripMenuItem3, toolStripMenuItem4, toolStripSeparator1, toolStripMenuItem5, toolStripSeparator2, PositionToZeroToolStripMenuItem, toolStripMenuItem8, toolStripMenuItem9});
            contextMenuStrip5.Name = "contextMenuStrip5";
            contextMenuStrip5.Size = new Size(153, 192);
            //+++  toolStripMenuItem2  +++//
            toolStripMenuItem2.Name = "toolStripMenuItem2";
            toolStripMenuItem2.Size = new Size(152, 22);
            toolStripMenuItem2.Text = "開啟資料夾";
            toolStripMenuItem2.Click += ToolStripMenuItem2_Click;
            //+++  toolStripMenuItem3  +++//
            toolStripMenuItem3.Name = "toolStripMenuItem3";
            toolStripMenuItem3.Size = new Size(152, 22);
            toolStripMenuItem3.Text = "刪除";
            toolStripMenuItem3.Click += ToolStripMenuItem3_Click;
            //+++  toolStripMenuItem4  +++//
            toolStripMenuItem4.Name = "toolStripMenuItem4";
            toolStripMenuItem4.Size = new Size(152, 22);
            toolStripMenuItem4.Text = "重新命名";
            toolStripMenuItem4.Click += ToolStripMenuItem4_Click;
            //+++  toolStripSeparator1  +++//
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(149, 6);
            //+++  toolStripMenuItem5  +++//
            toolStripMenuItem5.Name = "toolStripMenuItem5";
            toolStripMenuItem5.Size = new Size(152, 22);
            toolStripMenuItem5.Text = "新增圖檔";
            toolStripMenuItem5.Click += createNewDrawingToolStripMenuItem_Click;
            //+++  toolStripSeparator2  +++//
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(149, 6);
            //+++  PositionToZeroToolStripMenuItem  +++//
            PositionToZeroToolStripMenuItem.Image = (Image)resources.GetObject("PositionToZeroToolStripMenuItem.Image");
            PositionToZeroToolStripMenuItem.Name = "PositionToZeroToolStripMenuItem";
            PositionToZeroToolStripMenuItem.Size = new Size(152, 22);
            PositionToZeroToolStripMenuItem.Text = "設原點";
            PositionToZeroToolStripMenuItem.Click += PositionToZeroToolStripMenuItem_Click;
            //+++  toolStripMenuItem8  +++//
            toolStripMenuItem8.Name = "toolStripMenuItem8";
            toolStripMenuItem8.Size = new Size(152, 22);
            toolStripMenuItem8.Text = "設標高";
            toolStripMenuItem8.Click += ToolStripMenuItem8_Click;
            //+++  toolStripMenuItem9  +++//
            toolStripMenuItem9.Name = "toolStripMenuItem9";
            toolStripMenuItem9.Size = new Size(152, 22);
            toolStripMenuItem9.Text = "設樓層";
            toolStripMenuItem9.Click += ToolStripMenuItem9_Click;
            //+++  FileCatalog  +++//
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(entityTreeView);
            this.Name = "FileCatalog";
            this.Size = new Size(150, 183);
            contextMenuStrip4.ResumeLayout(false);
            contextMenuStrip5.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
