/*
 * Holds a list of Shape objects together with edge size settings, and offers one shared instance
 * in ShapeWareSet. Shapes enter through the Add overloads, AddShape or Read and leave through
 * Remove, and SX asks each one to build its view. LoadTreeView fills a TreeView from a sorted copy
 * of the list in one of three layouts, tagging each leaf with its Shape. Write and Read store the
 * list through FStream as the tag "Shapes", a count and then each shape in order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Grand;
using System.IO;
using System.Windows.Forms;

namespace PillarOper
{
    /// <summary>
    /// 图形库
    /// </summary>
    public class ShapeWare
    {
        /// <summary>
        /// 全局图形库
        /// </summary>
        public static ShapeWare ShapeWareSet = new ShapeWare();

        /// <summary>
        /// 全局边尺寸
        /// </summary>
        public int G_BF = 25;
        /// <summary>
        /// 局部边尺寸
        /// </summary>
        public int L_BF = 15;

        /// <summary>
        /// 内边调整值
        /// </summary>
        public int IN_ADJ;
        /// <summary>
        /// 内边圆角值
        /// </summary>
        private Rounding _IN_ROU = new Rounding();
        /// <summary>
        /// 内边圆角值
        /// </summary>
        public Rounding IN_ROU { get { if (_IN_ROU == null) _IN_ROU = new Rounding(); return _IN_ROU; } set { _IN_ROU = value; } }

        /// <summary>
        /// 图形库
        /// </summary>
        private List<Shape> Shapes = new List<Shape>();
        /// <summary>
        /// Set by Write(string) and by Read once the file's tag matches.
        /// </summary>
        internal string FileName = "";

        public ShapeWare()
        {
        }
        /// <summary>
        /// 创建可视化
        /// </summary>
        public void SX()
        {
            // Calls CreatorView on every shape in list order.
            for (int i = 0; i < Count; i++)
            {
                this[i].CreatorView();
            }
        }
        /// <summary>
        /// 创建一个新的图形并加入图图形列表中
        /// </summary>
        public Shape Add()
        {
            Shape s = new Shape();
            Shapes.Add(s);
            return s;
        }
        /// <summary>
        /// Copies only the size settings, so the new instance starts with an empty shape list; the
        /// rounding is rebuilt from ToData, so the copy does not share the source's Rounding
        /// object.
        /// </summary>
        public ShapeWare(ShapeWare ware)
        {
            if (ware != null)
            {
                this.G_BF = ware.G_BF;
                this.L_BF = ware.L_BF;
                this.IN_ADJ = ware.IN_ADJ;
                if (ware._IN_ROU != null)
                    this._IN_ROU = new Rounding(ware._IN_ROU.ToData());
            }
        }

        internal void Add(Shape s)
        {
            this.Shapes.Add(s);
        }



        public int Count { get { return this.Shapes.Count; } }

        /// <summary>
        /// The index must lie in 0..Count-1, as the underlying List throws otherwise.
        /// </summary>
        public Shape this[int i] { get { return this.Shapes[i]; } }

        /// <summary>
        /// 加载到视图树中
        /// </summary>
        /// <param name="t"></param>
        /// <param name="mod">0:正常1:A/S2:F/A</param>
        /// <returns>当前节点</returns> 
        internal TreeNode LoadTreeView(TreeView t, ContextMenuStrip cs, Shape current, int mod)
        {
            // Holds the first leaf whose shape Equals current; it stays null when none matches,
            // and group nodes carry no Tag.
            TreeNode current_node = null;
            // Clearing first makes each call rebuild the whole tree.
            t.Nodes.Clear();
            // Sorting an array copy leaves the stored order of Shapes unchanged.
            Shape[] s = Shapes.ToArray();
            if (mod == 1)//A/S
            {
                // Mode 1 groups by name. Only neighbouring shapes are merged, so grouping relies
                // on this sort placing equal names together: names B, A, A give a group "A(2)"
                // with two leaves followed by "B(1)".
                Array.Sort(s, delegate(Shape a, Shape b) { return Text.SortText(a.Name, b.Name); });
                List<Shape> at = new List<Shape>();
                for (int i = 0; i < s.Length; ++i)
                {
                    Shape src = s[i];
                    at.Clear();
                    at.Add(src);
                    int j = i + 1;
                    for (; j < s.Length; j++)
                    {
                        if (s[j].Name != src.Name)
                            break;
                        at.Add(s[j]);
                        // Advancing i together with j makes the outer loop skip the shapes already
                        // put in this group.
                        i++;
                    }
                    if (at.Count > 0)
                    {

                        // For an empty name the text is just 未命名 with no count, because the count
                        // is appended only in the other branch of the condition.
                        TreeNode t1 =
                            new TreeNode(src.Name == "" ? "未命名" : src.Name + string.Format("({0})", at.Count));
                        // Leaves of a name group are ordered by mStart and labelled with GaoText.
                        at.Sort(delegate(Shape a, Shape b) { return a.mStart.CompareTo(b.mStart); });
                        foreach (Shape s1 in at)
                        {
                            TreeNode stn = new TreeNode(s1.GaoText);
                            // Leaves in every mode show image 1 normally and image 2 when
                            // selected.
                            stn.ImageIndex = 1;
                            stn.SelectedImageIndex = 2;
                            stn.Tag = s1;
                            stn.ContextMenuStrip = cs;
                            t1.Nodes.Add(stn);
                            if (current_node == null)
                                if (s1.Equals(current))
                                    current_node = stn;
                        }
                        t.Nodes.Add(t1);
                    }
                }
            }
            else if (mod == 2)//F/A
            {
                // Mode 2 groups by range: shapes are ordered by mStart, then by mEnd, and a group
                // holds neighbours with both values equal, labelled with the first shape's GaoText
                // and the count.
                Array.Sort(s, delegate(Shape a, Shape b)
                {
                    int v = a.mStart.CompareTo(b.mStart);
                    if (v == 0)
                        v = a.mEnd.CompareTo(b.mEnd);
                    return v;
                });
                List<Shape> at = new List<Shape>();
                for (int i = 0; i < s.Length; ++i)
                {
                    Shape src = s[i];
                    at.Clear();
                    at.Add(src);
                    int j = i + 1;
                    for (; j < s.Length; j++)
                    {
                        if (s[j].mStart != src.mStart || s[j].mEnd != src.mEnd)
                            break;
                        at.Add(s[j]);
                        i++;
                    }
                    if (at.Count > 0)
                    {
                        TreeNode t1 =
                            new TreeNode(src.GaoText + string.Format("({0})", at.Count));
                        // Leaves inside a range group are ordered and labelled by name.
                        at.Sort(delegate(Shape a, Shape b) { return Text.SortText(a.Name, b.Name); });
                        foreach (Shape s1 in at)
                        {
                            TreeNode stn = new TreeNode(s1.Name);
                            stn.ImageIndex = 1;
                            stn.SelectedImageIndex = 2;
                            stn.Tag = s1;
                            stn.ContextMenuStrip = cs;
                            t1.Nodes.Add(stn);
                            if (current_node == null)
                                if (s1.Equals(current))
                                    current_node = stn;
                        }
                        t.Nodes.Add(t1);
                    }
                }
            }
            else
            {
                // Any other mode gives a flat list sorted by name, one leaf per shape labelled
                // NameAndGaoText, with no group nodes.
                Array.Sort(s, delegate(Shape a, Shape b) { return Text.SortText(a.Name, b.Name); });
                for (int i = 0; i < s.Length; ++i)
                {
                    TreeNode t1 =
                        new TreeNode(s[i].NameAndGaoText);
                    t1.ImageIndex = 1;
                    t1.SelectedImageIndex = 2;
                    t1.Tag = s[i];
                    t1.ContextMenuStrip = cs;
                    t.Nodes.Add(t1);
                    if (current_node == null)
                        if (s[i].Equals(current))
                            current_node = t1;
                }
            }
            return current_node;
        }
        internal void Remove(Shape shape)
        {
            // Removes the first entry that Equals shape; if none does, the list is left unchanged.
            this.Shapes.Remove(shape);
        }

        /// <summary>
        /// 添加一个从文件中读取的唯一图形
        /// </summary>
        public Shape Add(string name)
        {
            // The file is looked for under the startup folder plus Loader.dbSeat, in the 图形块
            // subfolder, as name plus ".shape".
            string db3 = Application.StartupPath + Loader.dbSeat;
            string path = db3 + @"图形块\" + name + @".shape";
            // An empty name, the name 新建, a missing file or a null result from Shape.Open all fall
            // through to a new default shape.
            if (name != "" && name != @"新建" && File.Exists(path))
            {
                Shape s = Shape.Open(path);
                if (s != null)
                {
                    this.Shapes.Add(s);
                    return s;
                }
            }
            Shape ss = new Shape();
            // The default outline is one SideLines of four vertices forming a 500 by 500 square
            // with a corner at the origin.
            SideLines.VERTEX[] vs = new SideLines.VERTEX[]{new SideLines.VERTEX(0, 0),new SideLines.VERTEX(0, 500),
            new SideLines.VERTEX(500, 500),new SideLines.VERTEX(500, 0)};
            SideLines sr = new SideLines(vs);
            ss.Lines = new SideLines[] { sr };
            this.Shapes.Add(ss);
            return ss;
        }

        public void AddShape(Shape s)
        {
            this.Shapes.Add(s);
        }

        /// <summary>
        /// Matches on Name, mStart and mEnd rather than on identity, and returns the first such
        /// shape or null.
        /// </summary>
        internal Shape Findequal(Shape sp)
        {
            foreach (Shape s in this.Shapes)
            {
                if (s.Name == sp.Name && s.mStart == sp.mStart && s.mEnd == sp.mEnd)
                    return s;
            }
            return null;
        }
        #region IO
        /// <summary>
        /// 写到文件
        /// </summary>
        /// <param name="path"></param>
        public void Write(string path)
        {
            // The content is written into a new FStream and then saved to path, after which
            // FileName records that path.
            FStream fs = new FStream();
            this.Write(fs);
            fs.SaveFile(path);
            FileName = path;
        }
        /// <summary>
        /// 写到文件流
        /// </summary>
        /// <param name="f"></param>
        public void Write(FStream f)
        {
            // The text "Shapes" comes first, then the shape count as a 32-bit integer, then each
            // shape's own data; Read and ReadShape expect this order.
            f.WriteText("Shapes", Encoding.UTF8);
            f.WriteInt32(Shapes.Count);
            StringBuilder errMsg = new StringBuilder();
            for (int i = 0; i < Shapes.Count; i++)
            {
                // Each shape adds its error text before it is written. Shapes are written even
                // when errors are found, and the message box appears only after all of them.
                Shapes[i].GetErrString(errMsg);
                Shapes[i].Write(f);
            }
            if (errMsg.Length != 0)
            {
                string scv="数据存在错误，对于下列名字标列的结构:\r\n"+errMsg.ToString();
                System.Windows.Forms.MessageBox.Show(scv, "数据错误！");
            }
        }
        /// <summary>
        /// 从文件中读取
        /// </summary>
        /// <param name="path"></param>
        public void Read(string path)
        {
            FStream fs = FStream.OpenFile(path);
            if (fs == null)
                return;
            // A file that cannot be opened, or a wrong tag, returns without changing the current
            // shapes or FileName.
            string sign = fs.ReadText(Encoding.UTF8);
            if (sign != "Shapes")
                return;
            int n = fs.ReadInt32();
            // A negative count leaves the existing list in place and reads no shapes, while
            // FileName is still updated below.
            if (n >= 0)
                Shapes = new List<Shape>(n);
            for (int i = 0; i < n; ++i)
            {
                Shape s = new Shape();
                s.Read(fs);
                Shapes.Add(s);
            }
            FileName = path;
        }
        /// <summary>
        /// 从文件中读取
        /// </summary>
        /// <param name="path"></param>
        internal static System.Collections.Generic.List<Shape> ReadShape(string path)
        {
            // Unlike Read, this static form builds and returns a new list without touching any
            // ShapeWare, and returns null when the file cannot be opened or the tag is not
            // "Shapes".
            FStream fs = FStream.OpenFile(path);
            if (fs == null)
                return null;
            string sign = fs.ReadText(Encoding.UTF8);
            if (sign != "Shapes")
                return null;
            int n = fs.ReadInt32();
            // A negative count makes the List constructor throw ArgumentOutOfRangeException.
            System.Collections.Generic.List<Shape> l = new System.Collections.Generic.List<Shape>(n);
            for (int i = 0; i < n; ++i)
            {
                Shape s = new Shape();
                s.Read(fs);
                l.Add(s);
            }
            return l;
        }
        #endregion
    }
}
