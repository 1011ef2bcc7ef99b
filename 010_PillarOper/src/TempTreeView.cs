/*
 * LoadFile builds the node list, and GetShape turns a node into a Shape: either one of two shapes
 * made in code or a .pil file opened by name. MouseMove tracks the hovered node in treeNode, tints
 * it, stores its shape in mShape and calls forming1.ShowAll. Draw is hooked as forming1's
 * StartDraw and paints whatever mShape holds. MouseDown calls GetShape again for the pressed node
 * and passes a non-null result on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Forming;
using Grand;

namespace PillarOper
{
    /// <summary>
    /// Lists two built-in shapes followed by one node per .pil file in the 自定义柱大样 folder under the
    /// startup path (where 添加柱 saves templates). Hovering previews a shape, and pressing passes it to AfterSelect.
    /// </summary>
    class TempTreeView : UserControl
    {
        /// <summary>
        /// Set from the constructor argument and called with each shape picked by a mouse press.
        /// </summary>
        internal Action<Shape> AfterSelect;
        /// <summary>
        /// The node currently under the mouse and tinted, or null.
        /// </summary>
        TreeNode treeNode;
        /// <summary>
        /// Shape of the hovered node, read by Draw.
        /// </summary>
        Shape mShape;

        private IContainer components;
        private Forming.Forming forming1;
        private TreeView treeView1;

        public TempTreeView(Action<Shape> afterSelect)
        {
            InitializeComponent();

            this.AfterSelect = afterSelect;

            LoadFile();

            forming1.StartDraw = Draw;

            this.treeView1.MouseMove += treeView1_MouseMove;
        }

        /// <summary>
        /// Clears and refills the tree. The two built-in nodes must come first, because GetShape
        /// recognises them by their position in Nodes. A missing folder leaves only those two.
        /// </summary>
        internal void LoadFile()
        {
            treeView1.Nodes.Clear();

            string path = Application.StartupPath + "\\自定义柱大样";

            treeView1.Nodes.Add("无");
            treeView1.Nodes.Add("圆");

            if (Directory.Exists(path))
            {
                DirectoryInfo dir = new DirectoryInfo(path);

                FileInfo[] files = dir.GetFiles("*.pil");

                for (int i = 0; i < files.Length; i++)
                {
                    // GetShape appends .pil to the node text, so the text has to be the file name
                    // without that extension.
                    treeView1.Nodes.Add(Grand.Text.GetFileName(files[i].Name));
                }
            }

            // The old nodes are gone, so the hover state is reset; a stale treeNode would point at
            // a removed node.
            this.treeNode = null;

            this.mShape = null;
        }

        /// <summary>
        /// Work happens only when the hovered node changes, so a file is opened once per newly
        /// hovered node rather than on every mouse move. The previous node gets the tree's own back
        /// colour back before the new one is tinted.
        /// </summary>
        private void treeView1_MouseMove(object sender, MouseEventArgs e)
        {
            var info = treeView1.HitTest(e.X, e.Y);

            if (info.Node != this.treeNode)
            {
                if (this.treeNode != null)
                {
                    this.treeNode.BackColor = this.treeView1.BackColor;

                    treeView1.Invalidate(this.treeNode.Bounds);
                }

                this.treeNode = info.Node;

                // Moving off all nodes clears the shape and returns before ShowAll is called.
                if (this.treeNode == null)
                {
                    this.mShape = null;

                    return;
                }

                this.mShape = this.GetShape(this.treeNode);

                forming1.ShowAll(0.05f);

                this.treeNode.BackColor = Color.Tan;

                treeView1.Invalidate(this.treeNode.Bounds);
            }
        }

        /// <summary>
        /// Draws the Lines, Verts and Aros of the current shape in teal, skipping any that are
        /// null; with no hovered shape nothing is drawn.
        /// </summary>
        private void Draw(FigureCollection es, Monitor g)
        {
            if (mShape == null)
            {
                return;
            }

            g.SetColor(Color.Teal);

            if (mShape.Lines != null)
            {
                foreach (var line in mShape.Lines)
                {
                    line.Draw2(g);
                }
            }

            if (mShape.Verts != null)
            {
                foreach (var pv in mShape.Verts)
                {
                    pv.Draw2(g);
                }
            }

            if (mShape.Aros != null)
            {
                foreach (var a in mShape.Aros)
                {
                    a.Draw2(g);
                }
            }
        }

        /// <summary>
        /// The first two nodes are matched by reference, not by text, so a file that shares a
        /// built-in name still opens from disk. Every other node is opened as "&lt;node
        /// text&gt;.pil" from the same folder LoadFile scanned.
        /// </summary>
        Shape GetShape(TreeNode node)
        {
            if (node == null)
            {
                return null;
            }

            if (node == treeView1.Nodes[0])
            {
                Shape s = new Shape();

                s.Name = "无";

                s.mJB = JB_2ZJ_2JJ_BTE.J;

                // A 500 by 500 square given by its four corners.
                SideLines.VERTEX[] v = new SideLines.VERTEX[]
                { 
                    new SideLines.VERTEX(0,0),
                    new SideLines.VERTEX(0, 500),
                    new SideLines.VERTEX(500, 500),
                    new SideLines.VERTEX(500, 0)
                };

                SideLines l = new SideLines(v);

                s.Lines = new SideLines[] { l };

                return s;
            }
            else if (node == treeView1.Nodes[1])
            {
                Shape s = new Shape();

                s.Name = "圆";

                s.mJB = JB_2ZJ_2JJ_BTE.B;

                // Two vertices, each built with a third argument of 1.
                SideLines.VERTEX[] v = new SideLines.VERTEX[]
                { 
                    new SideLines.VERTEX(0,0,1),
                    new SideLines.VERTEX(0, 500,1)
                };

                SideLines l = new SideLines(v);

                s.Lines = new SideLines[] { l };

                return s;
            }

            return Shape.Open(Application.StartupPath + "\\自定义柱大样\\" + node.Text + ".pil");
        }

        /// <summary>
        /// Builds the shape again through GetShape rather than reusing mShape. A press outside any
        /// node, or a null shape, does nothing.
        /// </summary>
        private void treeView1_MouseDown(object sender, MouseEventArgs e)
        {
            var info = treeView1.HitTest(e.X, e.Y);

            if (info.Node != null)
            {
                var shape = GetShape(info.Node);

                if (shape != null)
                {
                    this.AfterSelect(shape);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.forming1 = new Forming.Forming();
            this.treeView1 = new TreeView();
            this.SuspendLayout();
            // 
            // forming1
            // 
            this.forming1.BackColor = SystemColors.Window;
            this.forming1.BorderStyle = BorderStyle.FixedSingle;
            this.forming1.Location = new Point(142, 0);
            this.forming1.Name = "forming1";
            this.forming1.SelectOne = false;
            this.forming1.Size = new Size(273, 292);
            this.forming1.TabIndex = 4;
            this.forming1.ToolStrip = null;
            // 
            // treeView1
            // 
            this.treeView1.BorderStyle = BorderStyle.FixedSingle;
            this.treeView1.Font = new Font("宋体", 12F);
            this.treeView1.ItemHeight = 20;
            this.treeView1.Location = new Point(1, 0);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new Size(138, 292);
            this.treeView1.TabIndex = 5;
            this.treeView1.MouseDown += new MouseEventHandler(this.treeView1_MouseDown);
            // 
            // TempTreeView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.forming1);
            this.Name = "TempTreeView";
            this.Size = new Size(418, 292);
            this.ResumeLayout(false);
        }
    }
}
