/*
 * Implements PillarForm's toolbar, tree view and list view handlers, which drive the sd drawing
 * canvas for the floor returned by GetCurFloor. Opening a file, undo/redo, setting the base point
 * and moving entities act directly on that floor's entities through editor commands. For table
 * output, stick entities are gathered into the shared mToTableEnts list, either the whole floor or
 * an interactive selection, and message 1030 is then posted to the form's window. The tree view
 * lists the floor's stick entities sorted by BianHao and zooms to one with a short animation. The
 * list view shows library shapes whose level range overlaps the floor. Shapes are placed through
 * ShapeJig only after the base point has set floor.mOriginLocation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Grand;
using Forming;
using Snow;
using PillarOper;
using Etable;
using Editor = Snow.Editor;

namespace PillarProject
{
    public partial class PillarForm : Form
    {
        private void toolStripButton13_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            // With no current file the start path falls back to an .ini path under the working
            // directory. Otherwise it is the folder that holds PathString.
            string mPath = PathString == "" ? System.Environment.CurrentDirectory + ("\\个人资料.ini") : System.IO.Directory.GetParent(PathString).FullName;
            // If neither a directory nor a file exists at that path, a directory is created there
            // so the dialog has a folder to open in.
            if (!System.IO.Directory.Exists(mPath) && !System.IO.File.Exists(mPath))
            {
                System.IO.Directory.CreateDirectory(mPath);
            }
            fileDialog.InitialDirectory = mPath;
            fileDialog.Filter = ("\u67f1\u52a0\u4ed3\u6587\u4ef6(*.xml)|*.xml");
            fileDialog.RestoreDirectory = true;

            if (fileDialog.ShowDialog2(this) == DialogResult.OK)
            {
                // Editor windows that still show the old data are closed before another file
                // replaces it.
                if (patternForm != null && !patternForm.IsDisposed)
                {
                    patternForm.Dispose();
                }
                if (StickEditForm.stickEditForm != null && !StickEditForm.stickEditForm.IsDisposed)
                {
                    StickEditForm.stickEditForm.Close();
                    StickEditForm.stickEditForm.Dispose();
                }
                // A non-null FloorGridView means data is already loaded, so the user is asked
                // whether to save it first.
                if (FloorGridView != null)
                {
                    if (MessageBox.Show(("\u5f53\u524d\u5b9a\u8f74\u5b58\u5728\u6570\u636e\uff0c\u662f\u5426\u5148\u4fdd\u5b58\u5230\u73b0\u6709\u6587\u4ef6?"), ("提示"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        SaveFile(null);
                    }
                }

                try
                {
                    // The path is added to _HistoryPath only after OpenFile returns; if OpenFile
                    // throws, the path is not recorded and the exception text is shown.
                    OpenFile(fileDialog.FileName);
                    _HistoryPath.Add(fileDialog.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(("打开文件失败\r\n原因：") + ex.Message, ("提示"));
                }
                
            }
        }
       
        private void toolStripButton9_Click(object sender, EventArgs e)
        {
            SaveFile(null);
        }


        #region 打印显示选中的

        /// <summary>
        /// fDrawing 是否绘制（true-绘制，false-表格）
        /// </summary>
        private void ToTable(
          bool fDrawing,
          bool fJieJin,
          bool fHeiXinNoNeiGu,
          PillarFloor floor,
          int outTp,
          int dingWeiCount,
          List<GuJinNumChangeForm.RowData> gujinChange)
        {
            List<StickEntity> tStickEnts = new List<StickEntity>();
            if (fDrawing == false)
            {
                List<string> shapeNames = new List<string>();
                for (int i = 0; i < mToTableEnts.Count; i++)
                {
                    if (mToTableEnts[i] is IText)
                    {
                        IText tText = (IText)mToTableEnts[i];
                        if (tText.Text.Contains(("Z")) || tText.Text.Contains(("YW")))
                        {
                            shapeNames.Add(tText.Text);
                        }
                    }
                }
                List<PillarOper.Shape> shapes = new List<PillarOper.Shape>();
                for (int i = 0; i < shapeNames.Count; i++)
                {
                    for (int j = 0; j < AllShapes.Count; j++)
                    {
                        if (AllShapes[j].Name == shapeNames[i])
                        {
                            shapes.Add(AllShapes[j]);
                            
                        }
                    }
                }                                               
            }           
            // Only StickEntity items from mToTableEnts reach OutBook; text entities collected with
            // them are left out here.
            mToTableEnts.ForEach(
                 delegate(Entity tEnt)
                 {
                     if (tEnt is StickEntity) { tStickEnts.Add((StickEntity)tEnt); }
                 }
                 );//把钢筋加进去tStickEnts
             OutBook outBook = new OutBook(tStickEnts, true); outBook.ToTable();
        }
        private void SelectStickEnt(Editor e)
        {
            // The previous selection is dropped even if the user then cancels, so a cancelled
            // selection leaves mToTableEnts empty.
            mToTableEnts.Clear();

            // The filter accepts stick entities and texts together, so labels can be picked in the
            // same selection as the bars.
            PromptEntitySResult result = e.SelectEntityS(("请选择钢筋"), delegate(Entity tEnt) { return (tEnt is StickEntity) || (tEnt is IText); });
            if (result.Status != PromptStatus.OK) return;

            mToTableEnts.AddRange(result.Value);

            // PostMessage queues message 1030 (wParam 2) rather than handling it now, so it is
            // processed after this command returns, with mToTableEnts already filled.
            Grand.API.PostMessage(Handle, 1030, 2, 0);//发消息
        }
        #endregion

        #region Undo redo

        private void toolStripButton15_Click(object sender, EventArgs e)
        {
            // Undo is ignored when no floor is open.
            PillarFloor floor = GetCurFloor();
            if (floor==null) return;

            // The canvas record step runs as an sd command, and only after that is mRecord.UnDo
            // called; redo below uses the same order.
            sd.Command(new SnowDraw.CommandVoid(UnDo), true);
            mRecord.UnDo();
        }

        private void UnDo(Editor e)
        {
            sd.PushRecord();
        }

        private void toolStripButton16_Click(object sender, EventArgs e)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;

            sd.Command(new SnowDraw.CommandVoid(ReDo), true);
            mRecord.ReDo();
        }

        private void ReDo(Editor e)
        {
            sd.PopRecord();
        }

        #endregion
        
        #region Other

        /// <summary>
        /// 选择原点
        /// </summary>
        private void toolStripButton6_Click(object sender, EventArgs e)
        {
            sd.Command(new SnowDraw.CommandVoid(SelectOrign), true);
        }

        private void SelectOrign(Editor e)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;

            PromptPointResult immRes = e.GetPoint(("请指定基准点"));
            if (immRes.Status != PromptStatus.OK) return;

            // Moving every entity by the negative of the picked point makes that point the new
            // origin. For example, picking (1200, 3400) translates everything by (-1200, -3400,
            // 0); Z is not changed.
            Vector3d v = new Vector3d(-immRes.Value.X, -immRes.Value.Y, 0.0);
            Matrax3d mat = Matrax3d.CreateTranslated(v);
            floor.Ents.Transform(mat);
            e.ShowAll();

            // This flag gates the placement commands (library click, label placement and
            // toolStripButton36), which refuse to start until it is set.
            floor.mOriginLocation = true;
        }

        /// <summary>
        /// 移动图元
        /// </summary>
        private void toolStripButton7_Click(object sender, EventArgs e)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            // Starts the move as a string command instead of a delegate, and only when a floor is
            // open.
            sd.Command(("100,移动图元"));
        }

        private void MoveEnt(Editor e)
        {
            PromptEntitySResult sels = e.SelectEntityS(("请选择要移动的图形"), null);
            if (sels.Status != PromptStatus.OK) return;


            PromptPointResult result = e.GetPoint(("请指定基点"));
            if (result.Status != PromptStatus.OK) return;

            // The base point is passed along so the second pick is measured from it.
            PromptPointResult result2 = e.GetPoint(("请指定第二个点或位移量[<使用第一个点作为第二个点>"), result.Value);
            if (result2.Status != PromptStatus.OK) return;

            // The displacement is second point minus base point. With base (100, 100) and second
            // (400, 200), every selected entity moves by (300, 100).
            Vector3d moveVec = result2.Value - result.Value;
            Matrax3d mat = Matrax3d.CreateTranslated(moveVec);
            // Created() is called on each entity after its transform.
            foreach (Entity selEnt in sels.Value) { selEnt.Transform(mat); selEnt.Created(); }
        }

        void ChangeDataList(List<GuJinNumChangeForm.RowData> dataList)
        {
            List<GuJinNumChangeForm.RowData> oldDataList = new List<GuJinNumChangeForm.RowData>();
            for (int i = 0; i < dataList.Count; i++)
            {
                for (int j = 0; j < oldDataList.Count; j++)
                {
                    if (dataList[i].IsEqual(oldDataList[j]))
                    {
                        dataList[i].mNumChange = oldDataList[j].mNumChange;
                        dataList[i].mNum = oldDataList[j].mNum;
                    }
                }
            }
        }
        private void toolStripButton17_Click(object sender, EventArgs e)
        {
            // Needs loaded data, because the Yes branch reads the floor from sd.Tag.
            if (FloorGridView == null) return;
            mToTableEnts.Clear();
            mForm = new PrintTableForm();
            List<GuJinNumChangeForm.RowData> dataList = new List<GuJinNumChangeForm.RowData>();
            // A new PrintTableForm is created on each click, and the shared GuJins list is cleared
            // before the dialog opens.
            GuJinChangeForm.GuJins.Clear();
            sd.ForEach(delegate(Snow.Entity ent)
            {
                if (ent is StickEntity)
                {
                    StickEntity stick = (StickEntity)ent;
                    // Each stick entity flagged ReOper whose name contains "翼" adds one row with
                    // spacing "-" and type 6.
                    if (stick.ReOper && stick.Name.Contains(("翼")))
                    {
                        GuJinNumChangeForm.RowData ShiZi = new GuJinNumChangeForm.RowData();
                        ShiZi.mJianJu = ("-");
                        ShiZi.mTp = 6;
                        dataList.Add(ShiZi);
                    }
                }
            }
            );
            // One fixed row with spacing "70" and type 2 is always appended after the per-stick
            // rows.
            GuJinNumChangeForm.RowData tl = new GuJinNumChangeForm.RowData();
            tl.mJianJu = ("70");

            tl.mTp = 2;
            dataList.Add(tl);
            ChangeDataList(dataList);
            DialogResult dR = mForm.ShowDialog2(this);
            // Yes prints every stick entity of the floor at once. OK instead starts an interactive
            // selection through SelectStickEnt, which posts the same message when it finishes.
            if (dR == DialogResult.Yes)
            {
                PillarFloor floor = (PillarFloor)sd.Tag;
                mToTableEnts.AddRange(floor.Ents.GetStickEnts());

                Grand.API.PostMessage(Handle, 1030, 2, 0);
            }
            else if (dR == DialogResult.OK)
            {
                sd.Command(new SnowDraw.CommandVoid(SelectStickEnt), true);
            }
        }
        #endregion
        
        #region DrawMode
        #endregion

        #region 选择图元显示
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;

            // The tree is emptied on every tab change and refilled only for the tab at index 1.
            treeView1.Nodes.Clear();
            if (tabControl1.SelectedIndex == 1)
            {
                List<StickEntity> stickEnts = floor.Ents.GetStickEnts();

                // BianHao is split into a leading non-digit prefix and the rest, and one trailing
                // non-digit character is dropped from the rest. Prefixes are compared as strings
                // and equal prefixes are ordered by number, so "KZ9" sorts before "KZ10", and
                // "KZ3a" counts as 3. A rest that does not parse, such as "3-1", counts as 0, and
                // an empty BianHao has an empty prefix.
                stickEnts.Sort(delegate(StickEntity tStickEnt1, StickEntity tStickEnt2)
                {
                    string tBianHao1 = tStickEnt1.BianHao.Trim();
                    string tBianHao2 = tStickEnt2.BianHao.Trim();
                    int k = 0;
                    while (k < tBianHao1.Length && !char.IsDigit(tBianHao1[k])) k++;
                    string str1 = tBianHao1.Substring(0, k);
                    string num1 = tBianHao1.Substring(k);
                    if (num1.Length > 0 && !char.IsDigit(num1[num1.Length - 1])) num1 = num1.Substring(0, num1.Length - 1);
                    int l = 0;
                    while (l < tBianHao2.Length && !char.IsDigit(tBianHao2[l])) l++;
                    string str2 = tBianHao2.Substring(0, l);
                    string num2 = tBianHao2.Substring(l);
                    if (num2.Length > 0 && !char.IsDigit(num2[num2.Length - 1])) num2 = num2.Substring(0, num2.Length - 1);
                    int result;
                    if (string.Compare(str1, str2) != 0)
                    {
                        result = string.Compare(str1, str2);
                    }
                    else
                    {
                        int num3;
                        int num4;
                        if (!int.TryParse(num1, out num3)) num3 = 0;
                        if (!int.TryParse(num2, out num4)) num4 = 0;
                        result = num3.CompareTo(num4);
                    }
                    return result;
                }); for (int i = 0; i < stickEnts.Count; i++)
                {
                    string txt = "";

                    // The label is BianHao, three spaces and then Name, or just Name when there is
                    // no BianHao.
                    if (stickEnts[i].BianHao != "")
                        txt = stickEnts[i].BianHao + "   " + stickEnts[i].Name;
                    else
                        txt = stickEnts[i].Name;


                    TreeNode node = new TreeNode(txt);
                    node.ImageIndex = 0;

                    // The entity is kept in the node's Tag; the double-click and key handlers cast
                    // it back to StickEntity.
                    node.Tag = stickEnts[i];
                    treeView1.Nodes.Add(node);
                }
            }
        }

        #endregion

        #region TreeView


        private void treeView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click that misses every node is ignored.
            TreeViewHitTestInfo ht = treeView1.HitTest(e.X, e.Y);

            if (null == ht.Node) return;
            StickEntity ent = (StickEntity)ht.Node.Tag;

            Bound2d bound = ent.Bound;
            // The entity's bounds are widened by 500 drawing units on each side so the zoomed view
            // leaves a margin around the bar.
            bound.X1 -= 500;
            bound.Y1 -= 500;
            bound.X2 += 500;
            bound.Y2 += 500;
            // The view matrix is captured before ShowSelectEntity zooms, so the animation can
            // start from the current view.
            Matrax3d mat = sd.GetShowMatrax();
            ShowSelectEntity(bound, mat);

        }

        private void treeView1_KeyDown(object sender, KeyEventArgs e)
        {
            // Up and Down are left to the tree's own handling, so the selection is not moved
            // twice.
            if (
                e.KeyData == Keys.Up ||
                e.KeyData == Keys.Down) return;
            if (treeView1.Nodes.Count == 0) return;

            // With nothing selected, the first node is used.
            int curIndex = treeView1.SelectedNode == null ? -1 : treeView1.SelectedNode.Index;
            if (curIndex == -1) curIndex = 0;
            int index = curIndex;
            // Left and Right cycle through the nodes with wraparound: with 5 nodes, Right at index
            // 4 goes to 0 and Left at 0 goes to 4. Any other key reselects the current node and
            // zooms to it again.
            if (e.KeyData == Keys.Left)
            {
                if (curIndex == 0)
                    index = treeView1.Nodes.Count - 1;
                else index = curIndex - 1;
            }
            else if (e.KeyData == Keys.Right)
            {
                if (curIndex == treeView1.Nodes.Count - 1)
                    index = 0;
                else index = curIndex + 1;
            }
            treeView1.SelectedNode = treeView1.Nodes[index];
            TreeNode tn = treeView1.SelectedNode;
            StickEntity ent = (StickEntity)tn.Tag;
            Bound2d bound = ent.Bound;
            bound.X1 -= 500;
            bound.Y1 -= 500;
            bound.X2 += 500;
            bound.Y2 += 500;
            Matrax3d mat = sd.GetShowMatrax();
            ShowSelectEntity(bound, mat);

        }
        private void ShowSelectEntity(Bound2d bound, Matrax3d mat)
        {
            // Zooms the canvas to the widened bounds; tMat then holds the target view, while mat
            // still holds the view from before the zoom.
            sd.Show(new Point3d(bound.X1, bound.Y1, 0.0), new Point3d(bound.X2, bound.Y2, 0.0));
            Matrax3d tMat = sd.GetShowMatrax();
            //动画效果
            double[] old = tMat.ToArray();
            double[] cur = mat.ToArray();
            dts = new double[3];

            int num = 20;
            // Array elements 12, 13 and 15 are the x and y translation and the w term, so the
            // differences run from the target view to the old one.
            double tx = cur[12] - old[12];
            double ty = cur[13] - old[13];
            double tz = cur[15] - old[15];
            // The largest signed difference decides the frame count. Below 1000 units there is a
            // single step; otherwise there are 20. For example, tx = 5000 gives 20 steps of 250.
            double maxw = System.Math.Max(System.Math.Max(tx, ty), tz);
            if (maxw < 1000) { num = 1; }
            dts[0] = tx / num;
            dts[1] = ty / num;
            dts[2] = tz / num;
            // Each frame takes one step off the old matrix, so after num steps it reaches the
            // target values. Sleep blocks the calling thread for 33 ms per frame, about 0.66 s for
            // 20 frames.
            for (int i = 0; i < num; i++)
            {
                mat.V12 = mat.V12 - dts[0];
                mat.V13 = mat.V13 - dts[1];
                mat.V15 = mat.V15 - dts[2];
                sd.SetShowMatrax(mat);
                System.Threading.Thread.Sleep(33);
            } 
            // The steps move only the translation and w; the canvas keeps its zoom elsewhere, so the
            // zoomed view itself is the last frame.
            sd.SetShowMatrax(tMat);
        }


        #endregion

        #region 钢筋图库

        private void listView1_MouseClick(object sender, MouseEventArgs e)
        {
            ListViewHitTestInfo ht = listView1.HitTest(e.X, e.Y);
            if (ht.Item == null) return;

            // The item's Tag is the library shape that toolStripButton10 attached. It becomes
            // mCurShape even when placement is then refused.
            mCurShape = (PillarOper.Shape)ht.Item.Tag;

            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            // Placement needs the base point set by SelectOrign first; without it a message is
            // shown and nothing starts.
            if (!floor.mOriginLocation){MessageBox.Show(("\u8bf7\u5148\u8bbe\u5b9a\u57fa\u51c6\u70b9.")); return; }
            // ClickPushZhu runs as the command, with EndPutStickEnts passed as the second
            // callback.
            sd.Command(new SnowDraw.CommandVoid(ClickPushZhu), new SnowDraw.CommandVoid(EndPutStickEnts));
        }

        private void ClickPushZhu(Editor e)
        {
            StickEntity ent = new StickEntity();
            // LongShort is called on the shared mCurShape before the StickShape is built from it.
            mCurShape.LongShort();
            ent.Shape = new StickShape(ent, mCurShape);
            // A shape that produces no lines is not placed.
            if (ent.Shape.mLines.Length < 1) return;

            ent.Floor = GetCurFloor();
            ent.Name = mCurShape.Name;
            Bound2d bound = ent.Bound;
            // The label anchor is the upper-right corner of the entity's bounds.
            ent.PtText = new Point2d(bound.X2, bound.Y2);
            // The jig options come from the form's check boxes, and the second option is the
            // inverse of mChangDuanBox.
            ShapeJig.DrawShape(e, ent, mLinkCheckBox.Checked, !mChangDuanBox.Checked, mJiaoMaoBox.Checked, mOtherBox.Checked, false);
        }

        /// <summary>
        /// Returns the leftmost, rightmost, topmost and bottommost points in that order. Strict
        /// comparisons keep the first point found on ties. With an empty list, the slots keep their
        /// ±MaxValue sentinels and a zero for the other coordinate.
        /// </summary>
        private Point2d[] GetCornerPoints(IList<Point2d> pts)
        {
            Point2d[] tps = new Point2d[4];
            tps[0].X = double.MaxValue;
            tps[1].X = double.MinValue;
            tps[2].Y = double.MinValue;
            tps[3].Y = double.MaxValue;
            for (int i = 0; i < pts.Count; i++)
            {
                if (pts[i].X < tps[0].X) tps[0] = pts[i];
                if (pts[i].X > tps[1].X) tps[1] = pts[i];
                if (pts[i].Y > tps[2].Y) tps[2] = pts[i];
                if (pts[i].Y < tps[3].Y) tps[3] = pts[i];
            }

            return tps;
        }

        private void toolStripButton10_Click(object sender, EventArgs e)
        {
            // Switching to tab 0 can raise SelectedIndexChanged, which clears the tree.
            tabControl1.SelectedIndex = 0;
            listView1.Items.Clear();
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            List<PillarOper.Shape> allShapes = new List<PillarOper.Shape>();
            for (int i = 0; i < AllShapes.Count; i++)
            {
                // A shape is kept when its range overlaps the floor's band with a 10-unit
                // tolerance. With level 3000 and height 3000, it must end at 3010 or above and
                // start at 5990 or below.
                int level = FloorGridView.Level + floor.GetHeight();
                if (AllShapes[i].mEnd >= level + 10 && AllShapes[i].mStart <= level + floor.Height - 10)
                {
                    allShapes.Add(AllShapes[i]);
                }
            }
            // Shapes are listed in name order.
            allShapes.Sort(delegate(PillarOper.Shape shape1, PillarOper.Shape shape2)
            {
                return string.Compare(shape1.Name, shape2.Name);
            });
            for (int i = 0; i < allShapes.Count; i++)
            {
                ListViewItem item = new ListViewItem();
                item.Tag = allShapes[i];
                // The icon shows where the shape's ends fall within floor.Level ±10 through
                // floor.Level + Height + 10. It is 3 when both ends fall inside, 1 for only the
                // start, 2 for only the end, and 0 when both are outside.
                if (allShapes[i].mStart > floor.Level - 10 && allShapes[i].mStart < floor.Level + floor.Height + 10)
                    if (allShapes[i].mEnd > floor.Level - 10 && allShapes[i].mEnd < floor.Level + floor.Height + 10)
                        item.ImageIndex = 3;
                    else
                        item.ImageIndex = 1;
                else if (allShapes[i].mEnd > floor.Level - 10 && allShapes[i].mEnd < floor.Level + floor.Height + 10)
                    item.ImageIndex = 2;
                else
                    item.ImageIndex = 0;
                item.Text = allShapes[i].Name;
                listView1.Items.Add(item);
            }
            
        }
       

        private void toolStripButton11_Click(object sender, EventArgs e)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            // Same base-point requirement as the library click; placement here works from labels
            // or existing bars.
            if (!floor.mOriginLocation) { MessageBox.Show(("请先设定基准点.")); return; }
            sd.Command(new SnowDraw.CommandVoid(PushStickEnt), new SnowDraw.CommandVoid(EndPutStickEnts));
        }

        /// <summary>
        /// Uses the same overlap test as the library list but with a 1-unit margin. It returns an
        /// empty list when no floor is open.
        /// </summary>
        private List<PillarOper.Shape> GetCurShapes()
        {
            List<PillarOper.Shape> allShapes = new List<PillarOper.Shape>();
            PillarFloor floor = GetCurFloor();
            if (floor == null) return allShapes;
            for (int i = 0; i < AllShapes.Count; i++)
            {
                int level = FloorGridView.Level + floor.GetHeight();
                if (AllShapes[i].mEnd >= level + 1 && AllShapes[i].mStart <= level + floor.Height - 1)
                {
                    allShapes.Add(AllShapes[i]);
                }
            }
            return allShapes;
        }
        private void PushStickEnt(Editor e)
        {
            // The loop keeps prompting until a selection is cancelled or one of the returns below
            // ends the command.
            while (true)
            {
                PromptEntityResult result = e.SelectEntity(("选择标注或者图元"), delegate(Entity ent)
                {
                    return ent is StickEntity || ent is IText;
                });
                if (result.Status != PromptStatus.OK) return;

                if (result.Value is IText)
                {
                    string name = ((IText)result.Value).Text.Trim();
                    // The trimmed label text goes through ExtractName with "距" before the lookup.
                    // A result without "Z" ends the whole command, not just this pick.
                    name = Grand.Text.ExtractName(ref name, ("距"), false);
                    if (!name.Contains(("Z"))) return;
                    PillarFloor floor = GetCurFloor();
                    PillarOper.Shape shape = null;
                    List<PillarOper.Shape> shapes = GetCurShapes();
                    List<PillarOper.Shape> shapes2 = new List<PillarOper.Shape>();
                    for (int i = 0; i < shapes.Count; i++)
                    {
                        // Only an exact match on the trimmed shape name counts. Two or more
                        // matches, or none, show a message and prompt again.
                        if (shapes[i].Name.Trim() == name)
                        {
                            shapes2.Add(shapes[i]);
                        }
                    }
                    if (shapes2.Count > 1)
                    {
                        MessageBox.Show(name + ("有多个图库里的钢筋名称与此相同，请确定图库里是否存在同名图库喔!"), ("提示"));
                        continue;
                    }
                    else if (shapes2.Count == 0)
                    {
                        MessageBox.Show(("该层不存在") + name + ("图元标签。请确定是否需要改标签或图块，\n输入的图块图库里存在相应图块请忽略该条信号！"), ("提示"));
                        continue;
                    }
                    shape = shapes2[0];
                    shape.LongShort();
                    mCurShape = shape;
                    StickEntity ent = new StickEntity();
                    ent.Shape = new StickShape(ent, shape);
                    // A matched shape with no lines ends the command.
                    if (ent.Shape.mLines.Length < 1) return;
                    ent.Name = shape.Name;
                    ent.Floor = GetCurFloor();

                    Bound2d bound = ent.Bound;
                    ent.PtText = new Point2d(bound.X2, bound.Y2);
                    ShapeJig.DrawShape(e, ent, mLinkCheckBox.Checked, !mChangDuanBox.Checked, mJiaoMaoBox.Checked, mOtherBox.Checked, false);
                    continue;
                }
                else
                {
                    StickEntity picked = (StickEntity)result.Value;
                    // Picking an existing bar places a clone; its Point is reset to a new Point2d
                    // before the jig positions it, and the picked bar is not changed.
                    StickEntity ent = picked.Clone();
                    ent.Point = new Point2d();
                    ShapeJig.DrawShape(e, ent, mLinkCheckBox.Checked, !mChangDuanBox.Checked, mJiaoMaoBox.Checked, mOtherBox.Checked, false);
                    continue;
                }
            }
        }



        private void toolStripButton36_Click(object sender, EventArgs e)
        {
            PillarFloor floor = GetCurFloor();
            if (floor == null) return;
            if (!floor.mOriginLocation) { MessageBox.Show(("请先设定基准点.")); return; }
            // Same base-point requirement as the other placement commands.
            sd.Command(new SnowDraw.CommandVoid(PutZhu), new SnowDraw.CommandVoid(EndPutStickEnts));
        }

        /// <summary>
        /// Works like GetCurShapes but for the given floor, which must not be null, and it reads
        /// FloorGridView.Level without a check.
        /// </summary>
        private List<PillarOper.Shape> GetFloorShapes(PillarFloor floor)
        {
            List<PillarOper.Shape> allShapes = new List<PillarOper.Shape>();
            for (int i = 0; i < AllShapes.Count; i++)
            {
                int level = FloorGridView.Level + floor.GetHeight();
                if (AllShapes[i].mEnd >= level + 1 && AllShapes[i].mStart <= level + floor.Height - 1)
                {
                    allShapes.Add(AllShapes[i]);
                }
            }
            return allShapes;
        }
        #endregion

    }
}
