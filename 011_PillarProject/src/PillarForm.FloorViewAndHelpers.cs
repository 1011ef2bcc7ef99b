/*
 * Gives the pillar form its toolbar-state sync and redraw handlers. It also holds many small
 * static tests, comparisons and actions over Entity, whose signatures fit Predicate, Comparison
 * and Action delegates. A HistoryPath class keeps up to ten recent file paths in the configuration
 * and shows them as menu items after the menu's fixed entries. Drag-preview jigs move a point list
 * or an entity set with the cursor. Small state-holding classes hold a matrix, a picked entity, a
 * layer list or a sort direction for per-entity callbacks.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Snow;
using Grand;
using System.IO;
using System.Xml.Serialization;
using PillarOper;
namespace PillarProject
{
    public partial class PillarForm : Form
    {
        #region 公共方法

        private void toolStrip5_VisibleChanged(object sender, EventArgs e)
        {
            // Copies toolStrip5's Enabled flag, not its visibility, to sd and to toolStrip2's
            // items from index 2 on; the first two items of toolStrip2 keep their own state.
            this.sd.Enabled = this.toolStrip5.Enabled;
            for (int i = 2; i < this.toolStrip2.Items.Count; ++i)
            {
                toolStrip2.Items[i].Enabled = toolStrip5.Enabled;
            }
        }
        #endregion
        #region C-#楼层双击事件
        private void toolStrip_floorview_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking the floor view strip calls the same redraw as changing the selected
            // floor.
            this.sd.Draw();
        }
        #endregion
        #region C-#切换楼层
        private void comboBox_floorview_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.sd.Draw();
        }
        #endregion
        /// <summary>
        /// 修改构件颜色
        /// </summary>
        /// <param name="p"></param>
        private static void SetEntityColor(Entity p)
        {
            // Every entity passed in gets the one shared FloorGridView.mColor.
            p.Color = FloorGridView.mColor;
        }
        private static bool IsStickEntity1(Entity p)
        {
            return p is StickEntity;
        }
        private static int CompareFloorLevelDesc(StickEntity a, StickEntity b)
        {
            // Arguments are compared as b against a, so higher floor levels sort first: levels 3
            // and 1 give b.CompareTo(a) = 1.CompareTo(3) < 0, putting the level-3 entity first.
            return b.Floor.Level.CompareTo(a.Floor.Level);
        }
        private static bool IsStickEntity2(Entity en)
        {
            return en is StickEntity;
        }
        private static void LoadGuJinDatas(Entity p)
        {
            // Non-stick entities are skipped, so this can run over a whole mixed entity list; each
            // stick shape adds its data into the shared GuJinChangeForm.GuJins collection.
            if (p is StickEntity)
            {
                (p as StickEntity).Shape.GetGuJinDatas(GuJinChangeForm.GuJins);
            }
        }
        private static int CompareBianHao(StickEntity a, StickEntity b)
        {
            // Entities with a number sort before those without: a numbered "Z1" against an
            // unnumbered entity returns -1. Two unnumbered entities fall back to comparing Name.
            if (a.BianHao != "" && b.BianHao != "")
            {
                return Grand.Text.SortText(a.BianHao, b.BianHao);
            }
            else if (a.BianHao != "")
            {
                return -1;
            }
            else if (b.BianHao != "")
            {
                return 1;
            }
            return Grand.Text.SortText(a.Name, b.Name);
        }
        private static int CompareShapeName(PillarOper.Shape a, PillarOper.Shape b)
        {
            return Grand.Text.SortText(a.Name, b.Name);
        }
        private static bool IsTextOrStick(Entity p)
        {
            return p is IText || p is StickEntity;
        }
        private static bool IsNotNull(Entity p)
        {
            return p != null;
        }
        private static bool IsSegmentOrPolylineOrArc(Entity p)
        {
            return p is ISegment2D || p is IPolyline2D || p is AcArc2D;
        }
        private static void HideEntity(Entity p)
        {
            p.Visible = false;
        }
        private static int CompareSegmentStartX(Entity a, Entity b)
        {
            // Callers must pass only ISegment2D entities, because the as-cast yields null for any
            // other type.
            double x = (a as ISegment2D).Start.X;
            return x.CompareTo((b as ISegment2D).Start.X);
        }
        private static bool IsAcText(Entity p)
        {
            return p is AcText;
        }
        private static AcText ToAcText(Entity p)
        {
            return (AcText)p;
        }
        private static bool IsStickEntity3(Entity p)
        {
            return p is StickEntity;
        }
        private static bool IsNotStickEntity(Entity p)
        {
            return !(p is StickEntity);
        }
        private static void HideEntity2(Entity p)
        {
            p.Visible = false;
        }
        private static bool IsStickEntity4(Entity p)
        {
            return p is StickEntity;
        }
        private static StickEntity ToStickEntity(Entity p)
        {
            return (StickEntity)p;
        }
        private static bool IsStickEntity5(Entity p)
        {
            return p is StickEntity;
        }
        private static StickEntity ToStickEntity2(Entity p)
        {
            return (StickEntity)p;
        }
        private static bool IsStickEntity6(Entity p)
        {
            return p is StickEntity;
        }
        private static StickEntity ToStickEntity3(Entity p)
        {
            return (StickEntity)p;
        }
        private static bool IsStickEntity7(Entity p)
        {
            return p is StickEntity;
        }
        private static bool IsStickEntity8(Entity p)
        {
            return p is StickEntity;
        }
        private static bool IsStickEntity9(Entity p)
        {
            return p is StickEntity;
        }
        private static bool IsStickEntity10(Entity p)
        {
            return p is StickEntity;
        }
        private static bool IsStickEntity11(Entity w)
        {
            return w is StickEntity;
        }
        private static StickEntity ToStickEntity4(Entity te)
        {
            return (StickEntity)te;
        }
        private static bool IsStickEntity12(Entity p)
        {
            return p is StickEntity;
        }
        private static bool IsStickEntity13(Entity p)
        {
            return p is StickEntity;
        }
        private static bool IsStickEntity14(Entity p)
        {
            return p is StickEntity;
        }
        private static bool IsStickEntity15(Entity p)
        {
            return p is StickEntity;
        }
        private static bool IsStickEntity16(Entity p)
        {
            return p is StickEntity;
        }
        private static int CompareFloorLevelDesc2(StickEntity a, StickEntity b)
        {
            return b.Floor.Level.CompareTo(a.Floor.Level);
        }
        private static bool IsStickEntity17(Entity p)
        {
            return p is StickEntity;
        }
        private static bool IsStickEntity18(Entity p)
        {
            return p is StickEntity;
        }
        private static bool IsStickEntity19(Entity p)
        {
            return p is StickEntity;
        }
        private static bool IsStickEntity20(Entity p)
        {
            return p is StickEntity;
        }
        private static int GetGuJinBaoHu()
        {
            return PillarFloor.Current.GuJinBaoHu;
        }
        private static int GetLaGouBaoHu()
        {
            return PillarFloor.Current.LaGouBaoHu;
        }
        private static bool IsStickEntity21(Entity p)
        {
            return p is StickEntity;
        }
        private static bool IsStickEntity22(Entity p)
        {
            return p is StickEntity;
        }
        private static bool IsStickEntity23(Entity p)
        {
            return p is StickEntity;
        }
        private static bool IsStickEntity24(Entity p)
        {
            return p is StickEntity;
        }
        private static StickEntity ToStickEntity5(Entity p)
        {
            return (StickEntity)p;
        }
        private static void CollectRoofPoints(Entity p)
        {
            if (p is StickRoof)
            {
                // Appends into the static ptList rather than a local list, so points from many
                // roofs build up across calls until the list is cleared or replaced.
                ptList.AddRange((p as StickRoof).Pts);
            }
        }
        private static bool IsAcText2(Entity h)
        {
            return h is AcText;
        }
        private static Point2d ToPoint2d(Point3d p)
        {
            return p.To2d();
        }
        private static Point2d ToPoint2d2(Point3d p)
        {
            return p.To2d();
        }
        private static bool IsNotNull2(Entity p)
        {
            return p != null;
        }
        private static bool IsLineOrPolylineOrArc(Entity p)
        {
            return p is AcLine2D || p is AcPolyline2D || p is AcArc2D;
        }
        private static void HideEntity3(Entity p)
        {
            p.Visible = false;
        }
        private static int CompareLineStartX(Entity a, Entity b)
        {
            // Callers must pass only AcLine2D entities; polylines or arcs give null from the
            // as-cast.
            double x = (a as AcLine2D).Start.X;
            return x.CompareTo((b as AcLine2D).Start.X);
        }
        private static bool IsWallType(Entity p)
        {
            return p is WallTypeBase;
        }
        private static bool IsStickEntity25(Entity p)
        {
            return p is StickEntity;
        }
        #region 历史文件保存
        /// <summary>
        /// Keeps the most recent paths first, at most ten, and rebuilds the menu after every change
        /// so the menu always matches Paths. Paths stays null until at least one path exists.
        /// </summary>
        private class HistoryPath
        {
            private string[] Paths;
            private ToolStripMenuItem MenuItem;
            private int Start;
            private EventHandler mFunc;
            public HistoryPath(ToolStripMenuItem m, EventHandler func)
            {
                this.MenuItem = m;
                this.mFunc = func;
                // Items already in the dropdown when the object is built count as fixed;
                // AddMenuItem removes only items from this index on, so those earlier entries
                // survive every rebuild.
                this.Start = m.DropDownItems.Count;
                //
                string[] p = ConfigKeeper.GetValues<string>("HistoryPath", null);
                if (p != null)
                {
                    List<string> ss = new List<string>();
                    for (int i = 0; i < p.Length; ++i)
                    {
                        // Stored paths whose files no longer exist are dropped at load time. If
                        // none remain, Paths stays null rather than becoming an empty array.
                        if (File.Exists(p[i]))
                        {
                            ss.Add(p[i]);
                        }
                    }
                    if (ss.Count > 0)
                    {
                        Paths = ss.ToArray();
                    }
                }
                //
                this.AddMenuItem();
            }
            /// <summary>
            /// 添加
            /// </summary>
            /// <param name="path"></param>
            public void Add(string path)
            {
                if (Paths == null)//无历史记录！
                {
                    Paths = new string[] { path };
                    this.AddMenuItem();
                    return;
                }
                for (int i = 0; i < Paths.Length; ++i)
                {
                    if (Paths[i] == path)//存在
                    {
                        // A path already listed moves to the front, and the entries above it shift
                        // down one place: [A,B,C] with C added becomes [C,A,B]. The length does
                        // not change.
                        for (int j = i; j > 0; --j)
                        {
                            Paths[j] = Paths[j - 1];
                        }
                        Paths[0] = path;
                        //
                        this.AddMenuItem();
                        return;
                    }
                }
                // The array grows only below ten entries. At ten, the shift below overwrites the
                // last slot, so the oldest path is dropped.
                if (Paths.Length < 10)//存储10条！
                {
                    Array.Resize(ref Paths, Paths.Length + 1);
                }
                for (int i = Paths.Length - 1; i > 0; --i)
                {
                    Paths[i] = Paths[i - 1];
                }
                Paths[0] = path;
                //
                this.AddMenuItem();
            }
            /// <summary>
            /// 保存
            /// </summary>
            public void Save()
            {
                // Writes the current list as it is, including null when no path was ever added.
                ConfigKeeper.SetValues<string>("HistoryPath", Paths);
            }
            /// <summary>
            /// 单击事件
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void ClickEvent(object sender, EventArgs e)
            {
                ToolStripMenuItem item = (ToolStripMenuItem)sender;
                // The menu item's text is the path itself, so the check reads the file name from
                // the clicked item.
                if (!File.Exists(item.Text))
                {
                    MessageBox.Show("文件不存在,或不是有效的文件!");
                    for (int i = 0; i < Paths.Length; ++i)
                    {
                        if (Paths[i] == item.Text)//存在
                        {
                            // Removes the entry by shifting later paths left and then shrinking
                            // the array by one. The loop bound uses the new length, so it stays in
                            // range. The list can become empty but not null.
                            for (int j = i; j < Paths.Length - 1; ++j)
                            {
                                Paths[j] = Paths[j + 1];
                            }
                            Array.Resize(ref Paths, Paths.Length - 1);
                        }
                    }
                    this.AddMenuItem();
                    return;
                }
                // The same sender is passed on, so the handler can read the chosen path from the
                // item's Text.
                this.mFunc(sender, e);
            }
            /// <summary>
            /// 菜单项
            /// </summary>
            private void AddMenuItem()
            {
                //移除
                for (int i = MenuItem.DropDownItems.Count - 1; i >= Start; --i)
                {
                    MenuItem.DropDownItems.RemoveAt(i);
                }
                // With no history, only the fixed items remain after the removal above.
                if (Paths == null) return;
                //添加
                for (int i = 0; i < Paths.Length; ++i)
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(Paths[i]);
                    MenuItem.DropDownItems.Add(item);
                    // Each rebuilt item gets a new ClickEvent subscription. Items removed above
                    // are discarded along with their handlers.
                    item.Click += new EventHandler(this.ClickEvent);
                }
            }
        }
        #endregion
        #region 构件输出操作
        private class CopyToJig : DrawJig
        {
            /// <summary>
            /// This static list must be filled before the jig draws, and it is shared by every
            /// CopyToJig instance.
            /// </summary>
            internal static List<Entity> mEntitys;
            public override void WorldDraw(Point3d pt, Geometry g)
            {
                // The push and pop keep the cursor translation from carrying over to later
                // drawing. Each entity is drawn in its own color, offset by the cursor point.
                g.PushMatrix();
                g.Translated(pt);
                for (int i = 0; i < mEntitys.Count; ++i)
                {
                    g.SetColor(mEntitys[i].Color);
                    mEntitys[i].Draw(g);
                }
                g.PopMatrix();
            }

        }
        #endregion
        #region 拖动绘图工具
        private class PointJig : DrawJig
        {
            public List<Point2d> mPts;
            private Point2d p;
            public PointJig()
            {
                mPts = new List<Point2d>();
            }
            /// <summary>pt is the slot AddRange appends after the given corners.</summary>
            public PointJig(Point2d pt) : this()
            {
                p = pt;
            }
            public override void WorldDraw(Point3d pt, Geometry g)
            {
                // The last point always follows the cursor. The list therefore needs at least one
                // point before the first draw; after the parameterless constructor, Add or
                // AddRange must run first.
                mPts[mPts.Count - 1] = pt.To2d();
                //
                g.SetColor(System.Drawing.Color.Red);
                g.DrawPolyline(mPts, 20, true);
            }
            /// <summary>
            /// 添加
            /// </summary>
            /// <param name="pt"></param>
            public void Add(Point2d pt)
            {
                mPts.Add(pt);
            }
            /// <summary>
            /// 添加
            /// </summary>
            /// <param name="pts"></param>
            public void AddRange(IList<Point2d> pts)
            {
                // Replaces any earlier points with a copy of the given ones, then appends p as the
                // slot that follows the cursor.
                mPts = pts.ToList();
                mPts.Add(p);
            }
        }
        #endregion
        #region 工具

    public class PointJig2 : DrawJig
    {
        public List<Point2d> mPts;
        public PointJig2(Point2d pt)
        {
            mPts = new List<Point2d>();
            // The list starts as two copies of pt: the first stays fixed and the second tracks the
            // cursor in WorldDraw.
            mPts = new List<Point2d> { pt, pt };
        }
        public override void WorldDraw(Point3d pt, Geometry g)
        {
            mPts[mPts.Count - 1] = pt.To2d();
            g.SetColor(System.Drawing.Color.Red);
            g.DrawPolyline(mPts, false);
        }
        public void Add(Point2d pt)
        {
            // Fixes the moving end at pt and appends a new moving end: [P,P] after Add(Q) becomes
            // [P,Q,Q].
            mPts[mPts.Count - 1] = pt;
            mPts.Add(pt);
        }
    }
    #endregion
        private sealed class StickCollector
        {
            /// <summary>
            /// Must be assigned before Collect is called; non-stick entities are ignored.
            /// </summary>
            public List<StickEntity> mStickEnts;
            public void Collect(Entity p)
            {
                if (p is StickEntity)
                {
                    mStickEnts.Add((StickEntity)p);
                }
            }
        }
        private sealed class CopyTransformer
        {
            public Matrax3d m;
            public Entity CopyAndTransform(Entity u)
            {
                // Transforms the object returned by Copy and returns it, so u itself is not passed
                // to Transform; m must be set first.
                Entity copy = u.Copy();
                copy.Transform(m);
                return copy;
            }
        }
        private sealed class CopyTransformer2
        {
            public Matrax3d m;
            public Entity CopyAndTransform(Entity u)
            {
                // Same steps as CopyTransformer: Transform is applied to the result of Copy, never
                // to u, using the matrix in m.
                Entity copy = u.Copy();
                copy.Transform(m);
                return copy;
            }
        }
        private sealed class LayerShower
        {
            public PromptEntityResult per;
            public void ShowSameLayer(Entity p)
            {
                // Only ever turns visibility on. Entities on other layers keep whatever visibility
                // they already had.
                if (p.Layer == per.Value.Layer)
                {
                    p.Visible = true;
                }
            }
        }
        private sealed class LayerFilter
        {
            public List<string> strs;
            public void ApplyVisibility(Entity p)
            {
                // Sets visibility on every entity: hidden when its layer is in strs, shown
                // otherwise, so earlier hiding is overwritten.
                p.Visible = !strs.Contains(p.Layer);
            }
        }
        private sealed class BoundComparer
        {
            /// <summary>
            /// True compares by Y first and then X; false compares by X first and then Y.
            /// </summary>
            public bool sortH;
            public int Compare(StickEntity a, StickEntity b)
            {
                Bound2d ba = a.GetBound();
                Bound2d bb = b.GetBound();
                if (sortH)
                {
                    // Bounds that are separate on the first axis decide the order: a spanning Y
                    // 10–20 against b spanning Y 0–5 gives 10 >= 5, so a sorts after b. Only
                    // bounds that overlap on that axis go on to the second axis.
                    if (ba.Y1 >= bb.Y2)
                    {
                        return 1;
                    }
                    if (ba.Y2 <= bb.Y1)
                    {
                        return -1;
                    }
                    if (ba.X2 <= bb.X1)
                    {
                        return -1;
                    }
                    if (ba.X1 >= bb.X2)
                    {
                        return 1;
                    }
                }
                else
                {
                    if (ba.X2 <= bb.X1)
                    {
                        return -1;
                    }
                    if (ba.X1 >= bb.X2)
                    {
                        return 1;
                    }
                    if (ba.Y1 >= bb.Y2)
                    {
                        return 1;
                    }
                    if (ba.Y2 <= bb.Y1)
                    {
                        return -1;
                    }
                }
                // Bounds that overlap on both axes compare as equal.
                return 0;
            }
        }
    }
}
