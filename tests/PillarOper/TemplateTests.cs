/*
 * Checks that the built-in shapes offered by ListComboBox's drop-down tree come out with their
 * names, mJB values and outlines, and that ShapeWare keeps mJB and the name through a write to
 * FStream, a saved file and ReadShape. Click reaches the private tree view and its mouse-down
 * handler by reflection. The handler hands the picked Shape to the callback given to the
 * ListComboBox, which stores it in the local picked.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Grand;
using PillarOper;
using Xunit;

namespace PillarOperTests
{
    public class TemplateTests
    {
        /// <summary>
        /// Clicks node index 2 pixels in from its left edge and halfway down it. Node Bounds depend
        /// on the tree having a handle, so a tree without one is first shown on a new form. The
        /// result is read through picked, which the callback has just set.
        /// </summary>
        static Shape Click(ListComboBox box, int index, ref Shape picked)
        {
            var tree = (TempTreeView)((ToolStripControlHost)box.Items[0]).Control;
            var view = (TreeView)typeof(TempTreeView).GetField("treeView1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tree);
            if (!view.IsHandleCreated)
                new Form { Controls = { tree } }.Show();
            Rectangle r = view.Nodes[index].Bounds;
            typeof(TempTreeView).GetMethod("treeView1_MouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(tree, new object[] { view, new MouseEventArgs(MouseButtons.Left, 1, r.X + 2, r.Y + r.Height / 2, 0) });
            return picked;
        }

        [Fact]
        public void TemplateListHandsTheBuiltInsWithTheirSpecsAndTheLibraryKeepsThem()
        {
            Shape picked = null;
            // The callback writes into picked, which Click reads back through its ref parameter
            // after each simulated click.
            using (var box = new ListComboBox(s => picked = s))
            {
                Shape square = Click(box, 0, ref picked);
                Assert.Equal("无", square.Name);
                Assert.Equal(JB_2ZJ_2JJ_BTE.J, square.mJB);
                SideLines outline = Assert.Single(square.Lines);
                Assert.Equal(4, outline.Count);
                Assert.Equal(new Point2d(500, 500), outline.GetPoint(2));

                Shape round = Click(box, 1, ref picked);
                Assert.Equal("圆", round.Name);
                Assert.Equal(JB_2ZJ_2JJ_BTE.B, round.mJB);
                Assert.Equal(2, round.Lines[0].Count);
                Assert.Equal(1f, round.Lines[0].GetBulge(0));
                Assert.NotEqual(JB_2ZJ_2JJ_BTE.J, JB_2ZJ_2JJ_BTE.B);

                // The round shape is written alone, so Single on what ReadShape returns also
                // checks that nothing else was stored.
                var ware = new ShapeWare();
                ware.AddShape(round);
                var f = new FStream();
                ware.Write(f);
                string path = System.IO.Path.GetTempFileName();
                f.SaveFile(path);
                var back = ShapeWare.ReadShape(path);
                System.IO.File.Delete(path);
                Assert.Equal(JB_2ZJ_2JJ_BTE.B, Assert.Single(back).mJB);
                Assert.Equal("圆", back[0].Name);
            }
        }
    }
}
