/*
 * A WinForms control for wall settings: it edits them in property grids and starts commands on a
 * SnowDraw drawing surface. The first tab binds a WallProperty whose properties read and write
 * Grand.ConfigKeeper directly, so edits there persist without any save step. The second tab lists
 * WallChengZaiTiao entries in a tree; they are loaded from an XML file under the startup path on
 * Load and written back on Dispose when _Temp_IsChanged is set. Button and menu handlers first
 * store their inputs in the _Temp_ fields, then pass a callback to SnowDraw.Command that reads
 * those fields when it runs with an Editor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Grand;
using Snow;

namespace EvroZo
{
    /// <summary>
    /// Each handler reaches the drawing surface through SnowAttribute.Command and gives up quietly
    /// when that returns null.
    /// </summary>
    [Snow.Snow(ControlName = "墙计算", ImageName = "")]
    public class WallGrapControl : UserControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public WallGrapControl()
        {
            // Setup exists before InitializeComponent runs, and WallGrapControl_Load binds it to
            // propertyGrid_Setup. Its values live in ConfigKeeper, so a new control shows whatever
            // an earlier one stored.
            this.Setup = new WallGrapControl.WallProperty();
            this._Temp_FieldName = "";
            // Indexed by an EntityAttribute Mark in ApplyFieldToEntities to find the property name
            // to copy onto entities. Index i serves Mark i. The empty entries at 1, 4 and 6 copy
            // nothing. The array has ten slots, so Mark 10 falls outside it and also maps to an
            // empty name.
            this._Temp_FieldNames = new string[]
            {
                StringTable.Get(22114),
                "",
                StringTable.Get(22126),
                StringTable.Get(22142),
                "",
                StringTable.Get(22156),
                "",
                StringTable.Get(22170),
                StringTable.Get(22178),
                StringTable.Get(22190)
            };
            // The modify values stay null until button5_Click fills in the ones whose flag bits
            // the dialog set.
            this._Temp_ModifyA = null;
            this._Temp_ModifyD = null;
            this._Temp_ModifyC = null;
            this._Temp_ModifyA1 = null;
            this._Temp_ModifyD2 = null;
            // This wires every event handler, including Load, so none of them can fire before the
            // fields above are set.
            this.InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WallGrapControl_Load(object sender, EventArgs e)
        {
            // Binding happens on Load rather than in the constructor. LoadChengZaiTiao then fills
            // the tree from the saved file.
            this.propertyGrid_Setup.SelectedObject = this.Setup;
            this.LoadChengZaiTiao();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void button1_Click(object sender, EventArgs e)
        {
            // Unlike the drawing callbacks, the lookup and the entry check below run at once, on
            // the UI thread.
            SnowDraw draw = (SnowDraw)SnowAttribute.Command(StringTable.Get(22204), null);
            if (draw == null)
            {
                return;
            }
            // The checked entry is passed whichever tab is showing. The tab only decides whether a
            // missing entry blocks the command.
            WallGrapControl.WallChengZaiTiao wallChengZaiTiao = this.GetCheckedChengZaiTiao();
            // Index 1 is tabPage2, which holds the entry tree. On that tab, a draw with no checked
            // entry is refused with a message.
            if (this.tabControl1.SelectedIndex == 1 && wallChengZaiTiao == null)
            {
                MessageBox.Show(StringTable.Get(22230), StringTable.Get(22248));
                return;
            }
            // WallDrawCommand gets Setup, the entry, and _Temp_GetBHao as a number source. Each
            // call of that delegate can advance the BHao stored in Setup.
            WallDrawCommand.Start(this.Setup, wallChengZaiTiao, new Func<string>(this._Temp_GetBHao));
            // Start must run before the Draw delegate is queued, because Draw is given only the
            // Editor.
            draw.Command(new SnowDraw.CommandVoid(WallDrawCommand.Draw), true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void button2_Click(object sender, EventArgs e)
        {
            SnowDraw draw = (SnowDraw)SnowAttribute.Command(StringTable.Get(22256), null);
            if (draw == null)
            {
                return;
            }
            WallGrapControl.WallChengZaiTiao wallChengZaiTiao = this.GetCheckedChengZaiTiao();
            if (this.tabControl1.SelectedIndex == 1 && wallChengZaiTiao == null)
            {
                MessageBox.Show(StringTable.Get(22282), StringTable.Get(22300));
                return;
            }
            // Same Setup and entry rules as button1_Click. Here, though, the calculation runs
            // first, and its error state is checked before anything is drawn.
            WallCalcCommand.Start(this.Setup, wallChengZaiTiao);
            if (WallCalcCommand.HasError())
            {
                MessageBox.Show(StringTable.Get(22308), StringTable.Get(22332));
                return;
            }
            // Drawing is queued only when WallCalcCommand.HasError returned false after Start.
            draw.Command(new SnowDraw.CommandVoid(WallCalcCommand.Draw), true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void button4_Click(object sender, EventArgs e)
        {
            SnowDraw draw = (SnowDraw)SnowAttribute.Command(StringTable.Get(22342), null);
            if (draw == null)
            {
                return;
            }
            // No state is prepared; WallExtendCommand.Run is queued as it stands.
            draw.Command(new SnowDraw.CommandVoid(WallExtendCommand.Run), true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void button3_Click(object sender, EventArgs e)
        {
            SnowDraw draw = (SnowDraw)SnowAttribute.Command(StringTable.Get(22368), null);
            if (draw == null)
            {
                return;
            }
            // The click handler is installed before Run is queued, so each picked entity reaches
            // _Temp_RemoveSteelLine.
            EntityClickCommand.SetHandler(null, new Func<Entity, Editor, Grand.Point3d, bool>(this._Temp_RemoveSteelLine));
            draw.Command(new SnowDraw.CommandVoid(EntityClickCommand.Run), true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void button5_Click(object sender, EventArgs e)
        {
            SnowDraw draw = (SnowDraw)SnowAttribute.Command(StringTable.Get(22394), null);
            if (draw == null)
            {
                return;
            }
            WallModifyForm wallModifyForm = new WallModifyForm();
            // The dialog's static Mod is a bit set. Nothing happens unless the user pressed OK and
            // at least one bit is on.
            if (wallModifyForm.ShowDialog() == DialogResult.OK && WallModifyForm.Mod != 0)
            {
                // All three flagged values are reset first, so a bit that is off this time cannot
                // reuse a value from an earlier dialog.
                this._Temp_ModifyA = null;
                this._Temp_ModifyD = null;
                this._Temp_ModifyC = null;
                // Bit 1 takes Modify.SL, bit 2 takes Modify's text with each '|' turned into '/'
                // and cast to JB_2ZJ, and bit 4 takes Modify.SL2. For example, Mod = 5 sets
                // _Temp_ModifyA and _Temp_ModifyD and leaves _Temp_ModifyC null.
                if ((WallModifyForm.Mod & 1) == 1)
                {
                    this._Temp_ModifyA = new int?(WallModifyForm.Modify.SL);
                }
                if ((WallModifyForm.Mod & 2) == 2)
                {
                    this._Temp_ModifyC = new JB_2ZJ?((JB_2ZJ)WallModifyForm.Modify.ToString().Replace('|', '/'));
                }
                if ((WallModifyForm.Mod & 4) == 4)
                {
                    this._Temp_ModifyD = new int?(WallModifyForm.Modify.SL2);
                }
                // These two are copied whatever the flags are, and they may be null.
                this._Temp_ModifyA1 = wallModifyForm.Modify_TSL;
                this._Temp_ModifyD2 = wallModifyForm.Modify_TZJ;
                // Only the three flagged values decide whether ModifySelectedWalls is queued.
                // _Temp_ModifyA1 or _Temp_ModifyD2 alone does not trigger it.
                if (this._Temp_ModifyA != null || this._Temp_ModifyD != null || this._Temp_ModifyC != null)
                {
                    draw.Command(new SnowDraw.CommandVoid(this.ModifySelectedWalls), true);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string _Temp_GetBHao()
        {
            // The grid's object is kept so it can be assigned back after BHao changes, which makes
            // the grid redisplay the new value.
            WallGrapControl.WallProperty wallProperty = (WallGrapControl.WallProperty)this.propertyGrid_Setup.SelectedObject;
            string text = this.Setup.BHao;
            string displayValue = text;
            if (string.IsNullOrWhiteSpace(text))
            {
                return "";
            }
            string pattern = StringTable.Get(22420);
            if (Regex.IsMatch(text, pattern))
            {
                Match match = Regex.Match(text, pattern);
                string value = match.Groups[StringTable.Get(22474)].Value;
                displayValue = new Regex(pattern).Replace(text, value, 1);
                // Grand.Text.Val turns the captured text into a number. If the group holds 3, the
                // drawn label shows 3 and BHao is saved with 4.
                int num = (int)Grand.Text.Val(value) + 1;
                text = new Regex(pattern).Replace(text, num.ToString() + StringTable.Get(22480) + match.Groups[StringTable.Get(22486)].Value, 1);
                this.Setup.BHao = text;
                // The object is assigned back to the grid so it redisplays the new BHao.
                this.propertyGrid_Setup.SelectedObject = wallProperty;
            }
            return displayValue.Trim();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool _Temp_RemoveSteelLine(Entity entity, Editor editor, Grand.Point3d pt)
        {
            if (entity is WallGrap)
            {
                WallGrap wallGrap = (WallGrap)entity;
                SteelLine steelLine = wallGrap.GetSelect(editor, pt);
                if (steelLine != null)
                {
                    // The RevokeModify is built before RemoveSteelLine, the same order
                    // ModifySelectedWalls uses, so it is taken from the wall as it was before the
                    // change.
                    editor.AddRecord(new RevokeModify(entity));
                    wallGrap.RemoveSteelLine(steelLine);
                    // Created is called after the steel line is removed, so the wall is rebuilt
                    // from its reduced set of lines.
                    entity.Created();
                    return true;
                }
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            PropertyGrid propertyGrid = (PropertyGrid)this.contextMenuStrip1.SourceControl;
            GridItem selectedGridItem = propertyGrid.SelectedGridItem;
            if (selectedGridItem == null || selectedGridItem.PropertyDescriptor == null || propertyGrid.SelectedObject == null)
            {
                e.Cancel = true;
                return;
            }
            // The lookup uses the runtime type of the selected object, by the descriptor's name,
            // so it finds WallProperty or WallChengZaiTiao members as they are declared.
            PropertyInfo property = propertyGrid.SelectedObject.GetType().GetProperty(selectedGridItem.PropertyDescriptor.Name);
            if (property == null || !property.CanWrite || !property.CanRead)
            {
                e.Cancel = true;
                return;
            }
            EntityAttribute[] array = (EntityAttribute[])property.GetCustomAttributes(typeof(EntityAttribute), false);
            if (array == null || array.Length == 0)
            {
                e.Cancel = true;
                return;
            }
            // Only the first EntityAttribute is used; its Mark selects both the entity kind and
            // the property name in ApplyFieldToEntities.
            this._Temp_FieldIndex = array[0].Mark;
            if (this._Temp_FieldIndex == 1 || this._Temp_FieldIndex == 4)
            {
                e.Cancel = true;
                return;
            }
            // Only the first menu item can be shown; the second is hidden each time the menu
            // opens.
            this.contextMenuStrip1.Items[1].Visible = false;
            this._Temp_FieldName = selectedGridItem.PropertyDescriptor.Name;
            // The value is captured at the moment the menu opens, so a later edit in the grid does
            // not change what ApplyFieldToEntities writes.
            this._Temp_Value = selectedGridItem.Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void 扩展ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The command is queued through the drawing surface, and the entity selection happens
            // inside ApplyFieldToEntities.
            SnowDraw draw = (SnowDraw)SnowAttribute.Command(StringTable.Get(22492), null);
            if (draw == null)
            {
                return;
            }
            draw.Command(new SnowDraw.CommandVoid(this.ApplyFieldToEntities), true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyFieldToEntities(Editor editor)
        {
            PromptEntitySResult promptEntitySResult = null;
            // A Mark above 5 targets WallGrapPoint entities and any other Mark targets WallGrap.
            // For example, Mark 7 asks for WallGrapPoint and writes the property named at
            // _Temp_FieldNames[7].
            if (this._Temp_FieldIndex > 5)
            {
                promptEntitySResult = editor.SelectEntityS(StringTable.Get(22518), (Entity a) => a is WallGrapPoint);
            }
            else
            {
                promptEntitySResult = editor.SelectEntityS(StringTable.Get(22530), (Entity a) => a is WallGrap);
            }
            // A cancelled or failed selection leaves every entity untouched and skips the redraw.
            if (promptEntitySResult.Status != PromptStatus.OK)
            {
                return;
            }
            // The bounds check turns an out-of-range Mark, such as 10, into an empty name, so
            // nothing is written.
            string text = (this._Temp_FieldIndex >= 0 && this._Temp_FieldIndex < this._Temp_FieldNames.Length) ? this._Temp_FieldNames[this._Temp_FieldIndex] : "";
            if (text != "")
            {
                for (int i = 0; i < promptEntitySResult.Value.Length; i++)
                {
                    PropertyInfo property = promptEntitySResult.Value[i].GetType().GetProperty(text);
                    if (property != null)
                    {
                        // Reflection sets the value as stored, with no conversion, so the entity
                        // property must accept the type the grid held.
                        property.SetValue(promptEntitySResult.Value[i], this._Temp_Value, null);
                        promptEntitySResult.Value[i].Created();
                    }
                }
            }
            editor.Draw();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ModifySelectedWalls(Editor editor)
        {
            PromptEntitySResult promptEntitySResult = editor.SelectEntityS(StringTable.Get(22540), (Entity a) => a is WallGrap);
            if (promptEntitySResult.Status != PromptStatus.OK)
            {
                return;
            }
            // StartRecord and EndRecord wrap the loop, so one record can hold the changes to
            // several walls.
            editor.StartRecord();
            foreach (Entity entity in promptEntitySResult.Value)
            {
                WallGrap wallGrap = (WallGrap)entity;
                // The RevokeModify is built before Modify changes the wall. It is added only when
                // Modify reports a change, so walls left untouched add no record.
                RevokeModify revoke = new RevokeModify(wallGrap);
                if (wallGrap.Modify(this._Temp_ModifyA, this._Temp_ModifyD, this._Temp_ModifyC, this._Temp_ModifyA1, this._Temp_ModifyD2))
                {
                    editor.AddRecord(revoke);
                    editor.Created(wallGrap);
                }
            }
            editor.EndRecord();
            editor.Draw();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Checked)
            {
                // The handler is detached while it clears other boxes. Setting Checked raises
                // AfterCheck again, and leaving it attached would re-enter this method for each
                // node.
                this.treeView1.AfterCheck -= this.treeView1_AfterCheck;
                foreach (object obj in this.treeView1.Nodes)
                {
                    TreeNode treeNode = (TreeNode)obj;
                    if (treeNode.Checked && !treeNode.Equals(e.Node))
                    {
                        treeNode.Checked = false;
                    }
                }
                // Reattached after the loop, so the next user check is handled again.
                this.treeView1.AfterCheck += this.treeView1_AfterCheck;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (this._Temp_TreeNode != null)
            {
                this._Temp_TreeNode.BackColor = this.treeView1.BackColor;
            }
            this.propertyGrid1.SelectedObject = e.Node.Tag;
            this._Temp_TreeNode = e.Node;
            this._Temp_TreeNode.BackColor = Color.Wheat;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TSNewChengZaiTiao_Click(object sender, EventArgs e)
        {
            // New entries start with the WallChengZaiTiao defaults under the node text "Default".
            // That text also becomes the XML element name when the tree is saved.
            TreeNode treeNode = new TreeNode("Default");
            treeNode.Tag = new WallGrapControl.WallChengZaiTiao();
            this.treeView1.Nodes.Add(treeNode);
            // Set so that SaveChengZaiTiao writes the file on Dispose.
            this._Temp_IsChanged = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TSModifychengZaiTiao_Click(object sender, EventArgs e)
        {
            if (this.treeView1.SelectedNode == null)
            {
                return;
            }
            // Starts an in-place rename; treeView1.LabelEdit is enabled in InitializeComponent,
            // and treeView1_AfterLabelEdit checks the result.
            this.treeView1.SelectedNode.BeginEdit();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void treeView1_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // A null Label means the edit ended without new text, so the old name stays.
            if (string.IsNullOrEmpty(e.Label))
            {
                e.CancelEdit = true;
                return;
            }
            string text = e.Label.Trim();
            // The name must start with a character that char.IsLower or char.IsUpper accepts,
            // because node text becomes an XML element name in SaveChengZaiTiao. For example, "2a"
            // and " _x" are refused and "a2" is accepted. Renaming to the same text is also
            // refused, so _Temp_IsChanged is not set.
            if (text == "" || ((!char.IsLower(text[0]) && !char.IsUpper(text[0])) || e.Node.Text == text))
            {
                e.CancelEdit = true;
                return;
            }
            // The trimmed text is applied here by hand, since the raw Label may carry spaces.
            e.Node.Text = text;
            this._Temp_IsChanged = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TSRemoveChengZaiTiao_Click(object sender, EventArgs e)
        {
            if (this.treeView1.SelectedNode != null)
            {
                this.treeView1.Nodes.Remove(this.treeView1.SelectedNode);
                // After removal the grid shows whichever node the tree now reports as selected, or
                // nothing when none is.
                this.propertyGrid1.SelectedObject = ((this.treeView1.SelectedNode == null) ? null : this.treeView1.SelectedNode.Tag);
                this._Temp_IsChanged = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveChengZaiTiao()
        {
            if (!this._Temp_IsChanged)
            {
                return;
            }
            string filename = Application.StartupPath + StringTable.Get(22556);
            // An empty tree deletes the file rather than writing an empty root. File.Delete does
            // not throw when the file is already absent.
            if (this.treeView1.Nodes.Count == 0)
            {
                File.Delete(filename);
                return;
            }
            // The root element "panes" gets one child per root node. Each child is named by the
            // node text and filled by that node's WallChengZaiTiao.WriteXml.
            XmlWriteNode xmlWriteNode = new XmlWriteNode("panes");
            foreach (object obj in this.treeView1.Nodes)
            {
                TreeNode treeNode = (TreeNode)obj;
                WallGrapControl.WallChengZaiTiao wallChengZaiTiao = (WallGrapControl.WallChengZaiTiao)treeNode.Tag;
                XmlWriteNode xmlWriteNode2 = new XmlWriteNode(treeNode.Text);
                wallChengZaiTiao.WriteXml(xmlWriteNode2);
                xmlWriteNode.Add(xmlWriteNode2);
            }
            xmlWriteNode.SaveFile(filename);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadChengZaiTiao()
        {
            try
            {
                XmlReadNode xmlReadNode = XmlReadNode.OpenFile(Application.StartupPath + StringTable.Get(22604));
                if (xmlReadNode != null)
                {
                    int i = 0;
                    while (i < xmlReadNode.Count)
                    {
                        XmlReadNode xmlReadNode2 = xmlReadNode[i];
                        TreeNode treeNode = new TreeNode(xmlReadNode2.Name);
                        treeNode.Tag = new WallGrapControl.WallChengZaiTiao(xmlReadNode2);
                        this.treeView1.Nodes.Add(treeNode);
                        i++;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, StringTable.Get(22642));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void propertyGrid1_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            this._Temp_IsChanged = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private WallGrapControl.WallChengZaiTiao GetCheckedChengZaiTiao()
        {
            if (this.treeView1.Nodes.Count == 0)
            {
                return null;
            }
            foreach (object obj in this.treeView1.Nodes)
            {
                TreeNode treeNode = (TreeNode)obj;
                if (treeNode.Checked)
                {
                    return treeNode.Tag as WallGrapControl.WallChengZaiTiao;
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Saving comes first, while treeView1 and its nodes still exist, and runs whatever the
            // disposing flag is.
            this.SaveChengZaiTiao();
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new Container();
            this.propertyGrid_Setup = new PropertyGrid();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.扩展ToolStripMenuItem = new ToolStripMenuItem();
            this.删除ToolStripMenuItem = new ToolStripMenuItem();
            this.button_Save = new Button();
            this.button2 = new Button();
            this.button3 = new Button();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.button_Modify = new Button();
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.tabPage2 = new TabPage();
            this.splitContainer1 = new SplitContainer();
            this.treeView1 = new TreeView();
            this.contextMenuStrip2 = new ContextMenuStrip(this.components);
            this.TSNewChengZaiTiao = new ToolStripMenuItem();
            this.TSRemoveChengZaiTiao = new ToolStripMenuItem();
            this.TSModifychengZaiTiao = new ToolStripMenuItem();
            this.propertyGrid1 = new PropertyGrid();
            this.contextMenuStrip1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((ISupportInitialize)this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            base.SuspendLayout();
            this.propertyGrid_Setup.CommandsVisibleIfAvailable = false;
            this.propertyGrid_Setup.ContextMenuStrip = this.contextMenuStrip1;
            this.propertyGrid_Setup.Dock = DockStyle.Fill;
            this.propertyGrid_Setup.HelpVisible = false;
            this.propertyGrid_Setup.Location = new Point(3, 3);
            this.propertyGrid_Setup.Name = StringTable.Get(22660);
            this.propertyGrid_Setup.PropertySort = PropertySort.Categorized;
            this.propertyGrid_Setup.Size = new Size(287, 205);
            this.propertyGrid_Setup.TabIndex = 4;
            this.propertyGrid_Setup.ToolbarVisible = false;
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[]
            {
                this.扩展ToolStripMenuItem,
                this.删除ToolStripMenuItem
            });
            this.contextMenuStrip1.Name = StringTable.Get(22690);
            this.contextMenuStrip1.Size = new Size(101, 48);
            this.contextMenuStrip1.Opening += new CancelEventHandler(this.contextMenuStrip1_Opening);
            this.扩展ToolStripMenuItem.Name = StringTable.Get(22728);
            this.扩展ToolStripMenuItem.Size = new Size(100, 22);
            this.扩展ToolStripMenuItem.Text = StringTable.Get(22770);
            this.扩展ToolStripMenuItem.Click += new EventHandler(this.扩展ToolStripMenuItem_Click);
            this.删除ToolStripMenuItem.Name = StringTable.Get(22778);
            this.删除ToolStripMenuItem.Size = new Size(100, 22);
            this.删除ToolStripMenuItem.Text = StringTable.Get(22820);
            this.button_Save.Dock = DockStyle.Fill;
            this.button_Save.Location = new Point(3, 3);
            this.button_Save.Name = StringTable.Get(22828);
            this.button_Save.Size = new Size(67, 28);
            this.button_Save.TabIndex = 5;
            this.button_Save.Text = StringTable.Get(22846);
            this.button_Save.UseVisualStyleBackColor = true;
            this.button_Save.Click += new EventHandler(this.button1_Click);
            this.button2.Dock = DockStyle.Fill;
            this.button2.Location = new Point(76, 3);
            this.button2.Name = StringTable.Get(22856);
            this.button2.Size = new Size(69, 28);
            this.button2.TabIndex = 6;
            this.button2.Text = StringTable.Get(22874);
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            this.button3.Dock = DockStyle.Fill;
            this.button3.Location = new Point(151, 3);
            this.button3.Name = StringTable.Get(22884);
            this.button3.Size = new Size(69, 28);
            this.button3.TabIndex = 7;
            this.button3.Text = StringTable.Get(22902);
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new EventHandler(this.button3_Click);
            this.tableLayoutPanel1.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333f));
            this.tableLayoutPanel1.Controls.Add(this.button_Save, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.button2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.button3, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.button_Modify, 3, 0);
            this.tableLayoutPanel1.Location = new Point(3, 246);
            this.tableLayoutPanel1.Name = StringTable.Get(22916);
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            this.tableLayoutPanel1.Size = new Size(300, 34);
            this.tableLayoutPanel1.TabIndex = 9;
            this.button_Modify.Dock = DockStyle.Fill;
            this.button_Modify.Location = new Point(226, 3);
            this.button_Modify.Name = StringTable.Get(22954);
            this.button_Modify.Size = new Size(71, 28);
            this.button_Modify.TabIndex = 9;
            this.button_Modify.Text = StringTable.Get(22972);
            this.button_Modify.UseVisualStyleBackColor = true;
            this.button_Modify.Click += new EventHandler(this.button5_Click);
            this.tabControl1.Alignment = TabAlignment.Bottom;
            this.tabControl1.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new Point(6, 3);
            this.tabControl1.Name = StringTable.Get(22982);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(301, 237);
            this.tabControl1.TabIndex = 10;
            this.tabPage1.Controls.Add(this.propertyGrid_Setup);
            this.tabPage1.Location = new Point(4, 4);
            this.tabPage1.Name = StringTable.Get(23008);
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(293, 211);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = StringTable.Get(23028);
            this.tabPage1.UseVisualStyleBackColor = true;
            this.tabPage2.Controls.Add(this.splitContainer1);
            this.tabPage2.Location = new Point(4, 4);
            this.tabPage2.Name = StringTable.Get(23036);
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new Size(293, 211);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = StringTable.Get(23056);
            this.tabPage2.UseVisualStyleBackColor = true;
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(3, 3);
            this.splitContainer1.Name = StringTable.Get(23064);
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            this.splitContainer1.Panel2.Controls.Add(this.propertyGrid1);
            this.splitContainer1.Size = new Size(287, 205);
            this.splitContainer1.SplitterDistance = 75;
            this.splitContainer1.TabIndex = 0;
            this.treeView1.BorderStyle = BorderStyle.FixedSingle;
            this.treeView1.CheckBoxes = true;
            this.treeView1.ContextMenuStrip = this.contextMenuStrip2;
            this.treeView1.Dock = DockStyle.Fill;
            this.treeView1.Font = new Font(StringTable.Get(23098), 12f);
            this.treeView1.LabelEdit = true;
            this.treeView1.Location = new Point(0, 0);
            this.treeView1.Name = StringTable.Get(23106);
            this.treeView1.Size = new Size(75, 205);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterLabelEdit += new NodeLabelEditEventHandler(this.treeView1_AfterLabelEdit);
            this.treeView1.AfterCheck += new TreeViewEventHandler(this.treeView1_AfterCheck);
            this.treeView1.AfterSelect += new TreeViewEventHandler(this.treeView1_AfterSelect);
            this.contextMenuStrip2.Items.AddRange(new ToolStripItem[]
            {
                this.TSNewChengZaiTiao,
                this.TSRemoveChengZaiTiao,
                this.TSModifychengZaiTiao
            });
            this.contextMenuStrip2.Name = StringTable.Get(23128);
            this.contextMenuStrip2.Size = new Size(113, 70);
            this.TSNewChengZaiTiao.Name = StringTable.Get(23166);
            this.TSNewChengZaiTiao.Size = new Size(112, 22);
            this.TSNewChengZaiTiao.Text = StringTable.Get(23208);
            this.TSNewChengZaiTiao.Click += new EventHandler(this.TSNewChengZaiTiao_Click);
            this.TSRemoveChengZaiTiao.Name = StringTable.Get(23216);
            this.TSRemoveChengZaiTiao.Size = new Size(112, 22);
            this.TSRemoveChengZaiTiao.Text = StringTable.Get(23258);
            this.TSRemoveChengZaiTiao.Click += new EventHandler(this.TSRemoveChengZaiTiao_Click);
            this.TSModifychengZaiTiao.Name = StringTable.Get(23266);
            this.TSModifychengZaiTiao.Size = new Size(112, 22);
            this.TSModifychengZaiTiao.Text = StringTable.Get(23310);
            this.TSModifychengZaiTiao.Click += new EventHandler(this.TSModifychengZaiTiao_Click);
            this.propertyGrid1.CommandsVisibleIfAvailable = false;
            this.propertyGrid1.ContextMenuStrip = this.contextMenuStrip1;
            this.propertyGrid1.Dock = DockStyle.Fill;
            this.propertyGrid1.HelpVisible = false;
            this.propertyGrid1.Location = new Point(0, 0);
            this.propertyGrid1.Name = StringTable.Get(23320);
            this.propertyGrid1.PropertySort = PropertySort.Categorized;
            this.propertyGrid1.Size = new Size(208, 205);
            this.propertyGrid1.TabIndex = 5;
            this.propertyGrid1.ToolbarVisible = false;
            this.propertyGrid1.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.tabControl1);
            base.Controls.Add(this.tableLayoutPanel1);
            base.Name = StringTable.Get(23350);
            base.Size = new Size(309, 287);
            base.Load += new EventHandler(this.WallGrapControl_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.contextMenuStrip2.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Public and bound to propertyGrid_Setup on Load. button1_Click and button2_Click hand it
        /// to the commands, and _Temp_GetBHao advances its BHao.
        /// </summary>
        public WallGrapControl.WallProperty Setup;

        /// <summary>
        /// Set by tree and entry edits and read only by SaveChengZaiTiao, which does nothing while
        /// it is false.
        /// </summary>
        private bool _Temp_IsChanged;

        /// <summary>
        /// Name of the grid property the context menu last opened on.
        /// </summary>
        private string _Temp_FieldName;

        /// <summary>
        /// Value captured by contextMenuStrip1_Opening and written onto entities by
        /// ApplyFieldToEntities.
        /// </summary>
        private object _Temp_Value;

        /// <summary>
        /// EntityAttribute Mark of the property the menu opened on. It picks the entity kind and
        /// the index into _Temp_FieldNames.
        /// </summary>
        private int _Temp_FieldIndex;

        private string[] _Temp_FieldNames;

        /// <summary>
        /// The three flagged modify values; each is null when its bit in WallModifyForm.Mod was
        /// off.
        /// </summary>
        private int? _Temp_ModifyA;

        private int? _Temp_ModifyD;

        private JB_2ZJ? _Temp_ModifyC;

        /// <summary>
        /// Copied from the dialog on every accepted modify, with no flag check.
        /// </summary>
        private int? _Temp_ModifyA1;

        private JB_2ZJ? _Temp_ModifyD2;

        /// <summary>
        /// Node currently painted Wheat, so the next selection can restore its background.
        /// </summary>
        private TreeNode _Temp_TreeNode;

        private IContainer components;

        private PropertyGrid propertyGrid_Setup;

        private Button button_Save;

        private Button button2;

        private Button button3;

        internal TableLayoutPanel tableLayoutPanel1;

        private ContextMenuStrip contextMenuStrip1;

        private ToolStripMenuItem 扩展ToolStripMenuItem;

        private ToolStripMenuItem 删除ToolStripMenuItem;

        private Button button_Modify;

        private TabControl tabControl1;

        private TabPage tabPage1;

        private TabPage tabPage2;

        private SplitContainer splitContainer1;

        /// <summary>
        /// Root nodes each carry a WallChengZaiTiao in Tag, and their text is the saved XML element
        /// name.
        /// </summary>
        private TreeView treeView1;

        /// <summary>
        /// Shows the selected tree node's Tag; its edits mark the tree as changed.
        /// </summary>
        private PropertyGrid propertyGrid1;

        private ContextMenuStrip contextMenuStrip2;

        private ToolStripMenuItem TSNewChengZaiTiao;

        private ToolStripMenuItem TSRemoveChengZaiTiao;

        private ToolStripMenuItem TSModifychengZaiTiao;

        /// <summary>
        /// Value type of WallProperty.Fang; the first member is the default when nothing is stored.
        /// </summary>
        public enum WallProperty_WanGou
        {
            对向,
            自动,
            箍筋型,
            U型
        }

        /// <summary>
        /// Shared wall settings exposed to the property grids. The virtual properties here read and
        /// write ConfigKeeper keys, and WallChengZaiTiao overrides them to keep values in its own
        /// fields instead. EntityAttribute Marks feed contextMenuStrip1_Opening and
        /// ApplyFieldToEntities.
        /// </summary>
        public class WallPropertyBase
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public virtual SL_2JB_2ZJ_JJ[] GetJbs()
            {
                string valueA = Grand.ConfigKeeper.GetValue<string>(StringTable.Get(23384), "");
                if (valueA == "")
                {
                    return new SL_2JB_2ZJ_JJ[]
                    {
                        (SL_2JB_2ZJ_JJ)StringTable.Get(23412)
                    };
                }
                string valueA2 = Grand.ConfigKeeper.GetValue<string>(StringTable.Get(23428), "");
                if (valueA2 == "")
                {
                    return new SL_2JB_2ZJ_JJ[]
                    {
                        (SL_2JB_2ZJ_JJ)valueA
                    };
                }
                string valueA3 = Grand.ConfigKeeper.GetValue<string>(StringTable.Get(23456), "");
                if (valueA3 == "")
                {
                    return new SL_2JB_2ZJ_JJ[]
                    {
                        (SL_2JB_2ZJ_JJ)valueA,
                        (SL_2JB_2ZJ_JJ)valueA2
                    };
                }
                return new SL_2JB_2ZJ_JJ[]
                {
                    (SL_2JB_2ZJ_JJ)valueA,
                    (SL_2JB_2ZJ_JJ)valueA2,
                    (SL_2JB_2ZJ_JJ)valueA3
                };
            }

            /// <summary>
            /// Mark 1 is one of the Marks for which contextMenuStrip1_Opening cancels the menu. The
            /// stored default is 200.
            /// </summary>
            [DisplayName("墙宽")]
            [EntityAttribute(Mark = 1)]
            [Category("水平筋")]
            public virtual uint Width
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return Grand.ConfigKeeper.GetValue<uint>(StringTable.Get(23484), 200U);
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    Grand.ConfigKeeper.SetValue<uint>(StringTable.Get(23512), value);
                }
            }

            /// <summary>
            /// Getter joins up to three stored parts with a format string, stopping at the first
            /// empty key, and shows a default text when even the first is empty.
            /// </summary>
            [Category("水平筋")]
            [EntityAttribute(Mark = 3)]
            [DisplayName("水平筋")]
            public virtual string JBJJ
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    string valueA = Grand.ConfigKeeper.GetValue<string>(StringTable.Get(23540), "");
                    if (valueA == "")
                    {
                        return StringTable.Get(23568);
                    }
                    string valueA2 = Grand.ConfigKeeper.GetValue<string>(StringTable.Get(23584), "");
                    if (valueA2 == "")
                    {
                        return valueA;
                    }
                    string valueA3 = Grand.ConfigKeeper.GetValue<string>(StringTable.Get(23612), "");
                    if (valueA3 == "")
                    {
                        return string.Format(StringTable.Get(23640), valueA, valueA2);
                    }
                    return string.Format(StringTable.Get(23658), valueA, valueA2, valueA3);
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    // Each Create call reads one part from value and advances it through the ref
                    // parameter. A later part is tried only after the earlier one parsed. All
                    // three keys are always overwritten, so input where only the first part parses
                    // stores "" for the second and third, and the getter then shows just the
                    // first.
                    string jb = "";
                    string jb2 = "";
                    string jb3 = "";
                    SL_2JB_2ZJ_JJ? sl_2JB_2ZJ_JJ = SL_2JB_2ZJ_JJ.Create(ref value, StringTable.Get(23684));
                    if (sl_2JB_2ZJ_JJ != null)
                    {
                        SL_2JB_2ZJ_JJ sl_2JB_2ZJ_JJ2 = (SL_2JB_2ZJ_JJ)sl_2JB_2ZJ_JJ;
                        jb = sl_2JB_2ZJ_JJ2.ToString();
                        sl_2JB_2ZJ_JJ = SL_2JB_2ZJ_JJ.Create(ref value, StringTable.Get(23690));
                        if (sl_2JB_2ZJ_JJ != null)
                        {
                            SL_2JB_2ZJ_JJ sl_2JB_2ZJ_JJ3 = (SL_2JB_2ZJ_JJ)sl_2JB_2ZJ_JJ;
                            jb2 = sl_2JB_2ZJ_JJ3.ToString();
                            sl_2JB_2ZJ_JJ = SL_2JB_2ZJ_JJ.Create(ref value, StringTable.Get(23696));
                            if (sl_2JB_2ZJ_JJ != null)
                            {
                                jb3 = sl_2JB_2ZJ_JJ.Value.ToString();
                            }
                        }
                    }
                    Grand.ConfigKeeper.SetValue<string>(StringTable.Get(23702), jb);
                    Grand.ConfigKeeper.SetValue<string>(StringTable.Get(23730), jb2);
                    Grand.ConfigKeeper.SetValue<string>(StringTable.Get(23758), jb3);
                }
            }

            /// <summary>
            /// Stored only after WallGrap.LaGouFormat has normalised the text, so the grid shows
            /// the formatted form.
            /// </summary>
            [Category("水平筋")]
            [DisplayName("拉钩")]
            [EntityAttribute(Mark = 5)]
            public virtual string LaGou
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return Grand.ConfigKeeper.GetValue<string>(StringTable.Get(23786), StringTable.Get(23814));
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    Grand.ConfigKeeper.SetValue<string>(StringTable.Get(23846), WallGrap.LaGouFormat(value));
                }
            }

            [Category("立筋")]
            [EntityAttribute(Mark = 6)]
            [DisplayName("立筋")]
            public virtual string LijinJB
            {
                // Getter falls back to a fixed default text when the key is missing.
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return Grand.ConfigKeeper.GetValue<string>(StringTable.Get(23874), StringTable.Get(23906));
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    // Input whose leading part does not parse leaves the stored value unchanged,
                    // rather than clearing it.
                    JB_2ZJ_JJ? jb_2ZJ_JJ = JB_2ZJ_JJ.Extract(ref value, true);
                    if (jb_2ZJ_JJ == null)
                    {
                        return;
                    }
                    string str = ((JB_2ZJ_JJ)jb_2ZJ_JJ).ToString();
                    // After the leading part is consumed from value, a suffix matching the pattern
                    // in the remaining text is appended in lower case. GetLiJin later reads such a
                    // suffix to get the row count.
                    if (Regex.IsMatch(value, StringTable.Get(23926)))
                    {
                        Match match = Regex.Match(value, StringTable.Get(23950));
                        str += match.Value.ToLower();
                    }
                    Grand.ConfigKeeper.SetValue<string>(StringTable.Get(23974), str);
                }
            }

            /// <summary>
            /// Mark 8 maps to _Temp_FieldNames[8], and since it is above 5 the copy targets
            /// WallGrapPoint entities.
            /// </summary>
            [EntityAttribute(Mark = 8)]
            [Category("立筋")]
            [DisplayName("上接")]
            public virtual string LijinTJE
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return Grand.ConfigKeeper.GetValue<string>(StringTable.Get(24006), "");
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    // The first TJ_Class is read with true and the second with false, each
                    // consuming from value. The second is tried only when the first produced text,
                    // and the two are stored joined by a separator. Input with no valid first part
                    // stores an empty string.
                    string text = new WallGrapPoint.TJ_Class(ref value, true).ToString();
                    string text2 = text;
                    if (text != "")
                    {
                        text = new WallGrapPoint.TJ_Class(ref value, false).ToString();
                        if (text != "")
                        {
                            text2 = text2 + StringTable.Get(24040) + text;
                        }
                    }
                    Grand.ConfigKeeper.SetValue<string>(StringTable.Get(24046), text2);
                }
            }

            /// <summary>
            /// Parsed like LijinTJE, up to two TJ_Class parts joined by a separator, but stored
            /// under its own key.
            /// </summary>
            [Category("立筋")]
            [EntityAttribute(Mark = 9)]
            [DisplayName("下插")]
            public virtual string LijinTJEB
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return Grand.ConfigKeeper.GetValue<string>(StringTable.Get(24080), "");
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    string text = new WallGrapPoint.TJ_Class(ref value, true).ToString();
                    string text2 = text;
                    if (text != "")
                    {
                        text = new WallGrapPoint.TJ_Class(ref value, false).ToString();
                        if (text != "")
                        {
                            text2 = text2 + StringTable.Get(24116) + text;
                        }
                    }
                    Grand.ConfigKeeper.SetValue<string>(StringTable.Get(24122), text2);
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void GetLiJin(out JB_2ZJ_JJ jb, out uint pai)
            {
                string text = LijinJB;
                JB_2ZJ_JJ? jb_2ZJ_JJ = JB_2ZJ_JJ.Extract(ref text, true);
                if (jb_2ZJ_JJ == null)
                {
                    jb = (JB_2ZJ_JJ)StringTable.Get(24158);
                    pai = 2U;
                    return;
                }
                jb = (JB_2ZJ_JJ)jb_2ZJ_JJ;
                if (Regex.IsMatch(text, StringTable.Get(24174)))
                {
                    Match match = Regex.Match(text, StringTable.Get(24198));
                    pai = (uint)Grand.Text.Val(match.Groups[StringTable.Get(24234)].Value);
                    return;
                }
                pai = 1U;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public WallPropertyBase()
            {
            }

            /// <summary>
            /// Holds start, end and middle parts. Nothing in this document assigns them, so
            /// instances hold default values.
            /// </summary>
            public struct WallJBZJ
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                public override string ToString()
                {
                    // All three equal gives one part. A middle with ZJ1 of 0 gives start and end
                    // joined by a separator. Otherwise all three parts are joined in order.
                    if (this.jbStart == this.jbEnd && this.jbStart == this.jbMiddle)
                    {
                        return this.jbStart.ToString();
                    }
                    if (this.jbMiddle.ZJ1 == 0)
                    {
                        return this.jbStart.ToString() + StringTable.Get(24240) + this.jbEnd.ToString();
                    }
                    return string.Concat(new string[]
                    {
                        this.jbStart.ToString(),
                        StringTable.Get(24246),
                        this.jbMiddle.ToString(),
                        StringTable.Get(24252),
                        this.jbEnd.ToString()
                    });
                }

                private Grand.JB_2ZJ_JJ jbStart;

                private Grand.JB_2ZJ_JJ jbEnd;

                private Grand.JB_2ZJ_JJ jbMiddle;
            }

            /// <summary>
            /// TypeConverter for WallJBZJ. It renders the value as ToString text and exposes the
            /// struct's properties so a grid can expand it.
            /// </summary>
            private class WallJBZJConverter : TypeConverter
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                public WallJBZJConverter()
                {
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
                {
                    return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
                {
                    return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
                {
                    // A null target type throws before any conversion; only WallJBZJ to string is
                    // handled here, and everything else goes to the base converter.
                    if (destinationType == null)
                    {
                        throw new ArgumentNullException(StringTable.Get(24258));
                    }
                    if (value is WallGrapControl.WallPropertyBase.WallJBZJ)
                    {
                        if (destinationType == typeof(string))
                        {
                            return ((WallGrapControl.WallPropertyBase.WallJBZJ)value).ToString();
                        }
                    }
                    return base.ConvertTo(context, culture, value, destinationType);
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
                {
                    // Only a null dictionary is rejected. The supplied values are otherwise
                    // ignored and a default struct is returned.
                    if (propertyValues == null)
                    {
                        throw new ArgumentNullException(StringTable.Get(24292));
                    }
                    return default(WallGrapControl.WallPropertyBase.WallJBZJ);
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
                {
                    return true;
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
                {
                    PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(WallGrapControl.WallPropertyBase.WallJBZJ), attributes);
                    return properties;
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                public override bool GetPropertiesSupported(ITypeDescriptorContext context)
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// The settings object behind propertyGrid_Setup. Every property reads and writes its own
        /// ConfigKeeper key with a fallback default, so values persist without an explicit save.
        /// </summary>
        public class WallProperty : WallGrapControl.WallPropertyBase
        {
            /// <summary>
            /// Mark 0 maps to _Temp_FieldNames[0]. The value is trimmed on store and advanced by
            /// _Temp_GetBHao each time a wall is drawn.
            /// </summary>
            [DisplayName("编号")]
            [EntityAttribute(Mark = 0)]
            [Category("水平筋")]
            public string BHao
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return Grand.ConfigKeeper.GetValue<string>(StringTable.Get(24324), "");
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    Grand.ConfigKeeper.SetValue<string>(StringTable.Get(24350), value.Trim());
                }
            }

            /// <summary>
            /// Mark 2 maps to _Temp_FieldNames[2]; the default is 3000.
            /// </summary>
            [DisplayName("层高")]
            [EntityAttribute(Mark = 2)]
            [Category("水平筋")]
            public uint Height
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return Grand.ConfigKeeper.GetValue<uint>(StringTable.Get(24376), 3000U);
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    Grand.ConfigKeeper.SetValue<uint>(StringTable.Get(24406), value);
                }
            }

            /// <summary>
            /// No EntityAttribute, so contextMenuStrip1_Opening never offers to copy it; the
            /// default is 50.
            /// </summary>
            [DisplayName("保护层(两端)")]
            [Category("水平筋")]
            public int BF
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return Grand.ConfigKeeper.GetValue<int>(StringTable.Get(24436), 50);
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    Grand.ConfigKeeper.SetValue<int>(StringTable.Get(24458), value);
                }
            }

            /// <summary>
            /// Also has no EntityAttribute; the default is 25.
            /// </summary>
            [Category("水平筋")]
            [DisplayName("保护层(侧面)")]
            public int BF2
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return Grand.ConfigKeeper.GetValue<int>(StringTable.Get(24480), 25);
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    Grand.ConfigKeeper.SetValue<int>(StringTable.Get(24504), value);
                }
            }

            /// <summary>
            /// Mark 4 blocks the context menu. GetWg evaluates this text with zj bound to the bar
            /// size.
            /// </summary>
            [DisplayName("弯钩长度")]
            [EntityAttribute(Mark = 4)]
            [Category("水平筋")]
            public string WG
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return Grand.ConfigKeeper.GetValue<string>(StringTable.Get(24528), StringTable.Get(24550));
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    // The setter trims and strips a marker substring first. Text that matches the
                    // expression pattern is test-evaluated with the value 10, and a result of 0 is
                    // refused, keeping the old value. Any other text, including empty, is stored
                    // as given.
                    value = value.Trim().Replace(StringTable.Get(24560), "");
                    if (value != "" && Regex.IsMatch(value, StringTable.Get(24566)))
                    {
                        if (Exp.Eval(value, false, new object[]
                        {
                            StringTable.Get(24574),
                            10
                        }) == 0.0)
                        {
                            return;
                        }
                    }
                    Grand.ConfigKeeper.SetValue<string>(StringTable.Get(24580), value);
                }
            }

            /// <summary>
            /// Enum setting with no EntityAttribute; the default is the first WallProperty_WanGou
            /// member.
            /// </summary>
            [Category("水平筋")]
            [DisplayName("弯钩方向")]
            public WallGrapControl.WallProperty_WanGou Fang
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return Grand.ConfigKeeper.GetValue<WallGrapControl.WallProperty_WanGou>(StringTable.Get(24602), WallGrapControl.WallProperty_WanGou.对向);
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    Grand.ConfigKeeper.SetValue<WallGrapControl.WallProperty_WanGou>(StringTable.Get(24628), value);
                }
            }

            [DisplayName("搭接长度")]
            [Category("水平筋")]
            [EntityAttribute(Mark = 5)]
            public string DaJie
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return Grand.ConfigKeeper.GetValue<string>(StringTable.Get(24654), StringTable.Get(24676));
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    // Non-empty text is evaluated with the value 10 and cast to int. Results below
                    // 50 store an empty string instead, so an expression giving 40 clears the
                    // setting. An empty entry is stored as empty.
                    value = value.Trim();
                    if (value != "")
                    {
                        int num = (int)Exp.Eval(value, false, new object[]
                        {
                            StringTable.Get(24686),
                            10
                        });
                        if (num < 50)
                        {
                            value = "";
                        }
                    }
                    Grand.ConfigKeeper.SetValue<string>(StringTable.Get(24692), value);
                }
            }

            [TypeConverter(typeof(YuanCaiConverter))]
            [RefreshProperties(RefreshProperties.None)]
            [DisplayName("原材长")]
            [Category("水平筋")]
            [EntityAttribute(Mark = 6)]
            public int YuanCai
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return Grand.ConfigKeeper.GetValue<int>(StringTable.Get(24714), 9000);
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    // Clamped to 3000–24000 after taking the absolute value. For example, -2000
                    // becomes 2000 and then 3000, and 30000 becomes 24000. int.MinValue stays
                    // negative when negated and so also ends at 3000.
                    if (value < 0)
                    {
                        value = -value;
                    }
                    if (value < 3000)
                    {
                        value = 3000;
                    }
                    if (value > 24000)
                    {
                        value = 24000;
                    }
                    Grand.ConfigKeeper.SetValue<int>(StringTable.Get(24740), value);
                }
            }

            /// <summary>
            /// Shares Mark 6 with YuanCai and LijinJB. _Temp_FieldNames[6] is empty, so copying any
            /// of them via the menu writes nothing.
            /// </summary>
            [DisplayName("位置偏移")]
            [EntityAttribute(Mark = 6)]
            [Category("水平筋")]
            public uint LOFF
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return Grand.ConfigKeeper.GetValue<uint>(StringTable.Get(24766), 600U);
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    Grand.ConfigKeeper.SetValue<uint>(StringTable.Get(24792), value);
                }
            }

            /// <summary>
            /// Mark 7 maps to _Temp_FieldNames[7] and copies onto WallGrapPoint entities; the
            /// default is 50.
            /// </summary>
            [EntityAttribute(Mark = 7)]
            [Category("立筋")]
            [DisplayName("起步距")]
            public uint LiQB
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return Grand.ConfigKeeper.GetValue<uint>(StringTable.Get(24818), 50U);
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    Grand.ConfigKeeper.SetValue<uint>(StringTable.Get(24844), value);
                }
            }

            /// <summary>
            /// Mark 10 lies past the end of _Temp_FieldNames, so ApplyFieldToEntities finds no name
            /// for it. The value is trimmed on store.
            /// </summary>
            [EntityAttribute(Mark = 10)]
            [Category("立筋")]
            [DisplayName("备注")]
            public string Beizu
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return Grand.ConfigKeeper.GetValue<string>(StringTable.Get(24870), "");
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    Grand.ConfigKeeper.SetValue<string>(StringTable.Get(24898), value.Trim());
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public int GetWg(float zj)
            {
                if (this.WG == "")
                {
                    return 0;
                }
                if (Regex.IsMatch(this.WG, StringTable.Get(24926)))
                {
                    return (int)Exp.Eval(this.WG, false, new object[]
                    {
                        StringTable.Get(24934),
                        zj
                    });
                }
                return (int)Grand.Text.Val(this.WG);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public WallProperty()
            {
            }
        }

        /// <summary>
        /// One saved tree entry. It holds the settings in eight private fields instead of
        /// ConfigKeeper, so entries stay independent of each other and of Setup. It is edited in
        /// propertyGrid1, saved by WriteXml, rebuilt by the XML constructor, and passed to the
        /// commands when its node is checked.
        /// </summary>
        internal class WallChengZaiTiao : WallGrapControl.WallPropertyBase
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void WriteXml(XmlWriteNode xml)
            {
                // Width is always written, but each string only when non-empty. An entry whose
                // jb2zj, lageou or lijinjb was cleared therefore reloads with the constructor's
                // defaults, not with an empty string.
                xml.Add(StringTable.Get(24940), this.width);
                if (this.jb2zj != "")
                {
                    xml.Add(StringTable.Get(24954), this.jb2zj);
                }
                if (this.jb2zjA != "")
                {
                    xml.Add(StringTable.Get(24968), this.jb2zjA);
                }
                if (this.jb2zjB != "")
                {
                    xml.Add(StringTable.Get(24982), this.jb2zjB);
                }
                if (this.lageou != "")
                {
                    xml.Add(StringTable.Get(24996), this.lageou);
                }
                if (this.lijinjb != "")
                {
                    xml.Add(StringTable.Get(25010), this.lijinjb);
                }
                if (this.lijintje != "")
                {
                    xml.Add(StringTable.Get(25024), this.lijintje);
                }
                if (this.lijindje != "")
                {
                    xml.Add(StringTable.Get(25034), this.lijindje);
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal WallChengZaiTiao()
            {
                // Defaults for a new entry created from the tree's context menu.
                this.jb2zj = StringTable.Get(25044);
                this.jb2zjA = "";
                this.jb2zjB = "";
                this.lageou = StringTable.Get(25060);
                this.width = 200U;
                this.lijinjb = StringTable.Get(25092);
                this.lijintje = "";
                this.lijindje = "";
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal WallChengZaiTiao(XmlReadNode xml)
            {
                // Fields get the same defaults first, then each Read replaces them with the stored
                // value or the fallback given for a missing key.
                this.jb2zj = StringTable.Get(25112);
                this.jb2zjA = "";
                this.jb2zjB = "";
                this.lageou = StringTable.Get(25128);
                this.width = 200U;
                this.lijinjb = StringTable.Get(25160);
                this.lijintje = "";
                this.lijindje = "";
                this.jb2zj = xml.Read<string>(StringTable.Get(25180), StringTable.Get(25194));
                this.jb2zjA = xml.Read<string>(StringTable.Get(25210), "");
                this.jb2zjB = xml.Read<string>(StringTable.Get(25224), "");
                this.lageou = xml.Read<string>(StringTable.Get(25238), StringTable.Get(25252));
                this.width = xml.Read<uint>(StringTable.Get(25284), 200U);
                this.lijinjb = xml.Read<string>(StringTable.Get(25298), StringTable.Get(25312));
                this.lijintje = xml.Read<string>(StringTable.Get(25332), "");
                this.lijindje = xml.Read<string>(StringTable.Get(25342), "");
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override SL_2JB_2ZJ_JJ[] GetJbs()
            {
                if (this.jb2zj == "")
                {
                    return new SL_2JB_2ZJ_JJ[]
                    {
                        (SL_2JB_2ZJ_JJ)StringTable.Get(25352)
                    };
                }
                if (this.jb2zjA == "")
                {
                    return new SL_2JB_2ZJ_JJ[]
                    {
                        (SL_2JB_2ZJ_JJ)this.jb2zj
                    };
                }
                if (this.jb2zjB == "")
                {
                    return new SL_2JB_2ZJ_JJ[]
                    {
                        (SL_2JB_2ZJ_JJ)this.jb2zj,
                        (SL_2JB_2ZJ_JJ)this.jb2zjA
                    };
                }
                return new SL_2JB_2ZJ_JJ[]
                {
                    (SL_2JB_2ZJ_JJ)this.jb2zj,
                    (SL_2JB_2ZJ_JJ)this.jb2zjA,
                    (SL_2JB_2ZJ_JJ)this.jb2zjB
                };
            }

            public override string JBJJ
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    if (this.jb2zj == "")
                    {
                        return StringTable.Get(25368);
                    }
                    if (this.jb2zjA == "")
                    {
                        return this.jb2zj;
                    }
                    if (this.jb2zjB == "")
                    {
                        return string.Format(StringTable.Get(25384), this.jb2zj, this.jb2zjA);
                    }
                    return string.Format(StringTable.Get(25402), this.jb2zj, this.jb2zjA, this.jb2zjB);
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    // Parses up to three parts exactly like the base setter. All three fields are
                    // replaced, so only the parts that parsed in order survive.
                    string jb = "";
                    string jb2 = "";
                    string jb3 = "";
                    SL_2JB_2ZJ_JJ? sl_2JB_2ZJ_JJ = SL_2JB_2ZJ_JJ.Create(ref value, StringTable.Get(25428));
                    if (sl_2JB_2ZJ_JJ != null)
                    {
                        SL_2JB_2ZJ_JJ sl_2JB_2ZJ_JJ2 = (SL_2JB_2ZJ_JJ)sl_2JB_2ZJ_JJ;
                        jb = sl_2JB_2ZJ_JJ2.ToString();
                        sl_2JB_2ZJ_JJ = SL_2JB_2ZJ_JJ.Create(ref value, StringTable.Get(25434));
                        if (sl_2JB_2ZJ_JJ != null)
                        {
                            SL_2JB_2ZJ_JJ sl_2JB_2ZJ_JJ3 = (SL_2JB_2ZJ_JJ)sl_2JB_2ZJ_JJ;
                            jb2 = sl_2JB_2ZJ_JJ3.ToString();
                            sl_2JB_2ZJ_JJ = SL_2JB_2ZJ_JJ.Create(ref value, StringTable.Get(25440));
                            if (sl_2JB_2ZJ_JJ != null)
                            {
                                jb3 = sl_2JB_2ZJ_JJ.Value.ToString();
                            }
                        }
                    }
                    this.jb2zj = jb;
                    this.jb2zjA = jb2;
                    this.jb2zjB = jb3;
                }
            }

            /// <summary>
            /// Kept per entry; the default is 200 from the constructors.
            /// </summary>
            public override uint Width
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return this.width;
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    this.width = value;
                }
            }

            public override string LaGou
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return this.lageou;
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    // Normalised through WallGrap.LaGouFormat before it is stored, as in the base
                    // class.
                    this.lageou = WallGrap.LaGouFormat(value);
                }
            }

            public override string LijinJB
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return this.lijinjb;
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    // A leading part that does not parse leaves lijinjb unchanged. Otherwise a
                    // matching suffix from the remaining text is appended in lower case.
                    JB_2ZJ_JJ? jb_2ZJ_JJ = JB_2ZJ_JJ.Extract(ref value, true);
                    if (jb_2ZJ_JJ == null)
                    {
                        return;
                    }
                    string str = ((JB_2ZJ_JJ)jb_2ZJ_JJ).ToString();
                    if (Regex.IsMatch(value, StringTable.Get(25446)))
                    {
                        Match match = Regex.Match(value, StringTable.Get(25470));
                        str += match.Value.ToLower();
                    }
                    this.lijinjb = str;
                }
            }

            public override string LijinTJE
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return this.lijintje;
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    // The field is assigned the first part at once. The second TJ_Class part is
                    // appended with a separator only when both parts are non-empty.
                    string text = new WallGrapPoint.TJ_Class(ref value, true).ToString();
                    this.lijintje = text;
                    if (text != "")
                    {
                        text = new WallGrapPoint.TJ_Class(ref value, false).ToString();
                        if (text != "")
                        {
                            this.lijintje = this.lijintje + StringTable.Get(25494) + text;
                        }
                    }
                }
            }

            public override string LijinTJEB
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return this.lijindje;
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    // Same two-part parse as LijinTJE, stored in lijindje.
                    string text = new WallGrapPoint.TJ_Class(ref value, true).ToString();
                    this.lijindje = text;
                    if (text != "")
                    {
                        text = new WallGrapPoint.TJ_Class(ref value, false).ToString();
                        if (text != "")
                        {
                            this.lijindje = this.lijindje + StringTable.Get(25500) + text;
                        }
                    }
                }
            }

            /// <summary>
            /// The three parts are held in order. An empty field ends the list for GetJbs and JBJJ,
            /// so later fields are ignored.
            /// </summary>
            private string jb2zj;

            private string jb2zjA;

            private string jb2zjB;

            private string lageou;

            /// <summary>
            /// Written to XML unconditionally, unlike the string fields.
            /// </summary>
            private uint width;

            private string lijinjb;

            /// <summary>
            /// Stored joined text of up to two TJ_Class parts, or empty.
            /// </summary>
            private string lijintje;

            private string lijindje;
        }
    }
}
