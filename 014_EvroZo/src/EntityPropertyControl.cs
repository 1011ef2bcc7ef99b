/*
 * Shows the selected Entity in a PropertyGrid and turns each edit into an undo record built from a
 * serialized snapshot taken before the change. A context menu, offered only on properties whose
 * EntityAttribute has Matching set, either hands the clicked property to the pipe tool through
 * static callbacks or opens a batch-edit dialog. The batch path stores its values in static fields
 * and then starts PropertyModify as a command that reads them later, so those fields must be
 * filled before the command runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grand;
using SnowOp;
using System.Reflection;
using OP = SnowOp;
using System.ComponentModel;
using Snow;
using SnowDraw = Snow.SnowDraw;
using Editor = Snow.Editor;
using PromptStatus = Snow.PromptStatus;
using Frame = EvroZo.CrossFrame;

namespace EvroZo
{
    /// <summary>
    /// 对象属性控件
    /// </summary>
    public class EntityPropertyControl : UserControl
    {
        /// <summary>
        /// 使用指定的选项设置值
        /// </summary>
        public static Action<IList<Tuple<string, string, Type, object>>> EntityPiPenTool_SetValue;

        /// <summary>
        /// 管道工具选项设置后回调
        /// </summary>
        public static SnowDraw.CommandVoid EntityPiPenTool_Draw;

        /// <summary>
        /// Serialized copy of the selected entity before the current edit, refreshed on selection
        /// change and after each edit, and handed to RevokeModify as the state to restore.
        /// </summary>
        byte[] _DefPropertyRecord;
        /// <summary>
        /// Name, value and type captured when the context menu opens, read back by the pipe tool
        /// menu item.
        /// </summary>
        string _NowPropertyName = "";
        object _NowPropertyValue;
        Type _NowPropretyType;
        Color OldColor = Color.Red;

        private IContainer components;
        private PropertyGrid propertyGrid1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 管道工具选项设置ToolStripMenuItem;
        private ToolStripMenuItem 批量修改属性ToolStripMenuItem;

        public EntityPropertyControl()
        {
            InitializeComponent();
            propertyGrid1.PropertyValueChanged += new PropertyValueChangedEventHandler(propertyGrid1_PropertyValueChanged);
        }


        [DisplayName("编号"), Category("基本")]
        public PropertyGrid PropertyGrid
        {
            get { return propertyGrid1; }
        }


        void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Only Entity objects whose document is a SnowDraw get undo records and a redraw.
            if (propertyGrid1.SelectedObject == null || !(propertyGrid1.SelectedObject is Entity)) return;

            Entity entity = (Entity)propertyGrid1.SelectedObject;
            if (entity.Doc() != null && entity.Doc() is SnowDraw)
            {
                SnowDraw db = entity.Doc();
                db.StartRecord();
                // The record uses the snapshot taken before this edit, so undo restores the old
                // values.
                db.AddRecord(new RevokeModify(entity, _DefPropertyRecord));
                db.EndRecord();

                SnowFile f = new SnowFile();
                // Re-snapshot after the change so the next edit on the same selection undoes only
                // that edit.
                entity.WriteFiele(f); _DefPropertyRecord = f.ToArray(); f.Close();

                entity.Created();
                db.Draw();
            }
        }

        void propertyGrid1_Enter(object sender, EventArgs e)
        {
            // Cleared first so an empty selection keeps no snapshot from the previous object; the
            // cast below requires the selection to be an Entity.
            _DefPropertyRecord = null;
            if (propertyGrid1.SelectedObject == null) return;
            Entity t = (Entity)propertyGrid1.SelectedObject;
            SnowFile f = new SnowFile();
            t.WriteFiele(f);
            _DefPropertyRecord = f.ToArray();
            f.Close();
        }

        void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {

            // The property is looked up by name on the selected object's runtime type. The menu
            // shows only for a readable, writable property whose first EntityAttribute has
            // Matching set.
            PropertyGrid ps = (PropertyGrid)contextMenuStrip1.SourceControl;
            GridItem item = ps.SelectedGridItem;
            if (item == null)
            {
                e.Cancel = true;
                return;
            }

            bool matched = false;
            if (item.PropertyDescriptor != null)
            {
                PropertyInfo p = ps.SelectedObject.GetType().GetProperty(item.PropertyDescriptor.Name);
                if (p != null && p.CanWrite && p.CanRead)
                {
                    EntityAttribute[] att = (EntityAttribute[])p.GetCustomAttributes(typeof(EntityAttribute), false);
                    if (att != null && att.Length > 0 && att[0].Matching)
                    {
                        _NowPropretyType = item.PropertyDescriptor.PropertyType;
                        OldColor = ((Entity)ps.SelectedObject).Color;
                        matched = true;
                    }
                }
            }
            if (!matched) e.Cancel = true;

            // Name and value are stored even when the menu is cancelled; type and color only for
            // matching properties.
            if (item.PropertyDescriptor != null) _NowPropertyName = item.PropertyDescriptor.Name;
            if (item != null) _NowPropertyValue = item.Value;
        }

        void 管道工具选项设置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SnowDraw dc = (SnowDraw)SnowAttribute.Command("DC", null);
            if (dc == null) return;

            //设置管道工具值
            Tuple<string, string, Type, object>[] vs = new Tuple<string, string, Type, object>[]{
                new Tuple<string,string,Type,object>(_NowPropertyName, _NowPropertyName, _NowPropretyType, _NowPropertyValue) };
            // The property name fills both name slots of the tuple; without a registered SetValue
            // callback the tool is not started.
            if (EntityPiPenTool_SetValue == null) return;
            EntityPiPenTool_SetValue(vs);

            //启动管道交互


            dc.Command(EntityPiPenTool_Draw, true);
        }

        /// <summary>
        /// Batch-edit state shared between the menu click and the later PropertyModify command:
        /// values to write, values each target must already hold, and an optional type restriction.
        /// </summary>
        static Tuple<string, string, Type, object>[] _MValues1 = null;
        static Tuple<string, string, Type, object>[] _DValues1 = null;
        static Type _MType = null;

        void 批量修改属性ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reset before any early return so a cancelled dialog leaves no previous batch for
            // PropertyModify.
            _MType = null; _MValues1 = null;
            _DValues1 = null;
            if (propertyGrid1.SelectedObject == null) return;
            SnowDraw dc = (SnowDraw)SnowAttribute.Command("PD", null);
            if (dc == null) return;

            PropertyInfo[] items = propertyGrid1.SelectedObject.GetType().GetProperties();
            if (items == null || items.Length == 0) return;

            //填充字典
            List<Tuple<string, string, Type, object>> vs = new List<Tuple<string, string, Type, object>>();
            for (int i = 0; i < items.Length; i++)
            {
                if (!items[i].CanWrite || !items[i].CanRead) continue;
                EntityAttribute[] att = (EntityAttribute[])items[i].GetCustomAttributes(typeof(EntityAttribute), false);
                if (att != null && att.Length > 0 && att[0].Matching)
                {
                    // Tuples are (display name, property name, type, current value);
                    // DisplayNameAttribute supplies the first item when present.
                    string s = items[i].Name;
                    DisplayNameAttribute[] des = (DisplayNameAttribute[])items[i].GetCustomAttributes(typeof(DisplayNameAttribute), false);
                    if (des != null && des.Length > 0) s = des[0].DisplayName;

                    vs.Add(new Tuple<string, string, Type, object>(s, items[i].Name, items[i].PropertyType, items[i].GetValue(propertyGrid1.SelectedObject, null)));
                }
            }

            //如果属性字典为空，则不启动修改窗体
            if (vs.Count == 0) return;

            //启动修改属性窗体
            List<Tuple<string, string, Type, object>> xs = new List<Tuple<string, string, Type, object>>();
            List<Tuple<string, string, Type, object>> ys = new List<Tuple<string, string, Type, object>>();
            PropertyForm form = new PropertyForm(vs);
            if (form.ShowDialog() != DialogResult.OK) return;
            // xs receives values to write and ys values to match; with nothing to write the
            // command is not started.
            form.GetValues(xs, ys);
            if (xs.Count == 0) return;

            if (xs.Count > 0) _MValues1 = xs.ToArray();
            if (ys.Count > 0) _DValues1 = ys.ToArray();
            if (form.RangeChecked()) _MType = propertyGrid1.SelectedObject.GetType();

            //启动属性修改交互
            dc.Command(PropertyModify, true);
        }

        static void PropertyModify(Editor db)
        {
            // Accepts any entity when _MType is null, else only entities whose runtime type equals
            // it exactly, so subclasses are rejected.
            PromptEntitySResult r1 = db.SelectEntityS("\n选择需要批量修改的对象", a => _MType == null || _MType == a.GetType());
            if (r1.Status != PromptStatus.OK) return;

            db.StartRecord();
            foreach (Entity item in r1.Value)
            {
                // The undo entry is built before the properties change and added only when
                // TransformProperty reports a change, so untouched entities add nothing to the
                // record.
                RevokeModify rp2 = new RevokeModify(item);
                bool b = TransformProperty(item);
                if (b)
                {
                    db.AddRecord(rp2);
                    item.Created();
                }
            }

            db.EndRecord();
        }

        /// <summary>
        /// Returns true only if some property was written. Each _DValues1 entry is a condition: the
        /// property must exist, be readable, share the type and hold an equal value, else the
        /// entity is left unchanged. For example, a condition value 5 against a current 6 returns
        /// false. SteelEnd uses SteelEnd.Identical, other types object.Equals.
        /// </summary>
        static bool TransformProperty(Entity item)
        {
            if (_DValues1 != null)
            {
                for (int i = 0; i < _DValues1.Length; i++)
                {
                    PropertyInfo p1 = item.GetType().GetProperty(_DValues1[i].Item2);
                    if (p1 == null || !p1.CanRead || p1.PropertyType != _DValues1[i].Item3) return false;
                    object v2 = p1.GetValue(item, null);
                    if (_DValues1[i].Item3 == typeof(SteelEnd))
                    { if (!SteelEnd.Identical((SteelEnd)_DValues1[i].Item4, (SteelEnd)v2)) return false; }
                    else if (!object.Equals(_DValues1[i].Item4, v2)) return false;
                }
            }

            bool flag = false;
            if (_MValues1 != null)
            {
                for (int i = 0; i < _MValues1.Length; i++)
                {
                    PropertyInfo p = item.GetType().GetProperty(_MValues1[i].Item2);

                    // Unlike a failed condition, an unusable write target is skipped without
                    // aborting the entity.
                    if (p == null || !p.CanWrite || !p.CanRead || p.PropertyType != _MValues1[i].Item3) continue;
                    EntityAttribute[] att = (EntityAttribute[])p.GetCustomAttributes(typeof(EntityAttribute), false);

                    if (att == null || att.Length == 0 || !att[0].Matching) continue;
                    object v1 = p.GetValue(item, null);
                    // A value is written only when it differs, so a value the entity already holds
                    // does not count as a change.
                    if (_MValues1[i].Item3 == typeof(SteelEnd))
                    {
                        if (!SteelEnd.Identical((SteelEnd)_MValues1[i].Item4, (SteelEnd)v1))
                        {
                            p.SetValue(item, _MValues1[i].Item4, null); flag = true;
                        }
                    }
                    else if (!object.Equals(_MValues1[i].Item4, v1))
                    {
                        p.SetValue(item, _MValues1[i].Item4, null);
                        flag = true;
                    }
                }
            }

            return flag;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// SelectedObjectsChanged is wired to propertyGrid1_Enter, so the pre-edit snapshot is
        /// taken whenever the selection changes; the Opening event decides whether the two menu
        /// items appear.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.propertyGrid1 = new PropertyGrid();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.管道工具选项设置ToolStripMenuItem = new ToolStripMenuItem();
            this.批量修改属性ToolStripMenuItem = new ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.ContextMenuStrip = this.contextMenuStrip1;
            this.propertyGrid1.Dock = DockStyle.Fill;
            this.propertyGrid1.HelpVisible = false;
            this.propertyGrid1.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.PropertySort = PropertySort.Categorized;
            this.propertyGrid1.Size = new System.Drawing.Size(164, 264);
            this.propertyGrid1.TabIndex = 0;
            this.propertyGrid1.ToolbarVisible = false;
            this.propertyGrid1.SelectedObjectsChanged += new EventHandler(this.propertyGrid1_Enter);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.管道工具选项设置ToolStripMenuItem,
            this.批量修改属性ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(153, 70);
            this.contextMenuStrip1.Opening += new CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // 管道工具选项设置ToolStripMenuItem
            // 
            this.管道工具选项设置ToolStripMenuItem.Name = "管道工具选项设置ToolStripMenuItem";
            this.管道工具选项设置ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.管道工具选项设置ToolStripMenuItem.Text = "管道工具选项设置";
            this.管道工具选项设置ToolStripMenuItem.Click += new EventHandler(this.管道工具选项设置ToolStripMenuItem_Click);
            // 
            // 批量修改属性ToolStripMenuItem
            // 
            this.批量修改属性ToolStripMenuItem.Name = "批量修改属性ToolStripMenuItem";
            this.批量修改属性ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.批量修改属性ToolStripMenuItem.Text = "批量修改属性";
            this.批量修改属性ToolStripMenuItem.Click += new EventHandler(this.批量修改属性ToolStripMenuItem_Click);
            // 
            // EntityPropertyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.propertyGrid1);
            this.Name = "EntityPropertyControl";
            this.Size = new System.Drawing.Size(164, 264);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

}
