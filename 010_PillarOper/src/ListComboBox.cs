/*
 * A drop-down popup whose only item is a borderless TempTreeView. The tree view receives the
 * selection callback, and the popup's own size is derived from the tree view's size. LoadFile is
 * passed straight through to the tree.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace PillarOper
{
    class ListComboBox : ToolStripDropDown
    {
        ToolStripControlHost toolStripControlHost;
        TempTreeView treeView;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ListComboBox(Action<Shape> afterSelect)
        {
            treeView = new TempTreeView(afterSelect);
            treeView.BorderStyle = BorderStyle.None;
            // AutoSize=false通过修改父控件的Size可以改变组件的大小
            AutoSize = false;
            toolStripControlHost = new ToolStripControlHost(treeView);
            Items.Add(toolStripControlHost);
            // 撑开组件
            toolStripControlHost.Size = treeView.Size;
            // 撑开下拉框
            Size = new Size(treeView.Size.Width + 2, treeView.Size.Height + 5);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void LoadFile()
        {
            // Loading goes only to the hosted tree view; the popup size set in the constructor is
            // not recomputed.
            treeView.LoadFile();
        }
    }
}
